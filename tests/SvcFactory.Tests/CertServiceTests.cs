/*
 * Drives the certificate service from ServiceFactory through the whole life of one private key
 * container. A CSR creates the key and a lookup then finds it. A second CSR with the same
 * container name is refused with Error. Deletion removes the key, after which the lookup reports
 * false. The GUID in the container name keeps each run away from keys left by earlier runs.
 */
using System;
using System.Text;
using AdminToolkit;
using ServiceContracts.Cert;
using Xunit;

namespace SvcFactory.Tests
{
    /// <summary>
    /// The certificate service as remote provisioning's certificate setup calls it, through the
    /// service factory, on the CertEnroll stand-in (the machine key store of this platform).
    /// </summary>
    public class CertServiceTests
    {
        [Fact]
        public void CsrIsMadeWithANewMachineKeyWhichCanThenBeFoundAndDeleted()
        {
            ICertService certService = new ServiceFactory().CreateCertService();
            string container = "svcfactory-test-" + Guid.NewGuid().ToString("N");
            var request = new CertificateSigningRequestData
            {
                PrivateKeyContainerName = container,
                CommonName = "rcs.corp.example",
                OrganizationName = "Example, Inc",
                Locality = "Town",
                StateProvince = "State",
                CountryCode = "US"
            };

            Assert.Equal(CertReturnCodes.Success, certService.CreateCSR(request, out string csr));
            Assert.StartsWith("-----BEGIN CERTIFICATE REQUEST-----\n", csr);
            Assert.EndsWith("-----END CERTIFICATE REQUEST-----", csr);
            // Splitting the PEM on '-' puts the base64 body at index 10: five empty pieces, the
            // BEGIN label, four more empty pieces, then the body. The newlines around the body are
            // ignored by base64 decoding. Reading the DER as ASCII lets the printable subject
            // strings be found with Contains.
            string der = Encoding.ASCII.GetString(Convert.FromBase64String(csr.Split('-')[10]));
            Assert.Contains("rcs.corp.example", der);
            Assert.Contains("Example, Inc", der);
            Assert.Contains("Intel(R) Client Setup Certificate", der);

            Assert.Equal(CertReturnCodes.Success, certService.DoesPrivateKeyExist(container, out bool exists));
            Assert.True(exists);
            // A second request that names an existing container fails instead of replacing its
            // key.
            Assert.Equal(CertReturnCodes.Error, certService.CreateCSR(request, out csr));

            Assert.Equal(CertReturnCodes.Success, certService.DeletePrivateKey(container));
            Assert.Equal(CertReturnCodes.Success, certService.DoesPrivateKeyExist(container, out exists));
            Assert.False(exists);
        }
    }
}
