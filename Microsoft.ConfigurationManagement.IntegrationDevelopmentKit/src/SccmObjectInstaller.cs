#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Xml;
using Torritix.CommonFramework.Logging;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.Management;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;

#endregion

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// SCCM Object Installer.<br/><br/>
    /// 
    /// Methods Exposed:<br/>
    /// SccmObjectInstaller.ProcessXmlFile - Takes in an Xml document and processes it.<br/>
    /// SccmObjectInstaller.InstallComponentsFromXmlFile - Takes in an Xml file path and process the file after checking the input parameter<br/><br/>
    /// 
    /// Additional Components:<br/>
    /// LogDir = path to where log files should be outputed
    /// siteCode = 3 char string for site code
    /// </summary>
    public partial class SccmObjectInstaller
    {
        #region Constant Components

        private const string ARCHITECTURE_STRING_X86 = "x86";
		private const string ARCHITECTURE_STRING_AMD64 = "amd64";
		private const string ARCHITECTURE_STRING_IA64 = "ia64";
		private const string ARCHITECTURE_STRING_X64 = "x64";

        /// <summary>
        /// Both file names are joined to Log.LogLocation, so the log and the cache always sit in
        /// the same directory.
        /// </summary>
        public const string INSTALLERLOGFILENAME = "_Installer.log";     // Name used for the log file created/used during the install process
        public const string INSTALLEDCOMPONENTSCACHEFILENAME = "_ComponentsInstalled.xml";  // File name to store the cache on the components installed
        /// <summary>
        /// 1001 and 1002 are the status codes InstallComponentsFromXmlFile returns for a missing
        /// file, a failed run and a parse error.
        /// </summary>
        public const int SEC_REQUEST_CREATE = 1001;
        public const int SEC_REQUEST_CREATE_CD = 1002;
        
        #endregion

        #region Class Members

        private IntegrationKitUtilities integrationUtils = new IntegrationKitUtilities();

        /// <summary>The Object that will manager connection to Connection Manager</summary>
        private WqlConnectionManager connection;

        /// <summary>Places to store server location/site code store</summary>
        private InstallerStatus status;
        private string siteCode;
        private string serverName;
        private string adminUIDir;

        /// <summary>
        /// Each aspect that is processed in the XML will be stored in within an XML document, this will be XML
        /// Formatted into something similar to an import condition that can be provided to other people for installs
        /// on other client systems.
        /// </summary>
        private XmlDocument installedComponentsXml = new System.Xml.XmlDocument();
        public XmlDocument InstalledComponentsXml
        {
            get { return installedComponentsXml; }
            set { installedComponentsXml = value; }
        }
        
        /// <summary>
        /// Directory names used to build the 'temp mount point' directory path under the temp directory.
        /// </summary>
        private const string PRODUCT_DIRECTORY_LAYER="IntegrationSuite";
        private const string MOUNT_POINT_DIRECTORY_LAYER="temp_mount_point";

        #endregion

        #region Public Accessors/Mutators

        /// <summary>The Object that will manager connection to Connection Manager</summary>
        public WqlConnectionManager Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>
        /// Gets the fully qualified path of the Windows Automated Installation Kit Tools Path.
        /// </summary>
        public static string WaikPath
        {
            get 
           {
                string returnValue = string.Empty;
                // The path is set only on a 64-bit machine with OS version 6.0; on every other
                // system this returns an empty string, so callers must handle empty.
                if (IntegrationKitUtilities.Is64BitMachine() && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
                {   //Windows 7 -- for WAIK 2.0
                    returnValue = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\ComponentStudio\6.1.7600.16385", "ServicingPath");
                    // An empty or missing registry value is returned as it is, without the x86
                    // replacement.
                    if (!string.IsNullOrEmpty(returnValue))
                    {
                        //Replace Servicing string in path to x86
                        returnValue = returnValue.Replace("Servicing", ARCHITECTURE_STRING_X86);
                    }
                }
                return returnValue; 
           }
        }

        public InstallerStatus Status
        {
            get { return status; }
            set { status = value; }
        }
        public string LogDir
        {
            get;
            set;
        }

        /// <summary>
        /// S440047: In-class variable holding the progress messages that have been generated
        /// </summary>
        private StringBuilder progressLogString = new StringBuilder();

        /// <summary>
        /// String variable to hold the last retrieved progress message
        /// </summary>
        private string lastProgressLogMessageRetrieved = string.Empty;

        #endregion
        
        #region Class Construction

        public SccmObjectInstaller()
        {
        }

        #endregion


        #region Temp Mount Point Dir methods


        /// <summary>
        /// This method gets the name of the 'temp mount point' directory.
        /// </summary>
        /// <returns>The 'temp mount point' directory name, or empty string if unable to generate the directory name.</returns>
        private String GetTempMountPointDirName()
        {
            String tempMntPtDirName = String.Empty;

            Log.Write(LogLevelEnum.Debug, "IDVKIT-GTM01", "Generating the 'temp mount point' directory name");
            try
            {
                // Get the 'temp mount point' directory name 
                string tempMntPtDirPath = Path.Combine(Path.GetTempPath(), PRODUCT_DIRECTORY_LAYER, MOUNT_POINT_DIRECTORY_LAYER);
                Log.Write(LogLevelEnum.Debug, "IDVKIT-GTM02", "Temp mount point directory path = " + tempMntPtDirPath);

                tempMntPtDirName = tempMntPtDirPath;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-GTM03", "Error! Following exception occurred during the process of generating the temp mount point directory name: " + e.ToString());
            }

            return tempMntPtDirName;
        }

        /// <summary>
        /// This method gets the name of the parent directory of 'temp mount point' directory.
        /// </summary>
        /// <returns>
        /// The parent directory name of 'temp mount point' directory, or empty string if unable
        /// to generate the directory name.
        /// </returns>
        private String GetTempMountPointDirParentDirName()
        {
            String tempMntPtDirParentDirName = String.Empty;

            Log.Write(LogLevelEnum.Debug, "IDVKIT-GPD01", "Generating the name of the parent directory of the 'temp mount point' directory");
            try
            {
                // Get the 'temp mount point' directory name 
                 String tempMntPtDirParentDirPath = Path.Combine(Path.GetTempPath(), PRODUCT_DIRECTORY_LAYER);
                 Log.Write(LogLevelEnum.Debug, "IDVKIT-GPD02", "Directory path = " + tempMntPtDirParentDirPath);

                tempMntPtDirParentDirName = tempMntPtDirParentDirPath;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-GPD03", "Error! Following exception occurred during the process of generating the name of the parent directory of the temp mount point directory: " + e.ToString());
            }

            return tempMntPtDirParentDirName;
        }

        /// <summary>
        /// This method creates the 'temp mount point' directory.
        /// </summary>
        /// <returns>On success, returns the 'temp mount point' directory name; otherwise returns empty string.</returns>
        private String CreateTempMountPointDir()
        {
            String tempMntPtDirName = String.Empty;

            Log.Write(LogLevelEnum.Debug, "IDVKIT-CTM01", "Creating the 'temp mount point' directory");
            try
            {
                // Generate the 'temp mount point' directory name
                String mntPtDirName = GetTempMountPointDirName();

                if (String.IsNullOrEmpty(mntPtDirName))
                {
                    Log.Write(LogLevelEnum.Error, "IDVKIT-CTM02", "Error! Could not get the temp mount point directory name");
                }
                else
                {
                    // Check if the temp mount point directory already exists
                    if (!Directory.Exists(mntPtDirName))
                    {
                        // Create the temp mount point directory
                        DirectoryInfo createdDir = Directory.CreateDirectory(mntPtDirName);
                        if (null == createdDir)
                        {
                            Log.Write(LogLevelEnum.Error, "IDVKIT-CTM03", "Error! Unable to create the temp mount point directory");
                        }
                        else
                        {
                            tempMntPtDirName = mntPtDirName;
                        }
                    }
                    else
                    {
                        tempMntPtDirName = mntPtDirName;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-CTM04", "Error! Following exception occurred during the process of creating the 'temp mount point' directory: " + e.ToString());
            }
            
            return tempMntPtDirName;
        }

        /// <summary>
        /// This method deletes the 'temp mount point' directory.
        /// </summary>
        /// <returns>On success, returns true; otherwise returns false.</returns>
        private bool DeleteTempMountPointDir()
        {
            bool rtn = true;

            Log.Write(LogLevelEnum.Debug, "IDVKIT-DTM01", "Deleting 'temp mount point' directory and its parent");
            try
            {
                // Generate the 'temp mount point' directory name
                String mntPtDirName = GetTempMountPointDirName();
                
                if (String.IsNullOrEmpty(mntPtDirName))
                {
                    Log.Write(LogLevelEnum.Error, "IDVKIT-DTM02", "Error! Could not get the temp mount point directory name");
                    rtn = false;
                }
                else
                {
                    // Check if directory exists
                    if (Directory.Exists(mntPtDirName))
                    {
                        // Yes, delete it
                        try
                        {
                            // The mount point folder is deleted recursively with all its contents;
                            // the parent is only tried if this step succeeded.
                            Directory.Delete(mntPtDirName, true);
                            Log.Write(LogLevelEnum.Debug, "IDVKIT-DTM03", "Successfully deleted the temp mount point directory");
                        }
                        catch (Exception e)
                        {
                            Log.Write(LogLevelEnum.Error, "IDVKIT-DTM04", String.Format("Error! Failed to delete directory: {0}; Following exception occurred: {1}", mntPtDirName, e.ToString()));
                            rtn = false;
                        }

                    }
                    
                }

                if (rtn)
                {
                    // Failing to remove the shared parent folder does not change the result; only
                    // the mount point folder itself counts.
                    if (!DeleteTempMountPointDirParentDir())
                    {
                        Log.Write(LogLevelEnum.Debug, "IDVKIT-DTM05", "Note: Could not delete the parent directory of the temp mount point directory. However, this is not a fatal error. Continue processing...");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-DTM06", "Error! Following exception occurred during the process of deleting the 'temp mount point' directory: " + e.ToString());
                rtn = false;
            }

            return rtn;
        }

        /// <summary>
        /// This method deletes the parent directory of the 'temp mount point' directory.
        /// </summary>
        /// <returns>On success, returns true; otherwise returns false.</returns>
        private bool DeleteTempMountPointDirParentDir()
        {
            bool rtn = true;

            Log.Write(LogLevelEnum.Debug, "IDVKIT-DPD01", "Deleting the parent directory of the 'temp mount point' directory");
            try
            {
                // Generate the 'temp mount point' directory's parent directory name
                String mntPtDirParentDirName = GetTempMountPointDirParentDirName();

                if (String.IsNullOrEmpty(mntPtDirParentDirName))
                {
                    Log.Write(LogLevelEnum.Error, "IDVKIT-DPD02", "Error! Could not get the name of the parent directory of the temp mount point directory");
                    rtn = false;
                }
                else
                {
                    // Check if directory exists
                    if (Directory.Exists(mntPtDirParentDirName))
                    {
                        // Yes, delete it
                        try
                        {
                            // Note: Parent dir is deleted only if empty
                            Directory.Delete(mntPtDirParentDirName, false);
                            Log.Write(LogLevelEnum.Debug, "IDVKIT-DPD03", "Successfully deleted the parent direcory of the temp mount point directory");
                        }
                        catch (Exception e)
                        {
                            Log.Write(LogLevelEnum.Error, "IDVKIT-DPD04", String.Format("Note: Failed to delete directory: {0}; However, this is not a fatal error. Following exception occurred: {1}", mntPtDirParentDirName, e.ToString())); 
                        }

                    }

                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-DPD05", "Error! Following exception occurred during the process of trying to delete the parent directory of the 'temp mount point' directory: " + e.ToString());
                rtn = false;
            }

            return rtn;
        }


        #endregion

       
        #region Disconnected Installer

        /// <summary>
        /// Adds the correct WAIK path to the environmental variables so that the tasksequence package is created correctly.
		/// Occasionally, the package will not be created correctly if the architecture is not detected.
        /// </summary>
        /// <returns>0 -> Path updated or no change needed</returns>
        /// <returns>1 -> An error occurred when attempting to update the path</returns>
        public Int32 SetWaiKPathinEnvironmentVariables()
        {
            Int32 returnStatus = 0;
            try
            {
                // The same OS and 64-bit test as WaikPath and ResetEnvironmentVariablePath; all
                // three must agree, or Reset will not undo what Set added. On any other machine
                // nothing changes and 0 is returned.
                if (IntegrationKitUtilities.Is64BitMachine() && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
                {   //Windows 7 -- for WAIK 2.0
                    string servicingPath = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\ComponentStudio\6.1.7600.16385", "ServicingPath");
                    if (!string.IsNullOrEmpty(servicingPath))
                    {
                        //Replace Servicing string in WAIK path to x86
                        servicingPath = servicingPath.Replace("Servicing", ARCHITECTURE_STRING_X86);
                        
                        //Backup Current Environment Path
                        string environmentVariablePath = Environment.GetEnvironmentVariable("path", EnvironmentVariableTarget.Machine);

                        // Replace whole path for tsenv
                        Environment.SetEnvironmentVariable("path", servicingPath + ";;" + environmentVariablePath, EnvironmentVariableTarget.Machine);
                        returnStatus = 0;
                    }
                }
            }
            catch (Exception)
            {
                returnStatus = 1;
            }

            return returnStatus;
        }

        /// <summary>
        /// Resets the environmental variables back to what they were before the addition occurred.
        /// </summary>
        /// <returns>0 -> Path reset or no change needed</returns>
        /// <returns>1 -> An error occurred when attempting to reset the path</returns>
        public Int32 ResetEnvironmentVariablePath()
        {
            Int32 returnStatus = 0;
            try
            {
                if (IntegrationKitUtilities.Is64BitMachine() && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
                {   //Windows 7 -- for WAIK 2.0
                    string servicingPath = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\ComponentStudio\6.1.7600.16385", "ServicingPath");
                    if (!string.IsNullOrEmpty(servicingPath))
                    {
                        //Replace Servicing string in WAIK path to x86
                        servicingPath = servicingPath.Replace("Servicing", ARCHITECTURE_STRING_X86);

                        //Backup Current Environment Path
                        string environmentVariablePath = Environment.GetEnvironmentVariable("path", EnvironmentVariableTarget.Machine);
                        
                        // The Set method prepends exactly servicingPath + ";;", so this search
                        // looks for that same token; if the prefix format changes in one method it
                        // must change in the other, or the entry is never removed.
                        if (environmentVariablePath.IndexOf(servicingPath + ";;") >= 0)
                        {
                            //Remove entry added at SetWaiKPathinEnvironmentVariables
                            environmentVariablePath = environmentVariablePath.Replace(servicingPath + ";;", string.Empty);

                            // Replace whole path for tsenv
                            Environment.SetEnvironmentVariable("path", environmentVariablePath, EnvironmentVariableTarget.Machine);
                            returnStatus = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
                returnStatus = 1;
            }
            
            return returnStatus;
        }
        
        /// <summary>
        /// Install Components defined in an Xml File -- to a pre-defined SCCM server
        /// </summary>
        /// <param name="configFile">XML configuration file that contains the list of objects to be created on the SCCM Server</param>
        /// <param name="logDir">log directory</param>
        /// <param name="logReturn">SCCM object data</param>
        /// <returns>int 0 -- success, non-0 failure</returns>
        public Int32 InstallComponentsFromXmlFile(string configFile, string logDir, out string logReturn, bool calledFromInstaller = true)
        {
            logReturn = string.Empty;

            int returnCode = 0;

            int returnValue = 0;
            try
            {
                SetupLogging(logDir, calledFromInstaller);
                Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX01", "Integration Kit version [" + 
                IntegrationKitUtilities.GetAssemblyVersion(typeof(SccmObjectInstaller))
                    + "], Dated [" + IntegrationKitUtilities.GetAssemblyDate(typeof(SccmObjectInstaller)) + "]");

                if (string.IsNullOrEmpty(configFile))
                {
                    logReturn = "Error! configFile parameter was null!";
                    Log.Write(LogLevelEnum.Error, "IDVKIT-ICX02", logReturn);
                    throw new ArgumentNullException("configFile");
                }
                // The path is trimmed and then stripped of every null character, not only trailing
                // ones, before File.Exists is called, so a padded buffer path can still be found.
                configFile = configFile.Trim();
                Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX03", "configFile parameter was: " + configFile);

                #region Replace null characters at the end
                Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX03", "Replacing nulls at the end of the configFile path");
                configFile = configFile.Replace("\0","");
                #endregion
                

                if (!File.Exists(configFile))
                {
                    logReturn = "Error! Xml file not found: [" + configFile + "]";
                    Log.Write(LogLevelEnum.Error, "IDVKIT-ICX08", logReturn);
                    // A missing file returns 1001, and an XML parse error below returns 1002, so a
                    // caller can tell the two apart; a failure while processing also returns 1001.
                    return SEC_REQUEST_CREATE;
                }
            

                Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX11", "Processing XML file: " + configFile);
            

                Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX13", "Current Directory: " + Directory.GetCurrentDirectory());

                XmlDocument newConfigFile = new XmlDocument();
            
                // Load the file. This is done in a try block because if something
                // is wrong with the format of the file, an exception will be thrown
                try
                {
                    newConfigFile.Load(configFile);
                }
                catch (XmlException xmlError)
                {
                    // handle error
                    logReturn = "\nError! Xml exception occurred loading the file: " + configFile + "\nException: " + xmlError.Message 
                        + "\n" + xmlError.StackTrace + "\n" + xmlError.LineNumber;

                    Log.Write(LogLevelEnum.Error, "IDVKIT-ICX14", logReturn);
                    return SEC_REQUEST_CREATE_CD;
                }


                // ProcessXmlFile's enum is cast to int only for logging; the caller receives 1001
                // for any non-zero result, not the enum value.
                returnCode = (int)this.ProcessXmlFile(newConfigFile);
                if (returnCode != 0)
                {
                    logReturn = "\nError! Processing the XML file exited with an error (" + returnCode.ToString() + ");\nFile in process: " + configFile;
                    Log.Write(LogLevelEnum.Error, "IDVKIT-ICX15", logReturn);
                    returnValue = SEC_REQUEST_CREATE;
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "IDVKIT-ICX17", "Completed processing the XML file : " + configFile);
                    logReturn = "Successfully completed processing of the XML file : " + configFile;    
                }
                // The installed components cache is written on success, on processing failure, and
                // in the catch, so partial progress is saved. FileMode.Create replaces the
                // previous file.
                if (InstalledComponentsXml != null && InstalledComponentsXml.DocumentElement != null)
                {
                    SaveLogToFile(GetInstalledComponentsCacheFullFileName(), InstalledComponentsXml.OuterXml, FileMode.Create);
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX20", "================================================================================[ ERROR ]=================");
            
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX21",  "Exception occurred during the processing of this XML. Details below.");
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX22",  ex.Message);
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX23",  ex.StackTrace);
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX24",  ex.Data.ToString());
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX25",  ex.HelpLink);
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX26",  ex.InnerException?.ToString());
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX27",  ex.Source);
                // TargetSite can be null for some exceptions, and this line would then throw
                // inside the catch; only Module is null-checked.
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX28",  "Member: " + ex.TargetSite.Module?.ToString() + "\t" + ex.TargetSite.Name);
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX29",  "Method Attributes: " + ex.TargetSite.Attributes.ToString());
                string parameters = string.Empty;
                foreach (ParameterInfo parameter in ex.TargetSite.GetParameters())
                {
                    parameters += "\n\tName & Type: " + parameter.ToString() + "\n\tAttributes:" + parameter.Attributes.ToString();
                }
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX30",  "Method Parameters: " + parameters);
                Log.Write(LogLevelEnum.Error, "IDVKIT-ICX31",  "================================================================================[ ERROR ]=================");
            
                // log the error
                logReturn = "Error. Exception occurred during the processing of the XML file : " + configFile;
                if (InstalledComponentsXml != null && InstalledComponentsXml.DocumentElement != null)
                {
                    SaveLogToFile(GetInstalledComponentsCacheFullFileName(), InstalledComponentsXml.OuterXml, FileMode.Create);
                }
                // 3 is returned for any unexpected exception, separate from the 1001 and 1002
                // codes above.
                return 3;
            }
        }

        /// <summary>
        /// This function will set log file names, log file size and logging
        /// levels.
        /// </summary>
        /// <param name="logDir">Log directory to be created/used for logs</param>
        /// <param name="calledFromInstaller">Set to false, if called for Testing.</param>
        private void SetupLogging(string logDir, bool calledFromInstaller)
        {
            // An empty logDir sends logs to the temp folder, but in installer mode
            // SetupLogForInstallerCase then sets the location to the same empty logDir.
            if (String.IsNullOrEmpty(logDir))
            {
                SetLogDirectory(Path.GetTempPath());
            }

            if (calledFromInstaller)
            {
                SetupLogForInstallerCase(logDir);
            }

            Log.Write(LogLevelEnum.Debug, "IDVKIT-SL02", "logDir is set to: " + logDir);
        }

        private void SetupLogForInstallerCase(string logDir)
        {
            // Setup logging for installer case -- this has to be same as IdvKitTest.cs methods.
			Log.LogLevel = LogLevelEnum.Debug;
			// Settings are applied before the directory so that the installer log file name and
			// header are used once the location is set.
			Log.LogFileSize = 0;
            Log.LogHeaderEnabled = true;
            Log.LogFileName = INSTALLERLOGFILENAME;

                SetLogDirectory(logDir);
        }

        private bool CalledFromInstaller(string logDir)
        {
            // Returns true only when the path contains both "Program Files" and "setup", and the
            // match is case-sensitive.
            return logDir.Contains("Program Files") && logDir.Contains("setup");
        }

        private string GetInstalledComponentsCacheFullFileName()
        {
            return System.IO.Path.Combine(Log.LogLocation, INSTALLEDCOMPONENTSCACHEFILENAME);
            
        }

        /// <summary>
        /// This method will set log directory to the dir passed in.
        /// </summary>
        /// <param name="logDir"></param>
        private void SetLogDirectory(string logDir)
        {
            Log.LogLocation = logDir;
        }

        #endregion

        #region DisconnectedInstaller
        /// <summary>
        /// Process the xml configuration file...Assumes that the connection has already been established
        /// </summary>
        /// <param name="xml">an xml doc containing the instructions</param>
        /// <returns>enum requests</returns>
        protected InstallerReturnValue ProcessXmlFile(XmlDocument xml)
        {
            // check to see if the XML config file object is null
            if (xml == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PXF01", "Error! XML document object passed in was null");
                return InstallerReturnValue.InvalidParameter;
            }

            // Check to see if the XML document is an InstallConfiguration file
            if (IntegrationKitUtilities.GetXmlNode(xml,"//InstallConfiguration") == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PXF02", "Error! XML file passed in was not a valid installer XML file.");
                return InstallerReturnValue.InvalidParameter;
            }

            // Handle the "Setup" section in the XML file
            if (SetupInstall() != 0)
            {
                return InstallerReturnValue.Error;
            }

            
            Log.Write(LogLevelEnum.Debug, "SOI-PXF03", "Beginning processing of Configuration Manager objects");


            /*************** Process ImportMofFile *****************/
            XmlNodeList mofFileList = IntegrationKitUtilities.GetXmlNodeList(xml, "//ImportMofFile");
            // A missing or empty list counts as nothing to do, not as a failure. Each section
            // stops the run at its first error, so objects created in earlier sections stay on the
            // server.
            if (mofFileList == null || mofFileList.Count == 0)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF04", "No MOF files to process.");
            }
            else
            {
                // If the return value isn't success then return from this function with the error level encountered
                if (ProcessMofFiles(mofFileList) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }


            // Now that the mof file is imported, we are able to process UpdateDialogsHelpInfo
            XmlNodeList dialogHelpInfoList = IntegrationKitUtilities.GetXmlNodeList(xml, "//UpdateDialogsHelpInfo");
            if (dialogHelpInfoList == null || dialogHelpInfoList.Count == 0)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF05", "No updates to process for DialogsHelpInfo.xml.");
            }
            else
            {
                // If the return value isn't success then return from this function with the error level encountered
                if (UpdateDialogsHelpInfo(dialogHelpInfoList) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }

            
            /*************** Process Folder***********************/
            XmlNode folderNode = IntegrationKitUtilities.GetXmlNode(xml, "//Folders");
            if (folderNode == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF06", "No folders to process.");
            }
            else
            {
                // If the return value isn't success then return from this function with the error level encountered
                if (ProcessFolders(folderNode) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }

            /********************** Process Packages, boot images and OS images *****************/
						XmlNode checkPackageNode = IntegrationKitUtilities.GetXmlNode(xml, "//Packages");
            if (checkPackageNode == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF07", "No packages, boot images, or OS images to process.");
            }
            else
            {
                if (ProcessPackages(checkPackageNode) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }

            /********************** Process drivers, driver packages and categories *****************/
            XmlNode checkDriversNode = IntegrationKitUtilities.GetXmlNode(xml, "//Drivers");
            if (checkDriversNode == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF08", "No drivers, driver packages or categories to process.");
            }
            else
            {
                if (ProcessDrivers(checkDriversNode) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }
            
            /********************** Process Custom Actions *****************/
            XmlNode actionNode = IntegrationKitUtilities.GetXmlNode(xml,"//CustomActions");
            if (actionNode == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF09", "No custom actions to process.");
            }
            else
            {
                if (ProcessCustomActions(actionNode) != 0)
                {
                    return InstallerReturnValue.Error;
                }
            }

            /********************** Process Programs for packages *****************/
            XmlNodeList programsNodeList = IntegrationKitUtilities.GetXmlNodeList(xml, "//Programs/Program");
            // This checks only for null, unlike the MOF check; an empty list just skips the loop.
            // Programs are handled last so the packages they attach to already exist.
            if (programsNodeList == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PXF10", "No Programs to process");
            }
            else
            {
                foreach (XmlNode programNode in programsNodeList)
                {
                    InstallerReturnValue retValue = AddProgramToPackage(programNode);
                    if (retValue != InstallerReturnValue.Success)
                    {
                        // The first program that fails returns its own status code, not Error, so
                        // the caller sees the specific failure.
                        return retValue;
                    }
                }
            }

            return InstallerReturnValue.Success;
        }

        public InstallerReturnValue SetupInstall()
        {
            Log.Write(LogLevelEnum.Debug, "SOI-SI01", Properties.Resources.Installer_Section_Setup);
			
			//Bug #280 - Existing package is not updated when SCCM server is relocated
			if(Connection != null)
			{
					try
					{
						Log.Write(LogLevelEnum.Debug, "SOI-SI02", "Querying for 'ServerName'");
						serverName = Connection.NamedValueDictionary["ServerName"] as string;
						if (string.IsNullOrEmpty(serverName))
						{
								Log.Write(LogLevelEnum.Error, "SOI-SI03", "Error! Attempt to query ServerName for the Configuration Manager server failed");
								return InstallerReturnValue.ConnectionInvalid;
						}
					}
					catch(Exception ex)
					{
						Log.Write(LogLevelEnum.Error, "SOI-SI04", "Error! Following exception occurred while attempting to query 'ServerName' for the Configuration Manager server: " + ex.ToString());
						return InstallerReturnValue.ConnectionInvalid;
					}
			}
			else
			{
							// With no connection, the server name is looked up and SetupConnection
							// must set Connection; the site code query below dereferences
							// Connection with no null check.
							serverName = IntegrationKitUtilities.GetConnectionServer();
                if (string.IsNullOrEmpty(serverName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-SI05", "Error! Could not get Connection Server name");
                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-SI06", "Connection Server : " + serverName);
                if (SetupConnection(serverName) != 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-SI07", "Error! Could not get a connection to the Configuration Manager server");
                    Log.Write(LogLevelEnum.Error, "SOI-SI08", "Server name: '" + serverName + "'");
                    return InstallerReturnValue.ConnectionInvalid;
                }

			}
				Log.Write(LogLevelEnum.Debug, "SOI-SI09", "Connected to the Configuration Manager server : " + serverName);

            // Get the site code for the Configuration Manager server
			try
			{
                Log.Write(LogLevelEnum.Debug, "SOI-SI10", "Querying for 'ConnectedSiteCode'");
                // The site code must come from the live connection; a null or empty value is
                // treated as an invalid connection, not a general error.
                siteCode = Connection.NamedValueDictionary["ConnectedSiteCode"] as string;
				if (string.IsNullOrEmpty(siteCode))
				{
                    Log.Write(LogLevelEnum.Error, "SOI-SI11", "Error! Attempt to query 'ConnectedSiteCode' for the Configuration Manager server failed");
					return InstallerReturnValue.ConnectionInvalid;
				}
			}
			catch(Exception ex)
			{
                Log.Write(LogLevelEnum.Error, "SOI-SI12", "Error! Following exception occuring while attempting to query 'ConnectedSiteCode' for the Configuration Manager server:\n" + ex.ToString());
				return InstallerReturnValue.ConnectionInvalid;
			}


            Log.Write(LogLevelEnum.Debug, "SOI-SI13", "Site code : '" + siteCode + "'");

            // Get the AdminUI directory
            adminUIDir = IntegrationKitUtilities.GetAdminUIDir();
            // The Admin UI folder is required before any objects are created; an empty value stops
            // the install here.
            if (string.IsNullOrEmpty(adminUIDir))
            {
                Log.Write(LogLevelEnum.Error, "SOI-SI14", "Error! Could not get Admin UI Directory value");
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-SI15", "Admin UI dir : '" + adminUIDir + "'");


            // The cache is cleared before it is reloaded, so if loading fails below,
            // InstalledComponentsXml stays null and InstallComponentsFromXmlFile skips the later
            // save, leaving the existing file as it is.
            InstalledComponentsXml = null;

            XmlDocument installedComponents = new XmlDocument();

            Log.Write(LogLevelEnum.Debug, "SOI-SI16", "Configuring the Installed Components XML file");
            // The cache path depends on Log.LogLocation, so logging must be set up before this
            // runs; a different log directory gives a different cache file.
            string installedComponentsCacheFullFileName = GetInstalledComponentsCacheFullFileName();
            if (System.IO.File.Exists(installedComponentsCacheFullFileName))
            {
                try
                {
                    // An existing cache is loaded so that items from earlier runs are kept; a
                    // cache that is not valid XML stops the whole install rather than being
                    // replaced.
                    installedComponents.Load(installedComponentsCacheFullFileName);
                    Log.Write(LogLevelEnum.Debug, "SOI-SI17", "Successfully loaded the file: " + installedComponentsCacheFullFileName);
                }
                catch (XmlException xmlEx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-SI18", "Found the file (" + installedComponentsCacheFullFileName + "), but an XML exception occurred when loading it.");
                    Log.Write(LogLevelEnum.Error, "SOI-SI18", xmlEx.Message + "\n" + xmlEx.StackTrace + "\n" + xmlEx.LineNumber);
                    return InstallerReturnValue.Error;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "SOI-SI19", "The Installed Components XML file was not found: " + installedComponentsCacheFullFileName + ". Creating a new file");
                
                // Start a new, empty installed components XML.
                string installLog = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "<InstallationLog></InstallationLog>";
                installedComponents.LoadXml(installLog);
            }

            InstalledComponentsXml = installedComponents;

            return InstallerReturnValue.Success;
        }
        
        #endregion
    }
}
