/*
 * Turns import, sync and download progress into text for the status label and entries for the
 * status page log, and settles the wizard UI when an import or sync ends or fails. It also fills
 * the summary page from the action, filter and configuration pages, and handles startup and
 * closing. The constructor builds the designer controls and then runs Initialize, which logs, sets
 * the start state, subscribes to the status page and download panel events, and checks that the
 * user is permitted. Most status helpers set labelStatusInfo and return an entry with the same
 * text, so the label and the log read alike. Closing from the filter page cancels the catalog
 * download and waits a bounded time for it.
 */
using System;
using System.Windows.Forms;
using Torritix.CommandIntegrationSuite.SoftwareGallery.ActivityManager;
using Torritix.CommandIntegrationSuite.SoftwareGallery.Pages;
using Torritix.CommonFramework.Logging;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using Microsoft.ConfigurationManagement.AdminConsole;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torritix.CommandIntegrationSuite.SoftwareGallery.ActivityManager.Activity;
using Torritix.CommandIntegrationSuite.SoftwareGallery.ActivityManager.Shared;
using UICommon.CustomControls;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    public partial class SoftwareGalleryForm : SmsCustomDialog
    {
        /// <summary>
        /// Created once and reused each time the summary grid is filled, rather than a new Font per
        /// population.
        /// </summary>
        private readonly Font _datagridHeaderFontstyle = new Font("Segoe UI", 9, FontStyle.Bold);
        /// <summary>
        /// The wizard's page objects are built by field initializers, which run before the
        /// constructor body, so Initialize can already use _actionPage and _statusPage.
        /// </summary>
        private readonly ActionPage _actionPage = new ActionPage();
        private readonly FilterPage _filterPage = new FilterPage();
        private readonly ProgressPage _progressPage = new ProgressPage();
        private readonly ConfigurationPage _configurationPage = new ConfigurationPage();
        private readonly SummaryPage _summaryPage = new SummaryPage();
        private readonly StatusPage _statusPage = new StatusPage();

        public SoftwareGalleryForm()
        {
            // Must come before Initialize, which reads and sets designer controls such as
            // labelStatusInfo and buttonNext.
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Chooses the failure or the downloading resource text and fills it with currentApp, index
        /// and ofTotal, for example index "2" and ofTotal "5". Any status other than FAILURE gets
        /// the downloading text. As a side effect it overwrites labelStatusInfo, whose text becomes
        /// the entry's message.
        /// </summary>
        private Pages.StatusPageData DownloadingStatusPageData(ApplicationImport status, string currentApp, string index, string ofTotal)
        {
            Pages.StatusPageData statusPageData;

            if (status.Data.Status == AppImportStatus.FAILURE)
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localDetailDownloadFailure, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }
            else
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localImportDownloading, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }
            return statusPageData;
        }

        /// <summary>
        /// Static, and unlike its siblings it leaves the status label alone. The message is plain
        /// concatenation of the phase, source path and destination path, not a resource string.
        /// </summary>
        private static Pages.StatusPageData CopyingStatusPageData(ApplicationImport status)
        {
            return new Pages.StatusPageData
            {
                DateTime = DateTime.Now,
                Message = status.Data.Phase + " source path: " + status.Data.SourcePath + " to destination path: " + status.Data.DestinationPath + "."
            };
        }

        /// <summary>
        /// Same pattern as the downloading helper: FAILURE selects the distribution failure text,
        /// any other status selects the distributing text, and the label is updated to match the
        /// returned entry.
        /// </summary>
        private Pages.StatusPageData DistributingStatusPageData(ApplicationImport status, string currentApp, string index, string ofTotal)
        {
            Pages.StatusPageData statusPageData;
            if (status.Data.Status == AppImportStatus.FAILURE)
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localDetailDistributApplicationFailure, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }
            else
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localApplicationDistributing, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }

            return statusPageData;
        }
        
        /// <summary>
        /// Same pattern for the creation phase: FAILURE gives the create failure text, otherwise
        /// the creation progress text. The label and the entry's message always agree.
        /// </summary>
        private Pages.StatusPageData CreatingStatusPageData(ApplicationImport status, string currentApp, string index, string ofTotal)
        {
            Pages.StatusPageData statusPageData;
            if (status.Data.Status == AppImportStatus.FAILURE)
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localDetailCreateApplicationFailure, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }
            else
            {
                labelStatusInfo.Text = string.Format(Properties.Resources.localApplicationCreation, currentApp, index, ofTotal);
                statusPageData = new Pages.StatusPageData
                {
                    DateTime = DateTime.Now,
                    Message = labelStatusInfo.Text
                };
            }

            return statusPageData;
        }

        // This function prevents same messages (Same App / Same Phase) to be inserted more than once.
        private void AddToStatusPageDataSourceDistinct(Pages.StatusPageData statusPageData)
        {
            Pages.StatusPageData tmp = null;
            if (_statusPage.StatusPageDataSource.List.Count > 0)
            {
                // Only the entry at index 0 is compared, so a repeat of an older entry further
                // down the list is still added.
                tmp = (Pages.StatusPageData)_statusPage.StatusPageDataSource.List[0];
            }
            // With an empty list tmp is null, the null-conditional yields null, ?? turns that into
            // false, and the entry is added. Otherwise the two-argument Equals decides whether it
            // is skipped.
            if (!(tmp?.Equals(tmp, statusPageData) ?? false))
            {
                // Only add a new and unique log to the log page data.
                _statusPage.AddToStatusPageDataSource(statusPageData);
            }
        }

        /// <summary>
        /// Ends the run as successful for the progress bar, whatever statusInfo says, and exposes
        /// the close button. Error handlers also come here with failure text.
        /// </summary>
        private void UpdateUiImportFinished(string statusInfo)
        {
            labelStatusInfo.Text = statusInfo;
            UpdateUiImportProgressStopped(true);
            buttonClose.Enabled = true;
            buttonClose.Visible = true;
        }

        /// <summary>
        /// Identical steps to UpdateUiImportFinished, used for the sync path so both paths end in
        /// the same UI state.
        /// </summary>
        private void UpdateUiSyncFinished(string statusInfo)
        {
            labelStatusInfo.Text = statusInfo;
            UpdateUiImportProgressStopped(true);
            buttonClose.Enabled = true;
            buttonClose.Visible = true;
        }

        /// <summary>
        /// Gets called when the import stopped on an exception.
        /// </summary>
        private void ApplicationImportError(ApplicationImportException exception)
        {
            Log.Write(LogLevelEnum.Error, exception, "SGF-AIE01");
            // The bar is still filled to its maximum here, because UpdateUiImportFinished always
            // passes true. Only the label shows the failure.
            UpdateUiImportFinished(Properties.Resources.localCreateApplicationFailure);
        }

        /// <summary>
        /// Gets called when the sync stopped on an exception.
        /// </summary>
        private void ApplicationSyncError(ApplicationSyncException exception)
        {
            Log.Write(LogLevelEnum.Error, exception, "SGF-ASE01");
            UpdateUiSyncFinished(Properties.Resources.localUpdateApplicationFailure);
        }

        /// <summary>
        /// The marquee is stopped and the style switched to Continuous so that Value is drawn. True
        /// fills the bar to Maximum, false resets it to Minimum. Every call in this file passes
        /// true.
        /// </summary>
        private void UpdateUiImportProgressStopped(bool isComplete)
        {
            progressBarStatus.MarqueeAnimationSpeed = 0;
            progressBarStatus.Style = ProgressBarStyle.Continuous;
            progressBarStatus.Value = isComplete ? progressBarStatus.Maximum : progressBarStatus.Minimum;
            EnableCloseButton();
        }

        private void PopulateSummaryPage()
        {
            // Next is swapped for Finish before the data checks below, so these button changes
            // stay even if the method throws.
            buttonNext.Enabled = false;
            buttonNext.Visible = false;
            buttonFinish.Enabled = true;
            buttonFinish.Visible = true;
            // Only Publish shows the distribution table and its points and path. Every other
            // action hides it and shows the sync text instead.
            if (_actionPage.Data.Action == CatalogActions.Publish)
            {
                tableLayoutPanelDistribution.Visible = true;
                labelSummaryDetail.Text = AppsToCreate;
                UpdateSummaryInfo();
            }
            else
            {
                tableLayoutPanelDistribution.Visible = false;
                labelSummaryDetail.Text = AppsToSync;
            }
            dataGridViewSelectedApplications.Visible = true;
            dataGridViewSelectedApplications.ColumnHeadersDefaultCellStyle.Font = _datagridHeaderFontstyle;
            // Without a selected application list the summary cannot be bound, and the generic
            // exception is left for the caller to handle.
            if (_filterPage.Data.SelectedApplications != null)
            {
                dataGridViewSelectedApplications.DataSource = _filterPage.GetSelectedApplicationsDataGridViewBinding();
            }
            else
            {
                throw new Exception(Properties.Resources.localErrorSummaryApplicationRetrieve);
            }
        }

        private void UpdateSummaryInfo()
        {
            List<string> selectedDistributionPoints = new List<string>();
            // Only a non-null but empty list is replaced by the one-item placeholder. A null list
            // takes the else branch and is bound unchanged.
            if (_configurationPage.Data.SelectedDistributionPoints != null && !_configurationPage.Data.SelectedDistributionPoints.Any())
            {
                selectedDistributionPoints.Add(Properties.Resources.localNoDistributionPointsAvailable);
            }
            else
            {
                selectedDistributionPoints = _configurationPage.Data.SelectedDistributionPoints;
            }
                    
            // Mono selects the current item on binding, which a list box without selection refuses.
            listBoxDistributionPoints.SelectionMode = SelectionMode.One;
            listBoxDistributionPoints.DataSource = selectedDistributionPoints;
            // Switched back after binding so the summary list is display-only.
            listBoxDistributionPoints.SelectionMode = SelectionMode.None;
            labelSummaryDistributionPathValue.Text = _configurationPage.Data.DestinationPath;
        }

        private void dataGridViewSelectedApplications_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Binding can complete before any columns exist. The guard skips hiding columns until
            // they have been generated.
            if (dataGridViewSelectedApplications.ColumnCount > 0)
            {
                dataGridViewSelectedApplications.Columns["Id"].Visible = false;
                dataGridViewSelectedApplications.Columns["CreateDate"].Visible = false;
                // Mono makes no column for a dictionary property, .NET does.
                dataGridViewSelectedApplications.Columns["SupportedPlatforms"]?.Visible = false;
                dataGridViewSelectedApplications.Update();
            }
        }

        #region DialogCode

        /// <summary>
        /// If the log and activity manager are not set, it returns quietly with no message and no
        /// close. A permitted user returns at the check below. Otherwise the thrown exception is
        /// caught here, reported in a message box, and the form closes when shown.
        /// </summary>
        public sealed override void Initialize()
        {
            try
            {
                if (!_actionPage.IsLogAndActivityManagerSet())
                {
                    return;
                }
                Log.Write(
                    LogLevelEnum.Info,
                    string.Empty,
                    $"Logging started at {DateTime.Now}");
                Log.Write(
                    LogLevelEnum.Info,
                    "SGF-INIT01",
                    "Launching Torritix Command | Software Gallery");
                // Must run before the permission check, because it assigns _appName, which both
                // that check and the message box use.
                InitializeUiStartState();

                if (_actionPage.IsUserPermitted(_appName)) return;
                throw new UnableToStartApplicationException(
                    "An unexpected fatal error has occurred. The application must exit.");
            }
            catch (UnableToStartApplicationException exception)
            {
                Log.Write(LogLevelEnum.Info, exception, "SGF-I01");
                MessageBox.Show(
                    exception.Message,
                    _appName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Initialize is called from the constructor, so closing waits until the form is
                // shown.
                Shown += (sender, args) => Close();
            }
        }

        /// <summary>
        /// Wires the status page and download panel events to this form's handlers, so every later
        /// progress update arrives through them. It then opens the Action page.
        /// </summary>
        private void InitializeUiStartState()
        {
            _appName = "Torritix Command | Software Gallery";
            Text = Properties.Resources.localSoftwareGalleryWizardTitle;
            subTitleImage.Image = Properties.Resources.softwareGallerySubTitleImage;
            checkedDropDownFilterOs.MaxDropDownItems = DropDownMaxItems;
            checkedDropDownFilterOs.ValueSeparator = DropDownValueSeparator;
            checkedDropDownFilterArchitecture.ValueSeparator = DropDownValueSeparator;
            _statusPage.ApplicationImportStatusChanged += ApplicationImportStatusUpdated;
            _statusPage.ApplicationImportError += ApplicationImportError;
            _statusPage.ApplicationSyncStatusChanged += ApplicationSyncStatusUpdated;
            _statusPage.ApplicationSyncError += ApplicationSyncError;
            _filterPage.DownloadPanel.DownloadStatusChanged += DownloadStatusUpdated;
            _filterPage.DownloadPanel.DownloadError += DownloadError;
            panelSummary.Visible = true;
            panelWizard.Controls.Remove(tabControlWizardPages);
            // A starting value set before the first navigation, which moves from it to the Action
            // page with no direction.
            _currentPage = WizardPages.AutomaticTransition;
            SetPanelControlsAndMenuTree(WizardPages.Action, NavigationDirection.None);
            buttonNext.Enabled = true;
        }

        private void SoftwareGalleryForm_Load(object sender, EventArgs e)
        {
            txtBoxInstructions.Text = Strings.Instructions;
            // Sync can only be chosen when the application folder already exists. Publish is not
            // restricted here.
            radioButtonSync.Enabled = _actionPage.DoesApplicationFolderExists();
        }

        private void SoftwareGalleryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the filter page runs a catalog download, so cancellation and waiting happen
            // only when closing from there.
            if (_currentPage == WizardPages.Filter)
            {
                _filterPage.DownloadPanel.SetDownloadCanceled();
                SetDownloadControlsStopped(false);

                #region Try-catch statements

                try
                {
                    // Cancel comes before Dispose. If the source was already disposed, the
                    // ObjectDisposedException is logged and closing continues.
                    _catalogDownloadCancellationTokenSource?.Cancel();
                    _catalogDownloadCancellationTokenSource?.Dispose();
                }
                catch (ObjectDisposedException ex)
                {
                    Log.Write(LogLevelEnum.Info, "SGF-SGFFC01", "Token Source has already been disposed.");
                    Log.Write(LogLevelEnum.Info, ex, "SGF-SGFFC01");
                }

                try
                {
                    // Waits at most TaskTimeOutInMilliseconds, and its result is ignored, so a
                    // slow download does not block closing. A faulted or canceled task raises
                    // AggregateException, which is logged rather than rethrown.
                    _catalogDownloaderTask?.Wait(TaskTimeOutInMilliseconds);
                }
                catch (AggregateException ex)
                {
                    Log.Write(LogLevelEnum.Info, "SGF-SGFFC02", "Exception encountered while waiting on catalog download task.");
                    Log.Write(LogLevelEnum.Info, ex, "SGF-SGFFC02");
                }

                #endregion Try-catch Statements
            }
            
            // Runs on every close, whatever the page, and its return value is ignored.
            _filterPage.DownloadPanel.IsSandboxDirectoryCleaned();
        }

        private void radioButtonPublish_MouseEnter(object sender, EventArgs e) {
            // The tooltip is shown on hover over the radio button, not only through the tooltip's
            // automatic delay.
            toolTipAction.Show(Strings.PublishToolTip, radioButtonPublish);            
        }

        private void radioButtonSync_MouseEnter(object sender, EventArgs e) {
            toolTipAction.Show(Strings.SyncToolTip, radioButtonSync);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, then always defers to the
            // base dialog.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion DialogCode
    }
}
