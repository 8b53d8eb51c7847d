/*
 * Drives the spike setup: channel, container, mode and factor selections, plus initial, target and
 * end pressures, most of which live in a SpikeModel. Changes flow in one loop: model notifications
 * run the matching Enforce methods, which set flags on SpikeErrorHandler, then CalculateSpike
 * recomputes the target and the name is re-raised here. The private IsAnyChannelSelected and
 * IsAnyFactorOptionSelected are never assigned; raising their names serves as an internal signal
 * caught by SpikeViewModel_PropertyChanged. Lock freezes the initial and target pressures until
 * ResetSpikeCommand unlocks.
 */
using Belrador.MVVM.Commands;
using ValleTor.Models.Spike;
using ValleTor.Constants;
using ValleTor.ViewModels.Configuration;
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace ValleTor.ViewModels.Spike
{
    public class SpikeViewModel : BindableBase
    {
        #region Fields

        /// <summary>
        /// Difference between EndPsia and the initial pressure, held at zero when the end is below
        /// the start; recomputed by CalculatePsid.
        /// </summary>
        private double _ActualPsid;
        private ConfigurationViewModel _ConfigurationViewModel;
        private double _EndPsia;
        private bool _IsChannel1Checked;
        private bool _IsChannel2Checked;
        private bool _IsChannel3Checked;
        private bool _IsChannel4Checked;
        private bool _IsChannel5Checked;
        private bool _IsChannel6Checked;
        /// <summary>
        /// While true, SpikeInitialPsia and SpikeTargetPsia drop writes, CalculateSpike does
        /// nothing, and the lock-aware checks keep their last flags.
        /// </summary>
        private bool _IsLocked;
        private bool _IsSpikeFactor1dot5Checked;
        /// <summary>
        /// In this class the Enabled flags are changed only by Initialize and UpdateFactorOptions;
        /// disabling one does not clear its Checked flag.
        /// </summary>
        private bool _IsSpikeFactor1dot5Enabled;
        private bool _IsSpikeFactor2Checked;
        private bool _IsSpikeFactor2Enabled;
        private bool _IsSpikeFactor3Checked;
        private bool _IsSpikeFactor3Enabled;
        private bool _IsSpikeFactor4Checked;
        private bool _IsSpikeFactor4Enabled;
        /// <summary>
        /// Re-entrancy guard for CalculateSpike, set only while it writes SpikeTargetPsia.
        /// </summary>
        private bool _IsSpikeWorking;
        private SpikeErrorHandler _SpikeErrorHandler;
        private SpikeModel _SpikeModel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only marks design time; no model, error handler, command or configuration is created, so
        /// the channel names fall back to fixed text.
        /// </summary>
        public SpikeViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // This is only executed at design time.
                IsDesignTime = true;
            }
        }

        /// <summary>
        /// The model is created and subscribed before Initialize so the enforce calls there can
        /// read its values.
        /// </summary>
        public SpikeViewModel(ConfigurationViewModel configurationViewModel)
        {
            _SpikeErrorHandler = new SpikeErrorHandler();
            _SpikeModel = new SpikeModel();

            _SpikeModel.PropertyChanged += SpikeModel_PropertyChanged;

            _ConfigurationViewModel = configurationViewModel;
            ConfigurationViewModel.PropertyChanged += ConfigurationViewModel_PropertyChanged;

            Initialize();
        }

        #endregion Constructors

        #region Properties

        [XmlIgnore]
        public double ActualPsid
        {
            get { return _ActualPsid; }
            private set { SetProperty(ref _ActualPsid, value); }
        }

        /// <summary>
        /// Channel names come from the configuration; ConfigurationViewModel_PropertyChanged
        /// re-raises each one when the configuration reports a name change.
        /// </summary>
        public string Channel1Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 1";
                }
                else
                {
                    return ConfigurationViewModel.Channel1.Name;
                }
            }
        }

        public string Channel2Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 2";
                }
                else
                {
                    return ConfigurationViewModel.Channel2.Name;
                }
            }
        }

        public string Channel3Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 3";
                }
                else
                {
                    return ConfigurationViewModel.Channel3.Name;
                }
            }
        }

        public string Channel4Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 4";
                }
                else
                {
                    return ConfigurationViewModel.Channel4.Name;
                }
            }
        }

        public string Channel5Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 5";
                }
                else
                {
                    return ConfigurationViewModel.Channel5.Name;
                }
            }
        }

        public string Channel6Name
        {
            get
            {
                if (IsDesignTime)
                {
                    return "Channel 6";
                }
                else
                {
                    return ConfigurationViewModel.Channel6.Name;
                }
            }
        }

        /// <summary>
        /// EndPsia is held locally, not in the model; each change recomputes ActualPsid.
        /// </summary>
        public double EndPsia
        {
            get { return _EndPsia; }
            set
            {
                if (SetProperty(ref _EndPsia, value))
                {
                    CalculatePsid();
                }
            }
        }

        /// <summary>
        /// Each channel setter raises IsAnyChannelSelected on change, which makes
        /// SpikeViewModel_PropertyChanged refresh the no-channel error and retry CalculateSpike.
        /// </summary>
        public bool IsChannel1Checked
        {
            get { return _IsChannel1Checked; }
            set
            {
                if (SetProperty(ref _IsChannel1Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public bool IsChannel2Checked
        {
            get { return _IsChannel2Checked; }
            set
            {
                if (SetProperty(ref _IsChannel2Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public bool IsChannel3Checked
        {
            get { return _IsChannel3Checked; }
            set
            {
                if (SetProperty(ref _IsChannel3Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public bool IsChannel4Checked
        {
            get { return _IsChannel4Checked; }
            set
            {
                if (SetProperty(ref _IsChannel4Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public bool IsChannel5Checked
        {
            get { return _IsChannel5Checked; }
            set
            {
                if (SetProperty(ref _IsChannel5Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        public bool IsChannel6Checked
        {
            get { return _IsChannel6Checked; }
            set
            {
                if (SetProperty(ref _IsChannel6Checked, value))
                {
                    OnPropertyChanged(() => IsAnyChannelSelected);
                }
            }
        }

        [XmlIgnore]
        public bool IsLocked
        {
            get { return _IsLocked; }
            // Entering the lock makes the target-above-initial check return at once, so in
            // practice only unlocking re-evaluates that flag.
            private set
            {
                if (SetProperty(ref _IsLocked, value))
                {
                    EnforceTargetPsiaAboveCurrentPsia();
                }
            }
        }

        /// <summary>
        /// Mode and container flags live in the model; their notifications reach
        /// SpikeModel_PropertyChanged, which re-runs the matching checks.
        /// </summary>
        public bool IsSpikeAbsolute
        {
            get { return _SpikeModel.IsSpikeAbsolute; }
            set { _SpikeModel.IsSpikeAbsolute = value; }
        }

        public bool IsSpikeFactor
        {
            get { return _SpikeModel.IsSpikeFactor; }
            set { _SpikeModel.IsSpikeFactor = value; }
        }

        /// <summary>
        /// On change, IsAnyFactorOptionSelected is raised first, so CalculateSpike can run with the
        /// previous SpikeFactorValue before 1.5 is written. The write happens on every true
        /// assignment, even if the flag was already set, and clearing the flag leaves
        /// SpikeFactorValue unchanged.
        /// </summary>
        public bool IsSpikeFactor1dot5Checked
        {
            get { return _IsSpikeFactor1dot5Checked; }
            set
            {
                if (SetProperty(ref _IsSpikeFactor1dot5Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    SpikeFactorValue = 1.5;
                }
            }
        }

        public bool IsSpikeFactor1dot5Enabled
        {
            get { return _IsSpikeFactor1dot5Enabled; }
            set { SetProperty(ref _IsSpikeFactor1dot5Enabled, value); }
        }

        /// <summary>
        /// Same pattern as the 1.5 option, writing a factor of 2.
        /// </summary>
        public bool IsSpikeFactor2Checked
        {
            get { return _IsSpikeFactor2Checked; }
            set
            {
                if (SetProperty(ref _IsSpikeFactor2Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    SpikeFactorValue = 2;
                }
            }
        }

        public bool IsSpikeFactor2Enabled
        {
            get { return _IsSpikeFactor2Enabled; }
            set { SetProperty(ref _IsSpikeFactor2Enabled, value); }
        }

        public bool IsSpikeFactor3Checked
        {
            get { return _IsSpikeFactor3Checked; }
            set
            {
                if (SetProperty(ref _IsSpikeFactor3Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    SpikeFactorValue = 3;
                }
            }
        }

        public bool IsSpikeFactor3Enabled
        {
            get { return _IsSpikeFactor3Enabled; }
            set { SetProperty(ref _IsSpikeFactor3Enabled, value); }
        }

        public bool IsSpikeFactor4Checked
        {
            get { return _IsSpikeFactor4Checked; }
            set
            {
                if (SetProperty(ref _IsSpikeFactor4Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    SpikeFactorValue = 4;
                }
            }
        }

        public bool IsSpikeFactor4Enabled
        {
            get { return _IsSpikeFactor4Enabled; }
            set { SetProperty(ref _IsSpikeFactor4Enabled, value); }
        }

        public bool IsSpikeGlass
        {
            get { return _SpikeModel.IsSpikeGlass; }
            set { _SpikeModel.IsSpikeGlass = value; }
        }

        public bool IsSpikeSteel
        {
            get { return _SpikeModel.IsSpikeSteel; }
            set { _SpikeModel.IsSpikeSteel = value; }
        }

        public bool IsSpikeWorking
        {
            get { return _IsSpikeWorking; }
            set { SetProperty(ref _IsSpikeWorking, value); }
        }

        /// <summary>
        /// Created in Initialize with ResetSpikeExecute; left null when the parameterless
        /// constructor is used.
        /// </summary>
        public BelradorCommand ResetSpikeCommand
        {
            get;
            set;
        }

        public double SpikeAbsoluteValue
        {
            get { return _SpikeModel.SpikeAbsoluteValue; }
            set { _SpikeModel.SpikeAbsoluteValue = value; }
        }

        /// <summary>
        /// Written by the factor checkboxes; in factor mode CalculateSpike multiplies the initial
        /// pressure by it.
        /// </summary>
        public double SpikeFactorValue
        {
            get { return _SpikeModel.SpikeFactorValue; }
            set { _SpikeModel.SpikeFactorValue = value; }
        }

        /// <summary>
        /// Writes are dropped silently while locked, so the value keeps what it was when Lock was
        /// called.
        /// </summary>
        public double SpikeInitialPsia
        {
            get { return _SpikeModel.SpikeInitialPsia; }
            set
            {
                if (!IsLocked)
                {
                    _SpikeModel.SpikeInitialPsia = value;
                }
            }
        }

        public double SpikeTargetPsia
        {
            get { return _SpikeModel.SpikeTargetPsia; }
            set
            {
                if (!IsLocked)
                {
                    _SpikeModel.SpikeTargetPsia = value;
                }
            }
        }

        /// <summary>
        /// Holds the flags set by the Enforce methods; CalculateSpike reads the blocking ones back
        /// from it.
        /// </summary>
        internal SpikeErrorHandler SpikeErrorHandler
        {
            get { return _SpikeErrorHandler; }
        }

        private ConfigurationViewModel ConfigurationViewModel
        {
            get { return _ConfigurationViewModel; }
        }

        /// <summary>
        /// Read by EnforceAtLeastOneChannelSelected; its change notification comes from the channel
        /// setters, never from an assignment.
        /// </summary>
        private bool IsAnyChannelSelected
        {
            get
            {
                if (IsChannel1Checked || IsChannel2Checked || IsChannel3Checked || IsChannel4Checked || IsChannel5Checked || IsChannel6Checked)
                {
                    return true;
                }
                else return false;
            }
        }

        private bool IsAnyFactorOptionSelected
        {
            get { return GetIsAnyFactorOptionSelected(); }
        }

        private bool IsDesignTime
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Locking fixes the initial and target pressures and stops CalculateSpike, but EndPsia
        /// stays writable, so ActualPsid is still computed against the locked initial pressure.
        /// </summary>
        public void Lock()
        {
            IsLocked = true;
        }

        private void CalculatePsid()
        {
            // Example: initial 14.7 and end 30 give 15.3, while an end of 10, below the initial
            // value, gives 0 rather than a negative difference.
            if (SpikeInitialPsia > EndPsia)
            {
                ActualPsid = 0;
            }
            else ActualPsid = Math.Abs(SpikeInitialPsia - EndPsia);
        }

        /// <summary>
        /// Stops at the first open condition, in this order: locked, no channel, no container, no
        /// mode, no factor. Otherwise, factor mode sets the target to factor times initial (2 ×
        /// 14.7 = 29.4), and absolute mode uses the entered value. Non-positive results become 0,
        /// and the maximum-pressure errors do not block the calculation.
        /// </summary>
        private void CalculateSpike()
        {
            if (IsSpikeWorking)
            {
                // Indicates that SpikeTargetPsia is being calculated, just ignore this request.
                return;
            }
            else
            {
                if (IsLocked)
                {
                    return;
                }

                if (SpikeErrorHandler.IsNoChannelSelectedError)
                {
                    return;
                }

                if (SpikeErrorHandler.IsNoContainerChosenError)
                {
                    return;
                }

                if (SpikeErrorHandler.IsNoPressurizeChosenError)
                {
                    return;
                }

                if (SpikeErrorHandler.IsNoFactorChosenError)
                {
                    // The factor options still follow the initial pressure, so one can be chosen.
                    UpdateFactorOptions(SpikeInitialPsia, IsSpikeGlass ? E4700PressureConstants.GLASS_MAX_PSIA : E4700PressureConstants.MAX_TARGET_PSIA);
                    return;
                }

                // Set before the target is written: if the model raises SpikeTargetPsia,
                // SpikeModel_PropertyChanged calls back into this method, and the flag makes that
                // nested call return.
                IsSpikeWorking = true;

                double currentPsia = SpikeInitialPsia;
                double absoluteValue = SpikeAbsoluteValue;
                double factorValue = SpikeFactorValue;

                double psiaMax = E4700PressureConstants.MAX_TARGET_PSIA;
                double targetPsia = 0;

                if (IsSpikeGlass)
                {
                    psiaMax = E4700PressureConstants.GLASS_MAX_PSIA;
                }

                // Factor mode is tested before absolute mode, so if both flags are set the factor
                // result is used.
                if (IsSpikeFactor)
                {
                    // Refreshes which factors fit below the limit for the current initial pressure
                    // before the target is computed from the chosen factor.
                    UpdateFactorOptions(currentPsia, psiaMax);
                    targetPsia = factorValue * currentPsia;
                    if (targetPsia <= 0)
                    {
                        targetPsia = 0;
                    }
                    SpikeTargetPsia = targetPsia;
                    IsSpikeWorking = false;
                }
                else if (IsSpikeAbsolute)
                {
                    if (absoluteValue <= 0)
                    {
                        absoluteValue = 0;
                    }
                    SpikeTargetPsia = absoluteValue;
                    IsSpikeWorking = false;
                }
                else IsSpikeWorking = false;
            }
        }

        /// <summary>
        /// The configuration reports channel names as "ChannelN:Name"; each is mapped to the
        /// matching ChannelNName property so bindings reread it.
        /// </summary>
        private void ConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Channel1:Name")
            {
                OnPropertyChanged(() => Channel1Name);
            }
            else if (e.PropertyName == "Channel2:Name")
            {
                OnPropertyChanged(() => Channel2Name);
            }
            else if (e.PropertyName == "Channel3:Name")
            {
                OnPropertyChanged(() => Channel3Name);
            }
            else if (e.PropertyName == "Channel4:Name")
            {
                OnPropertyChanged(() => Channel4Name);
            }
            else if (e.PropertyName == "Channel5:Name")
            {
                OnPropertyChanged(() => Channel5Name);
            }
            else if (e.PropertyName == "Channel6:Name")
            {
                OnPropertyChanged(() => Channel6Name);
            }
        }

        private void EnforceAtLeastOneChannelSelected()
        {
            if (!IsAnyChannelSelected)
            {
                SpikeErrorHandler.IsNoChannelSelectedError = true;
            }
            else
            {
                SpikeErrorHandler.IsNoChannelSelectedError = false;
            }
        }

        /// <summary>
        /// The container error clears as soon as either glass or steel is set.
        /// </summary>
        private void EnforceContainerChosen()
        {
            if (!IsSpikeGlass && !IsSpikeSteel)
            {
                SpikeErrorHandler.IsNoContainerChosenError = true;
            }
            else
            {
                SpikeErrorHandler.IsNoContainerChosenError = false;
            }
        }

        /// <summary>
        /// The factor error applies only in factor mode; in absolute mode it is cleared whatever
        /// the factor options are.
        /// </summary>
        private void EnforceFactorChosen()
        {
            if (IsSpikeFactor && !IsAnyFactorOptionSelected)
            {
                SpikeErrorHandler.IsNoFactorChosenError = true;
            }
            else
            {
                SpikeErrorHandler.IsNoFactorChosenError = false;
            }
        }

        /// <summary>
        /// Glass containers get the lower glass limit as an extra error; the general maximum is
        /// checked separately by EnforceMaxTargetPsia.
        /// </summary>
        private void EnforceMaxGlassPsia()
        {
            if (IsSpikeGlass && SpikeTargetPsia > E4700PressureConstants.GLASS_MAX_PSIA)
            {
                SpikeErrorHandler.IsTargetPsiaAboveGlassMaxError = true;
            }
            else
            {
                SpikeErrorHandler.IsTargetPsiaAboveGlassMaxError = false;
            }
        }

        private void EnforceMaxTargetPsia()
        {
            if (SpikeTargetPsia > E4700PressureConstants.MAX_TARGET_PSIA)
            {
                SpikeErrorHandler.IsTargetPsiaAboveMaxError = true;
            }
            else
            {
                SpikeErrorHandler.IsTargetPsiaAboveMaxError = false;
            }
        }

        /// <summary>
        /// While locked, this check keeps whatever flag it last set, like the other lock-aware
        /// checks.
        /// </summary>
        private void EnforceMinTargetPsia()
        {
            if (IsLocked)
            {
                return;
            }

            if (SpikeTargetPsia <= 0)
            {
                SpikeErrorHandler.IsTargetPsiaBelowMinError = true;
            }
            else
            {
                SpikeErrorHandler.IsTargetPsiaBelowMinError = false;
            }
        }

        /// <summary>
        /// With neither absolute nor factor mode chosen there is nothing to compute, and
        /// CalculateSpike stops at this flag.
        /// </summary>
        private void EnforceSpikeChosen()
        {
            if (IsLocked)
            {
                return;
            }

            if (!IsSpikeAbsolute && !IsSpikeFactor)
            {
                SpikeErrorHandler.IsNoPressurizeChosenError = true;
            }
            else
            {
                SpikeErrorHandler.IsNoPressurizeChosenError = false;
            }
        }

        private void EnforceTargetPsiaAboveCurrentPsia()
        {
            if (IsLocked)
            {
                return;
            }

            // Equal values count as an error: the target must be strictly above the initial
            // pressure.
            if (SpikeTargetPsia <= SpikeInitialPsia)
            {
                SpikeErrorHandler.IsTargetPsiaBelowCurrentPsiaError = true;
            }
            else
            {
                SpikeErrorHandler.IsTargetPsiaBelowCurrentPsiaError = false;
            }
        }

        /// <summary>
        /// True as soon as any of the four factor checkboxes is set.
        /// </summary>
        private bool GetIsAnyFactorOptionSelected()
        {
            if (IsSpikeFactor1dot5Checked)
            {
                return true;
            }
            else if (IsSpikeFactor2Checked)
            {
                return true;
            }
            else if (IsSpikeFactor3Checked)
            {
                return true;
            }
            else if (IsSpikeFactor4Checked)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Assigning values equal to the field defaults reports no change, so these setters mostly
        /// raise nothing and trigger no checks.
        /// </summary>
        private void Initialize()
        {
            IsSpikeWorking = false;
            ActualPsid = 0;
            IsLocked = false;
            EndPsia = 0;
            IsSpikeFactor1dot5Enabled = false;
            IsSpikeFactor2Enabled = false;
            IsSpikeFactor3Enabled = false;
            IsSpikeFactor4Enabled = false;

            IsChannel1Checked = false;
            IsChannel2Checked = false;
            IsChannel3Checked = false;
            IsChannel4Checked = false;
            IsChannel5Checked = false;
            IsChannel6Checked = false;
            IsSpikeFactor1dot5Checked = false;
            IsSpikeFactor2Checked = false;
            IsSpikeFactor3Checked = false;
            IsSpikeFactor4Checked = false;

            // Subscribing to this object's own event is what lets the two private signal
            // properties trigger enforcement; it comes after the resets above, so those do not
            // fire it.
            PropertyChanged += SpikeViewModel_PropertyChanged;

            ResetSpikeCommand = new BelradorCommand(ResetSpikeExecute);

            // Run explicitly so every error flag reflects the starting state, since no change
            // notification has set them yet.
            EnforceAtLeastOneChannelSelected();
            EnforceContainerChosen();
            EnforceSpikeChosen();
            EnforceFactorChosen();
            EnforceMinTargetPsia();
            EnforceMaxGlassPsia();
            EnforceMaxTargetPsia();
            EnforceTargetPsiaAboveCurrentPsia();
        }

        /// <summary>
        /// Unlocking first lets the target-above-initial check run again; resetting EndPsia then
        /// recomputes ActualPsid against zero, which gives 0 for any non-negative initial pressure.
        /// </summary>
        private void ResetSpikeExecute(object o)
        {
            IsLocked = false;
            EndPsia = 0;
        }

        /// <summary>
        /// Runs the checks that depend on the changed model value, then always retries
        /// CalculateSpike. Finally it re-raises the same name on this object, which works because
        /// this view model exposes matching property names.
        /// </summary>
        private void SpikeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.SpikeTargetPsia)))
            {
                EnforceMinTargetPsia();
                EnforceMaxTargetPsia();
                EnforceMaxGlassPsia();
                EnforceTargetPsiaAboveCurrentPsia();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.SpikeInitialPsia)))
            {
                // The initial pressure feeds both the ordering check and the pressure difference,
                // so both are refreshed.
                EnforceTargetPsiaAboveCurrentPsia();
                CalculatePsid();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.IsSpikeGlass))
                || e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.IsSpikeSteel)))
            {
                // Switching container changes which maximum applies, so the glass limit is
                // re-checked against the existing target.
                EnforceContainerChosen();
                EnforceMaxGlassPsia();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.IsSpikeAbsolute))
                || e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _SpikeModel.IsSpikeFactor)))
            {
                // The mode decides whether a factor must be chosen, so the factor check follows
                // the mode check.
                EnforceSpikeChosen();
                EnforceFactorChosen();
            }

            CalculateSpike();

            OnPropertyChanged(e.PropertyName);
        }

        private void SpikeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two private signal properties are handled here; every other name raised on
            // this object is ignored.
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsAnyFactorOptionSelected)))
            {
                EnforceFactorChosen();
                CalculateSpike();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsAnyChannelSelected)))
            {
                EnforceAtLeastOneChannelSelected();
                CalculateSpike();
            }
        }

        /// <summary>
        /// Each factor is enabled when factor × initial is below the limit and disabled when above;
        /// a product exactly equal to the limit leaves that option as it was. Example with a limit
        /// of 40 and initial 15: 22.5 and 30 enable 1.5 and 2, while 45 and 60 disable 3 and 4.
        /// </summary>
        private void UpdateFactorOptions(double initialPsia, double psiaMax)
        {
            double oneAndHalf = initialPsia * 1.5;
            double two = initialPsia * 2;
            double three = initialPsia * 3;
            double four = initialPsia * 4;

            if (oneAndHalf < psiaMax && !IsSpikeFactor1dot5Enabled)
            {
                IsSpikeFactor1dot5Enabled = true;
            }
            else if (oneAndHalf > psiaMax && IsSpikeFactor1dot5Enabled)
            {
                IsSpikeFactor1dot5Enabled = false;
            }

            if (two < psiaMax && !IsSpikeFactor2Enabled)
            {
                IsSpikeFactor2Enabled = true;
            }
            else if (two > psiaMax && IsSpikeFactor2Enabled)
            {
                IsSpikeFactor2Enabled = false;
            }

            if (three < psiaMax && !IsSpikeFactor3Enabled)
            {
                IsSpikeFactor3Enabled = true;
            }
            else if (three > psiaMax && IsSpikeFactor3Enabled)
            {
                IsSpikeFactor3Enabled = false;
            }

            if (four < psiaMax && !IsSpikeFactor4Enabled)
            {
                IsSpikeFactor4Enabled = true;
            }
            else if (four > psiaMax && IsSpikeFactor4Enabled)
            {
                IsSpikeFactor4Enabled = false;
            }
        }

        #endregion Methods
    }
}
