// Stand-in for a projector: runs ProjectorDevice on 127.0.0.1 until Enter is pressed.
using System;
using System.IO;

namespace ProjectorStandIn
{
    public static class Program
    {
        /// <summary>
        /// ProjectorStandIn klvPort niosPort [logFile] [serialDevice]
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ProjectorStandIn klvPort niosPort [logFile] [serialDevice]");
                return 1;
            }
            using (ProjectorDevice device = new ProjectorDevice())
            {
                if (args.Length > 2)
                {
                    device.LogFile = File.ReadAllBytes(args[2]);
                }
                Console.WriteLine("KLV on 127.0.0.1:" + device.StartKlv(int.Parse(args[0])));
                Console.WriteLine("NIOS on 127.0.0.1:" + device.StartNios(int.Parse(args[1])));
                if (args.Length > 3)
                {
                    device.ServeNios(new FileStream(args[3], FileMode.Open, FileAccess.ReadWrite));
                    Console.WriteLine("NIOS on " + args[3]);
                }
                Console.ReadLine();
            }
            return 0;
        }
    }
}
