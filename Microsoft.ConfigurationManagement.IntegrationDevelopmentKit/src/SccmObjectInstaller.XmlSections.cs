/*
 * Installs a chain of configuration items described by XML nodes, with one method per section of
 * the document, each returning an InstallerReturnValue so that callers can stop at the first
 * failure. The section methods share a loop pattern: validate the node, walk its children in
 * document order, skip comment nodes, read each child's Action attribute and hand the child to a
 * per-item handler. SetupConnection stores the shared Connection that ProcessFolders requires, so
 * it has to run first. ProcessMofFiles compiles MOF files into WMI, first by dropping them into
 * the system auto-compile folder and watching the result, and otherwise by running mofcomp.exe.
 */
using System;

using System.Management; //Needed for ManagementObject, WqlQueryEngine, and all that jazz
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

using System.Xml;
using System.IO;
using Torritix.CommonFramework.Logging;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        //This is the function that processes a single Xml node and everything underneath it.
        //This function is useful when you are developing a custom tool that utilizes the
        //IDK XML format, but only processes part of the node and wants to use the IDK to
        //install the rest
        //
        public InstallerReturnValue ProcessTorritixDriverPackageImportXmlNode(XmlNode node)
        {
            // A null node is rejected with InvalidParameter before anything is read from it, so
            // the attribute lookup below never sees null.
            if (node == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN01", "Node parameter passed in was null. Cannot continue.\n");
                return InstallerReturnValue.InvalidParameter;
            }

            // The Action attribute is read once for every node kind; the Folders branch ignores it
            // because ProcessFolders reads the action from each child folder itself.
            string action = IntegrationKitUtilities.GetXmlAttribute(node, "Action");
            Log.Write(LogLevelEnum.DEBUG, "SOI-PDDPIXN02", "Action type: " + action + " " + node.Name);
            // The switch compares node.Name exactly and is case-sensitive, so a node named
            // "driver" or "folders" falls to the default case and fails.
            switch (node.Name)
            {
                case "Folders":
                    // Any non-Success result from a handler, including InvalidParameter or
                    // ConnectionInvalid, is collapsed into a plain Error for the caller.
                    if (ProcessFolders(node) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN03", "ProcessFolders returned an error. Cannot continue.\n");
                        return InstallerReturnValue.Error;
                    }
                    break;
                case "Category":
                    if (ProcessDriverCategory(node, action) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN04", "returned an error. Cannot continue.\n");
                        return InstallerReturnValue.Error;
                    }
                    break;
                case "Driver":
                    if (ProcessDriver(node, action) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN05", "returned an error. Cannot continue.");
                        return InstallerReturnValue.Error;
                    }
                    break;
                case "DriverPackage":
                    if (ProcessDriverPackage(node, action) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN06", "returned an error. Cannot continue.");
                        return InstallerReturnValue.Error;
                    }
                    break;
                default:
                    // Unknown node names are treated as fatal and not skipped, so callers must
                    // pass only the four names listed above.
                    Log.Write(LogLevelEnum.ERROR, "SOI-PDDPIXN07", "Error. encountered an invalid node name : " + node.Name);
                    return InstallerReturnValue.Error;
            }

            return InstallerReturnValue.Success;
        }

        protected InstallerReturnValue SetupConnection(string serverName)
        {
            // The result is stored in the shared Connection member, which ProcessFolders checks
            // before doing any work; calling it with a failing server leaves Connection null.
            Connection = IntegrationKitUtilities.Connect(serverName, null, null);
            // A null connection is reported with its own ConnectionInvalid code, so callers can
            // tell it apart from a bad parameter.
            if (Connection == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-SC01", "Connection was not set properly. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            return InstallerReturnValue.Success;
        }

        protected InstallerReturnValue ProcessMofFiles(XmlNodeList mofFiles)
        {
            // Exceptions not handled inside the loop, such as an IOException from File.Delete or
            // from reading the file, end here and turn into an Error return.
            try
            {
                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF01", Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Installer_Section_MOF);

                // An empty list is treated the same as a null list, so a section with no MOF
                // entries fails and does not count as success.
                if (mofFiles == null || mofFiles.Count == 0)
                {
                    Log.Write(LogLevelEnum.ERROR, "SOI-PMF02", "mofFiles parameter passed in to ProcessMofFiles was null. Cannot continue.");
                    return InstallerReturnValue.InvalidParameter;
                }

                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF03", "Found " + mofFiles.Count.ToString() + " MOF files to process.");
                // Files are handled in document order and the first failure returns at once; files
                // compiled earlier in the loop stay compiled.
                for (int i = 0; i < mofFiles.Count; i++)
                {

                    string fileName = IntegrationKitUtilities.GetXmlAttribute(mofFiles[i], "FileName");
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF04", "Now processing MOF file " + (i + 1).ToString() + " of " + mofFiles.Count.ToString() + " : " + fileName);

                    string action = IntegrationKitUtilities.GetXmlAttribute(mofFiles[i], "Action");
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF05", "Action to perform: " + action);

                    // Only "Create" and "Delete" are matched, ignoring case; any other Action
                    // value, including a missing one, skips the entry without logging anything.
                    if (string.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The Path node itself is passed along with its text so ParseRelativePath
                        // can resolve the path against that node.
                        XmlNode childNode = IntegrationKitUtilities.GetXmlNode(mofFiles[i], "./Path");

                        string filePath = IntegrationKitUtilities.GetXmlNodeValue(mofFiles[i], "./Path");
                        filePath = ParseRelativePath(filePath, childNode);
                        if (string.IsNullOrEmpty(filePath))
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PMF06", "Error! File path was null after parsing relative path info!\n");
                            return InstallerReturnValue.Error;
                        }

                        // The file name is checked only after the path has been resolved, so a
                        // missing path is reported before a missing name.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PMF07", "Error! MOF file name was empty.");
                            return InstallerReturnValue.InvalidParameter;
                        }

                        

                        // For example, a path of C:\Src and a FileName of schema.mof give
                        // C:\Src\schema.mof.
                        string mofFile = filePath + Path.DirectorySeparatorChar + fileName;
                        // Trim removes whitespace only at the two ends, such as a trailing space
                        // left by the XML text; spaces inside the path are kept.
                        mofFile = mofFile.Trim();
                        // The FileInfo is used later for the bare file name, which builds paths in
                        // the wbem folders, and for the full path passed to mofcomp.exe.
                        FileInfo fiMofFile = new FileInfo(mofFile);
                        if (!File.Exists(mofFile))
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PMF08", "File '" + mofFile + "' was not found. Cannot continue.");
                            return InstallerReturnValue.InvalidParameter;
                        }

                        //If the replace variables option is checked, then replace all variables in this mof file
                        if (string.Compare(IntegrationKitUtilities.GetXmlAttribute(mofFiles[i], "ReplaceVariables"), "true", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF09", "Replacing parameters with site code: " + siteCode);

                            // The whole file is read into memory; an empty result, whether from an
                            // empty file or a failed read, is treated as an error.
                            string fileContents = IntegrationKitUtilities.ImportTextFileNoDialog(mofFile);
                            if (string.IsNullOrEmpty(fileContents))
                            {
                                Log.Write(LogLevelEnum.ERROR, "SOI-PMF10", "File " + mofFile + " did not have any contents. Cannot process.");
                                return InstallerReturnValue.InvalidParameter;
                            }

                            // Every occurrence of the token is replaced with the current siteCode
                            // value, so a line holding REPLACESITECODE with a site code of ABC
                            // ends up holding ABC.
                            fileContents = fileContents.Replace("REPLACESITECODE", siteCode);
                            // The substituted text overwrites the source file in place, so a later
                            // run over the same file finds no token left to replace.
                            if (!IntegrationKitUtilities.ExportTextFileNoDialog(mofFile, fileContents))
                            {
                                Log.Write(LogLevelEnum.ERROR, "SOI-PMF11", "Failed to write file " + mofFile + " successfully. Cannot continue.");
                                return InstallerReturnValue.InvalidParameter;
                            }

                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF12", "Finished replacing parameters with site code: " + siteCode);
                        }

                        // This flag is true when the compiler tool must be used. It is set when
                        // the mof, good or bad folder is missing, when the watch times out, when
                        // the file leaves the mof folder for neither result folder, or when the
                        // copy throws. It stays false when the wbem folder itself is missing.
                        bool goFileFound = false;
                        // This is the system folder, for example C:\Windows\System32, which gives
                        // C:\Windows\System32\wbem\mof\good\ for the good folder below.
                        string windir = Environment.GetFolderPath(Environment.SpecialFolder.System);

                        //Here, we're doing a few things
                        //1. Check for the existence of \\wbem\\mof\\good directory
                        //2. Check for the existence of \\wbem\\mof\\bad directory
                        //3. If only the good or bad directory could be found, then do not use WMI-based method to import MOF files
                        //4. If both the good and bad directories are found, then copy the MOF file to \\wbem\\mof\\ directory and wait for it to be deleted. If deleted and...
                        //      a. Not in \\wbem\\mof\\good, then the file failed to copy, and the user will see an error
                        //      b. Not in \\wbem\\mof\\bad, then the file did not fail to copy, and the user will see success.

                        string wbemDir = string.Empty;
                        string wmiMofDir = string.Empty;
                        string wmiBadDir = string.Empty;
                        string wmiGoodDir = string.Empty;

                        // Each folder is checked only once its parent exists, and each path is
                        // stored with a trailing backslash so that file names can be appended
                        // directly.
                        if (Directory.Exists(windir + "\\wbem"))
                        {
                            wbemDir = windir + "\\wbem\\";
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF13", "Wbem directory exists: (" + wbemDir + ")");
                            if (Directory.Exists(windir + "\\wbem\\mof"))
                            {
                                wmiMofDir = windir + "\\wbem\\mof\\";

                                //Only if both the good and bad directories are found, we will use the WMI-based method to import the MOF file.
                                if (Directory.Exists(windir + "\\wbem\\mof\\bad"))
                                {
                                    wmiBadDir = windir + "\\wbem\\mof\\bad\\";

                                    // A leftover file with the same name is removed first;
                                    // otherwise the checks after the watch could find it and take
                                    // it as this run's result.
                                    if (File.Exists(wmiBadDir + fiMofFile.Name))
                                    {
                                        try
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF14", "Found existing " + fiMofFile.Name + " in " + windir + "\\wbem\\mof\\bad. Deleting the file");
                                            // Only UnauthorizedAccessException is tolerated here;
                                            // any other failure to delete ends up in the outer
                                            // catch and aborts the whole section.
                                            File.Delete(wmiBadDir + fiMofFile.Name);
                                        }
                                        catch (UnauthorizedAccessException)
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF15", "Unable to delete. Not a fatal error.");
                                        }
                                    }
                                }
                                else
                                {
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF16", "Wbem\\mof\\bad directory does not exist! (" + windir + "\\wbem\\mof\\bad)");
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF16", "Will try using mofcomp.exe instead");
                                    // The good folder is still checked after the bad folder is
                                    // found missing, so a stale copy there can still be removed.
                                    goFileFound = true;
                                }

                                if (Directory.Exists(windir + "\\wbem\\mof\\good"))
                                {
                                    wmiGoodDir = windir + "\\wbem\\mof\\good\\";

                                    if (File.Exists(wmiGoodDir + fiMofFile.Name))
                                    {
                                        try
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF17", "Found existing " + fiMofFile.Name + " in " + windir + "\\wbem\\mof\\good. Deleting the file");
                                            File.Delete(wmiGoodDir + fiMofFile.Name);
                                        }
                                        catch (UnauthorizedAccessException)
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF18", "Unable to delete. Not a fatal error.");
                                        }
                                    }
                                }
                                else
                                {
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF19", "Wbem\\mof\\good directory does not exist! (" + windir + "\\wbem\\mof\\good)");
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF19", "Will try using mofcomp.exe instead");

                                    goFileFound = true;
                                }
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF20", "Wbem\\mof directory does not exist! (" + windir + "\\wbem\\mof)");
                                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF20", "Will try using mofcomp.exe instead");

                                goFileFound = true;
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF21", "Wbem directory does not exist! (" + windir + "\\wbem)");
                        }

                        //If both the good and bad direcotries were found, then we will use the WMI-based method of importing the MOF file.
                        if (!goFileFound)
                        {
                            // This branch runs only when the mof, bad and good folders were all
                            // found, or when the wbem folder was not found at all.
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF22", "Placing the MOF file into the '" + wmiMofDir + "' directory to auto-compile into WMI.");
                            try
                            {
                                // The copy overwrites any file of the same name already waiting in
                                // the mof folder.
                                File.Copy(mofFile, wmiMofDir + fiMofFile.Name, true);
                                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF23", "Copied MOF file to " + wmiMofDir + ".");

                                //Wait for watcher:
                                //https://stackoverflow.com/questions/17118004/c-sharp-wait-until-file-is-created-and-fully-copied-before-proceeding-with-con
                                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF23", "Waiting 10 seconds to check for automatic MOF compilation. (Auto-compile may not be active)");
                                
                                // The watcher filters on the exact file name, so deletions of
                                // other files in the mof folder do not end the wait.
                                FileSystemWatcher fs = new FileSystemWatcher(wmiMofDir, fiMofFile.Name);
                                // The call blocks the current thread for up to 10000 milliseconds,
                                // which is 10 seconds, while waiting for the copied file to be
                                // deleted from the folder.
                                WaitForChangedResult wcr = fs.WaitForChanged(WatcherChangeTypes.Deleted, 10000); //Wait for 10 seconds before checking

                                // A timeout means the file was not picked up within the wait, so
                                // the code falls back to mofcomp.exe below.
                                if (wcr.TimedOut)
                                {
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF24", "Timed out while waiting for the MOF file to automatically import from " + wmiMofDir);
                                    Log.Write(LogLevelEnum.DEBUG, "SOI-PMF24", "It's likely that automatic compilation is not enabled (since it is actually a deprecated function)");

                                    goFileFound = true;
                                }
                                else
                                {
                                    if (wcr.ChangeType == WatcherChangeTypes.Deleted)
                                    {
                                        //Give priority to good files
                                        if (File.Exists(wmiGoodDir + fiMofFile.Name))
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF25", "MOF file successfully auto-compiled from " + wmiMofDir + ".");
                                            // Continuing moves on to the next MOF entry and skips
                                            // the mofcomp.exe block, since the file is already
                                            // compiled.
                                            continue;
                                        }
                                        else if (File.Exists(wmiBadDir + fiMofFile.Name))
                                        {
                                            Log.Write(LogLevelEnum.ERROR, "SOI-PMF26", "The MOF compiler flagged the MOF file as bad. The file is located at " + wmiBadDir + fiMofFile.Name);
                                            // A file placed in the bad folder fails the whole
                                            // section at once, with no retry through mofcomp.exe.
                                            return InstallerReturnValue.Error;
                                        }
                                        else
                                        {
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF27", "The MOF compiler removed the MOF file from " + wmiMofDir + " but never placed it in the 'good' or 'bad' directory.");
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF27", "If there are problems using the imported component, you should investigate the reason why this occurred.");
                                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF27", "Trying to use mofcomp.exe instead.");
                                            goFileFound = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Write(LogLevelEnum.ERROR, "SOI-PMF28", "Failed to copy file " + mofFile + " successfully to " + wmiMofDir + ". Cannot continue.\n\nException info: \n" + e.Data?.ToString() + "\n" + e.Message);
                                // A failure to copy or to watch does not end the section; it only
                                // switches this file over to mofcomp.exe.
                                goFileFound = true;
                            }
                        }

                        //If we didn't find the Bad/Good folders, or auto-compilation did not work, then use MOFCOMP...
                        if (goFileFound)
                        {
                            string runExe = string.Empty;
                            // wbemDir already ends in a backslash, so this looks for a path such
                            // as C:\Windows\System32\wbem\mofcomp.exe.
                            if (File.Exists(wbemDir + "mofcomp.exe"))
                            {
                                runExe = wbemDir + "mofcomp.exe";
                                Log.Write(LogLevelEnum.DEBUG, "SOI-PMF29", "Found MofComp at: " + runExe);
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.ERROR, "SOI-PMF30", "MofComp.exe was not found in directory " + wbemDir);
                                return InstallerReturnValue.Error;
                            }

                            // The path is wrapped in double quotes so that a path with spaces is
                            // passed as one argument; it points at the source file, not the copy
                            // placed in the mof folder.
                            string exeArgs = '"' + fiMofFile.FullName + '"';

                            string retResults = string.Empty;
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF31", "Running MofComp.exe to compile the MOF file");
                            // The same 10000 value as the watcher wait is passed, and the tool's
                            // output comes back through retResults so it can be logged whatever
                            // the outcome.
                            int returnVal = RunCommandLineWrapper(runExe, "", exeArgs, 10000, ref retResults);
                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF31", retResults);

                            // Any exit code other than zero is treated as a failed compile and
                            // stops the remaining files.
                            if (returnVal != 0)
                            {
                                Log.Write(LogLevelEnum.ERROR, "SOI-PMF32", "Error occurred while running MofComp!");
                                return InstallerReturnValue.Error;
                            }

                            Log.Write(LogLevelEnum.DEBUG, "SOI-PMF33", "Successfully compiled the MOF file");

                            continue;
                        }
                    }
                    else if (string.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Delete entries are logged and left without any change to WMI, and the
                        // loop moves on to the next file.
                        Log.Write(LogLevelEnum.DEBUG, "SOI-PMF34", "WMI Class removal not yet implemented. Skipping.");
                    }
                }

                // Reached only after every entry has been compiled, skipped or left alone without
                // an early return.
                return InstallerReturnValue.Success;
            }
            catch
            {
                // The exception itself is not logged here, only that one happened.
                Log.Write(LogLevelEnum.ERROR, "SOI-PMF35", "Exception occurred in ProcessMofFiles ");
                return InstallerReturnValue.Error;
            }
        }

        protected InstallerReturnValue ProcessFolders(XmlNode foldersNode)
        {
            // The section header is logged before validation, so it appears even when the node
            // turns out to be invalid.
            Log.Write(LogLevelEnum.DEBUG, "SOI-PF01", Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Installer_Section_Folders);

            if (foldersNode == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PF02", "foldersNode parameter passed in to ProcessFolders was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // This relies on SetupConnection having run first; without a connection every folder
            // would fail, so the section fails up front.
            if (Connection == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PF03", "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            // A node whose only children are comments passes this check and returns Success
            // without creating anything.
            if (!foldersNode.HasChildNodes)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PF04", "foldersNode parameter passed in had no child nodes. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // The index counts comment nodes too, so the "n of m" log figures include
            // commented-out entries.
            for (int i = 0; i < foldersNode.ChildNodes.Count; i++)
            {
                Log.Write(LogLevelEnum.DEBUG, "SOI-PF05", "Processing folder " + (i + 1).ToString() + " of " + foldersNode.ChildNodes.Count.ToString());

                if (foldersNode.ChildNodes[i].NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PF06", "XML node was commented out - skipping.");
                    continue;
                }

                string action = IntegrationKitUtilities.GetXmlAttribute(foldersNode.ChildNodes[i], "Action");
                
                // Each child carries its own Action attribute; the first folder that fails stops
                // the loop, and folders created before it are kept.
                if (ProcessFolder(foldersNode.ChildNodes[i], action) != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.ERROR, "SOI-PF07", "ProcessFolder returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }
            }

            return InstallerReturnValue.Success;
        }

        protected InstallerReturnValue ProcessPackages(XmlNode packagesNode)
        {
            // Unlike ProcessFolders, this method does not check Connection itself and leaves that
            // to the handlers it calls.
            if (packagesNode == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PP01", "packagesNode parameter passed in to ProcessPackages was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            if (!packagesNode.HasChildNodes)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PP02", "packagesNode parameter passed in had no child nodes. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            for (int i = 0; i < packagesNode.ChildNodes.Count; i++)
            {
                int progress = Convert.ToInt32(i / packagesNode.ChildNodes.Count);
                XmlNode node = packagesNode.ChildNodes[i];

                // Comment children are skipped before the name is looked at, so they never reach
                // the default case that rejects unknown names.
                if (node.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PP03", "This node is a comment. Skipping");
                    continue;
                }

                Log.Write(LogLevelEnum.DEBUG, "SOI-PP04", "Processing " + (i + 1).ToString() + " of " + packagesNode.ChildNodes.Count.ToString() + " package nodes\n");

                // The Action attribute is read from the same child node, before it is known
                // whether the matched case needs it.
                string action = IntegrationKitUtilities.GetXmlAttribute(packagesNode.ChildNodes[i], "Action");
                switch (node.Name)
                {
                    // These names are accepted here without any action taken, so they pass without
                    // failing the section.
                    case "Image_Update":
                        break;
                    case "AddChangeNotification":
                        break;
                    case "AddDistributionPoints":
                        break;
                    case "RefreshPackageSource":    //Add a refresh node type
                        break;
                    case "Unlock":      //Add an unlock node type
                        break;
                    case "SWDPackage":
                        // The first package handler that fails stops the loop, and packages
                        // processed before it are kept.
                        if (ProcessSWDPackage(node, action) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PP05", "ProcessSWDPackage returned an error. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    case "BootImagePackage":
                        if (ProcessBootImagePackage(node, action) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PP06", "ProcessBootImagePackage returned an error. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    case "BootImagePackage_InjectChanges":
                        // Boot image injection gets only the node and no Action, unlike the other
                        // package kinds.
                        if (ProcessBootImageInjection(node) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PP07", "ProcessBootImageInjection returned an error. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    default:
                        // An unknown package node name returns InvalidParameter, while
                        // ProcessDrivers returns Error for the same case.
                        Log.Write(LogLevelEnum.ERROR, "SOI-PP08", "Node type passed in to ProcessPackages was invalid. Cannot continue.");
                        return InstallerReturnValue.InvalidParameter;
                }
            }

            return InstallerReturnValue.Success;
        }

        protected InstallerReturnValue ProcessDrivers(XmlNode driversNode)
        {
            if (driversNode == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PD01", "driversNode parameter passed in to ProcessDrivers was null. Cannot continue.\n");
                return InstallerReturnValue.InvalidParameter;
            }

            if (!driversNode.HasChildNodes)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PD02", "driversNode parameter passed in had no child nodes. Cannot continue.\n");
                return InstallerReturnValue.InvalidParameter;
            }

            Log.Write(LogLevelEnum.DEBUG, "SOI-PD03", "Processing drivers....");
            InstallerReturnValue ret = InstallerReturnValue.Success;

            for (int i = 0; i < driversNode.ChildNodes.Count; i++)
            {
                // The progress value is computed before the comment check, so it is available to
                // the status messages in every case below.
                int progress = Convert.ToInt32(i / driversNode.ChildNodes.Count);
                XmlNode node = driversNode.ChildNodes[i];

                if (node.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PD04", "This node is a comment. Skipping");
                    continue;
                }

                Log.Write(LogLevelEnum.DEBUG, "SOI-PD05", "Processing node " + (i + 1).ToString() + " of " + driversNode.ChildNodes.Count.ToString());
                // The Action attribute is passed on to whichever handler matches the node name;
                // the handlers decide what each value means.
                string action = IntegrationKitUtilities.GetXmlAttribute(node, "Action");
                Log.Write(LogLevelEnum.DEBUG, "SOI-PD06", "Action type: " + action + " " + node.Name);
                // Categories, drivers and driver packages may be mixed in any order within the
                // section; they are handled one by one in document order.
                switch (node.Name)
                {
                    case "Category":

                        // A status message naming the current kind is posted before each item is
                        // processed, so a UI shows which kind is being worked on.
                        SetStatusMessage(Properties.Resources.Installer_Section_DriverCategories, "", InstallerReturnValue.Success, progress);
                        if (ProcessDriverCategory(node, action) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PD07", "ProcessDriverCategory returned an error. Cannot continue.\n");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    case "Driver":

                        SetStatusMessage(Properties.Resources.Installer_Section_Drivers, "", InstallerReturnValue.Success, progress);
                        if (ProcessDriver(node, action) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PD08", "ProcessDriver returned an error. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    case "DriverPackage":

                        SetStatusMessage(Properties.Resources.Installer_Section_DriverPackages, "", InstallerReturnValue.Success, progress);
                        if (ProcessDriverPackage(node, action) != InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-PD09", "ProcessDriverPackage returned an error. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }
                        break;
                    default:
                        // An unknown child name fails the whole drivers section, and items already
                        // processed before it are kept.
                        Log.Write(LogLevelEnum.ERROR, "SOI-PD10", "Error. ProcessDriverPackage encountered an invalid node name : " + node.Name);
                        return InstallerReturnValue.Error;
                }

                if (ret != InstallerReturnValue.Success)
                {
                    return InstallerReturnValue.Error;
                }
            }

            return InstallerReturnValue.Success;
        }

        protected InstallerReturnValue ProcessCustomActions(XmlNode actionsNode)
        {
            // As in ProcessFolders, the section header is logged before the node is checked.
            Log.Write(LogLevelEnum.DEBUG, "SOI-PCA01", Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties.Resources.Installer_Section_CustomActions);

            if (actionsNode == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PCA02", "actionsNode parameter passed in to ProcessCustomActions was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // Like the other sections, an empty actions node counts as invalid and not as a
            // section with nothing to do.
            if (!actionsNode.HasChildNodes)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-PCA03", "actionsNode parameter passed in had no child nodes. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            for (int i = 0; i < actionsNode.ChildNodes.Count; i++)
            {
                Log.Write(LogLevelEnum.DEBUG, "SOI-PCA04", "Processing custom action " + (i + 1).ToString() + " of " + actionsNode.ChildNodes.Count.ToString());

                // Commented-out actions are skipped but still counted in the index used by the
                // progress log above.
                if (actionsNode.ChildNodes[i].NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.DEBUG, "SOI-PCA05", "XML node was commented out - skipping.");
                    continue;
                }

                string action = IntegrationKitUtilities.GetXmlAttribute(actionsNode.ChildNodes[i], "Action");

                // Each child's own Action value decides what ProcessCustomAction does with it, and
                // the first failure stops all remaining actions.
                if (ProcessCustomAction(actionsNode.ChildNodes[i], action) != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.ERROR, "SOI-PCA06", "ProcessCustomAction returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }
            }

            return InstallerReturnValue.Success;
        }
    }
}
