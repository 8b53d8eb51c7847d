/*
 * Polls and drives one Modbus temperature controller over a serial port, and exposes its readings
 * and settings as bindable properties. AdvanceMyUpdateCounter steps a counter through 0–15.
 * UpdateOvenData maps each pair of counts to one of four steps: read temperature, read setpoint,
 * read heater power, or write a pending setpoint. Every Modbus method opens the port, does one
 * read or write, closes the port in finally, and feeds ModBusAccess.Success into StatusCount,
 * whose thresholds switch NotResponding. A setpoint set through SetPointF or SetPointC is only
 * queued and reaches the controller on the next write step.
 */
using System;
using System.IO.Ports;
using Belrador.Common.ModBus;
using System.Diagnostics;
using Prism.Mvvm;

namespace Belrador.Common.Instruments.Oven.Legacy
{
    public class BelradorF4T : BindableBase
    {
        //Variables °C
        public BelradorF4T()
        {
        }
        private ushort _ActualTemperatureRegister = 0x6F32; //Default for DIN controller
        private ushort _IO1Register = 0x3DCA;
        private string _ComPort = "";
        private ushort _ControlModeRegister = 0x758; //Confirmed Active
        private byte _DeviceNum = 0x1;
        /// <summary>
        /// MBDeviceNum, not DeviceNum, is the slave address that the read and write methods send,
        /// so changing DeviceNum alone does not redirect any traffic.
        /// </summary>
        private byte MBDeviceNum = 0x1;
        private ushort _DisplayFormatRegister = 0x72E; //Confirmed Active
        private ushort _HeatPowerRegister = 0x770; //Confirmed Active
        private ushort _SetPointRegister = 0xADE; //Confirmed Active
        private bool _UnitCelsius = true;
        private float _Temperature;
        private float _ActualCurrentTemperature;
        private float _ActualCurrentTemperatureF;
        //Communication Properties
        public string ComPort { get { return _ComPort; } set { if (_ComPort != value) { _ComPort = value; OnPropertyChanged("ComPort"); } } }
        public byte DeviceNum { get { return _DeviceNum; } set { if (_DeviceNum != value) { _DeviceNum = value; OnPropertyChanged("DeviceNum"); } } }

        /// <summary>
        /// The display-format write runs before the field changes; it uses the incoming value, so
        /// the controller is told the new unit even though _UnitCelsius still holds the old one.
        /// </summary>
        public bool UnitCelsius { get { return _UnitCelsius; } set { if (_UnitCelsius != value) { WriteDisplayFormatToModBus(value); _UnitCelsius = value; OnPropertyChanged("UnitCelsius"); } } }

        public ushort SetPointRegister { get { return _SetPointRegister; } set { if (_SetPointRegister != value) { _SetPointRegister = value; OnPropertyChanged("SetPointRegister"); } } }

        public ushort HeatPowerRegister { get { return _HeatPowerRegister; } set { if (_HeatPowerRegister != value) { _HeatPowerRegister = value; OnPropertyChanged("HeatPowerRegister"); } } }
        private float _HeatPowerVal = 0f;
        public float HeatPowerVal { get { return _HeatPowerVal; } set { if (_HeatPowerVal != value) { _HeatPowerVal = value; OnPropertyChanged("HeatPowerVal"); } } }
        public float HeatPower { get { return HeatPowerVal; } }

        public ushort ActualCurrentTemperatureRegister { get { return _ActualTemperatureRegister; } set { if (_ActualTemperatureRegister != value) { _ActualTemperatureRegister = value; OnPropertyChanged("ActualCurrentTemperatureRegister"); } } }

        /// <summary>
        /// Returns true for 8 through 15, the upper half of the range AdvanceMyUpdateCounter
        /// produces.
        /// </summary>
        public static bool IsCountOven2(int Counter)
        {
            if (Counter >= 8)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Wraps back to 0 after 15, so 15 gives 0 and 7 gives 8.
        /// </summary>
        public static int AdvanceMyUpdateCounter(int Counter)
        {
            Counter++;
            if (Counter >= 16) Counter = 0;
            return Counter;
        }

        /// <summary>
        /// Starts at -1, which no state in 0–3 can equal, so the very first call always runs a
        /// step.
        /// </summary>
        int lastupdatestate = -1;

        public void UpdateOvenData(int Counter)
        {
            // Shift binds tighter than &, so this is (Counter >> 1) & 3. Counter 5 gives 2 & 3 = 2
            // (heater power), and counter 13 gives 6 & 3 = 2 as well. Each state therefore covers
            // two consecutive counts and comes round twice per 0–15 cycle.
            int State = Counter >> 1 & 3;
            // Two consecutive counts share a state, so this check makes only the first of each
            // pair touch the bus.
            if (State != lastupdatestate)
            {
                lastupdatestate = State;
                switch (State)
                {
                    case 0:
                        {
                            // The temperature is stored raw, in whatever unit the controller
                            // displays; ActualTemperature does the conversion to °C on read.
                            Temperature = ReadActualTemp(2942);
                            // The setter only raises ActualTemperatureF and ActualTemperature
                            // notifications; both getters derive from Temperature, so this
                            // refreshes listeners after the new reading.
                            ActualTemperatureF = Temperature;
                        }
                        break;
                    case 1:
                        {
                            // The read is skipped while a setpoint is queued, so the controller's
                            // older value cannot overwrite SetPointVal before step 3 sends the new
                            // one.
                            if (!SettingPointVal)
                            {
                                SetPointVal = ReadTemp();   // This was the setpoint
                            }
                        }
                        break;
                    case 2:
                        {
                            // A failed read returns 0, which is stored here like any reading.
                            HeatPowerVal = ReadHeatPowerFromModBus();
                        }
                        break;
                    case 3:
                        {
                            // Here a pending setpoint is written to the controller and the flag is
                            // cleared. The setpoint poll resumes on the next cycle.
                            if (SettingPointVal)
                            {
                                WriteTemperatureToModBus(SetPointRegister, SetPointVal);
                                SettingPointVal = false;
                            }
                        }
                        break;
                }
            }
        }



        //Bonus
        public float ActualTemperature { get { return UnitCelsius ? Temperature : (1f / 1.8f) * (Temperature - 32f); } set { if (_ActualCurrentTemperature != value) { _ActualCurrentTemperature = value; OnPropertyChanged("ActualTemperature"); OnPropertyChanged("ActualTemperatureF"); } } }

        public float Temperature { get { return _Temperature; } set { if (_Temperature != value) { _Temperature = value; OnPropertyChanged("Temperature"); } } }

        /// <summary>
        /// The getter returns Temperature unchanged; the setter exists so UpdateOvenData can raise
        /// change notifications for both temperature properties.
        /// </summary>
        public float ActualTemperatureF { get { return Temperature; } set { if (_ActualCurrentTemperatureF != value) { _ActualCurrentTemperatureF = value; OnPropertyChanged("ActualTemperatureF"); OnPropertyChanged("ActualTemperature"); } } }

        /// <summary>
        /// The setpoint in °C. SetPointF holds it in the controller's unit, so for a Fahrenheit
        /// controller this converts: 212 gives 100, and setting 100 gives 212.
        /// </summary>
        public float SetPointC { get { return UnitCelsius ? SetPointF : (1f / 1.8f) * (SetPointF - 32f); } set { SetPointF = UnitCelsius ? value : (1.8f * value) + 32f; } }
        /// <summary>
        /// Passes straight through to SetPointF, so it queues a write and forces auto mode exactly
        /// as SetPointC does, just without unit conversion.
        /// </summary>
        public float SetPointC_NoConversion { get { return SetPointF; } set { SetPointF = value; } }

        public ushort SetValve { get; set; }

        /// <summary>
        /// This starts false, so the first cycle reads the setpoint from the controller rather
        /// than writing one.
        /// </summary>
        bool SettingPointVal = false;
        /// <summary>
        /// Setting a different value first writes auto mode to the controller, then stores the
        /// value and raises the pending flag. For example, setting 150 while SetPointVal is 120
        /// writes auto mode, sets SettingPointVal, and makes SetPointVal 150. The next state-3 step
        /// then writes 150 to SetPointRegister. An equal value does nothing, not even the auto-mode
        /// write.
        /// </summary>
        public float SetPointF
        {
            get { return SetPointVal; }
            set
            {
                if (SetPointF != value)
                {
                    AutoMode = true;
                    if (value != SetPointVal)
                    {
                        SettingPointVal = true;
                        SetPointVal = value;
                        OnPropertyChanged("SetPointF");
                        OnPropertyChanged("SetPointC");
                    }
                }
            }

        }

        bool _NotResponding;
        /// <summary>
        /// Also notifies "Opacity" so that anything bound to that name refreshes when
        /// responsiveness flips.
        /// </summary>
        public bool NotResponding
        {
            get { return _NotResponding; }
            set
            {
                if (_NotResponding != value)
                {
                    _NotResponding = value;
                    OnPropertyChanged("NotResponding");
                    OnPropertyChanged("Opacity");
                }
            }
        }

        /// <summary>
        /// Reads the flag from ModBusAccess, so it reflects the most recent operation made through
        /// that class, which may not be one made by this instance.
        /// </summary>
        public Boolean Success
        {
            get { return ModBusAccess.Success; }
        }

        int _StatusCount;
        /// <summary>
        /// The two thresholds give hysteresis. From 0, nine straight failures reach -9 and set
        /// NotResponding. Once it is set, it stays set until successes climb back to 9, which takes
        /// 19 in a row from the floor of -10. Values in between leave NotResponding as it was.
        /// </summary>
        public int StatusCount
        {
            get { return _StatusCount; }
            set
            {
                if (_StatusCount != value)
                {
                    _StatusCount = value;
                    if (StatusCount <= -9) NotResponding = true;
                    if (StatusCount >= 9) NotResponding = false;
                    OnPropertyChanged("StatusCount");
                }
            }
        }



        /// <summary>
        /// Both accessors hit the bus: every get does a Modbus read, and the setter does a write. A
        /// listener that rereads the property after the change notification causes one more read.
        /// </summary>
        public Boolean AutoMode
        {
            get { return ReadAutoMode(); }
            set { WriteAutoMode(value); OnPropertyChanged("AutoMode"); }
        }

        public ushort DisplayFormatRegister {
            get { return _DisplayFormatRegister; }
            set {
                if (_DisplayFormatRegister != value) {
                    _DisplayFormatRegister = value;
                    OnPropertyChanged("DisplayFormatRegister"); 
                }
            }
        }

        public ushort ControlModeRegister { get { return _ControlModeRegister; } set { if (_ControlModeRegister != value) { _ControlModeRegister = value; OnPropertyChanged("ControlModeRegister"); } } }
 
        string[] _ComPortList;
        /// <summary>
        /// Must run before ConnectNewPort, while the device is still unplugged, because it
        /// snapshots the existing port names that ConnectNewPort compares against.
        /// </summary>
        public void PrepareToConnect()
        {
            ComPort = "";
            _ComPortList = SerialPort.GetPortNames();
        }
        /// <summary>
        /// Succeeds only when exactly one more port exists than in the snapshot. It then takes the
        /// first name not found in the snapshot, for example COM4 when {COM1, COM3} became {COM1,
        /// COM3, COM4}. It stores that name in ComPort and runs Initialize on it, returning false
        /// if Initialize throws.
        /// </summary>
        public bool ConnectNewPort()
        {
            string[] NewList = SerialPort.GetPortNames();
            if (NewList.Length == _ComPortList.Length + 1)
            {
                foreach (string strNew in NewList)
                {
                    bool found = false;
                    foreach (string str in _ComPortList)
                    {
                        if (strNew.Equals(str)) found = true;
                    }
                    if (found == false)
                    {
                        ComPort = strNew;
                        try
                        {
                            Initialize();
                        }
                        catch
                        {
                            return false;
                        }
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Puts the controller into auto mode, then pushes the current display unit, so a freshly
        /// connected controller matches UnitCelsius.
        /// </summary>
        private void Initialize()
        {
            AutoMode = true;
            WriteDisplayFormatToModBus(UnitCelsius);
        }

        /// <summary>
        /// Stops at -10, so the count never goes below the floor; RecordStatusSuccess mirrors this
        /// with a ceiling of 10.
        /// </summary>
        public void RecordStatusFail()
        {
            if (StatusCount > -10)
                StatusCount--;
        }
        public void RecordStatusSuccess()
        {
            if (StatusCount < 10)
                StatusCount++;
        }
        /// <summary>
        /// NotResponding is cleared explicitly because setting StatusCount to 0 alone triggers
        /// neither threshold.
        /// </summary>
        public void ResetStatus()
        {
            StatusCount = 0;
            NotResponding = false;
        }
        /// <summary>
        /// Returns 0 when the read throws. The catch marks ModBusAccess.Success false so the
        /// exception counts as a failure in StatusCount.
        /// </summary>
        public float ReadActualTemp(ushort temperatureRegister)
        {
            float retVal = 0;
            try
            {
                // Hands the current NotResponding state to ModBusAccess before the port is opened.
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                retVal = ModBusAccess.ReadFloat(MBDeviceNum, temperatureRegister);
            }
            catch (Exception) //Legacy Catch
            {
                ModBusAccess.Success = false;
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
            return retVal;
        }

        /// <summary>
        /// Converts the outcome of the operation just finished into one step of StatusCount.
        /// </summary>
        private void RecordModBusStatus()
        {
            if (ModBusAccess.Success)
                RecordStatusSuccess();
            else
                RecordStatusFail();
        }
        /// <summary>
        /// Holds the setpoint in the controller's own unit; SetPointF returns it directly, and
        /// SetPointC converts from it.
        /// </summary>
        private float _SetPointVal;
        public float SetPointVal { get { return _SetPointVal; } set { if (_SetPointVal != value) { _SetPointVal = value; OnPropertyChanged("SetPointVal"); } } }

        /// <summary>
        /// Reads the setpoint register; on an exception it returns 0 and records a failure.
        /// </summary>
        public float ReadTemp()
        {
            float retVal = 0;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                retVal = ModBusAccess.ReadFloat(MBDeviceNum, SetPointRegister);
            }
            catch (Exception) //Legacy Catch
            {
                ModBusAccess.Success = false;
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
            return retVal;
        }
        /// <summary>
        /// Takes the register address from the caller; UpdateOvenData passes SetPointRegister. The
        /// value is written as a float without unit conversion.
        /// </summary>
        public void WriteTemperatureToModBus(ushort address,float temperatureF)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteFloat(MBDeviceNum, address , temperatureF);
            }
            catch (Exception) //Legacy Catch
            {
                ModBusAccess.Success = false;
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
        }

        /// <summary>
        /// Writes 15 for Celsius and 30 for Fahrenheit. The empty catch leaves ModBusAccess.Success
        /// as it stands, so the recorded status follows whatever value it holds at that point.
        /// </summary>
        public void WriteDisplayFormatToModBus(bool Celsius)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                if (Celsius)
                    ModBusAccess.WriteUInt16(MBDeviceNum, DisplayFormatRegister, 15);
                else
                    ModBusAccess.WriteUInt16( MBDeviceNum, DisplayFormatRegister, 30);
            }
            catch (Exception) //Legacy Catch
            {
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
        }

        /// <summary>
        /// Writes 63 to the given register; on an exception only a debug message is written, and
        /// the status comes from ModBusAccess.Success as it stands. WriteValveClose is the same
        /// with 62.
        /// </summary>
        public void WriteValveOpen(ushort address)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteUInt16(MBDeviceNum, address , 63);
            }
            catch (Exception exc) { System.Diagnostics.Debug.WriteLine(exc.Message);  }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
          
        }

        public void WriteValveClose(ushort address)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteUInt16(MBDeviceNum, address, 62);
            }
            catch (Exception exc) { System.Diagnostics.Debug.WriteLine(exc.Message); }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }

        }
        /// <summary>
        /// Uses the same open, write, close and record sequence as the other writes, with a fixed
        /// register and value.
        /// </summary>
        public void WriteButtonFunction()
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                //Setup Button's Function - Autotune
                //Write 0x5BF to register 0x1AE0
                ModBusAccess.WriteUInt16(MBDeviceNum, 0x1AE0, 0x05BF);

            }
            catch (Exception exc) { System.Diagnostics.Debug.WriteLine(exc.Message); }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }

        }

        /// <summary>
        /// Like the display-format write, the catch here does not set Success false, and a failed
        /// read returns 0.
        /// </summary>
        public float ReadHeatPowerFromModBus()
        {
            float retVal = 0;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                retVal = ModBusAccess.ReadFloat(MBDeviceNum, HeatPowerRegister);
            }
            catch (Exception) //Legacy Catch
            {
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
            return retVal;
        }

        /// <summary>
        /// Writes 0x0A for auto on and 0x3E for off; ReadAutoMode treats only 0x0A as on.
        /// </summary>
        public void WriteAutoMode(bool on)
        {
            ushort WriteVal = 0x3E;
            if (on) WriteVal = 0x0A;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteUInt16(1, ControlModeRegister, WriteVal);

            }
            catch (Exception exc)
            {
                ModBusAccess.Success = false;
                Debug.WriteLine(exc.Message);
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
        }

        public Boolean ReadAutoMode()
        {
            ushort val = 0;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                // The port is closed in finally after this read.
                val = ModBusAccess.ReadUInt16(1, ControlModeRegister);
            }
            catch (Exception) //Legacy Catch
            {
                ModBusAccess.Success = false;
            }
            finally
            {
                ModBusAccess.Close();
                RecordModBusStatus();
            }
            // A failed read leaves val at 0, so any error reads as auto mode off.
            if (val == 0xA) return true; else return false;
        }
    }
}
