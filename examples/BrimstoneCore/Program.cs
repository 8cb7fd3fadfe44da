using System;
using BrimstoneCore;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace BrimstoneCoreExample
{
    /// <summary>
    /// Builds a projector request, sends it through KLV bytes (with and without CRC16), reads it
    /// back with the decoder, and prints an alarm text and a model mapping.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ProjectorEncoder request = new ProjectorEncoder();
            request.SetScreenSaverTimeOut(30);
            request.SetBeeperEnable(true);

            byte[] frame = request.ToBytesWithCRC16();
            Console.WriteLine("Frame: " + BitConverter.ToString(frame));

            KlvMessage received = KlvMessage.FromBytesWithCRC16(frame);
            Console.WriteLine("Header: " + received.ToHeaderString());

            ProjectorDecoder decoder = new ProjectorDecoder(received);
            Console.WriteLine("Screen saver time-out: " + decoder.ScreenSaverTimeOut + ", beeper: " + decoder.BeeperEnabled);

            Console.WriteLine("Alarm text: " + MessageTable.AlarmToString(MessageTable.ErrorCode.LampLocCrcFail));

            ModelType model = new ModelType(4);
            Console.WriteLine("Model 4: " + model + ", " + model.Family + ", ballast " + model.Ballast);
        }
    }
}
