namespace Belrador.Common.Support.Formats
{
    using System;

    /// <summary>
    /// Used for formatting serial port commands to be within proper bounds and ready to send via serial comm.
    /// </summary>
    public static class FormatByte
    {
        /// <summary>
        /// Method for converting a value to a byte to fit within the bounds of + 255 and 0
        /// and converting it to a byte for use in serial communication by M-Force. M-Force
        /// does not accept carriage returns [ascii 13] as it will think it is the termination character. 
        /// 
        /// Therefore, to work around it, we convert it to a 12.
        /// </summary>
        /// <param name="value">
        /// The value which will be converted to a proper byte
        /// </param>
        /// <returns>
        /// A byte which is within the bounds of 0 to 255
        /// </returns>
        public static byte ConvertByteValue(int value)
        {
            // Clamps to 0..255, so 300 gives 255 and -5 gives 0.
            if (value > 255)
            {
                return 255;
            }
            else if (value < 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToByte(value);
            }
        }

        public static byte ConvertByteValue(double value)
        {
            if (value > 255)
            {
                return 255;
            }
            else if (value < 0)
            {
                return 0;
            }
            else
            {
                // Convert.ToByte rounds half to even, so 12.5 gives 12 and 13.5 gives 14. NaN
                // passes both checks, and Convert.ToByte then throws OverflowException.
                return Convert.ToByte(value);
            }
        }

        public static byte ConvertByteValue(byte value)
        {
            // A byte is always within range, so the value is returned unchanged.
            if (value > 255)
            {
                return 255;
            }
            else if (value < 0)
            {
                return 0;
            }
            else
            {
                return Convert.ToByte(value);
            }
        }

        public static byte ConvertValueToByteForSerialCommunication(int value)
        {
            byte byteValue = ConvertByteValue(value);
            // Because 13 is sent as 12, the device receives 12 for both values. A double of 12.6
            // also rounds to 13 and goes out as 12.
            if (byteValue == 13) // Carriage Return
            {
                return 12; // Form Feed
            }
            else
            {
                return byteValue;
            }
        }

        public static byte ConvertValueToByteForSerialCommunication(double value)
        {
            byte byteValue = ConvertByteValue(value);
            if (byteValue == 13) // Carriage Return
            {
                return 12; // Form Feed
            }
            else
            {
                return byteValue;
            }
        }

        public static byte ConvertValueToByteForSerialCommunication(byte value)
        {
            byte byteValue = ConvertByteValue(value);
            if (byteValue == 13) // Carriage Return
            {
                return 12; // Form Feed
            }
            else
            {
                return byteValue;
            }
        }
    }
}
