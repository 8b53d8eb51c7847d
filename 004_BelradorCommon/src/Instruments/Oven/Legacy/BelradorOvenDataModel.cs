/*
 * Holds one oven's identity and readings as bindable properties with no communication of its own.
 * A constructor fixes DeviceID and BoardNumber, defaulting to 1 and 0. SetPoint and Temperature
 * both start at an ambient 25 and change only when assigned.
 */
using Prism.Mvvm;

namespace Belrador.Common.Instruments.Oven.Legacy
{
    public class BelradorOvenDataModel : BindableBase, IBelradorOvenDataModel
    {
        #region Constructors
        public BelradorOvenDataModel()
        {
            Initialize();
        }

        public BelradorOvenDataModel(byte deviceID)
        {
            Initialize(deviceID);
        }
        public BelradorOvenDataModel(byte deviceID,byte boardNumber)
        {
            Initialize(deviceID, boardNumber);
        }
        #endregion
        #region public Properties

        private byte _BoardNumber;

        public byte BoardNumber
        {
            get { return _BoardNumber; }
            private set { SetProperty(ref _BoardNumber, value); }
        }

        byte _DeviceID;
        /// <summary>
        /// Has no setter, so the ID chosen at construction is fixed for the object's life.
        /// </summary>
        public byte DeviceID
        {
            get { return _DeviceID; }
        }

        float _SetPoint;
        public float SetPoint
        {
            get { return _SetPoint; }
            set
            {
                SetProperty(ref _SetPoint, value);
            }
        }

        float _Temperature;
        public float Temperature
        {
            get { return _Temperature; }
            set
            {
                SetProperty(ref _Temperature, value);
            }
        }
        #endregion

        #region Private Methods
        const float AMBIENT_SETPOINT = 25;

        /// <summary>
        /// The defaults make the parameterless constructor give device 1 on board 0. SetPoint and
        /// Temperature go through SetProperty, while the ID fields are written directly, without
        /// notification.
        /// </summary>
        void Initialize(byte deviceID = 1, byte boardNumber = 0)
        {
            _DeviceID = deviceID;
            _BoardNumber = boardNumber;
            SetPoint = AMBIENT_SETPOINT;
            Temperature = AMBIENT_SETPOINT;
        }
        #endregion


    }
}
