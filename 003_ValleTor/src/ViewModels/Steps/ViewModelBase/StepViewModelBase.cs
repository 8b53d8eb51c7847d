/*
 * Base for a run step that runs as a blocking template. DoWork calls the derived Start and starts
 * the timer inherited from TimerModel. It then polls every 500 ms until the timer stops or it sees
 * the aborted, cancelled, timed-out, errored or disabled flag. It turns the final flags into a
 * StatusObject, calling Skip and Finish only on the normal, cancelled and aborted paths. Derived
 * steps do their control work in a tick action and end the step by stopping the timer or setting a
 * flag. All instrument, calibration and method data is reached through the RunParametersModel
 * passed to the constructor.
 */
namespace ValleTor.ViewModels.Steps.ViewModelBase
{
    using Belrador.Common.Models.Communications;
    using Belrador.Common.Models.SL2;
    using ValleTor.Enums;
    using ValleTor.Models.Channels;
    using ValleTor.Models.Instruments;
    using ValleTor.Models.Methods;
    using ValleTor.ViewModels.Configuration;
    using ValleTor.ViewModels.Instruments;
    using ValleTor.ViewModels.Methods;
    using System;
    using System.Diagnostics;
    using System.Threading;

    public abstract class StepViewModelBase : TimerModel
    {
        #region Constructors

        /// <summary>
        /// This constructor and the next leave RunParametersModel null, so members that go through
        /// it, such as SelectedChannel, Pressure or InstrumentInternalModel, throw
        /// NullReferenceException; only the constructor taking a RunParametersModel stores one.
        /// </summary>
        public StepViewModelBase() : base(500)
        {
        }

        public StepViewModelBase(string currentEvent) : base(500)
        {
            CurrentEvent = currentEvent;
        }

        public StepViewModelBase(RunParametersModel runParametersModel, string currentEvent) : base(500)
        {
            CurrentEvent = currentEvent;
            _RunParametersModel = runParametersModel;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Blocks the calling thread for the whole step. Outcomes: timed out returns TimeOut with
        /// ErrorMessage even if also errored; errored returns Error, or NotCommunicating when
        /// LostCommunication is set; cancelled runs Skip, then Finish, and returns Finish's result;
        /// aborted runs Finish but returns Aborted instead of its result.
        /// </summary>
        public virtual StatusObject DoWork()
        {
            StatusObject start = Start();

            // A failed Start returns before the timer starts, so neither Skip nor Finish runs.
            if (start.Status != Status.Success) return start;

            StartTimer();
            // The loop also ends with no flag set when the timer is stopped, as SpikeStep's
            // CleanUp does once the target is reached.
            while (IsTimerRunning)
            {
                // The order of these checks only decides which flag is logged; the result mapping
                // after the loop checks the flags again.
                if (IsAborted)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("{1} DoWork: IsAborted {0}", IsAborted, Tag));
                    break;
                }

                if (IsCancelled)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("{1} DoWork: IsCancelled {0}", IsCancelled, Tag));
                    break;
                }

                if (IsTimedOut)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("{1} DoWork: IsTimedOut {0}", IsTimedOut, Tag));
                    break;
                }

                if (IsErrored)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("{1} DoWork: IsErrored {0}", IsErrored, Tag));
                    break;
                }

                if (!IsEnabled)
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("{1} DoWork: IsEnabled {0}", IsEnabled, Tag));
                    break;
                }

                // A flag can therefore go unnoticed for up to 500 ms after it is set.
                Thread.Sleep(500);
            }

            // Needed because a break on a flag leaves the timer running.
            StopTimer();

            // Timed-out and errored steps return without calling Finish, so any cleanup a derived
            // Finish does, such as zeroing channels, does not run on these paths.
            if (IsTimedOut) return new StatusObject(Status.TimeOut, ErrorMessage);
            else if (IsErrored)
            {
                if (LostCommunication)
                {
                    // Example: CurrentEvent "SpikeStep" gives "SpikeStep) Lost Communication".
                    return new StatusObject(Status.NotCommunicating, string.Format("{0}) Lost Communication", CurrentEvent));
                }
                else
                {
                    return new StatusObject(Status.Error, ErrorMessage);
                }
            }
            else
            {
                if (IsCancelled) Skip();

                StatusObject finish = Finish();

                if (IsAborted) return new StatusObject(Status.Aborted, "Aborted");
                else return finish;
            }
        }

        #endregion Methods

        #region Methods

        protected abstract StatusObject Finish();

        protected UnicardMFCModel GetChannel(E4700Channels channel)
        {
            return InstrumentInternalModel.GetChannel(channel);
        }

        protected abstract StatusObject Skip();

        protected abstract StatusObject Start();

        /// <summary>
        /// Skips the call when there is no instrument model. It also raises a change notice for
        /// TotalElapsed, so a bound run clock updates each time this is called.
        /// </summary>
        protected void SendLinkActive()
        {
            if (InstrumentInternalModel != null)
            {
                InstrumentInternalModel.SendLinkActive();
                OnPropertyChanged(() => TotalElapsed);
            }
        }

        /// <summary>
        /// Zeroes every channel setpoint except Error and Channel7, which are left as they are.
        /// </summary>
        protected void ShutOffAllChannels()
        {
            // Enum.GetValues lists each defined member, so any channel in E4700Channels is zeroed
            // unless it is excluded by name here.
            foreach (E4700Channels channel in Enum.GetValues(typeof(E4700Channels)))
            {
                if (channel != E4700Channels.Error && channel != E4700Channels.Channel7)
                {
                    InstrumentInternalModel.GetChannel(channel).SetpointModel.Value = 0.0;
                }
            }
        }

        #endregion Methods

        #region Data

        private string _CurrentEvent;
        private string _ErrorMessage;
        private Boolean _LostCommunication;
        private Double _PercentageComplete;
        private readonly RunParametersModel _RunParametersModel;
        private string _StatusMessage;
        private string _Tag;
        private Double _TargetPsia;
        private Boolean _IsSkipVisible;

        #endregion Data

        #region Properties

        public Boolean IsSkipVisible
        {
            get
            {
                return _IsSkipVisible;
            }
            set
            {
                SetProperty(ref _IsSkipVisible, value);
            }
        }

        #endregion Properties

        #region Properties

        /// <summary>
        /// Looked up on RunParametersModel each time, so the Current* properties below follow a
        /// change of the selected channel.
        /// </summary>
        protected E4700Channels SelectedChannel
        {
            get
            {
                return RunParametersModel.SelectedChannel;
            }
        }
        protected UnicardMFCModel CurrentChannelFlow
        {
            get
            {
                return GetChannel(SelectedChannel);
            }
        }

        protected ChannelCalibrationModel CurrentChannelCalibration
        {
            get
            {
                return CalibrationViewModel.GetChannel(SelectedChannel);
            }
        }

        protected ChannelMethodModel CurrentChannelMethod
        {
            get
            {
                return MethodViewModel.GetChannel(SelectedChannel);
            }
        }

        public string CurrentEvent
        {
            get
            {
                return _CurrentEvent;
            }
            set
            {
                SetProperty(ref _CurrentEvent, value);
            }
        }

        /// <summary>
        /// Time since this step's timer started, by the local clock; TotalElapsed measures from the
        /// run's start instead.
        /// </summary>
        public TimeSpan Elapsed
        {
            get
            {
                return DateTime.Now.Subtract(TimerStartTime);
            }
        }

        private TimeSpan GetTotalElapsed(DateTimeOffset startTime)
        {
            return DateTimeOffset.Now.Subtract(startTime);
        }

        public TimeSpan TotalElapsed
        {
            get
            {
                return GetTotalElapsed(RunParametersModel.RunStartTime);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                SetProperty(ref _ErrorMessage, value);
            }
        }

        public Boolean IsPreparingStandards
        {
            get
            {
                return InstrumentInternalModel.IsPreparingStandards;
            }
        }

        public Boolean IsPressurizingCanister
        {
            get
            {
                return InstrumentInternalModel.IsPressurizingCanister;
            }
        }

        public Boolean LostCommunication
        {
            get
            {
                return _LostCommunication;
            }
            set
            {
                SetProperty(ref _LostCommunication, value);
            }
        }

        public Double PercentageComplete
        {
            get
            {
                return _PercentageComplete;
            }
            set
            {
                // Clamps non-finite values from divisions such as average/target with a zero
                // target: positive infinity becomes 100, and negative infinity and NaN become 0.
                // Finite values, including those above 100 or below 0, pass through unchanged.
                if (Double.IsPositiveInfinity(value))
                {
                    value = 100.0;
                }
                if (Double.IsNegativeInfinity(value))
                {
                    value = 0.0;
                }
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                SetProperty(ref _PercentageComplete, value);
            }
        }

        /// <summary>
        /// A live read from the instrument model on every access, not cached.
        /// </summary>
        public Double Pressure
        {
            get
            {
                return InstrumentInternalModel.Pressure;
            }
        }

        public Double PressureAverage
        {
            get
            {
                return InstrumentInternalModel.PressureAverage;
            }
        }

        public string StatusMessage
        {
            get
            {
                return _StatusMessage;
            }
            set
            {
                SetProperty(ref _StatusMessage, value);
            }
        }

        public string Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                SetProperty(ref _Tag, value);
            }
        }

        /// <summary>
        /// Anyone can read it, but only derived steps can set it; SpikeStep sets it from the spike
        /// view model in Start.
        /// </summary>
        public Double TargetPsia
        {
            get
            {
                return _TargetPsia;
            }
            protected set
            {
                SetProperty(ref _TargetPsia, value);
            }
        }

        #endregion Properties

        #region Dependencies

        /// <summary>
        /// Each dependency is read through RunParametersModel on every access; nothing is cached
        /// here.
        /// </summary>
        protected CalibrationViewModel CalibrationViewModel
        {
            get
            {
                return RunParametersModel.CalibrationViewModel;
            }
        }

        protected ConfigurationViewModel ConfigurationViewModel
        {
            get
            {
                return RunParametersModel.ConfigurationViewModel;
            }
        }

        protected InstrumentInternalModel InstrumentInternalModel
        {
            get
            {
                return RunParametersModel.InstrumentInternalModel;
            }
        }

        protected MethodViewModel MethodViewModel
        {
            get
            {
                return RunParametersModel.MethodViewModel;
            }
        }

        protected RunParametersModel RunParametersModel
        {
            get
            {
                return _RunParametersModel;
            }
        }

        #endregion Dependencies
    }
}
