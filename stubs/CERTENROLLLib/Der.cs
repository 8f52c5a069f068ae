// Stands in for the ASN.1 DER encoding (and the reading of it) that the CertEnroll COM library (certenroll.dll) does inside.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace CERTENROLLLib
{
    internal static class Der
    {
        public static byte[] Tlv(byte tag, params byte[][] content)
        {
            byte[] body = content.SelectMany(c => c).ToArray();
            var stream = new MemoryStream();
            stream.WriteByte(tag);
            if (body.Length < 0x80)
            {
                stream.WriteByte((byte)body.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(body.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                stream.WriteByte((byte)(0x80 | length.Length));
                stream.Write(length, 0, length.Length);
            }
            stream.Write(body, 0, body.Length);
            return stream.ToArray();
        }

        public static byte[] Sequence(params byte[][] content) => Tlv(0x30, content);

        public static byte[] Set(params byte[][] content) => Tlv(0x31, content);

        public static byte[] Oid(string value) => CryptoConfig.EncodeOID(value);

        public static byte[] Null() => new byte[] { 0x05, 0x00 };

        public static byte[] OctetString(byte[] value) => Tlv(0x04, value);

        public static byte[] BitString(byte[] value) => Tlv(0x03, new byte[] { 0 }, value);

        /// <summary>The whole length (tag, length and content) of the element at offset; contentOffset is where its content starts.</summary>
        public static int ElementLength(byte[] der, int offset, out int contentOffset)
        {
            int first = der[offset + 1];
            int count = (first & 0x80) == 0 ? 0 : first & 0x7F;
            int length = count == 0 ? first : der.Skip(offset + 2).Take(count).Aggregate(0, (l, b) => l << 8 | b);
            contentOffset = offset + 2 + count;
            return contentOffset - offset + length;
        }

        /// <summary>An unsigned big-endian integer, as RSA parameters are held.</summary>
        public static byte[] UnsignedInteger(byte[] value)
        {
            byte[] trimmed = value.SkipWhile(b => b == 0).DefaultIfEmpty((byte)0).ToArray();
            return (trimmed[0] & 0x80) != 0 ? Tlv(0x02, new byte[] { 0 }, trimmed) : Tlv(0x02, trimmed);
        }
    }
}
