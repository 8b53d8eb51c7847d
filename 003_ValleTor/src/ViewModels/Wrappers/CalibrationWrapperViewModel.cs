/*
 * Exposes calibration data and commands to a view by passing most members through to a shared
 * CoreViewModel and re-raising every PropertyChanged event from it under the same name. Gain and
 * Zero read and write the core values directly. GainSetpoint and ZeroSetpoint are local edit
 * fields seeded from those values at construction, and ApplyUnicardCalibrationCommand copies them
 * into the core. The parameterless constructor only marks design mode, and in that mode Gain, Zero
 * and Pressure return placeholders without touching the core.
 */
using System.Windows;
using System.ComponentModel;
using Prism.Mvvm;

using Belrador.MVVM.Commands;

using ValleTor.Constants;
using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Instruments;
namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains db Gain and Zero data
    /// </summary>
    public class CalibrationWrapperViewModel : BindableBase
    {
        #region - Fields -

        private CoreViewModel _CoreViewModel;

        private int _GainSetpoint;

        /// <summary>
        /// Set only by the parameterless constructor in the designer. The core constructor leaves
        /// it false, so the placeholder branches do not run there.
        /// </summary>
        private bool _IsDesignTime;
        private int _ZeroSetpoint;

        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public CalibrationWrapperViewModel()
        {
            // this only runs in design mode
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _IsDesignTime = true;
            }
        }

        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="coreViewModel">CoreViewModel for DataContext</param>
        public CalibrationWrapperViewModel(CoreViewModel coreViewModel)
        {
            // Subscribing here keeps the pass-through properties live, because each core
            // notification reaches the view again through this wrapper.
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;

            // commands
            ApplyUnicardCalibrationCommand = new BelradorCommand
                (ApplyUnicardCalibrationExecute, ApplyUnicardCalibrationCanExecute, false);

            // setpoints will show saved data at startup
            GainSetpoint = Gain;
            ZeroSetpoint = Zero;
        }

        #endregion - Construction and Initialization -

        #region - Properties -

        public BelradorCommand AbortCalibrationCommand
        {
            get { return CoreViewModel.AbortCalibrationCommand; }
        }

        public BelradorCommand ApplyUnicardCalibrationCommand
        {
            get;
            set;
        }

        public string CalibrationErrorMessage
        {
            get { return CoreViewModel.CalibrationErrorMessage; }
        }

        public CalibrationViewModel CalibrationViewModel
        {
            get { return CoreViewModel.CalibrationViewModel; }
        }

        /// <summary>
        /// Writes go straight to the core. In design mode, reads give 0 and writes are dropped.
        /// </summary>
        public int Gain
        {
            get { if (_IsDesignTime) return 0; else return CoreViewModel.Gain; }
            set { if (_IsDesignTime) return; CoreViewModel.Gain = value; }
        }

        /// <summary>
        /// Local only: a change here reaches the core only when ApplyUnicardCalibrationCommand
        /// runs, and a later core change to Gain does not update it.
        /// </summary>
        public int GainSetpoint
        {
            get { return _GainSetpoint; }
            set { SetProperty(ref _GainSetpoint, value); }
        }

        public double MaxPsi
        {
            get { return 51; }
        }

        public double MinPsid
        {
            get { return E4700PressureConstants.MIN_PSID; }
        }

        /// <summary>
        /// N2 gives two decimals with culture group separators; for example, 1234.5 becomes
        /// "1,234.50" under an en-US culture. Design mode shows "0.00".
        /// </summary>
        public string Pressure
        {
            get { if (_IsDesignTime) return "0.00"; else return CoreViewModel.Pressure.ToString("N2"); }
        }

        public BelradorCommand SaveUnicardCalibrationCommand
        {
            get { return CoreViewModel.SaveUnicardCalibrationCommand; }
        }

        public BelradorCommand SkipCalibrationCommand
        {
            get { return CoreViewModel.SkipCalibrationCommand; }
        }

        public BelradorCommand StartCalibrationCommand
        {
            get { return CoreViewModel.StartCalibrationCommand; }
        }

        public int Zero
        {
            get { if (_IsDesignTime) return 0; else return CoreViewModel.Zero; }
            set { if (_IsDesignTime) return; CoreViewModel.Zero = value; }
        }

        public int ZeroSetpoint
        {
            get { return _ZeroSetpoint; }
            set { SetProperty(ref _ZeroSetpoint, value); }
        }

        #endregion - Properties -

        #region - Property Proxies -

        /// <summary>
        /// private getter for _CoreViewModel members
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            get { return _CoreViewModel; }
        }
        #endregion - Property Proxies -

        #region - Command methods -


        /// <summary>
        /// Always true, so the command stays enabled whatever the setpoint values are.
        /// </summary>
        private bool ApplyUnicardCalibrationCanExecute(object o)
        {
            return true;
        }

        /// <summary>
        /// Goes through the Gain and Zero setters, so the values land in the core, whose own
        /// notifications are then forwarded here. Example: GainSetpoint 120 and ZeroSetpoint 5 set
        /// core Gain to 120 and Zero to 5.
        /// </summary>
        private void ApplyUnicardCalibrationExecute(object o)
        {
            Gain = GainSetpoint;
            Zero = ZeroSetpoint;
        }

        #endregion - Command methods -

        /// <summary>
        /// Re-raises the core's property name unchanged, so a core change of Gain refreshes
        /// bindings to this wrapper's Gain. Names with no matching member here are raised too and
        /// simply match no binding.
        /// </summary>
        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
