/*
 * Describes an AD location, either on a domain (optionally narrowed to an OU distinguished name)
 * or on a single computer. The constructor is private, so instances come only from the two factory
 * methods.
 */
namespace ServiceContracts.Ad {
    public sealed class AdPath {
        public static AdPath CreatePathOnDomain(string domainName, string ouDistinguishedName = null)
        {
            return new AdPath
            {
                PathType = AdPathType.Domain,
                DomainName = domainName,
                ContainerDistinguishedName = ouDistinguishedName
            };
        }

        /// <summary>
        /// Leaves DomainName and ContainerDistinguishedName null; only SystemName is set.
        /// </summary>
        public static AdPath CreatePathOnComputer(string systemName)
        {
            return new AdPath
                   {
                       PathType = AdPathType.Computer,
                       SystemName = systemName
                   };
        }

        public AdPathType PathType { get; private set; }
        public string DomainName { get; private set; }
        public string ContainerDistinguishedName { get; private set; }
        public string SystemName { get; private set; }

        private AdPath()
        {
        }

    }
}
