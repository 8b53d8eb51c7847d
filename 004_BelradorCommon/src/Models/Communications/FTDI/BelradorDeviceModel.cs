/*
 * Wraps one enumerated FTDI device channel, or a plain COM-port session, together with the board
 * number, instrument and device type assigned to it. Each FTDI constructor stores the EEPROM
 * structure for its chip family and then calls Init, which sets the channel Port from the chip
 * type and, for the four-channel FT4232H, from the last character of the device description.
 * SerialNumber, UsingVirtualCom and RS485 then branch on Device.Type to pick which stored EEPROM
 * structure to read, so the constructor used must match the chip type the info node reports. The
 * COM-port constructor leaves Device null, so those three properties return an empty string or
 * false.
 */
using System.Linq;
using FTD2XX_NET;

namespace Belrador.Common.Models.Communications.FTDI
{
    using FTDI = FTD2XX_NET.FTDI;

    public class BelradorDeviceModel
    {
        /// <summary>
        /// Null for a COM-port session; Init and the device-information properties all test this
        /// first to tell the two kinds of session apart.
        /// </summary>
        private FTDI.FT_DEVICE_INFO_NODE _Device;
        private DeviceTypes _DeviceType;
        private Instruments _InstrumentType;
        private string _Comport;
        /// <summary>
        /// Starts from its initializer; Init overwrites it for 2232H, 232R and 4232H devices, while
        /// the COM-port constructor overwrites it with the caller's value.
        /// </summary>
        private Ports _Port = new Ports();
        /// <summary>
        /// Exposed through PipeNum, not through the separate BoardNumber property.
        /// </summary>
        private byte _BoardNumber;

        #region Device Information
        /// <summary>
        /// Only one of these three structures is filled per instance, by whichever constructor ran;
        /// the other two stay freshly constructed and are never read as long as Device.Type matches
        /// that constructor.
        /// </summary>
        private FTDI.FT4232H_EEPROM_STRUCTURE _FT4232HEEPROM = new FTDI.FT4232H_EEPROM_STRUCTURE();
        private FTDI.FT2232H_EEPROM_STRUCTURE _FT2232HEEPROM = new FTDI.FT2232H_EEPROM_STRUCTURE();
        private FTDI.FT232R_EEPROM_STRUCTURE _FT232REEPROM = new FTDI.FT232R_EEPROM_STRUCTURE();
        #endregion

        /// <summary>
        /// FT4232H constructor; Init must run after _Device is set because it reads Device.Type and
        /// Device.Description.
        /// </summary>
        public BelradorDeviceModel(byte boardNumber, string Comport, FTDI.FT_DEVICE_INFO_NODE Device, FTDI.FT4232H_EEPROM_STRUCTURE FT4232HEEPROM, DeviceTypes deviceType, Instruments instrumentype)
        {
            _BoardNumber = boardNumber;
            _Comport = Comport;
            _Device = Device;
            _DeviceType = deviceType;
            _InstrumentType = instrumentype;
            _FT4232HEEPROM = FT4232HEEPROM;

            Init();
        }

        public BelradorDeviceModel(byte boardNumber, string Comport, FTDI.FT_DEVICE_INFO_NODE Device, FTDI.FT232R_EEPROM_STRUCTURE FT232REEPROM, DeviceTypes deviceType, Instruments instrumentype)
        {
            _BoardNumber = boardNumber;
            _Comport = Comport;
            _Device = Device;
            _DeviceType = deviceType;
            _InstrumentType = instrumentype;
            _FT232REEPROM = FT232REEPROM;

            Init();
        }

        public BelradorDeviceModel(byte boardNumber, string Comport, FTDI.FT_DEVICE_INFO_NODE Device, FTDI.FT2232H_EEPROM_STRUCTURE FT2232HEEPROM, DeviceTypes deviceType, Instruments instrumentype)
        {
            _BoardNumber = boardNumber;
            _Comport = Comport;
            _Device = Device;
            _DeviceType = deviceType;
            _InstrumentType = instrumentype;
            _FT2232HEEPROM = FT2232HEEPROM;

            Init();
        }

        /// <summary>
        /// COM-port constructor: _Device stays null, so Init does nothing and the Port passed in is
        /// kept as given.
        /// </summary>
        public BelradorDeviceModel(byte boardNumber, string Comport, Ports Port, DeviceTypes deviceType, Instruments instrumentype)
        {
            _BoardNumber = boardNumber;
            _Comport = Comport;
            _Port = Port;
            _InstrumentType = instrumentype;
            _DeviceType = deviceType;

            Init();
        }

        /// <summary>
        /// Derives the channel from the device: single-channel 232R and 2232H get Ports.Default,
        /// and the plain 2232 and any other type keep the current _Port.
        /// </summary>
        private void Init()
        {
            if (Device != null)
            {
                switch (Device.Type)
                {
                    case FTDI.FT_DEVICE.FT_DEVICE_2232:
                        break;
                    case FTDI.FT_DEVICE.FT_DEVICE_2232H:
                        {
                            _Port = Ports.Default;
                            break;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_232R:
                        {
                            _Port = Ports.Default;
                            break;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_4232H:
                        {
                            // The FT4232H reports each channel as its own device whose description
                            // ends in the channel letter, so a description ending in "B" gives
                            // Ports.B; an empty description would make Last() throw.
                            switch (Device.Description.Last().ToString())
                            {
                                case "A":
                                    {
                                        _Port = Ports.A;
                                        break;
                                    }

                                case "B":
                                    {
                                        _Port = Ports.B;
                                        break;
                                    }

                                case "C":
                                    {
                                        _Port = Ports.C;
                                        break;
                                    }

                                case "D":
                                    {
                                        _Port = Ports.D;
                                        break;
                                    }

                                // Any other trailing character leaves the channel unassigned to a
                                // letter, and UsingVirtualCom and RS485 then fall through to
                                // false.
                                default:
                                    {
                                        _Port = Ports.Default;
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
            else
            {
                // this is a com port session
            }
        }

        #region Properties
        public DeviceTypes DeviceType
        {
            get { return _DeviceType; }
        }

        public Instruments InstrumentType
        {
            get { return _InstrumentType; }
        }

        public FTDI.FT_DEVICE_INFO_NODE Device
        {
            get { return _Device; }
        }

        public string Comport
        {
            // Strips the prefix so only the port number is returned, for example "COM7" gives "7";
            // _Comport must not be null.
            get { return _Comport.Replace("COM", ""); }
        }

        public Ports Port
        {
            get { return _Port; }
        }

        public byte PipeNum
        {
            // Returns the board number given to the constructor.
            get { return _BoardNumber; }
        }
        #endregion

        #region DeviceInformation

        /// <summary>
        /// Reads the serial number from the EEPROM structure matching Device.Type; the plain 2232,
        /// unknown types and COM-port sessions give an empty string.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if (Device == null)
                    return "";

                switch (Device.Type)
                {
                    case FTDI.FT_DEVICE.FT_DEVICE_2232:
                        return "";

                    case FTDI.FT_DEVICE.FT_DEVICE_2232H:
                        return _FT2232HEEPROM.SerialNumber;

                    case FTDI.FT_DEVICE.FT_DEVICE_232R:
                        return _FT232REEPROM.SerialNumber;

                    case FTDI.FT_DEVICE.FT_DEVICE_4232H:
                        return _FT4232HEEPROM.SerialNumber;

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Reports whether the channel is configured for the virtual COM port driver rather than
        /// direct D2XX access, read from the EEPROM flags of the matching chip family.
        /// </summary>
        public bool UsingVirtualCom
        {
            get
            {
                if (Device == null)
                    return false;

                switch (Device.Type)
                {
                    case FTDI.FT_DEVICE.FT_DEVICE_2232:
                        {
                            break;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_2232H:
                        {
                            return _FT2232HEEPROM.AIsVCP;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_232R:
                        {
                            // The 232R EEPROM stores the opposite flag, so the result is its
                            // negation.
                            return _FT232REEPROM.RIsD2XX ? false : true;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_4232H:
                        {
                            // Each FT4232H channel has its own flag, chosen by the Port that Init
                            // derived; Ports.Default falls through to false.
                            switch (_Port)
                            {
                                case Ports.A:
                                    return _FT4232HEEPROM.AIsVCP;
                                case Ports.B:
                                    return _FT4232HEEPROM.BIsVCP;
                                case Ports.C:
                                    return _FT4232HEEPROM.CIsVCP;
                                case Ports.D:
                                    return _FT4232HEEPROM.DIsVCP;
                            }
                            break;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// True only for an FT4232H channel whose RI pin is configured as a transmit-enable output;
        /// every other chip type and COM-port session reports false.
        /// </summary>
        public bool RS485
        {
            get
            {
                if (Device == null)
                    return false;

                switch (Device.Type)
                {
                    case FTDI.FT_DEVICE.FT_DEVICE_2232:
                        {
                            break;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_2232H:
                        {
                            return false;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_232R:
                        {
                            return false;
                        }

                    case FTDI.FT_DEVICE.FT_DEVICE_4232H:
                        {
                            switch (_Port)
                            {
                                case Ports.A:
                                    return _FT4232HEEPROM.ARIIsTXDEN;
                                case Ports.B:
                                    return _FT4232HEEPROM.BRIIsTXDEN;
                                case Ports.C:
                                    return _FT4232HEEPROM.CRIIsTXDEN;
                                case Ports.D:
                                    return _FT4232HEEPROM.DRIIsTXDEN;
                            }
                            break;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// An independent auto-property with its own storage; constructors never set it, so it
        /// reads 0 until assigned.
        /// </summary>
        public byte BoardNumber { get; set; }
        #endregion
    }
}
