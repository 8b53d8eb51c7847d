using System;

namespace Belrador.Common.Models.SL2 {
    /// <summary>
    /// One reading or set point of a board item (a 0..4095 ADC count or a 0..255 DAC), with change
    /// notices for Value and for its /100 and /1000 forms shown by displays.
    /// </summary>
    [Serializable()]
    public class FormatValueModel : Prism.Mvvm.BindableBase {
        double _Value;

        public byte BoardNumber { get; set; }

        public string Name { get; set; }

        public double Value {
            get {
                return _Value;
            }
            set {
                SetValue(value, true);
            }
        }

        public double ValueOver100 {
            get {
                return Value / 100;
            }
        }

        public double ValueOver1000 {
            get {
                return Value / 1000;
            }
        }

        /// <summary>
        /// Stores a new value; with notify false no change notice is raised. The value still goes
        /// out with the next output frame.
        /// </summary>
        public void SetValue(double value, bool notify) {
            if (_Value == value)
                return;
            _Value = value;
            if (!notify)
                return;
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(ValueOver100));
            OnPropertyChanged(nameof(ValueOver1000));
        }
    }
}
