// Stands in for the vendor's warranty web API: starts the server on 127.0.0.1 and runs until
// Enter is pressed or the process is ended.
using System;
using System.IO;
using System.Threading;

namespace WarrantyApiServer
{
    internal static class Program
    {
        /// <summary>
        /// WarrantyApiServer.exe [port] [assets.json] [token lifetime in seconds]; each may instead
        /// come from WARRANTY_API_PORT, WARRANTY_API_ASSETS and WARRANTY_API_TOKEN_LIFETIME.
        /// </summary>
        private static int Main(string[] args)
        {
            var port = Argument(args, 0, "WARRANTY_API_PORT");
            var assets = Argument(args, 1, "WARRANTY_API_ASSETS");
            var lifetime = Argument(args, 2, "WARRANTY_API_TOKEN_LIFETIME") ?? "3600";
            if (!int.TryParse(port, out var portNumber) || string.IsNullOrEmpty(assets) || !File.Exists(assets) ||
                !int.TryParse(lifetime, out var seconds))
            {
                Console.Error.WriteLine("Usage: WarrantyApiServer.exe <port> <assets.json> [token lifetime seconds]");
                return 1;
            }

            using (var server = new AssetEntitlementServer(portNumber, Path.GetFullPath(assets), TimeSpan.FromSeconds(seconds)) { RequestLog = Console.Out })
            {
                server.Start();
                Console.WriteLine($"Warranty API stand-in on http://127.0.0.1:{portNumber} serving {assets}");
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
