/*
 * Installs or upgrades the SCS software and prepares what it needs. It creates a storage key file
 * with the database tool, parses the passphrase that tool prints, and runs msiexec silently with
 * the credentials, key file and passphrase as MSI properties. Before msiexec runs, the MSI path
 * must exist and pass the injected Authenticode check. Child output is read asynchronously under
 * fixed timeouts, and any non-zero exit code becomes an InvalidOperationException. Presence and
 * version are judged from the Windows service named by _rcsServiceName and its executable;
 * upgrades stop that service first and restart it only after a verified success.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security;
using System.ServiceProcess;
using System.Text;
using ServiceContracts.Logging;
using ServiceContracts.Rcs;
using ServiceContracts.Security;

namespace RcsServices
{
    public class IntelSCSInstaller : IIntelSCSInstaller
    {
        /// <summary>
        /// Service name used by the existence check, the version lookup and the stop and start
        /// around an upgrade.
        /// </summary>
        private const string _rcsServiceName = "RCSServer";
        /// <summary>
        /// Relative defaults resolve against the process's current directory.
        /// </summary>
        private const string _defaultRcsStorageKeyFilePath = @"RCSStorage.key";
        private const string _defaultIntelSCSInstallerLogFilePath = @"IntelSCSInstaller.log";

        private IDatabaseToolOutputParser _databaseToolOutputParser;
        private IProvisioningLogger _logger;
        private ISignedBinaryChecker _signedBinaryChecker;

        /// <summary>
        /// Limit for each stop or start wait. A service slower than 15 seconds makes WaitForStatus
        /// throw, which the callers catch and log.
        /// </summary>
        private readonly TimeSpan _serviceTimeout = new TimeSpan(0, 0, 15);

        /// <summary>
        /// Milliseconds: 20 * 60 * 1000 = 1,200,000, or 20 minutes, for msiexec installs and
        /// upgrades. The database tool gets 2 * 60 * 1000 = 120,000, or 2 minutes.
        /// </summary>
        private const int INSTALL_INTEL_SCS_TIMEOUT = 20 * 60 * 1000;
        private const int RUN_INTEL_DATABASETOOL_TIMEOUT = 2 * 60 * 1000;

        public IntelSCSInstaller(IDatabaseToolOutputParser databaseToolOutputParser, IProvisioningLogger logger, ISignedBinaryChecker signedBinaryChecker)
        {
            _databaseToolOutputParser = databaseToolOutputParser;
            _logger = logger;
            _signedBinaryChecker = signedBinaryChecker;
        }

        /// <summary>
        /// Picks the key path, using the default when null or empty, and makes sure the tool can
        /// create it. An existing file is deleted because the database tool exits with 113 when the
        /// file exists; otherwise any missing parent directory is created. A bare file name has an
        /// empty directory part, so nothing is created.
        /// </summary>
        public string PreprocessRcsStorageKeyFilePath(string rcsStorageKeyFilePath)
        {
            string finalRcsStorageKeyFilePath = string.Empty;
            if (string.IsNullOrEmpty(rcsStorageKeyFilePath))
            {
                finalRcsStorageKeyFilePath = _defaultRcsStorageKeyFilePath;
            }
            else
            {
                finalRcsStorageKeyFilePath = rcsStorageKeyFilePath;
            }

            if (File.Exists(finalRcsStorageKeyFilePath))
            {
                _logger.Log(LogLevelEnum.Verbose, "ISI-PRSKFP01", string.Format("Previous copy of RCS storage key file exists. Deleting the existing file: {0}", finalRcsStorageKeyFilePath));
                File.Delete(finalRcsStorageKeyFilePath);
            }
            else
            {
                string directoryName = Path.GetDirectoryName(finalRcsStorageKeyFilePath);
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
            }

            return finalRcsStorageKeyFilePath;
        }

        public SecureString CreateStorageKeyFile(string rcsStorageKeyFilePath, string intelDatabaseToolFilePath)
        {
            string createStorageKeyCmdCommand = BuildCreateStorageKeyFileCommand(rcsStorageKeyFilePath, intelDatabaseToolFilePath);
            return ExecuteCreateStorageKeyFileCommand(intelDatabaseToolFilePath, createStorageKeyCmdCommand, rcsStorageKeyFilePath);
        }

        /// <summary>
        /// Same defaulting as the key path, but an existing log file is kept; only a missing parent
        /// directory is created.
        /// </summary>
        public string PreprocessInstallerLogFilePath(string intelSCSInstallerLogFilePath)
        {            
            string logFilePath = string.Empty;
            if (string.IsNullOrEmpty(intelSCSInstallerLogFilePath))
            {
                logFilePath = _defaultIntelSCSInstallerLogFilePath;
            }
            else
            {
                logFilePath = intelSCSInstallerLogFilePath;
            }

            string directoryName = Path.GetDirectoryName(logFilePath);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            return logFilePath;
        }

        /// <summary>
        /// After msiexec reports success, the service must also exist; a successful exit with no
        /// such service becomes Invalid. Validation and execution failures arrive as exceptions,
        /// not return codes.
        /// </summary>
        public RcsReturnCodes InstallSCS(IntelSCSInstallerData intelSCSInstallerData)
        {
            string installSCSCommand = BuildInstallSCSCommand(intelSCSInstallerData);
            RcsReturnCodes returnCode = ExecuteInstallSCSCommand(installSCSCommand, intelSCSInstallerData);

            // Do a sanity check to verify that Intel SCS was registered as a service.
            if (returnCode == RcsReturnCodes.Success)
            {
                if (!IsSCSInstalled())
                {
                    return RcsReturnCodes.Invalid;
                }
                return returnCode;
            }

            return returnCode;
        }

        /// <summary>
        /// The stop result is not checked, so the upgrade runs even if stopping failed. If building
        /// or running the upgrade throws, StartRcsService is never reached and the service stays as
        /// the stop left it.
        /// </summary>
        public RcsReturnCodes UpgradeSCS(IntelSCSUpgradeData intelSCSUpgradeData)
        {
            StopRcsService();

            string upgradeSCSCommand = BuildUpgradeSCSCommand(intelSCSUpgradeData);
            RcsReturnCodes returnCode = ExecuteUpgradeSCSCommand(upgradeSCSCommand, intelSCSUpgradeData);

            // Do a sanity check to verify that Intel SCS is still installed after the upgrade attempt.
            if (returnCode == RcsReturnCodes.Success)
            {
                if (IsSCSInstalled())
                {
                    StartRcsService();
                    return RcsReturnCodes.Success;
                }
                else
                {
                    _logger.Log(LogLevelEnum.Verbose, "ISI-US01", "Error: Sanity check of Intel SCS after attempted upgrade failed. Intel SCS does not apepar to be installed.");
                    return RcsReturnCodes.Invalid;
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Reading Status forces a lookup of the service, which throws when it does not exist; any
        /// SystemException is taken to mean not installed.
        /// </summary>
        public bool IsSCSInstalled()
        {
            try
            {
                ServiceController controller = new ServiceController(_rcsServiceName);
                ServiceControllerStatus status = controller.Status; // This is just to verify service exists; not using the value
                return true;
            }
            catch (SystemException)
            {
                return false;      
            }
        }

        public RcsReturnCodes GetVersionOfIntelScsInstalled(out Version version)
        {
            if (!IsSCSInstalled())
            {
                _logger.Log(LogLevelEnum.Error, "ISI-GVOISI01", "Error: Cannot get version of SCS installed because SCS is not currently installed.");
                version = null;
                return RcsReturnCodes.Invalid;
            }

            Version exeVersion;
            RcsReturnCodes returnCode = GetServiceExeVersion(_rcsServiceName, out exeVersion);

            version = exeVersion;

            return returnCode;
        }

        /// <summary>
        /// Asks WMI for the service's PathName, strips the characters Path.GetInvalidPathChars
        /// lists, and reads that file's FileVersion. Any failure is logged and returns Invalid with
        /// fileVersion left null. This includes a PathName that does not name a file, or a file
        /// with no version.
        /// </summary>
        private RcsReturnCodes GetServiceExeVersion(string serviceName, out Version fileVersion)
        {
            fileVersion = null;
            try
            {
                using (ManagementObject wmiService = new ManagementObject("Win32_Service.Name='" + serviceName + "'"))
                {
                    wmiService.Get();
                    string exePathAndFileName = wmiService["PathName"].ToString();

                    exePathAndFileName = RemoveInvalidPathCharacters(exePathAndFileName);

                    fileVersion = new Version(FileVersionInfo.GetVersionInfo(exePathAndFileName).FileVersion);
                }
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "ISI-GSEV01", "Error encountered while trying to get the version of the exe file associated with the '" + serviceName + "' Windows service.");
                _logger.Log(LogLevelEnum.Error, e, "ISI-GSEV01");
                return RcsReturnCodes.Invalid;
            }

            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// Keeps each character that is not in the platform's invalid path list, in order; an empty
        /// input returns an empty string.
        /// </summary>
        private static string RemoveInvalidPathCharacters(string path)
        {
            StringBuilder builder = new StringBuilder();
            char[] invalidPathChars = Path.GetInvalidPathChars();

            foreach (char c in path)
            {
                if (!invalidPathChars.Contains(c))
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Doubles each double quote so the value stays one token inside the surrounding quotes:
        /// a"b becomes a""b. Null passes through as null.
        /// </summary>
        private static string EscapeQuotesForMsiProperty(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\"", "\"\"");
        }

        private RcsReturnCodes ExecuteInstallSCSCommand(string command, IntelSCSInstallerData intelSCSInstallerData)
        {
            _logger.Log(LogLevelEnum.Verbose, "ISI-EISC01", string.Format("Executing process to install Intel SCS software using MSI file: {0}", intelSCSInstallerData.IntelSCSInstallerFilePath));

            var process = new Process()
            {
                StartInfo = GetInstallProcessStartInfo(command)
            };

            process.Start();
            // Closing standard input right after start gives a child that reads input an end of
            // stream instead of a wait.
            process.StandardInput.Close();
            // Standard output is read while waiting, so a child that fills the redirected pipe
            // cannot block the wait, and a child that stalls cannot outlast the timeout.
            var outputTask = process.StandardOutput.ReadToEndAsync();

            // If the 20-minute wait ends with the child still running, reading ExitCode throws
            // InvalidOperationException, because the process has not exited.
            process.WaitForExit(INSTALL_INTEL_SCS_TIMEOUT);

            int exitCode = process.ExitCode;
            // Result blocks until the child closes its output; after a normal exit it holds the
            // full text used in the error message.
            string strOutput = outputTask.Result;
            if (exitCode != 0)
            {
                string message = "Failed to install Intel SCS software. " + string.Format("Exit code = {0}. Output = {1}", exitCode, strOutput);
                _logger.Log(LogLevelEnum.Error, "ISI-EISC02", message);
                throw new InvalidOperationException(message);
            }
            return RcsReturnCodes.Success;
        }

        private string BuildInstallSCSCommand(IntelSCSInstallerData intelSCSInstallerData)
        {
            VerifyIntelSCSInstallerData(intelSCSInstallerData);

            object logCommand = GetLogCommand(intelSCSInstallerData.ShouldLogInstaller, intelSCSInstallerData.IntelSCSInstallerLogFilePath);

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" /qn /i ");
            stringBuilder.AppendFormat("\"{0}\" ", intelSCSInstallerData.IntelSCSInstallerFilePath);
            stringBuilder.Append(logCommand + " ADDLOCAL=All");
            stringBuilder.Append(" LOGON_USERNAME=");
            stringBuilder.AppendFormat("\"{0}\"", EscapeQuotesForMsiProperty(intelSCSInstallerData.RcsDomainAndUserName));
            stringBuilder.Append(" LOGON_PASSWORD=");
            stringBuilder.AppendFormat("\"{0}\"", EscapeQuotesForMsiProperty(intelSCSInstallerData.RcsPassword.ToUnsecureString()));
            stringBuilder.Append(" DB_MODE=0");
            stringBuilder.Append(" STORAGE_KEY_FILE=");
            stringBuilder.AppendFormat("\"{0}\"", intelSCSInstallerData.RcsStorageKeyFilePath);
            stringBuilder.Append(" STORAGE_KEY_FILE_PASSWORD=");
            stringBuilder.AppendFormat("\"{0}\" ", EscapeQuotesForMsiProperty(intelSCSInstallerData.SecurePasskey.ToUnsecureString()));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the msiexec verbose logging switch with the quoted path, or an empty string so
        /// nothing is added when logging is off.
        /// </summary>
        private object GetLogCommand(bool shouldLogInstaller, string logFilePath)
        {
            if (shouldLogInstaller)
            {
                return string.Format("/l*v \"{0}\"", logFilePath);
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so an unsigned MSI is rejected before
        /// the key path, passkey and credentials are examined. SecurePasskey and RcsPassword are
        /// only tested for null; empty values pass.
        /// </summary>
        private void VerifyIntelSCSInstallerData(IntelSCSInstallerData intelSCSInstallerData)
        {
            if (string.IsNullOrEmpty(intelSCSInstallerData.IntelSCSInstallerFilePath))
            {
                throw new ArgumentException("Invalid Intel SCS Installer file path", "intelSCSInstallerData.IntelSCSInstallerFilePath");
            }

            if (!File.Exists(intelSCSInstallerData.IntelSCSInstallerFilePath))
            {
                throw new ArgumentException(string.Format("Intel SCS Installer file does not exist: {0}", intelSCSInstallerData.IntelSCSInstallerFilePath));
            }

            VerifyBinaryIsSigned(intelSCSInstallerData.IntelSCSInstallerFilePath);

            if (string.IsNullOrEmpty(intelSCSInstallerData.RcsStorageKeyFilePath))
            {
                throw new ArgumentException("Invalid RCS storage key file path", "intelSCSInstallerData.RcsStorageKeyFilePath");
            }

            if (intelSCSInstallerData.SecurePasskey == null)
            {
                throw new ArgumentException("Invalid RCS storage passkey", "intelSCSInstallerData.Passkey");
            }

            if (string.IsNullOrEmpty(intelSCSInstallerData.RcsDomainAndUserName))
            {
                throw new ArgumentException("Invalid domain and user name for RCS user", "intelSCSInstallerData.RcsDomainAndUserName");
            }

            if (intelSCSInstallerData.RcsPassword == null)
            {
                throw new ArgumentException("Invalid password for RCS user", "intelSCSInstallerData.RcsPassword");
            }
        }

        /// <summary>
        /// Produces the database tool arguments, for example ' CreateStorageKey
        /// KeyFileName="RCSStorage.key" '.
        /// </summary>
        private string BuildCreateStorageKeyFileCommand(string rcsStorageKeyFileName, string intelDatabaseToolFilePath)
        {
            VeryifIntelDatabaseToolData(rcsStorageKeyFileName, intelDatabaseToolFilePath);

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" CreateStorageKey KeyFileName=");
            stringBuilder.AppendFormat("\"{0}\" ", rcsStorageKeyFileName);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Requires the tool to exist on disk and the key name to be non-empty, throwing
        /// ArgumentException otherwise.
        /// </summary>
        private void VeryifIntelDatabaseToolData(string rcsStorageKeyFileName, string intelDatabaseToolFilePath)
        {
            if (string.IsNullOrEmpty(intelDatabaseToolFilePath))
            {
                throw new ArgumentException("Invalid Intel Database tool file path", nameof(intelDatabaseToolFilePath));
            }

            if (!File.Exists(intelDatabaseToolFilePath))
            {
                throw new ArgumentException(string.Format("Intel SCS database tool file does not exist: {0}", intelDatabaseToolFilePath));
            }

            if (string.IsNullOrEmpty(rcsStorageKeyFileName))
            {
                throw new ArgumentException("Invalid RCS storage key file name", nameof(rcsStorageKeyFileName));
            }
        }

        /// <summary>
        /// Runs the database tool with a 2-minute wait and returns the passphrase it prints. Exit
        /// code 113 gets its own message naming the key file; other non-zero codes report the full
        /// output.
        /// </summary>
        private SecureString ExecuteCreateStorageKeyFileCommand(string intelDatabaseToolFilePath, string command, string storageKeyFileName)
        {
            _logger.Log(LogLevelEnum.Verbose, "ISI-EXSKFC01", string.Format("Creating RCS storage key file: {0}", storageKeyFileName));

            var process = new Process()
            {
                StartInfo = GetProcessStartInfo(intelDatabaseToolFilePath, command)
            };

            process.Start();
            process.StandardInput.Close();
            var outputTask = process.StandardOutput.ReadToEndAsync();

            process.WaitForExit(RUN_INTEL_DATABASETOOL_TIMEOUT);

            int exitCode = process.ExitCode;
            string strOutput = outputTask.Result;
            if (exitCode != 0)
            {
                if (exitCode == 113) // 0x71 = The file exists.
                {
                    throw new InvalidOperationException(string.Format("Failed to execute create storage key command using DatabaseTool, file already exists {0}", storageKeyFileName));
                }

                throw new InvalidOperationException(string.Format("Failed to execute create storage key command using DatabaseTool. Exit code = {0}. Output = {1}", exitCode, strOutput));
            }

            return GetStorageKeyPasskeyFromOutput(strOutput);
        }

        /// <summary>
        /// Turns a null parse result into an exception, so callers get either a passphrase or a
        /// throw; an empty passphrase still passes through.
        /// </summary>
        private SecureString GetStorageKeyPasskeyFromOutput(string storageKeyCommandOutput)
        {
            SecureString passKey = _databaseToolOutputParser.ParsePasskeyFromCreateStorageKeyOutput(storageKeyCommandOutput);

            if (passKey == null)
            {
                throw new InvalidOperationException("Failed to parse passkey from create RCS storage key output");
            }

            return passKey;
        }

        /// <summary>
        /// Both start-info builders hide the window, turn off shell execution and redirect input
        /// and output. Redirection needs UseShellExecute false, and the Execute methods depend on
        /// the StandardInput and StandardOutput streams.
        /// </summary>
        private ProcessStartInfo GetProcessStartInfo(string commandProcessFileName, string commandArguments)
        {
            string finalCommandProcessFileName = string.Format(" \"{0}\" ", commandProcessFileName);

            return new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = finalCommandProcessFileName,
                Arguments = commandArguments,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
            };
        }

        /// <summary>
        /// msiexec.exe is given without a directory, so the operating system's search locates it.
        /// </summary>
        private ProcessStartInfo GetInstallProcessStartInfo(string commandArguments)
        {
            string finalCommandProcessFileName = "msiexec.exe";

            return new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = finalCommandProcessFileName,
                Arguments = commandArguments,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
            };
        }

        /// <summary>
        /// Delegates to the injected checker and throws when it reports the file unsigned. This
        /// stops the install or upgrade before any process starts.
        /// </summary>
        private void VerifyBinaryIsSigned(string binaryFileName)
        {
            _logger.Log(LogLevelEnum.Verbose, "ISI-VBIS01", string.Format("Verifying if file is signed: {0}", binaryFileName));
          
            if (!_signedBinaryChecker.IsAuthenticodeSigned(binaryFileName))
            {
                throw new InvalidOperationException(string.Format("Binary {0} is not authenticode signed and will not be executed", binaryFileName));
            }
        }

        /// <summary>
        /// Mirrors ExecuteInstallSCSCommand, including the 20-minute wait and the exception on a
        /// non-zero exit.
        /// </summary>
        private RcsReturnCodes ExecuteUpgradeSCSCommand(string command, IntelSCSUpgradeData intelSCSUpgradeData)
        {
            _logger.Log(LogLevelEnum.Verbose, "ISI-EUSC01", "Executing process to upgrade Intel SCS software using MSI file: " + intelSCSUpgradeData.IntelSCSInstallerFilePath);

            var process = new Process()
            {
                StartInfo = GetInstallProcessStartInfo(command)
            };

            process.Start();
            process.StandardInput.Close();
            var outputTask = process.StandardOutput.ReadToEndAsync();

            process.WaitForExit(INSTALL_INTEL_SCS_TIMEOUT);

            int exitCode = process.ExitCode;
            string strOutput = outputTask.Result;
            if (exitCode != 0)
            {
                string message = "Failed to upgrade Intel SCS software. " + string.Format("Exit code = {0}. Output = {1}", exitCode, strOutput);
                _logger.Log(LogLevelEnum.Error, "ISI-EUSC02", message);
                throw new InvalidOperationException(message);
            }

            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// Uses the same msiexec install switches as a fresh install, but passes only logging,
        /// credentials and DB_MODE: no ADDLOCAL and no storage key properties.
        /// </summary>
        private string BuildUpgradeSCSCommand(IntelSCSUpgradeData intelSCSUpgradeData)
        {
            VerifyIntelSCSUpgradeData(intelSCSUpgradeData);

            object logCommand = GetLogCommand(intelSCSUpgradeData.ShouldLogInstaller, intelSCSUpgradeData.IntelSCSInstallerLogFilePath);

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" /qn /i ");
            stringBuilder.AppendFormat("\"{0}\" ", intelSCSUpgradeData.IntelSCSInstallerFilePath);
            stringBuilder.Append(logCommand);
            stringBuilder.Append(" LOGON_USERNAME=");
            stringBuilder.AppendFormat("\"{0}\"", EscapeQuotesForMsiProperty(intelSCSUpgradeData.RcsDomainAndUserName));
            stringBuilder.Append(" LOGON_PASSWORD=");
            stringBuilder.AppendFormat("\"{0}\"", EscapeQuotesForMsiProperty(intelSCSUpgradeData.RcsPassword.ToUnsecureString()));
            stringBuilder.Append(" DB_MODE=0");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Each failure is logged with its own code before the ArgumentException is thrown; a null
        /// RcsPassword is rejected, an empty one is not.
        /// </summary>
        private void VerifyIntelSCSUpgradeData(IntelSCSUpgradeData intelSCSUpgradeData)
        {
            if (string.IsNullOrEmpty(intelSCSUpgradeData.IntelSCSInstallerFilePath))
            {
                string logString = "Invalid Intel SCS Installer file path: " + intelSCSUpgradeData.IntelSCSInstallerFilePath;
                _logger.Log(LogLevelEnum.Error, "ISI-VISUD01", logString);
                throw new ArgumentException(logString, "intelSCSUpgradeData.IntelSCSInstallerFilePath");
            }

            if (!File.Exists(intelSCSUpgradeData.IntelSCSInstallerFilePath))
            {
                string logString = "Intel SCS Installer file does not exist: " + intelSCSUpgradeData.IntelSCSInstallerFilePath;
                _logger.Log(LogLevelEnum.Error, "ISI-VISUD02", logString);
                throw new ArgumentException(logString, "intelSCSUpgradeData.IntelSCSInstallerFilePath");
            }

            VerifyBinaryIsSigned(intelSCSUpgradeData.IntelSCSInstallerFilePath);

            if (string.IsNullOrEmpty(intelSCSUpgradeData.RcsDomainAndUserName))
            {
                string logString = "Invalid domain and user name for RCS user: " + intelSCSUpgradeData.RcsDomainAndUserName;
                _logger.Log(LogLevelEnum.Error, "ISI-VISUD03", logString);
                throw new ArgumentException(logString, "intelSCSUpgradeData.RcsDomainAndUserName");
            }

            if (intelSCSUpgradeData.RcsPassword == null)
            {
                _logger.Log(LogLevelEnum.Error, "ISI-VISUD04", "Invalid password for RCS user");
                throw new ArgumentException("Invalid password for RCS user", "intelSCSUpgradeData.RcsPassword");
            }
        }

        /// <summary>
        /// Returns true when the service is already stopped or stopping, without waiting for a
        /// pending stop to finish. A missing service, denied access or a stop slower than
        /// _serviceTimeout all land in the catch and return false.
        /// </summary>
        private bool StopRcsService()
        {
            try
            {
                ServiceController controller = new ServiceController(_rcsServiceName);

                if (controller.Status.Equals(ServiceControllerStatus.Stopped) ||
                    controller.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    _logger.Log(LogLevelEnum.Verbose, "ISI-SRS01", "The RCS service '" + _rcsServiceName + "' is already stopped (or stopping)");
                    return true;
                }

                controller.Stop();
                controller.WaitForStatus(ServiceControllerStatus.Stopped, _serviceTimeout);
                
                _logger.Log(LogLevelEnum.Verbose, "ISI-SRS02", "Stopped the RCS service '" + _rcsServiceName + "'");
                return true;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Verbose, "ISI-SRS03", "Warning: Exception was encountered while stopping the RCS service '" + _rcsServiceName + "");
                _logger.Log(LogLevelEnum.Error, e, "ISI-SRS03");
                return false;
            }
        }

        /// <summary>
        /// Counterpart of StopRcsService: already running or start-pending counts as success, and
        /// any exception is logged and returns false.
        /// </summary>
        private bool StartRcsService()
        {
            try
            {
                ServiceController controller = new ServiceController(_rcsServiceName);

                if (controller.Status.Equals(ServiceControllerStatus.Running) ||
                    controller.Status.Equals(ServiceControllerStatus.StartPending))
                {
                    _logger.Log(LogLevelEnum.Verbose, "ISI-SRS01", "The RCS service '" + _rcsServiceName + "' is already running (or starting)");
                    return true;
                }

                controller.Start();
                controller.WaitForStatus(ServiceControllerStatus.Running, _serviceTimeout);

                _logger.Log(LogLevelEnum.Verbose, "ISI-SRS02", "Started the RCS service '" + _rcsServiceName + "'");
                return true;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Verbose, "ISI-SRS03", "Warning: Exception was encountered while starting the RCS service '" + _rcsServiceName + "");
                _logger.Log(LogLevelEnum.Error, e, "ISI-SRS03");
                return false;
            }
        }
    }
}
