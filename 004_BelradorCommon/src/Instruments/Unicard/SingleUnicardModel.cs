/*
 * Polls one board over a serial port: 32-byte frames from the board are copied into a
 * UnicardModel's Input, the model is processed, and the first 16 bytes of its Output are written
 * back. The comport is either given directly or looked up through an FTDI search by board number.
 * Initialize creates the model, connects, writes once, waits 500 ms, reads once, and then starts a
 * 400 ms timer that calls Communicate. Errors raise CommunicationError and clear IsCommunicating.
 * Property changes from the model are forwarded, with ValueOver100 and ValueOver1000 names
 * suppressed unless their flags are set.
 */
using Belrador.Common.Models.Communications.FTDI;
using Belrador.Common.Models.SL2;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Belrador.Common.Instruments.Unicard
{
    public abstract class SingleUnicardModel : BindableBase
    {
        public delegate void CommunicationErrorHandler(object sender, string callerMemberName, Exception ex);

        /// <summary>
        /// Only passed as the timer's state object; MainRunTime does not read it.
        /// </summary>
        private AutoResetEvent _AutoEvent;

        private byte _BoardNumber;

        private byte _Comport;

        private string _DeviceDescription;

        private bool _IsAutoWriteEnabled;

        private bool _IsCommunicating;

        private bool _IsCommunicationTimerEnabled;

        /// <summary>
        /// Stamped each time a frame with a matching board number is accepted.
        /// </summary>
        private DateTime _LastUnicardCommunication;

        private SerialPort _SerialPort;

        /// <summary>
        /// Kept in a field so the running System.Threading.Timer stays referenced.
        /// </summary>
        private Timer _Tmr;

        private UnicardModel _Unicard;

        private bool _Working;

        public SingleUnicardModel(string instrumentName, byte boardNumber, byte comport, bool isCommunicationTimerEnabled = true, string filepath = "")
        {
            this._BoardNumber = boardNumber;
            this._SerialPort = new SerialPort();
            this._AutoEvent = new AutoResetEvent(false);
            this._Comport = comport;
            this._IsCommunicationTimerEnabled = isCommunicationTimerEnabled;
            this.Initialize(filepath);
        }

        /// <summary>
        /// The search runs only for a nonzero board; if no device matches, _Comport stays 0 and
        /// Connect returns false.
        /// </summary>
        public SingleUnicardModel(string instrumentName, byte boardNumber, Ports portToSearch, bool isCommunicationTimerEnabled = true, string filepath = "")
        {
            this._BoardNumber = boardNumber;
            this._SerialPort = new SerialPort();
            this._AutoEvent = new AutoResetEvent(false);
            if (boardNumber > 0) this.FindDevice(instrumentName, portToSearch);
            this._IsCommunicationTimerEnabled = isCommunicationTimerEnabled;
            this.Initialize(filepath);
        }

        public event CommunicationErrorHandler CommunicationError;

        public byte Comport
        {
            get { return this._Comport; }
        }

        public string DeviceDescription
        {
            get { return this._DeviceDescription; }
        }

        public bool IsAutoWriteEnabled
        {
            get { return this._IsAutoWriteEnabled; }
            set { this.SetProperty(ref this._IsAutoWriteEnabled, value); }
        }

        public bool IsCommunicating
        {
            get { return this._IsCommunicating; }
            private set { this.SetProperty(ref this._IsCommunicating, value); }
        }

        public bool IsCommunicationTimerEnabled
        {
            get { return this._IsCommunicationTimerEnabled; }
            set { this.SetProperty(ref this._IsCommunicationTimerEnabled, value); }
        }

        /// <summary>
        /// Both flags default to false, so the matching model notifications are dropped in
        /// Unicard_PropertyChanged until they are enabled.
        /// </summary>
        public bool IsOnPropertyChangedValueOver1000Enabled { get; set; }

        public bool IsOnPropertyChangedValueOver100Enabled { get; set; }

        protected UnicardModel Unicard
        {
            get { return this._Unicard; }
            private set { this._Unicard = value; }
        }

        public bool Communicate()
        {
            return this.TryCommunicate();
        }

        /// <summary>
        /// IsOpen is checked per byte, so a port that closes mid-read yields fewer than 32 bytes;
        /// leftover input is then discarded so the next read starts on a fresh frame.
        /// </summary>
        private List<byte> GetByteList()
        {
            List<byte> data = new List<byte>();
            for (int ctr = 0; ctr < 32; ctr++)
            {
                if (this._SerialPort.IsOpen)
                {
                    data.Add(Convert.ToByte(this._SerialPort.ReadByte()));
                }
            }

            if (this._SerialPort.IsOpen) this._SerialPort.DiscardInBuffer();

            return data;
        }

        public void GetAndProcessData()
        {
            if (this._Comport > 0 && this._SerialPort != null && this._SerialPort.IsOpen)
            {
                // Nothing is read until a whole frame is buffered, but ProcessUnicard and the
                // auto-write below still run on every call.
                if (this._SerialPort.BytesToRead >= 32)
                {
                    List<byte> data = this.GetByteList();
                    if (data.Count == 32)
                    {
                        // The first byte must be the board number or the board number plus 64;
                        // board 3 accepts frames starting with 3 or 67. Other frames are dropped
                        // without changing IsCommunicating.
                        if (data[0] == this._BoardNumber || data[0] == this._BoardNumber + 64)
                        {
                            for (int i = 0; i < 32; i++)
                            {
                                this.Unicard.Input[i] = data[i];
                            }
                            this.Unicard.ProcessActual = true;
                            this.IsCommunicating = true;
                            this._LastUnicardCommunication = DateTime.Now;
                        }
                    }
                }
            }
            else
            {
                // This runs when the comport is 0 or the port is closed, so a lost port is retried
                // on every call.
                this.IsCommunicating = this.Reconnect();
            }

            // The model is processed even when no new frame arrived this call.
            this.Unicard.ProcessUnicard();
            if (this.IsAutoWriteEnabled) this.Write();
        }

        /// <summary>
        /// Closes the existing port and reopens the same SerialPort object with the same settings.
        /// </summary>
        public bool Reconnect()
        {
            if (this._Comport > 0 && this._SerialPort != null)
            {
                this.ClearAndCloseSerialPort();
            }
            return this.Connect();
        }

        /// <summary>
        /// Any exception from a cycle is reported with "TryCommunicate" as the caller name and the
        /// method returns false.
        /// </summary>
        public bool TryCommunicate()
        {
            try
            {
                this.GetAndProcessData();
                return true;
            }
            catch (Exception ex)
            {
                this.RaiseCommunicationError(ex);
                Debug.WriteLine(ex.StackTrace);
            }
            return false;
        }

        public bool Write()
        {
            try
            {
                if (this._SerialPort.IsOpen)
                {
                    // The board's address must be in Output[0], directly or plus 64, before the
                    // first 16 bytes of Output are sent.
                    if (this._BoardNumber == this.Unicard.Output[0] || this._BoardNumber + 64 == this.Unicard.Output[0])
                    {
                        this._SerialPort.Write(this.Unicard.Output, 0, 16);
                        return true;
                    }

                    Debug.WriteLine("COM{0} 2. Board: {1}. Message: {2}", new object[] {
                        this._Comport,
                        this._BoardNumber,
                        "Could not write."
                    });

                    return false;
                }

                if (this._Comport > 0)
                {
                    Debug.WriteLine("COM{0} 2. Board: {1}. Message: {2}", new object[] {
                        this._Comport,
                        this._BoardNumber,
                        "Port Closed."
                    });
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("COM{0} 2. Board: {1}. Message: {2}", new object[] {
                    this._Comport,
                    this._BoardNumber,
                    ex.Message
                });
                return false;
            }
        }

        private bool CanWrite()
        {
            if (this._BoardNumber == this.Unicard.Output[0] || this._BoardNumber + 64 == this.Unicard.Output[0])
            {
                return true;
            }
            else
                return false;
        }

        private void ClearAndCloseSerialPort()
        {
            try
            {
                if (this._SerialPort.IsOpen)
                {
                    this._SerialPort.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private bool Connect()
        {
            try
            {
                // The port must appear in the system's port list; a missing port returns false
                // without raising an error.
                if (this._Comport > 0 && SerialPort.GetPortNames().Contains(string.Format("COM{0}", this._Comport)))
                {
                    this._SerialPort.PortName = string.Format("COM{0}", this._Comport);
                    this._SerialPort.BaudRate = 9600;
                    this._SerialPort.Parity = Parity.None;
                    this._SerialPort.DataBits = 8;
                    this._SerialPort.StopBits = StopBits.One;
                    this._SerialPort.ReceivedBytesThreshold = 32;
                    this._SerialPort.Open();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                this.RaiseCommunicationError(ex);
                return false;
            }
        }

        private void FindDevice(string instName, Ports portToSearch)
        {
            BelradorFTDIModel belradorFTDIModel = new BelradorFTDIModel();
            belradorFTDIModel.FindDeviceSingleBoard(instName, portToSearch);
            if (belradorFTDIModel.DeviceList.Count == 0) return;
            // Takes the first listed device whose board number matches, then copies its comport
            // and description.
            BelradorDeviceModel device = belradorFTDIModel.DeviceList.Find((BelradorDeviceModel p) => p.BoardNumber == this._BoardNumber);
            if (device != null && device.BoardNumber == this._BoardNumber)
            {
                this._Comport = Convert.ToByte(device.Comport);
                this._DeviceDescription = device.Device.Description;
                return;
            }

            Trace.WriteLine("FindDevice");

        }

        private void Initialize(string filepath)
        {
            this._Unicard = new UnicardModel(this._BoardNumber, filepath);
            this._Unicard.PropertyChanged += this.Unicard_PropertyChanged;
            // Board 0 gets a model but no port, timer or initial write.
            if (this._BoardNumber == 0)
            {
                this.IsCommunicating = false;
                return;
            }
            this.Connect();
            try
            {
                if (this._SerialPort != null && this._SerialPort.IsOpen)
                {
                    // Auto-write is enabled only after a successful open, so every later cycle
                    // writes Output back.
                    this.IsAutoWriteEnabled = true;
                    this.Unicard.ProcessUnicard();
                    this.Write();
                    // The 500 ms pause gives the board time to answer the first write before the
                    // first read.
                    Thread.Sleep(500);
                    this.Communicate();
                    // The timer starts at once and repeats every 400 ms; it is created only when
                    // the port opened here, so otherwise Communicate must be called externally to
                    // retry.
                    if (this.IsCommunicationTimerEnabled) this._Tmr = new System.Threading.Timer(MainRunTime, this._AutoEvent, 0, 400);
                }
                else
                {
                    this.IsCommunicating = false;
                }
            }
            catch (Exception ex)
            {
                this.RaiseCommunicationError(ex);
            }
        }

        private void MainRunTime(object stateInfo)
        {
            // Skips timer ticks that overlap a running cycle; Communicate catches its own
            // exceptions, so the flag is always cleared.
            if (this._Working) return;
            this._Working = true;
            this.Communicate();
            // Raises a "Tick" notification after every cycle.
            this.OnPropertyChanged("Tick");
            this._Working = false;
        }

        private void RaiseCommunicationError(Exception ex, [CallerMemberName] string callerMemberName = "")
        {
            this.IsCommunicating = false;
            string message = string.Format("{0} Error: {1}", callerMemberName, ex.Message);
            Debug.WriteLine(message);
            if (CommunicationError != null) CommunicationError(this, callerMemberName, ex);
        }

        private void Unicard_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // "ValueOver1000" also contains "ValueOver100", so the second test here keeps the 1000
            // flag from being governed by the 100 flag.
            if (e.PropertyName.Contains("ValueOver100") && !e.PropertyName.Contains("ValueOver1000") && !this.IsOnPropertyChangedValueOver100Enabled)
            {
                return;
            }

            if (e.PropertyName.Contains("ValueOver1000") && !this.IsOnPropertyChangedValueOver1000Enabled)
            {
                return;
            }

            this.OnPropertyChanged(e.PropertyName);
        }
    }
}
