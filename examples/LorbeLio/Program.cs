using System;
using System.IO;
using LorbeLio;

// Formats a message for channel 5 with a number, a text and a flag, reads it back from a stream,
// and answers it with an acknowledge.
class Program
{
    static void Main()
    {
        SerialMsgFormatter formatter = new SerialMsgFormatter();
        SerialMsg msg = new SerialMsg();
        msg.Code = new KCode("LAMP");
        msg.SubCode = (KCode)new ChannelCode(4);
        msg.SetParm(0, (short)850, (sbyte)'W');
        msg.SetParm(1, "Lamp \"A\" (left)");
        msg.SetParm(2, true);
        msg.HasChecksum = true;
        msg.Acknowledge = true;

        MemoryStream wire = new MemoryStream();
        formatter.Serialize(wire, msg);
        Console.WriteLine("sent:     " + msg.EncodedMessage);

        wire.Position = 0;
        SerialMsg got = (SerialMsg)formatter.Deserialize(wire);
        Console.WriteLine("received: {0} channel {1}: {2}{3}, {4}, {5} (error {6})", got.Code,
            new ChannelCode(got.SubCode).TazChannelNumber, got.GetValue(0), got.GetModifier(0),
            got.GetString(1), got.GetValue(2) != 0, got.ParseError);

        MemoryStream reply = new MemoryStream();
        formatter.SerializeAck(reply, got);
        reply.Position = 0;
        Console.WriteLine("reply:    " + ((SerialMsg)formatter.Deserialize(reply)).EncodedMessage);
    }
}
