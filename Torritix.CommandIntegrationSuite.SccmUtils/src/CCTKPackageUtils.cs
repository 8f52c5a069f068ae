/*
 * Turns a self-contained configuration executable (SCE) into a Configuration Manager software
 * package with a launcher program, and also lists, deletes and distributes such packages.
 * CreateCCTKPackage extracts the SCE into a random temp folder, adds a batch wrapper and picks a
 * command line. PopulateInformation reads the name and version from package.xml. Work then copies
 * the folder to PackageFolderPath\PackageName, can delete the old package first, creates the new
 * package and its program, and pushes content to the chosen distribution points. Each create,
 * delete or program step fills an XML template, writes it to a temp .xml file and passes it to
 * ProcessCCTKPackage, which runs it through the integration kit installer. Every site call goes
 * through the shared Connection, and progress is reported to the caller's BackgroundWorker.
 */
using Torritix.CommandIntegrationSuite.SccmUtils.Properties;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using Ionic.Zip;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// This class provides package utilities
    /// </summary>
    public class CCTKPackageUtils
    {
        /// <summary>
        /// Serves both as the file name that AddConfigurationWrapper writes and as the command line
        /// a package launches when it holds applyconfig.bat. It is a public static field rather
        /// than a const, so other code can change it at run time, and both uses then follow the new
        /// value.
        /// </summary>
        public static string CONFIGURATION_WRAPPER_FILE_NAME = "ConfigurationWrapper.bat";

        private const string OSDCCTKPackageFolderPath = @"OSD\lib\Packages\Deployment\Torritix\Client";
        private const string PROGRAM_DESCRIPTION =
            "Torritix Command | Integration Suite for System Center";

        /// <summary>
        /// Placeholder inside the generic package name. PopulateInformation replaces it with the
        /// SCE file name without its extension.
        /// </summary>
        private const string PACKAGE_NAME_TEMPLATE = "%SCE-PackageName%";
     
        /// <summary>
        /// GetCCTKPackages lists only site packages whose names start with one of these two
        /// prefixes, compared without regard to case. PopulateInformation builds new names from the
        /// generic prefix, so packages created here show up in that list later.
        /// </summary>
        private const string PACKAGE_PREFIX_CCTK = "CCTK-";
        private const string PACKAGE_PREFIX_GENERIC = "ConfigurationPackage_";

        /// <summary>
        /// Created by the constructor. ProcessCCTKPackage declares a local of another type with the
        /// same name, so that method works through its local and not through this field.
        /// </summary>
        private SccmObjectInstaller sccmInstaller;
        /// <summary>
        /// Public, and cast to the WQL connection type in the constructor. Every site query,
        /// installer call and distribution point call in this class uses it.
        /// </summary>
        public WqlConnectionManager Connection;

        /// <summary>
        /// Template for creating a package. It first creates a package folder with the ID
        /// TORRITIX_CLIENT_FOLDER, and the SWDPackage entry places the package in that folder by
        /// the same ID. %CCTKPACKAGENAME%, %DESCRIPTION%, %VERSION% and %SOURCEPATH% are filled by
        /// ProcessCCTKPackageXML. The source path is marked relative to the site UNC share.
        /// </summary>
        private const string _CCTKCreatePackageTemplate =
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
            "                <InstallConfiguration xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" SchemaVersion=\"1.0\" Created=\"2007-10-23T12:00:00.000Z\">\r\n" +
            "                  <InstallActions>\r\n" +
            "                    <Folders>     \r\n" +
            "                      <Folder Action=\"Create\" ID=\"TORRITIX_CLIENT_FOLDER\">\r\n" +
            "                        <Name>Torritix Client Packages</Name>\r\n" +
            "                        <ObjectType>Package</ObjectType>\r\n" +
            "                      </Folder>\r\n" +
            "                    </Folders>\r\n" +
            "                   \r\n" +
            "                    <Packages>\r\n" +
            "                      <SWDPackage Action=\"Create\" ID=\"CCTK_PACKAGE\">\r\n" +
            "                        <Name>%CCTKPACKAGENAME%</Name>\r\n" +
            "                        <Description>%DESCRIPTION%\r\n" +
            "                        </Description>\r\n" +
            "                        <Version>%VERSION%</Version>\r\n" +
            "                        <Manufacturer>Torritix</Manufacturer>\r\n" +
            "                        <PackageType>PACKAGE</PackageType>\r\n" +
            "                        <PkgSourcePath IsRelative=\"true\" RelativeTo=\"SiteUncShare\">%SOURCEPATH%</PkgSourcePath>\r\n" +
            "                        <Folder Action=\"Create\" FolderName=\"TORRITIX_CLIENT_FOLDER\" />\r\n" +
            "                      </SWDPackage>\r\n" +
            "                    </Packages>\r\n" +
            "                  </InstallActions>\r\n" +
            "                </InstallConfiguration>";

        /// <summary>
        /// Template for deleting a package, matched by the same name, version and source path
        /// fields as the create template. It is filled by ProcessCCTKPackageXML with create set to
        /// false, and also by DeleteCCTKPackageXML.
        /// </summary>
        private const string _CCTKDeletePackageTemplate =
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
            "            <InstallConfiguration xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" SchemaVersion=\"1.0\" Deleted=\"2007-10-23T12:00:00.000Z\">\r\n" +
            "              <StatusText>Removing %DESCRIPTION% package</StatusText>\r\n" +
            "              <InstallActions>\r\n" +
            "                <Packages>\r\n" +
            "                  <SWDPackage Action=\"Delete\" ID=\"CCTK_PACKAGE\">\r\n" +
            "                    <Name>%CCTKPACKAGENAME%</Name>\r\n" +
            "                    <Description>%DESCRIPTION%</Description>\r\n" +
            "                    <Version>%VERSION%</Version>\r\n" +
            "                    <Manufacturer>Torritix</Manufacturer>\r\n" +
            "                    <PackageType>PACKAGE</PackageType>\r\n" +
            "                    <PkgSourcePath IsRelative=\"true\" RelativeTo=\"SiteUncShare\">%SOURCEPATH%</PkgSourcePath>\r\n" +
            "                  </SWDPackage>\r\n" +
            "                </Packages>\r\n" +
            "              </InstallActions>\r\n" +
            "             </InstallConfiguration>";

        /// <summary>
        /// Template that adds one program to an existing package, which it finds by PackageID.
        /// ProcessProgramForPackage fills the program name, command, package ID and description.
        /// </summary>
        private const string _ProgramTemplate =
            "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
            "            <InstallConfiguration xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" SchemaVersion=\"1.0\" Deleted=\"2007-10-23T12:00:00.000Z\">\r\n" +
            "              <StatusText>Adding programs to packages</StatusText>\r\n" +
            "              <InstallActions>\r\n" +
            "                <Programs>\r\n" +
            "                            <Program>\r\n" +
            "                                <ProgramName>%PROGRAMNAME%</ProgramName>\r\n" +
            "                                <CommandLine>%COMMAND%</CommandLine>\r\n" +
            "                                <PackageID>%EXISTINGPACKAGEID%</PackageID>\r\n" +
            "                                <Description>%DESCRIPTION%</Description>\r\n" +
            "                                <WorkingDirectory>%WORKINGDIRECTORY%</WorkingDirectory>\r\n" +
            "                            </Program>\r\n" +
            "                </Programs>\r\n" +
            "            </InstallActions>\r\n" +
            "         </InstallConfiguration>";


        /// <summary>
        /// Accepts the base connection type but casts it to WqlConnectionManager straight away.
        /// Passing any other connection type throws InvalidCastException here, before any package
        /// work starts.
        /// </summary>
        public CCTKPackageUtils(ConnectionManagerBase Connection)
        {
            this.Connection = (WqlConnectionManager)Connection;
            this.sccmInstaller = new SccmObjectInstaller();
        }
        
        #region  MethodsPublic

        /// <summary>
        /// Returns null on any failure, so callers must check the result. On success the extracted
        /// temp folder stays on disk as PkgSourcePath until Work copies it into the package folder
        /// and deletes it.
        /// </summary>
        public SoftwarePackage CreateCCTKPackage(string pathtoSCE)
        {
            Log.Write(LogLevelEnum.Method, "SUTILS-CCP01", String.Format("Creating package with: {0}", pathtoSCE));

            // GetRandomFileName gives an eight-character name with a three-character extension.
            // Dropping the extension leaves a short random folder name, so each call extracts into
            // a fresh folder under the user's temp path.
            string tempFolderName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            string tempPath = Path.Combine(Path.GetTempPath(), tempFolderName);

            Log.Write(LogLevelEnum.Method, "SUTILS-CCP02", String.Format("Package destination directory: {0}", tempPath));

            SoftwarePackage NewSoftwarePackage = null;

            try
            {
				// Ionic.Zip opens the SCE file itself as a zip archive and extracts all of it.
				// Existing files are overwritten without a prompt.
				using (ZipFile zip1 = ZipFile.Read(pathtoSCE))
				{
					zip1.ExtractAll(tempPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
				}

				string filename = Path.GetFileName(pathtoSCE);
                Log.Write(LogLevelEnum.Method, "SUTILS-CCP03", String.Format("Package file name: {0}", filename));

                // Copies the SCE next to its extracted contents so the package can launch it.
                // File.Copy does not overwrite, so if the archive already held a file with this
                // name, it throws here and the method returns null.
                File.Copy(pathtoSCE, Path.Combine(tempPath, filename));
    
                NewSoftwarePackage = new SoftwarePackage(tempPath);
                
                // Determine if the extracted file contains ApplyConfig. SCE fiile contents can differ when the ID9 command line is used to create the EXE. 
                // For those that contain applyconfig.bat an additional wrapper is required to outline where to look for the log file after a configuration, 
                // else assume / s will run with the proper log capture. 
				var checkForApplyConfig = File.Exists(Path.Combine(tempPath, "applyconfig.bat"));
                
                if (checkForApplyConfig)
                {
                    NewSoftwarePackage.CommandLineToLaunch = CONFIGURATION_WRAPPER_FILE_NAME;
                }
                else
                {
                    // Quotes the file name so names with spaces still work, then adds the silent
                    // switch. For example, "My Config.exe" becomes "\"My Config.exe\" /s", run
                    // from the package folder.
                    NewSoftwarePackage.CommandLineToLaunch = "\"" + filename + "\" /s";
                }
                // The wrapper is written even when applyconfig.bat is absent, so the package
                // always holds ConfigurationWrapper.bat. ProcessProgramForPackage later uses the
                // wrapper name only when the package holds applyconfig.bat.
                AddConfigurationWrapper(tempPath);  // If it doesn not contain the file it will still work as "NewSoftwarePackage.CommandLineToLaunch" points to the proper location.

                // PkgSourcePath and pathToExe both point into the temp folder. isInvalidSCE reads
                // pathToExe, and Work later moves the contents and repoints PkgSourcePath.
                NewSoftwarePackage.PkgSourcePath = tempPath;
                NewSoftwarePackage.pathToExe = Path.Combine(tempPath, filename);

                Log.Write(LogLevelEnum.Info, "SUTILS-CCP04", String.Format("Successfully created package: {0}", NewSoftwarePackage.pathToExe));
            }
            catch (Exception e)
            {
                // Any failure in extraction, copying or wrapper writing ends here. The exception
                // message is logged and the method returns null.
                Log.Write(LogLevelEnum.Info, "SUTILS-CCP03", String.Format("An exception occurred: {0}", e.Message));
                NewSoftwarePackage = null;
            }
            return NewSoftwarePackage;
        }

        /// <summary>
        /// Writes a batch script that copies the whole package folder into %TEMP%, switches there,
        /// runs applyconfig.bat with a log file, and exits with that script's error level. The
        /// error level is what the deployment reports as the program's result. The StreamWriter
        /// opens in append mode, so the file is created if it does not already exist.
        /// </summary>
        private void AddConfigurationWrapper(string destDir)
        {
            Log.Write(Torritix.CommonFramework.Logging.LogLevelEnum.Method, "SUTILS-ACW01", "Add SCE wrapper ");
            string SCEWrapper =
              @"rem @echo off
rem Copyright (c) 2014, Torritix Inc. All Rights Reserved. 
:: Wrapper to run BIOS Configuration Script

xcopy %~dp0* %TEMP% /s/e/y
pushd %TEMP%
applyconfig.bat /log=sce.log
set RC=%ERRORLEVEL%
exit /b %RC%
:: end";

            using (StreamWriter sw = new StreamWriter(Path.Combine(destDir, CCTKPackageUtils.CONFIGURATION_WRAPPER_FILE_NAME), true))
            {
                sw.WriteLine(SCEWrapper);
            }
            Log.Write(Torritix.CommonFramework.Logging.LogLevelEnum.Info, "SUTILS-ACW02", "Successfully added SCE wrapper");
        }

        /*
         * Function to check if SWD package installs CCTK 
         * @param objCCTKSoftwarePackage
         * Returns true if package is not valid else returns false
         */
        public bool isInvalidSCE(SoftwarePackage objCCTKSoftwarePackage)
        {
            // The result is the inverse of the DUP check, so true means the SCE is not usable. Any
            // exception, such as a missing or unreadable exe at pathToExe, is logged and also
            // returns true.
            try
            {
                DUP inputDUP = new DUP(objCCTKSoftwarePackage.pathToExe);
                return !inputDUP.IsValidCCTK_SCE();
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-IIS01", String.Format("An exception occurred: {0}", e.Message));
                return true;
            }
        }

       
        /// <summary>
        /// This function populates the information in the passed in objCCTKSoftware package object
        /// </summary>
        /// <param name="objCCTKSoftwarePackage"></param>
        /// <param name="CCTKSceFile"></param>
        public void PopulateInformation(SoftwarePackage objCCTKSoftwarePackage, string CCTKSceFile)
        {
            // Reads package.xml from PkgSourcePath, so CreateCCTKPackage must have run first. On
            // any failure it logs and returns without changing the package, leaving its name and
            // version as they were.
            Log.Write(LogLevelEnum.Method, "SUTILS-PIN01", "Retrieve package information");
            string PackageXMLFileName = "package.xml";
            // Starts as the generic prefix plus the placeholder. For example, with CCTKSceFile
            // "C:\in\Lab.exe" it becomes "ConfigurationPackage_Lab" after the replace below.
            string packageName = PACKAGE_PREFIX_GENERIC + PACKAGE_NAME_TEMPLATE;
            string versionInfo = "";
            Version version = null;
            string exeFile = objCCTKSoftwarePackage.pathToExe;

            try
            {
                // load the package XML file from the current path
                var xmlDocPackage = new XmlDocument() { XmlResolver = null };
                var pkgSourcePath = Path.Combine(objCCTKSoftwarePackage.PkgSourcePath, PackageXMLFileName);
                // Throws when package.xml is missing or is not well-formed XML. The catch block
                // then returns early.
                xmlDocPackage.Load(pkgSourcePath);
                
                // get the vendor version from the XML file (if available)
                if (xmlDocPackage.SelectSingleNode("//SoftwareComponent") != null && (xmlDocPackage.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"]) != null)
                {
                    // Takes the vendorVersion attribute of the first SoftwareComponent element
                    // anywhere in the document. For example, vendorVersion="4.1.2" becomes Version
                    // 4.1.2 below.
                    versionInfo = xmlDocPackage.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"].Value;
                }

                packageName = packageName.Replace(PACKAGE_NAME_TEMPLATE, Path.GetFileNameWithoutExtension(CCTKSceFile));
                version = new Version(versionInfo);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-PIN04", "An exception occurred loading package.xml");
                Log.Write(LogLevelEnum.Info, e, "SUTILS-PIN04");
                return;
            }
            
            // Name and unique name get the same value. Later lookups by name, such as
            // IsPackagePresent and GetPackageByName, depend on this value.
            objCCTKSoftwarePackage.PackageName = objCCTKSoftwarePackage.UniquePackageName = packageName;
            // new Version throws on an empty or malformed string, so it is parsed inside the try
            // block above and a package.xml without a vendorVersion attribute returns early.
            objCCTKSoftwarePackage.VersionInfo = version;

            Log.Write(LogLevelEnum.Info, "SUTILS-PIN02", "Successfully retrieved package information");
            Log.Write(LogLevelEnum.Method, "SUTILS-PIN03", string.Format("Package name: {0}", objCCTKSoftwarePackage.PackageName));
            Log.Write(LogLevelEnum.Method, "SUTILS-PIN03", string.Format("Package version: {0}", objCCTKSoftwarePackage.VersionInfo));
        }

        /// <summary>
        /// This function generates the package name from the passed in MSI object
        /// </summary>
        /// <param name="Msi"></param>
        /// <returns></returns>
        public string GeneratePackageName(MsiInfo Msi)
        {
            // Builds the name from the fixed program description plus the MSI version. For
            // example, a version of 3.1 gives the description, a space, then "3.1". A null Msi or
            // VersionInfo throws NullReferenceException.
            Log.Write(LogLevelEnum.Method, "SUTILS-GPN01", String.Format("{0}: {1}", PROGRAM_DESCRIPTION, Msi.VersionInfo.ToString()));
            return PROGRAM_DESCRIPTION + " " + Msi.VersionInfo.ToString();
        }

        /// <summary>
        /// This function reads distribution points and packages from Package and Libraries
        /// </summary>
        /// <returns>list of SoftwarePackage.</returns>
        public List<SoftwarePackage> GetCCTKPackages()
        {
            // Queries every normal package on the site and keeps only those named with either
            // known prefix. The returned list is what IsPackagePresent searches.
            Log.Write(LogLevelEnum.Method, "SUTILS-GCP01", "Retrieve packages");
            List<SoftwarePackage> objCCTKSoftwarePackageList = new List<SoftwarePackage>();

            var packages = IntegrationKitUtilities.GetAllPackagesByType(this.Connection, IntegrationKitUtilities.PackageType.NORMAL);

            foreach (var resultObject in packages)
            {
                // Skips null results, missing Name properties and empty names before the prefix
                // test, so the StringValue and ToLowerInvariant calls below always have a value to
                // work on.
                if ((resultObject != null) && (resultObject["Name"] != null))
                {
                    string packageName = resultObject["Name"].StringValue;

                    if (!String.IsNullOrEmpty(packageName))
                    {
                        // Both sides are lowered with the invariant culture, so "cctk-Lab" and
                        // "CONFIGURATIONPACKAGE_Lab" both match.
                        if (packageName.ToLowerInvariant().StartsWith(PACKAGE_PREFIX_CCTK.ToLowerInvariant()) || packageName.ToLowerInvariant().StartsWith(PACKAGE_PREFIX_GENERIC.ToLowerInvariant()))
                        {
                            // Version and PkgSourcePath are read straight from the site object and
                            // passed to the SoftwarePackage constructor without their own null
                            // checks.
                            SoftwarePackage softwarePackage = new SoftwarePackage(resultObject["Version"].StringValue, resultObject["PkgSourcePath"].StringValue);
                            softwarePackage.PackageName = softwarePackage.UniquePackageName = packageName;
                            Log.Write(LogLevelEnum.Method, "SUTILS-GCP02", String.Format("Package name: {0}", softwarePackage.PackageName));
                            Log.Write(LogLevelEnum.Method, "SUTILS-GCP02", String.Format("Version: {0}", softwarePackage.VersionInfo));
                            Log.Write(LogLevelEnum.Method, "SUTILS-GCP02", String.Format("Package source: {0}", softwarePackage.PkgSourcePath));

                            objCCTKSoftwarePackageList.Add(softwarePackage);
                        }
                    }
                }
            }

            Log.Write(LogLevelEnum.Info, "SUTILS-GCP03", String.Format("Successfully retrieved packages: {0}", objCCTKSoftwarePackageList.Count));
            return objCCTKSoftwarePackageList;
        }
        /// <summary>
        /// This function returns true if the packageName is in the list of packages
        /// </summary>
        /// <param name="PackageName"></param>
        /// <param name="objCCTKSoftwarePackageList"></param>
        /// <returns></returns>
        public bool IsPackagePresent(string PackageName, List<SoftwarePackage> objCCTKSoftwarePackageList)
        {
            // Uses string ==, which is an exact, case-sensitive comparison, unlike the prefix
            // filter in GetCCTKPackages. Find returns the first match or null, so duplicate names
            // still count as present.
            SoftwarePackage package = objCCTKSoftwarePackageList.Find(foundPackage => foundPackage.PackageName == PackageName);

            if (package == null) // i.e. Package is not found in the System Center Configuration Manager DB
            {
                return false;
            }
            else // i.e. package is found
            {
                return true;
            }
        }

        /*  Update the xml file with supplied details; Return the file for tracking*/
        public string ProcessCCTKPackageXML(SoftwarePackage objCCTKSoftwarePackage, bool create)
        {
            // Needs PackageName, VersionInfo and PkgSourcePath set. VersionInfo.ToString() throws
            // if VersionInfo is null.
            Log.Write(LogLevelEnum.Method, "SUTILS-PCX01", "Processing package xml file");

            string CCTKPACKAGE_DESCRIPTION = "Torritix Command | Integration Suite for System Center provides system configuration abilities for Torritix client systems";
            string templatePackage = "";

            // The create flag picks the template: true gives the create XML, false gives the
            // delete XML. Work calls this with false before deleting and with true before
            // creating.
            if (create)
                templatePackage = _CCTKCreatePackageTemplate;
            else
                templatePackage = _CCTKDeletePackageTemplate;

            // Each placeholder is replaced at every place it occurs. Values are inserted as plain
            // text, so a name or path holding XML special characters ends up in the XML as
            // written.
            templatePackage = templatePackage.Replace("%CCTKPACKAGENAME%", objCCTKSoftwarePackage.PackageName).Replace("%VERSION%", objCCTKSoftwarePackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", objCCTKSoftwarePackage.PkgSourcePath).Replace("%DESCRIPTION%", CCTKPACKAGE_DESCRIPTION);

            // GetTempFileName creates an empty .tmp file. The move gives it an .xml extension, and
            // AppendAllText then writes the filled template into it. The file is left in the temp
            // folder, and its path is returned for ProcessCCTKPackage.
            FileInfo fInfo = new FileInfo(Path.GetTempFileName());
            fInfo.MoveTo(fInfo.FullName.Replace(".tmp", ".xml"));
            File.AppendAllText(fInfo.FullName, templatePackage);

            Log.Write(LogLevelEnum.Info, "SUTILS-PCX02", string.Format("Sucessfully processed package xml file: {0} ", fInfo.FullName));

            return fInfo.FullName;
        }

        /*
         *  Processes the package in the File 
         */

        public bool ProcessCCTKPackage(string FileName)
        {
            // Returns true only when the installer returns 0. Any nonzero installer result is
            // logged and gives false.
            bool status = true;

            int Status;
            string LogFile;

            // A new installer is built for each call and bound to the current Connection. Its own
            // LogDir is passed as the log location.
            SccmObjectInstallerTorritixExtensions sccmInstaller = new SccmObjectInstallerTorritixExtensions(Connection);

            Log.Write(LogLevelEnum.Method, "SUTILS-PCP01", string.Format("Installing components from XML file: {0} ", FileName));

            if ((Status = sccmInstaller.InstallComponentsFromXmlFile(FileName, sccmInstaller.LogDir, out LogFile, false)) != 0)
            {
                Log.Write(LogLevelEnum.Method, "SUTILS-PCP02", string.Format("Failed to install components from XML file: {0} ", Status.ToString()));
                status = false;
            }

            Log.Write(LogLevelEnum.Info, "SUTILS-PCP03", string.Format("Exiting with a return value: {0}", status));
            return status;
        }                   

        /// <summary>
        /// Same output as ProcessCCTKPackageXML with create set to false, but it takes a
        /// CCTKPackage and always uses the delete template. It only writes the temp .xml file and
        /// returns its path; running it is left to the caller.
        /// </summary>
        public string DeleteCCTKPackageXML(CCTKPackage cctkPackage)
        {
            // The delete template is used here, and every placeholder is replaced.
            string templatePackage = _CCTKDeletePackageTemplate;

            templatePackage = templatePackage.Replace("%CCTKPACKAGENAME%", cctkPackage.PackageName.ToString()).Replace("%VERSION%", cctkPackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", cctkPackage.PkgSourcePath).Replace("%DESCRIPTION%", "Torritix Command | Integration Suite for System Center provides system configuration abilities for Torritix client systems");

            FileInfo fInfo = new FileInfo(Path.GetTempFileName());
            fInfo.MoveTo(fInfo.FullName.Replace(".tmp", ".xml"));
            File.AppendAllText(fInfo.FullName, templatePackage);
            return fInfo.FullName;
        }

        /// <summary>
        /// Apply the program for the package
        /// </summary>
        /// <param name="objCCTKSoftwarePackage"></param>
        /// <returns></returns>
        public bool ProcessProgramForPackage(SoftwarePackage objCCTKSoftwarePackage)
        {
            // Needs the package to already exist on the site under PackageName and VersionInfo, so
            // Work calls this only after the create step has succeeded.
            bool status = true;

            Log.Write(LogLevelEnum.Method, "SUTILS-PPP01", string.Format("Processing Software Package: {0}", objCCTKSoftwarePackage));

            // The null check comes after the first log call, which only formats the object into a
            // string and does not touch its members.
            if (objCCTKSoftwarePackage == null)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-PPP02", "Software package object passed in is null. Returning false");
                return false;
            }

            try
            {
                string program = _ProgramTemplate;

                Log.Write(LogLevelEnum.Method, "SUTILS-PPP03", string.Format("Command Line: {0}", objCCTKSoftwarePackage.CommandLineToLaunch));
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP03", string.Format("Path to Exe: {0}", objCCTKSoftwarePackage.pathToExe));
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP03", string.Format("Package Source Path: {0}", objCCTKSoftwarePackage.PkgSourcePath));
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP03", string.Format("Package Name: {0}", objCCTKSoftwarePackage.PackageName));
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP03", string.Format("Version Info: {0}", objCCTKSoftwarePackage.VersionInfo.ToString()));

                // Looks up the site package by name, type and version string. Null means no
                // matching package exists, so no program can be attached.
                var packages = IntegrationKitUtilities.GetPackageByName(this.Connection, objCCTKSoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.NORMAL, objCCTKSoftwarePackage.VersionInfo.ToString());

                if (packages == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-PPP04", "Unable to get package name");
                    return false;
                }

                if (Array.FindAll(packages.PropertyNames, s => s.Equals("PackageID")) == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-PPP05", "Unable to get Package ID property");
                    return false;
                }
                // PackageID is the site-assigned identifier. The program template uses it to
                // attach the new program to this package.
                string pkgid = packages["PackageID"].StringValue;
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP06", string.Format("Package ID: {0}", pkgid));

                // the cmd line to launch will be the wrapper, e.g. ConfigurationWrapper.bat, when applyconfig.bat is present
                if (File.Exists(Path.Combine(objCCTKSoftwarePackage.PkgSourcePath, "applyconfig.bat")))
                    objCCTKSoftwarePackage.CommandLineToLaunch = CONFIGURATION_WRAPPER_FILE_NAME;

                // The command is the wrapper name when applyconfig.bat is present, so the program
                // runs ConfigurationWrapper.bat from the package folder; otherwise it launches the executable.
                program = program.Replace("%EXISTINGPACKAGEID%", pkgid).Replace("%PROGRAMNAME%", "Self-Contained Executable Launcher").Replace("%COMMAND%", objCCTKSoftwarePackage.CommandLineToLaunch).Replace("%DESCRIPTION%", "Torritix Command | Integration Suite for System Center program launcher");

                // Written the same way as the package XML: an empty temp file is renamed to .xml,
                // then filled. The file is handed straight to ProcessCCTKPackage.
                FileInfo fInfo = new FileInfo(Path.GetTempFileName());
                fInfo.MoveTo(fInfo.FullName.Replace(".tmp", ".xml"));
                File.AppendAllText(fInfo.FullName, program);
                Log.Write(LogLevelEnum.Method, "SUTILS-PPP07", string.Format("Created temporary XML file: {0} ", fInfo.FullName));
                
                // The result of the program step becomes the method's result. Any exception thrown
                // on the way instead sets false in the catch block.
                status = ProcessCCTKPackage(fInfo.FullName);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-PPP08", string.Format("An exception occurred: {0}", e.Message));
                status = false;
            }

            Log.Write(LogLevelEnum.Info, "SUTILS-PPP09", "Successfully processed software package");
            return status;
        }

        /// <summary>
        /// Copy contents from one folder to another.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Creates the target if needed. Files overwrite same-named files in the target, and
            // CreateSubdirectory returns an existing subfolder, so copying over a partly filled
            // target does not fail on existing entries.
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                // Recurses once per folder level, so the whole source tree is mirrored under the
                // target.
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Main work thread to create the package, old packages are deleted if toDelete flag is ture
        /// </summary>
        /// <param name="objCCTKSoftwarePackage"></param>
        /// <param name="toDelete"></param>
        /// <param name="distributionPoints"></param>
        /// <param name="backgroundWorker"></param>
        public void Work(SoftwarePackage objCCTKSoftwarePackage, bool toDelete, List<string> distributionPoints, BackgroundWorker backgroundWorker)
        {
            // Order matters here. Contents are copied to the final folder and PkgSourcePath is
            // repointed before any XML is built, because the XML source path and the
            // applyconfig.bat check in ProcessProgramForPackage both read PkgSourcePath. Any
            // exception in the outer try is reported to the BackgroundWorker with a details
            // section instead of being rethrown.
            try
            {
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR01", "Copy contents to package directory");

                string defaultSharePath = string.Empty;
                // Server name and site code come from the connection's named values. The as-cast
                // gives null when an entry is missing or is not a string, and the empty check
                // below then throws.
                var serverName = Connection.NamedValueDictionary["ServerName"] as string;
                var siteCodeName = Connection.NamedValueDictionary["ConnectedSiteCode"] as string;

                Log.Write(LogLevelEnum.Method, "SUTILS-WOR02", string.Format("Server name: {0}", serverName));
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR03", string.Format("Site code: {0}", siteCodeName));

                if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(siteCodeName))
                {
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR04: ", "Failed to create the default share");
                    throw new Exception("Error in creating the path to the default share");
                }

                // For example, server "CM01" and site code "ABC" give \\CM01\SMS_ABC.
                defaultSharePath = string.Format(@"\\{0}\SMS_{1}", serverName, siteCodeName);
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR05", string.Format("Default share: {0}", defaultSharePath));

                backgroundWorker.ReportProgress(20, new ProgressInformation("Copying contents to package directory...", "", 20));

                // The final package folder is PackageFolderPath combined with PackageName. For
                // example, D:\Pkgs and ConfigurationPackage_Lab give
                // D:\Pkgs\ConfigurationPackage_Lab.
                string packageDir = objCCTKSoftwarePackage.PackageFolderPath;
                packageDir = Path.Combine(packageDir, objCCTKSoftwarePackage.PackageName);

                Log.Write(LogLevelEnum.Method, "SUTILS-WOR06", string.Format("Package directory: {0}", packageDir));

                // delete the direcotry if it already exists                           
                if (Directory.Exists(packageDir))
                {
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR07", "Package directory already exists; deleting existing package directory");
                    // Deletes recursively, so files from an earlier package with the same name are
                    // not mixed into the new content.
                    Directory.Delete(packageDir, true);
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR08", "Successfully deleted existing directory");
                }

                Log.Write(LogLevelEnum.Method, "SUTILS-WOR09", "Package source path: " + objCCTKSoftwarePackage.PkgSourcePath);
                DirectoryInfo diSource = new DirectoryInfo(objCCTKSoftwarePackage.PkgSourcePath);
                
                if (diSource == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR10", "Failed to create package source path");
                    throw new Exception("Error in creating directoryInfo object for package source path");
                }

                DirectoryInfo diTarget = new DirectoryInfo(packageDir);
                
                if (diTarget == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR11", "Failed to create package directory");
                    throw new Exception("Error in creating DirectoryInfo object for package directory");
                }

                Log.Write(LogLevelEnum.Method, "SUTILS-WOR12", "Copying package contents");
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR12", String.Format("Source: {0}", diSource));
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR12", String.Format("Destination: {0}", diTarget));
                CopyAll(diSource, diTarget);
                
                //To delete the folder in unzip directory of the mentioned package
                try
                {
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR13", String.Format("Deleting package source path: {0}", objCCTKSoftwarePackage.PkgSourcePath));
                    // Removes the temp extraction folder once its contents are copied. A failure
                    // here is only logged, because the package can still be built from the copied
                    // folder.
                    Directory.Delete(objCCTKSoftwarePackage.PkgSourcePath, true);
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR14", "Successfully deleted package source path");
                }
                catch (Exception e)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR15", String.Format("Failed to delete: {0}", e.Message));
                }

                // From here on PkgSourcePath is the final folder. The temp folder may already be
                // gone, so later steps must not read the old path.
                objCCTKSoftwarePackage.PkgSourcePath = Path.Combine(objCCTKSoftwarePackage.PackageFolderPath, objCCTKSoftwarePackage.PackageName);
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR16", string.Format("Setting the package source path to the final source path: {0} ", objCCTKSoftwarePackage.PkgSourcePath));

                if (toDelete)
                {
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR17", "Deleting existing package");
                    backgroundWorker.ReportProgress(35, new ProgressInformation("Deleting old package", "", 35));

                    // The old package is deleted by running the delete XML with the current name,
                    // version and source path. Failure throws, so no new package is created after
                    // a failed delete.
                    if (ProcessCCTKPackage(ProcessCCTKPackageXML(objCCTKSoftwarePackage, false)) != true)
                    {
                        Log.Write(LogLevelEnum.Info, "SUTILS-WOR18", "Failed to delete the existing package");
                        throw new Exception("Error in deleting the existing package");
                    }
               
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR19", "Successfully deleted the existing package");
                    backgroundWorker.ReportProgress(50, new ProgressInformation("Successfully deleted the old package", "", 50));
                }
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR20", "Creating the new package");
                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating the new package", "", 65));

                // Creates the package from the create XML. A failure throws and skips creating the
                // program and distributing content.
                if (!ProcessCCTKPackage(ProcessCCTKPackageXML(objCCTKSoftwarePackage, true)))
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR21", "Failed to create the new package");
                    throw new Exception("Error in creating the New Package");
                }

                backgroundWorker.ReportProgress(65, new ProgressInformation("Created the new package", "", 70));

                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating an associated program for the package", "", 75));

                // The program is attached only after the package exists, because
                // ProcessProgramForPackage looks up its PackageID on the site.
                if (!ProcessProgramForPackage(objCCTKSoftwarePackage))
                {
                    throw new Exception("Error in creating the associated program for the package");
                }

                backgroundWorker.ReportProgress(75, new ProgressInformation("Created the program for the package", "", 75));
                List<DetailsSection> details = new List<DetailsSection>();

                DetailsSection section1 = new DetailsSection();
                section1.SectionTitle = "Created Package:";
                section1.SectionContent = "\nPackage Source :   " + objCCTKSoftwarePackage.PkgSourcePath + "\n\tVersion :    "
                 + objCCTKSoftwarePackage.VersionInfo.ToString();

                details.Add(section1);

                backgroundWorker.ReportProgress(85, new ProgressInformation("Successfully created the package in Configuration Manager", "", details, 85));

                // distributionPoints must not be null. Count is read here, and a null list would
                // throw into the outer catch block, which reports a failure even though the
                // package already exists.
                Log.Write(LogLevelEnum.Method, "SUTILS-WOR22", "Distribute package content to Distribution points (if any selected); Selected Count = " + distributionPoints.Count.ToString());
                bool status = true;

                // assign this package to the distributoin points
                if (distributionPoints.Count > 0)
                {
                    backgroundWorker.ReportProgress(90, new ProgressInformation("Distributing package content to distribution point(s)", "", 90));

                    // Looks up the new package again to get the PackageID needed for distribution.
                    var packages = IntegrationKitUtilities.GetPackageByName(this.Connection, objCCTKSoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.NORMAL, objCCTKSoftwarePackage.VersionInfo.ToString());
                    
                    if(Array.FindAll(packages.PropertyNames, s => s.Equals("PackageID")) == null)
                    {
                        Log.Write(LogLevelEnum.Info, "SUTILS-WOR23", "Error in retrieving package ID");

                        section1 = new DetailsSection();
                        section1.SectionTitle = "Update Content to Distribution Point(s) Failed: " + objCCTKSoftwarePackage.PackageName;
                        section1.SectionContent = "\nError: Unable to retrieve package ID. (See log file for more information.)\n";
                        details.Add(section1);
                        backgroundWorker.ReportProgress(100, new ProgressInformation("Update content to distribution point(s) failed",
                            "See Details for more information", "", 100));

                        status = false;
                    }
                    else
                    {
                        string PkgId = packages["PackageID"].StringValue;
                        // Assigns and updates the content. ManageAndUpdatePackage reports its own
                        // success or failure progress and returns the status used below.
                        status = ManageAndUpdatePackage(backgroundWorker, PkgId, objCCTKSoftwarePackage.UniquePackageName, distributionPoints);
                    }                
                }

                // A false status already reported its failure at 100 percent, so only the success
                // path reports the final message here.
                if (status)
                {
                    backgroundWorker.ReportProgress(100, new ProgressInformation("Package successfully created in Configuration Manager.", "See Details for more information", "", 100));

                    // Log the output
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR24", "Package name: " + objCCTKSoftwarePackage.UniquePackageName);
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR24", "Package source: " + objCCTKSoftwarePackage.PkgSourcePath);
                    Log.Write(LogLevelEnum.Method, "SUTILS-WOR24", "Package version: " + objCCTKSoftwarePackage.VersionInfo?.ToString());

                    Log.Write(LogLevelEnum.Info, "SUTILS-WOR25", "Package successfully created in Configuration Manager");
                }                
            }
            catch (Exception e)
            {
                // The details include the full exception text, with its stack trace, for the user
                // to read.
                Log.Write(LogLevelEnum.Info, "SUTILS-WOR26", string.Format("An exception occurred: {0}", e.Message));
                List<DetailsSection> details = new List<DetailsSection>();

                DetailsSection section1 = new DetailsSection();
                section1.SectionTitle = "Package Creation Failed: " + objCCTKSoftwarePackage.UniquePackageName;
                section1.SectionContent = "\nPackage Source :   " +
                        objCCTKSoftwarePackage.PkgSourcePath + "\n\tVersion :   "
                        + objCCTKSoftwarePackage.VersionInfo.ToString()
                        +  "\n\nError: package creation failed. The following exception occurred.\n       (Also see the " + Resources.ProductName + " log file for more information.)\n\n\t" + e.ToString() + "\n";

                details.Add(section1);

                // Chooses the message by matching text in the exception message. Path access
                // errors get a message asking for permission, and every other failure gets the
                // generic message.
                if (e.Message.Contains("Access to the path"))
                {
                    backgroundWorker.ReportProgress(100, new ProgressInformation("Failed - The caller does not have path permission", "Please provide" +
                        " access to the path and retry.", details, 100));
                }
                else
                {
                    backgroundWorker.ReportProgress(100, new ProgressInformation("Exception occurred", "See Details for more information", details, 100));
                }
            }
        }

        /// <summary>
        /// Manage the package and update the package contents to the specified distribution points
        /// </summary>
        /// <param name="backgroundWorker"></param>
        /// <param name="PkgID"></param>
        /// <param name="uniquePackageName"></param>
        /// <param name="distributionPoints"></param>
        /// <returns></returns>
        private bool ManageAndUpdatePackage(BackgroundWorker backgroundWorker, string PkgID, string uniquePackageName, List<string> distributionPoints)
        {
            // Assigns the package to each chosen distribution point, then asks the site to update
            // the content. Success depends only on the update call returning a result and on no
            // exception being thrown. Points that failed assignment are just left out of the
            // details list.
            bool status = true;
            Log.Write(LogLevelEnum.Method, "SUTILS-MUP01", string.Format("Update package contents for package ID: {0}", PkgID));
            List<DetailsSection> details = new List<DetailsSection>();

            DetailsSection section = new DetailsSection();
            #region

            try
            {
                DistributionPoint dp = new DistributionPoint(this.Connection);

                // assigning the package to the distribution points
                Dictionary<string, bool> stats = dp.AssignPackageToDistributionPoints(PkgID, distributionPoints);

                //Update the content in DP                
                IResultObject resultObject = IntegrationKitUtilities.UpdateTheDP(this.Connection, PkgID, IntegrationKitUtilities.PackageType.NORMAL);

                // The count advances for every entry, including failed ones, so the numbers show
                // each point's position in the dictionary. For example, {A: true, B: false, C:
                // true} lists "(1)A" and "(3)C".
                int count = 1;
                foreach (var keyValuePair in stats)
                {
                    if (keyValuePair.Value)
                    {
                        Log.Write(LogLevelEnum.Method, "SUTILS-MUP02", string.Format("Distribution point: ({0}) {1}", count.ToString(), keyValuePair.Key));
                        // SectionContent starts as null. Appending to null in C# treats it as an
                        // empty string, so the first entry needs no setup.
                        section.SectionContent += "\n\t(" + count.ToString() + ")" + keyValuePair.Key;
                    }
                    count++;
                }

                if (resultObject == null)
                {
                    Log.Write(LogLevelEnum.Info, "SUTILS-MUP03", string.Format("Failed to update the distribution point(s) for package: {0}", uniquePackageName));
                    status = false;
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-MUP04", string.Format("An exception occurred: {0}", e.Message));
                status = false;
            }
            #endregion

            // Both branches report progress themselves: 95 percent on success, or 100 percent with
            // failure details. The caller only decides whether to add its own final success
            // message.
            if (status)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-MUP05", "Successfully updated package contents to distribution point(s)");
                section.SectionTitle = "Distributed Package Content to the Following Distribution Point(s)";

                details.Add(section);
                backgroundWorker.ReportProgress(95, new ProgressInformation("Successfully distributed package content to distribution point(s)", "", details, 95));
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-MUP06", "Failed to distribute package content to distribution point(s)");
                section.SectionTitle = "Update Content to Distribution Point(s) Failed for Package: " + uniquePackageName;
                section.SectionContent += "\n\nError: Updating of content to distribution point(s) failed.\n\tSee see the " + Resources.ProductName + " log file for more information.";
                details.Add(section);

                backgroundWorker.ReportProgress(100, new ProgressInformation("Failed to distribute package content to distribution point(s)", "See Details for more information", details, 100));
            }

            return status;
        }
        #endregion
    }
}
