using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// A trusted root certificate whose hash is exported for USB provisioning.
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// Friendly name of the certificate hash entry.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The certificate hash, as hexadecimal text.
        /// </summary>
        public string Hash { get; set; }

        public HashAlgorithmType HashAlgorithm { get; set; }
    }
}
