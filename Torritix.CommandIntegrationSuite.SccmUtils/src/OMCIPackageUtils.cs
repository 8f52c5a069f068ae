/*
 * Builds and publishes a Configuration Manager software package from an update file that is opened
 * as a zip archive. PopulateInformation reads the archive's package.xml manifest to derive the
 * package name, version and silent command line. When asked to, it first pushes the archive's MOF
 * file into hardware inventory through a lazily created service. Work then runs the publishing
 * sequence on a BackgroundWorker: it copies the file into a package folder, optionally deletes the
 * existing package, creates the package and its launcher program from XML templates written to
 * temporary files, and distributes content to the selected distribution points. Work and the XML
 * builders read the PackageName, VersionInfo and command line that PopulateInformation sets, and
 * they report progress and result details to the UI through ReportProgress.
 */
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Torritix.CommonFramework.Logging;
using Torritix.Common.ConfigMgrEnvironment;
using Torritix.CommandIntegrationSuite.SccmUtils;
using AdminToolkit;
using ServiceContracts.Security;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Utilites class for Torritix Command | Monitor plugin 
    /// </summary>
    public class OMCIPackageUtils
    {
        private SccmObjectInstaller sccmInstaller;
        /// <summary>
        /// Naming template. Each architecture is spliced in ahead of the architecture placeholder,
        /// the remaining placeholder then collapses to one underscore, and the version placeholder
        /// is replaced last. GetOMCIPacakges recognises published packages by the fixed prefix that
        /// comes before the placeholders.
        /// </summary>
        private const string PACKAGENAMETEMPLATE = "DCM-Package%ARCHITECTURE%%DELLVERSION%";
        private const string OSDSoftwarePackageFolderPath = "OSD\\lib\\Packages\\Deployment\\Torritix\\Client";

        /// <summary>
        /// Set once by the constructor. It supplies the server name and site code in Work and is
        /// passed to every integration-kit query, installer and distribution point call in this
        /// class.
        /// </summary>
        public WqlConnectionManager Connection;
        /// <summary>
        /// Holds the result of the most recent MOF import in PopulateInformation and is mirrored
        /// onto the package object. It keeps its earlier value when the import option is off.
        /// </summary>
        public bool MofFileImportStatus;

        public OMCIPackageUtils(ConnectionManagerBase Connection)
        {
            // The explicit cast throws InvalidCastException for any other ConnectionManagerBase
            // type, so only WQL connections can be used.
            this.Connection = (Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager)Connection;
            sccmInstaller = new SccmObjectInstaller();
        }

        /// <summary>
        /// Tells if the DUP is of valid type i.e. Torritix Open Manage Client Instrumentation package
        /// </summary>
        /// <param name="objOMCISoftwarePackage"></param>
        /// <returns>bool</returns>
        public bool isInvalidOMCIDUP(SoftwarePackage objOMCISoftwarePackage)
        {
            try
            {
                // Builds a DUP from the file on disk and negates its check, so a true result means
                // the file is not an accepted package.
                DUP dup = new DUP(objOMCISoftwarePackage.pathToExe);

                return !dup.IsValidOMCIDup();
            }
            catch (Exception e)
            {
                // Any failure to open or inspect the file, such as a missing path, is logged and
                // counted as an invalid package, so the method answers true.
                Log.Write(LogLevelEnum.Info, "SUTILS-IIO01", String.Format("An exception occurred: {0}", e.Message));
                return true;
            }
        }

        /// <summary>
        /// Populate information of the DUP 
        /// </summary>
        /// <param name="objOMCISoftwarePackage">DUP</param>
        /// <param name="MofFileImportCheckedStatus">Whether the MOF file of the DUP is to be imported into hardware inventory</param>
        public void PopulateInformation(SoftwarePackage objOMCISoftwarePackage, bool MofFileImportCheckedStatus)
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-PIF01", "Retrieve Torritix Command | Monitor package information");

            // Both entries are matched by full path inside the archive, ignoring case, so they are
            // found only when they sit at the archive root.
            string packageXML = "package.xml";
            string mofFileName = "OMCI_SMS_DEF.mof";

            // The name starts as the raw template and is filled in below. If an exception ends the
            // method early, this value is never written to the package object.
            string packageName = PACKAGENAMETEMPLATE;
            string vendorVersion = "";
            Version versionInfo = null;

            // The checked flag is stored before any archive work, so it is kept even when reading
            // the archive fails and the method returns early.
            objOMCISoftwarePackage.MofFileImportCheckedStatus = MofFileImportCheckedStatus;

            try
            {
                // Opening a file that is not a readable zip archive throws, and the catch below
                // ends the method without setting the name, version or command line. The using
                // block disposes the archive when the manifest has been read.
                using (ZipArchive archive = ZipFile.Open(objOMCISoftwarePackage.pathToExe, ZipArchiveMode.Read))
                {
                    // FirstOrDefault gives null for a missing entry. A missing manifest then
                    // throws at Open below, while a missing MOF throws only when import is
                    // requested.
                    var result = archive.Entries.FirstOrDefault(x => x.FullName.Equals(packageXML, StringComparison.OrdinalIgnoreCase));
                    var mofFile = archive.Entries.FirstOrDefault(x => x.FullName.Equals(mofFileName, StringComparison.OrdinalIgnoreCase));

                    // The MOF file is read and pushed to the server only when the user checked the
                    // import option.
                    if (MofFileImportCheckedStatus)
                    {
                        // The whole MOF text is read into a string and passed on through
                        // ImportHardwareInventory and SetUpMofFileData to the service call.
                        StreamReader reader = new StreamReader(mofFile.Open());
                        string mofFileContent = String.Empty;
                        mofFileContent = reader.ReadToEnd();
                        Log.Write(LogLevelEnum.Debug, "SUTILS-PIF_HII01", "Mof File received for Hardware Inventory");
                        
                        // ImportHardwareInventory returns the literal "Success" only when the
                        // service import succeeds and "false" in every other case, so this exact
                        // string comparison is the only success test.
                        if (ImportHardwareInventory(mofFileContent) == "Success")
                        {
                            Log.Write(LogLevelEnum.Info, "SUTILS-PIF_HII02", "Hardware Inventory Successfully Imported");
                            // The class field and the package object get the same result. Work
                            // later reads the package object's copy to choose the MOF status line
                            // in its details report.
                            MofFileImportStatus = true;

                            objOMCISoftwarePackage.MofFileImportStatus = MofFileImportStatus;
                        }
                        else
                        {
                            // A failed setup, a failed import and an exception inside the import
                            // all land here as a plain failure.
                            Log.Write(LogLevelEnum.Info, "SUTILS-PIF_HII03", "Hardware Inventory failed to Import");
                            MofFileImportStatus = false;

                            objOMCISoftwarePackage.MofFileImportStatus = MofFileImportStatus;
                        }
                    }


                    XmlTextReader xmlreader = new XmlTextReader(result.Open());
                    // Setting XmlResolver to null on both the reader and the document stops any
                    // external DTD or entity named in the manifest from being fetched while the
                    // manifest loads.
                    xmlreader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlreader);

                    // The // path selects OperatingSystem elements at any depth in the manifest.
                    XmlNodeList operatingSystems = doc.SelectNodes("//OperatingSystem");
                    // The array is sized for all matched elements, even those that have no osArch
                    // attribute.
                    string[] archs = new string[operatingSystems.Count];
                    int counter = 0;
                    foreach (XmlNode os in operatingSystems)
                    {
                        // Elements without osArch do not advance counter, so the slots they would
                        // have used stay null at the end of the array.
                        if (os.Attributes["osArch"] != null)
                        {
                            archs[counter++] = os.Attributes["osArch"].Value;
                        }
                    }

                    // The HashSet removes duplicate architectures and merges all null slots into
                    // one null entry, which the loop below skips along with empty strings. For
                    // example, osArch values x64 and x64 plus one element without the attribute
                    // give the set {x64, null}.
                    HashSet<string> uniqueSet = new HashSet<string>(archs);
                    archs = new string[uniqueSet.Count];
                    uniqueSet.CopyTo(archs);
                    counter = 0;
                    for (; counter < archs.Length; counter++)
                    {
                        if (archs[counter] != null && archs[counter] != "")
                        {
                            // Each pass writes "_" and the architecture ahead of a fresh
                            // placeholder, so the next architecture follows it. With the single
                            // architecture x64, the name becomes "DCM-Package_x64%ARCHITECTURE%"
                            // followed by the version placeholder. Architectures appear in the
                            // set's enumeration order, not necessarily in manifest order.
                            packageName = packageName.Replace("%ARCHITECTURE%", "_" + archs[counter] + "%ARCHITECTURE%");
                        }
                    }

                    // Collapses the last placeholder to one underscore. With x64 this gives
                    // "DCM-Package_x64_", and with no architectures at all it gives
                    // "DCM-Package_", each before the version placeholder.
                    packageName = packageName.Replace("%ARCHITECTURE%", "_");

                    // Stays empty when the manifest has no SoftwareComponent element or that
                    // element lacks the version attribute read below.
                    string dspVersion = "";

                    // SelectSingleNode returns the first SoftwareComponent in document order, and
                    // only that element's attributes are read.
                    if (doc.SelectSingleNode("//SoftwareComponent") != null && doc.SelectSingleNode("//SoftwareComponent").Attributes["torritixVersion"] != null)
                    {
                        dspVersion = doc.SelectSingleNode("//SoftwareComponent").Attributes["torritixVersion"].Value;
                    }

                    if (doc.SelectSingleNode("//SoftwareComponent") != null && doc.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"] != null)
                    {
                        // This value feeds VersionInfo, while the attribute read above feeds the
                        // package name, so the two versions can differ.
                        vendorVersion = doc.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"].Value;
                    }

                    // The version from the manifest's torritixVersion attribute ends the name. For
                    // example, version 1.2 gives "DCM-Package_x86_x64_1.2". If the attribute is
                    // absent, the name ends with "_".
                    packageName = packageName.Replace("%DELLVERSION%", dspVersion);
                    // Version needs at least major and minor parts, such as "1.2". An empty value
                    // from a missing attribute, or a single number such as "5", throws, and the
                    // catch returns before anything below runs.
                    versionInfo = new Version(vendorVersion);
                }
            }
            catch (Exception exc)
            {
                // Returning here leaves PackageName, VersionInfo and CommandLineToLaunch as they
                // were. The caller gets no signal beyond this log entry, although a requested MOF
                // import may already have run.
                Log.Write(LogLevelEnum.Info, "SUTILS-PIF04", String.Format("An exception occurred: {0}", exc.Message));
                return;
            }

            // The name serves as both the display name and the unique name. Work uses
            // UniquePackageName in its failure and distribution reports.
            objOMCISoftwarePackage.PackageName = objOMCISoftwarePackage.UniquePackageName = packageName;
            objOMCISoftwarePackage.VersionInfo = versionInfo;
            // Only the file name is kept, which matches the name Work gives the copy in the
            // package folder. For example, a path ending in pkg.exe gives "pkg.exe /s".
            objOMCISoftwarePackage.CommandLineToLaunch = Path.GetFileName(objOMCISoftwarePackage.pathToExe) + " /s";

            Log.Write(
                LogLevelEnum.Debug,
                "SUTILS-PIF02",
                String.Format(
                    "Torritix Command | Monitor package name: {0}",
                    objOMCISoftwarePackage.PackageName));
            Log.Write(
                LogLevelEnum.Debug,
                "SUTILS-PIF02",
                String.Format(
                    "Torritix Command | Monitor package version info: {0}",
                    objOMCISoftwarePackage.VersionInfo));
            Log.Write(
                LogLevelEnum.Debug,
                "SUTILS-PIF02",
                String.Format(
                    "Torritix Command | Monitor command line to launch: {0}",
                    objOMCISoftwarePackage.pathToExe));
            Log.Write(LogLevelEnum.Info, "SUTILS-PIF03", "Successfully retrieved Torritix Command | Monitor package information");

        }

        /// <summary>
        /// Fetches all the Torritix Open Manage Client Instrumentation packages from the Configuration Manager server.
        //  This list can be used to determine whether the data of the packae to be published need to be updated or not
        /// </summary>
        /// <returns></returns>
        public List<SoftwarePackage> GetOMCIPacakges()
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-GOP01", "Retrieve Torritix Command | Monitor packages");
            var objOMCISoftwarePackageList = new List<SoftwarePackage>();

            // Enumerates every software package the connection can see and keeps those whose name
            // contains the prefix PopulateInformation builds.
            foreach (
                var pkgSource in
                    IntegrationKitUtilities.GetAllPackagesByType(
                        Connection,
                        IntegrationKitUtilities.PackageType.SoftwarePackage))
            {
                //Filtering out only the Torritix Command | Monitor Packages  by name - can't filter by source, doesn't work in this version of  SCCM
                if (pkgSource["Name"].StringValue.Contains("DCM-Package"))
                {
                    // Built from the server's Version and PkgSourcePath properties.
                    var objOMCISoftwarePackage = new SoftwarePackage(pkgSource["Version"].StringValue, pkgSource["PkgSourcePath"].StringValue);
                    // The server name goes into both name fields, so IsPackagePresent can match it
                    // against a freshly derived name.
                    objOMCISoftwarePackage.PackageName = objOMCISoftwarePackage.UniquePackageName = pkgSource["Name"].StringValue;

                    Log.Write(
                        LogLevelEnum.Debug,
                        "SUTILS-GOP02",
                        String.Format(
                            "Torritix Command | Monitor package name: {0}",
                            objOMCISoftwarePackage.PackageName));

                    objOMCISoftwarePackageList.Add(objOMCISoftwarePackage);
                }
            }

            Log.Write(
                LogLevelEnum.Info,
                "SUTILS-GOP03",
                String.Format("Successfully retrieved Torritix Command | Monitor packages: {0}", objOMCISoftwarePackageList.Count));

            // An empty list means no matching package exists, not that the query failed. A failed
            // query throws from this method.
            return objOMCISoftwarePackageList;

        }

        public bool IsPackagePresent(string PackageName, List<SoftwarePackage> objOMCISoftwarePackageList)
        {           
            // Exact, case-sensitive match on PackageName that returns true when at least one entry
            // matches. A null list makes Find throw.
            return objOMCISoftwarePackageList.Find(delegate (SoftwarePackage foundPackage) { return foundPackage.PackageName == PackageName; }) == null ? false : true;
        }

        /// <summary>
        /// Install configuration read by InstallComponentsFromXmlFile. It creates a client-packages
        /// folder and a software distribution package placed in it. ProcessSoftwarePackageXML
        /// replaces the three percent-delimited placeholders, and the source path is marked as
        /// relative to the site UNC share.
        /// </summary>
        private const string _OMCICreatePackageTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Created=""2007-10-23T12:00:00.000Z"">
                  <InstallActions>
                    <Folders>     
                      <Folder Action=""Create"" ID=""TORRITIX_CLIENT_FOLDER"">
                        <Name>Torritix Client Packages</Name>
                        <ObjectType>Package</ObjectType>
                      </Folder>
                    </Folders>
                   
                    <Packages>
                      <SWDPackage Action=""Create"" ID=""OMCI_PACKAGE"">
                        <Name>%OMCIPACAKGENAME%</Name>
                        <Description>Torritix Open Manage Client Instrumentation provides system management for Torritix Client Systems </Description>
                        <Version>%VERSION%</Version>
                        <Manufacturer>Torritix</Manufacturer>
                        <PackageType>PACKAGE</PackageType>
                        <PkgSourcePath IsRelative=""true"" RelativeTo=""SiteUncShare"">%SOURCEPATH%</PkgSourcePath>
                        <Folder Action=""Create"" FolderName=""TORRITIX_CLIENT_FOLDER"" />
                      </SWDPackage>
                    </Packages>
                  </InstallActions>
                </InstallConfiguration>";

        /// <summary>
        /// Same package definition with a Delete action and no folder element, so it removes a
        /// package matching the name, version and source path it is given.
        /// </summary>
        private const string _OMCIDeletePackageTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
            <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Deleted=""2007-10-23T12:00:00.000Z"">
              <StatusText>Removing Torritix Open Manage Client Instrumentation package</StatusText>
              <InstallActions>
                <Packages>
                  <SWDPackage Action=""Delete"" ID=""OMCI_PACKAGE"">
                    <Name>%OMCIPACAKGENAME%</Name>
                    <Description>Torritix Open Manage Client Instrumentation provides system management for Torritix Client Systems</Description>
                    <Version>%VERSION%</Version>
                    <Manufacturer>Torritix</Manufacturer>
                    <PackageType>PACKAGE</PackageType>
                    <PkgSourcePath IsRelative=""true"" RelativeTo=""SiteUncShare"">%SOURCEPATH%</PkgSourcePath>
                  </SWDPackage>
                </Packages>
              </InstallActions>
             </InstallConfiguration>";

        /// <summary>
        /// Process software package xml template into a full xml file.
        /// If create is true, the package will be installed otherwise, it will be removed
        /// </summary>
        /// <param name="objOMCISoftwarePackage">DUP</param>
        /// <param name="create">True for installing, False to uninstall the package. Basically this says whether the file
        /// has to be created for install or uninstall</param>
        /// <returns>The name of the xml file contianing the information needed to create the Package</returns>
        public string ProcessSoftwarePackageXML(SoftwarePackage objOMCISoftwarePackage, bool create)
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-PSX01", "Process software package xml");
            string packageTemplate = "";

            // Both templates use the same placeholders, so the one replacement chain below serves
            // either choice.
            if (create)
            {
                packageTemplate = _OMCICreatePackageTemplate;
            }
            else
            {
                packageTemplate = _OMCIDeletePackageTemplate;
            }

            // VersionInfo must be set or ToString throws NullReferenceException, which Work's
            // catch reports. PkgSourcePath is the folder Work assigns just before its first call
            // here.
            packageTemplate = packageTemplate.Replace("%OMCIPACAKGENAME%", objOMCISoftwarePackage.PackageName).Replace("%VERSION%", objOMCISoftwarePackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", objOMCISoftwarePackage.PkgSourcePath);

            // GetTempFileName creates an empty .tmp file with a unique name, which is then renamed
            // to .xml and filled with the template.
            FileInfo temporaryFileInfo = new FileInfo(System.IO.Path.GetTempFileName());

            // MoveTo also updates this FileInfo, so FullName below refers to the renamed file.
            temporaryFileInfo.MoveTo(temporaryFileInfo.FullName.Replace(".tmp", ".xml"));
            // Appends to the empty renamed file, so the file ends up holding exactly the filled
            // template.
            File.AppendAllText(temporaryFileInfo.FullName, packageTemplate);
            Log.Write(LogLevelEnum.Info, "SUTILS-PSX02", String.Format("Successfully processed package xml: {0}", temporaryFileInfo.FullName));

            // The caller passes this path to ProcessSoftwarePackage, which performs the actual
            // install or removal.
            return temporaryFileInfo.FullName;
        }

        /// <summary>
        /// Now installs the software package into ConfigMgr server.
        /// </summary>
        /// <param name="FileName">The xml file containing the Torritix Command | Monitor package install information</param>
        /// <returns></returns>
        public bool ProcessSoftwarePackage(String FileName)
        {
            bool returnValue = true;
            int result = 0;
            string logFilePath;

            // A new installer bound to this class's connection is created for each call.
            SccmObjectInstallerTorritixExtensions objInstaller = new SccmObjectInstallerTorritixExtensions(this.Connection);

            Log.Write(LogLevelEnum.Debug, "SUTILS-PSW01", String.Format("Installing components from XML file: {0}", FileName));

            // InstallComponentsFromXmlFile returns 0 on success. Any other value is logged and
            // mapped to false, and exceptions from the installer are not caught here.
            if ((result = objInstaller.InstallComponentsFromXmlFile(FileName, objInstaller.LogDir, out logFilePath, false)) != 0)
            {
                Log.Write(LogLevelEnum.Debug, "SUTILS-PSW02", String.Format("Failed to install components from XML file: {0}", result));
                returnValue = false;
            }

            Log.Write(LogLevelEnum.Info, "SUTILS-PSW03", String.Format("Successfully installed components with a return value: {0}", returnValue));

            // Work turns a false result into an exception, and ProcessProgramForPackage passes it
            // through as its own result.
            return returnValue;
        }

        /// <summary>
        /// Used to delete the package and all the associated information from the ConfigMgr Server
        /// It just generates the XML file containging that information and calld the RunPackage to delete the package
        /// </summary>
        /// <param name="SoftwarePackage">DUP</param>
        /// <returns>The file containing information to delete the Torritix Command | Monitor package</returns>
        public string DeleteSoftwarePackageXML(SoftwarePackage SoftwarePackage)
        {
            // Produces the same file as ProcessSoftwarePackageXML with create set to false, but
            // without logging. Passing the returned path to ProcessSoftwarePackage is what removes
            // the package.
            var packageTemplate = _OMCIDeletePackageTemplate;

            // Has the same preconditions as the create path: VersionInfo must not be null and
            // PkgSourcePath should already be set.
            packageTemplate = packageTemplate.Replace("%OMCIPACAKGENAME%", SoftwarePackage.PackageName).Replace("%VERSION%", SoftwarePackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", SoftwarePackage.PkgSourcePath);

            FileInfo temporaryFileInfo = new FileInfo(Path.GetTempFileName());
            temporaryFileInfo.MoveTo(temporaryFileInfo.FullName.Replace(".tmp", ".xml"));
            File.AppendAllText(temporaryFileInfo.FullName, packageTemplate);

            return temporaryFileInfo.FullName;
        }

        /// <summary>
        /// Program definition attached to an existing package by its PackageID.
        /// ProcessProgramForPackage fills in the program name, command, package ID and description.
        /// </summary>
        private const string _ProgramTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
            <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Deleted=""2007-10-23T12:00:00.000Z"">
              <StatusText>Adding programs to packages</StatusText>
              <InstallActions>
                <Programs>
                            <Program>
                                <ProgramName>%PROGRAMNAME%</ProgramName>
                                <CommandLine>%COMMAND%</CommandLine>
                                <PackageID>%EXISTINGPACKAGEID%</PackageID>
                                <Description>%DESCRIPTION%</Description>
                                <WorkingDirectory>%WORKINGDIRECTORY%</WorkingDirectory>
                            </Program>
                </Programs>
            </InstallActions>
         </InstallConfiguration>";

        /// <summary>
        /// Adds a program to the Torritix Command | Monitor package. 
        /// Since we now install the package into all the DPs and create a package for each different 
        /// Architecture and Torritix Command | Monitor version, we now need to create an associated program to be able to
        /// deploy it to the clients
        /// </summary>
        /// <param name="objOMCISoftwarePackage">DUP</param>
        /// <returns></returns>
        public bool ProcessProgramForPackage(SoftwarePackage objOMCISoftwarePackage)
        {
            bool returnValue = true;

            Log.Write(
                LogLevelEnum.Debug,
                "SUTILS-PPP01",
                String.Format("Process Torritix Command | Monitor package: {0}", objOMCISoftwarePackage));
            

            // A null package returns false before any server query or temporary file is made.
            if (objOMCISoftwarePackage == null)
            {
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP02", "Torritix Command | Monitor software package object passed in is null");
                return false;
            }
 
            try
            {
                
                var programTemplate = _ProgramTemplate;

                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP03", String.Format("Command line to launch: {0}", objOMCISoftwarePackage.CommandLineToLaunch));
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP03", String.Format("Path to Exe: {0} ", objOMCISoftwarePackage.pathToExe));
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP03", String.Format("Package source path: {0}", objOMCISoftwarePackage.PkgSourcePath));
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP03", String.Format("Package name: {0}", objOMCISoftwarePackage.PackageName));
                // ToString throws when VersionInfo is null, and the catch below then returns
                // false.
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP03", String.Format("Package version info: {0}", objOMCISoftwarePackage.VersionInfo.ToString()));


                // Looks the package up by both name and version, so only the package just created
                // from this object's fields matches. This is why Work calls this method only after
                // the create step succeeds.
                IResultObject packageName = IntegrationKitUtilities.GetPackageByName(Connection, objOMCISoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.SoftwarePackage, objOMCISoftwarePackage.VersionInfo.ToString());

                // A null result means no package with this name and version exists on the server.
                if (packageName == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-PPP04", "Unable to get the package name");
                    return false;
                }

                if (Array.FindAll(packageName.PropertyNames, x => x.Equals("PackageID")) == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-PPP05", "Unable to find Package ID");
                    return false;
                }

                // The found package's PackageID is what ties the new program to it in the
                // template.
                var existingPackageId = packageName["PackageID"].StringValue;
                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP06", String.Format("Package ID: {0}", existingPackageId));

                // The program runs the command line built by PopulateInformation, such as "pkg.exe
                // /s", against the package content.
                programTemplate = programTemplate.Replace("%EXISTINGPACKAGEID%", existingPackageId).Replace("%PROGRAMNAME%", "Torritix Command | Monitor Launcher").Replace("%COMMAND%", objOMCISoftwarePackage.CommandLineToLaunch).Replace("%DESCRIPTION%", "Torritix Command | Monitor program launcher");

                Log.Write(LogLevelEnum.Debug, "SUTILS-PPP07", "Creating temp XML file");

                // Uses the same temporary-file steps as ProcessSoftwarePackageXML: a unique .tmp
                // file is renamed to .xml and filled with the program definition.
                FileInfo temporaryFileInfo = new FileInfo(Path.GetTempFileName());
                temporaryFileInfo.MoveTo(temporaryFileInfo.FullName.Replace(".tmp", ".xml"));
                File.AppendAllText(temporaryFileInfo.FullName, programTemplate);

                Log.Write(LogLevelEnum.Info, "SUTILS-PPP08", String.Format("Successfully created temp XML file: {0}", temporaryFileInfo.FullName));

                // The program file is installed the same way as a package file, so this method
                // returns the installer's success flag.
                returnValue = ProcessSoftwarePackage(temporaryFileInfo.FullName);
            }
            catch (Exception e)
            {
                // Any exception, including a failed lookup or a file error, is logged and returned
                // as false. Work then turns that false into its own exception.
                Log.Write(LogLevelEnum.Info, "SUTILS-PPP09", String.Format("An exception occurred: {0}", e.Message));
                returnValue = false;
            }
            Log.Write(LogLevelEnum.Info, "SUTILS-PPP10", String.Format("Successfully processed with a return value of: {0}", returnValue));

            return returnValue;
        }

        /// <summary>
        /// This method calls all the other method here to do the actual process of cenerating teh package, installing it into the DPs
        /// , updating the exsiting packages if necessary
        /// This is the main method called to process the package.
        /// It also reports the progress to the UI through the BackGroundWorker 
        /// </summary>
        /// <param name="objOMCISoftwarePackage">The DUP</param>
        /// <param name="toDelete">A flag to determine whether there are any other packages that have to be updated</param>
        /// <param name="distributionPoints">The DPs to distribute this package to</param>
        /// <param name="backgroundWorker">This method is run in the Background Worker, this argument is the background worker that runs this method</param>
        public void Work(SoftwarePackage objOMCISoftwarePackage, bool toDelete, List<String> distributionPoints, BackgroundWorker backgroundWorker)
        {
            try
            {
                // The connection's named values supply the provider server and connected site
                // code. The as cast yields null for a missing or non-string value, which the check
                // below rejects.
                string providerMachine = Connection.NamedValueDictionary["ServerName"] as string;
                string siteCode = Connection.NamedValueDictionary["ConnectedSiteCode"] as string;
                string defaultShare;

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR01", String.Format("Server name: {0}", providerMachine));
                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR01", String.Format("Site code: {0}", siteCode));

                

                if (string.IsNullOrEmpty(providerMachine) || string.IsNullOrEmpty(siteCode))
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR02", "Either server name or site code is empty");
                    // Thrown straight into this method's catch, which builds the failure report
                    // for the UI.
                    throw new Exception("Error in creating the path to the default share");
                }

                // For example, server CM01 and site code ABC give \\CM01\SMS_ABC.
                defaultShare = string.Format(@"\\{0}\SMS_{1}", providerMachine, siteCode);
                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR03", String.Format("Default share: {0}", defaultShare));

                // The first argument is the worker's percentage. ProgressInformation carries the
                // message, optional details and its own percentage for the UI.
                backgroundWorker.ReportProgress(20, new ProgressInformation("Copying Contents to Package Directory", "", 20));

                string pathToSource = objOMCISoftwarePackage.PackageFolderPath;
                // Each derived name gets its own folder under PackageFolderPath, so packages for
                // different architecture sets or versions do not share content.
                pathToSource = Path.Combine(pathToSource, objOMCISoftwarePackage.PackageName);

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR04", String.Format("Torritix Command | Monitor package Directory: {0}", pathToSource));

                if (Directory.Exists(pathToSource))
                {
                    Log.Write(LogLevelEnum.Debug, "SUTILS-WOR05", "Deleting previously existing package directory");
                    // The recursive delete clears every file left by an earlier run for the same
                    // name before the folder is recreated.
                    Directory.Delete(pathToSource, true);
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR06", "Successfully deleted package directory");
                }

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR07", String.Format("Create package directory: {0}", pathToSource));
                try
                {
                    Directory.CreateDirectory(pathToSource);
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR08", "Successfully created package directory");
                }
                catch (Exception e)
                {
                    // A failure to create the folder is only logged. The copy below then fails and
                    // the outer catch reports it.
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR09", String.Format("An exception occurred: {0}", e.Message));
                }

              
                string source = objOMCISoftwarePackage.pathToExe;

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR10", "Copy Torritix Command | Monitor DUP file to Package directory");
                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR11", String.Format("Source: {0}", source));
                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR12", String.Format("Destination: {0}", Path.Combine(pathToSource, Path.GetFileName(source))));

                // File.Copy without an overwrite flag throws IOException if the destination
                // already exists, which the freshly emptied folder prevents.
                File.Copy(source, Path.Combine(pathToSource, Path.GetFileName(source)));

                Log.Write(LogLevelEnum.Info, "SUTILS-WOR13", "Successfully copied");

                // Must be set before ProcessSoftwarePackageXML, which writes it into the template.
                // It equals pathToSource above.
                objOMCISoftwarePackage.PkgSourcePath = Path.Combine(objOMCISoftwarePackage.PackageFolderPath, objOMCISoftwarePackage.PackageName);

                Log.Write(
                    LogLevelEnum.Debug,
                    "SUTILS-WOR14",
                    String.Format(
                        "Set package source path to the final source path: {0}",
                        objOMCISoftwarePackage.PkgSourcePath));

                //This part deletes the old package if there's any and then goes ahead and  installs the package into the CM server


                if (toDelete)
                {
                    // The delete XML is built from this same object, so it targets a package with
                    // the new package's name, version and source path before that package is
                    // created again.
                    Log.Write(LogLevelEnum.Debug, "SUTILS-WOR15", "Deleting existing package");

                    backgroundWorker.ReportProgress(35, new ProgressInformation("Deleting old Package", "", 35));
                    // ProcessSoftwarePackageXML writes the temporary file and
                    // ProcessSoftwarePackage installs it. A false result becomes an exception so
                    // the outer catch builds the failure report.
                    if (!ProcessSoftwarePackage(this.ProcessSoftwarePackageXML(objOMCISoftwarePackage, false)))
                    {
                        Log.Write(LogLevelEnum.Info, "SUTILS-WOR16", "Failed to delete existing package");
                        throw new Exception("Error in deleting the old package");
                    }
               
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR17", "Successfully deleted the existing package");
                    backgroundWorker.ReportProgress(50, new ProgressInformation("Successfully Deleted the old package", "", 50));
                }

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR18", "Creating new package");

                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating the  New Package", "", 65));
                // Creation has to succeed before the program step, because
                // ProcessProgramForPackage needs to find the package by name and version.
                if (!ProcessSoftwarePackage(this.ProcessSoftwarePackageXML(objOMCISoftwarePackage, true)))
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR19", "Failed to create the new package");
                    throw new Exception("Error in creating the New Package");
                }

                Log.Write(LogLevelEnum.Info, "SUTILS-WOR20", "Successfully created the new Package");
                backgroundWorker.ReportProgress(65, new ProgressInformation("Created the New Package", "", 70));

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR21", "Creating an associated program for the Torritix Command | Monitor Package");
                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating an associated program for the Torritix Command | Monitor package", "", 75));
                // A false result covers a missing package, a lookup error and a failed install
                // alike, and each ends in the catch below.
                if (!ProcessProgramForPackage(objOMCISoftwarePackage))
                {
                    throw new Exception("Error in creating the program for the package");
                }

                Log.Write(LogLevelEnum.Info, "SUTILS-WOR22", "Successfully created an associated program for the Torritix Command | Monitor package");

                backgroundWorker.ReportProgress(75, new ProgressInformation("Created the program for the package", "", 75));

                // The list starts with one section holding the source path and version.
                var detailsSectionList = new List<DetailsSection>();
                var detailsSection = new DetailsSection();

                // The MOF status line appears only when PopulateInformation was asked to import,
                // and it reflects the result that method recorded.
                if (objOMCISoftwarePackage.MofFileImportCheckedStatus)
                {
                    if (objOMCISoftwarePackage.MofFileImportStatus)
                    {
                        detailsSection.SectionContent = "\n\n\nPackage Source :" + objOMCISoftwarePackage.PkgSourcePath + "\nVersion :" +
                                                        objOMCISoftwarePackage.VersionInfo + "\nMof File Import Status :Successful";
                        detailsSectionList.Add(detailsSection);
                    }
                    else
                    {
                        detailsSection.SectionContent = "\n\n\nPackage Source :" + objOMCISoftwarePackage.PkgSourcePath + "\nVersion :" +
                                                        objOMCISoftwarePackage.VersionInfo + "\nMof File Import Status :Unsuccessful";
                        detailsSectionList.Add(detailsSection);
                    }

                }
                else
                {
                    detailsSection.SectionContent = "\n\n\nPackage Source :" + objOMCISoftwarePackage.PkgSourcePath + "\n\tVersion :" +
                                                    objOMCISoftwarePackage.VersionInfo;
                    detailsSectionList.Add(detailsSection);

                }

        

                // This is the first report that carries details. Distribution reports later send
                // their own lists.
                backgroundWorker.ReportProgress(85, new ProgressInformation("Successfully created the Torritix Command | Monitor Package in Configuration Manager", "", detailsSectionList, 85)
                        );

                Log.Write(LogLevelEnum.Debug, "SUTILS-WOR23", "Distribute package content to Distribution points (if any selected); selected count = " + distributionPoints.Count.ToString());

                // Stays true when no distribution points are selected, so the closing success
                // report is still sent.
                bool wasUpdatePkgSuccessful = true;

                if (distributionPoints.Count > 0)
                {
                    backgroundWorker.ReportProgress(90, new ProgressInformation("Distributing Package Content to Distribution Point(s)", "", 90));

                    IResultObject pkgInfo;
                    // The package is looked up again by name and version to obtain the ID that
                    // distribution needs.
                    pkgInfo = IntegrationKitUtilities.GetPackageByName(Connection, objOMCISoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.SoftwarePackage, objOMCISoftwarePackage.VersionInfo.ToString());
                    if (Array.FindAll(pkgInfo.PropertyNames, s => s.Equals("PackageID")) == null)
                    {
                        Log.Write(LogLevelEnum.Info, "SUTILS-WOR24", "Error in retrieving package ID");

                        detailsSection = new DetailsSection();
                        detailsSection.SectionTitle = "Update content to Distributed point(s) failed: " + objOMCISoftwarePackage.PackageName;
                        detailsSection.SectionContent = "\nError: Unable to retrieve package ID. (See log file for more information.)\n";
                        detailsSectionList.Add(detailsSection);

                        // Reports completion at 100 with the failure section, and the closing
                        // success report below is skipped.
                        backgroundWorker.ReportProgress(100, new ProgressInformation("Update content to Distributed point(s) failed", "See Details for more information", "", 100));
                        wasUpdatePkgSuccessful = false;
                    }
                    else
                    {
                        var PkgID = pkgInfo["PackageID"].StringValue;
                        // ManageAndUpdatePackage sends its own report, 95 on success or 100 on
                        // failure. Its result decides whether the closing success report is sent.
                        wasUpdatePkgSuccessful = ManageAndUpdatePackage(backgroundWorker, PkgID, objOMCISoftwarePackage.UniquePackageName, distributionPoints);
                    }
                }
                // On a distribution failure, the 100 report has already come from
                // ManageAndUpdatePackage or the branch above, so nothing more is reported here.
                if (wasUpdatePkgSuccessful)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR25", "Torritix Command | Monitor Package successfully created in Config Manager");
                    backgroundWorker.ReportProgress(100, new ProgressInformation("Torritix Command | Monitor Package successfully created in Configuration Manager.", "See Details for more information", "", 100));
                }
            }
            catch (Exception e)
            {
                // Every step's exception ends here and is reported to the UI rather than rethrown,
                // so the worker sees the method finish normally.
                Log.Write(LogLevelEnum.Info, "SUTILS-WOR26", String.Format("An exception occurred: {0}", e.Message));

                var detailsSectionList = new List<DetailsSection>();
                var detailsSection = new DetailsSection();

                detailsSection.SectionTitle = "Torritix Command | Monitor Package Creation Failed: " + objOMCISoftwarePackage.UniquePackageName;
                // e.ToString includes the exception type and stack trace, so the details show
                // where the step failed.
                detailsSection.SectionContent = "\nPackage Source :   " + objOMCISoftwarePackage.PkgSourcePath + "\n\tVersion :    " + objOMCISoftwarePackage.VersionInfo.ToString()
                    + "\n\nError: Torritix Command | Monitor package creation failed. The following exception occurred.\n" +
                        "       (Also see the " + Torritix.CommandIntegrationSuite.SccmUtils.Properties.Resources.ProductName + " log file for more information.)" +
                        "\n\n\t" + e.ToString() + "\n";

                detailsSectionList.Add(detailsSection);

                backgroundWorker.ReportProgress(100, new ProgressInformation("Exception occurred", "See Details for more information", detailsSectionList,100));
            }
        }

        /// <summary>
        /// After installing the  package, this function will distribute the package to the selected DPs(if any)
        /// if the package already exists and there are changes, this function will also update the contents teh package 
        /// to the DP
        /// </summary>
        /// <param name="backgroundWorker">The background workder for the UI</param>
        /// <param name="PkgID">Package Id to update</param>
        /// <param name="uniquePackageName">current unique package name</param>
        /// <param name="distributionPoints">List of DPs to distribute this package to </param>
        /// <returns>Whether the content distribution was sucssful or not</returns>
        private bool ManageAndUpdatePackage(BackgroundWorker backgroundWorker, String PkgID, String uniquePackageName, List<String> distributionPoints)
        {
            var returnValue = true;

            Log.Write(
                LogLevelEnum.Debug,
                "SUTILS-MUP01",
                String.Format(
                    "Update package contents to the distribution point(s) for package ID: {0}",
                    PkgID));

            var detailsSectionList = new List<DetailsSection>();
            // A single section collects the numbered list of distribution points and is reported
            // whether distribution succeeds or fails.
            var detailsSection = new DetailsSection();

            try
            {
                var dp = new DistributionPoint(Connection);

                // The returned map pairs each distribution point with a flag. Only points flagged
                // true are listed in the details.
                Dictionary<String, bool> dpMap = dp.AssignPackageToDistributionPoints(PkgID, distributionPoints);
                IResultObject pkgInfo;
                // A null result from UpdateTheDP is the only outcome here that marks the update as
                // failed.
                pkgInfo = IntegrationKitUtilities.UpdateTheDP(Connection, PkgID, IntegrationKitUtilities.PackageType.SoftwarePackage);
                // The counter advances for every entry, so each listed point keeps its position in
                // the map. For example, entries A true, B false and C true are listed as "(1)A"
                // and "(3)C".
                var i = 1;
                foreach (var dpDistr in dpMap)
                {
                    if (dpDistr.Value)
                    {
                        Log.Write(
                            LogLevelEnum.Debug,
                            "SUTILS-MUP02",
                            String.Format("Distribution point: {0}, {1}", dpDistr.Key, dpDistr.Value));

                        detailsSection.SectionContent += "\n\t(" + i + ")" + dpDistr.Key;
                    }

                    i++;
                }

                // Points flagged false are left out of the list but do not by themselves make the
                // method fail.
                if (pkgInfo == null)
                {
                    Log.Write(
                        LogLevelEnum.Info,
                        "SUTILS-MUP03",
                        String.Format(
                            "Failed to update the distribution point(s) for package ID: {0}",
                            uniquePackageName));

                    returnValue = false;
                }
            }
            catch (Exception e)
            {
                // An exception from assignment or update also counts as failure. The details then
                // show any points listed before it.
                Log.Write(LogLevelEnum.Info, "SUTILS-MUP04", String.Format("An exception occurred: {0}", e.Message));
                returnValue = false;
            }

            if (returnValue)
            {
                Log.Write(
                    LogLevelEnum.Info,
                    "SUTILS-MUP05",
                    "Successfully updated package content to distribution point(s)");

                // The title is set only after the list is complete, and it names the points
                // appended above.
                detailsSection.SectionTitle = "Distributed Package Content to below Distribution Point(s)";
                detailsSectionList.Add(detailsSection);

                backgroundWorker.ReportProgress(95, new ProgressInformation("Successfully distributed Package Content to Distribution Point(s)", "", detailsSectionList, 95));
            }
            else
            {
                Log.Write(
                    LogLevelEnum.Info,
                    "SUTILS-MUP06",
                    "Failed to distribute package content to Distribution point(s)");

                detailsSection.SectionTitle = "Update content to Distributed point(s) failed for package: " + uniquePackageName;
               // The error text is appended after any points already listed, so the failure report
               // shows both.
               detailsSection.SectionContent += "\n\nError: Updating of content to distribution point(s) failed.\n\tSee see the "+ Torritix.CommandIntegrationSuite.SccmUtils.Properties.Resources.ProductName + " log file for more information.";
               detailsSectionList.Add(detailsSection);

                backgroundWorker.ReportProgress(100, new ProgressInformation("Failed to distribute Package Content to Distribution Point(s)", "See Details for more information", detailsSectionList,100));
            }

            // Work uses this value to decide whether to send its closing success report.
            return returnValue;
        }

        /// <summary>
        /// Imports the Hardware Inventory into Config Manager
        /// </summary>
        /// <param name="mofFile"></param>
        /// <returns></returns>
        private string ImportHardwareInventory(string mofFile)
        {
            Log.Write(LogLevelEnum.Info, "SUTILS-IHI01", "Importing hardware inventory");
            try
            {
                // The data object is filled by SetUpMofFileData before any import call.
                var mofFileData = new ServiceContracts.Sccm.MofFileData();

                // Collect all the relevant data into the classData struct so it  could be passed into the service
                if (!SetUpMofFileData(ref mofFileData, mofFile))
                {
                    // A failed setup returns before any import is attempted.
                    Log.Write(LogLevelEnum.Info, "SUTILS-IHI02", "Error: Failed to extend hardware inventory in ConfigMgr");
                    return "false";
                }
                // Passes through the "Success" or "false" string from the import, which
                // PopulateInformation compares exactly.
                string ExtHWInv = ImportHardwareInventoryMofFile(mofFileData);

                return ExtHWInv;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-IHI03", "Error encountered while trying to imp[ort hardware inventory");
                Log.Write(LogLevelEnum.Info, exc, "SUTILS-IHI04");
                // Exceptions become "false", so PopulateInformation records a failed import
                // instead of ending its own work.
                return "false";
            }
        }

        /// <summary>
        /// Creates a mofFileData struct and fills up all the fields neecessary to import the mof file
        /// </summary>
        /// <param name="mofFileData">This struct that will be filled up with the details of the mof file needed to Import it</param>
        /// <param name="mofFile">The mof File</param>
        /// <returns>Whether the mofFileData struct was set up successfully or not</returns>
        private bool SetUpMofFileData(ref ServiceContracts.Sccm.MofFileData mofFileData, string mofFile)
        {
            // Fields are written through the ref parameter, so the caller's mofFileData keeps any
            // fields set before a later step returns false. The caller must check the result.
            bool returnValue = true;
            try
            {
                // Collect all the relevant data into the MofFileData struct
                string serverName = Torritix.Common.ConfigMgrEnvironment.EnvironmentConfig.GetLocalSmsProviderMachineName();
                // The server name comes from the local provider machine lookup, not from this
                // class's Connection. The same name is used for both the import data and the site
                // code query.
                mofFileData.ServerName = serverName;
                mofFileData.ServerUserName = String.Empty;
                mofFileData.ServerPassword = String.Empty.ToSecureString();
                mofFileData.MofFile = mofFile;

                // Set up SCCM server data for getting site code
                ServiceContracts.Sccm.SccmServerData serverData = new ServiceContracts.Sccm.SccmServerData();
                // A separate server data object is used only to ask the service for the site code.
                serverData.ServerName = serverName;
                serverData.ServerUserName = String.Empty;
                serverData.ServerPassword = String.Empty.ToSecureString();

                string siteCode;
                // Any return code other than SUCCESS ends setup with false, and the password is
                // disposed first.
                if (ISccmService.GetSmsSiteCode(serverData, out siteCode) != ServiceContracts.Sccm.SccmReturnCodes.SUCCESS)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-SMFD01", "Error: Failed to get SMS site code. Unable to set up MOF file data");
                    serverData.ServerPassword.Dispose();
                    return false;
                }

                // A blank site code is also a failure, because the import call passes it as the
                // target site.
                if (String.IsNullOrWhiteSpace(siteCode))
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-SMFD02", "Error: SMS site code value is null or white space. Unable to set up MOF file data");
                    return false;
                }

                // The lookup password is disposed once the site code has been obtained.
                serverData.ServerPassword.Dispose();

                // Set only after both checks pass, so on any false return the site code field is
                // left as it was.
                mofFileData.SiteCode = siteCode;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Info, "IHI-SUMFD03", "Error encountered while trying to set up MOF file data");
                Log.Write(LogLevelEnum.Info, exc, "IHI-SUMFD03");
                returnValue = false;
            }

            // False here comes only from the catch. The earlier checks return false directly.
            return returnValue;
        }

        /// <summary>
        /// Imports the Mof File into Config Manager
        /// </summary>
        /// <param name="mofFileData">Data structure that holds the data relevant to the mof file to import</param>
        /// <returns></returns>
        private string ImportHardwareInventoryMofFile(ServiceContracts.Sccm.MofFileData mofFileData)
        {
            try
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-IHIMF01", "Importing the hardware inventory class MOF file into ConfigMgr");
                // The site code is passed both inside mofFileData and as a separate argument. Only
                // a SUCCESS return code counts as an import.
                if (ISccmService.ImportHWInventoryClass(mofFileData, mofFileData.SiteCode) != ServiceContracts.Sccm.SccmReturnCodes.SUCCESS)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-IHIMF02", "Error: Failed to import MOF file");
                    return "false";
                }
                Log.Write(LogLevelEnum.Debug, "SUTILS-IHIMF03", "Successfully imported MOF file");
                // This exact string is what PopulateInformation tests for.
                return "Success"; 
                
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-IHIMF04", "Error encountered while trying to import MOF file");
                Log.Write(LogLevelEnum.Info, exc, "SUTILS-IHIMF05");
                return "false";
            }
        }

        private AdminToolkit.ServiceFactory _serviceFactory;
        /// <summary>
        /// The factory is created on first access and reused afterwards.
        /// </summary>
        private AdminToolkit.ServiceFactory ServiceFactory
        {
            get { if (_serviceFactory == null) { _serviceFactory = new AdminToolkit.ServiceFactory(); } return _serviceFactory; }
        }


        private ServiceContracts.Sccm.ISccmService _iSccmService;
        /// <summary>
        /// The service is created once from the factory and reused, so the site code lookup and the
        /// MOF import share one instance.
        /// </summary>
        private ServiceContracts.Sccm.ISccmService ISccmService
        {
            get { if (_iSccmService == null)  { _iSccmService = ServiceFactory.CreateSccmService(); } return _iSccmService; }
        }
    }
}
