/*
 * Describes one driver cab: its file name, extraction path, descriptive strings, a parsed manifest
 * and a list of per-OS driver entries. The WinPE checks read the OS version of the first entry in
 * that list once and cache it, so the list must be filled before the first check. Boot image
 * matching scans the list for an entry with the same architecture, ignoring case, and the same
 * major OS version. INF lookups query the manifest XML by architecture. Callers must set the list
 * and manifest, because the constructor leaves them null.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    public class CabInformation
    {
        #region private members
        public const int MICROSOFT_MAJOR_OS_VERSION = 6;
        public const int MICROSOFT_MINOR_OS_VERSION_WINPE3 = 1;
        public const int MICROSOFT_MINOR_OS_VERSION_WINPE4 = 2;
        public const int MICROSOFT_MINOR_OS_VERSION_WINPE5 = 3;

        /// <summary>
        /// Legacy tags carry the WinPE generation in the major number, and the checks below compare
        /// only that major number for them.
        /// </summary>
        public const int LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE3 = 3;
        public const int LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE4 = 4;
        public const int LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE5 = 5;
        public const int LEGACY_MICROSOFT_MINOR_OS_VERSION = 0;

        /// <summary>
        /// Cached result of WinpeVersion; it stays null until the driver list has a non-null first
        /// entry.
        /// </summary>
        private Version _winpeVersion;
        #endregion

        #region public methods
        /// <summary>
        /// Only FileName comes from the argument; the other string properties start empty, except
        /// Name, which starts null along with the manifest and both lists.
        /// </summary>
        public CabInformation(string cabFileName)
        {
            FileName = cabFileName;
            ExtractedPath = string.Empty;
            Platform = string.Empty;
            Version = string.Empty;
            ReleaseID = string.Empty;
            Model = string.Empty;
        }
        

        /// <summary>
        /// True for legacy major 3 or the 6.1 tag: 3.0 and 6.1 give true, 6.2 gives false, and an
        /// empty or null driver list gives false.
        /// </summary>
        public bool ContainsWinPE3xDrivers()
        {
            bool containsWinPE3Drives = false;
            if (WinpeVersion != null)
            {
                //Microsoft Version names were modified in winpe 4.0 onwards
                //ie 4.0 onwards driverpacks are tagged with specific os version notations of 6.1 for winpe 3.x and 6.2 for winpe 4.x.
                if (WinpeVersion.Major == LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE3)
                    containsWinPE3Drives = true;
                else
                    containsWinPE3Drives = ((WinpeVersion.Major == MICROSOFT_MAJOR_OS_VERSION) && (WinpeVersion.Minor == MICROSOFT_MINOR_OS_VERSION_WINPE3));
            }
            return containsWinPE3Drives;
        }

        /// <summary>
        /// Same rule for WinPE 4.x: major 4 or 6.2; a version such as 4.7 still counts, because
        /// only the legacy major is checked.
        /// </summary>
        public bool ContainsWinPE4xDrivers()
        {
            bool containsWinPE4Drives = false;
            if (WinpeVersion != null)
            {
                //Microsoft Version names were modified in winpe 4.0 onwards
                //ie 4.0 onwards driverpacks are tagged with specific os version notations of 6.1 for winpe 3.x and 6.2 for winpe 4.x.
                if (WinpeVersion.Major == LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE4)
                    containsWinPE4Drives = true;
                else
                    containsWinPE4Drives = ((WinpeVersion.Major == MICROSOFT_MAJOR_OS_VERSION) && (WinpeVersion.Minor == MICROSOFT_MINOR_OS_VERSION_WINPE4));
            }
            return containsWinPE4Drives;
        }

        /// <summary>
        /// WinPE 5.x means major 5 or 6.3; a first entry tagged 5.0 also satisfies
        /// ContainsWinXPDrivers, which looks for major 5 in any entry.
        /// </summary>
        public bool ContainsWinPE5xDrivers()
        {
            bool containsWinPE5Drives = false;
            if (WinpeVersion != null)
            {
                //Microsoft Version names were modified in winpe 4.0 onwards
                //ie 4.0 onwards driverpacks are tagged with specific os version notations of 6.1 for winpe 3.x and 6.2 for winpe 4.x.
                if (WinpeVersion.Major == LEGACY_MICROSOFT_MAJOR_OS_VERSION_WINPE5)
                    containsWinPE5Drives = true;
                else
                    containsWinPE5Drives = ((WinpeVersion.Major == MICROSOFT_MAJOR_OS_VERSION) && (WinpeVersion.Minor == MICROSOFT_MINOR_OS_VERSION_WINPE5));
            }
            return containsWinPE5Drives;
        }


        #endregion

        #region private properties
        /// <summary>
        /// Reads OSVersion from the first list entry only, and later entries are ignored. Once
        /// cached, later changes to the list are not seen. If the list is null or empty, or starts
        /// with null, it returns null and tries again on the next call.
        /// </summary>
        private Version WinpeVersion
        {
            get
            {
                if (_winpeVersion == null)
                {
                    if ((CabDriverInformationList != null) && (CabDriverInformationList.Count > 0) && (CabDriverInformationList[0] != null))
                        _winpeVersion = CabDriverInformationList[0].OSVersion;
                }
                return _winpeVersion;
            }
        }
        #endregion

        #region properties
        // The path where this cab has been extracted to.
        public string ExtractedPath { get; set; }

        // The name of the cab file
        public string FileName { get; set; }
        
        // The cab name
        public string Name { get; set; }
        
        // platform name like winpe, OpenEmbedded
        public string Platform { get; set; }

        // eg: 15.1.1123.1 and 18.2.
        public string Version { get; set; }
        public string ReleaseID { get; set; }
        public string Model { get; set; }

        public XmlDocument ManifestXmlDocument { get; set; }
        // List of cab information like arch, win os version etc
        public List<CabDriverInformation> CabDriverInformationList { get; set; }

        // Platform Driver Categories available in the cab 
        public List<string> DriverCategories { get; set; }

        #endregion

        #region helper methods
        /// <summary>
        /// Returns the first entry with a matching architecture, ignoring case, and a matching
        /// major version; minors are not compared, so a 6.3 boot image matches a 6.1 entry listed
        /// earlier. Returns null when nothing matches; a null list throws.
        /// </summary>
        public CabDriverInformation GetCabDriverInformation(BootImage bootImage)
        {
            foreach (CabDriverInformation cabDriverInformation in CabDriverInformationList)
            {
                if (bootImage.Architecture.Equals(cabDriverInformation.Architecture, StringComparison.InvariantCultureIgnoreCase) && (bootImage.OSVersion.Major == cabDriverInformation.OSVersion.Major ))
                    return cabDriverInformation;
            }
            return null;
        }

        /// <summary>
        /// Uses the same major-only rule as GetCabDriverInformation.
        /// </summary>
        public bool IsBootImageSupported(BootImage bootImage)
        {
            return (GetCabDriverInformation(bootImage) != null);
        }

        public List<string[]> GetInfFileInformation(BootImage bootImage)
        {
            List<string[]> infFileInformation = new List<string[]>();
            
            // XPath compares Arch exactly, so case must match the manifest; SrcPath must contain
            // ".inf" or ".INF", so ".Inf" is skipped.
            XmlNodeList infFileNodes = ManifestXmlDocument.SelectNodes("/Catalog/System/OS[@Arch=\"" + bootImage.Architecture + "\"]/Release/Package[contains(@SrcPath,\".inf\")  or contains(@SrcPath,\".INF\")]");
            XmlNode parentNode = null;
            foreach (XmlNode infFileNode in infFileNodes)
            {
                parentNode = infFileNode.ParentNode;
                // Row order is ReleaseID, DeviceDescription, INF file name and VendorVersion, with
                // "a/b/x.inf" giving "x.inf"; a missing attribute throws.
                infFileInformation.Add(new string[]{
                    parentNode.Attributes["ReleaseID"].Value,
                    parentNode.Attributes["DeviceDescription"].Value, 
                    System.IO.Path.GetFileName(infFileNode.Attributes["SrcPath"].Value),
                    parentNode.Attributes["VendorVersion"].Value
                });
            }
            return infFileInformation;
        }

        /// <summary>
        /// Unlike the WinPE checks, this scans every entry and stops at the first one with major 5.
        /// </summary>
        public bool ContainsWinXPDrivers()
        {
            foreach (CabDriverInformation cabDriverInformation in CabDriverInformationList)
            {
                if (cabDriverInformation.OSVersion.Major == 5)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Compares OSType with "WinPE", ignoring case under the current culture; any single entry
        /// is enough.
        /// </summary>
        public bool ContainsWinPEDrivers()
        {
            foreach (CabDriverInformation cabDriverInformation in CabDriverInformationList)
            {
                if (string.Equals(cabDriverInformation.OSType, "WinPE", StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }
        #endregion
    }
}
