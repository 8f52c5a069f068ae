// Stands in for the PKCS #10 request classes of the CertEnroll COM library (certenroll.dll): the
// request is DER-encoded and signed (SHA-256 with RSA) with the key of the named container.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CERTENROLLLib
{
    /// <summary>
    /// Builds a PKCS #10 request by hand from the key, subject and extensions set on it. It encodes
    /// the public key and, when there are extensions, an extension-request attribute, then signs
    /// the request with SHA-256 and RSA.
    /// </summary>
    public class CX509CertificateRequestPkcs10
    {
        private const string RsaEncryption = "1.2.840.113549.1.1.1";
        private const string Sha256WithRsaEncryption = "1.2.840.113549.1.1.11";
        private const string ExtensionRequest = "1.2.840.113549.1.9.14";

        private CX509PrivateKey _privateKey;

        public CX500DistinguishedName Subject { get; set; }
        public CX509Extensions X509Extensions { get; } = new CX509Extensions();

        public void InitializeFromPrivateKey(X509CertificateEnrollmentContext context, CX509PrivateKey pPrivateKey, string strTemplateName)
        {
            _privateKey = pPrivateKey;
        }

        /// <summary>The signed CertificationRequest in DER.</summary>
        internal byte[] Encode()
        {
            using (RSACryptoServiceProvider rsa = _privateKey.Open())
            {
                RSAParameters key = rsa.ExportParameters(false);
                byte[] publicKeyInfo = Der.Sequence(
                    Der.Sequence(Der.Oid(RsaEncryption), Der.Null()),
                    Der.BitString(Der.Sequence(Der.UnsignedInteger(key.Modulus), Der.UnsignedInteger(key.Exponent))));
                byte[] attributes = X509Extensions.Count == 0
                    ? Der.Tlv(0xA0)
                    : Der.Tlv(0xA0, Der.Sequence(Der.Oid(ExtensionRequest), Der.Set(Der.Sequence(X509Extensions.Select(e => e.Encode()).ToArray()))));
                byte[] requestInfo = Der.Sequence(
                    Der.UnsignedInteger(new byte[] { 0 }),
                    Subject?.RawData ?? Der.Sequence(),
                    publicKeyInfo,
                    attributes);
                byte[] signature = rsa.SignData(requestInfo, "SHA256");
                return Der.Sequence(requestInfo, Der.Sequence(Der.Oid(Sha256WithRsaEncryption), Der.Null()), Der.BitString(signature));
            }
        }
    }

    public class CX500DistinguishedName
    {
        internal byte[] RawData { get; private set; }

        public void Encode(string strName, X500NameFlags nameFlags)
        {
            // Only the comma flag is honoured here. CertEnroll also applies other name flags, such
            // as the semicolon one, which this stub ignores.
            var flags = (nameFlags & X500NameFlags.XCN_CERT_NAME_STR_COMMA_FLAG) != 0 ? X500DistinguishedNameFlags.UseCommas : X500DistinguishedNameFlags.None;
            RawData = new X500DistinguishedName(strName, flags).RawData;
        }
    }

    public class CObjectId
    {
        public string Value { get; private set; }

        public void InitializeFromValue(string strValue)
        {
            Value = strValue;
        }
    }

    public class CObjectIds : List<CObjectId>
    {
    }

    public class CX509Extension
    {
        internal string ObjectId { get; set; }
        internal byte[] RawValue { get; set; }

        internal byte[] Encode()
        {
            return Der.Sequence(Der.Oid(ObjectId), Der.OctetString(RawValue));
        }
    }

    public class CX509ExtensionEnhancedKeyUsage : CX509Extension
    {
        private const string EnhancedKeyUsage = "2.5.29.37";

        public void InitializeEncode(CObjectIds pValue)
        {
            ObjectId = EnhancedKeyUsage;
            RawValue = Der.Sequence(pValue.Select(o => Der.Oid(o.Value)).ToArray());
        }
    }

    public class CX509Extensions : List<CX509Extension>
    {
    }
}
