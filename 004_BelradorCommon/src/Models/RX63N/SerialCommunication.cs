using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;

namespace Belrador.Common.Models.RX63N
{
    /// <summary>
    /// Timed serial link. Every CommunicationIntervalMS it writes the live frame buffer to
    /// COM{Comport}, reports the write, reads the reply and hands on what arrived; a short or
    /// empty reply is handed on too, so the receiver can mark the device as not communicating.
    /// Built without parameters it never opens a port.
    /// </summary>
    public class SerialCommunication
    {
        private readonly object _Lock = new object();
        private readonly SerialCommunicationParameters _Parameters;
        private SerialPort _SerialPort;
        private Timer _Timer;

        public SerialCommunication()
        {
            IsCommunicationStopped = true;
        }

        public SerialCommunication(SerialCommunicationParameters parameters)
            : this()
        {
            _Parameters = parameters;
            Comport = parameters.Comport;
            CommunicationIntervalMS = parameters.CommunicationIntervalMS;
        }

        public int CommunicationIntervalMS { get; private set; }

        public byte Comport { get; private set; }

        public bool IsCommunicationStopped { get; private set; }

        /// <summary>
        /// Closes the current port; a running link goes on with the new one.
        /// </summary>
        public void ChangeComport(byte comport)
        {
            bool wasRunning = !IsCommunicationStopped;
            StopCommunication();
            Comport = comport;
            if (wasRunning) StartCommunication();
        }

        public void RestartCommunication()
        {
            StopCommunication();
            StartCommunication();
        }

        public void StartCommunication()
        {
            if (_Parameters == null || Comport == 0) return;
            lock (_Lock)
            {
                if (!IsCommunicationStopped) return;
                IsCommunicationStopped = false;
                _Timer = new Timer(OnTick, null, 0, CommunicationIntervalMS);
            }
        }

        /// <summary>
        /// Waits for an exchange in progress, then closes the port.
        /// </summary>
        public void StopCommunication()
        {
            lock (_Lock)
            {
                IsCommunicationStopped = true;
                if (_Timer != null) _Timer.Dispose();
                _Timer = null;
                ClosePort();
            }
        }

        private void ClosePort()
        {
            if (_SerialPort == null) return;
            try
            {
                _SerialPort.Dispose();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            _SerialPort = null;
        }

        private void Communicate()
        {
            try
            {
                OpenPort();
                _SerialPort.DiscardInBuffer();
                _SerialPort.Write(_Parameters.WriteBuffer, 0, _Parameters.WriteBufferSize);
            }
            catch (Exception ex)
            {
                // The port is opened again on the next tick.
                Debug.WriteLine(string.Format("COM{0}: {1}", Comport, ex.Message));
                ClosePort();
                RaiseDataReceived(new byte[0]);
                return;
            }

            if (_Parameters.RaiseSerialWriteSuccessAction != null)
                _Parameters.RaiseSerialWriteSuccessAction(_Parameters.EventAggregator, _Parameters.DeviceName);

            RaiseDataReceived(Read());
        }

        /// <summary>
        /// A tick that finds the previous exchange still running is skipped.
        /// </summary>
        private void OnTick(object state)
        {
            if (!Monitor.TryEnter(_Lock)) return;
            try
            {
                if (!IsCommunicationStopped) Communicate();
            }
            finally
            {
                Monitor.Exit(_Lock);
            }
        }

        private void OpenPort()
        {
            if (_SerialPort != null && _SerialPort.IsOpen) return;
            ClosePort();
            _SerialPort = new SerialPort(string.Format("COM{0}", Comport),
                                         _Parameters.BaudRate,
                                         _Parameters.Parity,
                                         _Parameters.DataBits,
                                         _Parameters.StopBits);
            _SerialPort.ReadTimeout = _Parameters.TimeOutMS;
            _SerialPort.WriteTimeout = _Parameters.TimeOutMS;
            _SerialPort.Open();
        }

        private void RaiseDataReceived(byte[] received)
        {
            if (_Parameters.RaiseDataReceivedAction != null)
                _Parameters.RaiseDataReceivedAction(_Parameters.EventAggregator, received, _Parameters.DeviceName);
        }

        /// <summary>
        /// Returns ReadBufferSize bytes, or only those that arrived before the time-out.
        /// </summary>
        private byte[] Read()
        {
            var buffer = new byte[_Parameters.ReadBufferSize];
            int count = 0;
            try
            {
                while (count < buffer.Length)
                    count += _SerialPort.Read(buffer, count, buffer.Length - count);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("COM{0}: {1}", Comport, ex.Message));
            }

            if (count == buffer.Length) return buffer;
            var received = new byte[count];
            Array.Copy(buffer, received, count);
            return received;
        }
    }
}
