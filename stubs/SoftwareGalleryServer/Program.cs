// Stands in for the software gallery's download site and the driver library catalog site: starts
// it on 127.0.0.1 and runs until Enter is pressed or the process is ended.
using System;
using System.IO;
using System.Threading;

namespace SoftwareGalleryServer
{
    internal static class Program
    {
        /// <summary>
        /// SoftwareGalleryServer.exe port site-directory
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int portNumber) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: SoftwareGalleryServer.exe <port> <site directory>");
                return 1;
            }

            using (var server = new DownloadSite(portNumber, args[1]) { RequestLog = Console.Out })
            {
                server.Start();
                Console.WriteLine($"Serving {Path.GetFullPath(args[1])} on http://127.0.0.1:{portNumber}/");
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }

                Console.ReadLine();
            }

            return 0;
        }
    }
}
