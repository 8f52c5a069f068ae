using System;
using System.IO;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Utilities.Activity;

namespace Torritix.CommonFramework.Download
{
    [ComVisible(false)]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed class UserSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// One random folder name is kept for the whole process, so every download shares the same
        /// subfolder.
        /// </summary>
        private static string _downloadRandomFolderName = null;

        /// <summary>
        /// Synchronized wraps the instance so access to its settings is thread-safe.
        /// </summary>
        private static UserSettings defaultInstance = (UserSettings)Synchronized(new UserSettings());

        public UserSettings()
        {
        }

        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        /// <summary>
        /// Gets the folder location used for all downloads
        /// </summary>
        public string TempDownloadDirectory
        {
            get
            {
                if (_downloadRandomFolderName == null)
                {
                    var dirName = Path.GetRandomFileName().ToString();
                    // The random name is combined with the base path only so the extension can be
                    // removed; only the name is kept.
                    _downloadRandomFolderName = Path.GetFileNameWithoutExtension(Path.Combine(TempBaseDownloadDirectory, dirName));
                }
                // The base path is read again on each call, so changing DownloadPath moves the
                // folder while keeping the same random name.
                return Path.Combine(TempBaseDownloadDirectory, _downloadRandomFolderName);
            }
        }

        /// <summary>
        /// Gets or sets the download path for all files.
        /// </summary>
        public string TempBaseDownloadDirectory
        {
            get
            {
                string path = UserSettings.Default.DownloadPath;

                // The symbol stands for the per-user default location; any other value is used as
                // a literal path.
                if (path.Equals(InternalSettings.Default.DefaultPathSymbol, StringComparison.CurrentCultureIgnoreCase))
                {
                    path = DefaultTempDataDirectory;
                }

                return path;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    UserSettings.Default.DownloadPath = InternalSettings.Default.DefaultPathSymbol;
                    // Clearing the name makes a new random subfolder on the next read; setting an
                    // explicit path keeps the old name.
                    _downloadRandomFolderName = null;
                    return;
                }

                UserSettings.Default.DownloadPath = value;
            }
        }

        /// <summary>
        /// Returns application data folder path for current user with appended subdirectory for Torritix Agents
        /// </summary>
        public string AppDataDirectory
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    InternalSettings.Default.AppDataSubDir
                );
            }
        }

        /// <summary>
        /// Gets the user data directory path used by the sandbox for the current application.
        /// </summary>
        public string DefaultTempDataDirectory
        {
            get
            {
                return Path.Combine(AppDataDirectory, "temp");
            }
        }

        /// <summary>
        /// Cleans up the default download temporary folder. Unless called, the downloaded files will remain in the disk.
        /// In most cases, we want to clean the files but we might want to keep them in the case of application which
        /// will use the downloaded files.  The user should cleanup up the downloaded files manually when finished.
        /// </summary>
        public void CleanupSandboxDirectory()
        {
            // The whole sandbox temp tree is deleted, including folders that other instances may
            // still be using.
            string sandBoxTempDirPath = Default.DefaultTempDataDirectory;

            // remove upper level directory first. This will remove all downloaded files with sandbox directories
            if (Directory.Exists(sandBoxTempDirPath))
            {
                Directory.Delete(sandBoxTempDirPath, true);
            }

            // find if there is a trailing slash
            var tailStr = Path.DirectorySeparatorChar;
            // A trailing separator stops a sibling such as "temp2" from counting as inside "temp".
            if (!sandBoxTempDirPath.EndsWith(tailStr.ToString()))
            {
                sandBoxTempDirPath += tailStr;
            }

            // Check if current diretory is within sand box
            if (Default.TempDownloadDirectory.Contains(sandBoxTempDirPath))
            {
                return;
            }

            // only remove relative directory to the current execution if it is NOT within the sandbox path.
            if (Directory.Exists(Default.TempDownloadDirectory))
            {
                // Only a custom download path outside the sandbox reaches here; this instance's
                // random subfolder is deleted.
                Directory.Delete(Default.TempDownloadDirectory, true);
            }
        }

        /// <summary>
        /// Default user settings
        /// </summary>
        public static UserSettings Default
        {
            [DebuggerNonUserCode]
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Both timeouts default to 60; the settings do not fix the unit.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int DownloadRequestTimeout
        {
            get
            {
                return ((int)(this["DownloadRequestTimeout"]));
            }
            set
            {
                this["DownloadRequestTimeout"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int DownloadReadTimeout
        {
            get
            {
                return ((int)(this["DownloadReadTimeout"]));
            }
            set
            {
                this["DownloadReadTimeout"] = value;
            }
        }

        /// <summary>
        /// The default value equals the default-path symbol used in TempBaseDownloadDirectory.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("$Default$")]
        public string DownloadPath
        {
            get
            {
                return ((string)(this["DownloadPath"]));
            }
            set
            {
                this["DownloadPath"] = value;
            }
        }
    }
}
