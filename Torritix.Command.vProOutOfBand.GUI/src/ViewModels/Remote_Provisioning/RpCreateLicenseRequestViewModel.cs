/*
 * Collects a domain name, an organization name and an email address for a license request, and
 * writes them as a small XML file. Each field change recomputes a cached flag, which enables the
 * create command only when all three fields are filled and the email passes validation. Executing
 * the command asks for a folder and saves the file there under a resource-supplied name. It then
 * reports success or failure in a message box and closes the dialog. Both commands take the dialog
 * window as their parameter.
 */
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.Views;
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Xml.Linq;
using System.Windows.Input;
using System.Net.NetworkInformation;
using Torritix.Common.UI;
using System.Windows.Forms;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Remote_Provisioning
{
    public class RpCreateLicenseRequestViewModel
    {
        private readonly string licenseRequestFilename =
            App.LoadResource<string>("localRpLicenseRequestFileName");

        public readonly string InvalidEmailAddressMessage =
            App.LoadResource<string>("localInvalidLicenseRequestEmailAddress");

        private readonly EmailAddressAttribute _emailAddressValidator = new EmailAddressAttribute();

        /// <summary>
        /// Starts false and changes only in UpdateCanRequestLicense. CanCreateLicenseRequestFile
        /// returns it without rechecking the fields.
        /// </summary>
        private bool _canCreateLicenseRequestFileFlag = false;

        public IPropertyViewModel<string> DomainName { get; }
        public IPropertyViewModel<string> OrganizationName { get; }
        public IPropertyViewModel<string> EmailAddress { get; }
        public IPropertyViewModel<string> ErrorMessage { get; }

        public RpCreateLicenseRequestViewModel()
        {
            DomainName = new PropertyViewModelBuilder<string>()
                .WhenValueChanged(UpdateCanRequestLicense).Build();

            OrganizationName = new PropertyViewModelBuilder<string>()
                .WhenValueChanged(UpdateCanRequestLicense).Build();

            EmailAddress = new PropertyViewModelBuilder<string>()
                .ValidWhile(IsWellFormedEmailAddress, InvalidEmailAddressMessage)
                .WhenValueChanged(UpdateCanRequestLicense).Build();

            ErrorMessage = new PropertyViewModelBuilder<string>().Build();

            // Runs after all four property view models exist. If assigning a Value triggers
            // UpdateCanRequestLicense, that callback reads all three input properties.
            InitializePropertyViewModelValues();

            CreateLicenseRequestFileCommand = new DelegateCommand<Torritix_Window>(DoCreateLicenseRequestFile, CanCreateLicenseRequestFile);

            CancelCommand = new DelegateCommand<Torritix_Window>(DoCancel);
        }

        private void InitializePropertyViewModelValues()
        {
            // The domain name is prefilled from the local machine's network settings;
            // OrganizationName is not set here.
            DomainName.Value = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            EmailAddress.Value = string.Empty;
            ErrorMessage.Value = string.Empty;
        }

        /// <summary>
        /// Blank counts as well-formed, so an empty field shows no validation error;
        /// UpdateCanRequestLicense blocks the blank case separately.
        /// </summary>
        private bool IsWellFormedEmailAddress(string emailAddress)
        {
            return (string.IsNullOrEmpty(emailAddress) || _emailAddressValidator.IsValid(emailAddress));
        }

        private void UpdateCanRequestLicense()
        {
            // Example: domain "corp" with an empty organization gives true here, so the flag
            // becomes false whatever the email holds.
            bool blocksSaveLocation = String.IsNullOrWhiteSpace(DomainName.Value)
                                      || string.IsNullOrWhiteSpace(OrganizationName.Value)
                                      || string.IsNullOrWhiteSpace(EmailAddress.Value);

            // With all three fields filled, the flag is true only if EmailAddress has no
            // validation error.
            _canCreateLicenseRequestFileFlag = !blocksSaveLocation && String.IsNullOrEmpty(EmailAddress.Error);
        }

        private void DoLicensingRequestResultDialog(bool requestCreationSuccess)
        {
            var resultMessage = requestCreationSuccess ?
                App.LoadResource<string>("localCreateLicenseRequestFileSucceeded")
                : App.LoadResource<string>("localCreateLicenseRequestFileFailed");

            var resultTitle = requestCreationSuccess ?
                App.LoadResource<string>("localSuccess")
                : App.LoadResource<string>("localFailed");

            var resultImage = requestCreationSuccess ?
                System.Windows.MessageBoxImage.Information : System.Windows.MessageBoxImage.Error;

            Torritix_MessageBox.Show(resultTitle, resultMessage,
                System.Windows.MessageBoxButton.OK, resultImage, System.Windows.MessageBoxResult.None, false);
        }

        public ICommand CreateLicenseRequestFileCommand { get; }

        public ICommand CancelCommand { get; }

        private bool CanCreateLicenseRequestFile(Torritix_Window dialog)
        {
            return _canCreateLicenseRequestFileFlag;
        }

        private void DoCancel(Torritix_Window dialog)
        {
            CloseThisDialog(dialog);
        }

        /// <summary>
        /// Sets DialogResult to true on every close, Cancel included; a null dialog is ignored.
        /// </summary>
        private static void CloseThisDialog(Torritix_Window dialog)
        {
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        /// <summary>
        /// A browse error puts a message in ErrorMessage and keeps the dialog open. Cancel clears
        /// ErrorMessage and also keeps it open. On Success, the dialog closes after the result
        /// message even when saving failed.
        /// </summary>
        private void DoCreateLicenseRequestFile(Torritix_Window owner)
        {
            string selectedFolderPath;

            DialogResult browseResult
                = BrowseToLicenseRequestDestination(owner, out selectedFolderPath);

            ErrorMessage.Value = (browseResult == DialogResult.Error)
                ? App.LoadResource<string>("localCreateLicenseRequestFileLaunchSaveDialogError")
                : string.Empty;

            if (browseResult == DialogResult.Success)
            {
                var requestFile = Path.Combine(selectedFolderPath, licenseRequestFilename);

                var createRequestSucceed = PersistRequestFileAtPath(requestFile);

                DoLicensingRequestResultDialog(createRequestSucceed);

                CloseThisDialog(owner);
            }
        }

        private DialogResult BrowseToLicenseRequestDestination(Torritix_Window owner, out string selectedFolder)
        {
            return BrowseToFolderPath(owner, out selectedFolder);
        }

        /// <summary>
        /// A null owner returns Error without showing a browser. selectedPath stays empty on every
        /// outcome except OK.
        /// </summary>
        private DialogResult BrowseToFolderPath(Torritix_Window owner, out string selectedPath)
        {
            selectedPath = string.Empty;

            if (owner == null)
            {
                return DialogResult.Error;
            }

            // Undone by ShadeUp in the finally block, whether the browser returns OK, returns
            // Cancel or throws.
            owner.ShadeDown();
            // Captured so that the finally block restores the process-wide working directory on
            // every exit path.
            var currentDirectory = Environment.CurrentDirectory;

            try
            {
                using (var folderBrowser = new FolderBrowserDialog())
                {
                    // Only OK counts as a selection; every other browser result is reported as
                    // Cancel.
                    if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        selectedPath = folderBrowser.SelectedPath;
                        return DialogResult.Success;
                    }
                    else
                    {
                        return DialogResult.Cancel;
                    }
                }
            }
            catch (Exception execption)
            {
                // Two log entries are written: a message, then the exception itself. The caller
                // then shows the launch-error text.
                CommonFramework.Logging.Log.Write(CommonFramework.Logging.LogLevelEnum.Error,
                    "RCPFVM-BTFP01",
                    "Exception encountered while trying to launch file browser window");
                CommonFramework.Logging.Log.Write(CommonFramework.Logging.LogLevelEnum.Error, execption, "RCCFVM-BTFP01");

                return DialogResult.Error;
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
                owner.ShadeUp();
            }
        }

        /// <summary>
        /// UnauthorizedAccessException and IO errors, such as a missing folder, are turned into
        /// false. Other save failures propagate to the caller.
        /// </summary>
        private bool PersistRequestFileAtPath(string selectedFileName)
        {
            // Built outside the try, so a failure while building the XML is not turned into false.
            // XDocument.Save overwrites an existing file with the same name.
            var requestXmlDocument = CreateRequestXml();

            try
            {
                requestXmlDocument.Save(selectedFileName);
            }
            catch(UnauthorizedAccessException)
            {
                return false;
            }
            catch(IOException)
            {
                return false;
            }

            return true;
        }

        private XDocument CreateRequestXml()
        {
            // Produces a LicenseRequest root with DomainName, OrganizationName and EmailAddress
            // children in that order, using the field values current at save time.
            return new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XElement("LicenseRequest",
                        new XElement("DomainName", DomainName.Value),
                        new XElement("OrganizationName", OrganizationName.Value),
                        new XElement("EmailAddress", EmailAddress.Value)
                    )
                );
        }

        /// <summary>
        /// Shares its name with System.Windows.Forms.DialogResult, which is why the WinForms result
        /// above is fully qualified. Inside this class, the bare name means this enum.
        /// </summary>
        private enum DialogResult
        {
            Success = 0,
            Cancel = 1,
            Error = 2
        };
    }
}
