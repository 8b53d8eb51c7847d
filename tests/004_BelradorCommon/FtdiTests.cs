/*
 * Checks that constructing a single Unicard board searches the static FTDI.Attached list for a
 * chip whose first answer byte equals the board number, and takes the port number from that chip's
 * COM name and the chip's description. A chip answering another number, or no chip at all, leaves
 * the port 0 and the description null.
 */
using System.Linq;
using Belrador.Common.Instruments.Unicard;
using Belrador.Common.Models.Communications.FTDI;
using FTD2XX_NET;
using Xunit;

namespace Belrador.Tests.Common
{
    public class FtdiTests
    {
        class Board : SingleUnicardModel
        {
            public Board(byte boardNumber) : base("4700", boardNumber, Ports.FTDIDevice_1, false) { }
        }

        [Theory]
        [InlineData(true, 10, 7)]
        [InlineData(true, 11, 0)]    // the chip's board answers another number
        [InlineData(false, 10, 0)]   // no chip attached
        public void FindDeviceSingleBoard_gives_the_com_port_of_the_board(bool attach, byte answer, byte comport)
        {
            // Attached is static, so it is emptied before the board is built and again right
            // after, keeping fake chips out of other tests.
            FTDI.Attached.Clear();
            if (attach)
                FTDI.Attached.Add(new FTDI.Chip
                {
                    Node = new FTDI.FT_DEVICE_INFO_NODE { Type = FTDI.FT_DEVICE.FT_DEVICE_4232H, Description = "E4700 A", LocId = 0x21, SerialNumber = "BL4700A" },
                    ComPort = "COM7",
                    Answer = new byte[32].Select((b, i) => i == 0 ? answer : (byte)0).ToArray()
                });
            var board = new Board(10);
            FTDI.Attached.Clear();
            Assert.Equal(comport, board.Comport);
            Assert.Equal(comport == 0 ? null : "E4700 A", board.DeviceDescription);
            Assert.False(board.IsCommunicating);
        }
    }
}
