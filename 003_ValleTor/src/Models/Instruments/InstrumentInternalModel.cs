/*
 * Wraps a single Unicard board as six mass-flow channels and two pressure sensors, and derives a
 * combined pressure reading and a max-pressure error from them. Construction runs Initialize,
 * which loads the sampler QA flag, creates the error handler and subscribes to the instance's own
 * PropertyChanged event. That handler is the hub: channel value changes re-raise the per-channel
 * DAC and value properties, Pressure2 gain and zero changes are spread to every sensor, the two
 * state flags drive the LED mapping, and each "Tick" samples pressures and then rechecks the
 * pressure limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belrador.Common.Extensions;
using Belrador.Common.Instruments.Unicard;
using Belrador.Common.Models.Communications.FTDI;
using Belrador.Common.Models.SL2;
using Belrador.Common.Linq;
using ValleTor.Enums;
using ValleTor.EnumConverters;
using ValleTor.Modules.SystemConfiguration.ViewModels;
using Belrador.MVVM.Commands;
using Prism.Mvvm;

namespace ValleTor.Models.Instruments
{
    public class InstrumentInternalModel : SingleUnicardModel
    {
        #region Constructors

        /// <summary>
        /// Both constructors pass the same board number to the base model and differ only in the
        /// port; each ends with Initialize, so every instance has its error handler and event
        /// wiring before use.
        /// </summary>
        public InstrumentInternalModel()
            : base("4700",E4700_BOARD_NO, Ports.FTDIDevice_1, true, "")
        {
            Initialize();
        }

        public InstrumentInternalModel(byte comport)
            : base("4700", E4700_BOARD_NO, comport, true, "")
        {
            Initialize();
        }

        #endregion Constructors


        #region Fields
        
        /// <summary>
        /// Compared with PressureAverage, not the instantaneous Pressure, so a short spike is
        /// smoothed by the rolling average before it can start the over-pressure timer.
        /// </summary>
        public const double PSIA_CUTOFF = 51;

        const byte E4700_BOARD_NO = 10;

        /// <summary>
        /// The limit is strict: the error is set only once more than 5 seconds have passed since
        /// PressureAverage first reached PSIA_CUTOFF without dropping below it.
        /// </summary>
        const double MAX_ALLOWED_SECONDS_ABOVE_MAX_PSIA = 5;
        const double MAX_PSIA_TEST = 53;
        
        int _Gain;

        InstrumentErrorHandler _InstrumentErrorHandler;

        /// <summary>
        /// Read once at construction; when true, Channel6 is left out of the pressure sample.
        /// </summary>
        bool _IsSamplerQAEnabled;
        bool _IsPreparingStandards;
        bool _IsPressurizingCanister;
        /// <summary>
        /// A default DateTime marks the timer as reset; any other value is the moment
        /// PressureAverage first reached the cutoff.
        /// </summary>
        DateTime _MaxPsiaExceededStartTime;
        double _Pressure;
        double _PressureAverage;
        LinQAverage _PressureReadingsOver2Seconds;
        /// <summary>
        /// Each Tick adds the scaled pressure here, and PressureAverage is this average rounded to
        /// three decimals.
        /// </summary>
        LinQAverage _PressureReadingsOver6Seconds;
        int _Zero;

        #endregion Fields

        #region Properties

        public UnicardMFCModel Channel1
        {
            get { return Unicard10.MFC1; }
        }

        public byte Channel1DAC
        {
            // Convert.ToByte throws OverflowException if the setpoint lies outside 0 to 255; the
            // same holds for the other channel DAC getters.
            get { return Convert.ToByte(Channel1.SetpointModel.Value); }
            set { Channel1.SetpointModel.Value = value; }
        }

        public double Channel1Value
        {
            get { return Channel1.ActualModel.Value; }
        }

        public UnicardMFCModel Channel2
        {
            get { return Unicard10.MFC2; }
        }

        public byte Channel2DAC
        {
            get { return Convert.ToByte(Channel2.SetpointModel.Value); }
            set { Channel2.SetpointModel.Value = value; }
        }

        public double Channel2Value
        {
            get { return Channel2.ActualModel.Value; }
        }

        public UnicardMFCModel Channel3
        {
            get { return Unicard10.MFC3; }
        }

        public byte Channel3DAC
        {
            get { return Convert.ToByte(Channel3.SetpointModel.Value); }
            set { Channel3.SetpointModel.Value = value; }
        }

        public double Channel3Value
        {
            get { return Channel3.ActualModel.Value; }
        }

        public UnicardMFCModel Channel4
        {
            get { return Unicard10.MFC4; }
        }

        public byte Channel4DAC
        {
            get { return Convert.ToByte(Channel4.SetpointModel.Value); }
            set { Channel4.SetpointModel.Value = value; }
        }

        public double Channel4Value
        {
            get { return Channel4.ActualModel.Value; }
        }

        public UnicardMFCModel Channel5
        {
            get { return Unicard10.MFC5; }
        }

        public byte Channel5DAC
        {
            get { return Convert.ToByte(Channel5.SetpointModel.Value); }
            set { Channel5.SetpointModel.Value = value; }
        }

        public double Channel5Value
        {
            get { return Channel5.ActualModel.Value; }
        }

        public UnicardMFCModel Channel6
        {
            get { return Unicard10.MFC6; }
        }

        public byte Channel6DAC
        {
            get { return Convert.ToByte(Channel6.SetpointModel.Value); }
            set { Channel6.SetpointModel.Value = value; }
        }

        public double Channel6Value
        {
            get { return Channel6.ActualModel.Value; }
        }

        public int Gain
        {
            get { return _Gain; }
            // Pushes the value to both pressure sensors and all six channels before storing it, so
            // Gain is one shared setting rather than a single sensor's; Zero below follows the
            // same pattern.
            set
            {
                Pressure1.Gain = value;
                Pressure2.Gain = value;
                Channel1.Gain = value;
                Channel2.Gain = value;
                Channel3.Gain = value;
                Channel4.Gain = value;
                Channel5.Gain = value;
                Channel6.Gain = value;
                SetProperty(ref _Gain, value);
            }
        }

        /// <summary>
        /// Gets or sets is preparing standards.
        /// </summary>
        /// <value>
        /// The is preparing standards.
        /// True, if it is preparing standards, otherwise it is false.
        /// </value>
        public bool IsPreparingStandards
        {
            get { return _IsPreparingStandards; }
            set { SetProperty(ref _IsPreparingStandards, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is pressurizing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is pressurizing; otherwise, <c>false</c>.
        /// </value>
        public bool IsPressurizingCanister
        {
            get { return _IsPressurizingCanister; }
            set { SetProperty(ref _IsPressurizingCanister, value); }
        }

        public UnicardPressureSensorModel Pressure1
        {
            get { return Unicard10.Pressure1; }
        }

        public UnicardPressureSensorModel Pressure2
        {
            get { return Unicard10.Pressure2; }
        }

        public double Pressure
        {
            get { return _Pressure; }
            set { SetProperty(ref _Pressure, value); }
        }

        public double PressureAverage
        {
            get { return _PressureAverage; }
            set { SetProperty(ref _PressureAverage, value); }
        }
       
        public BelradorCommand SaveUnicardCalibrationCommand { get; set; }

        public int Zero
        {
            get { return _Zero; }
            set
            {
                Pressure1.Zero = value;
                Pressure2.Zero = value;
                Channel1.Zero = value;
                Channel2.Zero = value;
                Channel3.Zero = value;
                Channel4.Zero = value;
                Channel5.Zero = value;
                Channel6.Zero = value;
                SetProperty(ref _Zero, value);
            }
        }

        #endregion Properties


        #region Internal Methods

        internal InstrumentErrorHandler InstrumentErrorHandler { get { return _InstrumentErrorHandler; } }

        /// <summary>
        /// Gets the Unicard10 model.
        /// </summary>
        UnicardModel Unicard10 { get { return Unicard; } }
        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Translates the E4700Channels value to the board's MFC selector through
        /// E4700ChannelsConverter before looking the channel up.
        /// </summary>
        public UnicardMFCModel GetChannel(E4700Channels channel)
        {
            return Unicard10.GetMFC(E4700ChannelsConverter.ToMFCs(channel));
        }

        public void SendLinkActive()
        {
            Unicard10.SendLinkActive();
        }

        public void SolenoidsOff()
        {
            Unicard10.SolenoidsOff();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Mirrors IsCommunicating onto the error flag on each call, so the error clears as soon as
        /// communication returns.
        /// </summary>
        void EnforceIsCommunicating()
        {
            if(!IsCommunicating)
            {
                InstrumentErrorHandler.IsNotCommunicatingError = true;

            }
            else
            {
                InstrumentErrorHandler.IsNotCommunicatingError = false;
            }
        }

        /// <summary>
        /// Called on each Tick after the pressure sample. Example: PressureAverage reads 51.2 at t
        /// = 0 s, starting the timer; further readings at or above 51 keep that start time, and the
        /// first check more than 5 s later sets IsMaxPsiaExceededError. One reading of 50.9 resets
        /// the timer and clears the error in the same call.
        /// </summary>
        void EnforceMaxPsiaLimit()
        {
            if (PressureAverage >= PSIA_CUTOFF)
            {
                StartMaxPsiaExceededTimerIfReset();
            }
            else
            {
                ResetMaxPsiaExceededTimer();
            }

            if (MaxPsiaExceededElapsedSeconds() > MAX_ALLOWED_SECONDS_ABOVE_MAX_PSIA)
            {
                InstrumentErrorHandler.IsMaxPsiaExceededError = true;
            }
            else
            {
                InstrumentErrorHandler.IsMaxPsiaExceededError = false;
            }
        }

        /// <summary>
        /// Initializes this instance and should get called from constructor to make sure all is set up correctly.
        /// </summary>
        void Initialize()
        {
            // Runs first so _IsSamplerQAEnabled is set before any pressure sample is taken.
            LoadSystemConfiguration();

            ResetMaxPsiaExceededTimer();

            // Must exist before the two Enforce calls at the end, which write its flags.
            _InstrumentErrorHandler = new InstrumentErrorHandler();

            // From here on every property change on this instance, including the Gain and Zero
            // assignments below, passes through the handler.
            PropertyChanged += InstrumentInternalModel_PropertyChanged;

            _PressureReadingsOver2Seconds = new LinQAverage(5, 8);
            _PressureReadingsOver6Seconds = new LinQAverage(15, 8);

            SaveUnicardCalibrationCommand = new BelradorCommand(SaveUnicardCalibrationExecute, false);

            // Seeds the shared Gain and Zero from Pressure2 and, through their setters, copies
            // them to every other sensor.
            Gain = Pressure2.Gain;
            Zero = Pressure2.Zero;

            // Sets both error flags to match the starting state instead of waiting for the first
            // event.
            EnforceIsCommunicating();
            EnforceMaxPsiaLimit();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the instrument internal model.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void InstrumentInternalModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings; a channel value change re-raises both
            // its DAC and value properties so bindings on either refresh.
            if (e.PropertyName == "MFC1:Value")
            {
                OnPropertyChanged(() => Channel1DAC);
                OnPropertyChanged(() => Channel1Value);
            }
            else if (e.PropertyName == "MFC2:Value")
            {
                OnPropertyChanged(() => Channel2DAC);
                OnPropertyChanged(() => Channel2Value);
            }
            else if (e.PropertyName == "MFC3:Value")
            {
                OnPropertyChanged(() => Channel3DAC);
                OnPropertyChanged(() => Channel3Value);
            }
            else if (e.PropertyName == "MFC4:Value")
            {
                OnPropertyChanged(() => Channel4DAC);
                OnPropertyChanged(() => Channel4Value);
            }
            else if (e.PropertyName == "MFC5:Value")
            {
                OnPropertyChanged(() => Channel5DAC);
                OnPropertyChanged(() => Channel5Value);
            }
            else if (e.PropertyName == "MFC6:Value")
            {
                OnPropertyChanged(() => Channel6DAC);
                OnPropertyChanged(() => Channel6Value);
            }
            else if (e.PropertyName == "Pressure2:GainSetpoint")
            {
                // Pressure2 is the source of the shared gain and zero; assigning Gain or Zero
                // spreads the value to all other sensors.
                Gain = Pressure2.Gain;
            }
            else if (e.PropertyName == "Pressure2:ZeroSetpoint")
            {
                Zero = Pressure2.Zero;
            }
            else if (e.PropertyName == "IsPreparingStandards")
            {
                // Either flag change recomputes the LED mapping from both flags together.
                LEDMappings();
            }
            else if (e.PropertyName == "IsPressurizingCanister")
            {
                LEDMappings();
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsCommunicating))
            {
                EnforceIsCommunicating();
            }
            else if (e.PropertyName == "Tick")
            {
				// Sampling runs before the limit check so the check sees the PressureAverage
				// updated by this Tick.
				TakeSampleofPressureReadings();

				EnforceMaxPsiaLimit();


            }
        }

        bool IsMaxPsiaExceededTimerReset()
        {
            // Compares with a default DateTime, the sentinel written by ResetMaxPsiaExceededTimer.
            if (_MaxPsiaExceededStartTime == new DateTime())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the LED mappings from the current state.
        /// </summary>
        void LEDMappings()
        {
            // The checks are independent: if both flags are true the later assignment wins and the
            // mapping ends as 2; 3 is used only when neither flag is set.
            if(IsPreparingStandards)
            {
                Unicard10.LEDMappings = 1;
            }

            if (IsPressurizingCanister)
            {
                Unicard10.LEDMappings = 2;
            }

            if (!IsPressurizingCanister && !IsPreparingStandards)
            {
                Unicard10.LEDMappings = 3;
            }
        }

        /// <summary>
        /// Loads the system configuration and sets a few flags.
        /// </summary>
        void LoadSystemConfiguration()
        {
            // A fresh view model loads the default configuration file just to read
            // IsSamplerQAEnabled; a later change to that setting is not seen by this instance.
            SystemConfigurationViewModel systemConfig = new SystemConfigurationViewModel();

            systemConfig.LoadDefaultFile();

            _IsSamplerQAEnabled = systemConfig.IsSamplerQAEnabled;
        }

        double MaxPsiaExceededElapsedSeconds()
        {
            // Returns 0 while the timer is reset, so EnforceMaxPsiaLimit cannot flag an error
            // without a running timer.
            if (!IsMaxPsiaExceededTimerReset())
            {
                return DateTime.Now.Subtract(_MaxPsiaExceededStartTime).TotalSeconds;
            }

            return 0;
        }
        /// <summary>
        /// Resets the timer for getting above the maximum psia.
        /// </summary>
        void ResetMaxPsiaExceededTimer()
        {
            _MaxPsiaExceededStartTime = new DateTime();
        }

        void SaveUnicardCalibrationExecute(object o)
        {
            Unicard10.SaveCalibrationData();
        }

        void StartMaxPsiaExceededTimerIfReset()
        {
            // Keeps an existing start time, so a run of high readings is measured from its first
            // reading instead of restarting on each Tick.
            if (IsMaxPsiaExceededTimerReset())
            {
                _MaxPsiaExceededStartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Takes the sample of pressure readings.
        /// </summary>
        void TakeSampleofPressureReadings()
        {
            // Takes six or seven raw readings (channels 1 to 5, Channel6 unless sampler QA is
            // enabled, and Pressure2) and reduces them to one scaled value stored in Pressure.
            List<double> list = new List<double>();
            List<double> lNewList = new List<double>();

            list.Add(Channel1.ActualModel.Value);
            list.Add(Channel2.ActualModel.Value);
            list.Add(Channel3.ActualModel.Value);
            list.Add(Channel4.ActualModel.Value);
            list.Add(Channel5.ActualModel.Value);

            if(!_IsSamplerQAEnabled)
                list.Add(Channel6.ActualModel.Value);

            list.Add(Pressure2.ActualModel.Value);

            // The mean is rounded to a whole number, and any reading 2 or more away from it is
            // replaced by that mean, so one outlier cannot pull the result. Example: 4000, 4001,
            // 4002, 4000, 4001, 4000, 4010 average 4002; each 4000 and the 4010 become 4002, and
            // the list sums to 28012.
            double lAverage = Math.Round(list.Average(), 0);

            foreach (var i in list)
                if (Math.Abs(i - lAverage) >= 2)
                    lNewList.Add(lAverage);

                else
                    lNewList.Add(i);

            double lSum = lNewList.Sum();

            // Divides by 4096 per reading, then scales by 50 and rounds to three decimals.
            // Continuing the example, 28012 / (4096 * 7) * 50 gives 48.849; readings all equal to
            // 4096 give exactly 50.
            double lAverage2 = lSum / (4096 * lNewList.Count);

            double lNewAverage2 = Math.Round(50 * lAverage2,3);

            Pressure = lNewAverage2;

            // Both rolling averages receive the new value; PressureAverage is taken from the
            // 6-second one and rounded to three decimals.
            _PressureReadingsOver2Seconds.Add(lNewAverage2);
            _PressureReadingsOver6Seconds.Add(lNewAverage2);
            PressureAverage = Math.Round(_PressureReadingsOver6Seconds.Average,3);
        }

        #endregion Private Methods
    }
}
