/*
 * Exercises shared helper code, one small area per test: ranges and tolerances, clamping values
 * into serial bytes, text formats, rolling averages, volume and option tables, error and message
 * texts, the flow controller, timer-driven work, and install paths. Each test builds its own
 * objects and checks worked numbers. PathsAndInstalledFiles is the only test that touches the
 * disk, under a fresh temporary folder that it removes at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;
using Belrador.Common.Dictionaries;
using Belrador.Common.Enums;
using Belrador.Common.Extensions;
using Belrador.Common.Extensions.Logical;
using Belrador.Common.Infrastructure.Directories;
using Belrador.Common.Infrastructure.Enums;
using Belrador.Common.Linq;
using Belrador.Common.Models;
using Belrador.Common.Models.SL2;
using Belrador.Common.Modules.FlowRate;
using Belrador.Common.Modules.FlowRate.Events;
using Belrador.Common.OptionCollections.VolumeOptionCollection;
using Belrador.Common.OptionCollections.YesNoCollection;
using Belrador.Common.Support.Formats;
using Belrador.Common.Support.Lists;
using Belrador.Common.Support.Scientific;
using Belrador.Common.Support.Timers;
using Belrador.Common.Timers;
using Prism.Events;
using Xunit;

namespace Belrador.Tests.Common
{
    public class HelperTests
    {
        [Theory]
        [InlineData(1, true, true)]
        [InlineData(1, false, false)] // exclusive leaves out the ends
        [InlineData(2, false, true)]
        [InlineData(3.1, true, false)]
        public void RangeEnds(double value, bool inclusive, bool expected)
        {
            // The same range, 1 to 3, is checked both through Range and through the inclusive
            // extension, and the two must agree.
            Assert.Equal(expected, new Range(1, 3).ContainsValue(value, inclusive));
            if (inclusive) Assert.Equal(expected, value.IsBetweenInclusive(1, 3));
        }

        [Fact]
        public void TolerancesAndControlLimits()
        {
            // The tolerance edge counts as inside: 10.0 is exactly 0.5 from 10.5 and passes, while
            // 0.6 away fails.
            Assert.True(10.0.IsValueWithinRange(10.5, 0.5));
            Assert.False(10.0.IsValueWithinRange(10.6, 0.5));
            // On the byte form the expected upper limit is 255, the largest byte value.
            Assert.Equal(255, new ControlRange<byte>(200, 0, 100).GetUpperLimit());
            Assert.Equal(-20, new ControlRange(10, 30, 5).GetLowerLimit());
            Assert.False(new ControlRange(6, 0, 5).IsInRange());
        }

        [Theory]
        [InlineData(13, 12)] // a carriage return would end the M-Force frame
        [InlineData(300, 255)]
        [InlineData(12.6, 12)]
        public void ByteForSerial(double value, byte expected)
        {
            // 13 comes out as 12 and 300 is held at 255. 12.6 drops to 12, so fractions are not
            // rounded up.
            Assert.Equal(expected, FormatByte.ConvertValueToByteForSerialCommunication(value));
        }

        [Fact]
        public void TextFormats()
        {
            // 1536 bytes is 1536 / 1024 = 1.5 KB. The expected text is built by concatenating 1.5,
            // so its decimal separator comes from the current culture.
            Assert.Equal(1.5 + "KB", FormatFileSize.BytesToString(1536));
            // 24.6 shows as 25, so the temperature is rounded, and the target 30 follows in
            // brackets.
            Assert.Equal("Oven 25 (30)°C", FormatTemperatures.TemperatureStatus("Oven", 24.6, 30));
            Assert.Equal("Hold 12 (30) sec", FormatDateTime.FormatSeconds("Hold", 12.4, 30));
            // 0.1 + 0.2 is not exactly 0.3 in binary floating point, so plain equality would fail
            // here.
            Assert.True((0.1 + 0.2).AlmostEquals(0.3));
        }

        [Fact]
        public void RollingAverages()
        {
            // After 1 to 5 the newest 4 values kept are 2, 3, 4 and 5, and the newest 2 of those,
            // 4 and 5, average 4.5.
            var avg = new LinQAverage(2, 4);
            foreach (var v in new[] { 1.0, 2, 3, 4, 5 }) avg.Add(v);
            Assert.Equal(4.5, avg.Average); // the newest Take of the Max newest
            // A capacity of 3 drops the oldest value: after 1 to 4 the list holds 2, 3 and 4, so
            // the first is 2 and the average is 3.
            var list = new DoubleRollingList(3);
            foreach (var v in new[] { 1.0, 2, 3, 4 }) list.Add(v);
            Assert.Equal(2, list.First());
            Assert.Equal(3, list.Average());
        }

        [Theory]
        [InlineData(VolumeTypes.Canister1_4L, 1400, 1290)]
        [InlineData(VolumeTypes.NinetySix, 6000, 6000)]
        [InlineData(VolumeTypes.CCM05L, 500, 500)]
        [InlineData(VolumeTypes.Custom, 0, 0)]
        public void CanisterVolumes(VolumeTypes volume, double masked, double real)
        {
            // The 1.4 L canister is the case where the masked volume (1400 mL) differs from the
            // true one (1290 mL). Custom gives 0 for both.
            Assert.Equal(masked, volume.GetMaskedVolumeML());
            Assert.Equal(real, volume.GetTrueVolumeML());
        }

        [Fact]
        public void OptionLists()
        {
            // There are eight volume choices, the first shown as 450 mL. In the yes/no list, Yes
            // sits at index 1.
            Assert.Equal(8, VolumeOptionCollection.VolumeOptions.Count);
            Assert.Equal("450 mL", VolumeOptionCollection.VolumeOptions[0].DisplayName);
            Assert.Equal(YesNoTypes.Yes, YesNoOptionCollection.YesNoOptions[1].Value);
        }

        [Fact]
        public void ErrorAndMessageTexts()
        {
            Assert.Equal("Error: 2. Instrument is not communicating.", ErrorDictionary.GetErrorMessage(BelradorErrorTypes.Communication));
            // Unspecified maps to an empty message. A code that is not in the dictionary, such as
            // 7, is not caught and throws.
            Assert.Equal("", ErrorDictionary.GetErrorMessage(BelradorErrorTypes.Unspecified));
            Assert.Throws<KeyNotFoundException>(() => ErrorDictionary.GetErrorMessage(7));
            Assert.Equal("Leak check PASSED - 50 mtorr reached", MessageDictionary.GetMessageWithProvidedParameters(310, "50"));
            // Message 310 takes the supplied "50" into its text. 311 with one parameter yields a
            // text starting with Message Error.
            Assert.StartsWith("Message Error", MessageDictionary.GetMessageWithProvidedParameters(311, "1"));
        }

        [Fact]
        public void FlowLoopFromReservoirPressure()
        {
            var ea = new EventAggregator();
            FlowData last = null;
            ea.GetEvent<FlowEvent>().Subscribe(e => last = e.Data);
            // The controller publishes FlowEvent data through this aggregator, so the handler
            // above keeps the latest FlowData for the checks below.
            var flow = new FlowController(ea, 100);
            flow.StartFlowing(50, 1000, 100, 0, 10, 10);
            // Five samples, each 0.147 psi higher than the last, give a total rise of 0.588 psi.
            foreach (var p in new[] { 10.0, 10.147, 10.294, 10.441, 10.588 }) flow.TakeReservoirPressureSamples(p);
            Assert.Equal(120, flow.FlowRate, 6); // 0.588 psi rise / 14.7 x 100 cc x 30
            // The volume is the rise as a share of 14.7, times the 100 cc: 0.588 / 14.7 = 0.04,
            // and 0.04 x 100 = 4 cc.
            Assert.Equal(4, last.Volume, 6);
            Assert.Equal(99, flow.GetProportionalValveDAC()); // too fast: a step down, averaged
            flow.StopFlowing();
            Assert.False(last.IsFlowing);
            // Stopping publishes a last event with IsFlowing false and keeps the 4 cc already
            // counted.
            Assert.Equal(4, flow.TotalVolume, 6);
        }

        /// <summary>
        /// A minimal timed job: its tick counts to 3 and then stops the timer, and Finish records
        /// that it ran.
        /// </summary>
        class Work : TimerModelBase
        {
            public bool Finished;
            int _Ticks;
            public Work(bool timeOut) : base(10)
            {
                SetTickAction(() => { if (++_Ticks == 3) StopTimer(); });
                // Setting TimeOutMinutes to 0 is what sends the second theory row into its
                // timeout.
                if (timeOut) TimeOutMinutes = 0;
            }
            protected override bool Start() => true;
            protected override bool Finish() => Finished = true;
            protected override bool Skip() => true;
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)] // timed out: false, no Finish
        public void TimedWork(bool timeOut, bool expected)
        {
            var work = new Work(timeOut);
            // The result of DoWork and whether Finish ran are expected to match: both are true on
            // a normal end.
            Assert.Equal(expected, work.DoWork());
            Assert.Equal(expected, work.Finished);
            var watch = new BelradorStopwatch();
            watch.Start();
            Thread.Sleep(30);
            watch.Stop();
            // The upper bound is wide so that a slow or busy machine does not fail the check. The
            // 25 ms floor still shows that the 30 ms sleep was counted.
            Assert.InRange(watch.Elapsed.TotalMilliseconds, 25, 5000);
        }

        class Step : TimerModel
        {
            public Step(Action tick) : base(tick, 10) { }
            public void Start() { StartTimer(); }
        }

        // A step whose tick throws ends as errored instead of leaving its timer stuck.
        [Fact]
        public void StepTimerErrorsWhenItsTickThrows()
        {
            // The tick throws on every call, so the step meets the exception on its first tick.
            var step = new Step(() => { throw new InvalidOperationException(); });
            step.Start();
            // The tick does not run on this thread, so the test polls IsErrored for up to 2000 ms.
            Assert.True(SpinWait.SpinUntil(() => step.IsErrored, 2000));
            step.IsCancelled = true;
        }

        class P : Paths
        {
            public P(string disk) : base(disk) { }
            /// <summary>
            /// ApplicationData adds 4700\ under Data, and the expected Calibration path below sits
            /// beneath it.
            /// </summary>
            public override string ApplicationData => Combine(Data, @"4700\");
        }

        /// <summary>
        /// This resource manager answers every name with "res:" plus the name, so the installed
        /// file's text shows which resource was written.
        /// </summary>
        class Rm : ResourceManager { public override string GetString(string name) => "res:" + name; }

        class F : Files<P>
        {
            public F(P p) : base(p) { }
            protected override ResourceManager ResourceManager => new Rm();
            public void Unicard(string name) => InstallUnicard(name);
        }

        [Fact]
        public void PathsAndInstalledFiles()
        {
            // A fresh folder under the temp path serves as the disk, so runs never share files.
            var disk = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            var paths = new P(disk);
            Assert.Equal(disk + @"SmartLabs\Data\4700\Calibration\", paths.Calibration);
            paths.CreateDirectories();
            Assert.True(Directory.Exists(paths.Calibration));
            var files = new F(paths);
            var file = paths.Calibration + "A1.xml";
            // Installing A1 writes resource A1 to A1.xml in the Calibration folder.
            files.Unicard("A1");
            Assert.Equal("res:A1", File.ReadAllText(file));
            File.WriteAllText(file, "edited");
            files.Unicard("A1"); // an existing calibration is kept
            Assert.Equal("edited", File.ReadAllText(file));
            Directory.Delete(disk, true);
        }
    }
}
