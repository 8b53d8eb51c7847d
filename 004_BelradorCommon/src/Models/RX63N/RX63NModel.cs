/*
 * Presents one RX63N board as a single object by pairing an RX63NDataModel, which holds the
 * command frame and decoded state, with a SerialCommunication that handles the port. Device
 * queries and motor or valve commands go to the data model, while comport changes and start, stop
 * and restart calls go to the serial object. The parameters constructor chooses a live pair or a
 * disabled pair depending on the comport; the parameterless one builds defaults without an event
 * aggregator.
 */
namespace Belrador.Common.Models.RX63N
{
    using Belrador.MVVM.Models;
    using Belrador.MVVM.Models.Base;

    public class RX63NModel : GenericPubBindableBase<RX63NDataReceivedEvent, RX63NDataReceivedEventArgs, byte[]>, IRX63N, IRefreshable
    {
        private byte _BoardNumber;
        private byte _DeviceID;
        private RX63NDataModel _RX63NDataModel;
        private SerialCommunication _SerialCommunication;

        public RX63NModel(RX63NParameters parameters)
            : base(parameters.EventAggregator)
        {
            Initialize(parameters);
        }

        public RX63NModel()
            : base(null)
        {
            _RX63NDataModel = new RX63NDataModel();
            _SerialCommunication = new SerialCommunication();
        }

        public int CommunicationIntervalMS
        {
            get { return _SerialCommunication.CommunicationIntervalMS; }
        }

        public byte Comport
        {
            get { return _SerialCommunication.Comport; }
        }

        public byte DeviceID
        {
            get { return _RX63NDataModel.DeviceID; }
        }

        public byte FirmwareVersion
        {
            get { return _RX63NDataModel.FirmwareVersion; }
        }

        public string DeviceName { get; private set; }

        public bool IsCommunicating
        {
            get { return _RX63NDataModel.IsCommunicating; }
        }

        public bool IsCommunicationStopped
        {
            get { return _SerialCommunication.IsCommunicationStopped; }
        }

        public bool IsMotorBusy
        {
            get { return _RX63NDataModel.IsMotorBusy; }
        }

        public void ChangeComport(byte comport)
        {
            _SerialCommunication.ChangeComport(comport);
        }

        public void CloseValve()
        {
            _RX63NDataModel.CloseValve();
        }

        public void KillMotor()
        {
            _RX63NDataModel.KillMotor();
        }

        /// <summary>
        /// Like the other commands, this only updates the shared frame and the diagnostic message
        /// in the data model.
        /// </summary>
        public void MoveMotorClockwise(int steps)
        {
            _RX63NDataModel.MoveMotorClockwise(steps);
        }

        public void MoveMotorCounterClockwise(int steps)
        {
            _RX63NDataModel.MoveMotorCounterClockwise(steps);
        }

        public void OpenValve()
        {
            _RX63NDataModel.OpenValve();
        }

        public void Refresh()
        {
            _RX63NDataModel.Refresh();
        }

        public void RestartCommunication()
        {
            _SerialCommunication.RestartCommunication();
        }

        public void StartCommunication()
        {
            _SerialCommunication.StartCommunication();
        }

        public void StopCommunication()
        {
            _SerialCommunication.StopCommunication();
        }

        private void Initialize(RX63NParameters parameters)
        {
            // Both the device ID and the board number come from parameters.BoardNumber, so
            // DeviceName and the data model's sender filter both use the board number as text.
            _DeviceID = parameters.BoardNumber;
            DeviceName = _DeviceID.ToString();
            _BoardNumber = parameters.BoardNumber;

            // A comport of 0 means no communication: the data model gets no aggregator, so it
            // neither subscribes nor publishes, and the serial object is a disabled one.
            if (parameters.Comport > 0)
            {
                _RX63NDataModel = new RX63NDataModel(EventAggregator, _DeviceID, _BoardNumber);
                InitializeSerialCommunication(parameters);
            }
            else
            {
                _RX63NDataModel = new RX63NDataModel();
                InitializeDisabledSerialCommunication();
            }
        }

        private void InitializeSerialCommunication(RX63NParameters parameters)
        {
            // The data model's Output array itself is handed over, so later command calls change
            // the same array that this serial object received.
            _SerialCommunication = SerialCommunicationFactory.Create(parameters, _RX63NDataModel.Output);
        }

        private void InitializeDisabledSerialCommunication()
        {
            _SerialCommunication = SerialCommunicationFactory.CreateDisabled();
        }
    }
}
