/*
 * Decides whether the license file at the configured path is valid. The file is loaded as XML,
 * then three checks run: its signature against an embedded RSA public key, its expiration time
 * against the local clock, and its domain element against the machine's domain name. The path is
 * stored through a RemoteProvisioningDataAccessor that the constructor creates, and it is read
 * from that accessor each time the file is loaded. Missing elements, parse errors and load
 * failures make the checks return false rather than throw.
 */
using System.Globalization;
using TORTERIX.Security;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess;
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.Licensing
{
    public class BelreLiaLicenseSetup
    {
        /// <summary>
        /// RSA public key in the XML form that RSACryptoServiceProvider.FromXmlString reads; a
        /// public key can verify a signature but cannot produce one.
        /// </summary>
        private const string LicensePublicKey =
            "<RSAKeyValue>" +
            "<Modulus>1u+/T/qlfD5grM6Tr9GQkBSpF669E4C4uEJ13YKiojS7KDRRP6k75Gf+7VjcnFzf5UUWU0CmTCQCtw75hXRy5lIdbWW6f+2X2/jzbU2u5H106NadT9NPdFXDFjRvQxLqQWyGR4BIUW4rk9I57VuM+N+bRZu/rHYVWbzrukh6cxv+I5Qgw2nrSP7Sy9vt0uUW16xR9DrGNvY74nURSsXp3l0jEJ2lfSLlepdUuBQC9YSDYYwXjvDwInMBCpGVLohOcFYVOdGt3ZDqG3nHCXfmzD0byuzYpz8i0DajZZG3c2lNOP9br3dh0Vd5uB0FxTS76D4q5fF/2FpJM8d22M/0snMBXUBj/2MnX+/5NLZRXrTre3Y6LbKhgHbPIIZgnF6OCqPjXJ4+XANHigbTgNP4gXVvzonZPynQradk62apoiVMXmUafiptTRggtuZSaY0SHjAACrB7rA2S1/eaiQuSP1SqEUZXPiNSozRWbVBUbcpQrvL7BDr0Q9iU7OmraGnbn5z+/7e0TLta59BC1p/x1XEDeXFw+HmmtjLPmxEFWS/52lJbpoysqmZlRDiv6k0izN1cPM7xxTZj9A1Em6wle7wmSCRnMrugvjSgjEJQWvEWp4NZgVDWo6UjB2ar5ZRU+MLpixN3K9DHk10XGUgeeoQQuPmTCM6FIRCAlSA7Ugc=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>";

        public BelreLiaLicenseSetup()
        {
            RpDataAccessor = new RemoteProvisioningDataAccessor();
        }

        public RemoteProvisioningDataAccessor RpDataAccessor { get; }

        public bool IsLicenseValid()
        {
            XDocument license = LoadLicenseXml();

            if (license == null)
            {
                return false;
            }

            // The checks short-circuit in this order, so a file with a bad signature is never
            // inspected for expiry or domain.
            return LicenseIsTorritixSignedXml(license) &&
                   LicenseHasNotExpired(license) &&
                   LicenseDomainIsCurrentDomain(license);
        }

        private bool LicenseHasNotExpired(XDocument xDoc)
        {
            XElement license = xDoc.Element("LicenseElement");
            if (license == null)
            {
                return false;
            }

            XElement expireOn = license.Element("ExpirationDateTime");
            if (expireOn == null)
            {
                // A license with no ExpirationDateTime element never expires.
                return true;
            }

            DateTime expirationDate;
            // The value must be in round-trip ("o") format; any other text fails to parse, and the
            // license is then treated as expired.
            bool isExpirationDateParsed = DateTime.TryParseExact(expireOn.Value, "o", CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind, out expirationDate);

            if (isExpirationDateParsed && (expirationDate > DateTime.Now))
            {
                return true;
            }
            return false;
        }

        private XDocument LoadLicenseXml()
        {
            try
            {
                var xDoc = XDocument.Load(LicenseFilePath);

                var unused = xDoc.FirstNode;

                return xDoc;
            }
            catch (Exception)
            {
                // A missing, unreadable or malformed file yields null, which IsLicenseValid treats
                // as invalid.
                return null;
            }
        }

        private bool LicenseDomainIsCurrentDomain(XDocument xDoc)
        {
            XElement license = xDoc.Element("LicenseElement");
            if (license == null)
            {
                return false;
            }

            XElement domainPrefixNode = license.Element("DomainPrefix");
            if (domainPrefixNode == null)
            {
                return false;
            }

            string currentDomain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string licenseDomain = domainPrefixNode.Value;
            // The element's full text must equal the machine's domain name, ignoring case, so a
            // matching prefix alone does not pass.
            return string.Equals(currentDomain, licenseDomain, StringComparison.CurrentCultureIgnoreCase);
        }

        private bool LicenseIsTorritixSignedXml(XDocument xDoc)
        {
            try
            {
                var rsaCryptoServiceProvider = new RSACryptoServiceProvider();
                rsaCryptoServiceProvider.FromXmlString(LicensePublicKey);

                var xmlDoc = new XmlDocument();
                // This will parse the Xml in the xDoc and throw an exception if it is invalid.
                xmlDoc.LoadXml(xDoc.ToString());
                // Round-tripping the XDocument through XmlDocument gives the verifier the DOM type
                // it takes; any exception, including one from a bad key or bad markup, becomes
                // false.
                return XMLDSIG.VerifyXml(xmlDoc, rsaCryptoServiceProvider);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string LicenseFilePath
        {
            get { return RpDataAccessor.GetPathToLicenseFileDataValue(); }
            set { RpDataAccessor.SetPathToLicenseFileDataValue(value); }
        }
    }
}
