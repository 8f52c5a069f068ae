using System;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework;

namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Indicates whether the discovery process is complete.
    /// </summary>
    /// <param name="isComplete">indicates whether the discovery process is complete.</param>
    public delegate void DiscoveryCompleteCallback(bool isComplete);

    /// <summary>
    /// Indicates if a fatal error occured.
    /// </summary>
    /// <param name="discoveryException">Exception containing details of fatal error.</param>
    public delegate void DiscoveryFatalErrorCallback(Exception discoveryException);

    /// <summary>
    /// Reports progress of the discovery process.
    /// </summary>
    /// <param name="system">The system that was discovered.</param>
    public delegate void DiscoveryProgressCallback(Torritix.Command.vProOutOfBand.Defs.DiscoveredSystem system);
}
