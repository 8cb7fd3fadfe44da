// Stand-in for a projector: runs ProjectorDevice on 127.0.0.1 until Enter is pressed, or, when
// standard input is at its end (started in the background), until the process is stopped.
using System;
using System.IO;
using System.Text;
using System.Threading;

using BrimstoneCore.Encoders;

namespace ProjectorStandIn
{
    public static class Program
    {
        /// <summary>
        /// ProjectorStandIn klvPort niosPort [--log file] [--serial device] [Attribute=text ...]
        /// where each Attribute is a ProjectorEncoder.AttributeName held as text, such as
        /// SerialNumber=SN-1. Port 0 picks a free port.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ProjectorStandIn klvPort niosPort [--log file] [--serial device] [Attribute=text ...]");
                return 1;
            }
            using (ProjectorDevice device = new ProjectorDevice())
            {
                string serial = null;
                for (int i = 2; i < args.Length; i++)
                {
                    if (args[i] == "--log")
                    {
                        device.LogFile = File.ReadAllBytes(args[++i]);
                    }
                    else if (args[i] == "--serial")
                    {
                        serial = args[++i];
                    }
                    else
                    {
                        string[] pair = args[i].Split(new[] { '=' }, 2);
                        ProjectorEncoder.AttributeName name = (ProjectorEncoder.AttributeName)Enum.Parse(typeof(ProjectorEncoder.AttributeName), pair[0]);
                        device.SetValue(ProjectorEncoder.ObjectKey, (int)name, Encoding.Unicode.GetBytes(pair[1]));
                    }
                }
                Console.WriteLine("KLV on 127.0.0.1:" + device.StartKlv(int.Parse(args[0])));
                Console.WriteLine("NIOS on 127.0.0.1:" + device.StartNios(int.Parse(args[1])));
                if (serial != null)
                {
                    device.ServeNios(new FileStream(serial, FileMode.Open, FileAccess.ReadWrite));
                    Console.WriteLine("NIOS on " + serial);
                }
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
