using DirectoryServices = System.DirectoryServices;
using ServiceProcess = System.ServiceProcess;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security;
using System.Collections.Generic;
using System.Xml;
using ServiceContracts.Rcs;
using ServiceContracts.Logging;
using ServiceContracts.Security;

namespace RcsServices
{
    /// <summary>
    /// This class performs all the WMI work for the RCS TLS Endpoint Configuration
    /// </summary>
    public class TlsProfileService: ITlsProfileService
    {
        /// <summary>
        /// Provisioning error logger
        /// </summary>
        private IProvisioningLogger _logger;

        /// <summary>
        /// The DMTF compliant namespace for RCS TLS
        /// </summary>
        private const string _intelProfileNamespace = @"\root\Intel_RCS_Editor";

        /// <summary>
        /// Name of embedded RCS TLS profile XML file
        /// </summary>
        private const string _embeddedRcsTlsProfileFilename = "RcsServices.SupportFiles.RcsTlsProfile.xml";

        /// <summary>
        /// Default name of updated RCS TLS profile XML file
        /// </summary>
        private const string _defaultUpdatedRcsTlsProfileFilename = "RcsTlsProfileUpdated.xml";

        /// <summary>
        /// An 8 character string that fits the needs of the tls profile password string mask
        /// </summary>
        private const string PASSWORD_MASK = "********";

        /// <summary>
        /// Constructor - Initialize the class
        /// </summary>
        public TlsProfileService(IProvisioningLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Gets the TLS Profile based on the specified profile data.
        /// </summary>
        /// <param name="tlsProfileData">The Tls Profile base class.</param>
        /// <returns></returns>
        public string GetProfile(BaseTlsProfileData tlsProfileData)
        {
            // Null both when no profile has this name and when the WMI query itself failed. The
            // name returned is the caller's, not the stored ElementName.
            if(QueryForRcsProfile(tlsProfileData) != null)
            {
                try
                {
                    // Return our RCS profile name
                    return tlsProfileData.ProfileName;
                }
                catch (ManagementException mgmtExc)
                {
                    HandleException(mgmtExc);
                }
            }
            return null;
        }

        /// <summary>
        /// Add a TLS profile
        /// If a profile with the same name already exists, nothing is added
        /// </summary>
        /// <param name="profileData">Data to be added</param>
        /// <returns></returns>
        public RcsReturnCodes AddProfile(AddTlsProfileData profileData)
        {
            RcsReturnCodes returnCode = RcsReturnCodes.Unsuccessful;
            try
            {
                // Only add the profile if it does not exist yet in RCS
                if (GetProfile(profileData) != null)
                {
                    _logger.Log(LogLevelEnum.Error, "TPS-AP01", $"Error: Cannot add the RCS profile " +
                        $"because a profile with the same name already exists in RCS: {profileData.ProfileName}");
                    return RcsReturnCodes.Unsuccessful;
                }

                _logger.Log(LogLevelEnum.Debug, "TPS-AP02", "Add the new profile to RCS");

                // Create a new profile instance
                ManagementObject instance = GetNewRcsProfileInstance(profileData);

                // For some reason ElementName is not set by default in RCS so we'll just set it to be the same as the profile
                SetElementNameToProfileName(instance, profileData.ProfileName);

                // Find boilerplate XML text, or use input from the user
                string tlsProfileText = string.Empty;
                // A null, empty or whitespace-only path selects the embedded template.
                if (!string.IsNullOrWhiteSpace(profileData.XmlTlsFilePath))
                {
                    // Get text from the filepath
                    tlsProfileText = File.ReadAllText(profileData.XmlTlsFilePath);
                }
                else
                {
                    // Use the default RCS TLS profile XMl from the embedded file: RcsTlsProfile.xml
                    tlsProfileText = GetEmbeddedRcsTlsProfileXmlFileString();
                }

                // Replace necessary boilerplate XML with respective profile data
                ReplaceBoilerplateTlsXmlWithProfileData(instance, tlsProfileText, profileData);

                // Do the add/save
                returnCode = SaveNewRcsProfile(instance);
                // The XML copy below is written whether or not the save succeeded.
                if (returnCode == RcsReturnCodes.Successful)
                {
                    _logger.Log(LogLevelEnum.Error, "TPS-AP03", $"Successfully added the new profile to RCS: {profileData.ProfileName}");
                }
                else
                {
                    _logger.Log(LogLevelEnum.Error, "TPS-AP04", $"Unable to add the new profile to RCS: {profileData.ProfileName}");
                }

                // Determine if we need to make a copy of the RCS profile XML
                if (profileData.ShouldCaptureRcsProfileXml)
                {
                    // Make a reference to our data
                    string rcsProfileXmlData = instance["Text"] as string;

                    // Pre-process our output path and ensure we have an output file to create
                    string updatedRcsTlsProfileFilePath = PreprocessUpdatedRcsTlsProfileFilePath(profileData.UpdatedRcsTlsProfileFilePath);

                    // Spit out the file
                    if (!string.IsNullOrEmpty(updatedRcsTlsProfileFilePath))
                    {
                        WriteRcsProfileXmlDataToFile(rcsProfileXmlData, updatedRcsTlsProfileFilePath);
                    }
                }

            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "TPS-AP05", "Error occurred while trying to add new profile to RCS");
                _logger.Log(LogLevelEnum.Error, e, "TPS-AP05");
                returnCode = RcsReturnCodes.Unsuccessful;
            }

            return returnCode;
        }

        /// <summary>
        /// Deletes the TLS profile.
        /// </summary>
        /// <param name="tlsProfileData">The Tls Profile base class.</param>
        public void DeleteProfile(BaseTlsProfileData tlsProfileData)
        {
            // Look for the profile
            ManagementObject instance = QueryForRcsProfile(tlsProfileData);
            // A missing profile is a silent no-op; WMI errors are logged, not thrown.
            if (instance != null)
            {
                // Remove the profile from RCS
                try
                {
                    instance.Delete();
                }
                catch (ManagementException mgmtExc)
                {
                    HandleException(mgmtExc);
                }
            }
        }

        /// <summary>
        /// Save the new RCS Profile with all updated values including DNS Name address, etc.
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        private RcsReturnCodes SaveNewRcsProfile(ManagementObject instance)
        {
            // Set the put options so that it does create only
            var putOptions = new PutOptions();
            // CreateOnly makes Put fail rather than overwrite when an instance with the same key
            // already exists, which covers a clash the ElementName check cannot see.
            putOptions.Type = PutType.CreateOnly;
            
            try
            {
                // Attempt to set the parent's values
                instance.Put(putOptions);
                return RcsReturnCodes.Successful;
            }
            catch (ManagementException mgmtExc)
            {
                _logger.Log(LogLevelEnum.Error, "TPS-SNRP01", $"The attempt to 'put'/add the profile to RCS failed: {instance["ElementName"] as string}");
                HandleException(mgmtExc);
            }
            return RcsReturnCodes.Unsuccessful;
        }

        /// <summary>
        /// This method replaces any boilerplate XML in our RCS TLS profile's 'Text' element with specific profile data
        /// It also consumes user credentials if present
        /// </summary>
        /// <param name="instance">The parent management object that can be saved after setting its child fields</param>
        /// <param name="tlsProfileText">The TLS profile XML as text</param>
        /// <param name="profileData">User supplied profile data</param>
        private void ReplaceBoilerplateTlsXmlWithProfileData(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            // Each step parses and re-serializes the whole document and changes only the first
            // element with that tag. A tag absent from the template leaves the text unchanged.
            tlsProfileText = ReplaceProfileName(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceMEbxPassword(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceKerberosSid(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceADOU(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceCertificationAuthorityTarget(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceCertificateTemplate(instance, tlsProfileText, profileData);
            tlsProfileText = ReplaceAdminPassword(instance, tlsProfileText, profileData);

            // Generate a random string used for both the TLS Server Certificate and Certificate ID
            string newCertificateId = GenerateRandomIdUpToNineDigitsLong();
            // Only the instance's Text property changes here; nothing is saved until
            // SaveNewRcsProfile.
            tlsProfileText = ReplaceCertificateId(instance, tlsProfileText, newCertificateId);
            instance["Text"] = tlsProfileText;
        }

        /// <summary>
        /// This method generates a new ID by taking up to the first 9 digits of a 32-bit unsigned integer value
        /// </summary>
        /// <returns></returns>
        private string GenerateRandomIdUpToNineDigitsLong()
        {
            // GetNonZeroBytes makes every byte 1 to 255, so the value is at least 0x01010101 =
            // 16843009 (8 digits) and at most 4294967295 (10 digits).
            var rngCryptoServiceProvider = new System.Security.Cryptography.RNGCryptoServiceProvider();
            byte[] randomBytes = new byte[4];
            rngCryptoServiceProvider.GetNonZeroBytes(randomBytes);
            string longFormOfCertificateID = BitConverter.ToUInt32(randomBytes, 0).ToString();

            // The ID is therefore 8 or 9 digits; 4294967295 becomes "429496729".
            return longFormOfCertificateID.Substring(0, longFormOfCertificateID.Length >= 9 ? 9 : longFormOfCertificateID.Length);
        }

        private string ReplaceCertificateId(ManagementObject instance, string tlsProfileText, string newId)
        {
            // Replace both the <TLSServerCertificate> node and <CertificateId> node with the same newly generated ID
            return ReplaceInXml(ReplaceInXml(tlsProfileText, "TLSServerCertificate", newId), "CertificateId", newId);
        }

        private string ReplaceADOU(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            return ReplaceInXml(tlsProfileText, "ADOU", profileData.ADOU);
        }

        private string ReplaceAdminPassword(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            // Null passwords throw here only if the tag is present, since the new text is trimmed
            // inside the match.
            return ReplaceInXml(tlsProfileText, "AdminPassword", profileData.AdminPassword.ToUnsecureString());
        }

        private string ReplaceMEbxPassword(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            return ReplaceInXml(tlsProfileText, "MEbxPassword", profileData.MEbxPassword.ToUnsecureString());
        }

        private string ReplaceCertificationAuthorityTarget(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            return ReplaceInXml(tlsProfileText, "CertificationAuthorityTarget", profileData.CertificationAuthorityName);
        }

        private string ReplaceCertificateTemplate(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            return ReplaceInXml(tlsProfileText, "CertificateTemplate", profileData.CertificateTemplateName);
        }

        /// <summary>
        /// A blank username falls back to the current user's SID; a name the domain does not know
        /// gives null and aborts AddProfile.
        /// </summary>
        private string ReplaceKerberosSid(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            var user = SecurityService.GetUserFromUserName(profileData.UsernameForKerberosSid);
            if (user == null)
            {
                throw new Exception($"Error encountered while trying to replace KerberosSID element in RCS profile XML. Unable to get a UserPrinciple object " +
                    $"based on the following username: {profileData.UsernameForKerberosSid}");
            }
            return ReplaceInXml(tlsProfileText, "KerberosSID", user.Sid.ToString());
        }

        private string ReplaceProfileName(ManagementObject instance, string tlsProfileText, AddTlsProfileData profileData)
        {
            return ReplaceInXml(tlsProfileText, "RCSProfileName", profileData.ProfileName);
        }

        /// <summary>
        /// Sets the element name to profile name.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="profileName"></param>
        private void SetElementNameToProfileName(ManagementObject instance, string profileName)
        {
            instance["ElementName"] = profileName;
        }

        /// <summary>
        /// Get new RCS profile instance.
        /// </summary>
        /// <param name="profileData"></param>
        /// <returns></returns>
        private ManagementObject GetNewRcsProfileInstance(AddTlsProfileData profileData)
        {
            var managementScope = GetManagementScope(_intelProfileNamespace, profileData);
            ManagementClass rcsProfileClass = new ManagementClass(managementScope, new ManagementPath("RCS_Profile"), null);
            ManagementObject instance = rcsProfileClass.CreateInstance();

            return instance;
        }

        /// <summary>
        /// This method replaces XML based on XML tag name and instance ID for a given document.
        /// An instance ID of 0 can be passed in as a paramter if you want to replace a specific TAG at the 0 index.
        /// </summary>
        /// <param name="XmlText">XML text.</param>
        /// <param name="XmlTagName">XML tag name.</param>
        /// <param name="NewTextForTag">New text for tag.</param>
        /// <param name="InstanceID">Instance ID. Default value is set to 0.</param>
        /// <returns></returns>
        private static string ReplaceInXml(string XmlText, string XmlTagName, string NewTextForTag, int InstanceID = 0)
        {           
            // A null new value throws only when the tag occurs, because Trim runs only on the
            // chosen match.
            XmlDocument Document = new XmlDocument();
            int Current = 0;

            //Don't resolve external DTDs
            Document.XmlResolver = null;

            //Load XML doc from text
            Document.LoadXml(XmlText);

            //Search for all nodes that match the tag name
            XmlTextWriter TextWriter;
            // GetElementsByTagName matches the qualified name, so a prefixed element does not
            // match a bare tag name. InstanceID counts matches in document order.
            foreach (XmlNode Node in Document.GetElementsByTagName(XmlTagName))
            {
                //If this is the instance we want change
                if (Current == InstanceID)
                {
                    //Replace inner text of XML node
                    Node.InnerText = NewTextForTag.Trim();
                }
                Current++;
            }

            //Create a StringWriter to output XML
            StringWriter Output = new StringWriter();

            //Setup a TextWriter to write XML data to StringWriter
            TextWriter = new XmlTextWriter(Output);

            //Write entire document into TextWriter
            Document.WriteTo(TextWriter);

            //Return the XML text from StringWriter class
            return Output.ToString();
        }

        /// <summary>
        /// This method performs a WQL query against the RCS server
        /// and finds the profile matching the profile name
        /// </summary>
        /// <param name="tlsProfileData">The Tls Profile base class.</param>
        /// <returns>the matching profile or null if there is no match</returns>
        private ManagementObject QueryForRcsProfile(BaseTlsProfileData tlsProfileData)
        {
            // Define a WQL query string to allow us to find the profile
            string queryString = @"SELECT * FROM RCS_Profile";
            var managementScope = GetManagementScope(_intelProfileNamespace, tlsProfileData);
            var wqlObjectQuery = new WqlObjectQuery(queryString);
            var searcher = new ManagementObjectSearcher(managementScope, wqlObjectQuery);

            // return null if this class isn't available on the system
            try
            {
                // Get() runs the query; the loop below runs it a second time.
                if (searcher.Get().Count == 0)
                {
                    return null;
                }

                foreach (ManagementObject mo in searcher.Get())
                {
                    // The comparison ignores case. An instance without ElementName is skipped. Any
                    // exception other than ManagementException also ends the search with null.
                    if (mo.GetPropertyValue("ElementName")?.ToString().ToLower() == tlsProfileData.ProfileName.ToLower())
                    {
                        // Return only the instance where the TLS Profile name matches with the profile name
                        return mo;
                    }
                }
            }
            catch (ManagementException mgmtExc)
            {
                HandleException(mgmtExc);
            }
            catch
            {
            }
            // If we got here, that mean the profile doesn't exist
            return null;
        }

        /// <summary>
        /// Handle a ManagementException from a WMI method
        /// </summary>
        /// <param name="mgmtExc"></param>
        private void HandleException(ManagementException mgmtExc)
        {
            // ErrorInformation carries the extended WMI status; without it only the base exception
            // message is available.
            if (mgmtExc.ErrorInformation != null && mgmtExc.ErrorInformation["StatusCode"] != null)
            {
                _logger.Log(LogLevelEnum.Error, "RS-TPS01", "Error Code: " + mgmtExc.ErrorInformation["StatusCode"].ToString());
                _logger.Log(LogLevelEnum.Error, "RS-TPS02", "Error Description: " + (string)mgmtExc.ErrorInformation["Description"]);
            }
            else
            {
                _logger.Log(LogLevelEnum.Error, "RS-TPS03", "Error: " + mgmtExc.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Build a management scope with the appropriate credentials from options
        /// </summary>
        /// <param name="scopePath">The path of the scope (namespace)</param>        
        /// <returns></returns>
        private ManagementScope GetManagementScope(string scopePath, BaseTlsProfileData tlsProfileData)
        {
            ConnectionOptions connectionOptions = new ConnectionOptions();
            // PacketPrivacy encrypts every packet, which covers the password sent below.
            connectionOptions.Authentication = AuthenticationLevel.PacketPrivacy;

            if (tlsProfileData.IsRemote)
            {
                // Credentials are used only for remote scopes because WMI rejects explicit
                // credentials on local connections.
                if (tlsProfileData.HasCredentials)
                {
                    connectionOptions.Username = tlsProfileData.Username;
                    connectionOptions.Password = tlsProfileData.Password.ToUnsecureString();
                }

                // The remote path is "\\" plus RcsAddress followed by the namespace path; a local
                // scope uses the namespace path alone.
                return new ManagementScope(@"\\" + tlsProfileData.RcsAddress + scopePath, connectionOptions);
            }
            else
            {
                return new ManagementScope(scopePath, connectionOptions);
            }
        }

        /// <summary>
        /// This pre-processes our output path and ensures the output folder is created in preparation for serialization of the updated RCS TLS Profile XML
        /// </summary>
        public string PreprocessUpdatedRcsTlsProfileFilePath(string updatedRcsTlsProfileFilePath)
        {
            // Validate filepath; create it if not supplied
            string returnPath = string.Empty;
            // With no path the default file name is relative to the process's current directory.
            if (string.IsNullOrEmpty(updatedRcsTlsProfileFilePath))
            {
                returnPath = _defaultUpdatedRcsTlsProfileFilename;
            }
            else
            {
                returnPath = updatedRcsTlsProfileFilePath;
            }

            // Determine if we need to create directory stub
            try
            {
                // Create directory stub
                var dir = Path.GetDirectoryName(returnPath);
                // A bare file name has an empty directory part, so nothing is created.
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "TPS-PURTPFP01", $"Exception encountered while trying to create the directory path for " +
                    $"the following file: {updatedRcsTlsProfileFilePath}");
                _logger.Log(LogLevelEnum.Error, e, "TPS-PURTPFP02");
                // An empty return tells AddProfile to skip writing the file.
                returnPath = string.Empty;
            }

            return returnPath;
        }

        /// <summary>
        /// This method will take the copy of the XML we got from RCS and save it to a file
        /// </summary>
        /// <param name="rcsProfileXmlData"></param>
        /// <param name="updatedRcsTlsProfileFilePath"></param>
        private void WriteRcsProfileXmlDataToFile(string rcsProfileXmlData, string updatedRcsTlsProfileFilePath)
        {
            try
            {
                // Mask passwords in the file we are dumping to disk
                rcsProfileXmlData = ReplaceInXml(rcsProfileXmlData, "AdminPassword", PASSWORD_MASK);
                rcsProfileXmlData = ReplaceInXml(rcsProfileXmlData, "MEbxPassword", PASSWORD_MASK);

                // Load the updated doc into XmlDocument and write it out to disk
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(rcsProfileXmlData);

                // A null encoding writes UTF-8; an existing file at the path is overwritten.
                var xmlTextWriter = new XmlTextWriter(updatedRcsTlsProfileFilePath, null);
                xmlTextWriter.Formatting = Formatting.Indented;
                doc.Save(xmlTextWriter);
                xmlTextWriter.Close();
                _logger.Log(LogLevelEnum.Debug, "TPS-WRPXDTF01", $"Created the following file: {updatedRcsTlsProfileFilePath}");
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "TPS-WRPXDTF02", $"Exception encountered while trying to create following file: {updatedRcsTlsProfileFilePath}");
                _logger.Log(LogLevelEnum.Error, e, "TPS-WRPXDTF03");
            }
            
        }

        /// <summary>
        /// This method attempts to get the RCS TLS profile XML file out of the current assembly from an
        /// embedded resource file. It returns string.empty if we are unable to find the embedded file.
        /// </summary>
        /// <returns></returns>
        private string GetEmbeddedRcsTlsProfileXmlFileString()
        {
            // Make a reference to our return value
            string embeddedRcsTlsProfileXmlText = string.Empty;

            try
            {
                // Get the assembly that's currently being executed, and see if it contains our profile so we can read it into a string
                var currentAssembly = Assembly.GetExecutingAssembly();
                List<string> resources = new List<string>(currentAssembly.GetManifestResourceNames());
                // Manifest resource names are the default namespace plus folder and file name
                // joined by dots, so this name must track the file's location in the project.
                if (resources.Contains(_embeddedRcsTlsProfileFilename))
                {
                    // Get the namespace-to-path converted embedded file and read it into a string
                    using (StreamReader fileReader = new StreamReader(currentAssembly.GetManifestResourceStream(_embeddedRcsTlsProfileFilename)))
                    {
                        embeddedRcsTlsProfileXmlText = fileReader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "TPS-GERTPXFS01", "An exception occurred while trying to access and read the embedded RCS TLS profile template file");
                _logger.Log(LogLevelEnum.Error, e, "TPS-GERTPXFS01");
            }
            // Empty when the resource is missing or could not be read.
            return embeddedRcsTlsProfileXmlText;
        }
    }
}
