/*
 * Implements Modbus RTU master requests over a serial port: reading a block of holding registers
 * with function 3 and writing registers with function 16, always addressed to slave 1. Read and
 * Write each build the request frame through LoadWriteBuffer, which encodes address and count
 * big-endian and appends a CRC from GenerateCRC, then open a fresh port, send the frame and
 * collect the reply byte by byte under a 500 ms budget. After the third byte arrives CheckForError
 * compares function codes to catch an exception reply, and after the last byte CheckSum recomputes
 * the CRC over the reply. Read rethrows every failure to the caller, while Write logs it and
 * returns false. The Convert helpers reorder bytes between BitConverter layout and the register
 * order used on the wire.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace Belrador.Common.Models.Communications
{
    public static class ModBus
    {
        #region Constants
        /// <summary>
        /// Used both as the per-byte SerialPort read timeout and as the total budget for collecting
        /// a whole reply.
        /// </summary>
        const double TIMEOUT_MS = 500;
        #endregion

        #region Enums
        private enum FunctionCode : int { Read = 3, Write = 16 };

        public enum ErrorCode : int { None, IllegalFunction, IllegalDataAddress, IllegalDataValue, SlaveDeviceFailure };
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the raw reply frame, not just the data: slave address, function code, byte
        /// count, two bytes per register, then two CRC bytes; pass it to ConvertBytesToFloat or
        /// ConvertBytesToInt to decode values.
        /// </summary>
        public static byte[] Read(string comport, int baudRate, int registerAddress, int registerCount)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            byte[] writeBuffer = new byte[8];

            LoadWriteBuffer(FunctionCode.Read, registerAddress, registerCount, ref writeBuffer);

            // A normal function 3 reply is 3 header bytes plus 2 CRC bytes plus the data, so
            // reading 2 registers expects 5 + 4 = 9 bytes.
            byte[] readBuffer = new byte[5 + (registerCount * 2)];
            try
            {
                using (SerialPort sp = new SerialPort(comport, baudRate, Parity.None, 8, StopBits.One))
                {
                    sp.ReadTimeout = (int)TIMEOUT_MS;
                    sp.Open();
                    // Clears leftovers from any earlier exchange so the reply bytes line up with
                    // the indexes checked below.
                    sp.DiscardOutBuffer();
                    sp.DiscardInBuffer();
                    sp.Write(writeBuffer, 0, 8);
                    DateTime start = DateTime.Now;
                    double totalTime = TIMEOUT_MS;

                    Trace.WriteLine(string.Format("Modbus layer entering read byte for loop Time: {0}", sw.Elapsed.TotalMilliseconds));

                    for (int i = 0; i < readBuffer.Length; i++)
                    {
                        // Checked before each byte, so a reply that arrives byte by byte cannot
                        // run past the budget; a single ReadByte can still block up to ReadTimeout
                        // and throws if nothing arrives.
                        if ((DateTime.Now - start).TotalMilliseconds >= totalTime)
                            throw new Exception("Read byte loop time out");

                        readBuffer[i] = (byte)sp.ReadByte();
                        // By index 2 the function code is in hand; a mismatch means an exception
                        // reply, whose byte 2 is the exception code rather than a byte count, so
                        // reading stops there.
                        if (i == 2)
                        {
                            if (CheckForError(writeBuffer, readBuffer))
                            {
                                throw new Exception(GetErrorCode(readBuffer).ToString());
                            }
                        }
                    }

                    Trace.WriteLine(string.Format("Modbus layer exiting read byte for loop Time: {0}", sw.Elapsed.TotalMilliseconds));
                }
                Trace.WriteLine(string.Format("Modbus layer starting checksum check Time: {0}", sw.Elapsed.TotalMilliseconds));

                // Run after the port is disposed, over the whole collected reply including its
                // trailing CRC.
                if (!CheckSum(readBuffer))
                {
                    throw new Exception("Checksum does not match, resend");
                }

                sw.Stop();

                Trace.WriteLine(string.Format("Modbus layer Read Time: {0}", sw.Elapsed.TotalMilliseconds));
                return readBuffer;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// values must hold exactly 2 bytes (one uint16) or 4 bytes (one float) in BitConverter
        /// order; returns true only if the slave's echo confirms the register count, and returns
        /// false instead of throwing on any failure.
        /// </summary>
        public static bool Write(string comport, int baudRate, int registerAddress, int registerCount, byte[] values)
        {
            // Frame is 7 header bytes, the data and 2 CRC bytes, so 4 data bytes give a 13-byte
            // frame with the CRC at indexes 11 and 12.
            byte[] writeBuffer = new byte[9 + values.Length];
            if (values.Length == 4)
            {
                // Each 16-bit register is sent high byte first, and for a float the register
                // holding bytes 0 and 1 goes first, so values b0 b1 b2 b3 are sent as b1 b0 b3 b2.
                writeBuffer[7] = values[1];
                writeBuffer[8] = values[0];
                writeBuffer[9] = values[3];
                writeBuffer[10] = values[2];
            }
            else if (values.Length == 2)
            {
                writeBuffer[7] = values[1];
                writeBuffer[8] = values[0];
            }
            else
            {
                throw new Exception("Byte values must represent a float or uint16 value.");
            }
            // Runs after the data bytes are placed because it computes the CRC over the whole
            // frame, data included.
            LoadWriteBuffer(FunctionCode.Write, registerAddress, registerCount, ref writeBuffer);
            // A normal function 16 reply echoes slave, function, start address and register count,
            // then the CRC: 8 bytes.
            byte[] readBuffer = new byte[8];
            try
            {
                using (SerialPort sp = new SerialPort(comport, baudRate, Parity.None, 8, StopBits.One))
                {
                    sp.ReadTimeout = (int)TIMEOUT_MS;
                    sp.Open();
                    sp.DiscardOutBuffer();
                    sp.DiscardInBuffer();
                    sp.Write(writeBuffer, 0, writeBuffer.Length);
                    DateTime start = DateTime.Now;
                    double totalTime = TIMEOUT_MS;

                    for (int i = 0; i < readBuffer.Length; i++)
                    {
                        if ((DateTime.Now - start).TotalMilliseconds >= totalTime)
                            throw new Exception("Read byte loop time out");

                        readBuffer[i] = (byte)sp.ReadByte();

                        if (i == 2)
                        {
                            if (CheckForError(writeBuffer, readBuffer))
                            {
                                throw new Exception(GetErrorCode(readBuffer).ToString());
                            }
                        }
                    }
                }

                if (!CheckSum(readBuffer))
                {
                    throw new Exception("Checksum does not match, resend");
                }

                // Index 5 holds the low byte of the echoed register count, so only that byte is
                // compared.
                if (readBuffer[5] != (byte)registerCount)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// writeBuffer must already be sized for the frame with its last two bytes free for the
        /// CRC, and for a write its data bytes must already be in place.
        /// </summary>
        private static void LoadWriteBuffer(FunctionCode functionCode, int registerAddress, int registerCount, ref byte[] writeBuffer)
        {
            byte[] crc = new byte[2];
            byte[] registerAddressBytes = new byte[2];
            byte[] registerCountBytes = new byte[2];

            // Throws if either value is negative or above 65535.
            ConvertIntToBytes(registerAddress, ref registerAddressBytes);
            ConvertIntToBytes(registerCount, ref registerCountBytes);

            writeBuffer[0] = 0x01;
            writeBuffer[1] = (byte)functionCode;
            // ConvertIntToBytes yields BitConverter order, so index 1 is the high byte on
            // little-endian hosts and these lines send address and count big-endian, as Modbus
            // requires.
            writeBuffer[2] = registerAddressBytes[1];
            writeBuffer[3] = registerAddressBytes[0];
            writeBuffer[4] = registerCountBytes[1];
            writeBuffer[5] = registerCountBytes[0];
            if (functionCode == FunctionCode.Write)
            {
                // Byte count of the data that follows, 2 per register, so registerCount must agree
                // with the number of value bytes placed by Write.
                writeBuffer[6] = (byte)(2 * registerCount);

                GenerateCRC(writeBuffer, ref crc);

                writeBuffer[writeBuffer.Length - 2] = crc[0];
                writeBuffer[writeBuffer.Length - 1] = crc[1];
            }
            else if (functionCode == FunctionCode.Read)
            {
                // The 8-byte read frame has its CRC in its last two slots, so GenerateCRC covers
                // exactly bytes 0 to 5.
                GenerateCRC(writeBuffer, ref crc);

                writeBuffer[6] = crc[0];
                writeBuffer[7] = crc[1];
            }
            else
            {
                throw new Exception("Unsupported modbus function code");
            }
        }

        /// <summary>
        /// Expects a raw Read reply for two registers; the data starts at index 3 after the three
        /// header bytes, and the bytes are reordered into BitConverter layout, the inverse of the
        /// ordering Write uses.
        /// </summary>
        public static float ConvertBytesToFloat(byte[] readBuffer)
        {
            byte[] floatBytes = new byte[4];

            //Swaps bytes for output value
            floatBytes[0] = readBuffer[4];
            floatBytes[1] = readBuffer[3];
            floatBytes[2] = readBuffer[6];
            floatBytes[3] = readBuffer[5];

            return BitConverter.ToSingle(floatBytes, 0);
        }

        /// <summary>
        /// Decodes only the first register of a raw Read reply: index 3 is its high byte and index
        /// 4 its low byte, so data bytes 0x01 0x2C give 300; the result is always between 0 and
        /// 65535.
        /// </summary>
        public static int ConvertBytesToInt(byte[] readBuffer)
        {
            byte[] intBytes = new byte[4];
            intBytes[0] = readBuffer[4];
            intBytes[1] = readBuffer[3];
            intBytes[2] = 0x00;
            intBytes[3] = 0x00;

            return BitConverter.ToInt32(intBytes, 0);
        }

        /// <summary>
        /// Replaces byteValues with a new 2-byte array; the caller's original array is not filled
        /// in place.
        /// </summary>
        public static void ConvertIntToBytes(int intValue, ref byte[] byteValues)
        {
            ushort convertedValue = 0;
            try
            {
                convertedValue = Convert.ToUInt16(intValue);
            }
            catch (OverflowException)
            {
                throw new Exception("Integer value entered is greater than 2 bytes");
            }
            try
            {
                byteValues = BitConverter.GetBytes(convertedValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Replaces byteValues with the 4-byte BitConverter layout of the float, ready to pass to
        /// Write.
        /// </summary>
        public static void ConvertFloatToBytes(float floatValue, ref byte[] byteValues)
        {
            try
            {
                byteValues = BitConverter.GetBytes(floatValue);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Recomputes the CRC over every byte except the last two and compares it with those two,
        /// low byte at the second-to-last index.
        /// </summary>
        private static bool CheckSum(byte[] readBuffer)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                byte[] crc = new byte[2];
                Trace.WriteLine(string.Format("Modbus CheckSum starting GenerateCRC Time: {0}", sw.Elapsed.TotalMilliseconds));
                GenerateCRC(readBuffer, ref crc);
                sw.Stop();
                Trace.WriteLine(string.Format("Modbus CheckSum finished GenerateCRC Time: {0}", sw.Elapsed.TotalMilliseconds));
                if (crc[0] != readBuffer[readBuffer.Length - 2] || crc[1] != readBuffer[readBuffer.Length - 1])
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }

        // To calculate CRC
        // Initialize a 16 bit CRC register (the CRC-16/MODBUS presetValue is 0xFFFF).
        // Exclusive OR the first 8-bit byte (adu[0]) with the lower 8-bits of the CRC register.
        // Shift the CRC register one bit to the right (toward the LSB).
        // If the LSB was 1, generate polynomial 1010 0000 0000 0001 then exclusive or the polynomial with the CRC register.
        // If the LSB was 0, repeat step 3.
        // Repeat steps 3 and 4 until eight shifts have been preformed.
        // Exclusive OR the next 8-bit byte (adu[i]) with the lower 8-bits of the CRC register.
        // Repeat steps 3 through 8 using the next byte until all message adu bytes (excluding the 2-byte CRC) have been processed.
        // The CRC register value is the 16-bit CRC.
        // Exchange the lower and upper 8-bit bytes of the CRC.
        // Insert the low-order byte of the CRC into the message adu. Insert the high-order byte of the CRC before the low-order byte of the CRC.

        private static void GenerateCRC(byte[] buffer, ref byte[] crc)
        {
            const ushort presetValue = 0xFFFF;
            const byte lowerBitsCompareMask = 0x01;
            const byte shiftByte = 0x01;

            ushort calculatedCrc = presetValue;
            crc = new byte[2];

            // Calculate CRC
            char LSB;

            // Cycle through the bytes before the crc
            for (int i = 0; i < buffer.Length - 2; i++)
            {
                // The exclusive or on this byte
                calculatedCrc = (ushort)(calculatedCrc ^ buffer[i]);

                // Cycle through each bit
                for (int j = 0; j < 8; j++)
                {
                    LSB = (char)(calculatedCrc & lowerBitsCompareMask);
                    calculatedCrc = (ushort)(calculatedCrc >> shiftByte & 0x7FFF);
                    if (LSB == 1)
                    {
                        calculatedCrc = (ushort)(calculatedCrc ^ 0xA001);
                    }
                }
            }

            crc[1] = (byte)(calculatedCrc >> 8 & 0xFF);
            crc[0] = (byte)(calculatedCrc & 0xFF);
        }

        /// <summary>
        /// Only the function code is compared; a Modbus exception reply echoes the function code
        /// with its high bit set, so any difference counts as an error.
        /// </summary>
        private static bool CheckForError(byte[] writeBuffer, byte[] readBuffer)
        {
            if (writeBuffer[1] == readBuffer[1])
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Maps the standard exception codes 1 to 4; any other value gives ErrorCode.None, whose
        /// name then becomes the thrown message.
        /// </summary>
        private static ErrorCode GetErrorCode(byte[] buffer)
        {
            switch (buffer[2])
            {
                case 1:
                    return ErrorCode.IllegalFunction;
                case 2:
                    return ErrorCode.IllegalDataAddress;
                case 3:
                    return ErrorCode.IllegalDataValue;
                case 4:
                    return ErrorCode.SlaveDeviceFailure;
                default:
                    return ErrorCode.None;
            }
        }
        #endregion
    }
}
