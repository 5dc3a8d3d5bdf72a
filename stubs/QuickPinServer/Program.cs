// Stand-in for the maker's web services (user ids, session ids, configurations with their macro
// files, cable descriptors) and its web configurator page, for the add-in's clients in QPin.
// Usage: QuickPinServer.exe PORT DATAFOLDER
// It listens on http://127.0.0.1:PORT/ until it is stopped and keeps what it hands out in DATAFOLDER.
using System;
using System.Threading;

namespace QuickPinServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: QuickPinServer.exe PORT DATAFOLDER");
                Environment.Exit(2);
            }

            var server = new Server(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("QuickPinServer listening on http://127.0.0.1:{0}/ with data in {1}", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
