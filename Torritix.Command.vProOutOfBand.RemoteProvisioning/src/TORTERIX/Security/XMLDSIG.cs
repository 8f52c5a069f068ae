/*
 * Creates, stores, exports, imports and deletes RSA keys in named machine-store CSP containers,
 * and signs and verifies whole XML documents with enveloped RSA-SHA256 signatures. Keys reach the
 * signing code either as RSA objects, for example from GetRSAKeyFromContainer, or as XML key
 * files; the file overloads parse the key and then call the RSA overloads. Every public method
 * catches its own exceptions and passes the message to LogMessage, whose body is empty here.
 * Failures therefore surface only as a false or null return, or not at all for the void methods.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.Xml;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Deployment.Internal.CodeSigning;

namespace TORTERIX.Security
{
	public static class XMLDSIG
	{
		/// <summary>
		/// Key size in bits used by every key-creating or container-opening method unless the
		/// caller passes another.
		/// </summary>
		private const int DEFAULT_KEY_SIZE = 4096;    // RSA 4096

		/// <summary>
		/// Maps the rsa-sha256 URI to a SignatureDescription so that SignedXml can resolve the
		/// SignatureMethod set in SignXml; both SignXml and VerifyXml call it before any other
		/// work.
		/// </summary>
		private static void RegisterSHA256()
		{
			CryptoConfig.AddAlgorithm(
				typeof(System.Deployment.Internal.CodeSigning.RSAPKCS1SHA256SignatureDescription),
				"http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
		}


		private static RSACryptoServiceProvider GenerateRSAKey(int dwKeySize = DEFAULT_KEY_SIZE)
		{
			return new RSACryptoServiceProvider(dwKeySize);
		}

		/// <summary>
		/// Writes the same new key pair to two files as RSAKeyValue XML, the private file holding
		/// every parameter. Returns 0 on success or the caught exception's HResult.
		/// </summary>
		private static int GenerateRSAKey(string privateKeyLocation, string publicKeyLocation, int dwKeySize = DEFAULT_KEY_SIZE)
		{
			int r = -1;
			try
			{
				// Accepts only multiples of 1024: 3072 passes, while 2000 fails because 2000 %
				// 1024 is 976. Zero also passes this check and reaches the constructor.
				if ((dwKeySize < 0) || (dwKeySize % 1024 != 0))
				{
					throw new ArgumentException("Invalid key size");
				}

				RSACryptoServiceProvider key = GenerateRSAKey(dwKeySize);

				var xmlPrivate = new XmlDocument();
				xmlPrivate.LoadXml(key.ToXmlString(true));
				xmlPrivate.Save(privateKeyLocation);

				var xmlPublic = new XmlDocument();
				xmlPublic.LoadXml(key.ToXmlString(false));
				xmlPublic.Save(publicKeyLocation);

				r = 0;
			}
			catch (System.Exception ex)
			{
				r = ex.HResult;
				LogMessage(TraceEventType.Error, ex.Message);
			}
			return r;
		}

		/// <summary>
		/// callerName and line are filled in automatically from the calling member and source line;
		/// callers pass only type and message.
		/// </summary>
		private static void LogMessage(TraceEventType type, string msg, [CallerMemberName] string callerName = "", [CallerLineNumber] int line = 0)
		{
		}

		private static void ShowContainerInfo(CspKeyContainerInfo containerInfo)
		{
			string storeType = containerInfo.MachineKeyStore ? "Machine Store" : "User Store";

			LogMessage(TraceEventType.Information, string.Format("Key Store:     {0}", storeType));
			LogMessage(TraceEventType.Information, string.Format("Key Provider:  {0}", containerInfo.ProviderName));
			LogMessage(TraceEventType.Information, string.Format("Generated:     {0}", containerInfo.RandomlyGenerated));
			LogMessage(TraceEventType.Information, string.Format("Key Nubmer:    {0}", containerInfo.KeyNumber.ToString()));
			LogMessage(TraceEventType.Information, string.Format("Removable Key: {0}", containerInfo.Removable));
		}

		private static void ShowKeyInfo(RSACryptoServiceProvider key)
		{
			// Deliberately logs a placeholder so no key parameters ever reach the log.
			LogMessage(TraceEventType.Information, "Key: <hidden>");
		}

		/// <summary>
		/// Returns true once the persisted key has been created. The UseMachineKeyStore flag is
		/// always OR'd in, so whatever the caller passes, the key lands in the machine store.
		/// </summary>
		public static bool GenerateRSAKeyAndSaveToContainer(string containerName, CspProviderFlags flags = CspProviderFlags.NoFlags, int dwKeySize = DEFAULT_KEY_SIZE)
		{
			bool retValue = false;

			try
			{
				if ((dwKeySize < 0) || (dwKeySize % 1024 != 0))
				{
					throw new ArgumentException("Invalid key size");
				}

				CspParameters cspParams = new CspParameters
				{
					Flags = flags | CspProviderFlags.UseMachineKeyStore,
					KeyContainerName = containerName,
					CryptoKeySecurity = new CryptoKeySecurity()
				};

				// By default FULL PRIVILEGES not granted. Grant FULL PRIVILEGES to the Administrators group
				cspParams.CryptoKeySecurity.AddAccessRule(new CryptoKeyAccessRule(
					new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
					CryptoKeyRights.FullControl,
					AccessControlType.Allow));

				// PersistKeyInCsp keeps the key in the named container after this object is gone;
				// the other container methods later reopen it by name.
				RSACryptoServiceProvider key = new RSACryptoServiceProvider(dwKeySize, cspParams)
				{
					PersistKeyInCsp = true
				};

				// Information about the new key container and resulting key.
				// If key size is 16K, Windows will not show key info, since the information can't be encoded.
				ShowContainerInfo(key.CspKeyContainerInfo);
				ShowKeyInfo(key);
				retValue = true;
			}
			catch (Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				retValue = false;
			}

			return retValue;
		}

		/// <summary>
		/// Opens the container without logging and writes its key as XML, with private parameters
		/// only when includePrivate is true. If the container cannot be opened, r is null and no
		/// file is written.
		/// </summary>
		public static void ExportRSAKeyFromContainer(string containerName, string keyFileLocation, bool includePrivate, int dwKeySize = DEFAULT_KEY_SIZE)
		{
			RSACryptoServiceProvider r = GetRSAKeyFromContainer(containerName, false, dwKeySize);

			try
			{
				if (r != null)
				{
					var xml = new XmlDocument();
					xml.LoadXml(r.ToXmlString(includePrivate));
					xml.Save(keyFileLocation);
				}
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
			}
		}

		/// <summary>
		/// Despite the name, this reads a key file and stores its key in the container. The file is
		/// parsed into a temporary provider first so that the private-key check can run before any
		/// container is touched.
		/// </summary>
		public static void ImportRSAKeyFromContainer(string containerName, string keyFileLocation, int dwKeySize = DEFAULT_KEY_SIZE)
		{
			CspParameters cspParams = new CspParameters
			{
				Flags = CspProviderFlags.UseMachineKeyStore, //The Microsft RSA provider supports key sizes from 384 bits to 16384 bits
				KeyContainerName = containerName
			};

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(keyFileLocation);

				RSACryptoServiceProvider myX = new RSACryptoServiceProvider();
				myX.FromXmlString(doc.OuterXml);
				// A file produced with ToXmlString(false) lacks the private parameters, so it is
				// refused here and nothing is imported.
				if (myX.PublicOnly)
				{
					throw new ArgumentException("The specified key includes public parameters only.");
				}

				RSACryptoServiceProvider key = new RSACryptoServiceProvider(dwKeySize, cspParams);
				key.ImportParameters(myX.ExportParameters(true));

				ShowContainerInfo(key.CspKeyContainerInfo);
				ShowKeyInfo(key);
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
			}
		}

		/// <summary>
		/// UseExistingKey makes the constructor fail when the container does not exist, so a
		/// missing container yields null rather than a new key. The caller owns the returned
		/// provider.
		/// </summary>
		public static RSACryptoServiceProvider GetRSAKeyFromContainer(string containerName, bool showLog = true, int dwKeySize = DEFAULT_KEY_SIZE)
		{
			CspParameters cspParams = new CspParameters
			{
				Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey, //Need this flag for admin access to key container
				KeyContainerName = containerName
			};

			try
			{
				RSACryptoServiceProvider key = new RSACryptoServiceProvider(dwKeySize, cspParams);

				if (showLog)
				{
					ShowContainerInfo(key.CspKeyContainerInfo);
					ShowKeyInfo(key);
				}
				return key;
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				return null;
			}
		}

		public static void DeleteRSAKeyFromContainer(string containerName)
		{
			CspParameters cspParams = new CspParameters
			{
				Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey, //Need this flag for admin access to key container
				KeyContainerName = containerName
			};

			try
			{
				// Use default key size constructor for RSACryptoServiceProvider to get the HasPrivateKey
				RSACryptoServiceProvider key = new RSACryptoServiceProvider(cspParams);
				ShowContainerInfo(key.CspKeyContainerInfo);
				ShowKeyInfo(key);

				// Delete the entire key.
				key.PersistKeyInCsp = false;
				// With PersistKeyInCsp set to false, Clear removes the key from the container
				// instead of only releasing the handle.
				key.Clear();
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
			}
		}

		/// <summary>
		/// Signs the whole document: Uri "" references the entire document. The enveloped transform
		/// leaves the Signature element out of the digest, so verification still matches after it
		/// is appended. Exclusive canonicalization and a SHA-256 digest follow. A document without
		/// a root element throws and returns false.
		/// </summary>
		public static bool SignXml(XmlDocument xmlDoc, RSA key)
		{
			RegisterSHA256();
			try
			{
				if (xmlDoc == null)
				{
					throw new ArgumentException("xmlDoc");
				}
				if (key == null)
				{
					throw new ArgumentException("key");
				}

				SignedXml signedXml = new SignedXml(xmlDoc)
				{
					SigningKey = key,
					SignedInfo =
					{
						SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256"
					}
				};

				Reference reference = new Reference();
				reference.Uri = "";
				reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
				reference.AddTransform(new XmlDsigExcC14NTransform());
				reference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";

				signedXml.AddReference(reference);
				signedXml.ComputeSignature();

				XmlElement xmlDigitalSignature = signedXml.GetXml();

				// ImportNode gives the signature element xmlDoc as owner, which AppendChild
				// requires; it becomes the last child of the root element.
				xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

				return true;
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Needs a file with private parameters; a public-only key cannot compute the signature,
		/// and that exception turns into false.
		/// </summary>
		public static bool SignXml(XmlDocument xmlDoc, string keyLocation)
		{
			try
			{
				var doc = new XmlDocument();
				doc.Load(keyLocation);
				RSACryptoServiceProvider key = new RSACryptoServiceProvider();
				key.FromXmlString(doc.OuterXml);

				return XMLDSIG.SignXml(xmlDoc, key);
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				return false;
			}
		}

		public static bool VerifyXml(XmlDocument xmlDoc, RSA key)
		{
			RegisterSHA256();
			try
			{
				if (xmlDoc == null)
				{
					throw new ArgumentException("xmlDoc");
				}
				if (key == null)
				{
					throw new ArgumentException("key");
				}
				SignedXml signedXml = new SignedXml(xmlDoc);

				// Matches the qualified name exactly, so a prefixed element such as ds:Signature
				// is not found. Exactly one match is required: zero or two or more throw, and the
				// catch below returns false.
				XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Signature");
				if (nodeList.Count <= 0)
				{
					throw new CryptographicException("Verification failed: No Signature was found in the document.");
				}
				else if (nodeList.Count >= 2)
				{
					throw new CryptographicException("Verification failed: More that one signature was found for the document.");
				}

				signedXml.LoadXml((XmlElement)nodeList[0]);

				// Verifies against the supplied key only, not against any key carried in the
				// signature's KeyInfo.
				return signedXml.CheckSignature(key);
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// A public-only key file is enough here, since verification needs no private parameters.
		/// </summary>
		public static bool VerifyXml(XmlDocument xmlDoc, string keyLocation)
		{
			try
			{
				var doc = new XmlDocument();
				doc.Load(keyLocation);
				RSACryptoServiceProvider key = new RSACryptoServiceProvider();
				key.FromXmlString(doc.OuterXml);

				return XMLDSIG.VerifyXml(xmlDoc, key);
			}
			catch (System.Exception ex)
			{
				LogMessage(TraceEventType.Error, ex.Message);
				return false;
			}
		}
	}
}
