/*
 * Keeps the 20-byte command frame for one RX63N board and turns incoming 20-byte replies into
 * bindable state. Command methods such as MoveMotorClockwise, OpenValve and KillMotor only write
 * fields of that frame, which is exposed live through Output. After a SerialWriteSuccessEvent for
 * this device, CleanUp resets the command and steps so a motor command is not repeated, while the
 * valve byte stays as it is. Replies arrive through RX63NDataReceivedEvent, ProcessData checks and
 * decodes them, and the results are published back through the event aggregator. Without an
 * aggregator, as with the parameterless constructor, nothing is subscribed or published.
 */
namespace Belrador.Common.Models.RX63N
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using Belrador.Common.Infrastructure.Events;
    using Belrador.MVVM.Models.Base;
    using Prism.Events;

    public class RX63NDataModel : GenericPubBindableBase<RX63NDiagnosticChangedEvent, RX63NDiagnosticChangedEventArgs, object>, IRX63NDataModel
    {
        /// <summary>
        /// Frame layout by index: 0 device ID, 1 board number, 2 command, 3 response, 4 valve bits,
        /// 5 motor ID, 6 to 8 step count from high to low, 9 and 10 pressure high and low, 16
        /// firmware version, 19 terminator. In the outgoing frame only indexes 0, 1, 2, 4, 6 to 8
        /// and 19 are written; the rest stay 0.
        /// </summary>
        public const byte BYTE_ARRAY_SIZE = 20;
        public const byte TERM_BYTE = 13;
        private const int BOARD_NO = 1;
        private const int COMMAND = 2;
        private const int DEVICE_ID = 0;
        private const int FIRMWARE_VERSION = 16;
        private const int MOTOR_ID = 5;
        private const int PRESSURE_HIGH = 9;
        private const int PRESSURE_LOW = 10;
        private const int RESPONSE = 3;
        private const int STEPS_HIGH = 6;
        private const int STEPS_LOW = 8;
        private const int STEPS_MED = 7;
        private const int TERM = 19;
        private const int VALVES = 4;
        private byte[] _Array;
        private string _DeviceName;
        private string _DiagnosticMessage;
        private byte _FirmwareVersion;
        private bool _IsCommunicating;
        private bool _IsMotorBusy;
        /// <summary>
        /// Stays null until a reply passes all checks, so until then the not-responding message
        /// shows Never.
        /// </summary>
        private DateTime? _LastDeviceCommunication = null;
        private bool _ProcessDataWorking;
        private string _ResponseMessage;
        private bool[] _ValvesField;

        public RX63NDataModel()
            : base(null)
        {
            Initialize();
        }

        public RX63NDataModel(EventAggregator eventAggregator, byte deviceID)
            : base(eventAggregator)
        {
            // With only deviceID given, the board number defaults to 0, and incoming replies must
            // then carry 0 to pass the board check.
            Initialize(deviceID);
        }

        public RX63NDataModel(EventAggregator eventAggregator, byte deviceID, byte boardNumber)
            : base(eventAggregator)
        {
            Initialize(deviceID, boardNumber);
        }

        public byte BoardNumber
        {
            get { return _Array[BOARD_NO]; }
        }

        public byte DeviceID
        {
            get { return _Array[DEVICE_ID]; }
        }

        public string DiagnosticMessage
        {
            get { return _DiagnosticMessage; }
            set
            {
                if (SetProperty(ref _DiagnosticMessage, value)) RaiseOnPropertyChanged(value, "DiagnosticMessage", DeviceID.ToString());
            }
        }

        public byte FirmwareVersion
        {
            get { return _FirmwareVersion; }
            private set
            {
                if (SetProperty(ref _FirmwareVersion, value)) RaiseOnPropertyChanged(value, "FirmwareVersion", _DeviceName);
            }
        }

        public bool IsCommunicating
        {
            get { return _IsCommunicating; }
            private set
            {
                // Only a change triggers the publish and the message update; repeated failures or
                // repeated successes publish nothing more.
                if (SetProperty(ref _IsCommunicating, value))
                {
                    RaiseIsCommunicatingChanged(value);
                    UpdateDiagnosticMessage(value);
                }
            }
        }

        /// <summary>
        /// Switching to not communicating always writes a not-responding message with the last good
        /// time. Switching back replaces the message with Ready only if it still shows that
        /// not-responding text, so a newer command message is kept.
        /// </summary>
        private void UpdateDiagnosticMessage(bool isCommunicating)
        {
            if (!isCommunicating)
            {
                string s = _LastDeviceCommunication.HasValue ? _LastDeviceCommunication.Value.ToLongTimeString() : "Never";
                DiagnosticMessage = string.Format("Device not responding.  Last communication: {0}", s);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DiagnosticMessage) && DiagnosticMessage.Contains("Device not responding"))
                {
                    DiagnosticMessage = "Ready";
                }
            }
        }

        public bool IsMotorBusy
        {
            get { return _IsMotorBusy; }
            private set
            {
                if (SetProperty(ref _IsMotorBusy, value)) RaiseOnPropertyChanged(value, "IsMotorBusy", _DeviceName);
            }
        }

        /// <summary>
        /// Returns the frame array itself, not a copy, so any holder sees every later command, step
        /// and valve change.
        /// </summary>
        public byte[] Output
        {
            get { return _Array; }
        }

        public string ResponseMessage
        {
            get { return _ResponseMessage; }
            private set
            {
                if (SetProperty(ref _ResponseMessage, value)) RaiseOnPropertyChanged(value, "ResponseMessage", DeviceID.ToString());
            }
        }

        /// <summary>
        /// Valve 1 is bit 0 of the valve byte, and the frame byte is rebuilt only when the value
        /// actually changes.
        /// </summary>
        private bool _Valve1
        {
            get
            {
                return _Valves[0];
            }
            set
            {
                if (SetProperty(ref _ValvesField[0], value))
                {
                    ConvertValvesToByte();
                }
            }
        }

        private bool[] _Valves
        {
            get { return _ValvesField; }
            set { SetProperty(ref _ValvesField, value); }
        }

        public void CloseValve()
        {
            _Valve1 = false;
            DiagnosticMessage = string.Format("{0} - Close Valve command sent to device", DateTime.Now.ToLongTimeString());
        }

        public void KillMotor()
        {
            SetCommand(RX63NCommand.KillMotor);
            DiagnosticMessage = string.Format("{0} - Kill command sent to device", DateTime.Now.ToLongTimeString());
        }

        public void MoveMotorClockwise(int steps)
        {
            SetCommand(RX63NCommand.MoveClockwise);
            SetSteps(steps);
            DiagnosticMessage = string.Format("{0} - Close command sent to device", DateTime.Now.ToLongTimeString());
        }

        public void MoveMotorCounterClockwise(int steps)
        {
            SetCommand(RX63NCommand.MoveCounterClockwise);
            SetSteps(steps);
            DiagnosticMessage = string.Format("{0} - Open command sent to device", DateTime.Now.ToLongTimeString());
        }

        public void OpenValve()
        {
            _Valve1 = true;
            DiagnosticMessage = string.Format("{0} - Open Valve command sent to device", DateTime.Now.ToLongTimeString());
        }

        public void Refresh()
        {
            // Publishes these four values even when they are unchanged, so subscribers get the
            // current state when asked.
            RaiseOnPropertyChanged(IsMotorBusy, "IsMotorBusy", DeviceID.ToString());
            RaiseOnPropertyChanged(ResponseMessage, "ResponseMessage", DeviceID.ToString());
            RaiseOnPropertyChanged(DiagnosticMessage, "DiagnosticMessage", DeviceID.ToString());
            RaiseOnPropertyChanged(FirmwareVersion, "FirmwareVersion", DeviceID.ToString());
        }

        public override string ToString()
        {
            return string.Format("RX63N Device ID: {0}, Board No: {1}", DeviceID, BoardNumber);
        }

        public string ToString(string message)
        {
            return string.Format("{0} - RX63N Device ID: {1}, Board No: {2}, Message: {3}",
                                 DateTime.Now.ToLongTimeString(),
                                 DeviceID.ToString(),
                                 BoardNumber.ToString(),
                                 message);
        }

        internal void CleanUp()
        {
            // Runs after a successful write for this device: the next frame carries NoAction and
            // zero steps, so each move or kill is sent once; the valve byte is left as it is.
            SetCommand(RX63NCommand.NoAction);
            SetSteps(0);
        }

        private void ConvertValvesToByte()
        {
            // BitArray maps _Valves[0] to the lowest bit, so only valve 1 open gives byte 1, and
            // valves 1 and 3 open give 5.
            var bitarray = new BitArray(_Valves);
            var bytearray = new byte[1];
            try
            {
                bitarray.CopyTo(bytearray, 0);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
            _Array[VALVES] = bytearray[0];
        }

        private void Initialize(byte deviceID = 1, byte boardNumber = 0)
        {
            // The defaults deviceID 1 and board 0 apply to the parameterless constructor.
            // _DeviceName is the device ID as text, and the Sender filters in both callbacks
            // compare against it.
            _Array = new byte[BYTE_ARRAY_SIZE];
            _Array[DEVICE_ID] = deviceID;
            _DeviceName = deviceID.ToString();
            _Array[BOARD_NO] = boardNumber;
            _Array[TERM] = TERM_BYTE;
            _ValvesField = new bool[8];

            SubscribeToDataReceived();
            SubscribeToSerialWriteSuccess();
        }

        private void OnRX63NDataReceivedCallBack(RX63NDataReceivedEventArgs e)
        {
            // Events from other devices or with no sender are ignored; matching compares the
            // sender's ToString with the device ID text.
            if (e.Sender == null || e.Sender.ToString() != _DeviceName) return;

            ProcessData(e.Value);
        }

        private void OnSerialWriteSuccessCallBack(SerialWriteSuccessEventArgs e)
        {
            if (e.Sender == null || e.Sender.ToString() != _DeviceName) return;

            CleanUp();
        }

        private void ProcessData(byte[] dataReceived)
        {
            // A reply that arrives while another is still being processed is dropped, not queued.
            if (_ProcessDataWorking) return;

            _ProcessDataWorking = true;

            // The checks run in order: length, the terminator byte at index 19, then a matching
            // board number. Each failed check marks the device as not communicating and leaves the
            // other state unchanged.
            if (dataReceived.Length != BYTE_ARRAY_SIZE)
            {
                Debug.WriteLine(string.Format("FP {0} Not Communicating: Byte array size incorrect", _DeviceName));
                IsCommunicating = false;
                _ProcessDataWorking = false;
                return;
            }

            if (dataReceived[TERM] != TERM_BYTE)
            {
                Debug.WriteLine(string.Format("FP {0} Not Communicating: Term byte incorrect", _DeviceName));
                IsCommunicating = false;
                _ProcessDataWorking = false;
                return;
            }

            if (BoardNumber != dataReceived[BOARD_NO])
            {
                Debug.WriteLine(string.Format("FP {0} Not Communicating: Board Numbers do not match", _DeviceName));
                IsCommunicating = false;
                _ProcessDataWorking = false;
                return;
            }

            IsCommunicating = true;
            // Only a reply that passes every check updates the timestamp used in later
            // not-responding messages.
            _LastDeviceCommunication = DateTime.Now;

            int pressureDAC = GetPressureDAC(dataReceived[PRESSURE_LOW], dataReceived[PRESSURE_HIGH]);
            var response = RX63NResponseConverter.ConvertFromByte(dataReceived[RESPONSE]);

            ResponseMessage = GetResponseMessage(response);

            FirmwareVersion = dataReceived[FIRMWARE_VERSION];

            SetIsMotorBusy(response);
            // Pressure is published after ResponseMessage, FirmwareVersion and IsMotorBusy are
            // updated, so listeners to the processed event see those values already current.
            RaiseRX63NDataProcessed(pressureDAC);
            _ProcessDataWorking = false;
        }

        private void RaiseIsCommunicatingChanged(bool value)
        {
            // Publishes with the source name RX63N and the device name, which lets listeners tell
            // boards apart.
            if (EventAggregator != null) EventAggregator.GetEvent<IsCommunicatingChangedEvent>().Publish(new IsCommunicatingChangedEventArgs(value, "RX63N", _DeviceName));
        }

        private void RaiseRX63NDataProcessed(int value)
        {
            if (EventAggregator != null) EventAggregator.GetEvent<RX63NDataProcessedEvent>().Publish(new RX63NDataProcessedEventArgs(value,null,_DeviceName));
        }

        private void SetCommand(RX63NCommand command)
        {
            _Array[COMMAND] = RX63NCommandConverter.ConvertToByte(command);
        }

        private void SetIsMotorBusy(RX63NResponse response)
        {
            // Only MotorBusyCmdIgnored marks the motor busy; any other response, including an
            // error, clears it.
            if (response == RX63NResponse.MotorBusyCmdIgnored)
                IsMotorBusy = true;
            else
                IsMotorBusy = false;
        }

        private int GetPressureDAC(byte pressureLow, byte presureHigh)
        {
            byte[] array = new byte[] { pressureLow, presureHigh };
            // On a little-endian machine the two bytes read as an unsigned value: low 0x34 and
            // high 0x12 give 0x1234, which is 4660; the result ranges from 0 to 65535.
            return BitConverter.ToUInt16(array, 0);
        }

        private string GetResponseMessage(RX63NResponse response)
        {
            switch (response)
            {
                case RX63NResponse.KillCommandRcvd:
                    return "Kill command received";
                case RX63NResponse.MotorBusyCmdIgnored:
                    return "Motor is busy";
                case RX63NResponse.MoveClockwiseRcvd:
                    return "Move motor clockwise received";
                case RX63NResponse.MoveCounterClockwiseRcvd:
                    return "Move motor counter clockwise received";
                case RX63NResponse.Idle:
                    return "Idle";
                case RX63NResponse.UnrecognizedCmd:
                    return "Unrecognized command";
                // Any response not listed here reads as Error.
                default:
                    return "Error";
            }
        }

        private void SetSteps(int steps)
        {
            // Only the low three bytes of steps go into the frame, with the least significant at
            // STEPS_LOW. On a little-endian machine, 1000 (0x0003E8) puts 232 at index 8, 3 at
            // index 7 and 0 at index 6; anything above 16777215 loses its top byte.
            byte[] bytes = BitConverter.GetBytes(steps);
            _Array[STEPS_LOW] = bytes[0];
            _Array[STEPS_MED] = bytes[1];
            _Array[STEPS_HIGH] = bytes[2];
        }

        private void SubscribeToSerialWriteSuccess()
        {
            // Both subscriptions are made from Initialize and are skipped when no aggregator was
            // supplied.
            if (EventAggregator != null) EventAggregator.GetEvent<SerialWriteSuccessEvent>().Subscribe(OnSerialWriteSuccessCallBack);
        }

        private void SubscribeToDataReceived()
        {
            if (EventAggregator != null) EventAggregator.GetEvent<RX63NDataReceivedEvent>().Subscribe(OnRX63NDataReceivedCallBack);
        }
    }
}
