/*
 * Backs a pressurize form by wrapping a PressurizeModel and deriving a target pressure, either as
 * a chosen factor times the initial pressure or as an entered absolute value. Model changes arrive
 * through PressurizeModel_PropertyChanged, which re-runs the rules that each set one flag on the
 * shared PressurizeErrorHandler. It then calls CalculatePressurize and re-raises the change under
 * the same name. CalculatePressurize reads those flags to decide whether to compute at all, so the
 * rules must run first. Locking freezes the initial and target pressures until
 * ResetPressurizeCommand unlocks them.
 */
using ValleTor.Models.Pressurize;
using ValleTor.Constants;
using Belrador.MVVM.Commands;
using System;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace ValleTor.ViewModels.Pressurize
{
    public class PressurizeViewModel : BindableBase // Inherits from BindableBase from Prism framework
    {
        #region Private members

        /// <summary>
        /// The difference reached so far (end minus initial), recomputed by CalculatePsid; it is
        /// never negative.
        /// </summary>
        private double _ActualPsid;
        private double _EndPsia;
        /// <summary>
        /// While true, the initial and target pressure setters drop writes and CalculatePressurize
        /// does nothing.
        /// </summary>
        private bool _IsLocked;
        /// <summary>
        /// Checked and enabled flags for the four factor options; each checked setter also pushes
        /// its factor into the model.
        /// </summary>
        private bool _IsPressurizeFactor1dot5Checked;
        private bool _IsPressurizeFactor1dot5Enabled;
        private bool _IsPressurizeFactor2Checked;
        private bool _IsPressurizeFactor2Enabled;
        private bool _IsPressurizeFactor3Checked;
        private bool _IsPressurizeFactor3Enabled;
        private bool _IsPressurizeFactor4Checked;
        private bool _IsPressurizeFactor4Enabled;
        /// <summary>
        /// Reentrancy guard for CalculatePressurize: while set, a nested call through the model's
        /// change event returns at once.
        /// </summary>
        private bool _IsPressurizeWorking;
        /// <summary>
        /// Holds the validation flags; the Enforce methods write them and CalculatePressurize reads
        /// them.
        /// </summary>
        private PressurizeErrorHandler _PressurizeErrorHandler;
        private PressurizeModel _PressurizeModel;

        #endregion

        #region Constructor

        /// <summary>
        /// The handler and model must exist before Initialize, since its rule checks read both.
        /// </summary>
        public PressurizeViewModel()
        {
            _PressurizeErrorHandler = new PressurizeErrorHandler();
            _PressurizeModel = new PressurizeModel();
            // Every model change is routed through PressurizeModel_PropertyChanged for validation
            // and recalculation.
            _PressurizeModel.PropertyChanged += new PropertyChangedEventHandler(PressurizeModel_PropertyChanged);

            Initialize();
        }

        #endregion
    
        #region Public Attributes

        /// <summary>
        /// Derived from the initial and end pressures, so it is left out of XML serialization.
        /// </summary>
        [XmlIgnore()]
        public double ActualPsid
        {
            get
            {
                return _ActualPsid;
            }
            private set
            {
                SetProperty(ref this._ActualPsid, value);
            }
        }
        
        /// <summary>
        /// Changing it recomputes ActualPsid; SetProperty returns false for an equal value, so
        /// re-entering the same end pressure skips the recalculation.
        /// </summary>
        public double EndPsia
        {
            get
            {
                return _EndPsia;
            }
            set
            {
                if (SetProperty(ref this._EndPsia, value))
                {
                    CalculatePsid();
                }
            }
        }

        /// <summary>
        /// Only LockPressurize and ResetPressurizeExecute change it.
        /// </summary>
        [XmlIgnore()]
        public bool IsLocked
        {
            get
            {
                return _IsLocked;
            }
            private set
            {
                // The check returns early while locked, so it only has effect when unlocking.
                if (SetProperty(ref this._IsLocked, value))
                {
                    EnforceTargetPsiaAboveCurrentPsia();
                }
            }
        }
        
        /// <summary>
        /// Pass-through to the model; no change is raised here, since
        /// PressurizeModel_PropertyChanged re-raises the model's own event.
        /// </summary>
        public bool IsPressurizeAbsolute
        {
            get
            {
                return _PressurizeModel.IsPressurizeAbsolute;
            }
            set
            {
                _PressurizeModel.IsPressurizeAbsolute = value;
            }
        }

        public bool IsPressurizeFactor
        {
            get
            {
                return _PressurizeModel.IsPressurizeFactor;
            }
            set
            {
                _PressurizeModel.IsPressurizeFactor = value;
            }
        }

        /// <summary>
        /// Checking raises IsAnyFactorOptionSelected, which PressurizeViewModel_PropertyChanged
        /// answers by re-checking the factor rule and recalculating, and then writes 1.5 into the
        /// model. Unchecking leaves PressurizeFactorValue unchanged, and nothing here clears the
        /// other options, so the factor follows the option checked last.
        /// </summary>
        public bool IsPressurizeFactor1dot5Checked
        {
            get
            {
                return _IsPressurizeFactor1dot5Checked;
            }
            set
            {
                if (SetProperty(ref this._IsPressurizeFactor1dot5Checked, value))
                {
                    // Raised on every change of this box, even when the combined result stays the
                    // same.
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                // This runs after the notification above, so the calculation that notification
                // triggers still sees the previous factor; only a recalculation from the model's
                // change event uses 1.5.
                if (value)
                {
                    PressurizeFactorValue = 1.5;
                }
            }
        }

        /// <summary>
        /// Set by UpdateFactorOptions from whether 1.5 times the initial pressure fits under the
        /// limit.
        /// </summary>
        public bool IsPressurizeFactor1dot5Enabled
        {
            get
            {
                return _IsPressurizeFactor1dot5Enabled;
            }
            set
            {
                SetProperty(ref this._IsPressurizeFactor1dot5Enabled, value);
            }
        }

        /// <summary>
        /// Same pattern as the 1.5 option with factor 2; options 3 and 4 below follow it too.
        /// </summary>
        public bool IsPressurizeFactor2Checked
        {
            get
            {
                return _IsPressurizeFactor2Checked;
            }
            set
            {
                if (SetProperty(ref this._IsPressurizeFactor2Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    PressurizeFactorValue = 2;
                }
            }
        }

        public bool IsPressurizeFactor2Enabled
        {
            get
            {
                return _IsPressurizeFactor2Enabled;
            }
            set
            {
                SetProperty(ref this._IsPressurizeFactor2Enabled, value);
            }
        }

        public bool IsPressurizeFactor3Checked
        {
            get
            {
                return _IsPressurizeFactor3Checked;
            }
            set
            {
                if (SetProperty(ref this._IsPressurizeFactor3Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    PressurizeFactorValue = 3;
                }
            }
        }

        public bool IsPressurizeFactor3Enabled
        {
            get
            {
                return _IsPressurizeFactor3Enabled;
            }
            set
            {
                SetProperty(ref this._IsPressurizeFactor3Enabled, value);
            }
        }

        public bool IsPressurizeFactor4Checked
        {
            get
            {
                return _IsPressurizeFactor4Checked;
            }
            set
            {
                if (SetProperty(ref this._IsPressurizeFactor4Checked, value))
                {
                    OnPropertyChanged(() => IsAnyFactorOptionSelected);
                }

                if (value)
                {
                    PressurizeFactorValue = 4;
                }
            }
        }

        public bool IsPressurizeFactor4Enabled
        {
            get
            {
                return _IsPressurizeFactor4Enabled;
            }
            set
            {
                SetProperty(ref this._IsPressurizeFactor4Enabled, value);
            }
        }

        /// <summary>
        /// The setter calls CalculatePressurize directly as well as through any model change event;
        /// choosing glass lowers the limit the factor options are checked against.
        /// </summary>
        public bool IsPressurizeGlass
        {
            get
            {
                return _PressurizeModel.IsPressurizeGlass;
            }
            set
            {
                _PressurizeModel.IsPressurizeGlass = value;
                CalculatePressurize();
            }
        }

        public bool IsPressurizeSteel
        {
            get
            {
                return _PressurizeModel.IsPressurizeSteel;
            }
            set
            {
                _PressurizeModel.IsPressurizeSteel = value;
            }
        }

        public bool IsPressurizeWorking
        {
            get
            {
                return _IsPressurizeWorking;
            }
            set
            {
                SetProperty(ref this._IsPressurizeWorking, value);
            }
        }

        public double PressurizeAbsoluteValue
        {
            get
            {
                return _PressurizeModel.PressurizeAbsoluteValue;
            }
            set
            {
                _PressurizeModel.PressurizeAbsoluteValue = value;
            }
        }

        public double PressurizeFactorValue
        {
            get
            {
                return _PressurizeModel.PressurizeFactorValue;
            }
            set
            {
                _PressurizeModel.PressurizeFactorValue = value;
            }
        }

        /// <summary>
        /// Writes are ignored while locked.
        /// </summary>
        public double PressurizeInitialPsia
        {
            get
            {
                return _PressurizeModel.PressurizeInitialPsia;
            }
            set
            {
                if (!IsLocked)
                {
                    _PressurizeModel.PressurizeInitialPsia = value;
                }
            }
        }

        /// <summary>
        /// Normally written by CalculatePressurize; writes are likewise ignored while locked.
        /// </summary>
        public double PressurizeTargetPsia
        {
            get
            {
                return _PressurizeModel.PressurizeTargetPsia;
            }
            set
            {
                if (!IsLocked)
                {
                    _PressurizeModel.PressurizeTargetPsia = value;
                }
            }
        }

        /// <summary>
        /// Assigned to ResetPressurizeExecute in Initialize.
        /// </summary>
        public BelradorCommand ResetPressurizeCommand
        {
            get;
            set;
        }

        #endregion

        #region Internal Attributes

        /// <summary>
        /// Exposes the flags to other code in the assembly; the Enforce methods keep them current.
        /// </summary>
        internal PressurizeErrorHandler PressurizeErrorHandler
        {
            get
            {
                return _PressurizeErrorHandler;
            }
        }

        #endregion

        #region Private Attributes

        /// <summary>
        /// Computed on each read with no backing field, so the checked setters raise its change
        /// themselves.
        /// </summary>
        private bool IsAnyFactorOptionSelected
        {
            get
            {
                return GetIsAnyFactorOptionSelected();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Freezes the pressures; the rules that return early when locked keep their last flag
        /// values.
        /// </summary>
        public void LockPressurize()
        {
            IsLocked = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns without work while a calculation is running, while locked, or while a container,
        /// mode or factor choice is missing. Those flags must already be current, which is why the
        /// change handlers run the rules before calling here.
        /// </summary>
        private void CalculatePressurize()
        {
            if (IsPressurizeWorking)
            {
                return;
            }
            
            if (IsLocked)
            {
                return;
            }

            if (PressurizeErrorHandler.IsNoContainerChosenError)
            {
                return;
            }

            if (PressurizeErrorHandler.IsNoPressurizeChosenError)
            {
                return;
            }

            if (PressurizeErrorHandler.IsNoFactorChosenError)
            {
                // The factor options still follow the initial pressure, so one can be chosen.
                UpdateFactorOptions(PressurizeInitialPsia, IsPressurizeGlass ? E4700PressureConstants.GLASS_MAX_PSIA : E4700PressureConstants.MAX_TARGET_PSIA);
                return;
            }
            
            // Set before writing the target so the model change it causes cannot re-enter; each
            // branch below clears it again.
            IsPressurizeWorking = true;

            double initial_psia = PressurizeInitialPsia;
            double psia = PressurizeAbsoluteValue;
            double factor = PressurizeFactorValue;
            
            // The limit only decides which factor options are enabled; an over-limit target is not
            // clipped here but flagged by EnforceMaxTargetPsia and EnforceMaxGlassPsia.
            double psia_max = E4700PressureConstants.MAX_TARGET_PSIA;
            double target_psia = 0;

            if (IsPressurizeGlass)
            {
                psia_max = E4700PressureConstants.GLASS_MAX_PSIA;
            }
            
            if (IsPressurizeFactor)
            {
                UpdateFactorOptions(initial_psia, psia_max);

                // Example: initial 14.7 with factor 2 gives 29.4; a non-positive initial such as
                // -5 gives -10, which is clamped to 0.
                target_psia = factor * initial_psia;

                if (target_psia <= 0)
                {
                    target_psia = 0;
                }

                PressurizeTargetPsia = target_psia;

                IsPressurizeWorking = false;
            }
            else if (IsPressurizeAbsolute)
            {
                // Absolute mode takes the entered value as the target, with negatives clamped to
                // 0.
                if (psia <= 0)
                {
                    psia = 0;
                }

                PressurizeTargetPsia = psia;

                IsPressurizeWorking = false;
            }
            else
            {
                // Neither mode is set; the guard is still cleared so later calls can run.
                IsPressurizeWorking = false;
            }
        }

        /// <summary>
        /// Example: initial 14.7 and end 44.7 give 30; an end below the initial gives 0.
        /// </summary>
        private void CalculatePsid()
        {
            if (PressurizeInitialPsia > EndPsia)
            {
                ActualPsid = 0;
            }
            else
            {
                ActualPsid = Math.Abs(PressurizeInitialPsia - EndPsia);
            }
        }
        
        /// <summary>
        /// Each Enforce method sets or clears one flag on the error handler from the current state.
        /// </summary>
        private void EnforceContainerChosen()
        {
            if (!IsPressurizeGlass && !IsPressurizeSteel)
            {
                PressurizeErrorHandler.IsNoContainerChosenError = true;
            }
            else
            {
                PressurizeErrorHandler.IsNoContainerChosenError = false;
            }
        }

        /// <summary>
        /// Only factor mode needs a checked option; absolute mode always clears the flag.
        /// </summary>
        private void EnforceFactorChosen()
        {
            if (IsPressurizeFactor && !IsAnyFactorOptionSelected)
            {
                PressurizeErrorHandler.IsNoFactorChosenError = true;
            }
            else
            {
                PressurizeErrorHandler.IsNoFactorChosenError = false;
            }
        }

        /// <summary>
        /// Glass uses the lower GLASS_MAX_PSIA limit; the flag clears as soon as glass is
        /// deselected.
        /// </summary>
        private void EnforceMaxGlassPsia()
        {
            if (IsPressurizeGlass && PressurizeTargetPsia > E4700PressureConstants.GLASS_MAX_PSIA)
            {
                PressurizeErrorHandler.IsTargetPsiaAboveGlassMaxError = true;
            }
            else
            {
                PressurizeErrorHandler.IsTargetPsiaAboveGlassMaxError = false;
            }
        }

        /// <summary>
        /// Applies whatever container is chosen.
        /// </summary>
        private void EnforceMaxTargetPsia()
        {
            if (PressurizeTargetPsia > E4700PressureConstants.MAX_TARGET_PSIA)
            {
                PressurizeErrorHandler.IsTargetPsiaAboveMaxError = true;
            }
            else
            {
                PressurizeErrorHandler.IsTargetPsiaAboveMaxError = false;
            }
        }

        /// <summary>
        /// Zero counts as too low. The check is skipped while locked, so the flag keeps its value.
        /// </summary>
        private void EnforceMinTargetPsia()
        {
            if (IsLocked)
            {
                return;
            }

            if (PressurizeTargetPsia <= 0)
            {
                PressurizeErrorHandler.IsTargetPsiaBelowMinError = true;
            }
            else
            {
                PressurizeErrorHandler.IsTargetPsiaBelowMinError = false;
            }
        }

        /// <summary>
        /// Also skipped while locked.
        /// </summary>
        private void EnforcePressurizeChosen()
        {
            if (IsLocked)
            {
                return;
            }

            if (!IsPressurizeAbsolute && !IsPressurizeFactor)
            {
                PressurizeErrorHandler.IsNoPressurizeChosenError = true;
            }
            else
            {
                PressurizeErrorHandler.IsNoPressurizeChosenError = false;
            }
        }

        /// <summary>
        /// An equal target is an error too: initial 14.7 with target 14.7 sets the flag.
        /// </summary>
        private void EnforceTargetPsiaAboveCurrentPsia()
        {
            if (IsLocked)
            {
                return;
            }

            if (PressurizeTargetPsia <= PressurizeInitialPsia)
            {
                PressurizeErrorHandler.IsTargetPsiaBelowCurrentPsiaError = true;
            }
            else
            {
                PressurizeErrorHandler.IsTargetPsiaBelowCurrentPsiaError = false;
            }
        }

        private bool GetIsAnyFactorOptionSelected()
        {
            if (IsPressurizeFactor1dot5Checked)
            {
                return true;
            }
            else if (IsPressurizeFactor2Checked)
            {
                return true;
            }
            else if (IsPressurizeFactor3Checked)
            {
                return true;
            }
            else if (IsPressurizeFactor4Checked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The factor flags already start false, so these assignments raise no change. The rules
        /// then run once so the error handler reflects the starting model state before any change
        /// arrives.
        /// </summary>
        private void Initialize()
        {
            IsPressurizeWorking = false;

            // Local properties
            ActualPsid = 0;
            IsLocked = false;
            EndPsia = 0;

            IsPressurizeFactor1dot5Enabled = false;
            IsPressurizeFactor2Enabled = false;
            IsPressurizeFactor3Enabled = false;
            IsPressurizeFactor4Enabled = false;
            IsPressurizeFactor1dot5Checked = false;
            IsPressurizeFactor2Checked = false;
            IsPressurizeFactor3Checked = false;
            IsPressurizeFactor4Checked = false;

            // Local event pipe
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PressurizeViewModel_PropertyChanged);

            // Enforce general rules
            EnforceContainerChosen();
            EnforcePressurizeChosen();
            EnforceFactorChosen();
            EnforceMinTargetPsia();
            EnforceMaxGlassPsia();
            EnforceMaxTargetPsia();
            EnforceTargetPsiaAboveCurrentPsia();

            // Commands
            ResetPressurizeCommand = new BelradorCommand(ResetPressurizeExecute);
        }

        /// <summary>
        /// Maps each model change to the rules that depend on it; any other name skips straight to
        /// the calculation.
        /// </summary>
        private void PressurizeModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Enforce local
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.PressurizeTargetPsia)))
            {
                EnforceMinTargetPsia();
                EnforceMaxTargetPsia();
                EnforceMaxGlassPsia();
                EnforceTargetPsiaAboveCurrentPsia();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.PressurizeInitialPsia)))
            {
                EnforceTargetPsiaAboveCurrentPsia();
                // The difference uses the initial pressure, so it is refreshed here as well as
                // from EndPsia.
                CalculatePsid();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.IsPressurizeGlass)) ||
                e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.IsPressurizeSteel)))
            {
                EnforceContainerChosen();
                EnforceMaxGlassPsia();
            }
            else if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.IsPressurizeAbsolute)) ||
                e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => _PressurizeModel.IsPressurizeFactor)))
            {
                EnforcePressurizeChosen();
                // Switching to factor mode with nothing checked sets the factor error, so the
                // calculation below only refreshes the options.
                EnforceFactorChosen();
            }

            // Calculate
            CalculatePressurize();

            // Pass through changes
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Reacts only to the IsAnyFactorOptionSelected notice raised by the checked setters.
        /// </summary>
        private void PressurizeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PropertySupport.ExtractPropertyName(() => IsAnyFactorOptionSelected)))
            {
                EnforceFactorChosen();
                CalculatePressurize();
            }
        }

        /// <summary>
        /// Unlocking lets the target check run again. If EndPsia was non-zero, clearing it
        /// recomputes ActualPsid, which becomes 0 for a positive initial pressure.
        /// </summary>
        private void ResetPressurizeExecute(object o)
        {
            IsLocked = false;
            EndPsia = 0;
        }

        /// <summary>
        /// Example: initial 100 with limit 250 enables 1.5 and 2 (150, 200) and disables 3 and 4
        /// (300, 400). A product exactly equal to the limit matches neither branch, so that option
        /// keeps its current state.
        /// </summary>
        private void UpdateFactorOptions(double initialPsia, double psiaMax)
        {
            var factor_1dot5 = initialPsia * 1.5;
            var factor_2 = initialPsia * 2;
            var factor_3 = initialPsia * 3;
            var factor_4 = initialPsia * 4;

            if (factor_1dot5 < psiaMax && !IsPressurizeFactor1dot5Enabled)
            {
                IsPressurizeFactor1dot5Enabled = true;
            }
            else if (factor_1dot5 > psiaMax && IsPressurizeFactor1dot5Enabled)
            {
                IsPressurizeFactor1dot5Enabled = false;
            }

            if (factor_2 < psiaMax && !IsPressurizeFactor2Enabled)
            {
                IsPressurizeFactor2Enabled = true;
            }
            else if (factor_2 > psiaMax && IsPressurizeFactor2Enabled)
            {
                IsPressurizeFactor2Enabled = false;
            }

            if (factor_3 < psiaMax && !IsPressurizeFactor3Enabled)
            {
                IsPressurizeFactor3Enabled = true;
            }
            else if (factor_3 > psiaMax && IsPressurizeFactor3Enabled)
            {
                IsPressurizeFactor3Enabled = false;
            }

            if (factor_4 < psiaMax && !IsPressurizeFactor4Enabled)
            {
                IsPressurizeFactor4Enabled = true;
            }
            else if (factor_4 > psiaMax && IsPressurizeFactor4Enabled)
            {
                IsPressurizeFactor4Enabled = false;
            }
        }

        #endregion
    }
}
