/*
 * Holds the user's pressurize settings as bindable properties: glass or steel container, factor or
 * absolute mode, the two entered values, and the initial and target psia. Each setter raises a
 * change notification only when the value differs. The model does not keep the glass/steel or
 * factor/absolute pairs exclusive; any combination of the four flags can be set.
 */
using Prism.Mvvm;

namespace ValleTor.Models.Pressurize
{
    public class PressurizeModel : BindableBase
    {
        private bool _IsPressurizeAbsolute;
        private bool _IsPressurizeFactor;
        private bool _IsPressurizeGlass;
        private bool _IsPressurizeSteel;
        private double _PressurizeAbsoluteValue;
        private double _PressurizeFactorValue;
        private double _PressurizeInitialPsia;
        private double _PressurizeTargetPressure;

        public PressurizeModel()
        {
            Initialize();
        }

        public bool IsPressurizeAbsolute
        {
            get => _IsPressurizeAbsolute;
            set => SetProperty(ref _IsPressurizeAbsolute, value);
        }

        public bool IsPressurizeFactor
        {
            get => _IsPressurizeFactor;
            set => SetProperty(ref _IsPressurizeFactor, value);
        }

        public bool IsPressurizeGlass
        {
            get => _IsPressurizeGlass;
            set => SetProperty(ref _IsPressurizeGlass, value);
        }

        public bool IsPressurizeSteel
        {
            get => _IsPressurizeSteel;
            set => SetProperty(ref _IsPressurizeSteel, value);
        }

        public double PressurizeAbsoluteValue
        {
            get => _PressurizeAbsoluteValue;
            set => SetProperty(ref _PressurizeAbsoluteValue, value);
        }

        public double PressurizeFactorValue
        {
            get => _PressurizeFactorValue;
            set => SetProperty(ref _PressurizeFactorValue, value);
        }

        public double PressurizeInitialPsia
        {
            get => _PressurizeInitialPsia;
            set => SetProperty(ref _PressurizeInitialPsia, value);
        }

        /// <summary>
        /// Backed by the _PressurizeTargetPressure field.
        /// </summary>
        public double PressurizeTargetPsia
        {
            get => _PressurizeTargetPressure;
            set => SetProperty(ref _PressurizeTargetPressure, value);
        }

        /// <summary>
        /// Starts with no container or mode chosen, a factor of 1 and every other value 0; on a new
        /// object only PressurizeFactorValue differs from its default, so it alone raises a
        /// notification.
        /// </summary>
        private void Initialize()
        {
            IsPressurizeGlass = false;
            IsPressurizeSteel = false;
            IsPressurizeFactor = false;
            IsPressurizeAbsolute = false;
            PressurizeFactorValue = 1;
            PressurizeAbsoluteValue = 0;
            PressurizeInitialPsia = 0;
            PressurizeTargetPsia = 0;
        }
    }
}
