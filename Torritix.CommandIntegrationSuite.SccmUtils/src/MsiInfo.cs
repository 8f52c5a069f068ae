/*
 * Describes a Windows Installer package by name, package path, install path and version, and runs
 * msiexec to install or remove it. Instances come from static factories that read either an .msi
 * file's Property table or the installed-product list through the WindowsInstaller COM object, and
 * those factories return null on any failure. InstallMsi, UnInstallMsi and CopyContentsTo each
 * change the stored install path, so InstallPath afterwards depends on which of them ran last. The
 * > and < operators compare versions.
 */
using System;
using System.Diagnostics;
using System.IO;
using WindowsInstaller;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Represents MSI Info
    /// </summary>
    public class MsiInfo
    {
        private string _Name;
        private string _FullName;
        private string _InstallPath; //Path where msi gets installed or extracted
        /// <summary>
        /// The parameterless constructor leaves this null, but InstallMsi and the comparison
        /// operators need it set.
        /// </summary>
        private Version _VersionInfo = null!;

        /// <summary>
        /// Returns the name of msi given at the time of create
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Returns the location of msi given at the time of create
        /// </summary>
        public string MsiPath
        {
            get { return _FullName; }
        }

        /// <summary>
        /// Returns the install path
        /// </summary>
        public string InstallPath
        {
            get { return _InstallPath; }
        }

        /// <summary>
        /// Returns the msi version
        /// </summary>
        public Version VersionInfo
        {
            get { return _VersionInfo; }
        }
        public MsiInfo()
        {
            _Name = _FullName = _InstallPath = "";
            _VersionInfo = null!;
        }

        /// <summary>
        /// Returns object with given details
        /// </summary>
        public MsiInfo(string PName, string PFullName, string PInstallPath, Version PVersion)
        {
            _Name = PName;
            _FullName = PFullName;
            _InstallPath = PInstallPath;
            _VersionInfo = PVersion;
        }

        /// <summary>
        /// install the given msi to installPath
        /// </summary>
        public bool InstallMsi(string InstallPath)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.InstallMsi", "Entering");
            // The version becomes a subfolder: C:\Tools with version 4.2.0 gives C:\Tools\4.2.0. A
            // null VersionInfo throws here before anything runs.
            InstallPath = Path.Combine(InstallPath, VersionInfo.ToString());

            // The path is stored before msiexec runs, so it stays set even when the install fails.
            _InstallPath = InstallPath;

            // Builds a quiet install command such as /qn /i "C:\pkg\a.msi"
            // INSTALLDIR="C:\Tools\4.2.0"; the quotes keep paths with spaces intact.
            string CommandParams = " /qn /i \"" + MsiPath + "\" INSTALLDIR=\"" + InstallPath + "\"";

            int exitCode = ExecuteCommand("msiexec.exe", CommandParams);

            //For a succesful install the lastError will be zero or 3010
            if (exitCode == 0 || exitCode == 3010)
            {
                _InstallPath = InstallPath;
                Log.Write(LogLevelEnum.Debug, "MsiInfo.InstallMsi",
                    "Succesfully Installed " + CommandParams);
                return true;
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "MsiInfo.InstallMsi",
                    "Failed Install " + CommandParams + "with lastError: " + exitCode.ToString());
                return false;
            }
        }

        /// <summary>
        /// Uninstalls the msi
        /// </summary>
        public int UnInstallMsi()
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.UnInstallMsi", "Entering");

            // /x removes the product named by its package path, again with no user interface.
            string CommandParams = " /qn /x \"" + MsiPath + "\"";

            int exitCode = ExecuteCommand("msiexec.exe", CommandParams);

            //if uninstalled succesfully then reset the install path
            if (exitCode == 0 || exitCode == 3010)
            {
                _InstallPath = "";
            }
            // The raw exit code is returned so callers can tell a restart-required 3010 from a
            // plain 0 or a failure.
            return exitCode;
        }

        /// <summary>
        /// Copy installed msi contents to the destination folder
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.CopyAll", "Entering");
            Log.Write(LogLevelEnum.Debug, "MsiInfo.CopyAll", "Starting" + source.ToString() + " " + target.ToString());

            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (FileInfo fi in source.GetFiles())
            {
                // Files that already exist in the target are overwritten.
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            foreach (DirectoryInfo subDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the folder if it already exists, and the recursion
                // copies the whole tree depth first.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(subDir.Name);
                CopyAll(subDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Copies the installed msi contents to another folder.
        /// Sets the install path appended CCTK to the destfolder
        /// </summary>
        public bool CopyContentsTo(string DestFolder)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.CopyContentsTo", "Entering");
            try
            {
                // Copies from the current InstallPath, so InstallMsi or a factory must have set it
                // first; an empty path makes DirectoryInfo throw, which the catch turns into
                // false.
                DirectoryInfo sourceDir = new DirectoryInfo(InstallPath);
                DirectoryInfo destDir = new DirectoryInfo(DestFolder);
                CopyAll(sourceDir, destDir);
                // Afterwards InstallPath points at a CCTK subfolder of the destination, so D:\Out
                // becomes D:\Out\CCTK whatever the copied tree contains.
                _InstallPath = Path.Combine(DestFolder, "CCTK");
                Log.Write(LogLevelEnum.Debug, "MsiInfo.CopyContentsTo",
                    "Success at destination folder " + _InstallPath);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "MsiInfo.CopyContentsTo");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the executable with the given parameter and return the error code
        /// </summary>
        private int ExecuteCommand(string strCommandName, string strCommandParameters)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.ExecuteCommand", "Entering");
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = strCommandName;
                p.StartInfo.Arguments = strCommandParameters;
                // Redirecting standard output requires UseShellExecute to be false.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();

                // Reading standard output to the end before WaitForExit keeps the child process
                // from blocking on a full pipe buffer.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                int err = p.ExitCode;
                Log.Write(LogLevelEnum.Debug, "MsiInfo.ExecuteCommand", "Success exitcode: " + err.ToString());
                return err;
            }
            catch (Exception ex)
            {
                // Any failure to start or run returns -1, which InstallMsi treats as failure and
                // UnInstallMsi passes back unchanged.
                Log.Write(LogLevelEnum.Info, ex, "MsiInfo.ExecuteCommand");
                //this is an indication of failure
                return -1;
            }
        }

        /// <summary>
        /// Reads the given property from the msi database
        /// </summary>
        private static string GetFromMsi(Database database, string Property)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.GetFromMsi", "Entering");
            // The ? marker is bound to the property name below; in the Property table, field 1
            // holds the name and field 2 the value that is read at the end.
            View oView = database.OpenView("SELECT * FROM Property WHERE Property = ?");
            Installer installer = (Installer)Activator.CreateInstance(Type.GetTypeFromProgID("WindowsInstaller.Installer"))!;
            Record parameters = installer.CreateRecord(1);
            parameters.set_StringData(1, Property);
            oView.Execute(parameters);
            // Fetch yields no record when the property is missing, and reading from it then
            // throws; the calling factory catches that.
            Record record = oView.Fetch();
            return record.get_StringData(2);
        }

        /// <summary>
        /// Return MsiInfo with the given MSI path
        /// </summary>
        public static MsiInfo GetMsiInfoFromMSI(string pMsiPath)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.GetMsiInfoFromMSI", "Entering");
            try
            {
                Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                Installer installer = (Installer)Activator.CreateInstance(installerType)!;
                // The database is opened read-only, so the package file is not changed.
                Database database = installer.OpenDatabase(pMsiPath, MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
                string msiversion = GetFromMsi(database, "ProductVersion");
                string programName = GetFromMsi(database, "ProductName");
                Log.Write(LogLevelEnum.Debug, "MsiInfo.GetMsiInfoFromMSI",
                    "Name {0} version {1}", new object[]{programName.ToString(),
                        msiversion.ToString()});
                // new Version needs at least two numeric parts: "5.2.1" parses, while "5" or
                // "5.2a" throws and makes this method return null.
                return new MsiInfo(programName, pMsiPath, "", new Version(msiversion));
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "MsiInfo.GetMsiInfoFromMSI");
                return null!;
            }
        }

        /// <summary>
        /// Returns the MsiInfo for the given product code
        /// </summary>
        public static MsiInfo MsiInfoFromProductCode(string Name)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.MsiInfoFromProductCode",
                "Entering with " + Name);
            try
            {
                Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                Installer installer = (Installer)Activator.CreateInstance(installerType)!;

                // Walks the installed product codes and stops at the first exact, case-sensitive
                // match; null comes back when nothing matches or any COM call fails.
                foreach (string productCode in installer.Products)
                {
                    if (productCode == Name)
                    {
                        // These are Windows Installer product properties; LocalPackage is the
                        // cached copy of the .msi, and UnInstallMsi later passes it to msiexec.
                        string productName = installer.ProductInfo[productCode, "InstalledProductName"];
                        string productVersionString = installer.ProductInfo[productCode, "VersionString"];
                        string productLocalMsiPath = installer.ProductInfo[productCode, "LocalPackage"];
                        string installLocation = installer.ProductInfo[productCode, "InstallLocation"];
                        Log.Write(LogLevelEnum.Debug, "MsiInfo.MsiInfoFromProductCode",
                            "Name {0}, msiPath {1}, InstallPath {2}, version {3} success",
                            new object[]{Name.ToString(), productLocalMsiPath.ToString(),
                                installLocation.ToString(), productVersionString});
                        return new MsiInfo(productName, productLocalMsiPath,
                            installLocation, new Version(productVersionString));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "MsiInfo.MsiInfoFromProductCode");
                return null!;
            }
            return null!;
        }

        /// <summary>
        /// Returns the first MsiInfo whose product name contains the given name
        /// Required details will be retrieved from the windows installer database
        /// </summary>
        public static MsiInfo GetMsiInfoFromDatabase(string Name)
        {
            Log.Write(LogLevelEnum.Debug, "MsiInfo.GetMsiInfoFromDatabase", "Entering with " + Name);
            try
            {
                Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                Installer installer = (Installer)Activator.CreateInstance(installerType)!;

                foreach (string productCode in installer.Products)
                {
                    // This is a case-sensitive substring match on the installed name, so the first
                    // product in enumeration order that contains Name wins.
                    if (installer.ProductInfo[productCode, "InstalledProductName"].Contains(Name))
                    {
                        string productVersionString = installer.ProductInfo[productCode, "VersionString"];
                        string productLocalMsiPath = installer.ProductInfo[productCode, "LocalPackage"];
                        string installLocation = installer.ProductInfo[productCode, "InstallLocation"];
                        Log.Write(LogLevelEnum.Debug, "MsiInfo.GetMsiInfoFromDatabase",
                            "Name {0}, msiPath {1}, InstallPath {2}, version {3} success",
                            new object[] { Name.ToString(), productLocalMsiPath.ToString(), installLocation.ToString(), productVersionString });
                        // Name here is the search text passed in, not the full installed product
                        // name.
                        return new MsiInfo(Name, productLocalMsiPath, installLocation, new Version(productVersionString));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "MsiInfo.GetMsiInfoFromDatabase");
                return null!;
            }
            return null!;
        }

        /// <summary>
        /// Comparing 2 Msis version 
        /// </summary>
        public static bool operator >(MsiInfo left, MsiInfo right)
        {
            // Compares by version only, using Version's operators; a null MsiInfo on either side
            // throws.
            return left.VersionInfo > right.VersionInfo;
        }

        /// <summary>
        /// Comparing 2 Msis version 
        /// </summary>
        public static bool operator <(MsiInfo left, MsiInfo right)
        {
            return left.VersionInfo < right.VersionInfo;
        }
    }
}
