/*
 * Defines installer exit codes as an enum and turns most of them into ExitCode records from the
 * application management library. Each call to ExitCodes takes each Code from an enum member's
 * integer value and pairs it with a fixed name, description and exit code class.
 */
using Microsoft.ConfigurationManagement.ApplicationManagement;
using System.Collections.Generic;

namespace SccmServices
{
    internal class InstallerReturnCode
    {
        /// <summary>
        /// Values after Success are numbered implicitly, each one more than the last: Error is 1,
        /// RebootRequired 2, DepSoftError 3, up to UnknownOption at 10. Inserting or reordering
        /// members changes every later code that ExitCodes returns.
        /// </summary>
        internal enum InstallerExitCode
        {
            Success = 0,
            Error,
            RebootRequired,
            DepSoftError,
            DepHardError,
            PlatformUnsupported,
            RebootingSystem,
            PasswordRequired,
            NoDowngrade,
            RebootUpdatePending,
            UnknownOption
        }

        /// <summary>
        /// Returns nine entries, for RebootRequired through UnknownOption; Success and Error get no
        /// entry. RebootRequired is classed SoftReboot and the other eight are classed Success.
        /// </summary>
        internal static List<ExitCode> ExitCodes()
        {
            // A new list is built on every call, so one caller's changes to it do not reach other
            // callers.
            return new List<ExitCode>
            {
                new ExitCode
                {
                    // The cast yields the enum's number, here 2, so each Code follows the enum
                    // order rather than a literal.
                    Code = (int)InstallerExitCode.RebootRequired,
                    Name = "Reboot Required",
                    Description = "The update executed successfully but a reboot is required to apply the update or have it take effect.",
                    Class = ExitCodeClass.SoftReboot
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.DepSoftError,
                    Name = "Dep Soft Error",
                    Description = "Attempted to downgrade to a previous version of the software without specifying the FORCE = true Behavior.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.DepHardError,
                    Name = "Dep Hard Error",
                    Description = "Prerequisite versions of software are not found on the system.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.PlatformUnsupported,
                    Name = "Platform Unsupported",
                    Description = "The Update Package is not applicable for the target system.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.RebootingSystem,
                    Name = "Rebooting System",
                    Description = "The update initiates a reboot of the system.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.PasswordRequired,
                    Name = "Password Required",
                    Description = "An update requires user input password and an execution instance fails due to an invalid or missing password.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.NoDowngrade,
                    Name = "No DownGrade",
                    Description = "The version of the software being installed is lower than the version already installed on the system and the FORCE modifier is not supported by the package.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.RebootUpdatePending,
                    Name = "Reboot Update Pending",
                    Description = "A reboot is required and the update will resume after the reboot completes.",
                    Class = ExitCodeClass.Success
                },
                new ExitCode
                {
                    Code = (int)InstallerExitCode.UnknownOption,
                    Name = "Unknown Option",
                    Description = "The update is invoked with a command line option that is either unrecognized or unsupported by the update.",
                    Class = ExitCodeClass.Success
                }
            };
        }
    }
}
