using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API.Licensing;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// The licence gate as the GUI's licensed view-models ask it (IsLicenseValid).
    /// </summary>
    public class LicenceGateTests : RemoteEnvironment
    {
        [Fact]
        public void TheGateRefusesWithoutALicenceSignedByTheProductKey()
        {
            var gate = new BelreLiaLicenseSetup();
            Assert.False(gate.IsLicenseValid());

            gate.LicenseFilePath = Path.Combine(Root, "missing.xml");
            Assert.False(gate.IsLicenseValid());

            // A licence for this machine's domain that never expires: refused unsigned, and
            // refused when signed (as the product signs) with any key but the product's.
            string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            var licence = new XmlDocument();
            licence.LoadXml("<LicenseElement><DomainPrefix>" + domain + "</DomainPrefix></LicenseElement>");
            string path = Path.Combine(Root, "licence.xml");
            licence.Save(path);
            gate.LicenseFilePath = path;
            Assert.False(new BelreLiaLicenseSetup().IsLicenseValid());

            var signedXml = new SignedXml(licence) { SigningKey = new RSACryptoServiceProvider(2048) };
            var reference = new Reference("") { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            licence.DocumentElement.AppendChild(licence.ImportNode(signedXml.GetXml(), true));
            licence.Save(path);
            Assert.False(new BelreLiaLicenseSetup().IsLicenseValid());
        }
    }
}
