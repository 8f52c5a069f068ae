// Stands in for the enrollment class of the CertEnroll COM library (certenroll.dll): it writes a
// request out and installs a CA's response with its key into the personal certificate store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace CERTENROLLLib
{
    public class CX509Enrollment
    {
        private const int CRYPT_E_NOT_FOUND = unchecked((int)0x80092004);
        private const int CERT_E_UNTRUSTEDROOT = unchecked((int)0x800B0109);
        private const int CERT_E_CHAINING = unchecked((int)0x800B010A);

        /// <summary>The hash of each RSA signature algorithm a CA may sign with.</summary>
        private static readonly Dictionary<string, string> SignatureHashes = new Dictionary<string, string>
        {
            { "1.2.840.113549.1.1.4", "MD5" }, { "1.2.840.113549.1.1.5", "SHA1" }, { "1.2.840.113549.1.1.11", "SHA256" },
            { "1.2.840.113549.1.1.12", "SHA384" }, { "1.2.840.113549.1.1.13", "SHA512" }
        };

        private CX509CertificateRequestPkcs10 _request;
        private X509CertificateEnrollmentContext _context = X509CertificateEnrollmentContext.ContextUser;

        public void Initialize(X509CertificateEnrollmentContext context)
        {
            _context = context;
        }

        public void InitializeFromRequest(CX509CertificateRequestPkcs10 pRequest)
        {
            _request = pRequest;
        }

        public string CreateRequest(EncodingType encoding)
        {
            string base64 = Convert.ToBase64String(_request.Encode(), Base64FormattingOptions.InsertLineBreaks) + "\r\n";
            switch (encoding)
            {
                case EncodingType.XCN_CRYPT_STRING_BASE64:
                    return base64;
                case EncodingType.XCN_CRYPT_STRING_BASE64HEADER:
                    return "-----BEGIN NEW CERTIFICATE REQUEST-----\r\n" + base64 + "-----END NEW CERTIFICATE REQUEST-----\r\n";
                default:
                    throw new ArgumentException("Unsupported encoding: " + encoding);
            }
        }

        /// <summary>
        /// Takes the issued certificate (or a PKCS #7 chain holding it), checks its chain, pairs it
        /// with the key container whose public key it carries and adds it to the My store.
        /// </summary>
        public void InstallResponse(InstallResponseRestrictionFlags restrictions, string strResponse, EncodingType encoding, string strPassword)
        {
            var certificates = new X509Certificate2Collection();
            certificates.Import(Decode(strResponse, encoding));

            bool machine = _context != X509CertificateEnrollmentContext.ContextUser;
            foreach (X509Certificate2 certificate in certificates)
            {
                foreach (CX509PrivateKey key in KeyIndex.Read(machine))
                {
                    RSACryptoServiceProvider rsa;
                    try
                    {
                        rsa = key.Open();
                    }
                    catch (COMException)
                    {
                        continue;
                    }
                    if (!rsa.ToXmlString(false).Equals(((RSA)certificate.PublicKey.Key).ToXmlString(false)))
                    {
                        rsa.Dispose();
                        continue;
                    }
                    CheckChain(certificate, certificates);
                    AttachPrivateKey(certificate, rsa, machine);
                    var store = new X509Store(StoreName.My, machine ? StoreLocation.LocalMachine : StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    store.Add(certificate);
                    store.Close();
                    return;
                }
            }
            throw new COMException("No request matches the certificate response.", CRYPT_E_NOT_FOUND);
        }

        private static void AttachPrivateKey(X509Certificate2 certificate, RSACryptoServiceProvider rsa, bool machine)
        {
            try
            {
                certificate.PrivateKey = rsa;
            }
            catch (PlatformNotSupportedException)
            {
            }
            // Mono's certificate stores keep no key with a certificate added to them (whether or not
            // the key could be set on it): a certificate read from a store gets the key of the
            // container named after its hash as Mono takes it, the hash of the signed part
            // (tbsCertificate) by the hash algorithm of the signature, in hex. The key is copied there.
            byte[] der = certificate.RawData;
            Der.ElementLength(der, 0, out int signed);
            byte[] hash;
            using (HashAlgorithm algorithm = HashAlgorithm.Create(SignatureHashes[certificate.SignatureAlgorithm.Value]))
            {
                hash = algorithm.ComputeHash(der, signed, Der.ElementLength(der, signed, out int content));
            }
            var parameters = new CspParameters
            {
                KeyContainerName = BitConverter.ToString(hash).Replace("-", string.Empty),
                Flags = machine ? CspProviderFlags.UseMachineKeyStore : CspProviderFlags.NoFlags
            };
            using (var copy = new RSACryptoServiceProvider(parameters))
            {
                copy.ImportParameters(rsa.ExportParameters(true));
                copy.PersistKeyInCsp = true;
            }
        }

        private static void CheckChain(X509Certificate2 certificate, X509Certificate2Collection response)
        {
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.ExtraStore.AddRange(response);
                chain.Build(certificate);
                X509ChainStatusFlags status = chain.ChainStatus.Aggregate(X509ChainStatusFlags.NoError, (s, c) => s | c.Status);
                if ((status & X509ChainStatusFlags.PartialChain) != 0)
                {
                    throw new COMException("A certificate chain could not be built to a trusted root authority.", CERT_E_CHAINING);
                }
                if ((status & X509ChainStatusFlags.UntrustedRoot) != 0)
                {
                    throw new COMException("The certificate chain ends in an untrusted root.", CERT_E_UNTRUSTEDROOT);
                }
            }
        }

        private static byte[] Decode(string text, EncodingType encoding)
        {
            string armourless = Regex.Replace(text, "-----[A-Z0-9 ]+-----", string.Empty).Trim();
            if (encoding == EncodingType.XCN_CRYPT_STRING_BINARY)
            {
                return Encoding.GetEncoding("ISO-8859-1").GetBytes(text);
            }
            try
            {
                return Convert.FromBase64String(armourless);
            }
            catch (FormatException) when (encoding == EncodingType.XCN_CRYPT_STRING_ANY)
            {
                return Encoding.GetEncoding("ISO-8859-1").GetBytes(text);
            }
        }
    }
}
