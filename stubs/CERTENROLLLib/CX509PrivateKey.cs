// Stands in for the private-key classes of the CertEnroll COM library (certenroll.dll): a key is an
// RSA key container of the platform's crypto service provider, in the machine or the user key store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace CERTENROLLLib
{
    public interface IX509PrivateKey
    {
        void Create();
    }

    public class CX509PrivateKey : IX509PrivateKey
    {
        private const int NTE_EXISTS = unchecked((int)0x8009000F);
        private const int NTE_BAD_KEYSET = unchecked((int)0x80090016);

        public string ContainerName { get; set; }
        public int Length { get; set; }
        public bool MachineContext { get; set; }
        public CCspInformations CspInformations { get; set; }
        public X509KeySpec KeySpec { get; set; }
        public X509PrivateKeyUsageFlags KeyUsage { get; set; }
        public X509PrivateKeyExportFlags ExportPolicy { get; set; }
        public bool Existing { get; set; }

        public void Create()
        {
            if (Exists())
            {
                throw new COMException("The key container already exists.", NTE_EXISTS);
            }
            CspParameters parameters = Parameters();
            if ((ExportPolicy & X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_FLAG) == 0)
            {
                parameters.Flags |= CspProviderFlags.UseNonExportableKey;
            }
            using (var rsa = new RSACryptoServiceProvider(Length, parameters))
            {
                rsa.PersistKeyInCsp = true;
            }
            KeyIndex.Add(this);
            Existing = true;
        }

        /// <summary>Opens the named container, so Existing tells whether it is there.</summary>
        public void Verify(X509PrivateKeyVerify verifyType)
        {
            Existing = Exists();
        }

        public void Delete()
        {
            using (RSACryptoServiceProvider rsa = Open())
            {
                rsa.PersistKeyInCsp = false;
                rsa.Clear();
            }
            KeyIndex.Remove(this);
            Existing = false;
        }

        internal RSACryptoServiceProvider Open()
        {
            CspParameters parameters = Parameters();
            parameters.Flags |= CspProviderFlags.UseExistingKey;
            try
            {
                return new RSACryptoServiceProvider(parameters);
            }
            catch (CryptographicException e)
            {
                throw new COMException("Keyset does not exist: " + e.Message, NTE_BAD_KEYSET);
            }
        }

        private bool Exists()
        {
            try
            {
                Open().Dispose();
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        private CspParameters Parameters()
        {
            CCspInformation csp = CspInformations?.FirstOrDefault();
            var parameters = new CspParameters(csp?.Type ?? 1, csp?.Name, ContainerName)
            {
                KeyNumber = KeySpec == X509KeySpec.XCN_AT_SIGNATURE ? (int)KeyNumber.Signature : (int)KeyNumber.Exchange
            };
            if (MachineContext)
            {
                parameters.Flags |= CspProviderFlags.UseMachineKeyStore;
            }
            return parameters;
        }
    }

    public class CCspInformation
    {
        private const int PROV_RSA_FULL = 1;
        private const int PROV_RSA_SCHANNEL = 12;

        public string Name { get; private set; }
        internal int Type { get; private set; }

        public void InitializeFromName(string strName)
        {
            Name = strName;
            Type = strName.IndexOf("SChannel", StringComparison.OrdinalIgnoreCase) >= 0 ? PROV_RSA_SCHANNEL : PROV_RSA_FULL;
        }
    }

    public class CCspInformations : List<CCspInformation>
    {
    }

    /// <summary>
    /// The containers this library made, per key store, so a certificate response can be paired
    /// with its key (the provider itself does not list its containers). One line per key:
    /// container name, provider name and key spec.
    /// </summary>
    internal static class KeyIndex
    {
        private static string FilePath(bool machineContext)
        {
            string root = Environment.GetFolderPath(machineContext ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(root, "CERTENROLLLib", "containers.txt");
        }

        public static IEnumerable<CX509PrivateKey> Read(bool machineContext)
        {
            string path = FilePath(machineContext);
            var keys = new List<CX509PrivateKey>();
            foreach (string[] fields in File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3) : Enumerable.Empty<string[]>())
            {
                var csp = new CCspInformation();
                csp.InitializeFromName(fields[1]);
                keys.Add(new CX509PrivateKey
                {
                    ContainerName = fields[0],
                    MachineContext = machineContext,
                    CspInformations = new CCspInformations { csp },
                    KeySpec = (X509KeySpec)Enum.Parse(typeof(X509KeySpec), fields[2])
                });
            }
            return keys;
        }

        public static void Add(CX509PrivateKey key)
        {
            Write(key.MachineContext, Read(key.MachineContext).Where(k => k.ContainerName != key.ContainerName).Concat(new[] { key }));
        }

        public static void Remove(CX509PrivateKey key)
        {
            Write(key.MachineContext, Read(key.MachineContext).Where(k => k.ContainerName != key.ContainerName));
        }

        private static void Write(bool machineContext, IEnumerable<CX509PrivateKey> keys)
        {
            string path = FilePath(machineContext);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, keys.Select(k => string.Join("\t", k.ContainerName, k.CspInformations?.FirstOrDefault()?.Name, k.KeySpec)).ToArray());
        }
    }
}
