/*
 * Checks how IMSModel frames commands as bytes and parses reply text into its properties, with
 * unusable replies kept in BadMessages. Also checks the valve position conversions between text,
 * the common enum and the eight- and sixteen-port enums, and the option lists built from them.
 */
using System;
using System.Linq;
using Belrador.IMS.Enums;
using Belrador.IMS.Models;
using Belrador.IMS.Models.DropDownOptions.OptionCollections;
using Xunit;

namespace Belrador.Tests.IMS
{
    public class IMSModelTests
    {
        // Text, LRC checksum and CR; the status command is its text and CR alone; stop is the lone ENQ byte.
        [Theory]
        [InlineData(IMSCommands.WhoAreYou, "AL", "57-68-6F-41-72-65-59-6F-75-20-41-4C-D0-0D")]
        [InlineData(IMSCommands.S, "ignored", "53-0D")]
        [InlineData(IMSCommands.StopMovement, "1", "05")]
        public void ConvertToBuffer_FramesCommand(IMSCommands command, string value, string hex)
        {
            // BitConverter.ToString writes each byte as two upper-case hex digits joined by '-',
            // which is the form of the expected strings.
            Assert.Equal(hex, BitConverter.ToString(new IMSModel().ConvertToBuffer(command, value, true)));
        }

        [Fact]
        public void Process_AssignsRepliesAndKeepsMalformedOnes()
        {
            var model = new IMSModel();
            // P reads back as 1200, so the '?' and '>' in front of the first two replies and the
            // space after "P:" are not kept in the stored values.
            model.Process("?P: 1200\r\n>MV:1\nST:0\nI1:1\nS3:1\nHC:-5\nI6:1\nEXM1\n\x06");

            Assert.Equal("1200", model.P);
            Assert.True(model.IsMoving);
            Assert.False(model.IsStalled);
            Assert.True(model.I1);
            Assert.Equal("1", model.S3);
            // HC:-5 is refused, so HC stays null and the reply joins I6:1 in BadMessages. The list
            // holds exactly those two, so EXM1 and the closing \x06 character are not in it.
            Assert.Null(model.HC);
            Assert.Equal(new[] { "HC:-5", "I6:1" }, model.BadMessages);
        }

        // Only the E7410 ends a value at ';'.
        [Theory]
        [InlineData(InstrumentType.E7410, "50", 0)]
        [InlineData(InstrumentType.E7420, null, 1)]
        public void Process_SemicolonEndsValueOnlyForE7410(InstrumentType type, string rc, int bad)
        {
            // For the E7410 the ';' ends the value, so RC becomes 50 and the rest of the line is
            // dropped. For the E7420 the whole line RC:50;x is rejected, RC stays null and one bad
            // message is kept.
            var model = new IMSModel_New(type);
            model.Process("RC:50;x\n");
            Assert.Equal(rc, model.RC);
            Assert.Equal(bad, model.BadMessages.Count);
        }
    }

    public class ValvePositionTests
    {
        [Theory]
        [InlineData("1.5", CommonValvePosition.OneDotFive, EightPortValvePositions.OneDotFive, SixteenPortValvePositions.Unknown, true)]
        [InlineData("15", CommonValvePosition.Fifteen, EightPortValvePositions.Unknown, SixteenPortValvePositions.Fifteen, false)]
        [InlineData("25", CommonValvePosition.TwoDotFive, EightPortValvePositions.TwoDotFive, SixteenPortValvePositions.Unknown, true)]
        [InlineData(" 08", CommonValvePosition.Eight, EightPortValvePositions.Eight, SixteenPortValvePositions.Eight, false)]
        [InlineData("0", CommonValvePosition.Zero, EightPortValvePositions.Zero, SixteenPortValvePositions.Unknown, true)]
        [InlineData("17", CommonValvePosition.Unknown, EightPortValvePositions.Unknown, SixteenPortValvePositions.Unknown, true)]
        public void Convert_TextToPortsAndBack(string text, CommonValvePosition common, EightPortValvePositions eight,
                                               SixteenPortValvePositions sixteen, bool isOff)
        {
            // Worked cases: "25" reads as 2.5 but "15" as fifteen, " 08" (with its space and
            // leading zero) as eight, and "17" as Unknown. Fifteen has no eight-port position and
            // 1.5 has no sixteen-port one, so each maps to Unknown there.
            var position = text.ConvertToCommonValvePosition();
            Assert.Equal(common, position);
            Assert.Equal(eight, position.ConvertToEightPortPosition());
            Assert.Equal(sixteen, position.ConvertToSixteenPortPosition());
            // The eight- and sixteen-port enums convert back to the same common position, except
            // Unknown, which comes back as CommonValvePosition.Unknown.
            Assert.Equal(eight == EightPortValvePositions.Unknown ? CommonValvePosition.Unknown : common, eight.ConvertToCommonValvePosition());
            Assert.Equal(sixteen == SixteenPortValvePositions.Unknown ? CommonValvePosition.Unknown : common, sixteen.ConvertToCommonValvePosition());
            // In these cases zero, 1.5, 2.5 and Unknown are off positions; 8 and 15 are not.
            Assert.Equal(isOff, position.IsOffPosition());
        }

        [Fact]
        public void OptionLists_HoldLabelledPositions()
        {
            var eight = EightPortValveOptionCollection.EightPortValveOptions;
            var sixteen = SixteenPortValveOptionCollection.SixteenPortValveOptions;

            Assert.Equal("--Select--,0,1,1.5,2,2.5,3,3.5,4,4.5,5,5.5,6,6.5,7,7.5,8", string.Join(",", eight.Select(o => o.DisplayName)));
            // The eight-port list starts with a --Select-- placeholder whose value is Unknown,
            // then runs 0 to 8 in steps of 0.5. The sixteen-port list has no placeholder and runs
            // 1 to 16.
            Assert.Equal(CommonValvePosition.Unknown, eight[0].Value);
            Assert.Equal(string.Join(",", Enumerable.Range(1, 16)), string.Join(",", sixteen.Select(o => o.DisplayName)));
            // Every label reads back as its own position.
            Assert.All(eight.Skip(1).Concat(sixteen), o => Assert.Equal(o.Value, o.DisplayName.ConvertToCommonValvePosition()));
        }
    }
}
