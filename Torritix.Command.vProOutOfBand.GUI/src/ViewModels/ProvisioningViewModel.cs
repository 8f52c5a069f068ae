/*
 * Collects the values for a USB provisioning file and passes them in a single call to
 * SettingsFacade.CreateCertificate, which writes the file to a removable drive. The constructor
 * fills the drive list and selects the first ready removable drive; the refresh command repeats
 * that step. The create command is enabled only when a drive and both passwords are set, the new
 * password matches its confirmation, and a consumable drive has a positive system count. The
 * outcome is reported through Message and MessageType, which the view binds to, and not through a
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ServiceContracts.Security;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "USB Provisioning" screen: writes the provisioning file (setup.bin) to a USB drive, which
    /// Intel AMT clients read at boot: the MEBx password and the new one, the setup file version,
    /// whether to start provisioning, how many systems the drive may set up, the user consent
    /// policy and a trusted certificate hash.
    /// </summary>
    public class ProvisioningViewModel : ViewModel
    {
        /// <summary>
        /// Holds the root names of removable drives that are ready, such as "E:\". It is replaced
        /// as a whole list and never edited in place.
        /// </summary>
        private List<string> _usbDrives = new List<string>();
        private string _usbDrive;
        private string _currentPassword = string.Empty;
        private string _newPassword = string.Empty;
        private string _confirmPassword = string.Empty;
        /// <summary>
        /// These defaults give a setup file version of "4.0", a FAT32 format, one system, required
        /// KVM consent and SHA-256 hashing until the user changes them.
        /// </summary>
        private SetupFileVersionType _setupVersion = SetupFileVersionType.Four;
        private bool _formatUsbDrive = true;
        private FileSystemType _fileSystem = FileSystemType.Fat32;
        private bool _startOobProvisioning;
        private bool _consumable;
        /// <summary>
        /// Only passed on as a count limit when Consumable is set. The create command checks it for
        /// being above zero only in that case.
        /// </summary>
        private int _systems = 1;
        private bool _requireKvmUserConsent = true;
        private string _certificateName = string.Empty;
        private string _certificateHash = string.Empty;
        private HashAlgorithmType _hashAlgorithm = HashAlgorithmType.Sha256;
        private string _message = string.Empty;
        private MessageBoxImage _messageType = MessageBoxImage.Information;
        private DelegateCommand _refreshDrivesCmd;
        private DelegateCommand _createCmd;

        public ProvisioningViewModel()
        {
            // Loading at construction means the form opens with a drive already selected, or with
            // none, which keeps CreateCommand disabled.
            LoadUsbDrives();
        }

        public List<string> UsbDrives
        {
            get { return _usbDrives; }
            private set
            {
                _usbDrives = value;
                RaisePropertyChanged(() => UsbDrives);
            }
        }

        public string UsbDrive { get { return _usbDrive; } set { _usbDrive = value; RaisePropertyChanged(() => UsbDrive); } }
        public string CurrentPassword { get { return _currentPassword; } set { _currentPassword = value; RaisePropertyChanged(() => CurrentPassword); } }
        public string NewPassword { get { return _newPassword; } set { _newPassword = value; RaisePropertyChanged(() => NewPassword); } }
        public string ConfirmPassword { get { return _confirmPassword; } set { _confirmPassword = value; RaisePropertyChanged(() => ConfirmPassword); } }

        /// <summary>
        /// Builds a new list on every get from all SetupFileVersionType values, in their
        /// declaration order.
        /// </summary>
        public List<SetupFileVersionType> SetupVersionOptions => Enum.GetValues(typeof(SetupFileVersionType)).Cast<SetupFileVersionType>().ToList();
        public SetupFileVersionType SetupVersion { get { return _setupVersion; } set { _setupVersion = value; RaisePropertyChanged(() => SetupVersion); } }

        public bool FormatUsbDrive { get { return _formatUsbDrive; } set { _formatUsbDrive = value; RaisePropertyChanged(() => FormatUsbDrive); } }
        /// <summary>
        /// Only FAT16 and FAT32 are offered. Fat32SkipDriveFormat is never listed; DoCreate
        /// substitutes it when formatting is turned off.
        /// </summary>
        public List<FileSystemType> FileSystemOptions => new List<FileSystemType> { FileSystemType.Fat16, FileSystemType.Fat32 };
        public FileSystemType FileSystem { get { return _fileSystem; } set { _fileSystem = value; RaisePropertyChanged(() => FileSystem); } }

        public bool StartOobProvisioning { get { return _startOobProvisioning; } set { _startOobProvisioning = value; RaisePropertyChanged(() => StartOobProvisioning); } }

        /// <summary>True when the drive may set up only <see cref="Systems"/> systems.</summary>
        public bool Consumable { get { return _consumable; } set { _consumable = value; RaisePropertyChanged(() => Consumable); } }
        public int Systems { get { return _systems; } set { _systems = value; RaisePropertyChanged(() => Systems); } }

        public bool RequireKvmUserConsent { get { return _requireKvmUserConsent; } set { _requireKvmUserConsent = value; RaisePropertyChanged(() => RequireKvmUserConsent); } }

        public string CertificateName { get { return _certificateName; } set { _certificateName = value; RaisePropertyChanged(() => CertificateName); } }
        public string CertificateHash { get { return _certificateHash; } set { _certificateHash = value; RaisePropertyChanged(() => CertificateHash); } }
        /// <summary>
        /// Offers three algorithms; the chosen one is stored with the hash on the Certificate built
        /// in DoCreate.
        /// </summary>
        public List<HashAlgorithmType> HashAlgorithmOptions => new List<HashAlgorithmType> { HashAlgorithmType.Sha1, HashAlgorithmType.Sha256, HashAlgorithmType.Sha384 };
        public HashAlgorithmType HashAlgorithm { get { return _hashAlgorithm; } set { _hashAlgorithm = value; RaisePropertyChanged(() => HashAlgorithm); } }

        public string Message { get { return _message; } private set { _message = value; RaisePropertyChanged(() => Message); } }
        public MessageBoxImage MessageType { get { return _messageType; } private set { _messageType = value; RaisePropertyChanged(() => MessageType); } }

        public ICommand RefreshDrivesCommand
        {
            // Creates the command on first access and caches it, so the view always binds to the
            // same instance.
            get { return _refreshDrivesCmd ?? (_refreshDrivesCmd = new DelegateCommand(LoadUsbDrives)); }
        }

        /// <summary>Writes the provisioning file to the chosen drive.</summary>
        public ICommand CreateCommand
        {
            get
            {
                // Example of the predicate: with Consumable true and Systems 0 the command is
                // disabled, and with Consumable false the same 0 passes. Mismatched or empty
                // passwords, or no drive, also disable it.
                return _createCmd ?? (_createCmd = new DelegateCommand(DoCreate,
                    () => !string.IsNullOrEmpty(UsbDrive) && !string.IsNullOrEmpty(CurrentPassword)
                        && !string.IsNullOrEmpty(NewPassword) && NewPassword == ConfirmPassword
                        && (!Consumable || Systems > 0)));
            }
        }

        private void LoadUsbDrives()
        {
            try
            {
                // IsReady filters out removable drives with no media, so an empty card reader slot
                // is not listed.
                UsbDrives = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady).Select(d => d.Name).ToList();
                // FirstOrDefault yields null when no drive qualifies. That leaves UsbDrive empty
                // and keeps CreateCommand disabled.
                UsbDrive = UsbDrives.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // If enumeration throws, the previous list and selection stay as they were and the
                // error is reported under code GUI-PVM01.
                MainViewModel.ApplicationError(ex, "GUI-PVM01", ApplicationErrorType.Error, false);
            }
        }

        private void DoCreate()
        {
            // success stays false when the call throws, so after the error report the failure
            // message is still shown.
            bool success = false;
            try
            {
                // A blank or whitespace-only hash means no certificate is sent. Otherwise spaces
                // are stripped, so "AB CD EF" becomes "ABCDEF"; CertificateName may be empty.
                Certificate certificate = string.IsNullOrWhiteSpace(CertificateHash) ? null
                    : new Certificate { Name = CertificateName, Hash = CertificateHash.Replace(" ", string.Empty), HashAlgorithm = HashAlgorithm };
                // The passwords are handed over as SecureString and the version as text. When
                // formatting is off, the chosen FileSystem is ignored and Fat32SkipDriveFormat is
                // passed instead.
                success = SettingsFacade.CreateCertificate(CurrentPassword.ToSecureString(), NewPassword.ToSecureString(), UsbDrive,
                    SetupVersionText(SetupVersion), RequireKvmUserConsent, FormatUsbDrive, StartOobProvisioning, Consumable, Systems,
                    FormatUsbDrive ? FileSystem : FileSystemType.Fat32SkipDriveFormat, certificate);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-PVM02", ApplicationErrorType.Error, false);
            }
            // Runs after both the success and the exception paths, so each attempt replaces the
            // previous message.
            MessageType = success ? MessageBoxImage.Information : MessageBoxImage.Error;
            Message = App.LoadResource<string>(success ? "localUsbProvisioningSuccess" : "localUsbProvisioningFailed");
        }

        /// <summary>
        /// Maps the enum to the text form passed to CreateCertificate. Four, and any value without
        /// its own case, falls to the default "4.0".
        /// </summary>
        private static string SetupVersionText(SetupFileVersionType version)
        {
            switch (version)
            {
                case SetupFileVersionType.Two: return "2.0";
                case SetupFileVersionType.TwoDotOne: return "2.1";
                case SetupFileVersionType.Three: return "3.0";
                default: return "4.0";
            }
        }
    }
}
