/*
 * Checks how SerialMsg and SerialMsgFormatter frame messages as ASCII text in parentheses. Frames
 * are formatted and parsed back, parse errors are set for bad frames, and text outside a frame
 * returns as raw bytes. A formatter keeps an unfinished frame for its next Deserialize call. The
 * tests also cover ACK/NACK replies and the mapping between channel numbers and C codes.
 */
using System.IO;
using System.Text;
using LorbeLio;
using Xunit;

namespace Tests
{
    public class LorbeLioSerialTests
    {
        private static object Read(SerialMsgFormatter formatter, string wire)
        {
            // Returns a SerialMsg for a frame or a byte[] for stray text, so callers cast as each
            // case needs.
            return formatter.Deserialize(new MemoryStream(Encoding.ASCII.GetBytes(wire)));
        }

        [Fact]
        public void MessageIsFormattedAndParsedBack()
        {
            SerialMsgFormatter formatter = new SerialMsgFormatter();
            SerialMsg msg = new SerialMsg();
            msg.Code = new KCode("LAMP");
            // Channel 4 maps to C105, as channel n gives C(101+n) in
            // ChannelNumbersMapToCodesAndBack.
            msg.SubCode = (KCode)new ChannelCode(4);
            msg.SourceAddress = 1;
            msg.DestAddress = 0x1234;
            msg.IsRequest = true;
            msg.HasChecksum = true;
            // Modifier 'w' comes back upper case, so parameter 0 reads back as -850W.
            msg.SetParm(0, (short)-850, (sbyte)'w');
            msg.SetParm(1, "Lamp (left)");
            msg.SetParm(2, true);
            msg.SetParm(3, 70000L);
            MemoryStream wire = new MemoryStream();
            formatter.Serialize(wire, msg);
            wire.Position = 0;

            SerialMsg got = (SerialMsg)formatter.Deserialize(wire);
            Assert.Equal(ErrSerialCodes.kErrNone, got.ParseError);
            // DestAddress 0x1234 is printed in decimal as 4660.
            Assert.Equal("LAMP C105 1 4660 True True", $"{got.Code} {got.SubCode} {got.SourceAddress} {got.DestAddress} {got.IsRequest} {got.HasChecksum}");
            Assert.Equal("-850W|Lamp (left)|1|70000", $"{got.GetValue(0)}{got.GetModifier(0)}|{got.GetString(1)}|{got.GetValue(2)}|{got.GetLongValue(3)}");
        }

        /// <summary>
        /// Cases traced: "*D1" passes and "*00" fails its checksum. "*D", with one hex digit,
        /// counts as no checksum, and a dot with nothing after it gives no subcommand and no
        /// parameters. The backspace deletes the X before it, leading junk is skipped, and \) and
        /// \" are unescaped inside quotes. A bare ) ends the frame even inside quotes, leaving "a"
        /// as the only parameter, and \r also ends the frame.
        /// </summary>
        [Theory]
        [InlineData("(PWR_ 1*D1)", "kErrNone PWR_ 1 ")]
        [InlineData("(PWR_ 1*00)", "kErrBadCheckSum PWR_ 1 ")]
        [InlineData("(PWR_ 1*D)", "kErrParseNoCheckSum PWR_ 1 ")]
        [InlineData("()", "kErrParseNoCommand  0 ")]
        [InlineData("(PWR_. 1)", "kErrParseNoSubCommand PWR_ 0 ")]
        [InlineData("junk(PWX\bR_ \"a\\)\\\"b\" 2)", "kErrNone PWR_ 2 a)\"b")]
        [InlineData("(PWR_ \"a)b\" 2)", "kErrNone PWR_ 1 a")]
        [InlineData("(PWR_ \"abc\r\"", "kErrNone PWR_ 1 abc")]
        public void FramesParseByTheirRules(string wire, string expected)
        {
            SerialMsg msg = (SerialMsg)Read(new SerialMsgFormatter(), wire);
            Assert.Equal(expected, $"{msg.ParseError} {msg.Code} {msg.NumberParms} {(msg.NumberParms > 0 ? msg.GetString(0) : "")}");
        }

        [Theory]
        [InlineData("(#0001000293 CODE.SUBC -12V 70000 -8000000 $0A $BEEF , X \"\\\\\" 5)")]
        [InlineData("(ACK_)")]
        public void FramesFormatAsTheyParse(string wire)
        {
            // ParseMessage then EncodedMessage gives back the same text for these forms, including
            // $ hex values, a comma, a bare word and a quoted backslash.
            SerialMsg msg = new SerialMsg();
            msg.ParseMessage(Encoding.ASCII.GetBytes(wire), 0);
            Assert.Equal(wire, msg.EncodedMessage);
        }

        [Fact]
        public void UnterminatedFrameWaitsForItsEnd()
        {
            SerialMsgFormatter formatter = new SerialMsgFormatter();
            // The text before "(" comes back as bytes; the unfinished frame stays in this
            // formatter and is completed by the next call's " 2)".
            Assert.Equal(Encoding.ASCII.GetBytes("ab"), Read(formatter, "ab(PWR_ 1"));
            SerialMsg msg = (SerialMsg)Read(formatter, " 2)");
            Assert.Equal(2, msg.GetValue(1));
        }

        [Fact]
        public void OverlongFrameIsPassedOnAsStrayBytes()
        {
            SerialMsgFormatter formatter = new SerialMsgFormatter();
            // A "(" followed by 1023 characters with no end comes back whole as stray bytes. The
            // same formatter then parses the next frame normally.
            string overlong = "(" + new string('x', 1023);
            Assert.Equal(Encoding.ASCII.GetBytes(overlong), Read(formatter, overlong));
            Assert.Equal(2, ((SerialMsg)Read(formatter, "(PWR_ 1 2)")).GetValue(1));
        }

        [Theory]
        [InlineData(true, false, "(ACK_)")]
        [InlineData(false, true, "(NACK)")]
        [InlineData(true, true, "(NACK)")]
        [InlineData(false, false, "")]
        public void AckAndNakComeBackAsSerialResponse(bool ack, bool nak, string expected)
        {
            SerialMsgFormatter formatter = new SerialMsgFormatter();
            MemoryStream wire = new MemoryStream();
            // NACK wins when both flags are set; with neither flag nothing is written. Any written
            // reply parses back to the matching SerialResponse code.
            formatter.SerializeAck(wire, new SerialMsg { Acknowledge = ack, Nak = nak });
            Assert.Equal(expected, Encoding.ASCII.GetString(wire.ToArray()));
            if (expected != "")
            {
                wire.Position = 0;
                Assert.Equal((nak ? SerialResponse.Nak : SerialResponse.Ack).Code, ((SerialMsg)formatter.Deserialize(wire)).Code);
            }
        }

        [Fact]
        public void FullAcknowledgeReplyKeepsItsOwnCopyOfTheParameters()
        {
            SerialMsg msg = new SerialMsg { SourceAddress = 1, DestAddress = 2 };
            msg.SetParm(0, "text");
            msg.SetParm(1, (short)7);
            SerialMsg reply = msg.NewFullAcknowledgeReply();
            // The reply is still read after the source message is disposed. Its addresses are
            // swapped, 2 then 1, and it is marked as a reply.
            msg.Dispose();
            Assert.Equal("2 1 True text 7", $"{reply.SourceAddress} {reply.DestAddress} {reply.IsReply} {reply.GetString(0)} {reply.GetValue(1)}");
        }

        [Theory]
        [InlineData(0, "C101", 0)]
        [InlineData(63, "C164", 63)]
        [InlineData(64, "", -1)]
        [InlineData(-1, "", -1)]
        public void ChannelNumbersMapToCodesAndBack(int channel, string code, int back)
        {
            // Channels 0 to 63 map to C101 to C164. 64 and -1 give an empty code, which maps back
            // to channel -1.
            KCode kcode = (KCode)new ChannelCode(channel);
            Assert.Equal(code, kcode.ToString());
            Assert.Equal(back, new ChannelCode(kcode).ChannelNumber);
        }

        [Theory]
        [InlineData(" c150 ", 49)]
        [InlineData("C165", -1)]
        [InlineData("C100", -1)]
        [InlineData("CX01", -1)]
        [InlineData("K101", -1)]
        public void CodesMapToChannels(string code, int channel)
        {
            // Codes are trimmed and read without regard to case, so " c150 " gives 150-101 = 49.
            // C165, C100, CX01 and K101 each give -1.
            Assert.Equal(channel, new ChannelCode(new KCode(code)).ChannelNumber);
        }
    }
}
