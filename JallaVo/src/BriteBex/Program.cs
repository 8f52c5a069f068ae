using Torritix.Command.vProOutOfBand.Indications.API;
using System.ServiceProcess;
using System.Dynamic;
using Torritix.CommonFramework.Logging;


using Torritix.Command.vProOutOfBand.CredentialsAPI;

namespace BriteBex
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // Blocks until the service stops; command-line arguments go to the service
            // constructor.
            ServiceBase.Run(new BriteBex(args));
        }
    }
}
