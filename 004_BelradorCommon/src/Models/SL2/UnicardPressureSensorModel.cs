using System;

namespace Belrador.Common.Models.SL2 {
    [Serializable()]
    public class UnicardPressureSensorModel : UnicardDataItemModel {
        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public UnicardPressureSensorModel() : base() {
        }

        public UnicardPressureSensorModel(string name, byte boardNumber) : base(name, boardNumber) {
        }

        /// <summary>
        /// A sensor's Gain and Zero are set points sent to the board, so their changes are also
        /// raised as "GainSetpoint" and "ZeroSetpoint".
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null) {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Gain) || propertyName == nameof(Zero))
                base.OnPropertyChanged(propertyName + "Setpoint");
        }
    }
}
