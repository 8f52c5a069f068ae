using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// A client system a task acts upon, known by its network address (host name, FQDN or IP).
    /// </summary>
    public class Client
    {
        /// <summary>get/set network address of the client system
        /// </summary>
        public String NetworkAddress { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="networkAddress">IP or host address of the client system</param>
        public Client(String networkAddress)
        {
            NetworkAddress = networkAddress;
        }

        /// <summary>
        /// Serialize client
        /// </summary>
        public override String ToString()
        {
            return mylog.Log.CLASS_BEGIN + "networkAddress: " + NetworkAddress + mylog.Log.CLASS_END;
        }
    }
}
