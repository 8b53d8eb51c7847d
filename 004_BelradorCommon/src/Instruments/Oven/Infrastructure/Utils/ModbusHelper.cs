/*
 * Builds and checks Modbus RTU frames for the oven. BuildReadRequest and BuildWriteRequest size
 * the array and fill in the payload bytes. BuildMessageRequest then writes the header, the
 * big-endian register address and count and, last, the CRC over everything before it. Replies are
 * checked by IsCheckSumValid, and ConvertByteArrayToFloat pulls a reading out of a read reply. All
 * byte reordering assumes BitConverter returns little-endian bytes.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Enums;
using Belrador.Common.Instruments.Oven.Infrastructure.Extensions;
using System;
using System.Diagnostics;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Utils
    {
    internal static class ModbusHelper
        {
        /// <summary>
        /// The CRC step runs last because it covers every byte written before it.
        /// </summary>
        private static void BuildMessageRequest(byte[] messageBytes, ModbusFunction function, int registerAddress, int registerCount)
            {
            AppendHeaderBytes(messageBytes, function);
            AppendAddressBytes(messageBytes, ConvertIntToByteArray(registerAddress));
            AppendRegisterCountBytes(messageBytes, ConvertIntToByteArray(registerCount));
            AppendCRCBytes(messageBytes);
            }

        private static byte[] GenerateCRCByteArray(byte[] buffer)
            {
            // Modbus CRC-16 starts at 0xFFFF and uses the reflected polynomial 0xA001. It skips
            // the final two bytes (the CRC slot), so the same routine builds requests and checks
            // replies. For 01 03 00 00 00 01 the CRC bytes are 84 0A.
            ushort crc = 0xFFFF;
            char leastSignificantBit;
            byte[] crcBytes = new byte[2];

            for (int i = 0; i < buffer.Length - 2; i++)
                {
                crc = (ushort)(crc ^ buffer[i]);
                for (int j = 0; j < 8; j++)
                    {
                    leastSignificantBit = (char)(crc & 0x0001);
                    crc = (ushort)((crc >> 1) & 0x7FFF);

                    if (leastSignificantBit == 1)
                        crc = (ushort)(crc ^ 0xA001);
                    }
                }

            // Index 0 holds the low byte of the CRC, index 1 the high byte.
            crcBytes[1] = (byte)((crc >> 8) & 0xFF);
            crcBytes[0] = (byte)(crc & 0xFF);

            return crcBytes;
            }

        /// <summary>
        /// Index 1 is the high byte and is sent first, so 2160 (0x0870) becomes 08 70.
        /// </summary>
        internal static void AppendAddressBytes(byte[] messageBytes, byte[] addressBytes)
            {
            messageBytes[2] = addressBytes[1];
            messageBytes[3] = addressBytes[0];
            }

        internal static void AppendCRCBytes(byte[] messageBytes)
            {
            byte[] crcValue = GenerateCRCByteArray(messageBytes);
            messageBytes[messageBytes.Length - 2] = crcValue[0];
            messageBytes[messageBytes.Length - 1] = crcValue[1];
            }

        /// <summary>
        /// The low word goes first, each word high byte first. For example, 200.0f (0x43480000)
        /// gives GetBytes 00 00 48 43 and frame bytes 00 00 43 48.
        /// </summary>
        internal static void AppendFloatValueBytes(byte[] writeRequest, byte[] floatValues)
            {
            writeRequest[7] = floatValues[1];
            writeRequest[8] = floatValues[0];
            writeRequest[9] = floatValues[3];
            writeRequest[10] = floatValues[2];
            }

        internal static void AppendHeaderBytes(byte[] messageBytes, ModbusFunction function)
            {
            messageBytes[0] = 0x01;  // Device ID. Always 0x01
            messageBytes[1] = function.AsByte();
            }

        /// <summary>
        /// A single 16-bit value fills bytes 7-8, high byte first.
        /// </summary>
        internal static void AppendIntValueBytes(byte[] writeRequest, byte[] intValues)
            {
            writeRequest[7] = intValues[1];
            writeRequest[8] = intValues[0];
            }

        internal static void AppendRegisterCountBytes(byte[] messageBytes, byte[] registerCountBytes)
            {
            messageBytes[4] = registerCountBytes[1];
            messageBytes[5] = registerCountBytes[0];
            }

        /// <summary>
        /// Two bytes per register, so 1 register gives 2 and 2 registers give 4.
        /// </summary>
        internal static void AppendSizeOfWriteBytes(byte[] writeRequest, int registerCount)
            {
            writeRequest[6] = (byte)(2 * registerCount);
            }

        /// <summary>
        /// Any other length leaves the data bytes at zero.
        /// </summary>
        internal static void AppendValueBasedOnSize(byte[] writeRequest, byte[] values)
            {
            if (values.Length == 4)
                AppendFloatValueBytes(writeRequest, values);
            else if (values.Length == 2)
                AppendIntValueBytes(writeRequest, values);
            }

        /// <summary>
        /// The frame is slave address, function, address (2 bytes), count (2 bytes) and CRC (2
        /// bytes).
        /// </summary>
        internal static byte[] BuildReadRequest(int registerAddress, int registerCount)
            {
            byte[] messageBytes = new byte[8];
            BuildMessageRequest(messageBytes, ModbusFunction.Read, registerAddress, registerCount);

            return messageBytes;
            }

        /// <summary>
        /// The frame is nine fixed bytes plus the data: 13 for a float, 11 for a 16-bit value. The
        /// byte count and data go in before BuildMessageRequest so its CRC covers them. Byte 6 is
        /// derived from registerCount, not from values.
        /// </summary>
        internal static byte[] BuildWriteRequest(byte[] values, int registerAddress, int registerCount)
            {
            byte[] messageBytes = new byte[9 + values.Length];
            AppendSizeOfWriteBytes(messageBytes, registerCount);
            AppendValueBasedOnSize(messageBytes, values);
            BuildMessageRequest(messageBytes, ModbusFunction.Write, registerAddress, registerCount);

            return messageBytes;
            }

        /// <summary>
        /// The data sits in bytes 3-6, after address, function and byte count. Swapping the words
        /// back turns 00 00 43 48 into 200.0f. A null array or one under 7 bytes yields null.
        /// </summary>
        internal static float? ConvertByteArrayToFloat(byte[] array)
            {
            float? nullFloat = null;

            if (array == null || array.Length < 7)
                return nullFloat;

            try
                {
                byte[] readArray = new byte[4];
                readArray[0] = array[4];
                readArray[1] = array[3];
                readArray[2] = array[6];
                readArray[3] = array[5];

                var reading = BitConverter.ToSingle(readArray, 0);

                return reading;
                }
            catch
                {
                }
            return nullFloat;
            }

        /// <summary>
        /// A null buffer or one shorter than two bytes throws inside and returns false.
        /// </summary>
        internal static bool IsCheckSumValid(byte[] readBuffer)
            {
            try
                {
                byte[] checkSum = GenerateCRCByteArray(readBuffer);
                if (checkSum[0] == readBuffer[readBuffer.Length - 2] && checkSum[1] == readBuffer[readBuffer.Length - 1])
                    return true;

                return false;
                }
            catch (Exception ex)
                {
                Debug.WriteLine(ex.Message);
                return false;
                }
            }

        /// <summary>
        /// Returns null if the conversion throws.
        /// </summary>
        internal static byte[] ConvertFloatToByteArray(float floatValue)
            {
            try
                {
                return BitConverter.GetBytes(floatValue);
                }
            catch (Exception ex)
                {
                Debug.WriteLine(ex.Message);
                }

            return null;
            }

        /// <summary>
        /// Only 0..65535 pass; negatives or larger values throw a plain Exception.
        /// </summary>
        internal static byte[] ConvertIntToByteArray(int intValue)
            {
            ushort shortValue = 0;
            try
                {
                shortValue = Convert.ToUInt16(intValue);
                }
            catch (OverflowException)
                {
                throw new Exception(@"Integer value entered is greater than 2 bytes");
                }

            try
                {
                return BitConverter.GetBytes(shortValue);
                }
            catch (Exception ex)
                {
                Debug.WriteLine(ex.Message);
                }

            return new byte[1];
            }
        }
    }
