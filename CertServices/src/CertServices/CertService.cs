/*
 * Creates and publishes an Active Directory certificate template, lists enrollment CAs, and builds
 * PKCS#10 requests backed by machine private keys. The template path runs from
 * CreateWebServerCertificateTemplate to AddCertToTemplateConsole, which writes a new template
 * object, copies key usage and validity from an existing "Web Server" or "Workstation
 * Authentication" template, sets its ACL and commits it. DeployCertToCA then appends the template
 * to the CA's template list through ICertAdmin2, with retries. The request path runs from
 * CreateCSR through CreatePrivateKey and GenerateCsr to CX509Enrollment. Every key operation
 * builds its key object through PopulateCX509PrivateKeyObject, so all of them address the same
 * container with the same settings. Most failures are logged through _logger and reported as
 * CertReturnCodes.NotOk instead of being thrown.
 */
using CERTADMINLib;
using CERTENROLLLib;
using ServiceContracts.Cert;
using ServiceContracts.Logging;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace CertServices
{
    public class CertService : ICertService
    {
        /// <summary>
        /// Receives every error and verbose trace; each message carries a code such as "CS-ACTC03"
        /// that marks the call site.
        /// </summary>
        private IProvisioningLogger _logger;

        #region Constants

        // Magic Numbers
        private const int CR_PROP_TEMPLATES = 29;
        /// <summary>
        /// Passed as PropType so the CA's template list is read and written back as one string.
        /// </summary>
        private const int PROPTYPE_STRING = 4;
        private const int CV_OUT_BASE64HEADER = 0;

        // Paths
        private const string LDAP = "LDAP://";
        private const string LDAP_ROOT = "LDAP://RootDSE";

        // Directory Entry
        private const string CERT_TEMPLATE_COMMON_NAME = "CN=Certificate Templates,CN=Public Key Services,CN=Services,";
        private const string CONFIG_CONTEXT = "configurationNamingContext";
        /// <summary>
        /// Container whose children are the CA enrollment service objects that
        /// GetADEnrollmentServices returns.
        /// </summary>
        private const string CERT_ENROLLMENTSERVICES_COMMON_NAME = "CN=Enrollment Services,CN=Public Key Services,CN=Services,";

        // Template Console Domain Constants

        // Certificate Template Flags
        private const string FLAGS = "131680";

        // Certificate Template Revision
        private const string REVISION = "100";

        // PKI Schema Name=pKICertificateTemplate
        private const string PKI_DEFAULT_KEY_SPEC = "1";
        /// <summary>
        /// These pKI* and the msPKI-* values below are written verbatim as strings into the
        /// template attributes of the same names by AddCertToTemplateConsole.
        /// </summary>
        private const string PKI_MAX_ISSUING_DEPTH = "0";
        private const string PKI_CRITICAL_EXTENSIONS = "2.5.29.15";
        private const string PKI_CERTIFICATE_TEMPLATE = "pKICertificateTemplate";
        // EXTENDED_KEY_USAGE == SERVER_AUTH == szOID_PKIX_KP_SERVER_AUTH
        private const string PKI_EXTENDED_KEY_USAGE = "1.3.6.1.5.5.7.3.1";
        private const string PKI_DEFAULT_CSPS = "3,Microsoft Strong Cryptographic Provider, 2,Microsoft DH SChannel Cryptographic Provider, 1,Microsoft RSA SChannel Cryptographic Provider";

        // MSPKI Schema Name=mspki-certificate-template
        private const string MSPKI_RA_SIGNATURE = "0";
        private const string MSPKI_ENROLLMENT_FLAG = "0";
        private const string MSPKI_PRIVATE_KEY_FLAG = "16842768";
        private const string MSPKI_CERTIFICATE_NAME_FLAG = "1";
        private const string MSPKI_MINIMAL_KEY_SIZE = "2048";
        private const string MSPKI_TEMPLATE_SCHEMA_VERSION = "2";
        private const string MSPKI_TEMPLATE_MINOR_REVISION = "13";
        /// <summary>
        /// Written as msPKI-Cert-Template-OID and read back in DeployCertToCA to be published with
        /// the template name, so every template this class creates carries this same OID.
        /// </summary>
        private const string MSPKI_CERT_TEMPLATE_OID = "1.3.6.1.4.1.311.21.8.11641654.4506174.13846940.14243881.14552875.228.16766881.4001802";
        private const string MSPKI_CERTIFICATE_APPLICATION_POLICY = "1.3.6.1.5.5.7.3.1";

        // CSR
        private const int KeyLength = 2048;
        /// <summary>
        /// The header ends in a newline so the base64 body starts on its own line; the footer has
        /// no leading newline and follows directly after whatever the encoder output ends with.
        /// </summary>
        private const string BeginCertHeader = "-----BEGIN CERTIFICATE REQUEST-----\n";
        private const string EndCertFooter = "-----END CERTIFICATE REQUEST-----";

        /// <summary>
        /// Appended as the OU of every request subject, after the caller's five fields.
        /// </summary>
        private const string OuValue = "Intel(R) Client Setup Certificate";
        /// <summary>
        /// Same OID as PKI_EXTENDED_KEY_USAGE; here it builds the enhanced key usage extension of
        /// the request.
        /// </summary>
        private const string OidServerAuthentication = "1.3.6.1.5.5.7.3.1";
        /// <summary>
        /// The only CSP that key objects in this class are bound to, through
        /// GetMsRsaSChannelCspInfo.
        /// </summary>
        private const string MsCryptographicProvider = "Microsoft RSA Schannel Cryptographic Provider";
        #endregion Constants

        public CertService(IProvisioningLogger logger)
        {
            _logger = logger;
        }
        #region Public Methods
        /// <summary>
        /// Returns Ok only when the template is both created in the directory and published to the
        /// named CA; an empty CA name fails before anything is written.
        /// </summary>
        public CertReturnCodes CreateWebServerCertificateTemplate(WebServerCertificateData certData)
        {
            DirectoryEntry webServerTemplate;

            if (!string.IsNullOrEmpty(certData.CertificateAuthorityName))
            {
                // AddCertToTemplateConsole returns null on every failure path, after trying to
                // delete what it created.
                webServerTemplate = AddCertToTemplateConsole(certData);
                if (webServerTemplate == null)
                {
                    return CertReturnCodes.NotOk;
                }
            }
            else
            {
                _logger.Log(LogLevelEnum.Error, "CS-CWCT01", "Default CA configuration cannot be null");
                return CertReturnCodes.NotOk;
            }

            if (DeployCertToCA(webServerTemplate, certData) == CertReturnCodes.NotOk)
            {
                _logger.Log(LogLevelEnum.Error, "CS-CWCT02", "Unable to deploy certificate template to CA");
                return CertReturnCodes.NotOk;
            }

            return CertReturnCodes.Ok;
        }

        /// <summary>
        /// Create Web Server template. 
        /// </summary>
        /// This method should not call other methods, except for 
        /// DeleteTemplate in the event that it fails.
        private DirectoryEntry AddCertToTemplateConsole(WebServerCertificateData certData)
        {
            // Starts as an unbound entry and is replaced at Children.Add, so a failure before that
            // point hands this unbound entry to DeleteCertFromTemplateConsole.
            DirectoryEntry validWebServerTemplate = new DirectoryEntry();

            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry(LDAP_ROOT);
                string configNC = rootDSE.Properties[CONFIG_CONTEXT].Value.ToString();
                DirectoryEntry certificateTemplates = new DirectoryEntry(LDAP
                    + CERT_TEMPLATE_COMMON_NAME
                    + configNC);

                // Children.Add and the Put calls only stage the object and its attributes; nothing
                // reaches the directory until CommitChanges below.
                validWebServerTemplate = certificateTemplates.Children.Add("CN=" + certData.CertificateTemplateName, PKI_CERTIFICATE_TEMPLATE);
                validWebServerTemplate.Invoke("Put", "distinguishedName", "CN=" + certData.CertificateTemplateName + "," + CERT_TEMPLATE_COMMON_NAME + configNC);
                validWebServerTemplate.Invoke("Put", "displayName", certData.CertificateTemplateDisplayName);
                validWebServerTemplate.Invoke("Put", "name", certData.CertificateTemplateName);
                validWebServerTemplate.Invoke("Put", "flags", FLAGS);
                validWebServerTemplate.Invoke("Put", "revision", REVISION);

                // PKI Schema
                validWebServerTemplate.Invoke("Put", "pKIDefaultKeySpec", PKI_DEFAULT_KEY_SPEC);
                validWebServerTemplate.Invoke("Put", "pKIMaxIssuingDepth", PKI_MAX_ISSUING_DEPTH);
                validWebServerTemplate.Invoke("Put", "pKICriticalExtensions", PKI_CRITICAL_EXTENSIONS);
                validWebServerTemplate.Invoke("Put", "pKIExtendedKeyUsage", PKI_EXTENDED_KEY_USAGE);
                validWebServerTemplate.Invoke("Put", "pKIDefaultCSPs", PKI_DEFAULT_CSPS);

                // MSPKI Schema
                validWebServerTemplate.Invoke("Put", "msPKI-RA-Signature", MSPKI_RA_SIGNATURE);
                validWebServerTemplate.Invoke("Put", "msPKI-Enrollment-Flag", MSPKI_ENROLLMENT_FLAG);
                validWebServerTemplate.Invoke("Put", "msPKI-Private-Key-Flag", MSPKI_PRIVATE_KEY_FLAG);
                validWebServerTemplate.Invoke("Put", "msPKI-Certificate-Name-Flag", MSPKI_CERTIFICATE_NAME_FLAG);
                validWebServerTemplate.Invoke("Put", "msPKI-Minimal-Key-Size", MSPKI_MINIMAL_KEY_SIZE);
                validWebServerTemplate.Invoke("Put", "msPKI-Template-Schema-Version", MSPKI_TEMPLATE_SCHEMA_VERSION);
                validWebServerTemplate.Invoke("Put", "msPKI-Template-Minor-Revision", MSPKI_TEMPLATE_MINOR_REVISION);
                validWebServerTemplate.Invoke("Put", "msPKI-Cert-Template-OID", MSPKI_CERT_TEMPLATE_OID);
                validWebServerTemplate.Invoke("Put", "msPKI-Certificate-Application-Policy", MSPKI_CERTIFICATE_APPLICATION_POLICY);
                _logger.Log(LogLevelEnum.Verbose, "CS-ACTC06", "Changes to add template to Certificate Template Console.");

                // Grab properties from default cert
                DirectoryEntries tempTemplates = certificateTemplates.Children;
                // The scan looks for a source of key usage, expiration and overlap: a "Web Server"
                // template wins and stops the scan, otherwise the last "Workstation
                // Authentication" seen is used. For children ordered [Workstation Authentication,
                // User, Web Server] the loop breaks at Web Server.
                DirectoryEntry webServerEntry = null;
                DirectoryEntry webServerAuthEntry = null;
                DirectoryEntry sourceForCSR = null;
                foreach (DirectoryEntry child in tempTemplates)
                {
                    // A child whose displayName has no value makes ToString throw, which goes to
                    // the catch and removes the new template.
                    if (child.Properties["displayName"].Value.ToString() == "Web Server")
                    {
                        webServerEntry = child;
                        break;
                    }
                    else if (child.Properties["displayName"].Value.ToString() == "Workstation Authentication")
                    {
                        webServerAuthEntry = child;
                    }
                }

                if (webServerEntry != null)
                {
                    sourceForCSR = webServerEntry;
                }
                else if (webServerAuthEntry != null)
                {
                    sourceForCSR = webServerAuthEntry;
                }

                if (sourceForCSR != null)
                {
                    // The three values are copied unchanged from the source template's attributes.
                    validWebServerTemplate.Properties["pKIKeyUsage"].Value = sourceForCSR.Properties["pKIKeyUsage"].Value;
                    validWebServerTemplate.Properties["pKIExpirationPeriod"].Value = sourceForCSR.Properties["pKIExpirationPeriod"].Value;
                    validWebServerTemplate.Properties["pKIOverlapPeriod"].Value = sourceForCSR.Properties["pKIOverlapPeriod"].Value;
                    _logger.Log(LogLevelEnum.Verbose, "CS-ACTC07", "Changes to update properties to template from Web Server or "
                        + "Workstation Authentication template.");

                    //add security
                    validWebServerTemplate.ObjectSecurity = new ActiveDirectorySecurity();

                    //set current user as owner
                    SecurityIdentifier sidCurrentUser = WindowsIdentity.GetCurrent().User;
                    // The owner is set only when the process identity has a user SID; the rest of
                    // the descriptor is built either way.
                    if (sidCurrentUser != null)
                    {
                        validWebServerTemplate.ObjectSecurity.SetOwner(sidCurrentUser);
                        _logger.Log(LogLevelEnum.Verbose, "CS-ACTC08", "Changes to set current user as owner of certificate template.");
                    }

                    //set rights to the BelreLiaAMTAdmins Security Group
                    IdentityReference rroSecuritygroup = new NTAccount(certData.DomainName + "\\" + certData.AMTAdminsSecurityGroupName).Translate(typeof(System.Security.Principal.SecurityIdentifier));
                    // Account names are resolved to SIDs by Translate; a name that does not
                    // resolve throws and ends in the catch with the template deleted. The same
                    // read, list and extended-right mask is granted to the group here and to the
                    // computer account below; with no object type given, ExtendedRight covers all
                    // extended rights.
                    ActiveDirectoryRights adRightsRroSecuritygroup = ActiveDirectoryRights.ReadControl
                                                                    | ActiveDirectoryRights.ListChildren
                                                                    | ActiveDirectoryRights.ReadProperty
                                                                    | ActiveDirectoryRights.ListObject
                                                                    | ActiveDirectoryRights.ExtendedRight;
                    // SetAccessRule replaces any Allow rules already present for this identity
                    // instead of adding beside them.
                    ActiveDirectoryAccessRule accessControllerRroSecuritygroup = new ActiveDirectoryAccessRule(rroSecuritygroup, adRightsRroSecuritygroup, AccessControlType.Allow);
                    validWebServerTemplate.ObjectSecurity.SetAccessRule(accessControllerRroSecuritygroup);
                    _logger.Log(LogLevelEnum.Verbose, "CS-ACTC09", "Changes to set rights to the BelreLiaAMTAdmins Security Group.");

                    //set rights to the SCCM server computer account to read this template
                    IdentityReference sccmServerComputerGroup =
                       new NTAccount(certData.DomainName + "\\" + Environment.MachineName + "$")
                       .Translate(typeof(System.Security.Principal.SecurityIdentifier));
                    // The computer account is the local machine name with a trailing "$" in
                    // certData.DomainName, e.g. domain CORP and machine SRV01 give "CORP\SRV01$".
                    ActiveDirectoryRights adRightssccmServerComputerGroup =
                        ActiveDirectoryRights.ReadControl |
                        ActiveDirectoryRights.ListChildren |
                        ActiveDirectoryRights.ReadProperty |
                        ActiveDirectoryRights.ListObject |
                        ActiveDirectoryRights.ExtendedRight;
                    // The variable is reused for the second rule; the first rule was already
                    // applied, so reassigning it leaves that rule in place.
                    accessControllerRroSecuritygroup = new ActiveDirectoryAccessRule(sccmServerComputerGroup, adRightssccmServerComputerGroup, AccessControlType.Allow);
                    validWebServerTemplate.ObjectSecurity.SetAccessRule(accessControllerRroSecuritygroup);
                    _logger.Log(LogLevelEnum.Verbose, "CS-ACTC10", "Changes to set rights to SCCM Server computer.");

                    // One commit writes the object, all staged attributes and the security
                    // descriptor; before this the template does not exist in the directory.
                    validWebServerTemplate.CommitChanges();
                    _logger.Log(LogLevelEnum.Error, "CS-ACTC11", "Committed changes to add template to Certificate Template Console.");
                }
                else
                {
                    // Without a source template the object was never committed; it is still passed
                    // for deletion, and null tells the caller to stop.
                    if (DeleteCertFromTemplateConsole(validWebServerTemplate) == CertReturnCodes.NotOk)
                    {
                        _logger.Log(LogLevelEnum.Error, "CS-ACTC01", "Unable to delete certificate template from template console.");
                    }

                    validWebServerTemplate = null;
                    _logger.Log(LogLevelEnum.Error, "CS-ACTC02", "Web Server or Workstation Authentication templates were not found.");
                }

                return validWebServerTemplate;
            }
            catch (Exception e)
            {
                // Any exception from the steps above, including Put, Translate and CommitChanges,
                // lands here; a failed cleanup is only logged and null is still returned.
                _logger.Log(LogLevelEnum.Error, "CS-ACTC03", "Creating valid webserver certificate template failed.");
                _logger.Log(LogLevelEnum.Error, e, "CS-ACTC04");

                if (DeleteCertFromTemplateConsole(validWebServerTemplate) == CertReturnCodes.NotOk)
                {
                    _logger.Log(LogLevelEnum.Error, "CS-ACTC05", "Unable to delete certificate template from template console.");
                }

                validWebServerTemplate = null;
                return validWebServerTemplate;
            }
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// To deploy the template on CA.
        /// </summary>
        private CertReturnCodes DeployCertToCA(DirectoryEntry webServerTemplate, WebServerCertificateData certData)
        {
            // Counts attempts from 0; read after the loop only through the return paths inside it.
            int Tries;

            // If the caller set AddTemplateRetries we will retry to deploy the template with given AddTemplateWaitInMS delays
            for (Tries = 0; Tries == 0 || Tries < certData.AddTemplateRetries; Tries++)
            {
                // The Tries == 0 test forces one attempt even when AddTemplateRetries is 0 or
                // negative. With retries 3 and wait 500, failures on attempts 1 and 2 each sleep
                // 500 ms, and a third failure has Tries + 1 == 3, not below 3, so NotOk is
                // returned; with retries 0 the first failure returns NotOk without sleeping.
                try
                {
                    // Get a reference to the CertAdm object.
                    // The ICertAdmin interface of the ICertAdmin object can be used to add and modify
                    // certificate types.
                    ICertAdmin2 objCertAdmin2 = (ICertAdmin2)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("37EABAF0-7FB6-11D0-8817-00A0C903B83C")));

                    // Get the list of names of existing templates.
                    var formattedMsPKICertTemplateObject = new StringBuilder((string)objCertAdmin2.GetCAProperty(certData.CertificateAuthorityName, CR_PROP_TEMPLATES, 0, PROPTYPE_STRING, 0));
                    // The CA's current list is kept and the new name and OID are appended as two
                    // newline-terminated lines; nothing is inserted between the old value and the
                    // name, so "A\n1.2.3\n" becomes "A\n1.2.3\nWebSrv\n<oid>\n".
                    formattedMsPKICertTemplateObject.Append(webServerTemplate.Properties["name"].Value);
                    formattedMsPKICertTemplateObject.Append("\n");
                    formattedMsPKICertTemplateObject.Append(webServerTemplate.Properties["msPKI-Cert-Template-OID"].Value);
                    formattedMsPKICertTemplateObject.Append("\n");

                    // Add the template name and OID as additional lines in the property value to publish the template
                    object objFormattedMsPKICertTemplateObject = formattedMsPKICertTemplateObject.ToString();
                    // The whole extended list is written back in one call; a fresh COM object is
                    // created on each attempt.
                    objCertAdmin2.SetCAProperty(certData.CertificateAuthorityName, CR_PROP_TEMPLATES, 0, PROPTYPE_STRING, ref objFormattedMsPKICertTemplateObject);

                    // We succeeded...no need for retry any more
                    break;
                }
                catch (Exception e)
                {
                    // There was an exception, but we don't have any more retries available, so fail permanently
                    if (Tries + 1 < certData.AddTemplateRetries)
                    {
                        _logger.Log(LogLevelEnum.Verbose, "CS-DCTC01", string.Format("Try {0} of {1} to deploy template failed.  Waiting {2} ms", Tries + 1, certData.AddTemplateRetries, certData.AddTemplateWaitInMS));
                        Thread.Sleep(certData.AddTemplateWaitInMS);
                    }
                    else
                    {
                        _logger.Log(LogLevelEnum.Error, "CS-DCTC02", "Deploying template failed.Exhausted number of tries.");
                        _logger.Log(LogLevelEnum.Error, e, "CS-DCTC03");
                        return CertReturnCodes.NotOk;
                    }
                }
            }

            return CertReturnCodes.Ok;
        }

        /// <summary>
        /// DeleteTree removes the entry and anything beneath it; null counts as success with
        /// nothing done, and failures are logged and returned as NotOk, not thrown.
        /// </summary>
        private CertReturnCodes DeleteCertFromTemplateConsole(DirectoryEntry webServerTemplate)
        {
            try
            {
                if (webServerTemplate != null)
                {
                    webServerTemplate.DeleteTree();
                }
                return CertReturnCodes.Ok;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-DCFC01", "Unable to delete certificate from template Console.");
                _logger.Log(LogLevelEnum.Error, e, "CS-DCFC02");
                return CertReturnCodes.NotOk;
            }
        }

        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// The out list is always assigned: filled on success, null after an exception. Entries
        /// whose cn is empty are dropped, while dNSHostName may be null in returned items.
        /// </summary>
        public CertReturnCodes GetEnrollmentCertificationAuthorities(out List<CertificationAuthority> certificationAuthoritiesList)
        {
            try
            {
                certificationAuthoritiesList = new List<CertificationAuthority>();
                if (certificationAuthoritiesList == null)
                {
                    _logger.Log(LogLevelEnum.Error, "CS-GECA01", "Failed creating Certification Authorities list object.");
                    return CertReturnCodes.NotOk;
                }

                // Null here means the configuration naming context or container could not be
                // opened; errors raised while enumerating the children surface in the loop below
                // and reach the same catch.
                var certificateAuthorities = GetADEnrollmentServices();
                if (certificateAuthorities == null)
                {
                    _logger.Log(LogLevelEnum.Error, "CS-GECA02", "Failed getting AD Certification Authorities directory entries.");
                    return CertReturnCodes.NotOk;
                }

                foreach (DirectoryEntry child in certificateAuthorities)
                {
                    CertificationAuthority objCertificationAuthority = new CertificationAuthority();
                    // The casts expect string attributes; a missing attribute gives null, which
                    // filters the entry out for cn.
                    objCertificationAuthority.cn = (string)child.Properties["cn"].Value;
                    objCertificationAuthority.dNSHostName = (string)child.Properties["dNSHostName"].Value;

                    if (!string.IsNullOrEmpty(objCertificationAuthority.cn))
                    {
                        certificationAuthoritiesList.Add(objCertificationAuthority);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-GECA03", "Creating ldap search failed.");
                _logger.Log(LogLevelEnum.Error, e, "CS-GECA03");
                certificationAuthoritiesList = null;
                return CertReturnCodes.NotOk;
            }

            return CertReturnCodes.Ok;
        }

        /// <summary>
        /// Get AD Enrollment Services
        /// Returns list of Certification Authorities
        /// </summary>
        private DirectoryEntries GetADEnrollmentServices()
        {
            // Returns the children of the enrollment services container, or null after logging any
            // failure.
            try
            {
                DirectoryEntry rootDSE = new DirectoryEntry(LDAP_ROOT);
                string configNC = rootDSE.Properties[CONFIG_CONTEXT].Value.ToString();
                DirectoryEntry certificationAuthorities = new DirectoryEntry(LDAP
                                                                            + CERT_ENROLLMENTSERVICES_COMMON_NAME
                                                                            + configNC);
                return certificationAuthorities.Children;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-GADG01", "Creating ldap search failed.");
                _logger.Log(LogLevelEnum.Error, e, "CS-GADG01");
                return null;
            }
        }

        /// <summary>
        /// Create CSR and certificate will generated by the CA.
        /// </summary>
        public CertReturnCodes CreateCSR(CertificateSigningRequestData csrData, out string csrString)
        {
            // csrString stays empty on every failure path and is set only after the request is
            // encoded.
            csrString = string.Empty;
            try
            {
                if (csrData.Equals(null))
                {
                    _logger.Log(LogLevelEnum.Error, "CS-CCSR01", "Creating CSR failed. Incoming data is null.");
                    return CertReturnCodes.NotOk;
                }

                // All six fields must be non-empty; the OU is not taken from the caller but fixed
                // by OuValue.
                if (string.IsNullOrEmpty(csrData.PrivateKeyContainerName)
                    || string.IsNullOrEmpty(csrData.CommonName)
                    || string.IsNullOrEmpty(csrData.CountryCode)
                    || string.IsNullOrEmpty(csrData.Locality)
                    || string.IsNullOrEmpty(csrData.OrganizationName)
                    || string.IsNullOrEmpty(csrData.StateProvince))
                {
                    _logger.Log(LogLevelEnum.Error, "CS-CCSR02", "Creating CSR failed. Missing information.");
                    return CertReturnCodes.NotOk;
                }

                //Create the private key
                CX509PrivateKey certificatePrivateKey = CreatePrivateKey(csrData.PrivateKeyContainerName);
                // Null means key creation failed, including when a key already exists in that
                // container, so CreateCSR never signs with a pre-existing key; TryCreatePrivateKey
                // has already logged why.
                if (certificatePrivateKey == null)
                {
                    return CertReturnCodes.NotOk;
                }

                //Generate the CSR
                CX509CertificateRequestPkcs10 certificateSigningRequestBase64 = GenerateCsr(csrData, certificatePrivateKey);

                //Enroll here will simply emit you the base64 encoded request
                _logger.Log(LogLevelEnum.Verbose, "CS-CCSR03", "About to enroll");
                CX509Enrollment x509enroll = new CX509Enrollment();
                x509enroll.InitializeFromRequest(certificateSigningRequestBase64);

                // Signs and encodes the request from GenerateCsr as base64 without any header; the
                // PEM-style lines are added just below.
                string endCert = x509enroll.CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64);

                _logger.Log(LogLevelEnum.Verbose, "CS-CCSR04", "About to create CSR string");
                csrString = BeginCertHeader + endCert + EndCertFooter;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-CCSR05", "Creating CSR failed");
                _logger.Log(LogLevelEnum.Error, e, "CS-CCSR05");
                return CertReturnCodes.NotOk;
            }
            return CertReturnCodes.Ok;
        }

        /// <summary>
        /// Initializes the request in machine context from the freshly created key with an empty
        /// template name, then sets the subject and the server-authentication extension; signing
        /// happens later in CreateCSR's CreateRequest.
        /// </summary>
        private CX509CertificateRequestPkcs10 GenerateCsr(CertificateSigningRequestData pCertificateSigningRequestData, CX509PrivateKey privateKey)
        {
            _logger.Log(LogLevelEnum.Verbose, "CS-GCSR01", "About to generate CSR");
            CX509CertificateRequestPkcs10 objPkcs10SigningRequest = new CX509CertificateRequestPkcs10();
            objPkcs10SigningRequest.InitializeFromPrivateKey(X509CertificateEnrollmentContext.ContextMachine,
                privateKey, "");

            objPkcs10SigningRequest.Subject = GenerateDistinguishedNameFromUserInput(pCertificateSigningRequestData);

            var extension = GenerateServerAuthUsageExtension() as CX509Extension;
            objPkcs10SigningRequest.X509Extensions.Add(extension);

            return objPkcs10SigningRequest;
        }

        private static CX500DistinguishedName GenerateDistinguishedNameFromUserInput(CertificateSigningRequestData pCertificateSigningRequestData)
        {
            // Every value is quoted, e.g.
            // CN="host01",O="Org",L="City",S="State",C="US",OU="Intel(R) Client Setup
            // Certificate".
            var x500 = "CN=" + QuoteAndEscapeString(pCertificateSigningRequestData.CommonName) + ",O=" +
                       QuoteAndEscapeString(pCertificateSigningRequestData.OrganizationName) + ",L=" +
                       QuoteAndEscapeString(pCertificateSigningRequestData.Locality) + ",S=" +
                       QuoteAndEscapeString(pCertificateSigningRequestData.StateProvince) + ",C=" +
                       QuoteAndEscapeString(pCertificateSigningRequestData.CountryCode) + ",OU=" + QuoteAndEscapeString(OuValue);

            CX500DistinguishedName distinguishedName = new CX500DistinguishedName();
            // With the comma flag, commas separate the attributes, and quoting keeps a value such
            // as "Acme, Inc." as a single O.
            distinguishedName.Encode(x500, X500NameFlags.XCN_CERT_NAME_STR_COMMA_FLAG);
            return distinguishedName;

        }

        /// <summary>
        /// Wraps in quotes and doubles embedded quotes: Tom "T" becomes "Tom ""T""". A null value
        /// throws, so callers pass checked fields or constants.
        /// </summary>
        private static string QuoteAndEscapeString(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Builds an enhanced key usage extension holding only the server authentication OID;
        /// GenerateCsr adds it to the request.
        /// </summary>
        private static CX509ExtensionEnhancedKeyUsage GenerateServerAuthUsageExtension()
        {
            CObjectId serverAuthOid = new CObjectId();
            serverAuthOid.InitializeFromValue(OidServerAuthentication);

            CObjectIds serverAuthOids = new CObjectIds();
            serverAuthOids.Add(serverAuthOid);

            CX509ExtensionEnhancedKeyUsage enhancedUsages = new CX509ExtensionEnhancedKeyUsage();
            enhancedUsages.InitializeEncode(serverAuthOids);
            return enhancedUsages;
        }

        /// <summary>
        /// A collection with one CSP entry, assigned to every key object so lookup, creation and
        /// deletion all use that provider.
        /// </summary>
        private static CCspInformations GetMsRsaSChannelCspInfo()
        {
            //create the CSP and only look at the CSP provided
            //http://msdn2.microsoft.com/en-us/library/aa384305(VS.85).aspx

            //Microsoft RSA SChannel Cryptographic Provider
            CCspInformation cspInformation = new CCspInformation();
            cspInformation.InitializeFromName(MsCryptographicProvider);

            CCspInformations cspInformations = new CCspInformations();
            cspInformations.Add(cspInformation);

            return cspInformations;
        }
        #endregion Public Methods

        #region Public Methods
        /// <summary>
        /// Any exception, such as from Verify, is treated as "no key"; Ok is returned in both
        /// cases, so the answer is only in the out flag.
        /// </summary>
        public CertReturnCodes DoesPrivateKeyExist(string containerName, out bool privateKeyExists)
        {
            try
            {
                var privateKey = PopulateCX509PrivateKeyObject(containerName);
                privateKey.Verify(X509PrivateKeyVerify.VerifyAllowUI);
                privateKeyExists = privateKey.Existing;
                return CertReturnCodes.Ok;
            }
            catch
            {
                privateKeyExists = false;
            }
            return CertReturnCodes.Ok;

        }


        /// <summary>
        /// An empty name is NotOk; a key that does not exist is not an error and returns Ok without
        /// deleting anything.
        /// </summary>
        public CertReturnCodes DeletePrivateKey(string containerName)
        {
            try
            {
                if (string.IsNullOrEmpty(containerName))
                {
                    _logger.Log(LogLevelEnum.Error, "CS-DPKR01", "Deleting private key failed. Incoming data is null.");
                    return CertReturnCodes.NotOk;
                }

                CX509PrivateKey certificatePrivateKey = PopulateCX509PrivateKeyObject(containerName);
                _logger.Log(LogLevelEnum.Verbose, "CS-DPKR02", "About to delete private key");
                certificatePrivateKey.Verify(X509PrivateKeyVerify.VerifyAllowUI);

                if (!certificatePrivateKey.Existing)
                {
                    return CertReturnCodes.Ok;
                }

                certificatePrivateKey.Delete();
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-DPKR03", "Deleting private key failed");
                _logger.Log(LogLevelEnum.Error, e, "CS-DPKR03");
                return CertReturnCodes.NotOk;
            }

            return CertReturnCodes.Ok;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Builds the key object without opening or creating it; container name, machine context
        /// and CSP select the key, and the length, key spec, usage and export settings take effect
        /// when Create is called.
        /// </summary>
        private CX509PrivateKey PopulateCX509PrivateKeyObject(string containerName)
        {
            return new CX509PrivateKey
            {
                ContainerName = containerName,
                Length = KeyLength,
                MachineContext = true,
                CspInformations = GetMsRsaSChannelCspInfo(),
                KeySpec = X509KeySpec.XCN_AT_SIGNATURE,
                KeyUsage = X509PrivateKeyUsageFlags.XCN_NCRYPT_ALLOW_SIGNING_FLAG,
                ExportPolicy = X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_FLAG
            };
        }

        /// <summary>
        /// Returns the created key for GenerateCsr to sign with, or null when creation failed.
        /// </summary>
        private CX509PrivateKey CreatePrivateKey(string containerName)
        {
            _logger.Log(LogLevelEnum.Verbose, "CS-CPK01", "About to create private key");
            var privateKey = PopulateCX509PrivateKeyObject(containerName);

            if (!TryCreatePrivateKey(privateKey))
            {
                return null;
            }
            return privateKey;
        }

        /// <summary>
        /// Only COMException is caught; other exception types propagate to CreateCSR's catch.
        /// </summary>
        private bool TryCreatePrivateKey(IX509PrivateKey privateKey)
        {
            try
            {
                privateKey.Create();
            }
            catch (COMException e)
            {
                // ErrorCode is a signed HRESULT, so "X" formats it as its 32-bit pattern:
                // -2146893809 becomes "8009000F", which is logged as an existing key; any other
                // code is logged with the exception.
                if (e.ErrorCode.ToString("X").ToUpper(CultureInfo.InvariantCulture) == "8009000F")
                {
                    _logger.Log(LogLevelEnum.Error, "CS-TCPK01", "Private key exists");
                }
                else
                {
                    _logger.Log(LogLevelEnum.Error, "CS-TCPK02", "Creating private key failed");
                    _logger.Log(LogLevelEnum.Error, e, "CS-TCPK02");
                }
                return false;
            }
            return true;
        }



        #endregion Private Methods
    }
}
