/*
 * Checks KLV framing in both directions. Each frame is built by the WithString helper, turned into
 * bytes, and then checked byte by byte or parsed back with FromBytes. In every frame the length
 * field starts at offset 18. The BER length decoder returns how many bytes the field took and
 * gives the length through an out argument. The label search returns where a label starts, or -1.
 * Malformed frames throw ArgumentException, while an empty buffer gives null. The CRC16 variant
 * rejects a frame in which any byte has changed.
 */
using System;
using System.IO;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// KLV framing: BER length forms, the label search readers resync on, malformed data and CRC16.
    /// </summary>
    public class KlvMessageTests
    {
        /// <summary>
        /// Builds a Set frame with sequence number 7 and property 1 holding `length` zero bytes, so
        /// the frame's size grows with `length`.
        /// </summary>
        private static KlvMessage WithString(int length)
        {
            KlvMessage message = KlvMessage.CreateSetMessage(ProjectorEncoder.ObjectKey);
            message.SequenceNumber = 7;
            message.SetProperty(1, new byte[length]);
            return message;
        }

        [Theory]
        [InlineData(10, 1, 0x12)]        // short form: 3 (sequence, error) + 4 key + 1 length + 10
        [InlineData(200, 2, 0x81)]       // 0x81 and one length byte
        [InlineData(0x1234, 3, 0x82)]    // 0x82 and two length bytes
        [InlineData(0x20000, 4, 0x83)]   // 0x83 and three length bytes
        public void LengthIsWrittenInTheShortestBerFormAndReadBack(int size, int lengthBytes, int firstByte)
        {
            byte[] frame = WithString(size).ToBytes();

            int length;
            // The return value is how many bytes the length field used, including the 0x8n marker
            // byte. For size 200 that is 0x81 plus one byte, so 2.
            Assert.Equal(lengthBytes, KlvMessage.DecodeLengthFromBer(frame, 18, out length));
            Assert.Equal(firstByte, frame[18]);
            // The decoded length covers everything after the length field. For size 10 that is 18
            // bytes, which is 0x12.
            Assert.Equal(frame.Length - 18 - lengthBytes, length);
            KlvMessage back = KlvMessage.FromBytes(frame);
            Assert.Equal(size, back.GetProperty(1).Length);
            Assert.Equal(7, back.SequenceNumber);
            Assert.Equal(KlvMessageCommandId.Set, back.Command);
        }

        [Fact]
        public void LengthFieldLongerThanFourBytesIsReportedAsBroken()
        {
            int length;
            // 0x84 announces four further length bytes, so the field takes 5 bytes. The length
            // comes back as -1, which marks the frame as broken rather than giving a value.
            Assert.Equal(5, KlvMessage.DecodeLengthFromBer(new byte[] { 0x84, 0, 0, 0, 1 }, 0, out length));
            Assert.Equal(-1, length);
        }

        [Fact]
        public void LabelIsFoundAfterNoiseAndWhenCutOffByTheEnd()
        {
            byte[] frame = WithString(4).ToBytes();
            byte[] stream = new byte[5 + frame.Length];
            frame.CopyTo(stream, 5);

            // Five zero bytes of noise sit before the frame. A search that starts inside the noise
            // still lands on the label at offset 5.
            Assert.Equal(5, KlvMessage.FindUL(stream, 2, stream.Length - 2));
            // The window ends 13 bytes into the label, and the start of the partial label is still
            // reported.
            Assert.Equal(5, KlvMessage.FindUL(stream, 0, 5 + 13));   // 13 label bytes so far
            // A buffer of zeros holds no label.
            Assert.Equal(-1, KlvMessage.FindUL(new byte[18]));
        }

        [Theory]
        [InlineData("no label")]
        [InlineData("value cut short")]
        [InlineData("attribute overruns")]
        public void MalformedDataThrowsArgumentException(string fault)
        {
            byte[] frame = WithString(4).ToBytes();
            switch (fault)
            {
                // Flipping every bit of the first label byte means no label is found.
                case "no label": frame[0] ^= 0xFF; break;
                case "value cut short": Array.Resize(ref frame, frame.Length - 1); break;
                // Offset 26 lies just past the one length byte, the 3 sequence and error bytes and
                // the 4 key bytes, so it falls inside the attribute. Writing 0x7F there makes the
                // attribute claim more bytes than the 4-byte frame body holds.
                case "attribute overruns": frame[18 + 1 + 3 + 4] = 0x7F; break;
            }
            Assert.Throws<ArgumentException>(() => KlvMessage.FromBytes(frame));
            // Empty input gives null instead of throwing.
            Assert.Null(KlvMessage.FromBytes(new byte[0]));
        }

        [Fact]
        public void Crc16FrameReadsBackAndAnyChangedByteIsRejected()
        {
            byte[] frame = WithString(20).ToBytesWithCRC16();
            Assert.Equal(20, KlvMessage.FromBytesWithCRC16(frame).GetProperty(1).Length);

            // Offset 30 lies inside the 20-byte property, so flipping a single bit there makes the
            // CRC16 check fail.
            frame[30] ^= 0x01;
            Assert.Throws<InvalidDataException>(() => KlvMessage.FromBytesWithCRC16(frame));
        }
    }
}
