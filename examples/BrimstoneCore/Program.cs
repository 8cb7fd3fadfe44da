using System;
using System.Collections.Generic;
using System.Threading;
using BrimstoneCore;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace BrimstoneCoreExample
{
    /// <summary>
    /// Builds a projector request, sends it through KLV bytes (with and without CRC16), reads it
    /// back with the decoder, and prints an alarm text and a model mapping. Given an address and
    /// port, it then connects to that projector's KLV port and reads its serial number, e.g.
    /// against the stand-in:
    ///   mono stubs/ProjectorStandIn/bin/Debug/net48/ProjectorStandIn.exe 5100 5101 SerialNumber=SN-1
    ///   mono examples/BrimstoneCore/bin/Debug/net48/BrimstoneCoreExample.exe 127.0.0.1 5100
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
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

            return args.Length < 2 ? 0 : ReadSerialNumber(args[0], int.Parse(args[1]));
        }

        private static int ReadSerialNumber(string address, int port)
        {
            using (ManualResetEvent connected = new ManualResetEvent(false))
            using (KlvCommunication link = new KlvCommunication(address, port))
            {
                link.ConnectionStateChanged += (com, up) => { if (up) connected.Set(); };
                link.Init();
                if (!connected.WaitOne(5000))
                {
                    Console.WriteLine("No projector at " + address + ":" + port);
                    return 1;
                }

                ProjectorEncoder request = new ProjectorEncoder();
                request.RequestSerialNumber();
                using (SynchCall call = new SynchCall(request, link))
                {
                    IList<KlvMessage> replies = call.GetResponse(5);
                    if (replies == null)
                    {
                        Console.WriteLine("No answer from " + address + ":" + port);
                        return 1;
                    }
                    Console.WriteLine("Serial number: " + new ProjectorDecoder(replies[0]).SerialNumber);
                }
            }
            return 0;
        }
    }
}
