/*
 * Wraps a SerialPort for an instrument that is reached either by an explicit COM number or by an
 * FTDI search that fills _Comport. Both constructors end in Initialize. It opens the port at 38400
 * baud, 8 data bits, no parity and one stop bit, but only when _Comport is above zero and a port
 * with that name exists, and then clears both buffers. IsCommunicating records whether that open
 * succeeded, and Dispose sets it false again. Write, ReadExisting, BytesToRead and DiscardInBuffer
 * act directly on the port, so they need it open.
 */
namespace Belrador.Common.Instruments
{
    using System;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Belrador.Common.Models.Communications.FTDI;
    using Belrador.MVVM.Models;
    using Prism.Mvvm;

    public class MForceModel : BindableBase, IDisposable
    {
        #region Private Fields

        private AutoResetEvent _AutoEvent;
        private byte _Comport;
        private bool _IsCommunicating;
        private SerialPort _SerialPort;

        #endregion Private Fields

        #region Public Constructors

        public MForceModel(string instName, Ports portToSearch)
        {
            _SerialPort = new SerialPort();
            _AutoEvent = new AutoResetEvent(false);
            // FindDevice must run before Initialize because Initialize reads the _Comport it may
            // set; if nothing is found, _Comport stays 0 and no port is opened.
            FindDevice(instName, portToSearch);
            Initialize();
        }

        public MForceModel(byte comport)
        {
            _Comport = comport;
            _SerialPort = new SerialPort();
            _AutoEvent = new AutoResetEvent(false);
            Initialize();
        }

        #endregion Public Constructors

        #region Public Eventss

        public event CommunicationErrorHandler CommunicationError;

        public delegate void CommunicationErrorHandler(object sender, System.Exception ex);

        #endregion Public Eventss

        #region Public Properties

        public int BytesToRead
        {
            get { return _SerialPort.BytesToRead; }
        }

        public byte Comport
        {
            get { return _Comport; }
        }

        public bool IsCommunicating
        {
            get { return _IsCommunicating; }
            private set { SetProperty(ref _IsCommunicating, value); }
        }

        public bool IsOpen { get { return _SerialPort.IsOpen; } }

        /// <summary>
        /// Each read drains and returns whatever is buffered at that moment, so reading it twice
        /// gives different results.
        /// </summary>
        public string ReadExisting { get { return _SerialPort.ReadExisting(); } }

        #endregion Public Properties

        #region Public Methods

        public void DiscardInBuffer()
        {
            _SerialPort.DiscardInBuffer();
        }

        public void Write(string cmd)
        {
            // Encoding.ASCII turns any character outside 0 to 127 into '?' before it is sent.
            Byte[] buffer = Encoding.ASCII.GetBytes(cmd);
            _SerialPort.Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer)
        {
            _SerialPort.Write(buffer, 0, buffer.Length);
        }

        public void Dispose()
        {
            _SerialPort.Dispose();
            _AutoEvent.Dispose();
            IsCommunicating = false;
        }

        #endregion Public Methods

        #region Private Methods

        private void FindDevice(string instName, Ports portToSearch)
        {
            var device = new BelradorFTDIModel();
            device.FindDeviceIMSController(instName, portToSearch);

            if (device.DeviceList.Count == 0)
            {
                return;
            }

            // Only a device whose Port equals portToSearch is used; if there is none, _Comport
            // keeps its initial value of 0.
            BelradorDeviceModel deviceFound = device.DeviceList
                                                  .Find(p => p.Port == portToSearch);

            if (deviceFound != null && deviceFound.Port == portToSearch)
            {
                _Comport = Convert.ToByte(deviceFound.Comport);
            }
        }

        private void Initialize()
        {
            try
            {
                if (_Comport > 0)
                {
                    string portName = string.Format("COM{0}", _Comport);
                    // A port name that is not present is not treated as an error: the port stays
                    // closed, IsCommunicating stays false and no CommunicationError is raised.
                    if (SerialPort.GetPortNames().Contains(portName))
                    {
                        _SerialPort.PortName = portName;
                        _SerialPort.BaudRate = 38400;
                        _SerialPort.Parity = Parity.None;
                        _SerialPort.DataBits = 8;
                        _SerialPort.StopBits = StopBits.One;
                        _SerialPort.Open();
                        _SerialPort.DiscardInBuffer();
                        _SerialPort.DiscardOutBuffer();
                        IsCommunicating = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IsCommunicating = false;
                // Failures from Open, such as a port already in use, go to any attached
                // CommunicationError handler instead of escaping the constructor.
                if (CommunicationError != null) CommunicationError(this, ex);
            }
        }

        #endregion Private Methods
    }
}
