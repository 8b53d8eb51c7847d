/*
 * Drives RX63NDataModel and RX63NModel through a Prism event aggregator and the factory's
 * write-success and receive actions, with no working port. Commands are checked byte by byte in
 * the 20-byte output frame. Replies built by Reply are fed back to check the parsed values, the
 * response text, the communication state and the events published.
 */
using System;
using System.Threading;
using Belrador.Common.Infrastructure.Events;
using Belrador.Common.Models.RX63N;
using Prism.Events;
using Xunit;

namespace Belrador.Tests.Common
{
    public class RX63NTests
    {
        private static byte[] Reply(byte board, byte response)
        {
            // A 20-byte reply: bytes 9 and 10 hold 0x012C = 300, read back as the pressure. Byte
            // 16 is firmware version 7, and byte 19 must be 13 to end the frame.
            var reply = new byte[20];
            reply[0] = 2; reply[1] = board; reply[3] = response;
            reply[9] = 0x01; reply[10] = 0x2C; reply[16] = 7; reply[19] = 13;
            return reply;
        }

        // A move goes out once: the write-success report resets it to NoAction, 0 steps; the valve stays.
        [Fact]
        public void CommandFrame_MoveAndValve_ThenCleanedUpAfterWrite()
        {
            var ea = new EventAggregator();
            var data = new RX63NDataModel(ea, 2, 5);
            data.MoveMotorClockwise(70000);
            data.OpenValve();
            // Byte 1 is the model's 5 and byte 2 is 2 for clockwise. Byte 4 is 1 for the open
            // valve, bytes 6 to 8 carry 70000 = 0x011170, and the frame ends with 0D.
            Assert.Equal("02-05-02-00-01-00-01-11-70-00-00-00-00-00-00-00-00-00-00-0D", BitConverter.ToString(data.Output));

            SerialCommunicationParametersFactory.Create(new RX63NParameters { BoardNumber = 2 }, data.Output)
                .RaiseSerialWriteSuccessAction(ea, "2");
            // Byte 2 is back to 1 and the step bytes are zero, while byte 4 still holds the open
            // valve.
            Assert.Equal("02-05-01-00-01-00-00-00-00", BitConverter.ToString(data.Output, 0, 9));

            data.MoveMotorCounterClockwise(1);
            // Counter-clockwise sets byte 2 to 3, and a kill sets it to 4.
            Assert.Equal(3, data.Output[2]);
            data.KillMotor();
            Assert.Equal(4, data.Output[2]);
        }

        [Fact]
        public void ReplyFrame_ParsedAndPublished_UnknownResponseReadsError()
        {
            var ea = new EventAggregator();
            var data = new RX63NDataModel(ea, 2, 5);
            int pressure = -1;
            // The handler runs on the publishing thread, so pressure is already set when the next
            // assert runs.
            ea.GetEvent<RX63NDataProcessedEvent>().Subscribe(e => pressure = e.Value, ThreadOption.PublisherThread);
            var receive = SerialCommunicationParametersFactory.Create(new RX63NParameters { BoardNumber = 2 }, data.Output).RaiseDataReceivedAction;

            receive(ea, Reply(5, (byte)RX63NResponse.MotorBusyCmdIgnored), "2");
            Assert.Equal(300, pressure);
            Assert.True(data.IsCommunicating);
            Assert.True(data.IsMotorBusy);
            Assert.Equal("Motor is busy", data.ResponseMessage);
            Assert.Equal(7, data.FirmwareVersion);

            // An unknown response byte reads as Error and clears the busy flag.
            receive(ea, Reply(5, 0xEE), "2");
            Assert.Equal("Error", data.ResponseMessage);
            Assert.False(data.IsMotorBusy);
        }

        // A reply for another board, or without its terminator, marks the board not communicating.
        [Theory]
        [InlineData(6, 13)]
        [InlineData(5, 12)]
        public void BadReply_MarksNotCommunicating(byte board, byte term)
        {
            var ea = new EventAggregator();
            var data = new RX63NDataModel(ea, 2, 5);
            bool? published = null;
            ea.GetEvent<IsCommunicatingChangedEvent>().Subscribe(e => published = e.Value);
            var receive = SerialCommunicationParametersFactory.Create(new RX63NParameters { BoardNumber = 2 }, data.Output).RaiseDataReceivedAction;

            // A good reply first makes the board communicating, so the bad reply below has a
            // change to report.
            receive(ea, Reply(5, 1), "2");
            var reply = Reply(board, 1);
            // Only the terminator is replaced, so in the second row a 12 here is the only fault.
            reply[19] = term;
            receive(ea, reply, "2");
            Assert.False(data.IsCommunicating);
            Assert.Equal(false, published);
            Assert.StartsWith("Device not responding", data.DiagnosticMessage);
        }

        // The port cannot open here: the link's loop hands on an empty reply, so the board drops out.
        [Fact]
        public void Model_LinkWithoutReply_MarksBoardNotCommunicating()
        {
            var ea = new EventAggregator();
            // Comport 250 will not open, and the 20 ms interval keeps the loop quick.
            var model = new RX63NModel(new RX63NParameters { BoardNumber = 5, Comport = 250, CommunicationIntervalMS = 20, EventAggregator = ea });
            var lost = new ManualResetEventSlim();
            ea.GetEvent<IsCommunicatingChangedEvent>().Subscribe(e => { if (!e.Value) lost.Set(); });
            // Publishing a good reply marks the model communicating before its loop starts, so the
            // later loss is a visible change.
            ea.GetEvent<RX63NDataReceivedEvent>().Publish(new RX63NDataReceivedEventArgs(Reply(5, 1), null, "5"));
            Assert.True(model.IsCommunicating);

            model.StartCommunication();
            // Waits up to 5 s for the published false.
            Assert.True(lost.Wait(5000));
            model.StopCommunication();
            Assert.True(model.IsCommunicationStopped);
            Assert.False(model.IsCommunicating);
        }
    }
}
