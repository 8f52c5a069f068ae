using System;
using System.Security;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using ServiceContracts.Security;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to allow BIOS admin password, system password, and new password rules to be created and updated
    /// </summary>
    public class ConfigureBIOSPassword : Task
    {
        /// <summary>
        /// ConfigureBIOSPassword constructor
        /// </summary>
        public ConfigureBIOSPassword()
        {
            // TaskType is fixed here because the engine tells task kinds apart by this value
            // rather than by the class.
            TaskType = TaskType.ConfigureBIOSPassword;

            // This must run before anything reads SecureAdminPassword, because the getter
            // unprotects AdminPasswordEncrypted. Setting it here stores a protected empty string
            // in place of the initial null.
            SecureAdminPassword = String.Empty.ToSecureString();
            AdminPasswordMin = AdminPasswordMax = 0;

            // Same ordering rule as the admin password: SystemPasswordEncrypted needs a value
            // before the first read of SecureSystemPassword.
            SecureSystemPassword = String.Empty.ToSecureString();
            SystemPasswordMin = SystemPasswordMax = 0;

            // New password tasks default to running every step and rebooting afterwards; callers
            // turn these off explicitly.
            ContinueOnError = true;
            Reboot = true;

            PasswordMinLength = 0;
        }

        /// <summary>
        /// admin password (unencrypted, mostly invalid if it was stored in the db)
        /// </summary>
        public SecureString SecureAdminPassword
        {
            // Every read unprotects the stored value and returns a new SecureString, so callers
            // own and should dispose each one they get.
            get { return Cryptor.UnprotectPassword(AdminPasswordEncrypted.ToUnsecureString()).ToSecureString(); }

            // Only the protected form is kept. Assigning here replaces AdminPasswordEncrypted, and
            // assigning AdminPasswordEncrypted directly changes what this getter returns.
            set { AdminPasswordEncrypted = Cryptor.ProtectPassword(value.ToUnsecureString()).ToSecureString(); }
        }

        /// <summary>
        /// encrypted admin password
        /// </summary>
        public SecureString AdminPasswordEncrypted { get; set; }

        /// <summary>
        /// whether or not admin password is being set
        /// </summary>
        public bool AdminPasswordSet { get; set; }

        /// <summary>
        /// whether or not admin password min/max is being set
        /// </summary>
        public bool AdminPasswordLengthSet { get; set; }

        /// <summary>
        /// min of allowable admin password length
        /// </summary>
        public int AdminPasswordMin { get; set; }

        /// <summary>
        /// max of allowable admin password length
        /// </summary>
        public int AdminPasswordMax { get; set; }

        /// <summary>
        /// whether or not admin password is being cleared
        /// </summary>
        public bool AdminPasswordClear { get; set; }

        /// <summary>
        /// system password (unencrypted, mostly invalid if it was stored in the db)
        /// </summary>
        public SecureString SecureSystemPassword
        {
            // Like the admin password, each read returns a new SecureString built from the
            // protected value.
            get { return Cryptor.UnprotectPassword(SystemPasswordEncrypted.ToUnsecureString()).ToSecureString(); }
            // Only the protected form is stored, in SystemPasswordEncrypted.
            set { SystemPasswordEncrypted = Cryptor.ProtectPassword(value.ToUnsecureString()).ToSecureString(); }
        }

        /// <summary>
        /// encrypted system password
        /// </summary>
        public SecureString SystemPasswordEncrypted { get; set; }

        /// <summary>
        /// whether or not system password is being set
        /// </summary>
        public bool SystemPasswordSet { get; set; }

        /// <summary>
        /// whether or not system password min/max is being set
        /// </summary>
        public bool SystemPasswordLengthSet { get; set; }

        /// <summary>
        /// min allowable system password length
        /// </summary>
        public int SystemPasswordMin { get; set; }

        /// <summary>
        /// max allowable system password length
        /// </summary>
        public int SystemPasswordMax { get; set; }

        /// <summary>
        /// whether or not system password is being cleared
        /// </summary>
        public bool SystemPasswordClear { get; set; }

        /// <summary>
        /// whether or not to continue on error
        /// </summary>
        public bool ContinueOnError { get; set; }

        /// <summary>
        /// whether or not to reboot after config
        /// </summary>
        public bool Reboot { get; set; }

        /// <summary>
        /// whether or not to set Strong password option
        /// </summary>
        public bool StrongPasswordSet { get; set; }

        /// <summary>
        /// whether or not the Strong password option is enabled
        /// </summary>
        public bool StrongPassword { get; set; }

        /// <summary>
        /// whether or not the Min PW Length is being set
        /// </summary>
        public bool PasswordMinLengthSet { get; set; }

        /// <summary>
        /// min length of new password - must be less than System (prior) password Min Length (if set) and less than Admin (prior) password min length (if set)
        /// </summary>
        public int PasswordMinLength { get; set; }

        /// <summary>
        /// whether or not to set Lower Case password option
        /// </summary>
        public bool PasswordLowerCaseRequiredSet { get; set; }

        /// <summary>
        /// whether or not Lower Case is required in a password
        /// </summary>
        public bool PasswordLowerCaseRequired { get; set; }

        /// <summary>
        /// whether or not to set Upper Case password option
        /// </summary>
        public bool PasswordUpperCaseRequiredSet { get; set; }

        /// <summary>
        /// whether or not Upper Case characters are required in the password 
        /// </summary>
        public bool PasswordUpperCaseRequired { get; set; }

        /// <summary>
        /// whether or not to set Numeric password option
        /// </summary>
        public bool PasswordDigitRequiredSet { get; set; }

        /// <summary>
        /// whether or not system digits are required in the password 
        /// </summary>
        public bool PasswordDigitRequired { get; set; }

        /// <summary>
        /// whether or not to set Special Characters password option
        /// </summary>
        public bool PasswordSpecialCharacterRequiredSet { get; set; }

        /// <summary>
        /// whether or not special characters are required in the password 
        /// </summary>
        public bool PasswordSpecialCharacterRequired { get; set; }

        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override string ToString()
        {
            // The base text is left open and this method closes it with CLASS_END; the password
            // values themselves are never written, only the flags and lengths.
            System.Text.StringBuilder myStringBuilder = new System.Text.StringBuilder(
                base.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("AdminPasswordClear: " + AdminPasswordClear.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("AdminPasswordSet: " + AdminPasswordSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("AdminPasswordLengthSet: " + AdminPasswordLengthSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("AdminPasswordMin: " + AdminPasswordMin + mylog.Log.STR_DELIM);
            myStringBuilder.Append("AdminPasswordMax: " + AdminPasswordMax + mylog.Log.STR_DELIM);
            myStringBuilder.Append("SystemPasswordClear: " + SystemPasswordClear.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("SystemPasswordSet: " + SystemPasswordSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("SystemPasswordLengthSet: " + SystemPasswordLengthSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("SystemPasswordMin: " + SystemPasswordMin + mylog.Log.STR_DELIM);
            myStringBuilder.Append("SystemPasswordMax: " + SystemPasswordMax + mylog.Log.STR_DELIM);
            myStringBuilder.Append("ContinueOnError: " + ContinueOnError.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("Reboot: " + Reboot.ToString() + mylog.Log.STR_DELIM);

            myStringBuilder.Append("StrongPasswordSet: " + StrongPasswordSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("StrongPassword: " + StrongPassword.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordMinLengthSet: " + PasswordMinLengthSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordMinLength: " + PasswordMinLength + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordLowerCaseRequiredSet: " + PasswordLowerCaseRequiredSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordLowerCaseRequired: " + PasswordLowerCaseRequired.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordUpperCaseRequiredSet: " + PasswordUpperCaseRequiredSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordUpperCaseRequired: " + PasswordUpperCaseRequired.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordDigitRequiredSet: " + PasswordDigitRequiredSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordDigitRequired: " + PasswordDigitRequired.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordSpecialCharacterRequiredSet: " + PasswordSpecialCharacterRequiredSet.ToString() + mylog.Log.STR_DELIM);
            myStringBuilder.Append("PasswordSpecialCharacterRequired: " + PasswordSpecialCharacterRequired.ToString() + mylog.Log.STR_DELIM);


            // Closes the record opened by Task.ToString.
            myStringBuilder.Append(" " + mylog.Log.CLASS_END);
            return myStringBuilder.ToString();
        }
    }
}
