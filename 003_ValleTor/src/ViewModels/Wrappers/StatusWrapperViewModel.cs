/*
 * Presents run status from a CoreViewModel to a status view, with fixed placeholder values in the
 * designer. Pressures and the target are formatted to two decimals, progress is rounded to a whole
 * number, and CurrentChannel is built from ChannelIcon. Every core property change is raised again
 * under the same name. A ChannelIcon change also raises CurrentChannel, because that value is
 * derived here.
 */
namespace ValleTor.ViewModels.Wrappers
{
    using ValleTor.ViewModels.Core;
    using Prism.Mvvm;
    using System;
    using System.ComponentModel;
    using System.Windows;

    public class StatusWrapperViewModel : BindableBase
    {
        #region Constructors

        /// <summary>
        /// Only this constructor can set _IsDesignTime, and only when running in the designer; the
        /// CoreViewModel constructor leaves it false.
        /// </summary>
        public StatusWrapperViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _IsDesignTime = true;
            }
        }

        public StatusWrapperViewModel(CoreViewModel coreViewModel)
        {
            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
        }

        #endregion Constructors

        #region Delegate Handlers

        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == "ChannelIcon")
            {
                OnPropertyChanged(() => CurrentChannel);
            }
        }

        #endregion Delegate Handlers

        #region Data

        private CoreViewModel _CoreViewModel;

        private Boolean _IsDesignTime;

        #endregion Data

        #region Properties

        public Int32 ChannelIcon
        {
            get
            {
                if (_IsDesignTime) return 0;
                else return CoreViewModel.ChannelIcon;
            }
        }

        /// <summary>
        /// Values 1 to 7 give their number as text; 0, negatives and 8 or more give an empty
        /// string. Example: ChannelIcon 3 gives "3", and 8 gives "".
        /// </summary>
        public String CurrentChannel
        {
            get
            {
                if (_IsDesignTime) return "";
                else if (CoreViewModel.ChannelIcon > 0 && CoreViewModel.ChannelIcon < 8) return CoreViewModel.ChannelIcon.ToString();
                else return "";
            }
        }

        public TimeSpan Elapsed
        {
            get
            {
                if (_IsDesignTime) return new TimeSpan(0, 0, 0);
                else return CoreViewModel.Elapsed;
            }
        }

        public String ErrorMessage
        {
            get
            {
                if (_IsDesignTime) return "Design Time";
                else return CoreViewModel.ErrorMessage;
            }
        }

        /// <summary>
        /// This property, IsRunInProgress and IsStdPrepGridLocked have no design-time placeholder
        /// and read the core directly.
        /// </summary>
        public bool IsCommunicating
        {
            get
            {
                return CoreViewModel.IsCommunicating;
            }
        }

        public bool IsErrorMessageVisible
        {
            get
            {
                if (_IsDesignTime) return false;
                else return CoreViewModel.IsErrorMessageVisible;
            }
        }

        public bool IsRunInProgress
        {
            get
            {
                return CoreViewModel.IsRunInProgress;
            }
        }

        public bool IsStdPrepGridLocked
        {
            get
            {
                return CoreViewModel.IsStdPrepGridLocked;
            }
        }

        public Double PercentageComplete
        {
            get
            {
                // Math.Round rounds half to even by default, so 42.5 shows as 42 and 43.5 as 44.
                if (_IsDesignTime) return 0.0;
                else return Math.Round(CoreViewModel.PercentageComplete);
            }
        }

        public String Pressure
        {
            get
            {
                // N2 follows the current culture and adds group separators; under en-US, 1234.567
                // becomes "1,234.57".
                if (_IsDesignTime) return "0.00";
                else return CoreViewModel.Pressure.ToString("N2");
            }
        }

        public String PressureAverage
        {
            get
            {
                if (_IsDesignTime) return "0.00";
                else return CoreViewModel.PressureAverage.ToString("N2");
            }
        }

        public String StatusMessage
        {
            get
            {
                if (_IsDesignTime) return "Design Time";
                else return CoreViewModel.StatusMessage;
            }
        }

        public String TargetPsia
        {
            get
            {
                if (_IsDesignTime) return "0.00";
                else return CoreViewModel.TargetPsia.ToString("N2");
            }
        }

        public TimeSpan TotalElapsed
        {
            get
            {
                // Zero at design time; otherwise the core's elapsed time for the whole run.
                if (_IsDesignTime) return new TimeSpan(0, 0, 0);
                else return CoreViewModel.TotalElapsed;
            }
        }

        #endregion Properties

        #region Dependencies

        private CoreViewModel CoreViewModel
        {
            get
            {
                return _CoreViewModel;
            }
        }

        #endregion Dependencies
    }
}
