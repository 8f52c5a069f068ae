/*
 * Builds an updated XML file by loading a base copy and applying, in version order, the upgrade
 * patches whose names carry a version above the caller's current version. PatchUp checks its input
 * and picks the base file: the copy in targetDir on a major upgrade, otherwise the one in
 * sourceDir. It loads that file into the shared _OutputXMLDoc, then hands the document, each
 * qualifying patch and an action read from the patch's name to XMLPatcher. Each result replaces
 * the document before the next patch, and the final document is written indented as UTF-8 to
 * targetDir under the original name.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

namespace InstallUtilDLL
{
    public class ApplyPatchXML
    {
        /// <summary>
        /// The document being patched; PatchUp reloads it with LoadXml on every call and replaces
        /// it with each XMLPatcher result, so it only holds meaningful state during and after a
        /// PatchUp call.
        /// </summary>
        private XmlDocument _OutputXMLDoc = new XmlDocument();

        /// <summary>
        /// Returns false when validation fails, the base file is empty, no patch files match, or a
        /// patch file is empty. Returns true only after the output file has been written;
        /// exceptions are rethrown to the caller.
        /// </summary>
        public bool PatchUp(string fileName, string targetDir, string sourceDir, string majorUpgradeState, string currentVersion)
        {
            // Only the exact string "Yes" counts as a major upgrade; "yes", "No" or null all take
            // the sourceDir branch.
            bool isUpgrade = (majorUpgradeState == "Yes");
            bool retVal = false;
            try
            {
                if (!ValidatePatchUpInput(fileName, targetDir, sourceDir, isUpgrade, currentVersion))
                {
                    return retVal;
                }
                string existingFilePath = String.Empty;
                // The output always goes to targetDir, so on an upgrade the same file is read
                // first and then overwritten in place.
                string latestDestinationFilePath = targetDir + Path.DirectorySeparatorChar + fileName;
                if (isUpgrade)
                {
                    existingFilePath = targetDir + Path.DirectorySeparatorChar + fileName;
                }
                else
                {
                    existingFilePath = sourceDir + Path.DirectorySeparatorChar + fileName;
                }
                // Reads the whole base file; an empty file ends the call with false before any XML
                // parsing.
                string strInputConfigXML = File.ReadAllText(existingFilePath);
                if (string.IsNullOrEmpty(strInputConfigXML))
                {
                    return retVal;
                }

                _OutputXMLDoc.LoadXml(strInputConfigXML);
                // The sort is by the version in each patch name, so "_Upgrade_1.9_" comes before
                // "_Upgrade_1.10_".
                string[] upgradeFiles = GetSortedListOfUpgradeFiles(fileName, sourceDir);
                // With no matching patch files nothing is written, even when the base came from
                // sourceDir and targetDir has no copy yet.
                if(upgradeFiles.Length==0)
                {
                    return retVal;
                }
                foreach (string eachUpgradeFile  in upgradeFiles)
                { 
                    // Example: with currentVersion "2.0", a patch named
                    // Settings_Upgrade_2.0_Add.xml is skipped and Settings_Upgrade_2.1_Add.xml is
                    // applied. A malformed currentVersion makes new Version throw.
                    if(GetVersionFromName(eachUpgradeFile) > (new Version(currentVersion)))
                    {
                        XmlDocument patchDoc = new XmlDocument();

                        string strPatchXML = File.ReadAllText(eachUpgradeFile);
                        // An empty patch ends the call with false, dropping every patch already
                        // applied in memory and writing nothing.
                        if (string.IsNullOrEmpty(strPatchXML))
                        {
                            return retVal;
                        }
                        patchDoc.LoadXml(strPatchXML);
                        XMLPatcher patchClass = new XMLPatcher();
                        // Each result feeds the next patch, so a later patch sees the changes made
                        // by earlier ones.
                        _OutputXMLDoc = patchClass.UpdateOriginalXMLWithPatch(_OutputXMLDoc, patchDoc, GetPatchAction(eachUpgradeFile));
                    }
                }
                // The writer creates or truncates the destination; Close must run for the buffered
                // content to reach disk.
                XmlTextWriter workingWriter = new XmlTextWriter(latestDestinationFilePath, System.Text.Encoding.UTF8);
                workingWriter.Formatting = Formatting.Indented;
                _OutputXMLDoc.Save(workingWriter);
                workingWriter.Close();
                retVal = true;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return retVal;
        }
        /// <summary>
        /// Returns false if any string argument is null or empty, if neither directory exists, or
        /// if the base file is missing from sourceDir.
        /// </summary>
        private bool ValidatePatchUpInput(string fileName , string targetDir , string sourceDir,bool isUpgrade,string currentVersion)
        {
            try
            { 
                bool retVal = false;
                if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(targetDir) || string.IsNullOrEmpty(sourceDir)|| string.IsNullOrEmpty(currentVersion))
                {
                    return retVal;
                }
                // The directory test passes when either one exists; the file test always looks in
                // sourceDir, whatever isUpgrade is.
                if (!(Directory.Exists(targetDir) || Directory.Exists(sourceDir)) || !File.Exists(sourceDir + Path.DirectorySeparatorChar + fileName))
                {
                    return retVal;
                }                  
                retVal = true;
                return retVal;
            }
            catch (Exception e)
            {
                throw e;
            }
            
        }

        /// <summary>
        /// A patch name whose version parses to exactly 0.0 is treated as invalid; any other
        /// version passes.
        /// </summary>
        private bool ValidatePatchFileVersion(string fileName)
        {
            if (GetVersionFromName(fileName) == new Version(0,0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For fileName "Settings.xml" the pattern is "Settings_Upgrade_*.xml", searched in
        /// sourceDir and all its subfolders. Files with equal versions are ordered by full path, so
        /// the order is repeatable.
        /// </summary>
        private string[] GetSortedListOfUpgradeFiles(string fileName, string sourceDir)
        {
            try
            {
                string patternaze = Path.GetFileNameWithoutExtension(fileName) + "_Upgrade_*" + Path.GetExtension(fileName);
                string[] tempArr = Directory.GetFiles(sourceDir, patternaze, SearchOption.AllDirectories);
                tempArr = tempArr.OrderBy(f => GetVersionFromName(f)).ThenBy(f => f).ToArray();
                return tempArr;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Case-sensitive substring test on the file name, checked in the order Add, Remove,
        /// Change. For example, "Settings_Upgrade_2.1_AddRemove.xml" yields "Add". If none of the
        /// three appears, the result is an empty string.
        /// </summary>
        private string GetPatchAction(string filePath)
        {
            try
            {
                string fileName=Path.GetFileName(filePath);
                if (fileName.Contains("Add"))
                {
                    return "Add";
                }
                else if (fileName.Contains("Remove"))
                {
                    return "Remove";
                }
                else if(fileName.Contains("Change"))
                {
                    return "Change";
                }
                   
                return String.Empty;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Takes the second-to-last underscore-separated part of the name without extension. For
        /// example, "Settings_Upgrade_1.10_Add.xml" splits into Settings, Upgrade, 1.10 and Add,
        /// giving 1.10. A name with no underscore makes the index -1 and throws.
        /// </summary>
        Version GetVersionFromName(string fileName)
        {
            try
            { 
                string[] uploadFileNameArr=(Path.GetFileNameWithoutExtension(fileName)).Split('_');
                string versionInAFile=uploadFileNameArr[(uploadFileNameArr.Length)-2];
                Version v = new System.Version();
                Version.TryParse(versionInAFile, out v);
                return v;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

}
