using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// The Create PFX dialog's job (CertificateSetup.CreatePfxFile) with a CA whose root this
    /// machine trusts. Under Mono a root is trusted through cert-sync, which fills the trust stores
    /// certificate validation reads (Debian's update-ca-certificates runs it the same way).
    /// </summary>
    public class PfxExportTests : RemoteEnvironment
    {
        private const string SystemBundle = "/etc/ssl/certs/ca-certificates.crt";

        private static void CertSync(string bundle) => CertificateSetupTests.Run("cert-sync", "--quiet \"" + bundle + "\"");

        [Fact]
        public void APfxMadeFromTheAnswerOfATrustedCaOpensWithItsPasswordAndHoldsThePrivateKey()
        {
            var setup = new CertificateSetup();
            string container = "remote-test-" + Guid.NewGuid().ToString("N");
            Assert.Equal(CreateCsrFileStringReturnCodes.Success, setup.CreateCsrFileString(CertificateSetupTests.Request(container), out string csr));
            File.WriteAllText(Path.Combine(Root, "server.csr"), csr + "\n");
            CertificateSetupTests.Openssl("req -x509 -newkey rsa:2048 -nodes -subj /CN=Trusted-Test-CA-" + Guid.NewGuid().ToString("N") + " -days 30 -keyout ca.key -out ca.cer");
            CertificateSetupTests.Openssl("x509 -req -in server.csr -CA ca.cer -CAkey ca.key -set_serial 4321 -days 10 -out server.cer");
            File.WriteAllText(Path.Combine(Root, "bundle.crt"), File.ReadAllText(SystemBundle) + File.ReadAllText(Path.Combine(Root, "ca.cer")));
            CertSync(Path.Combine(Root, "bundle.crt"));
            var issued = new X509Certificate2(Path.Combine(Root, "server.cer"));
            try
            {
                var pfx = new CreatePfxFileData { ServerCertFilePath = Path.Combine(Root, "server.cer"), PfxFilePath = Path.Combine(Root, "server.pfx"), SecurePfxFilePassword = "pfx-secret".ToSecureString() };
                Assert.Equal(CreatePfxFileReturnCodes.Success, setup.CreatePfxFile(pfx));

                var exported = new X509Certificate2(pfx.PfxFilePath, "pfx-secret");
                Assert.Equal(issued.Thumbprint, exported.Thumbprint);
                Assert.True(exported.HasPrivateKey);
                Assert.Equal(((RSA)issued.PublicKey.Key).ToXmlString(false), ((RSA)exported.PrivateKey).ToXmlString(false));
            }
            finally
            {
                CertSync(SystemBundle);
                // The completed request: the certificate in the machine's personal store, its key, the request's key.
                var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(issued);
                store.Close();
                // Mono keeps the key of a certificate in its store in the container named after the
                // hash of the signed part (tbsCertificate, after the outer SEQUENCE's 4-byte header),
                // by the hash of the signature (openssl's default, SHA-256).
                byte[] der = issued.RawData;
                string name = BitConverter.ToString(SHA256.Create().ComputeHash(der, 4, 4 + (der[6] << 8 | der[7]))).Replace("-", string.Empty);
                using (var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = name, Flags = CspProviderFlags.UseMachineKeyStore }))
                {
                    key.PersistKeyInCsp = false;
                    key.Clear();
                }
                setup.DeletePrivateKey(container);
            }
        }
    }
}
