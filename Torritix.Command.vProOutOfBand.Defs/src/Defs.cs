using Torritix.Common;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Torritix.Command.vProOutOfBand.Defs
{
    // Defines centralized constants, and shared definitions that are not yet moved
    // to their respective classes.


    #region Constants and Arrays

    /// <summary>
    /// This class is used for holding constant literals
    /// </summary>
    public static class Constants
    {
        // User consent timeout: 120 seconds
        public const int UserConsentTimeout = 120;

        // User session timeout from API manager: 15 seconds
        public const int SessionTimeout = 15;
    }

    /// <summary>
    /// This class is used for storing the current settings of the user interface
    /// </summary>
    public static class UserSettings
    {
        /// <summary>
        /// Rebuilt on each read under the per-user local application data folder, for example
        /// C:\Users\name\AppData\Local\Torritix\CommandIntelvProOutOfBand\Temp. The folder is not
        /// created here.
        /// </summary>
        public static string TempDownloadDirectory
        {
            get
            {
                return Path.Combine(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Torritix\CommandIntelvProOutOfBand"), @"Temp");
            }
        }
    }

    #endregion

    #region New enums

    /// <summary>
    /// this class is used for holding VideoOutputType enum definition
    /// </summary>
    public enum VideoOutputType
    {
        /// <summary>
        /// Declared without explicit values, so Primary is 0 and Secondary is 1, and Primary is
        /// what a new UserKVMSettings holds.
        /// </summary>
        Primary, Secondary
    }

    /// <summary>
    /// This class is used for defining UserConsent enum.
    /// New definition should come from ISO file metadata.
    /// </summary>
    public enum UserConsent
    {
        /// <summary>
        /// Values are 0, 1 and 2 in declaration order, so reordering them changes the stored or
        /// compared numbers.
        /// </summary>
        None,
        KVM,
        All,
        // The names the callers use for the members above.
        NoConcentRequired = None,
        OPTIN_NOT_REQUIRED = None,
        ConcentRequiredForKvm = KVM,
        OPTIN_REQUIRED = KVM,
        ConcentRequiredForAll = All,
        NOTIFICATION_REQUIRED = All,
    }

    #endregion

    #region Classes holding KVM settings

    /// <summary>
    /// This class holds user profile used for sharing KVM settings.
    /// Resides in parent appDir\definition folder.
    /// </summary>
    public class UserKVMSettings
    {
        public VideoOutputType VideoOutput { get; set; }

        /// <summary>
        /// This is a bool flag and is separate from the UserConsent enum defined above.
        /// </summary>
        public bool UserConsent { get; set; }
    }
    #endregion

}
