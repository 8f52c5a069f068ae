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
        /// SoftwareGalleryServer.exe [port] [site directory]; each may instead come from
        /// SOFTWARE_GALLERY_PORT and SOFTWARE_GALLERY_SITE.
        /// </summary>
        private static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SOFTWARE_GALLERY_PORT");
            string site = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SOFTWARE_GALLERY_SITE");
            if (!int.TryParse(port, out int portNumber) || string.IsNullOrEmpty(site) || !Directory.Exists(site))
            {
                Console.Error.WriteLine("Usage: SoftwareGalleryServer.exe <port> <site directory>");
                return 1;
            }

            using (var server = new DownloadSite(portNumber, site) { RequestLog = Console.Out })
            {
                server.Start();
                Console.WriteLine($"Software gallery download site on http://127.0.0.1:{portNumber}/ serving {Path.GetFullPath(site)}");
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
