/*
 * Unpacks an SCS provisioning zip into a temporary folder, checks that the expected binaries are
 * present, versioned and signed, and copies them flat into an output folder, returning a status
 * code for the first failure. ProcessScsZipFile drives the sequence. It resets the per-file
 * dictionary _reqFileInfo and extracts the zip. It then admin-installs ACUConfigInstaller.msi to
 * locate ACUConfig.exe, confirms the required files, reads the installer MSI's ProductVersion as
 * the baseline, and verifies and copies each file. The helpers share state only through
 * _reqFileInfo: extraction fills its InZip and ExtractedPath entries and the later checks read
 * them, so the dictionary must be rebuilt before extraction.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Utils.Files;
using Torritix.CommonFramework.Download;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    public class RemoteProvisioningScsUtils
    {
        /// <summary>
        /// This will processed the Scs Zip file
        /// </summary>
        /// <param name="zipPath"> path of zip file</param>
        /// <param name="tempExtractFolderPath">path of extrct zip file folder</param>
        /// <param name="outputFolderPath">path for output folder</param>
        /// <param name="skipFileSignatureChecking">for signature checking</param>
        /// <param name="deleteTempExtractFolder">for delete tem extract folder</param>
        /// <param name="versionScs">version of processed zip file</param>
        /// <param name="isExtractDirDeleted">default false</param>
        public RemoteProvisioningSCSZipProcessingReturnCodes ProcessScsZipFile(string zipPath,
                                                                           string tempExtractFolderPath,
                                                                           string outputFolderPath,
                                                                           bool skipFileSignatureChecking,
                                                                           bool deleteTempExtractFolder,
                                                                           out Version versionScs,
                                                                           out bool isExtractDirDeleted)
        {
            // Assigned before any check so every early return leaves the caller with a null
            // version and false for deletion.
            versionScs = null;
            isExtractDirDeleted = false;

            // initial checking path
            if (string.IsNullOrEmpty(zipPath))
            {
                // The argument checks sit outside the try block, so returning here skips the
                // finally block: the temp folder is neither deleted nor reported as deleted.
                return RemoteProvisioningSCSZipProcessingReturnCodes.ScsZipPathIsNull;
            }
            if (!File.Exists(zipPath))
            {
                return RemoteProvisioningSCSZipProcessingReturnCodes.ScsZipFileDoesNotExist;
            }
            if (string.IsNullOrEmpty(tempExtractFolderPath))
            {
                return RemoteProvisioningSCSZipProcessingReturnCodes.TempExtractFolderIsNull;
            }
            if (string.IsNullOrEmpty(outputFolderPath))
            {
                return RemoteProvisioningSCSZipProcessingReturnCodes.OutputFolderPathIsNull;
            }

            // Remove trailing white space
            tempExtractFolderPath = tempExtractFolderPath.TrimEnd();
            // Trailing whitespace is removed before the separator test, since a path ending in a
            // space would otherwise get its separator after the space.
            outputFolderPath = outputFolderPath.TrimEnd();

            //adding  DirectorySeparatorChar in the end it the path if not exit, nenden for merging sub folder path
            if (!PathEndsWithDirectorySeparator(tempExtractFolderPath))
            {
                // The appended separator matches the style already in the path: C:/work contains
                // '/' and becomes C:/work/, while C:\work gets the platform's primary separator.
                tempExtractFolderPath += GetDirectorySeparatorUsedInPath(tempExtractFolderPath).ToString();
            }
            if (!PathEndsWithDirectorySeparator(outputFolderPath))
            {
                outputFolderPath += GetDirectorySeparatorUsedInPath(outputFolderPath).ToString();
            }

            // Declare  and combine scs and conifguration file location to transdfer to specified location
            string scsExtractFolder = tempExtractFolderPath + @"scsFiles" + GetDirectorySeparatorUsedInPath(tempExtractFolderPath).ToString();
            // The zip goes into scsFiles and the configurator MSI is unpacked into configFiles,
            // both under the temp folder, so deleting the temp folder in the finally block removes
            // both.
            string configuratorExtractFolder = tempExtractFolderPath + @"configFiles";

            // Must run before extraction, because ExtractFilesFromZip marks matches in this
            // dictionary; rebuilding it also clears InZip and ExtractedPath left by an earlier
            // call on the same instance.
            CreateRequiredFilesInfoDictionary();

            // Code block to for exception handling and prcoessing scs zip
            try
            {
                // Extract all the required binary files
                ExtractFilesFromZip(zipPath, scsExtractFolder);

                // Check if ACUConfigInstaller.msi exists
                RemoteProvisioningSCSZipProcessingReturnCodes retVal = ProcessConfiguratorMsiFile(scsExtractFolder,
                                                                                                  configuratorExtractFolder);
                // Runs after zip extraction so an ACUConfig.exe found inside the configurator MSI
                // overwrites any ACUConfig.exe path recorded from the zip itself; any failure here
                // ends processing before the required-file check.
                if (retVal != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                {
                    return retVal;
                }

                // Verify all the required files where found
                if (!VerifyAllFilesAreInzip())
                {
                    // The loop below lists every entry whose InZip is false, including the two
                    // optional config files, even though those alone would not have caused this
                    // failure.
                    Log.Write(LogLevelEnum.Trace, "RPSU-PSZF01", "The following required files were NOT found in the zip file:");
                    foreach (KeyValuePair<ScsFileName, ScsFileInformation> entry in _reqFileInfo)
                    {
                        if (!entry.Value.InZip)
                        {
                            Log.Write(LogLevelEnum.Trace, "RPSU-PSZF01", "    " + entry.Value.FileName);
                        }
                    }
                    return RemoteProvisioningSCSZipProcessingReturnCodes.NotAllRequiredFilesFound;;
                }

                // Create the output folder
                if (!CreateOutputDirectory(outputFolderPath))
                {
                    return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToCreateOutputDir;
                }

                // Get the ProductVersion for the Intel Provisioning Certification Service installer MSI
                versionScs = GetProductVersionOfMsi();
                // A null here means the MSI ProductVersion could not be reduced to a parsable
                // version; this value is the baseline every versioned binary is compared against,
                // so processing cannot continue without it.
                if (versionScs == null)
                {
                    Log.Write(LogLevelEnum.Trace,
                              "RPSU-PSZF02",
                              "Error encountered while trying to parse the product version for the MSI file");
                    return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToParseMsiProdVer;
                }

                // Signature and product version verification of required files
                retVal = VerifyFilesAndCopyToOutputDirectory(outputFolderPath, versionScs, skipFileSignatureChecking);
                // Verification stops at the first failing file; files copied to the output folder
                // before that point are left in place.
                if (retVal != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                {
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // Reached for exceptions from zip reading and extraction, including the
                // InvalidDataException for entries that resolve outside the extract folder, and
                // from the directory searches in ProcessConfiguratorMsiFile.
                Log.Write(LogLevelEnum.Trace, "RPSU-PSZF04", "Error processing zip file");
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-PSZF05");
                return RemoteProvisioningSCSZipProcessingReturnCodes.GeneralException;
            }
            finally
            {
                isExtractDirDeleted = false;
                // The finally block runs after every return inside the try, success or failure,
                // and deletes the whole temp folder rather than only scsFiles; a failed deletion
                // is logged but does not change the returned code.
                if (deleteTempExtractFolder)
                {
                    if (!DeleteExtractDir(tempExtractFolderPath))
                    {
                        Log.Write(LogLevelEnum.Trace, "RPSU-PSZF06", "Error encountered trying to delete extract folder.");
                    }
                    else
                    {
                        isExtractDirDeleted = true;
                    }
                }
            }
            // Only reached when no step inside the try returned early.
            return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
        }

        //This contain all file need to prcsses in provisiniing operation which need to verify before moving to specified location
        enum ScsFileName
        {
            //required files
            IntelScsInstallerMsi,
            AcuConfigExe,
            DatabaseToolExe,
            RcsUtilsExe,
            PermissionsUtilsDll,
            //optional files
            DatabaseToolExeConfig,
            RcsUtilsExeConfig
        };
        /// <summary>
        /// Per-file record: the Requires flags are fixed by CreateRequiredFilesInfoDictionary,
        /// while InZip and ExtractedPath are filled in during extraction and read by the
        /// verification and copy steps.
        /// </summary>
        class ScsFileInformation
        {
            public string FileName;
            /// <summary>
            /// Full path of the extracted copy, either under scsFiles from the zip or, for
            /// ACUConfig.exe, under configFiles from the configurator MSI.
            /// </summary>
            public string ExtractedPath;
            public bool InZip;
            public Version ProductVersion;
            public bool RequiresVersion;
            /// <summary>
            /// When true, a product version older than the MSI baseline is a failure; otherwise it
            /// only logs a warning. Only consulted when RequiresVersion is true.
            /// </summary>
            public bool RequiresMinVersion;
            /// <summary>
            /// Honoured only when the caller does not ask to skip signature checking.
            /// </summary>
            public bool RequiresSignature;
            public bool IsSigned;
        };

        // All the required and optional files names, required for provisioning
        private const string File_IntelScsInstallerMsi = "IntelSCSInstaller.msi";
        private const string File_AcuConfigExe = "ACUConfig.exe";
        private const string File_DataBaseToolExe = "DatabaseTool.exe";
        private const string File_RcsUtilsExe = "RCSUtils.exe";
        private const string File_PermissionsUtilsDll = "PermissionsUtils.dll";
        private const string File_DataBaseToolExeConfig = "DatabaseTool.exe.config";
        private const string File_RcsUtilsExeConfig = "RCSUtils.exe.config";
        /// <summary>
        /// Not part of _reqFileInfo: it is searched for separately and only used as a container
        /// from which ACUConfig.exe is unpacked, never copied to the output.
        /// </summary>
        private const string File_ACUConfigInstallerMsi = "ACUConfigInstaller.msi";

        /// <summary>
        /// Keyed by ScsFileName; recreated at the start of each ProcessScsZipFile call and the only
        /// state the helper methods share.
        /// </summary>
        Dictionary<ScsFileName, ScsFileInformation> _reqFileInfo;

        private void CreateRequiredFilesInfoDictionary()
        {
            // Only ACUConfig.exe must be at least the MSI version; the installer MSI needs a
            // signature but no version check, being itself the version baseline; the two config
            // files need neither and are only copied.
            _reqFileInfo = new Dictionary<ScsFileName, ScsFileInformation>()
            {
                {ScsFileName.AcuConfigExe, new ScsFileInformation() {FileName = File_AcuConfigExe,       ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = true, RequiresMinVersion = true , RequiresSignature = true,  IsSigned = false}},
                {ScsFileName.DatabaseToolExe, new ScsFileInformation() {FileName = File_DataBaseToolExe,   ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = true, RequiresMinVersion = false, RequiresSignature = true,  IsSigned = false}},
                {ScsFileName.DatabaseToolExeConfig, new ScsFileInformation() {FileName = File_DataBaseToolExeConfig, ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = false, RequiresMinVersion = false, RequiresSignature = false , IsSigned = false}},
                {ScsFileName.IntelScsInstallerMsi, new ScsFileInformation() {FileName = File_IntelScsInstallerMsi, ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = false, RequiresMinVersion = false, RequiresSignature = true,  IsSigned = false}},
                {ScsFileName.PermissionsUtilsDll, new ScsFileInformation() {FileName = File_PermissionsUtilsDll, ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = true, RequiresMinVersion = false, RequiresSignature = true,  IsSigned = false}},
                {ScsFileName.RcsUtilsExe, new ScsFileInformation() {FileName = File_RcsUtilsExe,       ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = true, RequiresMinVersion = false, RequiresSignature = true,  IsSigned = false}},
                {ScsFileName.RcsUtilsExeConfig, new ScsFileInformation() {FileName = File_RcsUtilsExeConfig,ExtractedPath = string.Empty, InZip = false, ProductVersion = null, RequiresVersion = false, RequiresMinVersion = false, RequiresSignature = false,  IsSigned = false}},
            };
        }

        /// <summary>
        /// For each file found, runs the version check, then the signature check, then the copy, so
        /// a file is copied only after passing the checks that apply to it.
        /// </summary>
        private RemoteProvisioningSCSZipProcessingReturnCodes VerifyFilesAndCopyToOutputDirectory(string outputFolderPath,
                                                                                                  Version versionScs,
                                                                                                  bool skipFileSignatureChecking)
        {
            foreach (KeyValuePair<ScsFileName, ScsFileInformation> entry in _reqFileInfo)
            {
                // After VerifyAllFilesAreInzip has passed, only the two optional config files can
                // be absent here.
                if (!entry.Value.InZip)
                {
                    continue;
                }
                if (entry.Value.RequiresVersion)
                {
                    RemoteProvisioningSCSZipProcessingReturnCodes retVal = VerifyProductVersion(entry, versionScs);
                    if (retVal != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                    {
                        return retVal;
                    }
                }

                // The skip flag overrides RequiresSignature for every file, including the
                // installer MSI.
                if (!skipFileSignatureChecking)
                {
                    if (entry.Value.RequiresSignature)
                    {
                        RemoteProvisioningSCSZipProcessingReturnCodes retVal = VerifyProductSignatures(entry);
                        if (retVal != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                        {
                            return retVal;
                        }
                    }
                }

                RemoteProvisioningSCSZipProcessingReturnCodes retCopyVal = CopyFilesToOutputDir(entry, outputFolderPath);
                if (retCopyVal != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                {
                    return retCopyVal;
                }
            }
            return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
        }

        private RemoteProvisioningSCSZipProcessingReturnCodes CopyFilesToOutputDir(KeyValuePair<ScsFileName, ScsFileInformation> entry, string outputFolderPath)
        {
            try
            {
                // Copies flat into the output folder under the extracted file name, dropping any
                // sub folders, and overwrites an existing file; outputFolderPath already ends in a
                // separator, so plain concatenation forms the target path.
                File.Copy(entry.Value.ExtractedPath, outputFolderPath + Path.GetFileName(entry.Value.ExtractedPath), true);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-CFOD01", "Encountered error copying file to output folder.");
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-CFOD02");
                return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToCopyFileToOutputDir;
            }
            return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
        }

        /// <summary>
        /// The installer MSI gets two checks, reading a certificate from its signature and
        /// IsSigned; every other file gets only IsSigned.
        /// </summary>
        private RemoteProvisioningSCSZipProcessingReturnCodes VerifyProductSignatures(KeyValuePair<ScsFileName, ScsFileInformation> entry)
        {
            if (entry.Key == ScsFileName.IntelScsInstallerMsi)
            {
                try
                {
                    // CreateFromSignedFile throws when no certificate can be read from the file,
                    // which the catch below turns into a verification failure.
                    X509Certificate x509Certificate = X509Certificate.CreateFromSignedFile(entry.Value.ExtractedPath);
                    if (x509Certificate.GetHashCode() == 0 || !IsSigned(entry.Value.ExtractedPath))
                    {
                        Log.Write(LogLevelEnum.Trace, "RPSU-VPS01", "MSI file signature could not be verified.");
                        return RemoteProvisioningSCSZipProcessingReturnCodes.MSIFileSignatureVerificationFailed;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-VPS02", "Error checking if MSI file is signed");
                    Log.Write(LogLevelEnum.Trace, ex, "RPSU-VPS03");
                    return RemoteProvisioningSCSZipProcessingReturnCodes.MSIFileSignatureVerificationFailed;
                }
               return RemoteProvisioningSCSZipProcessingReturnCodes.Success;               
            }

            if (!IsSigned(entry.Value.ExtractedPath))
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-VPS04", "Binary file is not signed: " + entry.Value.FileName);
                // Unsigned binaries return the same code as an MSI signature failure; the log line
                // names which file failed.
                return RemoteProvisioningSCSZipProcessingReturnCodes.MSIFileSignatureVerificationFailed;
            }
            return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
        }

        /// <summary>
        /// Reads the file's ProductVersion resource, reduces it to three parts and compares it with
        /// the MSI baseline; with a baseline of 12.1.0, a file at 12.0.5 fails when
        /// RequiresMinVersion is set and only logs a warning otherwise, while 12.1.0 or 12.2.0
        /// passes.
        /// </summary>
        private RemoteProvisioningSCSZipProcessingReturnCodes VerifyProductVersion(KeyValuePair<ScsFileName, ScsFileInformation> entry, Version versionSCS)
        {
            try
            {
                string productsVersion = FileVersionInfo.GetVersionInfo(entry.Value.ExtractedPath).ProductVersion;
                Version productVer = Get3PartVersion(productsVersion);

                if (productVer == null)
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-VPV01", "Error encountered while trying to parse the following product version string: " + productsVersion + " for file " + entry.Value.ExtractedPath);
                    // A file whose version cannot be parsed returns the same code used for an
                    // unparsable MSI version.
                    return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToParseMsiProdVer;
                }

                if (entry.Value.RequiresMinVersion)
                {
                    // This check is done to make sure if the MSI is updated, we dont want a providion to be at a lower level
                    if (productVer < versionSCS)
                    {
                        Log.Write(LogLevelEnum.Trace, "RPSU-VPV02", entry.Value.FileName + " product version " + productVer.ToString() + " is less then MSI version " + versionSCS.ToString());
                        return RemoteProvisioningSCSZipProcessingReturnCodes.ScsBinaryFileProdVerAreOlderThanMsiScsFile;
                    }
                    else
                    {
                        return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
                    }
                }
                else
                {
                    if (productVer < versionSCS)
                    {
                        Log.Write(LogLevelEnum.Trace, "RPSU-VPV03", "Warning: SCS binary file " + entry.Value.FileName + " product version " + productVer.ToString() + " is less then MSI version " + versionSCS.ToString());
                    }
                    return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-VPV04", "Exception encountered while trying to get and parse the product version string from the following file: " + entry.Value.ExtractedPath);
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-VPV04");
                return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToParseMsiProdVer;
            }
        }

        //Extract all files from zip and update file  information
        private void ExtractFilesFromZip(string zipPath, string tempExtractFolderPath)
        {
            using (ZipFile zip = ZipFile.Read(zipPath))
            {
                foreach (ZipEntry e in zip)
                {
                    // Every entry is checked before it is written; one escaping entry aborts the
                    // whole extraction with an exception, leaving entries already written on disk.
                    if (!IsEntryInsideFolder(tempExtractFolderPath, e.FileName))
                    {
                        throw new InvalidDataException("Zip entry resolves outside the extract folder: " + e.FileName);
                    }
                    // Entries keep their sub folder structure under the extract folder and
                    // overwrite any file of the same name already there.
                    e.Extract(tempExtractFolderPath, ExtractExistingFileAction.OverwriteSilently);
                    foreach (KeyValuePair<ScsFileName, ScsFileInformation> entry in _reqFileInfo)
                    {
                        // Matching is by case-sensitive name suffix, so an entry in any sub folder
                        // counts, and the first matching dictionary entry wins.
                        // RCSUtils.exe.config does not end with RCSUtils.exe, so executables and
                        // their config files match separately.
                        if (e.FileName.EndsWith(entry.Value.FileName))
                        {
                            UpdateReqFileInfo(entry.Key, e.FileName, tempExtractFolderPath);
                            break;
                        }
                    }
                }
            }
        }

        // Checks that a zip entry name resolves to a location inside the given folder
        private bool IsEntryInsideFolder(string folderPath, string entryName)
        {
            // Resolves to absolute form so relative segments such as .. in an entry name are
            // collapsed before the comparison.
            string baseFull = Path.GetFullPath(folderPath);
            // The trailing separator stops a sibling folder such as scsFiles2 from passing the
            // prefix test for scsFiles.
            if (!PathEndsWithDirectorySeparator(baseFull))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            // Zip entry names use '/'. For example base C:\tmp\scsFiles\ with entry ../x.dll
            // resolves to C:\tmp\x.dll, which fails the prefix test; a rooted entry name replaces
            // the base entirely in Path.Combine and is judged on its own location.
            string entryFull = Path.GetFullPath(Path.Combine(baseFull, entryName.Replace('/', Path.DirectorySeparatorChar)));
            // Case is ignored in the prefix comparison.
            return entryFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        // All files in zip is necessary for provisining is return true else false
        private bool VerifyAllFilesAreInzip()
        {
            // Optional files are exempted by key rather than by a flag, so only the two config
            // files may be missing; every other entry, including ACUConfig.exe marked present via
            // the MSI, must have InZip set.
            return _reqFileInfo.All(kv => kv.Value.InZip || kv.Key == ScsFileName.DatabaseToolExeConfig || kv.Key == ScsFileName.RcsUtilsExeConfig);
        }

        /// <summary>
        /// Extracts the configurator msi file and locates ACUConfig.exe in it.
        /// </summary>
        private RemoteProvisioningSCSZipProcessingReturnCodes ProcessConfiguratorMsiFile(string tempScsExtractFolder, string tempConfiguratorExtractFolder)
        {
            // Searches every sub folder of the extracted zip; with several copies only the first
            // one returned is used.
            string[] msiInstallers = Directory.GetFiles(tempScsExtractFolder, File_ACUConfigInstallerMsi, SearchOption.AllDirectories);
            string ConfiguratorMsiFile = msiInstallers.FirstOrDefault();

            //Some older SCS ZIPs did not have the ACUConfigInstaller.msi, so check for that
            if (ConfiguratorMsiFile == null)
            {
                //check if ConfigOnly SCS zip is being used. We don't want the product to fail in this situation
                string[] possibleConfigureFiles = Directory.GetFiles(tempScsExtractFolder, File_AcuConfigExe, SearchOption.AllDirectories);
                // Fallback for zips without the configurator MSI: succeeds only if an
                // ACUConfig.exe exists somewhere in the extracted zip, whose path
                // ExtractFilesFromZip records when the entry name ends with ACUConfig.exe.
                if (possibleConfigureFiles.FirstOrDefault() == null)
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-PCMF01", "Error: The ACUConfigInstaller.msi file is missing from the SCS ZIP file.");
                    return RemoteProvisioningSCSZipProcessingReturnCodes.ConfiguratorMsiNotFoundInScsZip;
                }
                else
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-PCMF02", "Warning: The ACUConfigInstaller.msi file does not exist in the SCS ZIP file. However, an ACUConfig.exe file does exist and will be used instead.");
                    return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
                }
            }

            try
            {
                // msiexec /a performs an administrative install, which unpacks the MSI's files
                // into TARGETDIR, and /qn suppresses all UI; both paths are quoted so spaces in
                // them survive.
                string parameters = "/a \"" + ConfiguratorMsiFile + "\" /qn TARGETDIR=\"" + tempConfiguratorExtractFolder + "\"";
                int retVal = RemoteProvisioningUtils.RunSync("msiexec.exe", parameters, 120000);

                // Any non-zero value from RunSync is treated as a failed extraction.
                if (retVal != 0)
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-PCMF03", "Error: Failed to extract the files out of the Configurator MSI file (named ACUConfigInstaller.msi) that is contained in the SCS ZIP file.");
                    return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorExtractingFilesFromtheConfiguratorMsi;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-PCMF04", "Exception encountered while trying to extract the files out of the Configurator MSI file.");
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-PCMF04");
                return RemoteProvisioningSCSZipProcessingReturnCodes.ErrorExtractingFilesFromtheConfiguratorMsi;
            }

            // Ccheck if AcuConfig.exe exist or  fail
            string[] files = Directory.GetFiles(tempConfiguratorExtractFolder, File_AcuConfigExe, SearchOption.AllDirectories);
            // Searched recursively because the file may sit in a sub folder of TARGETDIR; the
            // first match is used.
            string acuConfigExeFilePath = files.FirstOrDefault();

            if (acuConfigExeFilePath == null)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-PCMF05", "Error: The ACUConfig.exe file is missing from the Configurator MSI file (named ACUConfigInstaller.msi) that is contained in the SCS ZIP file.");
                return RemoteProvisioningSCSZipProcessingReturnCodes.ConfiguratorExeFileNotFoundInScsZip;
            }
            
            // Overrides any ACUConfig.exe path recorded from the zip, so the copy from the MSI is
            // the one verified and copied.
            UpdateAcuConfigFileInfo(acuConfigExeFilePath);

            return RemoteProvisioningSCSZipProcessingReturnCodes.Success;
        }

        /// <summary>
        /// Returns true when the folder already exists or was created; any exception is logged and
        /// reported as false.
        /// </summary>
        private bool CreateOutputDirectory(string outputFolderPath)
        {
            try
            {
                if (!Directory.Exists(outputFolderPath))
                {
                    Directory.CreateDirectory(outputFolderPath);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-COD01", "Error encountered trying to create output dir.");
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-COD02");
                return false;
            }
        }

        // We need this version to make sure the ACU and other products/files being provisioned are at a version that is greater or equal to the MSI version
        private Version GetProductVersionOfMsi()
        {
            // Relies on VerifyAllFilesAreInzip having passed, so the installer MSI's ExtractedPath
            // is set; the property is reduced to three parts like the binaries' versions so the
            // two compare on the same terms.
            string prodVersStr = MsiInfo.GetMsiPropertyFromMSI(_reqFileInfo[ScsFileName.IntelScsInstallerMsi].ExtractedPath, "ProductVersion");
            return Get3PartVersion(prodVersStr);
        }

        private void UpdateReqFileInfo(ScsFileName key, string fileName, string tempExtractFolderPath)
        {
            // Zip entry names use forward slashes, converted to backslashes before combining with
            // the extract folder.
            fileName = fileName.Replace("/", "\\");
            _reqFileInfo[key].InZip = true;
            _reqFileInfo[key].ExtractedPath = Path.Combine(tempExtractFolderPath, fileName);
        }

        private void UpdateAcuConfigFileInfo(string acuConfigExeFilePath)
        {
            // Marks ACUConfig.exe as present even though it came from the MSI rather than directly
            // from the zip, so VerifyAllFilesAreInzip and the copy step treat it like any other
            // entry.
            _reqFileInfo[ScsFileName.AcuConfigExe].InZip = true;
            _reqFileInfo[ScsFileName.AcuConfigExe].ExtractedPath = acuConfigExeFilePath;
        }
       
        /// <summary>
        /// Any exception from VerificationProvider is logged and counted as unsigned, so callers
        /// only see false.
        /// </summary>
        private bool IsSigned(string fileSCS)
        {
            try
            {
                return VerificationProvider.IsSigned(fileSCS);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-IS01", "Encountered error checking for signature.");
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-IS02");
                return false;
            }
        }

        /// <summary>
        /// Try deleting the extract dir only if it actually exists. If it doesn't then there's no reason to even try.
        /// true if the directory is deleted, or it doesn't exist.
        /// false if the directory exists, but wasn't able to be deleted.
        /// Exceptions thrown by executing code are caught and logged, and the return value is false.
        /// </summary>
        private bool DeleteExtractDir(string extractDir)
        {
            bool retVal;

            // Directory.Delete with recursive set removes scsFiles, configFiles and everything
            // beneath them.
            if (Directory.Exists(extractDir))
            {
                try
                {
                    Directory.Delete(extractDir, true);
                    retVal = true;
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Trace, "RPSU-DED01", "Error encountered trying to delete extract folder.");
                    Log.Write(LogLevelEnum.Trace, ex, "RPSU-DED02");
                    retVal = false;
                }
            }
            else
            {
                // If the directory did not exist, it is the same result as it was successfully deleted
                return true;
            }
            return retVal;
        }

        private Version Get3PartVersion(string version)
        {
            Version versionNo = null;
            // Null is split as an empty string so the Split call itself cannot throw.
            string[] versionParts = (version ?? string.Empty).Split('.');
            if (versionParts.Length >= 3)
            {
                version = versionParts[0] + "." + versionParts[1] + "." + versionParts[2];
            }
            else
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-GPV01", "Invalid product version: " + version);
            }

            try
            {
                versionNo = Version.Parse(version);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "RPSU-GPV02", "Error encountered while trying to parse the following product version string: " + version);
                Log.Write(LogLevelEnum.Trace, ex, "RPSU-GPV03");
                return versionNo;
            }

            return versionNo;
        }
        private bool PathEndsWithDirectorySeparator(string dirpath)
        {
            // Requires a non-empty string, since the last character is read directly; both the
            // primary and alternate separator count.
            char lastChar = dirpath[dirpath.Length - 1];
            return (lastChar == Path.DirectorySeparatorChar || lastChar == Path.AltDirectorySeparatorChar);
        }

        private char GetDirectorySeparatorUsedInPath(string dirpath)
        {
            // Chooses '/' whenever the path contains one anywhere, otherwise the platform's
            // primary separator; a mixed path such as C:\a/b therefore gets '/' appended.
            if (dirpath.Contains(Path.AltDirectorySeparatorChar.ToString()))
            {
                return Path.AltDirectorySeparatorChar;
            }
            else // assume default path separator
            {
                return Path.DirectorySeparatorChar;
            }

        }
    }
}
