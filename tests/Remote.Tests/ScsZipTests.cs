/*
 * Builds zip files of named entries under the shared root and passes them to ProcessScsZipFile,
 * checking which return code each fault gives. Each entry holds only its own name as text. The
 * checks reach, in turn: empty or null paths, a missing zip, the required-file list, the
 * configurator MSI, extraction, and the installer MSI's product version. No text-only entry can
 * supply that version, so even a zip with every required file stops at that last step.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// Validation of an Intel SCS zip file through the API's SCS utilities.
    /// </summary>
    public class ScsZipTests : RemoteEnvironment
    {
        /// <summary>
        /// The two .config entries are optional, as the second test shows. PermissionsUtils.dll is
        /// required, as the first test shows.
        /// </summary>
        private static readonly string[] ScsFiles =
        {
            "IntelSCSInstaller.msi", "ACUConfig.exe", "DatabaseTool.exe", "RCSUtils.exe", "PermissionsUtils.dll",
            "DatabaseTool.exe.config", "RCSUtils.exe.config"
        };

        /// <summary>
        /// The GUID file name lets one test build several zips without collisions. Each entry holds
        /// its own name as text, not a real executable.
        /// </summary>
        private static string Zip(params string[] entries)
        {
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".zip");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (string entry in entries)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                    {
                        writer.Write(entry);
                    }
                }
            }
            return path;
        }

        private static RemoteProvisioningSCSZipProcessingReturnCodes Process(string zip, string extract, string output, out bool extractDeleted)
        {
            // Each call uses a fresh RemoteProvisioningAPI with the same two literal flags, and
            // the first out value is discarded. extractDeleted reports whether the extract folder
            // was removed.
            return new RemoteProvisioningAPI().BelreLiaScsUtils.ProcessScsZipFile(zip, extract, output, false, true, out _, out extractDeleted);
        }

        [Fact]
        public void AZipLackingARequiredFileIsRefusedAndItsExtractFolderRemoved()
        {
            string extract = Path.Combine(Root, "extract"), output = Path.Combine(Root, "output");
            string zip = Zip(ScsFiles.Where(f => f != "PermissionsUtils.dll").ToArray());

            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.NotAllRequiredFilesFound, Process(zip, extract, output, out bool deleted));
            Assert.True(deleted);
            Assert.False(Directory.Exists(extract));
            // When the file check fails, the output folder is never created.
            Assert.False(Directory.Exists(output));
        }

        [Fact]
        public void AZipWithoutTheOptionalConfigFilesGetsPastTheFileCheck()
        {
            string zip = Zip(ScsFiles.Where(f => !f.EndsWith(".config")).ToArray());

            // It stops at the next step, the installer MSI's product version, as a whole zip does here.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToParseMsiProdVer,
                         Process(zip, Path.Combine(Root, "extract"), Path.Combine(Root, "output"), out _));
        }

        [Fact]
        public void EachFaultOfTheZipHasItsOwnCode()
        {
            string extract = Path.Combine(Root, "extract"), output = Path.Combine(Root, "output");
            // An empty string counts as a null zip path, as an empty output path does below. The
            // extract folder is tested with a real null.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ScsZipPathIsNull, Process("", extract, output, out _));
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ScsZipFileDoesNotExist, Process(Path.Combine(Root, "none.zip"), extract, output, out _));
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.TempExtractFolderIsNull, Process(Zip(ScsFiles), null, output, out _));
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.OutputFolderPathIsNull, Process(Zip(ScsFiles), extract, "", out _));

            // No configurator at all; a configurator MSI that cannot be extracted.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ConfiguratorMsiNotFoundInScsZip,
                         Process(Zip(ScsFiles.Where(f => f != "ACUConfig.exe").ToArray()), extract, output, out _));
            // Adding ACUConfigInstaller.msi, which is only a text entry here, gets past the
            // configurator lookup but fails when its files are extracted.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ErrorExtractingFilesFromtheConfiguratorMsi,
                         Process(Zip(ScsFiles.Concat(new[] { "ACUConfigInstaller.msi" }).ToArray()), extract, output, out _));

            // An entry that would land outside the extract folder stops the extraction.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.GeneralException,
                         Process(Zip(ScsFiles.Concat(new[] { "../../outside.txt" }).ToArray()), extract, output, out _));
            Assert.False(File.Exists(Path.Combine(Root, "outside.txt")));

            // All files present, but the installer MSI's product version cannot be read.
            Assert.Equal(RemoteProvisioningSCSZipProcessingReturnCodes.ErrorEncounteredWhileTryingToParseMsiProdVer,
                         Process(Zip(ScsFiles), extract, output, out _));
        }
    }
}
