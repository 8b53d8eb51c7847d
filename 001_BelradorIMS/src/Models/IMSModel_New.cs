using System;
using System.Collections.Generic;
using System.Text;
using Belrador.IMS.Enums;
using System.Text.RegularExpressions;
using Prism.Mvvm;

namespace Belrador.IMS.Models
{
    /// <summary>
    /// This is an implementation to process the data that is sent back from the IMS device that is processing the messages for 
    /// the EXM1 series, which are the following: E7310, E7320, E7410 and E7420 spectrometers.
    /// </summary>
    public class IMSModel_New : BindableBase
    {
        /// <summary>
        /// Whole-string match of whitespace, digits and commas only, so a value with a sign, dot or
        /// letter is never assigned and goes to BadMessages instead. An empty value also fails,
        /// because the pattern needs at least one character.
        /// </summary>
        private const string _ONLYDIGIT = @"^[\s\d,]+$";
        private Regex _NumericPattern;

        /// <summary>
        /// Every fragment that is not understood is kept here. Nothing in this class ever clears
        /// the list, so it grows for the life of the model.
        /// </summary>
        private List<string> _BadMessages;
        public List<string> BadMessages => _BadMessages;

        private InstrumentType _Type;
        private string _P, _IL, _RC, _HC, _A, _D, _S1, _S2, _S3, _S4;
        private bool _MV, _I1, _I2, _I3, _I4;
        private string _I5;
        private bool _I9, _I10, _I11, _I12, _ST;

        #region Constructor
        public IMSModel_New(InstrumentType type)
        {
            _NumericPattern = new Regex(_ONLYDIGIT);

            _Type = type;
            _BadMessages = new List<string>();
        }
        #endregion

        #region PropertyDescription
        /// <summary>
        /// This stores the position that the syringe is currently in. This value is being sent by the instrument itself
        /// in an asynchronous communication method. 
        /// </summary>
        public string P
        {
            get { return _P; }
            set { SetProperty(ref _P, value); }
        }

        /// <summary>
        /// This stores the value of the initialization speed that was set in the QI IMS Firmware App device.
        /// Initialization speed for the syringe on the E7410 and E7420.
        /// </summary>
        public string IL
        {
            get { return _IL; }
            set { SetProperty(ref _IL, value); }
        }

        /// <summary>
        /// This stores the value of the run current value that was set in the QI IMS Firmware App device.
        /// The current type for the syringe while moving on the E7410 and E7420.
        /// </summary>
        public string RC
        {
            get { return _RC; }
            set { SetProperty(ref _RC, value); }
        }

        /// <summary>
        /// This stores the value of the hold current value that was set in the QI IMS Firmware App device.
        /// The current type for the syringe while stopped on the E7410 and E7420.
        /// </summary>
        public string HC
        {
            get { return _HC; }
            set { SetProperty(ref _HC, value); }
        }

        public string A
        {
            get { return _A; }
            set { SetProperty(ref _A, value); }
        }

        public string D
        {
            get { return _D; }
            set { SetProperty(ref _D, value); }
        }
        #endregion

        #region Special Methods
        /// <summary>
        /// This stores the status of the S1 property. This is used to indicate the status of the proper positioning of the {Gripper}
        /// and {Sample} in the heated chamber.
        /// </summary>
        public string S1
        {
            get { return _S1; }
            set { SetProperty(ref _S1, value); }
        }

        /// <summary>
        /// This stores the status of the S2 property. This is used to indicate the status of the {Up} position in the heated chamber.
        /// </summary>
        public string S2
        {
            get { return _S2; }
            set { SetProperty(ref _S2, value); }
        }

        /// <summary>
        /// This stores the status of the S3 property. This is used to indicate the gripper is either detected or not detected.
        /// </summary>
        public string S3
        {
            get { return _S3; }
            set { SetProperty(ref _S3, value); }
        }

        /// <summary>
        /// This stores the status of the S4 property. This is used to indicate the sample is either detected or not detected.
        /// </summary>
        public string S4
        {
            get { return _S4; }
            set { SetProperty(ref _S4, value); }
        }
        #endregion

        #region Configuration Booleans
        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents Gripper {Detected}
        /// </summary>
        public bool I1
        {
            get { return _I1; }
            set { SetProperty(ref _I1, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Up} {Detected}
        /// </summary>
        public bool I2
        {
            get { return _I2; }
            set { SetProperty(ref _I2, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents Sample {Detected}
        /// </summary>
        public bool I3
        {
            get { return _I3; }
            set { SetProperty(ref _I3, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents Gripper and Sample {IN DETENTS}
        /// </summary>
        public bool I4
        {
            get { return _I4; }
            set { SetProperty(ref _I4, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Up} {Detected}
        /// </summary>
        public string I5
        {
            get { return _I5; }
            set { SetProperty(ref _I5, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Up} {DETENT} ON
        /// </summary>
        public bool I9
        {
            get { return _I9; }
            set { SetProperty(ref _I9, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Gripper} {DETENT} ON
        /// </summary>
        public bool I10
        {
            get { return _I10; }
            set { SetProperty(ref _I10, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Sample} {DETENT} ON
        /// </summary>
        public bool I11
        {
            get { return _I11; }
            set { SetProperty(ref _I11, value); }
        }

        /// <summary>
        /// This stores the value for the Configured States (I1 - I12) but this one represents {Gripper and Sample} {DETENT} ON
        /// </summary>
        public bool I12
        {
            get { return _I12; }
            set { SetProperty(ref _I12, value); }
        }

        public bool IsStalled
        {
            get { return _ST; }
            set { SetProperty(ref _ST, value); }
        }
        #endregion

        #region Communication
        /// <summary>
        /// This stores the status of the MV property. This property indicates whether there is movement being performed or NOT. If
        /// the value is False, the device is not moving, if the value is True, the device is moving.
        /// </summary>
        public bool IsMoving
        {
            get { return _MV; }
            set { SetProperty(ref _MV, value); }
        }

        /// <summary>
        /// This method is called everytime the device return data into the data buffer that is being released
        /// by the device. This value is be sent back as an asynchronously-communication.
        /// </summary>
        /// <param name="message">This value is the message that is received from the DataFromDevice method.</param>
        /// <returns>If the operation is successful, this will return TRUE, otherwise. it's FALSE.</returns>
        public bool Process(string message)
        {
            // Strips '?', CR, ACK (0x06) and spaces before splitting. Dropping spaces means "P:
            // 100" arrives at the parser as "P:100". A string "?\r\x06" becomes empty and yields
            // one empty fragment, which is ignored.
            string buffer = "";
            foreach(char character in message)
            {
                // Convert.ToByte throws OverflowException for any char above 255, so a non-Latin-1
                // character aborts the whole message.
                byte asciiConverter = Convert.ToByte(character);
                if (asciiConverter != 63 && // QUESTION MARK
                    asciiConverter != 13 && // CARRIAGE RETURN
                    asciiConverter != 6  && // ACKNOWLEDGE
                    asciiConverter != 32)   // SPACE
                    buffer += character;
            }
            // Both '\n' and '>' end a reply, so "P:100\n>MV:0" yields "P:100", "" and "MV:0".
            // Empty pieces are harmless, since their command is "" and they are skipped.
            EXM1Parse(buffer.Split(new char[] { '\n', '>' }));
            // This always returns true. Parse problems show up only in BadMessages.
            return true;
        }

        /// <summary>
        /// This method is used to parse the message that is returned from the instrument and assignment of the accredited value to the accredited property.
        /// </summary>
        /// <param name="message"></param>
        void EXM1Parse(string[] message)
        {
            string command = "";
            string value = "";

            // Fragments are applied in order. When one message carries the same key twice, the
            // later value wins.
            foreach (string msg in message)
            {
                command = CmdParse(msg);
                value = ValueParse(msg);
                // Only numeric-looking values reach the switch. Non-numeric fragments are silently
                // ignored only when their command is "EXM1" or empty.
                if(_NumericPattern.IsMatch(value))
                {
                    switch (command)
                    {
                        case "P":
                            P = value;
                            break;
                        case "MV":
                            // Any value other than the exact string "0" counts as true, so "00" or
                            // "0,0" means moving. The same rule holds for every boolean key below.
                            IsMoving = !value.Equals("0");
                            break;
                        case "IL":
                            IL = value;
                            break;
                        case "RC":
                            RC = value;
                            break;
                        case "HC":
                            HC = value;
                            break;
                        case "A":
                            A = value;
                            break;
                        case "D":
                            D = value;
                            break;
                        case "S1":
                            S1 = value;
                            break;
                        case "S2":
                            S2 = value;
                            break;
                        case "S3":
                            S3 = value;
                            break;
                        case "S4":
                            S4 = value;
                            break;
                        case "I1":
                            I1 = !value.Equals("0");
                            break;
                        case "I2":
                            I2 = !value.Equals("0");
                            break;
                        case "I3":
                            I3 = !value.Equals("0");
                            break;
                        case "I4":
                            I4 = !value.Equals("0");
                            break;
                        case "I5":
                            I5 = value;
                            break;
                        case "I9":
                            I9 = !value.Equals("0");
                            break;
                        case "I10":
                            I10 = !value.Equals("0");
                            break;
                        case "I11":
                            I11 = !value.Equals("0");
                            break;
                        case "I12":
                            I12 = !value.Equals("0");
                            break;
                        case "ST":
                            IsStalled = !value.Equals("0");
                            break;
                        // A numeric value with an unrecognised key, such as "I6:1", is recorded as
                        // bad rather than dropped.
                        default:
                            BadMessages.Add(msg);
                            break;
                    }
                }else if(command != "EXM1" && command != "")
                    BadMessages.Add(msg);
            }
        }

        /// <summary>
        /// This method is used to cut off the command prefixed to the value.
        /// </summary>
        /// <param name="message">This string value represents the message that was received.</param>
        /// <returns>This string represents the commnad for the value.</returns>
        string CmdParse(string message)
        {
            // When there is no colon, the whole fragment is the command, and ValueParse then
            // returns the whole fragment too, because IndexOf gives -1 and -1 + 1 = 0.
            if (message.Contains(":"))
                return message.Substring(0, message.IndexOf(':'));
            else
                return message;
        }

        /// <summary>
        /// This method is used to cut off the command (ie. IL, HC, RC) and just extracting the value that
        /// is being returned back from the instrument.
        /// </summary>
        /// <param name="message">This string value represetns the message that was received.</param>
        /// <returns>This string represents the value regarding what that command is. If it's P:00, it will return 00.</returns>
        string ValueParse (string message)
        {
            // Only the E7410 trims at ';'. For "RC:50;x" it returns "50", while the other types
            // keep "50;x", which then fails the numeric pattern. The ';' must come after ':',
            // otherwise the whole tail after ':' is kept.
            if (_Type == InstrumentType.E7410 && message.IndexOf(';') > message.IndexOf(':'))
                //The semi-colon comes after the current identifier.
                return message.Substring(message.IndexOf(':') + 1, message.IndexOf(';') - message.IndexOf(':') - 1);
            else
                return message.Substring(message.IndexOf(':') + 1);
        }

        /// <summary>
        /// This method is used to convert the command into a byte buffer.
        /// </summary>
        /// <param name="">
        /// Command - This is the command that the ClotAnalyzer or EXM1 devices that is to be converted into a byte array structure.
        /// Value - This is the value that accompanies the command such as "Position" or "Speed."
        /// </param>
        /// <returns>This returns the command in the format to be executed by the device.</returns>
        public byte[] ConvertToBuffer(IMSCommands Command, string Value = "", bool UseChecksum = true)
        {
            //The command value exceptions to handle is the Status Command which does not expect a Checksum nor any value to accompany it. All it wants is a Carriage Return, 0x0D
            //Also the stop command, which also does not expect a Checksum, but the ASCII byte ENQ, 0x05.
            if (Command == IMSCommands.S)
                //Status Command
                return Encoding.ASCII.GetBytes(Enum.GetName(typeof(IMSCommands), Command).Trim() + "\r");
            else if (Command == IMSCommands.StopMovement)
                //Stop Command
                return new byte[] { 5 };
            else
                //Everything else that needs a Checksum, a Command and an Accompanying Value for the command.
                return CommandBuffer(Enum.GetName(typeof(IMSCommands), Command) + " " + Value);
        }

        /// <summary>
        /// This method is used to convert the string message into a byte array structure for this device.
        /// </summary>
        /// <param name="command">This is the command that is being sent to the device to be properly executed the devic. Format is "cmd value\r"</param>
        /// <returns>This is the converted full command with the checksum byte as well as the carriage return byte broken into a byte array structure.</returns>
        public byte[] CommandBuffer(string command)
        {
            // The frame is the trimmed ASCII text plus one LRC byte plus CR. For example "V 100"
            // becomes 5 text bytes, then the LRC, then 0x0D, 7 bytes in all. The length comes from
            // char count, which equals byte count for ASCII; non-ASCII chars become '?'.
            var fullCommand = new byte[command.Trim().Length + 2];
            var convertToBuffer = Encoding.ASCII.GetBytes(command.Trim());
            for(int cnt = 0; cnt < convertToBuffer.Length; cnt++)
                fullCommand[cnt] = convertToBuffer[cnt];

            // The checksum covers only the text bytes, not the trailing CR.
            fullCommand[convertToBuffer.Length] = (byte) CalcLRCUsingASCII(convertToBuffer);
            fullCommand[convertToBuffer.Length+1] = 0x0D;
            return fullCommand;
        }

        /// <summary>
        /// This method is used to calculate the LRC checksum to be attached to the command buffer string.
        /// </summary>
        /// <param name="command">This is the command that is being sent to the device to be properly executed the devic. Format is "cmd value\r"</param>
        /// <returns>This is an integer value of the LRC checksum.</returns>
        private int CalcLRCUsingASCII(byte[] command)
        {
            int sumAll = 0;
            int calcXOR255;
            int finalLRC;

            foreach (byte character in command)
                sumAll += character;

            //Absolute value & ASCII Transformation then two's complement calculation.
            calcXOR255 = (sumAll & 0xFF) ^ 0xFF;
            calcXOR255 += 0x01;
            finalLRC = calcXOR255 | 0x80;
            return finalLRC;
        }
        #endregion
    }
}
