/*
 * Tests CertificateSetup's key, CSR and PFX calls. Request builds CSR data for a named key
 * container, and each test uses a fresh GUID-based container name so that keys from other runs do
 * not interfere. Run starts an external tool in the test folder Root and fails the test on a
 * non-zero exit. Openssl uses Run to act as a certificate authority that signs the generated
 * request. The PFX test checks that a certificate chaining to an unknown CA is refused and leaves
 * no PFX behind.
 */
using System;
using System.IO;
using System.Diagnostics;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// The CSR and PFX helpers as the GUI's certificate dialogs call them, on the CertEnroll
    /// stand-in (this platform's machine key store).
    /// </summary>
    public class CertificateSetupTests : RemoteEnvironment
    {
        internal static CreateCsrFileStringData Request(string container)
        {
            return new CreateCsrFileStringData
            {
                PrivateKeyContainerName = container,
                CommonName = "rcs.corp.example",
                OrganizationName = "Example, Inc",
                CityOrLocality = "Town",
                StateOrProvince = "State",
                CountryCode = "US"
            };
        }

        internal static void Openssl(string arguments) => Run("openssl", arguments);

        /// <summary>Runs a tool in the test folder, which must end with exit code 0.</summary>
        internal static void Run(string tool, string arguments)
        {
            // With Root as the working directory, relative names in the openssl arguments (ca.key,
            // server.csr, server.cer) land beside the files the tests read and write.
            var start = new ProcessStartInfo(tool, arguments) { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                // Standard error is drained asynchronously while standard output is read to the
                // end; reading one fully before the other could block if the tool fills the other
                // pipe's buffer.
                var error = process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                error.Wait();
                // The wait comes after both streams are drained, so ExitCode is set when it is
                // checked.
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void ACsrIsMadeOnANewPrivateKeyWhichCanThenBeDeleted()
        {
            var setup = new CertificateSetup();
            string container = "remote-test-" + Guid.NewGuid().ToString("N");
            // The container name is new, so no key can exist for it yet.
            Assert.Equal(DoesPrivateKeyExistReturnCodes.PrivateKeyDoesNotExist, setup.DoesPrivateKeyExist(container));

            Assert.Equal(CreateCsrFileStringReturnCodes.Success, setup.CreateCsrFileString(Request(container), out string csr));
            Assert.StartsWith("-----BEGIN CERTIFICATE REQUEST-----", csr);
            // Making the CSR created the private key in the named container.
            Assert.Equal(DoesPrivateKeyExistReturnCodes.PrivateKeyExists, setup.DoesPrivateKeyExist(container));

            Assert.Equal(DeletePrivateKeyReturnCodes.Success, setup.DeletePrivateKey(container));
            Assert.Equal(DoesPrivateKeyExistReturnCodes.PrivateKeyDoesNotExist, setup.DoesPrivateKeyExist(container));
        }

        [Fact]
        public void APfxIsNotMadeFromAMissingCertificateOrOneWhoseIssuerIsUnknown()
        {
            var setup = new CertificateSetup();
            string certFile = Path.Combine(Root, "server.cer");
            var pfx = new CreatePfxFileData { ServerCertFilePath = certFile, PfxFilePath = Path.Combine(Root, "server.pfx"), SecurePfxFilePassword = "pfx-secret".ToSecureString() };
            // server.cer has not been written yet, so the missing-file code comes first.
            Assert.Equal(CreatePfxFileReturnCodes.ServerCertificateFileDoesNotExist, setup.CreatePfxFile(pfx));

            // A CA (openssl) answers the request with a certificate issued by a CA this machine
            // does not know.
            string container = "remote-test-" + Guid.NewGuid().ToString("N");
            Assert.Equal(CreateCsrFileStringReturnCodes.Success, setup.CreateCsrFileString(Request(container), out string csr));
            try
            {
                // The request is saved as server.csr in Root with a trailing newline for openssl
                // to read.
                File.WriteAllText(Path.Combine(Root, "server.csr"), csr + "\n");
                // Makes a self-signed CA certificate with an unencrypted key (-nodes), valid for
                // 30 days and never installed on this machine.
                Openssl("req -x509 -newkey rsa:2048 -nodes -subj /CN=Unknown-Test-CA -days 30 -keyout ca.key -out ca.cer");
                // Signs the request with that CA and writes server.cer, the file the pfx data
                // points at.
                Openssl("x509 -req -in server.csr -CA ca.cer -CAkey ca.key -set_serial 1234 -days 10 -out server.cer");

                Assert.Equal(CreatePfxFileReturnCodes.CompleteCsrCertificateChainError, setup.CreatePfxFile(pfx));
                // The refused chain must leave no PFX file behind.
                Assert.False(File.Exists(pfx.PfxFilePath));
            }
            finally
            {
                // The key container is removed whatever assertion failed; the return code is
                // ignored.
                setup.DeletePrivateKey(container);
            }
        }
    }
}
