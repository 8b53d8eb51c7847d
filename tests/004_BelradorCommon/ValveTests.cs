/*
 * Checks how the valve controllers turn read voltages into positions, target voltages and step
 * counts, along with their retry logic and the position helper enums. The eight- and sixteen-port
 * valves map each position to a voltage with a ±0.07 V window. The two-way controllers instead map
 * voltages through the upper, off and lower bands that Bands sets. SetPosition is called again and
 * again with the read voltage and returns true once that voltage matches the asked position. Until
 * then it moves, waits cycles and counts attempts, and the valve reports an error when the
 * attempts run out.
 */
using Belrador.Common.Infrastructure.Constants;
using Belrador.Common.Support.Valves;
using Belrador.Common.Support.Valves.EightPortValve;
using Belrador.Common.Support.Valves.SixteenPortValve;
using Belrador.Common.Support.Valves.TwoWayValves;
using Xunit;
using E8 = Belrador.Common.Support.Valves.EightPortValve.EightPortValvePositions;
using H8 = Belrador.Common.Support.Valves.EightPortValve.EightPortValvePositionsHelper;
using S16 = Belrador.Common.Support.Valves.SixteenPortValve.SixteenPortValvePositions;
using H16 = Belrador.Common.Support.Valves.SixteenPortValve.SixteenPortValvePositionsHelper;
using TwoWay = Belrador.IMS.Enums.TwoWayValvePositions;

namespace Belrador.Tests.Common
{
    // Without an MForce model a move is worked out but not sent.
    public class ValveTests
    {
        class Eight : EightPortValveController
        {
            public Eight(byte attempts = 4, byte cycles = 10)
                : base(new EightPortValveParametersModel { MaxAttemptsCount = attempts, MaxCyclesCount = cycles }) { }
            /// <summary>
            /// Exposes the protected step calculation so it can be checked directly.
            /// </summary>
            public long Steps(double target, double current) => GetStepsToMove(target, current);
        }

        static T Bands<T>(T v) where T : TwoWayValveController
        {
            v.UpperStallVoltage = 4.5; v.UpperFlowVoltage = 3.5; v.UpperOffVoltage = 2.8;
            v.LowerOffVoltage = 2.2; v.LowerFlowVoltage = 1.5; v.LowerStallVoltage = 0.5;
            v.TargetUpper = 4.0; v.TargetOff = 2.5; v.TargetLower = 1.0;
            return v;
        }

        static TwoWayValveParametersModel TwoWayParameters() =>
            new TwoWayValveParametersModel { UpperVoltageName = "Inject", LowerVoltageName = "Load", MaxAttemptsCount = 4 };

        [Theory]
        [InlineData(4.625, "1")]
        [InlineData(4.69, "1")]       // inside the ±0.07 V window
        [InlineData(4.70, "Unknown")] // just outside it
        [InlineData(4.3125, "1.5")]   // half position
        [InlineData(0.05, "0")]       // at or below 0.07 V is Off
        [InlineData(0.25, "8")]
        public void EightPortPositionFromVoltage(double volts, string expected)
        {
            // Full positions have their own voltages, 4.625 for 1 and 0.25 for 8. 4.3125 lies
            // between them and reads as 1.5.
            Assert.Equal(expected, ValveControllerFactory.Create(new EightPortValveParametersModel()).GetCurrentPosition(volts));
        }

        [Fact]
        public void EightPortTargetsStepsAndConverters()
        {
            var valve = new Eight();
            // Position numbers are tenfold, so 15 means 1.5, whose target 4.3125 is the voltage
            // read back as "1.5" above.
            Assert.Equal(4.3125, valve.GetTargetVoltage(15));
            // The 2 V path gives 281200 / 2 = 140600 steps per volt.
            Assert.Equal(281200, valve.Steps(4.0, 1.0)); // wraps round past 5 V: (5 - 4) + 1
            Assert.Equal(75, EightPortValvePositionsConverter.ConvertToInt32(E8.SevenHalf));
            // Forward from Eight wraps to Off, and a half step back from One also lands on Off. A
            // full step forward from OneHalf keeps the half, giving TwoHalf.
            Assert.Equal(E8.Off, H8.GetNextHalfPositionForward(E8.Eight));
            Assert.Equal(E8.TwoHalf, H8.NextFullPositionForward(E8.OneHalf));
            Assert.Equal(E8.Off, H8.GetHalfPositionBack(E8.One));
        }

        [Fact]
        public void SetPositionWaitsRetriesThenErrors()
        {
            // One attempt and one wait cycle keep the sequence short: the valve errors by the
            // fourth call.
            var valve = new Eight(attempts: 1, cycles: 1);
            // 2.0 V is no position: move, wait a cycle, move again, then the attempts run out.
            Assert.False(valve.SetPosition(1, 2.0));
            Assert.False(valve.SetPosition(1, 2.0));
            Assert.StartsWith("Waiting on Cycle: 1", valve.ValveStatusMessage);
            Assert.False(valve.SetPosition(1, 2.0));
            Assert.False(valve.SetPosition(1, 2.0));
            Assert.True(valve.IsValveErrored);
            // A voltage on position 1 ends the loop with true and clears the error.
            Assert.True(valve.SetPosition(1, 4.625));
            Assert.False(valve.IsValveErrored);
        }

        [Fact]
        public void SixteenPortPositionsTargetsAndNeighbours()
        {
            var valve = ValveControllerFactory.Create(new SixteenPortValveParametersModel());
            Assert.Equal("1", valve.GetCurrentPosition(4.84));
            // Compared to 6 decimal places.
            Assert.Equal(SixteenPositionTargetVoltage.POSITION_SIXTEEN_VOLTAGE, valve.GetTargetVoltage(16), 6);
            Assert.Equal(S16.inlet, H16.GetNextPosition(S16.toluene));
            // Toluene and inlet are neighbours, and inlet is the next position after toluene.
            Assert.True(H16.GetArePositionsAdjacent(S16.toluene, S16.inlet));
        }

        [Theory]
        [InlineData(4.0, "Inject")]
        [InlineData(4.8, "Inject")]  // beyond the upper stall
        [InlineData(2.5, "Off")]
        [InlineData(0.2, "Load")]    // beyond the lower stall
        [InlineData(3.0, "Unknown")] // between the off and upper bands
        public void TwoWayBands(double volts, string expected)
        {
            // With these bands, 4.0 and 4.8 read Inject, 2.5 reads Off and 0.2 reads Load. 3.0
            // falls in the gap between 2.8 and 3.5 and reads Unknown, the same for both
            // controllers.
            Assert.Equal(expected, Bands(new TwoWayValveController(TwoWayParameters())).GetCurrentPosition(volts));
            Assert.Equal(expected, Bands(new TwoWaySixPortValveController(TwoWayParameters())).GetCurrentPosition(volts));
        }

        [Fact]
        public void TwoWaySixPortDrivesToABand()
        {
            var valve = Bands(new TwoWaySixPortValveController(TwoWayParameters()));
            Assert.Equal(2.5, valve.GetTargetVoltage((int)TwoWay.Off));
            // 2.6 lies in the off band from 2.2 to 2.8, so Off is already reached.
            Assert.True(valve.SetPosition((int)TwoWay.Off, 2.6)); // base loop on the shared bands
            Assert.False(valve.SetPosition(TwoWay.Upper, 2.5));   // wrong band: a move
            valve = Bands(new TwoWaySixPortValveController(TwoWayParameters()));
            valve.TargetUpper = 3.45;
            // 3.4 is below the 3.5 upper flow voltage, so only its closeness to the lowered target
            // makes this true.
            Assert.True(valve.SetPosition(TwoWay.Upper, 3.4));    // within 0.07 V of the target
        }
    }
}
