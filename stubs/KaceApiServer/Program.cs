// Stands in for the KACE appliance's web API: starts the server on 127.0.0.1 and runs until Enter
// is pressed or the process is ended.
using System;
using System.IO;
using System.Threading;

namespace KaceApiServer
{
    internal static class Program
    {
        /// <summary>
        /// KaceApiServer.exe [port] [machines.json]; each may instead come from KACE_API_PORT and
        /// KACE_API_DATA.
        /// </summary>
        private static int Main(string[] args)
        {
            var port = Argument(args, 0, "KACE_API_PORT");
            var data = Argument(args, 1, "KACE_API_DATA");
            if (!int.TryParse(port, out var portNumber) || string.IsNullOrEmpty(data) || !File.Exists(data))
            {
                Console.Error.WriteLine("Usage: KaceApiServer.exe <port> <machines.json>");
                return 1;
            }

            using (var server = new InventoryServer(portNumber, Path.GetFullPath(data)) { RequestLog = Console.Out })
            {
                server.Start();
                Console.WriteLine($"KACE API stand-in on http://127.0.0.1:{portNumber} serving {data}");
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }

                Console.ReadLine();
            }

            return 0;
        }

        private static string Argument(string[] args, int index, string variable)
        {
            return args.Length > index ? args[index] : Environment.GetEnvironmentVariable(variable);
        }
    }
}
