using System;
using System.IO.Ports;
using Belrador.Common.ModBus;
using Prism.Mvvm;

namespace Belrador.Common.Instruments.Oven.Legacy
{
    /// <summary>
    /// This is the older oven driver. It writes the setpoint both immediately and again at state 3
    /// of the poll cycle.
    /// </summary>
    [Obsolete("Morgan's Oven Model - Use E31XXOven instead")]
    public class BelradorOven : BindableBase
    {
        bool _IsCommunicating = false;
        public bool IsCommunicating { get { return _IsCommunicating; } set { SetProperty<bool>(ref _IsCommunicating, value); } }
        //Variables °C
        public BelradorOven()
        {
        }
        private ushort _ActualTemperatureRegister = 360; //Default for DIN controller

        /// <summary>
        /// Variable used to store the COM port used for communication with the oven.
        /// </summary>
        private string _ComPort = "";

        /// <summary>
        /// Register address for setting oven control mode (Located 0x758 = 1880) 'Automode" is disabled = 62, 'automode' is enabled = 10
        /// </summary>
        private ushort _ControlModeRegister = 0x758; //Confirmed Active
        
        /// <summary>
        /// Device identifier assigned to the over by ModBUSAccess class that will be used for communication.
        /// </summary>
        private byte _DeviceNum = 0x1;
        /// <summary>
        /// All temperature, setpoint and heat power traffic uses this fixed address, not DeviceNum.
        /// </summary>
        private byte MBDeviceNum = 0x1;

        /// <summary>
        /// Register address for setting oven temperature reference or readout unit (Located 0x72E = 1838) Unit in celsius = 15 , Unit fahrenheit = 30
        /// </summary>
        private ushort _DisplayFormatRegister = 0x72E; //Confirmed Active

        /// <summary>
        /// Register address for reading heater power percentage (Located 0x770 = 1904)
        /// </summary>
        private ushort _HeatPowerRegister = 0x770; //Confirmed Active

        /// <summary>
        /// Register address for setpoint (Located 0x870 = 2160)
        /// </summary>
        private ushort _SetPointRegister = 0x870; //Confirmed Active

        /// <summary>
        /// Variable used to store the oven temperature unit selection (Oven unit is in Celsius UnitCelsius = True, Oven unit is in Fahrenheit UnitCelsius = False)
        /// </summary>
        private bool _UnitCelsius = true;
        private float _Temperature;
        private float _ActualCurrentTemperature;
        private float _ActualCurrentTemperatureF;
        //Communication Properties
        public string ComPort { get { return _ComPort; } set { if (_ComPort != value) { _ComPort = value; OnPropertyChanged("ComPort"); } } }
        public byte DeviceNum { get { return _DeviceNum; } set { if (_DeviceNum != value) { _DeviceNum = value; OnPropertyChanged("DeviceNum"); } } }

        /// <summary>
        /// The unit code is sent before the backing field is updated, and the field changes even if
        /// that write fails.
        /// </summary>
        public bool UnitCelsius { get { return _UnitCelsius; } set { if (_UnitCelsius != value) { WriteDisplayFormatToModBus(value); _UnitCelsius = value; OnPropertyChanged("UnitCelsius"); } } }

        public ushort SetPointRegister { get { return _SetPointRegister; } set { if (_SetPointRegister != value) { _SetPointRegister = value; OnPropertyChanged("SetPointRegister"); } } }

        public ushort HeatPowerRegister { get { return _HeatPowerRegister; } set { if (_HeatPowerRegister != value) { _HeatPowerRegister = value; OnPropertyChanged("HeatPowerRegister"); } } }
        private float _HeatPowerVal = 0f;
        public float HeatPowerVal { get { return _HeatPowerVal; } set { if (_HeatPowerVal != value) { _HeatPowerVal = value; OnPropertyChanged("HeatPowerVal"); } } }
        public float HeatPower { get { return HeatPowerVal; } }

        public ushort ActualCurrentTemperatureRegister { get { return _ActualTemperatureRegister; } set { if (_ActualTemperatureRegister != value) { _ActualTemperatureRegister = value; OnPropertyChanged("ActualCurrentTemperatureRegister"); } } }

        /// <summary>
        /// The counting goes from 0 to 15 (0000,0001,0010,0011,0100,0101,0110,0111,1000,1001,1010,1011,1100,1101,1110,1111) this
        /// method determines whether the incoming count lies in the upper half (8 to 15) of that range.
        /// </summary>
        /// <param name="Counter">Incremental value between 0 and 15</param>
        /// <returns>True if the count is 8 or greater, otherwise False</returns>
        public static bool IsCountOven2(int Counter)
        {
            if (Counter >= 8)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Method that controls the counting from 0 to 15  (0000,0001,0010,0011,0100,0101,0110,0111,1000,1001,1010,1011,1100,1101,1110,1111) where
        /// the incremental value will reset to 0 if the incremental value is greater than 15
        /// </summary>
        /// <param name="Counter">Unbounded incremental value</param>
        /// <returns>Incremental value that is bounded between 0 and 15</returns>
        public static int AdvanceMyUpdateCounter(int Counter)
        {
            Counter++;
            if (Counter >= 16) Counter = 0;
            return Counter;
        }

        /// <summary>
        /// Integer value that tracks the last updated state reference when communicating with the oven
        /// </summary>
        int lastupdatestate = -1;
        /// <summary>
        /// Method that communicates with the oven by using the incremental value passed from the oven view model
        /// to determine what information to obtain from the oven.
        /// </summary>
        /// <param name="Counter"></param>
        public void UpdateOvenData(int Counter)
        {
            // Shift takes precedence over &, so this is (Counter >> 1) & 3. Each state lasts two
            // counts. For example, counts 6 and 7 both give state 3.
            int State = Counter >> 1 & 3;
            
            if (State != lastupdatestate )
            {
                lastupdatestate = State;
                switch (State)
                {
                    case 0:
                        {
                            Temperature = ReadActualTemp(); // ActualCurrentTemperatureRegister = 360
                            ActualTemperatureF = Temperature;
                        }
                        break;
                    case 1:
                        {
                            // The read-back is skipped while a local setpoint change is pending,
                            // so the new value is not overwritten by the old controller value.
                            if (!SettingPointVal)
                            {
                                SetPointVal = ReadTemp();   // This was the setpoint
                            }
                        }
                        break;
                    case 2:
                        {
                            HeatPowerVal = ReadHeatPowerFromModBus();
                        }
                        break;
                    case 3:
                        {
                            if (SettingPointVal)
                            {
                                // This rewrites the pending setpoint once per cycle. It covers the
                                // case where the immediate write in SetPointF failed.
                                WriteTemperatureToModBus(_SetPointVal);
                            }
                            // The flag is cleared even if the write fails, so the read-back in
                            // state 1 resumes on the next cycle.
                            SettingPointVal = false;
                        }
                        break;
                }
            }
        }



        //Bonus
        /// <summary>
        /// Property that stores the temperature of the plate in celsius.
        /// </summary>
        public float ActualTemperature { get { return UnitCelsius ? Temperature : (1f / 1.8f) * (Temperature - 32f); } set { if (_ActualCurrentTemperature != value) { _ActualCurrentTemperature = value; OnPropertyChanged("ActualTemperature"); OnPropertyChanged("ActualTemperatureF"); } } }

        /// <summary>
        /// Property that stores the temperature of the plate in either Celsius or Fahrenheit depending on the 'UnitCelsius' status.
        /// </summary>
        public float Temperature { get { return _Temperature; } set { if (_Temperature != value) { _Temperature = value; OnPropertyChanged("Temperature"); } } }

        public float ActualTemperatureF { get { return Temperature; } set { if (_ActualCurrentTemperatureF != value) { _ActualCurrentTemperatureF = value; OnPropertyChanged("ActualTemperatureF"); OnPropertyChanged("ActualTemperature"); } } }

        /// <summary>
        /// The setpoint in °C. SetPointF holds it in the controller's unit, so for a Fahrenheit
        /// controller this converts: 32 gives 0 and 98.6 gives 37.
        /// </summary>
        public float SetPointC { get { return UnitCelsius ? SetPointF : (1f / 1.8f) * (SetPointF - 32f); } set { SetPointF = UnitCelsius ? value : (1.8f * value) + 32f; } }

        /// <summary>
        /// This starts true, so the first state 3 writes the initial SetPointVal of 0 to the
        /// controller.
        /// </summary>
        bool SettingPointVal = true;
        public float SetPointF
        {
            get { return SetPointVal; }
            set
            {
                if (SetPointF != value)
                {
                    // This forces automatic control on and sends a Modbus write on every change.
                    AutoMode = true;
                    if (value != SetPointVal)
                    {
                        SettingPointVal = true;
                        SetPointVal = value;
                        // This write is immediate. State 3 of UpdateOvenData sends the same value
                        // again.
                        WriteTemperatureToModBus(value);
                        OnPropertyChanged("SetPointF");
                        OnPropertyChanged("SetPointC");
                    }
                }
            }

        }

        bool _NotResponding;
        /// <summary>
        /// Method that determines oven availability for communication. If a failure is not detected 
        /// with the oven the applications can communicate with the oven.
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
        /// Determines if communication was a success or failure by reviewing 
        /// if the value has been reading from the static class
        /// responsible for communicating to the oven.
        /// </summary>
        public Boolean Success
        {
            get { return ModBusAccess.Success; }
        }

        int _StatusCount;
        /// <summary>
        /// Like an error counter where a RecordModBusStatus() failure will
        /// decrement the counter and a success will increment it. If the counter is -9 or less the oven is determined
        /// to be not responding; at 9 or more it is considered responding again.
        /// </summary>
        public int StatusCount
        {
            get { return _StatusCount; }
            set
            {
                if (_StatusCount != value)
                {
                    _StatusCount = value;
                    // There is a gap between -9 and 9. Counts in between keep the previous
                    // NotResponding value.
                    if (StatusCount <= -9) NotResponding = true;
                    if (StatusCount >= 9) NotResponding = false;
                    OnPropertyChanged("StatusCount");
                }
            }
        }


        /// <summary>
        /// Method that determines if the oven connected is behaving in the mode of Automatic PID control.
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
        public void PrepareToConnect()
        {
            ComPort = "";
            _ComPortList = SerialPort.GetPortNames();
        }
        public bool ConnectNewPort()
        {
            string[] NewList = SerialPort.GetPortNames();
            // This only acts when exactly one port has been added since PrepareToConnect. If
            // PrepareToConnect was never called, this throws on a null list.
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
                        // ComPort stays set to the new port even if initialization fails.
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
        private void Initialize()
        {
            AutoMode = true;
            WriteDisplayFormatToModBus(UnitCelsius);
        }

        public void RecordStatusFail()
        {
            // This clamps the count at -10, so at most 19 successes are needed to reach 9 again.
            if (StatusCount > -10)
                StatusCount--;
        }
        public void RecordStatusSuccess()
        {
            // This clamps the count at 10.
            if (StatusCount < 10)
                StatusCount++;
        }
        public void ResetStatus()
        {
            StatusCount = 0;
            NotResponding = false;
        }
        public float ReadActualTemp()
        {
            float retVal = 0;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                retVal = ModBusAccess.ReadFloat(MBDeviceNum, ActualCurrentTemperatureRegister);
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
            // On failure this returns 0.
            return retVal;
        }

        private void RecordModBusStatus()
        {
            if (ModBusAccess.Success)
                RecordStatusSuccess();
            else
                RecordStatusFail();
        }
        private float _SetPointVal;
        public float SetPointVal { get { return _SetPointVal; } set { if (_SetPointVal != value) { _SetPointVal = value; OnPropertyChanged("SetPointVal"); } } }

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
        public void WriteTemperatureToModBus(float temperatureF)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteFloat(MBDeviceNum, SetPointRegister, temperatureF);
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

        public void WriteDisplayFormatToModBus(bool Celsius)
        {
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                if (Celsius)
                {
                    // This uses address 1 directly rather than MBDeviceNum.
                    ModBusAccess.WriteUInt16(1, DisplayFormatRegister, 15);
                }
                else
                {
                    //use fahrenheit
                    ModBusAccess.WriteUInt16(1, DisplayFormatRegister, 30);
                }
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

        public void WriteAutoMode(bool on)
        {
            // 0x3E (62) means manual control and 0x0A (10) means automatic.
            ushort WriteVal = 0x3E;
            if (on) WriteVal = 0x0A;
            try
            {
                ModBusAccess.Suspended = NotResponding;
                ModBusAccess.Open(ComPort, 9600, 8, Parity.None, StopBits.One);
                ModBusAccess.WriteUInt16(1, ControlModeRegister, WriteVal);
            }
            catch (Exception)
            {
                ModBusAccess.Success = false;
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
            // Only a raw 10 counts as automatic. A failed read leaves 0, which reads as false.
            if (val == 0xA) return true; else return false;
        }
    }
}
