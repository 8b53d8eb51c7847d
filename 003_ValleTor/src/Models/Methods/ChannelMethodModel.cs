/*
 * Holds one channel's method settings and keeps its dilution factor and target concentration in
 * step with each other. The model subscribes to its own PropertyChanged after Initialize. From
 * then on every property change passes through ChannelMethodModel_PropertyChanged, which
 * recalculates the paired value or refreshes a report string. Concentrations are converted to
 * parts per trillion before dividing, and these recalculations run only for valves other than 1
 * and 7. Setting FinalDilution tries the final concentration, which is computed only while
 * FinalConcentration is still 0.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ValleTor.Models.Channels;
using Belrador.Common.Extensions;
using Prism.Mvvm;
using System.Windows.Media;

namespace ValleTor.Models.Methods
{
    //Changes to this model require a change to the MethodModel
    [Serializable]
    public class ChannelMethodModel : ChannelModelBase
    {
        /// <summary>
        /// ConvertToPartsPerTrillion and the ppb formulas use THOUSAND and HUNDRED, while the
        /// percent factor 10000000000 is written inline.
        /// </summary>
        private const double BILLION = 1000000000;
        private const double HUNDRED = 100;
        private const double MILLION = 1000000;
        private const double THOUSAND = 1000;
        private const double TRILLION = 1000000000000;

        #region Private

        private double _DilutionFactor;
        private TimeSpan _Duration;
        private string _DurationHours;
        private string _DurationMinutes;
        private string _DurationSeconds;
        private double _ErrorRatio;
        private double _FinalConcentration;
        private double _FinalDilution;
        private bool _IsMinPsidError;
        private double _FinalPsia;
        private double _FinalPsid;
        private double _InitialConcentration;
        private ConcentrationLevels _InitialConcentrationLevel;
        private double _InitialPsia;
        private bool _IsActive;
        private bool _IsComplete;
        private bool _IsLocked;
        private double _TargetConcentration;
        private ConcentrationLevels _TargetConcentrationLevel;
        private double _TargetPsia;
        private double _TargetPsid;
        private string _Title;

        #endregion

        #region Construction

        public ChannelMethodModel()
        {
            // Initialize runs before the handler is attached, so its defaults do not trigger the
            // dilution and target recalculations. ValveNumber here is whatever the base holds
            // during construction, because object initializers assign it only after this
            // constructor returns.
            Initialize();
            // assign property updated event handler for end of construction
            PropertyChanged += ChannelMethodModel_PropertyChanged;
        }

        #endregion
        
        #region Internal methods

        /// <summary>
        /// The clone starts with the same values and only its own change handler attached.
        /// MethodCollection.DeepClone uses this to give each channel its own object.
        /// </summary>
        internal ChannelMethodModel ShallowClone()
        {
            var clone = CloneWithoutSubscribers() as ChannelMethodModel;
            // The handler is the clone's own method, so any recalculation it triggers reads and
            // writes the clone's values, not the original's.
            clone.PropertyChanged += clone.ChannelMethodModel_PropertyChanged;
            return clone;
        }

        #endregion

        #region Public

        /// <summary>
        /// The getter always returns null and the setter discards its value, and XmlIgnore keeps
        /// the property out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public SolidColorBrush Background
        {
            get { return null; }
            set { }
        }

        public double DilutionFactor
        {
            get { return _DilutionFactor; }
            // Rounding to two decimals happens before the comparison. So 3.14159 is stored as
            // 3.14, and a value that is equal after rounding raises no change. A change that is
            // raised recomputes TargetConcentration through the handler.
            set { value = Math.Round(value, 2);
                SetProperty(ref _DilutionFactor, value);
            }
        }
        
        public TimeSpan Duration
        {
            get { return _Duration; }
            set { SetProperty(ref _Duration, value); }
        }

        public string DurationHours
        {
            get { return _DurationHours; }
            set { SetProperty(ref _DurationHours, value); }
        }

        public string DurationMinutes
        {
            get { return _DurationMinutes; }
            set { SetProperty(ref _DurationMinutes, value); }
        }

        public string DurationSeconds
        {
            get { return _DurationSeconds; }
            set { SetProperty(ref _DurationSeconds, value); }
        }

        public double ErrorRatio
        {
            get { return _ErrorRatio; }
            set { SetProperty(ref _ErrorRatio, value); }
        }

        [XmlIgnore]
        public string FileName { get; set; }
        
        public double FinalConcentration
        {
            get { return _FinalConcentration; }
            set { SetProperty(ref _FinalConcentration, value); }
        }

        public double FinalDilution
        {
            get { return _FinalDilution; }
            set { SetProperty(ref _FinalDilution, value); }
        }

        public double FinalPsia
        {
            get { return _FinalPsia; }
            set { SetProperty(ref _FinalPsia, value); }
        }

        public double FinalPsid
        {
            get { return _FinalPsid; }
            set { SetProperty(ref _FinalPsid, value); }
        }
        
        public double InitialConcentration
        {
            get { return _InitialConcentration; }
            set { SetProperty(ref _InitialConcentration, value); }
        }

        public ConcentrationLevels InitialConcentrationLevel
        {
            get { return _InitialConcentrationLevel; }
            set { SetProperty(ref _InitialConcentrationLevel, value); }
        }

        public string InitialConcentrationReport
        {
            // Joins the raw number with the enum member's name, so 1000 and ppb give "1000 ppb".
            // The handler re-raises this report when either initial field changes.
            get { return String.Format("{0} {1}", InitialConcentration, Enum.GetName(typeof(ConcentrationLevels), InitialConcentrationLevel)); }
        }

        public string FinalConcentrationReport
        {
            // Pairs FinalConcentration, rounded to two decimals, with the target level's name. The
            // handler raises no change for this report when FinalConcentration is set.
            get { return String.Format("{0} {1}", Math.Round(FinalConcentration, 2), Enum.GetName(typeof(ConcentrationLevels), TargetConcentrationLevel)); }
        }

        public double InitialPsia
        {
            get { return _InitialPsia; }
            set { SetProperty(ref _InitialPsia, value); }
        }

        public bool IsActive
        {
            get { return _IsActive; }
            set { SetProperty(ref _IsActive, value); }
        }

        public bool IsComplete
        {
            get { return _IsComplete; }
            set { SetProperty(ref _IsComplete, value); }
        }

        public bool IsLocked
        {
            get { return _IsLocked; }
            set { SetProperty(ref _IsLocked, value); }
        }


        public double TargetConcentration
        {
            get { return _TargetConcentration; }
            set { SetProperty(ref _TargetConcentration, value); }
        }

        public ConcentrationLevels TargetConcentrationLevel
        {
            get { return _TargetConcentrationLevel; }
            set { SetProperty(ref _TargetConcentrationLevel, value); }
        }

        public string TargetConcentrationReport
        {
            // The handler re-raises this report after a change to TargetConcentration or
            // TargetConcentrationLevel.
            get { return String.Format("{0} {1}", Math.Round(TargetConcentration, 2), Enum.GetName(typeof(ConcentrationLevels), TargetConcentrationLevel)); }
        }

        public double TargetPsia
        {
            get { return _TargetPsia; }
            set { SetProperty(ref _TargetPsia, value); }
        }

        public double TargetPsid
        {
            get { return _TargetPsid; }
            set { SetProperty(ref _TargetPsid, value); }
        }

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        public void ReCalculateTargetConcentration()
        {
            // Calls the calculation directly with a synthetic DilutionFactor argument. Setting
            // DilutionFactor to its current value would raise no change and so would recompute
            // nothing.
            CalculateTargetConcentration(this, new PropertyChangedEventArgs("DilutionFactor"));
        }

        /// <summary>
        /// Attempts to calculate and set the final concentration level (the will not be able to occare until after EVD run starts. 
        /// </summary>
        /// <returns></returns>
        public bool TryCalculateAndSetFinalConcentration()
        {
            if (AreFinalConcentrationPrerequisitesValid() == false)
            {
                return false;
            }
            // For example, an InitialConcentration of 1000 and a FinalDilution of 10 give 100.
            FinalConcentration = InitialConcentration/FinalDilution;
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Verifies whether the prerequisites have been met to try and calculate the final concentration.
        /// </summary>
        /// <returns><c>true</c> if all prerequisites are meet, <c>false</c> if not.</returns>
        private bool AreFinalConcentrationPrerequisitesValid()
        {
            // if it has already been calculated don't do it again.
            if (FinalConcentration != 0)
            {
                // Initialize sets FinalConcentration to 0, which is what lets the first attempt
                // through.
                return false;
            }

            // FinalPsia below InitialPsia blocks the calculation, while equal values pass.
            if (FinalPsia < InitialPsia)
            {
                return false;
            }
            if (InitialConcentration <= 0)
            {
                return false;
            }
            // Rejecting 0 and negative values keeps the division from giving infinity or a
            // negative result.
            if (FinalDilution <= 0)
            {
                return false;
            }
            return true;
        }

        private void CalculateDilutionFactor(object sender, PropertyChangedEventArgs e)
        {
            // Runs only for TargetConcentration changes on valves other than 1 and 7. When the
            // initial and target levels differ, nothing is recalculated.
            if (ValveNumber != 1 && ValveNumber != 7 && e.PropertyName == "TargetConcentration")
            {
                // Don't do anything if the new target and the current target are the same bet dont want to break once everything is done when the user resets
                if (InitialConcentrationLevel == TargetConcentrationLevel && InitialConcentration == TargetConcentration)
                {
                    return;
                }

                if (InitialConcentrationLevel == TargetConcentrationLevel)
                {
                    // The dilution factor = IC / TC
                    var IC = ConvertToPartsPerTrillion(InitialConcentration, InitialConcentrationLevel);
                    // Only a ppb target recalculates here, and a percent target leaves
                    // DilutionFactor unchanged.
                    switch (TargetConcentrationLevel)
                    {
                        case ConcentrationLevels.percent:
                            break;
                        case ConcentrationLevels.ppb:
                            // The initial value is in ppt, so dividing by THOUSAND brings the
                            // ratio back to ppb terms. For example, 100 ppb is 100000 ppt, 100000
                            // / 10 / 1000 = 10. Setting DilutionFactor then raises its own change
                            // and recomputes the target.
                            // A target of 0 would give an infinite factor, so the factor is kept.
                            if (TargetConcentration == 0) break;
                            // The resulting DilutionFactor change recomputes TargetConcentration,
                            // which raises TargetConcentration again. The loop settles once
                            // rounding gives the same factor: 1000 ppb with a target of 3 gives
                            // 333.33, then a target of 3.00003, then 333.33 again, which raises no
                            // change.
                            DilutionFactor = IC/TargetConcentration/THOUSAND; // 100 ppb / 10 ppb = 10
                            break;
                    }
                }
            }
        }

        private void CalculateTargetConcentration(object sender, PropertyChangedEventArgs e)
        {
            if (ValveNumber != 1 && ValveNumber != 7 && e.PropertyName == "DilutionFactor")
            {

                // A factor of 0 restores the target to the initial concentration's number by
                // converting to ppt and back, so 1000 ppb becomes 1000000 ppt and then 1000 again.
                if (DilutionFactor == 0)
                {
                    double partsPerTrillion = ConvertToPartsPerTrillion(InitialConcentration, InitialConcentrationLevel);
                    switch (InitialConcentrationLevel)
                    {
                        case ConcentrationLevels.percent:
                            // convert back to percent
                            TargetConcentration = partsPerTrillion/10000000000;
                            break;
                        case ConcentrationLevels.ppb:
                            // convert back to ppb
                            TargetConcentration = partsPerTrillion/THOUSAND;
                            break;
                    }
                }
                else
                {
                    // The initial value is converted to ppt before the target level is chosen, so
                    // an initial level in percent can feed a ppb target and the other way round.
                    // The target level picks the output unit.
                    double partsPerTrillion = ConvertToPartsPerTrillion(InitialConcentration, InitialConcentrationLevel);
                    switch (TargetConcentrationLevel)
                    {
                        // The divisors here amount to DilutionFactor*1e10, so 100 percent with a
                        // factor of 4 gives 1e12/0.04/1e10/100 = 25 percent.
                        case ConcentrationLevels.percent:
                            // now divide by the DF
                            TargetConcentration = (partsPerTrillion/(DilutionFactor*.01))/10000000000/HUNDRED;
                            break;
                        // Dividing by DilutionFactor*.01 and then by 100000 equals dividing the
                        // ppt value by DilutionFactor*1000. So 1000 ppb with a factor of 4 gives
                        // 1000000/0.04/100000 = 250.
                        case ConcentrationLevels.ppb:
                            // now divide by the DF
                            TargetConcentration = (partsPerTrillion/(DilutionFactor*.01))/100000;
                            break;
                    }
                }
            }
        }
        
        void ChannelMethodModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The two calculations feed each other through DilutionFactor and TargetConcentration.
            // The report properties have no setters, so they are re-raised here by name, and
            // FinalDilution triggers the final concentration attempt.
            switch (e.PropertyName)
            {
                case "DilutionFactor":
                    CalculateTargetConcentration(sender, e);
                    break;
                case "TargetConcentration":
                    CalculateDilutionFactor(sender, e);
                    // Update the target concentration level    
                    OnPropertyChanged(() => TargetConcentrationReport);
                    break;
                case ("TargetConcentrationLevel"):
                    // Update the target concentration level 
                    OnPropertyChanged(() => TargetConcentrationReport);
                    break;
                case ("InitialConcentration"):
                    OnPropertyChanged(() => InitialConcentrationReport);
                    break;
                case ("InitialConcentrationLevel"):
                    OnPropertyChanged(() => InitialConcentrationReport);
                    break;
                case ("FinalDilution"):
                    // The bool result is ignored, and a failed prerequisite leaves
                    // FinalConcentration as it was.
                    TryCalculateAndSetFinalConcentration();
                    break;

            }
        }

        /// <summary>
        /// Percent multiplies by 1e10, because 1 percent is 10^10 parts per trillion, and ppb
        /// multiplies by 1000. Any other level returns 0.
        /// </summary>
        private double ConvertToPartsPerTrillion(double concentration, ConcentrationLevels concentrationLevel)
        {
            switch (concentrationLevel)
            {
                case(ConcentrationLevels.percent):
                    return concentration*10000000000;
                case(ConcentrationLevels.ppb):
                    return concentration*THOUSAND;
            }
            return 0;
        }

        #endregion

        #region Properties & Fields - Public

        /// <summary>
        /// Unlike the other properties this setter writes the field directly, so bindings receive
        /// no change notification.
        /// </summary>
        public bool IsMinPsidError
        {
            get { return _IsMinPsidError; }
            set { _IsMinPsidError = value; }
        }
        #endregion

        #region Methods - Non-Public

        private void Initialize()
        {
            Title = string.Empty;
            FileName = string.Empty;
            IsMinPsidError = false;
            // Valves 1 and 7 start at 100 percent and the others at 1000 ppb. Each gets a dilution
            // factor of 1 and zeroed final values, so TryCalculateAndSetFinalConcentration can run
            // later.
            if (ValveNumber == 1 || ValveNumber == 7)
            {
                InitialConcentration = HUNDRED;
                InitialConcentrationLevel = ConcentrationLevels.percent;
                TargetConcentration = HUNDRED;
                FinalConcentration = 0;
                TargetConcentrationLevel = ConcentrationLevels.percent;
                DilutionFactor = 1;
                FinalDilution = 0;
            }
            else
            {
                InitialConcentration = THOUSAND;
                InitialConcentrationLevel = ConcentrationLevels.ppb;
                TargetConcentration = THOUSAND;
                FinalConcentration = 0;
                TargetConcentrationLevel = ConcentrationLevels.ppb;
                DilutionFactor = 1;
                FinalDilution = 0;
            }
        }
        #endregion
    }
}
