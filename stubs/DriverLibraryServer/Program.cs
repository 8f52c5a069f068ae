// Runs the driver library web server stand-in: DriverLibraryServer.exe FOLDER PORT
// serves FOLDER on http://127.0.0.1:PORT/ until Enter is pressed.
using System;

namespace DriverLibraryServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DriverLibraryServer.exe FOLDER PORT");
                return 1;
            }
            using (var server = new FileServer(args[0], int.Parse(args[1])))
            {
                server.Start();
                Console.WriteLine("Serving " + args[0] + " on " + server.BaseAddress);
                Console.ReadLine();
            }
            return 0;
        }
    }
}
