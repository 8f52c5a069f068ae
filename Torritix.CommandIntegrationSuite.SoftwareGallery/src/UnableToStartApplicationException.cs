using System;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    /// <summary>
    /// An exception to be thrown when the wizard application cannot be started for some reason.
    /// </summary>
    [Serializable]
    public class UnableToStartApplicationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnableToStartApplicationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public UnableToStartApplicationException(string message) : base(message)
        {
        }
    }
}
