/*
 * Holds the user's spike settings as bindable properties: glass or steel container, factor or
 * absolute mode, the two entered values, and the initial and target psia, in the same shape as
 * PressurizeModel. Setters notify only on a change, and nothing here keeps the paired flags
 * exclusive.
 */
using Prism.Mvvm;

namespace ValleTor.Models.Spike
{
    public class SpikeModel : BindableBase
    {
        private bool _IsSpikeAbsolute;
        private bool _IsSpikeFactor;
        private bool _IsSpikeGlass;
        private bool _IsSpikeSteel;
        private double _SpikeAbsoluteValue;
        private double _SpikeFactorValue;
        private double _SpikeInitialPsia;
        private double _SpikeTargetPressure;

        public SpikeModel()
        {
            Initialize();
        }

        public bool IsSpikeAbsolute
        {
            get => _IsSpikeAbsolute;
            set => SetProperty(ref _IsSpikeAbsolute, value);
        }

        public bool IsSpikeFactor
        {
            get => _IsSpikeFactor;
            set => SetProperty(ref _IsSpikeFactor, value);
        }

        public bool IsSpikeGlass
        {
            get => _IsSpikeGlass;
            set => SetProperty(ref _IsSpikeGlass, value);
        }

        public bool IsSpikeSteel
        {
            get => _IsSpikeSteel;
            set => SetProperty(ref _IsSpikeSteel, value);
        }

        public double SpikeAbsoluteValue
        {
            get => _SpikeAbsoluteValue;
            set => SetProperty(ref _SpikeAbsoluteValue, value);
        }

        public double SpikeFactorValue
        {
            get => _SpikeFactorValue;
            set => SetProperty(ref _SpikeFactorValue, value);
        }

        public double SpikeInitialPsia
        {
            get => _SpikeInitialPsia;
            set => SetProperty(ref _SpikeInitialPsia, value);
        }

        /// <summary>
        /// Backed by the _SpikeTargetPressure field.
        /// </summary>
        public double SpikeTargetPsia
        {
            get => _SpikeTargetPressure;
            set => SetProperty(ref _SpikeTargetPressure, value);
        }

        /// <summary>
        /// Starts with no container or mode chosen, a factor of 1 and every other value 0; on a new
        /// object only SpikeFactorValue differs from its default, so it alone raises a
        /// notification.
        /// </summary>
        private void Initialize()
        {
            IsSpikeGlass = false;
            IsSpikeSteel = false;
            IsSpikeFactor = false;
            IsSpikeAbsolute = false;
            SpikeFactorValue = 1;
            SpikeAbsoluteValue = 0;
            SpikeInitialPsia = 0;
            SpikeTargetPsia = 0;
        }
    }
}
