/*
 * Drives one temperature controller over a serial port using Modbus-style request/response frames.
 * When the comport is nonzero, the constructor opens the port and writes Celsius to the
 * setpoint-format and actual-format registers. After that, each Communicate call sends a read
 * request for the temperature register and reads a fixed-size float reply. It checks the reply's
 * checksum and stores the result in Value, then writes the locally held Setpoint and reads the
 * write acknowledgement. Setpoint changes therefore reach the device only on the next cycle. State
 * changes are published through the event aggregator as OvenChangedEvent and
 * OvenCommunicationEvent when one is present.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Constants;
using Belrador.Common.Instruments.Oven.Infrastructure.Enums;
using Belrador.Common.Instruments.Oven.Infrastructure.Events;
using Belrador.Common.Instruments.Oven.Infrastructure.Extensions;
using Belrador.Common.Instruments.Oven.Infrastructure.Interfaces;
using Belrador.Common.Instruments.Oven.Infrastructure.Models;
using Belrador.Common.Instruments.Oven.Infrastructure.Utils;
using Belrador.MVVM.Models.Base;
using Prism.Events;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Belrador.Common.Instruments.Oven
{
    public sealed class E31XXOven : EventAggregatorBindableBase, IE31XXOven
    {
        /// <summary>
        /// Half-width of the band used by IsAtSetpoint; with a setpoint of 150, readings from 145
        /// to 155 inclusive count as at setpoint.
        /// </summary>
        private const int ACCEPTABLE_TEMPERATURE_VARIANCE = 5;

        private readonly SerialPort _SerialPort = new SerialPort();

        private bool _Initialized;

        private bool _IsCommunicating;

        /// <summary>
        /// Ceiling applied by the Setpoint setter; SetMaxSetpoint changes it but does not re-clamp
        /// a setpoint already stored.
        /// </summary>
        private double _MaxSetpoint = 200.0;

        private double _Setpoint;

        private double _Value;

        private bool _Working;

        public E31XXOven(int id) : this(new OvenParameters(null, id, 0))
        {
        }

        public E31XXOven(OvenParameters parameters) : base(parameters.EventAggregator)
        {
            this.Id = parameters.Id;
            this.Comport = parameters.Comport;
            // Comport 0 means no port: Initialize is skipped and Communicate returns immediately
            // for the life of the object.
            this.IsDisabled = this.Comport == 0;
            // Initialize performs serial I/O with 2000 ms timeouts, so construction can block
            // while the device is silent.
            if (!this.IsDisabled) this.Initialize();
        }

        public void SetMaxSetpoint(double maxSetpoint)
        {
            this._MaxSetpoint = maxSetpoint;
        }

        public byte Comport { get; private set; }

        public int Id { get; private set; }

        public bool IsCommunicating
        {
            get
            {
                return this._IsCommunicating;
            }
            private set
            {
                // SetProperty returns true only when the value actually changes, so the event is
                // published on transitions only; Refresh republishes unconditionally.
                if (this.SetProperty(ref this._IsCommunicating, value, "IsCommunicating")) this.RaiseCommunicationChanged(value);
            }
        }

        public bool IsDisabled { get; private set; }

        private double _MinSetpointVariation { get { return this.Setpoint - ACCEPTABLE_TEMPERATURE_VARIANCE; } }

        private double _MaxSetpointVariation { get { return this.Setpoint + ACCEPTABLE_TEMPERATURE_VARIANCE; } }

        public bool IsAtSetpoint
        {
            get
            {
                if (this.Value < this._MinSetpointVariation) return false;
                if (this.Value > this._MaxSetpointVariation) return false;
                return true;
            }
        }

        /// <summary>
        /// The property names are passed explicitly because CallerMemberName would otherwise supply
        /// "Refresh".
        /// </summary>
        public void Refresh()
        {
            this.RaiseCommunicationChanged(this._IsCommunicating);
            this.RaiseOvenChanged(this._Value, "Value");
            this.RaiseOvenChanged(this._Setpoint, "Setpoint");
        }

        public double Setpoint
        {
            get
            {
                return this._Setpoint;
            }
            private set
            {
                // Only the top is clamped: with a maximum of 200, SetSetpoint(250) stores and
                // later sends 200, while negative values pass unchanged.
                if (value > this._MaxSetpoint) value = this._MaxSetpoint;
                if (this.SetProperty(ref this._Setpoint, value, "Setpoint")) this.RaiseOvenChanged(value, "Setpoint");
            }
        }

        public double Value
        {
            get
            {
                return this._Value;
            }
            private set
            {
                // The name is omitted here, so CallerMemberName fills in "Value" from the setter.
                if (this.SetProperty(ref this._Value, value, "Value")) this.RaiseOvenChanged(value);
            }
        }

        public void Communicate()
        {
            if (this.IsDisabled) return;
            // _Initialized is set at the end of Initialize, so this blocks calls made during
            // construction.
            if (!this._Initialized) return;
            this.CommunicateInternal();
        }

        public void SetSetpoint(double setpoint)
        {
            this.Setpoint = setpoint;
        }

        public void TurnOff()
        {
            // No separate off command exists; a setpoint of 0 is sent on the next Communicate
            // cycle.
            this.Setpoint = 0.0;
        }

        private void CommunicateInternal()
        {
            // Skips a cycle while another is running; the flag is reset after the catch, so an
            // exception does not leave it set.
            if (this._Working) return;
            this._Working = true;
            try
            {
                // The second assignment overwrites the first, so IsCommunicating ends up
                // reflecting the setpoint write; the setpoint is still sent when the temperature
                // read fails.
                this.IsCommunicating = this.ReadTemperature();
                this.IsCommunicating = this.SendSetPoint();
            }
            catch (Exception ex)
            {
                this.IsCommunicating = false;
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            this._Working = false;
        }

        /// <summary>
        /// Any exception while checking port state is treated as the port being unavailable.
        /// </summary>
        private bool GetCanCommunicate()
        {
            try
            {
                if (this.Comport == 0) return false;
                if (this._SerialPort == null) return false;
                if (!this._SerialPort.IsOpen) return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads exactly the fixed reply size and returns null on an unavailable port, a timeout or
        /// a bad checksum, which leaves Value unchanged.
        /// </summary>
        private float? GetReadFloatResponse()
        {
            if (!this.GetCanCommunicate()) return null;
            var response = new byte[OvenConstants.MODBUS_READ_FLOAT_RESPONSE_SIZE];
            if (!this.Read(response)) return null;
            if (!ModbusHelper.IsCheckSumValid(response)) return null;
            return ModbusHelper.ConvertByteArrayToFloat(response);
        }

        private bool GetWriteResponse()
        {
            if (!this.GetCanCommunicate()) return false;
            var response = new byte[OvenConstants.MODBUS_WRITE_RESPONSE_SIZE];
            if (!this.Read(response)) return false;
            return ModbusHelper.IsCheckSumValid(response);
        }

        /// <summary>
        /// _Initialized becomes true even if the port failed to open or the format writes failed;
        /// later cycles then fail in GetCanCommunicate and report false.
        /// </summary>
        private void Initialize()
        {
            this.InitializeSerialPort();
            this.IsCommunicating = this.SetInitialTemperatureFormat();
            this._Initialized = true;
        }

        private void InitializeSerialPort()
        {
            if (this.Comport == 0) return;
            try
            {
                // If the port is not listed, it stays closed and no error is logged; open failures
                // are logged and swallowed.
                if (!SerialPort.GetPortNames().Contains(string.Format("COM{0}", this.Comport))) return;
                this._SerialPort.PortName = string.Format("COM{0}", this.Comport);
                this._SerialPort.BaudRate = 9600;
                this._SerialPort.Parity = Parity.None;
                this._SerialPort.DataBits = 8;
                this._SerialPort.StopBits = StopBits.One;
                // The timeout applies to each ReadByte call, so a reply that stops partway ends
                // the read after at most 2000 ms of silence.
                this._SerialPort.ReadTimeout = 2000;
                this._SerialPort.WriteTimeout = 2000;
                this._SerialPort.Open();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
        }

        private void RaiseCommunicationChanged(bool value)
        {
            if (this.EventAggregator != null) this.EventAggregator.GetEvent<OvenCommunicationEvent>().Publish(
                new OvenCommunicationEventArgs(this.Id, value, null, null));
        }

        private void RaiseOvenChanged(double value, [CallerMemberName] string propertyName = null)
        {
            if (this.EventAggregator != null) this.EventAggregator.GetEvent<OvenChangedEvent>().Publish(
                new OvenChangedEventArgs(this.Id, value, propertyName, null));
        }

        /// <summary>
        /// Fills the buffer one byte at a time; a timeout partway leaves it partly filled and
        /// returns false.
        /// </summary>
        private bool Read(byte[] buffer)
        {
            var isSuccesful = false;
            try
            {
                if (buffer == null || buffer.Length == 0) return isSuccesful;
                var length = buffer.Length;
                for (var i = 0; i < length; i++)
                {
                    buffer[i] = Convert.ToByte(this._SerialPort.ReadByte());
                }
                isSuccesful = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            return isSuccesful;
        }

        private bool ReadTemperature()
        {
            if (!this.Write(ModbusHelper.BuildReadRequest(OvenConstants.TEMPERATURE_REGISTER, OvenConstants.FLOAT_DATA))) return false;
            var temperature = this.GetReadFloatResponse();
            if (!temperature.HasValue) return false;

            this.Value = temperature.Value;
            return true;
        }

        private bool SendActualTemperatureFormat(TemperatureFormat temperatureFormat)
        {
            return this.SendWriteRequest(OvenConstants.ACTUAL_TEMPERATURE_FORMAT_REGISTER, OvenConstants.INTEGER_DATA, ModbusHelper.ConvertIntToByteArray(temperatureFormat.AsInt()));
        }

        private bool SendSetPoint()
        {
            // The setpoint register holds a single-precision float, so the double is narrowed
            // before encoding.
            var setPointNumeric = Convert.ToSingle(this.Setpoint);
            return this.SendWriteRequest(OvenConstants.SETPOINT_REGISTER, OvenConstants.FLOAT_DATA, ModbusHelper.ConvertFloatToByteArray(setPointNumeric));
        }

        private bool SendSetpointTemperatureFormat(TemperatureFormat temperatureFormat)
        {
            return this.SendWriteRequest(OvenConstants.SETPOINT_TEMPERATURE_FORMAT_REGISTER, OvenConstants.INTEGER_DATA, ModbusHelper.ConvertIntToByteArray(temperatureFormat.AsInt()));
        }

        /// <summary>
        /// A write counts as successful only if the fixed-size acknowledgement also arrives with a
        /// valid checksum.
        /// </summary>
        private bool SendWriteRequest(int registerAddress, int registerCount, byte[] values)
        {
            var messageBytes = ModbusHelper.BuildWriteRequest(values, registerAddress, registerCount);
            if (!this.Write(messageBytes)) return false;
            return this.GetWriteResponse();
        }

        /// <summary>
        /// The setpoint format is sent first, and the actual format is not attempted if it fails.
        /// </summary>
        private bool SetInitialTemperatureFormat()
        {
            if (!this.SendSetpointTemperatureFormat(TemperatureFormat.Celsius)) return false;
            if (!this.SendActualTemperatureFormat(TemperatureFormat.Celsius)) return false;

            return true;
        }

        private bool Write(byte[] messageBytes)
        {
            var isSuccesful = false;
            try
            {
                if (!this.GetCanCommunicate()) return isSuccesful;
                // Drops a late reply so the next reply starts aligned.
                this._SerialPort.DiscardInBuffer();
                this._SerialPort.Write(messageBytes, 0, messageBytes.Length);
                isSuccesful = true;
            }
            catch (Exception ex)
            {
                Trace.Write(ex.Message);
                Trace.Write(ex.StackTrace);
            }
            return isSuccesful;
        }
    }
}
