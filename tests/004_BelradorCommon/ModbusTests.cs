/*
 * Checks the Modbus RTU framing used by the oven drivers by calling private static builders and
 * CRC checks through reflection and comparing the byte arrays as dash-separated hex. One nine-byte
 * reply carrying -1.2345f in two registers feeds both CRC checks. Each check must pass as given
 * and fail once a single CRC bit is flipped. The last tests cover the float-to-register split in
 * ByteArray and the setpoints kept by the legacy oven classes.
 */
using System;
using System.Reflection;
using Belrador.Common.Instruments.Oven;
using Belrador.Common.Instruments.Oven.Legacy;
using Belrador.Common.ModBus;
using Xunit;
using ByteArray = Belrador.Common.EndianConvert.EndianConvert.ByteArray;

namespace Belrador.Tests.Common
{
    // The ports cannot open here, so the frame builders and CRC checks behind E31XXOven and
    // ModBusAccess are called directly (they are internal/private).
    public class ModbusTests
    {
        /// <summary>
        /// If no type has this name, GetType returns null and every test that calls Call with it
        /// throws.
        /// </summary>
        private static readonly Type Helper = typeof(E31XXOven).Assembly.GetType("Belrador.Common.Instruments.Oven.Infrastructure.Utils.ModbusHelper");

        private static object Call(Type type, string name, params object[] args)
        {
            // Only non-public static methods are found, so null is passed as the invoke target.
            return type.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        private static string Hex(object bytes) { return BitConverter.ToString((byte[])bytes); }

        [Fact]
        public void E31XX_BuildsTemperatureReadAndSetpointWrite_AndRefusesBadCrc()
        {
            // Register 360 is 0x0168 and the count 2 is 0x0002, both written high byte first after
            // slave 01 and function 03, then the CRC.
            Assert.Equal("01-03-01-68-00-02-44-2B", Hex(Call(Helper, "BuildReadRequest", 360, 2)));
            var value = Call(Helper, "ConvertFloatToByteArray", -1.2345f);
            // Register 2160 is 0x0870, followed by the count, byte count 04 and the four float
            // bytes.
            Assert.Equal("01-10-08-70-00-02-04-04-19-BF-9E-B2-24", Hex(Call(Helper, "BuildWriteRequest", value, 2160, 2)));

            var reply = new byte[] { 0x01, 0x03, 0x04, 0x04, 0x19, 0xBF, 0x9E, 0xDB, 0x5C };
            Assert.True((bool)Call(Helper, "IsCheckSumValid", reply));
            Assert.Equal(-1.2345f, (float?)Call(Helper, "ConvertByteArrayToFloat", reply));
            reply[8] ^= 1;
            Assert.False((bool)Call(Helper, "IsCheckSumValid", reply));
        }

        [Fact]
        public void ModBusAccess_BuildsReadWords_AndRefusesBadCrc()
        {
            var message = new byte[8];
            var args = new object[] { (byte)1, (byte)0x03, (ushort)360, (ushort)2, message };
            // BuildMessage fills the array passed in, so the frame is read back from args[4].
            Call(typeof(ModBusAccess), "BuildMessage", args);
            Assert.Equal("01-03-01-68-00-02-44-2B", Hex(args[4]));

            var reply = new byte[] { 0x01, 0x03, 0x04, 0x04, 0x19, 0xBF, 0x9E, 0xDB, 0x5C };
            Assert.True((bool)Call(typeof(ModBusAccess), "CheckResponse", reply));
            reply[7] ^= 1;
            Assert.False((bool)Call(typeof(ModBusAccess), "CheckResponse", reply));
        }

        // WriteFloat/ReadFloat split a float through ByteArray: Word1 goes to the lower register,
        // in the same order as E31XXOven's write frame above (04-19, BF-9E).
        [Fact]
        public void ByteArray_SplitsFloatIntoRegistersAndBack()
        {
            var split = new ByteArray { Float1 = -1.2345f };
            // unchecked is needed because 0xBF9E exceeds the range of short.
            Assert.Equal(new short[] { 0x0419, unchecked((short)0xBF9E) }, new[] { split.Word1, split.Word2 });

            var joined = new ByteArray { Word1 = split.Word1, Word2 = split.Word2 };
            Assert.Equal(-1.2345f, joined.Float1);
        }

        // The port cannot open, so the writes fail, but the setpoint is kept in the controller's unit.
        [Fact]
        public void LegacyOvens_KeepTheCelsiusSetpointForACelsiusController()
        {
#pragma warning disable CS0618
            var oven = new BelradorOven { SetPointC = 40f };
#pragma warning restore CS0618
            var f4t = new BelradorF4T { SetPointC = 40f };
            // A Celsius setpoint of 40 reads as 40 from both properties, not 104.
            Assert.Equal(new[] { 40f, 40f, 40f, 40f }, new[] { oven.SetPointF, oven.SetPointC, f4t.SetPointF, f4t.SetPointC });
        }
    }
}
