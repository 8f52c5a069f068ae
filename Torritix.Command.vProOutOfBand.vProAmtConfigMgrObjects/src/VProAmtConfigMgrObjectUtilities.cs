/*
 * Supplies two shared helpers: connection data for the local SMS provider with an empty user name
 * and password, and the directory of the running program's assembly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using ServiceContracts.Sccm;
using ServiceContracts.Security;

using Torritix.Common.ConfigMgrEnvironment;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    internal class VProAmtConfigMgrObjectUtilities
    {
        internal SccmServerData GetConfigMgrServerData()
        {
            return new SccmServerData()
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = String.Empty.ToSecureString()
            };
        }

        internal string GetSupportFilesDirectoryName()
        {
            // When GetEntryAssembly returns null, the directory of the assembly containing this
            // code is used instead.
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

            return Path.GetDirectoryName(assembly.Location);
        }
    }
}
