using System;
using System.Collections.Generic;
using System.Threading;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCoreExample
{
    /// <summary>
    /// Connects to a projector's KLV port and reads its serial number, e.g. against the stand-in:
    ///   mono stubs/ProjectorStandIn/bin/Debug/net48/ProjectorStandIn.exe 5100 5101 SerialNumber=SN-1
    ///   mono examples/BrimstoneCore/bin/Debug/net48/BrimstoneCoreExample.exe 127.0.0.1 5100
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : 5100;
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
