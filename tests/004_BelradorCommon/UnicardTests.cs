/*
 * Checks UnicardModel's two frames. An input frame is parsed into MFC and pressure values only
 * when its address matches the board. Set points and off calls are packed into the output frame,
 * with the value 13 kept for the terminator alone. Calibration saved by one model is read back by
 * the next model built for the same board number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belrador.Common.Models.SL2;
using Xunit;

namespace Belrador.Tests.Common
{
    public class UnicardTests
    {
        // Board 10 frame: MFC1..6 = 100..600 counts, Pressure1 = 4095, Pressure2 = 2048 (high byte first).
        static byte[] Frame(byte address)
        {
            var f = new byte[32];
            f[0] = address;
            // Each count is split high byte first: 600 = 2 x 256 + 88 gives bytes 2 and 88.
            for (int i = 0; i < 6; i++) { f[1 + 2 * i] = (byte)((i + 1) * 100 / 256); f[2 + 2 * i] = (byte)((i + 1) * 100 % 256); }
            f[13] = 0x0F; f[14] = 0xFF; f[15] = 0x08; f[16] = 0x00;
            return f;
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(74, true)]   // board + 64 (link-active echo)
        [InlineData(11, false)]  // another board's frame
        public void Frame_gives_mfc_and_pressure_values_only_for_its_board(byte address, bool taken)
        {
            var unicard = new UnicardModel(10, Path.GetTempPath());
            var names = new List<string>();
            unicard.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            // The frame is copied into Input and ProcessActual is set before ProcessUnicard, which
            // parses the frame.
            Frame(address).CopyTo(unicard.Input, 0);
            unicard.ProcessActual = true;
            unicard.ProcessUnicard();

            // A rejected frame leaves all eight values at their default of 0.
            double[] expected = taken ? new double[] { 100, 200, 300, 400, 500, 600, 4095, 2048 } : new double[8];
            Assert.Equal(expected, new[] { unicard.MFC1, unicard.MFC2, unicard.MFC3, unicard.MFC4, unicard.MFC5, unicard.MFC6 }
                .Select(m => m.ActualModel.Value).Concat(new[] { unicard.Pressure1.ActualModel.Value, unicard.Pressure2.ActualModel.Value }));
            // Change notices are named child:property, so MFC1:Value appears only when the frame
            // is taken.
            Assert.Equal(taken, names.Contains("MFC1:Value"));
            Assert.Same(unicard.MFC4, unicard.GetMFC(MFCs.Four));
            // ProcessUnicard clears ProcessActual in every row, whether the frame was taken or
            // not.
            Assert.False(unicard.ProcessActual);
        }

        [Fact]
        public void Set_points_and_off_calls_build_the_output_frame()
        {
            var unicard = new UnicardModel(10, Path.GetTempPath());
            var names = new List<string>();
            unicard.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            unicard.MFC1.SetpointModel.Value = 13;   // carriage return goes out as 12
            unicard.MFC2.SetpointModel.Value = 300;
            unicard.MFC3.SetpointModel.Value = -5;
            // The false flag keeps this set quiet: there is no MFC6:SetpointValue notice, yet 128
            // still reaches byte 6.
            unicard.MFC6.SetpointModel.SetValue(128, false);
            unicard.Pressure2.Gain = 200;
            unicard.Pressure2.Zero = 13;
            unicard.LEDMappings = 2;
            unicard.StartGC();
            unicard.SendLinkActive();
            unicard.ProcessUnicard();
            // Byte 0 is 10 + 64 after SendLinkActive. 300 is clamped to 255 and -5 to 0. Byte 10
            // is the LED mapping, and bytes 13 and 14 are the gain 200 and the zero, with 13 sent
            // as 12. The last byte is 13.
            Assert.Equal(new byte[] { 74, 12, 255, 0, 0, 0, 128, 0, 0, 3, 2, 0, 0, 200, 12, 13 }, unicard.Output);
            Assert.Contains("Pressure2:GainSetpoint", names);
            Assert.Contains("Pressure2:ZeroSetpoint", names);
            Assert.DoesNotContain("MFC6:SetpointValue", names);

            unicard.MFCsOff();
            unicard.SolenoidsOff();
            unicard.HeatersOff();
            unicard.StopGC();
            unicard.ProcessUnicard();   // no SendLinkActive since the last frame: plain address
            // The off calls clear the MFC bytes and byte 9, while the LED mapping, gain and zero
            // are kept.
            Assert.Equal(new byte[] { 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, 0, 0, 200, 12, 13 }, unicard.Output);
            Assert.DoesNotContain((byte)13, unicard.Output.Take(15));
        }

        [Fact]
        public void Calibration_is_saved_and_loaded_by_the_next_model()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            var unicard = new UnicardModel(10, folder);
            unicard.Pressure2.Gain = 120;
            unicard.MFC3.Zero = 7;
            unicard.SaveCalibrationData();

            var reloaded = new UnicardModel(10, folder);
            Assert.Equal(120, reloaded.Pressure2.Gain);
            Assert.Equal(7, reloaded.MFC3.Zero);
            // Nothing was saved for board 11, so its gain stays 0.
            Assert.Equal(0, new UnicardModel(11, folder).Pressure2.Gain);
            Directory.Delete(folder, true);
        }
    }
}
