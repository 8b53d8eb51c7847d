using System;
using System.Xml.Serialization;

namespace Belrador.Common.Models.SL2 {
    /// Base Class for both UnicardMFC and UnicardValve
    [Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    public abstract class UnicardDataItemModel : Prism.Mvvm.BindableBase {
        FormatValueModel _ActualModel;
        byte _BoardNumber;
        int _Gain;
        string _Name;
        FormatValueModel _SetpointModel;
        int _Zero;
        /// <summary>
        /// Parameterless constructor for deserialization
        /// </summary>
        public UnicardDataItemModel() {
            // Initialize is not called here, so after deserialization ActualModel and
            // SetpointModel stay null and no change events are forwarded unless the serializer
            // sets them.
            Name = string.Empty;
            BoardNumber = 0;
        }
        public UnicardDataItemModel(string name, byte boardNumber) {
            Name = name;
            BoardNumber = boardNumber;
            Initialize();
        }
        /// <summary>
        /// Holds the measured flow rate of the mfc
        /// </summary>
        public FormatValueModel ActualModel {
            get {
                return _ActualModel;
            }
            // Assigning a new model moves the PropertyChanged handler to the new instance, but
            // no change notice is raised for the swap.
            set {
                if (_ActualModel != null)
                    _ActualModel.PropertyChanged -= ActualModel_PropertyChanged;
                _ActualModel = value;
                if (_ActualModel != null)
                    _ActualModel.PropertyChanged += ActualModel_PropertyChanged;
            }
        }
        /// <summary>
        /// not to be serialized
        /// </summary>
        [XmlIgnore()]
        public byte BoardNumber {
            get {
                return _BoardNumber;
            }
            private set {
                _BoardNumber = value;
            }
        }
        /// <summary>
        /// Gets or sets the gain of the MFC or Valve
        /// </summary>
        public int Gain {
            get {
                return _Gain;
            }

            set {
                SetProperty(ref _Gain, value);
            }
        }
        /// <summary>
        /// Set the gain if it differs from the current one
        /// </summary>
        /// <param name="value"></param>
        /// <returns>boolean indicating whether update has occurred, false otherwise</returns>
        /// <remarks></remarks>
        public bool SetGain(int value) {
            // Returns whether the value changed, so callers can skip sending an unchanged gain to
            // the board.
            if (value != Gain) {
                Gain = value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// set the zero if it differs from the current one
        /// </summary>
        /// <param name="value"></param>
        /// <returns>boolean indicating whether update has occurred, false otherwise</returns>
        /// <remarks></remarks>
        public bool SetZero(int value) {
            // Same rule as SetGain: false means the zero already matched and no notice was raised.
            if (value != Zero) {
                Zero = value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// not to be serialized
        /// </summary>
        [XmlIgnore()]
        public string Name {
            get {
                return _Name;
            }
            private set {
                _Name = value;
            }
        }
        /// <summary>
        /// Holds the Setpoint Flow Rate to the mfc
        /// </summary>
        public FormatValueModel SetpointModel {
            get {
                return _SetpointModel;
            }
            set {
                if (_SetpointModel != null)
                    _SetpointModel.PropertyChanged -= SetpointModel_PropertyChanged;
                _SetpointModel = value;
                if (_SetpointModel != null)
                    _SetpointModel.PropertyChanged += SetpointModel_PropertyChanged;
            }
        }
        /// <summary>
        /// Gets or sets the zero of the MFC or Valve
        /// </summary>
        public int Zero {
            get {
                return _Zero;
            }

            set {
                SetProperty(ref _Zero, value);
            }
        }

        /// <summary>
        /// Forwards every property change of the measured value under the same name, so bindings on
        /// this model see e.g. "Value" change.
        /// </summary>
        void ActualModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            OnPropertyChanged(e.PropertyName);
        }
        void Initialize() {
            // The child models copy BoardNumber and Name at this point; later changes to them are
            // not passed on.
            _ActualModel = new FormatValueModel() { BoardNumber = this.BoardNumber, Name = this.Name };
            _ActualModel.PropertyChanged += ActualModel_PropertyChanged;
            _SetpointModel = new FormatValueModel() { BoardNumber = this.BoardNumber, Name = this.Name };
            _SetpointModel.PropertyChanged += SetpointModel_PropertyChanged;
        }

        /// <summary>
        /// Only the setpoint's Value is forwarded, renamed to "SetpointValue" so it does not clash
        /// with the names forwarded from ActualModel.
        /// </summary>
        void SetpointModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (Equals(e.PropertyName, "Value"))
                OnPropertyChanged("SetpointValue");
        }
    }
}
