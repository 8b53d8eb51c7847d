/*
 * Drives an oven controller over a serial port with Modbus RTU, polling from a Timer every 500 ms.
 * Ticks alternate: one sends a request, the next reads that reply, checks its CRC and stores a
 * temperature. The request is the setpoint write when _IsAutoWriteEnabled is set, otherwise a
 * temperature read. A SetPoint change reported by the wrapped BelradorOvenDataModel arms the next
 * write. Initialize opens the port, forces Celsius formats with two blocking write/reply rounds,
 * then starts the timer. Setup failures go to CommunicationError, while a failure inside a tick
 * clears IsCommunicating and stops the timer.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace Belrador.Common.Instruments.Oven.Legacy
{
    [Obsolete("Old Belrador Oven Model - Use E31XXOven instead")]
    public class BelradorOvenModel : BindableBase, IBelradorOvenDataModel
    {
        #region Declarations

        #region Constants

        private const float ACCEPTABLE_TEMPERATURE_VARIANCE_MAX = 1.1f;

        private const float ACCEPTABLE_TEMPERATURE_VARIANCE_MIN = .9f;

        private const int ACTUAL_TEMPERATURE_FORMAT_REGISTER = 1838;

        /// <summary>
        /// Format codes written as 16-bit values into the format registers; Initialize uses only
        /// the Celsius code.
        /// </summary>
        private const int CELSIUS_FORMAT = 0x0f;

        private const int CONTROL_MODE_REGISTER = 1880;

        private const int FAHRENHEIT_FORMAT = 0x1e;

        /// <summary>
        /// Register counts per value: a float spans two 16-bit registers, an integer one.
        /// </summary>
        private const int FLOAT_DATA = 2;

        private const int HEAT_POWER_REGISTER = 1904;

        private const int INTEGER_DATA = 1;

        private const bool IS_DIAGNOSTIC = true;

        private const float OFF_SETPOINT = 0f;

        private const int SETPOINT_REGISTER = 2160;

        private const int SETPOINT_TEMPERATURE_FORMAT_REGISTER = 2510;

        private const int TEMPERATURE_REGISTER = 360;

        private const double TIMEOUT_MS = 100;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Passed as the timer's state object, which MainRunTime ignores.
        /// </summary>
        private AutoResetEvent _AutoEvent;

        /// <summary>
        /// Length of the reply expected for the last request: 9 after a float read, 8 after a
        /// write. GetModBusResponse waits until this many bytes are available.
        /// </summary>
        private int _BytesToRead;

        private byte _Comport;

        private BelradorOvenDataModel _BelradorOvenDataModel;

        private int _Interval;

        /// <summary>
        /// When set, the next sending tick writes the setpoint instead of reading the temperature.
        /// It is set by SetPoint changes, by Initialize and by a failed write, and cleared by each
        /// write request.
        /// </summary>
        private bool _IsAutoWriteEnabled;

        private bool _IsCommunicating;

        /// <summary>
        /// Read only in Initialize, so changing it later neither starts nor stops the timer.
        /// </summary>
        private bool _IsCommunicationTimerEnabled;

        /// <summary>
        /// Time of the last checksum-valid reply.
        /// </summary>
        private DateTime _LastOvenCommunication;

        /// <summary>
        /// True when the next tick should read a reply, false when it should send a request.
        /// </summary>
        private bool _QuarterSecondSwitch;

        private SerialPort _SerialPort;

        private Timer _Tmr;

        /// <summary>
        /// Skips a tick while the previous one is still running, since timer callbacks can overlap.
        /// </summary>
        private bool _Working;

        #endregion Fields

        #endregion Declarations

        #region Constructors and Destructors

        /// <summary>
        /// Placeholder instance with no serial port, no timer and port 0.
        /// </summary>
        public BelradorOvenModel()
        {
            _BelradorOvenDataModel = new BelradorOvenDataModel(0, 0);
            _Comport = 0;
        }

        /// <summary>
        /// The fields Initialize relies on must be set first: the port object, the timer state and
        /// the timer-enabled flag. deviceID and boardNumber go only to the data model.
        /// </summary>
        public BelradorOvenModel(byte deviceID, byte boardNumber, byte comport)
        {
            _SerialPort = new SerialPort();
            _Comport = comport;
            _AutoEvent = new AutoResetEvent(false);
            _IsCommunicationTimerEnabled = true;
            this.Initialize(deviceID, boardNumber);
        }

        #endregion Constructors and Destructors

        #region Events

        /// <summary>
        /// Raised only from Initialize, when opening the port or the initial format writes fail.
        /// </summary>
        public event CommunicationErrorHandler CommunicationError;

        #endregion Events

        #region Enums

        /// <summary>
        /// Standard Modbus codes: 0x03 reads holding registers and 0x10 writes multiple registers.
        /// </summary>
        private enum FunctionCode
        {
            Read = 0x03,
            Write = 0x10
        }

        /// <summary>
        /// Standard Modbus exception codes, carried in byte 2 of an exception reply.
        /// </summary>
        public enum ErrorCode
        {
            None = 0,
            IllegalFunction = 1,
            IllegalDataAddress = 2,
            IllegalDataValue = 3,
            SlaveDeviceFailure = 4
        }

        #endregion Enums

        #region Events and Delegates

        public delegate void CommunicationErrorHandler(object sender, Exception ex);

        #endregion Events and Delegates

        #region Properties

        public byte BoardNumber
        {
            get
            {
                return this.BelradorOvenDataModel.BoardNumber;
            }
        }

        public byte Comport
        {
            get
            {
                return _Comport;
            }
        }

        public byte DeviceID
        {
            get
            {
                return this.BelradorOvenDataModel.DeviceID;
            }
        }

        /// <summary>
        /// True after a checksum-valid reply. False when the port closes or is missing, a reply is
        /// short, or a tick fails.
        /// </summary>
        public bool IsCommunicating
        {
            get
            {
                return _IsCommunicating;
            }
            private set
            {
                this.SetProperty(ref _IsCommunicating, value, "IsCommunicating");
            }
        }

        public bool IsCommunicationTimerEnabled
        {
            get
            {
                return _IsCommunicationTimerEnabled;
            }
            set
            {
                this.SetProperty(ref _IsCommunicationTimerEnabled, value, "IsCommunicationTimerEnabled");
            }
        }

        /// <summary>
        /// Reads and writes go straight to the data model, which decides whether a change is
        /// reported back through PropertyChanged.
        /// </summary>
        public float SetPoint
        {
            get
            {
                return this.BelradorOvenDataModel.SetPoint;
            }
            set
            {
                this.BelradorOvenDataModel.SetPoint = value;
            }
        }

        public float Temperature
        {
            get
            {
                return this.BelradorOvenDataModel.Temperature;
            }
            set
            {
                this.BelradorOvenDataModel.Temperature = value;
            }
        }

        protected BelradorOvenDataModel BelradorOvenDataModel
        {
            get
            {
                return _BelradorOvenDataModel;
            }
            private set
            {
                _BelradorOvenDataModel = value;
            }
        }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Acts only while communicating. The new setpoint reaches the oven on a later tick only if
        /// the data model reports the change.
        /// </summary>
        public void SetOvenSetpointToZero()
        {
            if (this.IsCommunicating)
            {
                this.SetPoint = 0;
            }
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// The high byte goes first, given little-endian BitConverter output, so 360 (0x0168)
        /// becomes 01 68.
        /// </summary>
        private void AppendAddressBytes(byte[] messageBytes, byte[] addressBytes)
        {
            messageBytes[2] = addressBytes[1];
            messageBytes[3] = addressBytes[0];
        }

        /// <summary>
        /// The CRC goes into the final two slots and is computed over every byte before them.
        /// </summary>
        private void AppendCRCBytes(byte[] messageBytes)
        {
            byte[] crcValue = this.GenerateCRCByteArray(messageBytes);
            messageBytes[messageBytes.Length - 2] = crcValue[0];
            messageBytes[messageBytes.Length - 1] = crcValue[1];
        }

        /// <summary>
        /// The low word goes first, each word high byte first, so 200.0f (0x43480000) becomes 00 00
        /// 43 48.
        /// </summary>
        private void AppendFloatValueBytes(byte[] writeRequest, byte[] floatValues)
        {
            writeRequest[7] = floatValues[1];
            writeRequest[8] = floatValues[0];
            writeRequest[9] = floatValues[3];
            writeRequest[10] = floatValues[2];
        }

        /// <summary>
        /// Byte 0 is always slave address 1; byte 1 is the function code.
        /// </summary>
        private void AppendHeaderBytes(byte[] messageBytes, FunctionCode functionCode)
        {
            messageBytes[0] = 1;
            messageBytes[1] = (byte)functionCode;
        }

        private void AppendIntValueBytes(byte[] writeRequest, byte[] intValues)
        {
            writeRequest[7] = intValues[1];
            writeRequest[8] = intValues[0];
        }

        private void AppendRegisterCountBytes(byte[] messageBytes, byte[] registerCountBytes)
        {
            messageBytes[4] = registerCountBytes[1];
            messageBytes[5] = registerCountBytes[0];
        }

        /// <summary>
        /// Payload byte count: two per register, so 4 for a float.
        /// </summary>
        private void AppendSizeOfWriteBytes(byte[] writeRequest, int registerCount)
        {
            writeRequest[6] = (byte)(2 * registerCount);
        }

        /// <summary>
        /// Any other length leaves the data bytes at zero.
        /// </summary>
        private void AppendValueBasedOnSize(byte[] writeRequest, byte[] values)
        {
            if (values.Length.Equals(4))
            {
                this.AppendFloatValueBytes(writeRequest, values);
            }
            else if (values.Length.Equals(2))
            {
                this.AppendIntValueBytes(writeRequest, values);
            }
        }

        /// <summary>
        /// Payload bytes must already be in place, because the CRC step runs last and covers the
        /// whole frame.
        /// </summary>
        private void BuildMessageRequest(byte[] messageBytes, FunctionCode functionCode, int registerAddress, int registerCount)
        {
            this.AppendHeaderBytes(messageBytes, functionCode);
            this.AppendAddressBytes(messageBytes, this.ConvertIntToByteArray(registerAddress));
            this.AppendRegisterCountBytes(messageBytes, this.ConvertIntToByteArray(registerCount));
            this.AppendCRCBytes(messageBytes);
        }

        /// <summary>
        /// For example, address 360 with 2 registers gives 01 03 01 68 00 02 followed by the CRC.
        /// </summary>
        private byte[] BuildReadRequest(int registerAddress, int registerCount)
        {
            byte[] messageBytes = new byte[8];
            this.BuildMessageRequest(messageBytes, FunctionCode.Read, registerAddress, registerCount);

            return messageBytes;
        }

        /// <summary>
        /// 13 bytes for a float and 11 for a 16-bit value: header, address, count, byte count, data
        /// and CRC.
        /// </summary>
        private byte[] BuildWriteRequest(byte[] values, int registerAddress, int registerCount)
        {
            byte[] messageBytes = new byte[9 + values.Length];
            this.AppendSizeOfWriteBytes(messageBytes, registerCount);
            this.AppendValueBasedOnSize(messageBytes, values);
            this.BuildMessageRequest(messageBytes, FunctionCode.Write, registerAddress, registerCount);

            return messageBytes;
        }

        /// <summary>
        /// Reply data sits in bytes 3-6 as the low word then the high word, each big-endian.
        /// Reordering to little-endian gives the float, so 00 00 43 48 yields 200.0f. The buffer
        /// must hold at least 7 bytes.
        /// </summary>
        private float ConvertByteArrayToFloat(byte[] readBuffer)
        {
            byte[] dataValueBuffer = new byte[4];

            dataValueBuffer[0] = readBuffer[4];
            dataValueBuffer[1] = readBuffer[3];
            dataValueBuffer[2] = readBuffer[6];
            dataValueBuffer[3] = readBuffer[5];

            return BitConverter.ToSingle(dataValueBuffer, 0);
        }

        /// <summary>
        /// Copies the first _BytesToRead bytes; the caller has already checked that the list has
        /// exactly that many.
        /// </summary>
        private byte[] ConvertByteListToByteArray(List<byte> byteList)
        {
            byte[] buffer = new byte[_BytesToRead];
            for (int i = 0; i < _BytesToRead; i++)
            {
                buffer[i] = byteList[i];
            }
            return buffer;
        }

        /// <summary>
        /// Returns null if the conversion throws.
        /// </summary>
        private byte[] ConvertFloatToByteArray(float floatValue)
        {
            byte[] floatAsBytes;
            try
            {
                floatAsBytes = BitConverter.GetBytes(floatValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                floatAsBytes = null;
            }

            return floatAsBytes;
        }

        /// <summary>
        /// Only 0..65535 are accepted; negatives or larger values throw a plain Exception.
        /// </summary>
        private byte[] ConvertIntToByteArray(int intValue)
        {
            ushort shortValue = 0;
            try
            {
                shortValue = Convert.ToUInt16(intValue);
            }
            catch (OverflowException)
            {
                throw new Exception("Integer value entered is greater than 2 bytes");
            }
            byte[] converted;
            try
            {
                converted = BitConverter.GetBytes(shortValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                converted = new byte[1];
            }

            return converted;
        }

        /// <summary>
        /// Acts only on an open port; pending bytes in both directions are dropped before it
        /// closes.
        /// </summary>
        private void DiscardBuffersAndCloseSerialPort()
        {
            if (_SerialPort.IsOpen)
            {
                _SerialPort.DiscardInBuffer();
                _SerialPort.DiscardOutBuffer();
                _SerialPort.Close();
                this.IsCommunicating = false;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the BelradorOvenDataModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void BelradorOvenDataModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises each data-model change under the same name so bindings on this object
            // update.
            this.OnPropertyChanged(e.PropertyName);
            // A SetPoint change arms the setpoint write for the next sending tick.
            if (e.PropertyName == "SetPoint")
            {
                if (!_IsAutoWriteEnabled)
                {
                    _IsAutoWriteEnabled = true;
                }
            }
        }

        private byte[] GenerateCRCByteArray(byte[] buffer)
        {
            // Modbus CRC-16 with the reflected polynomial 0xA001, starting from 0xFFFF. It covers
            // every byte except the last two, so it serves both new frames and received replies.
            ushort CRC = 0xFFFF;
            char mLSB;
            byte[] messageBytes = new byte[2];

            for (int i = 0; i < buffer.Length - 2; i++)
            {
                CRC = (ushort)(CRC ^ (buffer[i]));
                for (int j = 0; j < 8; j++)
                {
                    mLSB = (char)(CRC & 0x0001);
                    CRC = (ushort)((CRC >> 0x0001) & 0x7FFF);

                    if (mLSB == 1)
                    {
                        CRC = (ushort)(CRC ^ 0xA001);
                    }
                }
            }
            // Index 0 holds the low byte of the CRC, which is the order Modbus sends.
            messageBytes[1] = (byte)((CRC >> 8) & 0xff);
            messageBytes[0] = (byte)(CRC & 0xff);

            return messageBytes;
        }

        #endregion Methods

        /// <summary>
        /// Byte 2 of an exception reply holds the code, so 01 83 02 gives IllegalDataAddress.
        /// Unknown codes map to None.
        /// </summary>
        private ErrorCode GetErrorCode(byte[] buffer)
        {
            switch (buffer[2])
            {
                case 1:
                    return ErrorCode.IllegalFunction;

                case 2:
                    return ErrorCode.IllegalDataAddress;

                case 3:
                    return ErrorCode.IllegalDataValue;

                case 4:
                    return ErrorCode.SlaveDeviceFailure;

                default:

                    return ErrorCode.None;
            }
        }

        /// <summary>
        /// A Modbus exception reply echoes the function code with its high bit set, so 0x03 comes
        /// back as 0x83 and the bytes differ.
        /// </summary>
        private bool GetIsErrorResponse(byte[] writeBuffer, byte[] readBuffer)
        {
            if (writeBuffer[1].Equals(readBuffer[1]))
                return false;
            else
                return true;
        }

        private void GetModBusResponse()
        {
            // Reopens the port when it is closed or unusable; a failed reopen is only logged.
            if (!(this.Comport > 0 && this._SerialPort != null) || !_SerialPort.IsOpen)
            {
                this.DiscardBuffersAndCloseSerialPort();
                try
                {
                    this.InitializeSerialPort();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("COM{0} 1. {1}", Comport, ex.Message);
                }
            }

            // Waits for a whole reply. Fewer bytes than expected, such as a five-byte Modbus
            // exception reply, count as no communication on this tick.
            if (_SerialPort.BytesToRead >= _BytesToRead)
            {
                List<byte> inBytes = this.GetReadBufferByteList();

                if (_SerialPort.IsOpen)
                {
                    // Bytes beyond the expected reply are discarded.
                    _SerialPort.DiscardInBuffer();
                }

                // The count can fall short only if the port closed during the read.
                if (!(inBytes.Count == _BytesToRead))
                {
                    throw new Exception("Byte array count did not return expected number of bytes");
                }
                else
                {
                    byte[] readBuffer = this.ConvertByteListToByteArray(inBytes);

                    if (this.IsCheckSumValid(readBuffer))
                    {
                        // Only a 9-byte read reply carries a temperature; an 8-byte write echo
                        // just confirms the link.
                        if (_BytesToRead.Equals(9))
                        {
                            this.Temperature = ConvertByteArrayToFloat(readBuffer);
                        }
                    }
                    else
                    {
                        // Exceptions thrown here reach MainRunTime, which stops the timer.
                        throw new Exception("Checksum does not match, resend");
                    }
                    this.IsCommunicating = true;
                    _LastOvenCommunication = DateTime.Now;
                }
            }
            else
            {
                this.IsCommunicating = false;
            }
        }

        #region Methods

        /// <summary>
        /// ReadByte blocks for each byte. Bytes are skipped once the port closes, which makes the
        /// caller's count check fail.
        /// </summary>
        private List<byte> GetReadBufferByteList()
        {
            List<byte> readBuffer = new List<byte>();
            for (int i = 0; i < _BytesToRead; i++)
            {
                if (_SerialPort.IsOpen)
                    readBuffer.Add(Convert.ToByte(_SerialPort.ReadByte()));
            }
            return readBuffer;
        }

        /// <summary>
        /// The interval sets both the timer period and the pauses in SetInitialTemperatureFormat.
        /// </summary>
        private void Initialize(byte deviceID, byte boardNumber)
        {
            _Interval = 500;
            _BelradorOvenDataModel = new BelradorOvenDataModel(deviceID, boardNumber);
            _BelradorOvenDataModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BelradorOvenDataModel_PropertyChanged);
            try
            {
                this.InitializeSerialPort();
            }
            catch (Exception ex)
            {
                this.IsCommunicating = false;
                if (this.CommunicationError != null)
                    this.CommunicationError(this, ex);
            }

            try
            {
                // Without an open port no timer is started and the instance stays idle.
                if (_SerialPort == null || !_SerialPort.IsOpen)
                {
                    this.IsCommunicating = false;
                    return;
                }

                this.SetInitialTemperatureFormat();

                // Re-armed after the format writes cleared it, so the first sending tick writes
                // the current setpoint.
                _IsAutoWriteEnabled = true;
                if (this.IsCommunicationTimerEnabled)
                {
                    // Due time 0 runs the first tick at once, and with _QuarterSecondSwitch false
                    // that tick sends a request.
                    _Tmr = new Timer(new TimerCallback(this.MainRunTime), _AutoEvent, 0, _Interval);
                }
            }
            catch (Exception ex)
            {
                this.IsCommunicating = false;
                if (this.CommunicationError != null)
                    this.CommunicationError(this, ex);
            }
        }

        /// <summary>
        /// Opens COM{n} at 9600 baud, 8 data bits, no parity and one stop bit, and only if that
        /// port name exists; for example, _Comport 3 opens COM3. Open can throw, so callers catch.
        /// </summary>
        private void InitializeSerialPort()
        {
            if (_Comport > 0 && SerialPort.GetPortNames().Contains($"COM{_Comport}"))
            {
                _SerialPort.PortName = string.Format("COM{0}", _Comport);
                _SerialPort.BaudRate = 9600;
                _SerialPort.Parity = Parity.None;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = StopBits.One;
                _SerialPort.Open();
            }
            else
            {
                IsCommunicating = false;
            }
        }

        /// <summary>
        /// Checks the CRC over all but the last two bytes; a null or too-short buffer returns false
        /// through the catch.
        /// </summary>
        private bool IsCheckSumValid(byte[] readBuffer)
        {
            try
            {
                byte[] checkSum = this.GenerateCRCByteArray(readBuffer);
                if (checkSum[0].Equals(readBuffer[readBuffer.Length - 2]) && checkSum[1].Equals(readBuffer[readBuffer.Length - 1]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Each tick either sends or receives, so a full request/reply cycle takes two ticks (1 s
        /// at 500 ms).
        /// </summary>
        private void MainRunTime(object stateInfo)
        {
            if (_Working)
                return;
            _Working = true;

            try
            {
                if (_QuarterSecondSwitch)
                {
                    // If this throws, the switch stays true and the timer is stopped.
                    this.GetModBusResponse();
                    _QuarterSecondSwitch = false;
                }
                else
                {
                    if (_IsAutoWriteEnabled)
                    {
                        this.WriteSetPoint();
                    }
                    else
                    {
                        this.ReadTemperature();
                    }
                    _QuarterSecondSwitch = true;
                }
            }
            catch (Exception)
            {
                this.IsCommunicating = false;
                // Change(-1, -1) disables the timer, and nothing in this class restarts it.
                _Tmr.Change(-1, -1);
            }

            // Raised on every tick that runs, including one that failed.
            this.OnPropertyChanged("Tick");
            _Working = false;
        }

        private void ReadTemperature()
        {
            this.SendRequest(this.BuildReadRequest(TEMPERATURE_REGISTER, FLOAT_DATA));
            // Set after sending so the next tick waits for slave address, function, byte count,
            // four data bytes and CRC.
            _BytesToRead = 9;
        }

        /// <summary>
        /// Skipped silently when the port is not open; send errors are only traced.
        /// </summary>
        private void SendRequest(byte[] messageBytes)
        {
            if (_Comport > 0 && _SerialPort != null && _SerialPort.IsOpen)
            {
                try
                {
                    this.SendToComport(messageBytes);
                }
                catch (Exception ex)
                {
                    Trace.Write(ex.Message);
                }
            }
        }

        private void SendToComport(byte[] messageBytes)
        {
            try
            {
                // Drops a late or short reply so the next reply starts aligned.
                _SerialPort.DiscardInBuffer();
                _SerialPort.Write(messageBytes, 0, messageBytes.Length);
            }
            catch (Exception writeException)
            {
                Trace.Write(writeException.Message);
                Trace.Write(writeException.StackTrace);
                // A failed setpoint write re-arms auto-write so the next sending tick retries it.
                if (messageBytes[1] == (byte)FunctionCode.Write) _IsAutoWriteEnabled = true;
            }
        }

        private void SendWriteRequest(int registerAddress, int registerCount, byte[] values)
        {
            // Cleared before sending so that a SetPoint change reported meanwhile re-arms it. If
            // the port is closed, nothing is sent and the flag stays cleared.
            _IsAutoWriteEnabled = false;
            this.SendRequest(this.BuildWriteRequest(values, registerAddress, registerCount));
            // A write-multiple-registers echo is 8 bytes: address, function, register address,
            // count and CRC.
            _BytesToRead = 8;
        }

        /// <summary>
        /// Blocking setup in which each write is followed by a 500 ms pause and a reply read. A bad
        /// reply throws to Initialize, so no timer starts.
        /// </summary>
        private void SetInitialTemperatureFormat()
        {
            this.WriteSetpointTemperatureFormat(CELSIUS_FORMAT);
            Thread.Sleep(_Interval);
            this.GetModBusResponse();
            this.WriteActualTemperatureFormat(CELSIUS_FORMAT);
            Thread.Sleep(_Interval);
            this.GetModBusResponse();
        }

        private void WriteActualTemperatureFormat(int formatValue)
        {
            this.SendWriteRequest(ACTUAL_TEMPERATURE_FORMAT_REGISTER, INTEGER_DATA, this.ConvertIntToByteArray(formatValue));
        }

        private void WriteSetPoint()
        {
            // The float setpoint spans two registers.
            this.SendWriteRequest(SETPOINT_REGISTER, FLOAT_DATA, this.ConvertFloatToByteArray(this.SetPoint));
        }

        private void WriteSetpointTemperatureFormat(int formatValue)
        {
            this.SendWriteRequest(SETPOINT_TEMPERATURE_FORMAT_REGISTER, INTEGER_DATA, this.ConvertIntToByteArray(formatValue));
        }

        #endregion Methods
    }
}
