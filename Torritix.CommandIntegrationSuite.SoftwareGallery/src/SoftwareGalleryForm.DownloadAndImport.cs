using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Torritix.Common;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;
using ServiceContracts.Security;

using Torritix.ConfigMgr.SoftwareGalleryApi;
using DownloadStatus = Torritix.ConfigMgr.SoftwareGalleryApi.DownloadStatus;

using Torritix.CommandIntegrationSuite.SoftwareGallery.Pages;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    public partial class SoftwareGalleryForm
    {
        #region Private Methods

        /// <summary>
        /// Shows the component download.
        /// </summary>
        private void ShowDownloadComponent()
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-SDC01", "Transitioning to Filter Page." );
            // If the data is already loaded, then don't download it again.
            if( _filterPage.DownloadPanel.IsCatalogPopulated )
            {
                // Clear selected Applications so that the message about adding one doesn't show incorrectly.
                if( _filterPage.Data.SelectedApplications != null )
                {
                    // The selection is cleared but the list object stays. A null list is left as
                    // null.
                    _filterPage.Data.SelectedApplications.Clear();
                }

                Log.Write( LogLevelEnum.Debug, "SGFDC-SDC02", "Catalog is already populated, will not load it again." );
                return;
            }

            // Set the status as in progress.
            _filterPage.DownloadPanel.SetDownloadStarted();

            // Adjust progress bar.
            progressBarDownload.Value = 0;
            progressBarDownload.Style = ProgressBarStyle.Marquee;
            progressBarDownload.MarqueeAnimationSpeed = FullProgressSpeed;

            // A new token source is created for every download attempt. DownloadError cancels it
            // and disposes it, so an old source must never be reused.
            _catalogDownloadCancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _catalogDownloadCancellationTokenSource.Token;

            // These catch blocks only cover what happens on this thread while the task is being
            // queued. Exceptions thrown inside LoadCatalog surface on the task itself, not here.
            try
            {
                // Hide the label if it was shown before.
                labelWarningFilterSelection.Visible = false;

                // Start new task to not lock up the UI.
                Task.Factory.StartNew(() =>
                {
                    // Use a task to get around a standard exception and allow for task cancellation.
                    Log.Write( LogLevelEnum.Debug, "SGFDC-SDC03", "Starting new task from factory to download.");
                    // The inner task is attached to the outer StartNew task and marked
                    // LongRunning, so the catalog load runs on its own thread. The task object is
                    // kept in a field so DownloadError can cancel it and wait for it.
                    _catalogDownloaderTask = new Task(() =>
                    {
                        _filterPage.DownloadPanel.LoadCatalog(cancellationToken, _actionPage.Data);
                    },cancellationToken, TaskCreationOptions.AttachedToParent | TaskCreationOptions.LongRunning);
                    _catalogDownloaderTask.Start();
                });
            }
            catch(ExtractCatalogFailedException exception)
            {
                Log.Write( LogLevelEnum.Error, "SGFDC-SDC04", "Unable to extract catalog.");
                Log.Write( LogLevelEnum.Error, exception, "SGFDC-SDC04");
                labelWarningFilterSelection.Text = Properties.Resources.localCatalogExtractionFailure;
                labelWarningFilterSelection.Visible = true;
            }
            catch(NetworkOfflineException ex)
            {
                Log.Write(LogLevelEnum.Error, "SGFDC-SDC05", "Unable to connect to the network.");
                Log.Write( LogLevelEnum.Error, ex, "SGFDC-SDC05");
                labelWarningFilterSelection.Text = Properties.Resources.localCatalogNetworkError;
                labelWarningFilterSelection.Visible = true;
            }
            catch(System.OperationCanceledException exception)
            {
                Log.Write(LogLevelEnum.Error, "SGFDC-SDC06", "Download was canceled.");
                Log.Write( LogLevelEnum.Error, exception, "SGFDC-SDC06");
                labelWarningFilterSelection.Text = Properties.Resources.localDownloadCanceledError;
                labelWarningFilterSelection.Visible = true;
            }
        }

        /// <summary>
        /// Sets the stopped state for the download.
        /// </summary>
        /// <param name="isDownloadComplete"><c>true</c> if the Download is completed, <c>false</c> otherwise.</param>
        private void SetDownloadControlsStopped( bool isDownloadComplete )
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-SDCS01", "Stopping download controls due to complete download: " + $"{isDownloadComplete}" );
            progressBarDownload.MarqueeAnimationSpeed = 0;
            progressBarDownload.Value = isDownloadComplete ? progressBarDownload.Maximum : progressBarDownload.Minimum;
            progressBarDownload.Style = ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Downloads the status updated.
        /// </summary>
        /// <param name="status">The status.</param>
        private void DownloadStatusUpdated( Download status )
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-DSU01", $"Download status update to: {status?.Status}" );
            // set Ui
            if( InvokeRequired )
            {
                Log.Write( LogLevelEnum.Debug, "SGFDC-DSU02", "Invoking SetDownloadControls.");
                Invoke( new System.Action<Download>( DownloadStatusUpdated ), new object[] { status } );
                return;
            }
            SetDownloadControls( status );
        }

        /// <summary>
        /// Sets the download controls with the Download status information.
        /// </summary>
        /// <param name="download">The download.</param>
        private void SetDownloadControls( Download download )
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-SDC01", "Setting download controls." );
            // Download status callbacks may pass null; there is nothing to show then, so the
            // controls are left as they are and no repaint happens.
            if( download is null )
            {
                return;
            }
            switch( download.Status )
            {
                case DownloadStatus.Pending:
                    buttonPrevious.Enabled = false;
                    textBoxDownloadStatus.Text = Properties.Resources.localCatalogDownloadingMessage;
                    break;
                case DownloadStatus.Success:
                    _filterPage.DownloadPanel.SetDownloadSuccess();
                    buttonPrevious.Enabled = true;
                    textBoxDownloadStatus.Text = Properties.Resources.localCatalogDownloadSuccessMessage;
                    // The bar is only filled to Maximum when the catalog really was populated.
                    // Otherwise it resets to Minimum even though the status reports success.
                    var isDownloadComplete = _filterPage.DownloadPanel.IsCatalogPopulated;
                    SetDownloadControlsStopped( isDownloadComplete );
                    // sleep to allow user to see completed status.
                    Thread.Sleep( 2000  );
                    // A cancel during the pause keeps the filter page from being shown.
                    if( !_filterPage.DownloadPanel.IsDownloadCanceled )
                    {
                        EnableFilterPageControls();
                    }
                    break;
                // On failure the Next button is hidden so the wizard cannot move forward. Previous
                // and Close stay available so the user can retry or leave.
                case DownloadStatus.Failed:
                    // Disable and Hide Next button.
                    buttonNext.Enabled = false;
                    buttonNext.Visible = false;

                    // Enable Previous and Close buttons.
                    buttonPrevious.Enabled = true;

                    buttonClose.Enabled = true;
                    buttonClose.Visible = true;
                    textBoxDownloadStatus.Text = Properties.Resources.localCatalogDownloadFailedMessage;
                    break;
                default:
                    Log.Write( LogLevelEnum.Error, "SGFDC-SDC02", "Passed invalid download status to SetDownloadControls" );
                    break;
            }

            // This forces a repaint now, because the UI thread may stay busy or asleep before the
            // next message loop pass.
            Update();
        }

        /// <summary>
        /// Gets called when there was an exception while downloading
        /// </summary>
        /// <param name="exception">The Exception.</param>
        private void DownloadError( DownloadCatalogFailedException exception )
        {
            SetDownloadControlsStopped( false ); // disable progress bar.
            // The task is only null if no download was ever started. Cancel comes before Wait so
            // LoadCatalog can observe the token and stop.
            if( _catalogDownloaderTask is not null )
            {
                try
                {
                    _catalogDownloadCancellationTokenSource.Cancel();
                    // The wait is bounded by TaskTimeOutInMilliseconds, so a task that ignores
                    // cancellation cannot hang the form. After a timeout the code goes on and
                    // closes the form anyway.
                    _catalogDownloaderTask.Wait( TaskTimeOutInMilliseconds );
                }
                catch(System.AggregateException ex)
                {
                    Log.Write( LogLevelEnum.Error, "SGFDC-DE01", "An exception occurred while canceling download.");
                    Log.Write( LogLevelEnum.Error, ex, "SGFDC-DE01" );
                }
                finally
                {
                    // The source is disposed even when Wait throws. Calling Cancel on it again
                    // would then throw ObjectDisposedException.
                    _catalogDownloadCancellationTokenSource.Dispose();
                }
            }

            // A user-initiated cancel also ends here, but no error box is shown for it.
            if( !_filterPage.DownloadPanel.IsDownloadCanceled )
            {
                MessageBox.Show(
                string.Format(
                    Properties.Resources.localErrorCatalogDownloadError,
                    _appName
                ),
                _appName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error );
            }

            Log.Write( LogLevelEnum.Error, "SGFDC-DE02", "An exception occurred while downloading.  Closing application.");
            Log.Write( LogLevelEnum.Error, exception, "SGFDC-DE02" );
            // Any catalog download error ends the whole wizard. There is no retry from this path.
            Close();
        }

        /// <summary>
        /// Enables the filter page controls.
        /// </summary>
        private void EnableFilterPageControls()
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-EFPC01", "Showing the Filter Page.");
            // When no applications are available, the warning is shown and Next is disabled, but
            // the catalog panel below is still revealed.
            if( !IsFilterPageReadyToView()
                    || !_filterPage.IsApplicationsLoaded )
            {
                Log.Write( LogLevelEnum.Debug, "SGFDC-EFPC02", "Warning that there are no applications to show.");
                textBoxWarningDownload.Visible = true;
                textBoxWarningDownload.Text = Torritix.CommandIntegrationSuite.SoftwareGallery.Properties.Resources.localCatalogDirectoryApplicationsNotAvailable;
                buttonNext.Enabled = false;
                if( _actionPage.Data.Action == CatalogActions.Sync )
                {
                    labelWarningFilterSelection.Text = Properties.Resources.localNoAppToSync;
                    labelWarningFilterSelection.Visible = true;
                }
            }
            Log.Write( LogLevelEnum.Debug, "SGFDC-EFPC03", "Enabling the filter panel.");
            panelDownloadStatus.Visible = false;
            panelApplicationCatalog.Visible = true;
        }

        /// <summary>
        ///  Enables and/or disables the Next button based on whether information is valid
        /// </summary>
        private void txtBoxProxyServer_TextChanged( object sender, System.EventArgs e )
        {
            if( string.IsNullOrWhiteSpace( txtBoxProxyServer.Text ) )
            {
                labelWarningProxy.Visible = true;
                labelWarningProxy.Text = Torritix.CommandIntegrationSuite.SoftwareGallery.Properties.Resources.localInvalidProxyServerName;

                // Disable Next
                buttonNext.Enabled = false;
            }
            else
            {
                labelWarningProxy.Visible = false;

                // Enable Next
                buttonNext.Enabled = true;
            }
        }

        /// <summary>
        /// Ensures valid port number is in the textbox
        /// </summary>
        private void textBoxProxyPort_TextChanged( object sender, System.EventArgs e )
        {
            // When parsing fails, num stays 0, so empty or non-numeric text falls into the range
            // check below.
            _ = int.TryParse( txtBoxProxyPort.Text, out int num );
            // Valid ports are 1 through MaxPortNumber. For example, "0" and "" are rejected, and
            // "8080" passes if MaxPortNumber allows it.
            if( num < 1 || num > MaxPortNumber )
            {
                ShowProxyWarningLabel( Properties.Resources.localInvalidProxyPortNumber );
                return;
            }

            // Clearing the port warning here can also hide a server-name or username warning that
            // is still valid.
            AllowedToContinue();
        }

        /// <summary>
        /// Ensures only numeric characters are used in the textbox
        /// </summary>
        private void textBoxProxyPort_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Only numeric characters are allowed in the texbox
            e.Handled = !char.IsDigit( e.KeyChar ) && !char.IsControl( e.KeyChar );
        }


        /// <summary>
        /// Enables and/or disables the ability to provide credentials for the proxy
        /// </summary>
        private void checkBoxProxyAuth_CheckedChanged( object sender, System.EventArgs e )
        {
            if( checkBoxProxyAuth.Checked )
            {
                tableLayoutPanelProxyCredentials.Enabled = true;
                // With authentication on, Next depends only on a non-empty username, not on the
                // server or port.
                buttonNext.Enabled = !string.IsNullOrWhiteSpace( txtBoxUsername.Text );
                return;
            }

            // Clear the Username and Password fields
            txtBoxUsername.Clear();
            txtBoxPassword.Clear();
            checkBoxShowPswd.Checked = false;
            tableLayoutPanelProxyCredentials.Enabled = false;

            // Check ProxyServer to see if Next can be enabled
            if( string.IsNullOrWhiteSpace( txtBoxProxyServer.Text ) )
            {
                ShowProxyWarningLabel( Properties.Resources.localInvalidProxyServerName );
                return;
            }

            AllowedToContinue();
        }

        /// <summary>
        /// Ensures username textbox is not empty
        /// </summary>
        private void txtBoxUsername_TextChanged( object sender, System.EventArgs e )
        {
            if( string.IsNullOrWhiteSpace( txtBoxUsername.Text ) )
            {
                ShowProxyWarningLabel( Properties.Resources.localInvalidUsernameWarning );
                return;
            }

            // Length counts UTF-16 characters, not bytes.
            if( txtBoxUsername.Text.Length > MaxCredentialCharacterLimit )
            {
                var warning = Properties.Resources.localCredentialCharacterLimitWarning;
                var label = lblUsername.Text;
                // The resource is formatted with the label text. The second Format only changes
                // something if the label text itself contains a placeholder.
                var messageWithLabel = string.Format( warning, label );
                ShowProxyWarningLabel( string.Format( messageWithLabel, lblUsername.Text ) );
                return;
            }

            // Check if only the username was emptied
            // Check the ProxyServer to ensure Next is disabled
            if( string.IsNullOrWhiteSpace( txtBoxProxyServer.Text ) )
            {
                ShowProxyWarningLabel( Properties.Resources.localInvalidProxyServerName );
                return;
            }
            AllowedToContinue();
        }

        /// <summary>
        /// Makes sure password doesn't go over the character limit.
        /// </summary>
        private void txtBoxPassword_TextChanged( object sender, System.EventArgs e )
        {
            // The password never disables Next. It only shows or hides the warning.
            if( txtBoxPassword.Text.Length > MaxCredentialCharacterLimit )
            {
                labelWarningProxy.Visible = true;
                string warning = Properties.Resources.localCredentialCharacterLimitWarning;
                labelWarningProxy.Text = string.Format( warning, lblPassword.Text );
                return;
            }

            labelWarningProxy.Visible = false;
        }

        /// <summary>
        /// Gets called when [check changed].
        /// </summary>
        private void checkBoxShowPswd_CheckedChanged( object sender, System.EventArgs e )
        {
            // Assigning default, which is '\0', to PasswordChar shows the text in plain form.
            txtBoxPassword.PasswordChar = checkBoxShowPswd.Checked ? default : '*';
        }

        /// <summary>
        /// Gets called when [Radio Button check changed for True state].
        /// </summary>
        private void radioButtonCustomProxy_CheckedChanged( object sender, System.EventArgs e )
        {
            if( !radioButtonCustomProxy.Checked )
            {
                return;
            }
            panelProxySettings.Enabled = true;
            tableLayoutPanelProxyServerInfo.Enabled = true;
            // The credential fields are only enabled when authentication is also checked.
            tableLayoutPanelProxyCredentials.Enabled = checkBoxProxyAuth.Checked;
            // Next stays disabled until the proxy field handlers confirm valid input.
            buttonNext.Enabled = false;
        }

        /// <summary>
        /// Gets called when [Radio Button check changed for True state].
        /// </summary>
        private void radioButtonDefaultProxy_CheckedChanged( object sender, System.EventArgs e )
        {
            if( !radioButtonDefaultProxy.Checked )
            {
                return;
            }
            panelProxySettings.Enabled = false;
            tableLayoutPanelProxyServerInfo.Enabled = false;
            tableLayoutPanelProxyCredentials.Enabled = false;
            // The default proxy needs no input, so Next is allowed right away.
            buttonNext.Enabled = true;
        }

        /// <summary>
        ///  Shows the default ProxyWarning label and customizes it to show the specified warning
        /// </summary>
        /// <param name="warning"> The warning message to show </param>
        private void ShowProxyWarningLabel( string warning )
        {
            labelWarningProxy.Visible = true;
            labelWarningProxy.Text = warning;
            buttonNext.Enabled = false;
        }

        /// <summary>
        /// Handles when radio <see cref="RadioButton"/> gets changed.
        /// </summary>
        private void radioButtonPublish_CheckedChanged( object sender, System.EventArgs e )
        {
            if( radioButtonPublish.Checked )
            {
                _actionPage.Data.Action = CatalogActions.Publish;
                // Switching between Publish and Sync changes which applications apply, so the grid
                // is marked unfilled and rebuilt.
                ResetAppDataGridDataSource();
            }
        }

        /// <summary>
        /// Handles when radio <see cref="RadioButton"/> gets changed.
        /// </summary>
        private void radioButtonSync_CheckedChanged( object sender, System.EventArgs e )
        {
            if( radioButtonSync.Checked )
            {
                _actionPage.Data.Action = CatalogActions.Sync;
                ResetAppDataGridDataSource();
            }
        }

        /// <summary>
        /// Reloads the Application <see cref="DataGridView"/> data source.
        /// </summary>
        private void ResetAppDataGridDataSource()
        {
            // Before the catalog exists there is nothing to reload. The grid gets filled later,
            // when the download finishes.
            if( _filterPage.DownloadPanel.IsCatalogPopulated )
            {
                IsApplicationDataGridViewFilled = false;
                EnableFilterPageControls();
            }
        }

        /// <summary>
        /// Allows the user to continue through to the next steps.
        /// </summary>
        private void AllowedToContinue()
        {
            labelWarningProxy.Visible = false;
            buttonNext.Enabled = true;
        }

        /// <summary>
        ///  Determines whether Action Page (1st page) is ready (all the necessary fields are filled)
        /// </summary>
        /// <returns> True if the Action Page is complete </returns>
        private bool IsActionPageComplete()
        {
            // Disable Sync option if no application folder exists.
            radioButtonSync.Enabled = _actionPage.DoesApplicationFolderExists();

            Log.Write(LogLevelEnum.Debug, "SGFAP-IAPC01", "Validating Action Page.");
            if( radioButtonPublish.Checked )
            {
                Log.Write( LogLevelEnum.Debug, "SGFAP-IAPC02", "We're Publishing." );
                _actionPage.Data.Action = CatalogActions.Publish;
            }
            if (radioButtonSync.Checked)
            {
                Log.Write( LogLevelEnum.Debug, "SGFAP-IAPC03", "We're Syncing." );
                _actionPage.Data.Action = CatalogActions.Sync;
            }

            // The missing-applications check only applies once a catalog has been loaded. On the
            // first pass through, the proxy is saved and the page is accepted.
            if (_filterPage.DownloadPanel.IsCatalogPopulated)
            {
                Log.Write( LogLevelEnum.Debug, "SGFAP-IAPC04", "We've already populated the catalog.");
                if( !_filterPage.IsApplicationsLoaded )
                {
                    Log.Write( LogLevelEnum.Debug, "SGFAP-IAPC05", "But there are no catalog applications.");
                    labelWarningProxy.Visible = true;
                    labelWarningProxy.Text = Properties.Resources.localCatalogDriverPackagesNotAvailable;
                    buttonNext.Enabled = false;
                    return false;
                }
            }

            // The proxy settings are replaced every time the page is validated, so the last radio
            // choice wins.
            if( radioButtonCustomProxy.Checked )
            {
                SaveProxy();
            }
            else
            {
                ClearProxy();
            }

            labelWarningProxy.Visible = false;
            labelWarningProxy.Text = string.Empty;

            return true;
        }

        /// <summary>
        /// Saves the proxy specified by the user.
        /// </summary>
        private void SaveProxy()
        {
            // The port is kept as text. Its 1 to MaxPortNumber range is only enforced by the
            // TextChanged handler.
            var proxySettings = new ProxySettings {
                UseCustomProxy = true,
                ProxyServer = txtBoxProxyServer.Text,
                ProxyPort = txtBoxProxyPort.Text,
            };
            if( checkBoxProxyAuth.Checked )
            {
                proxySettings.UseAuthentication = true;
                proxySettings.ProxyUser = txtBoxUsername.Text;
                proxySettings.ProxyUserPassword = txtBoxPassword.Text.ToSecureString();
            }
            else
            {
                proxySettings.UseAuthentication = false;
                proxySettings.ProxyUser = string.Empty;
                // When authentication is off, an empty SecureString is stored instead of null.
                proxySettings.ProxyUserPassword = string.Empty.ToSecureString();
            }
            _actionPage.Data.ProxySettings = proxySettings;
            Log.Write( LogLevelEnum.Debug, "SGFAP-SP01", "Proxy Saved.");
        }

        /// <summary>
        /// Clears the proxy settings and sets them to the defaults
        /// </summary>
        private void ClearProxy()
        {
            _actionPage.Data.ProxySettings = new ProxySettings();
            Log.Write( LogLevelEnum.Debug, "SGFAP-CP01", "Proxy Cleared.");
        }

        /// <summary>
        /// Updates Ui on start processing.
        /// </summary>
        private void UpdateUiStartProcessing()
        {
            DisableCloseButton();
            _statusPage.SetIsProcessing();

            // Adjust progress bar.
            progressBarStatus.Value = 0;
            progressBarStatus.Style = ProgressBarStyle.Marquee;
            progressBarStatus.MarqueeAnimationSpeed = FullProgressSpeed;
            // The progress bar is already spinning before this null check, so an early return
            // leaves it in marquee mode.
            if( dataGridViewStatusDetails is null )
            {
                Log.Write( LogLevelEnum.Error, "SGSFP-UUSP01", "Warning: UpdateUiStartProcessing failed due to null reference: dataGridViewStatusDetails." );
                return;
            }
            // Setting DataSource to the type gives the grid its columns before any row is added.
            _statusPage.StatusPageDataSource.DataSource = typeof( StatusPageData );
            dataGridViewStatusDetails.DataSource = _statusPage.StatusPageDataSource;
            _statusPage.Owner = this;
            _statusPage.AddToStatusPageDataSource( new StatusPageData { DateTime = DateTime.Now, Message = "Start time of Software Gallery." } );
        }

        /// <summary>
        /// Disables the Close Button
        /// </summary>
        private void DisableCloseButton()
        {
            // Disables the close button during processing.  The artifacts need to be complete.
            EnableMenuItem( GetSystemMenu( Handle, false ), CloseButtonItemId, (uint)MenuItemDisabled );
        }

        /// <summary>
        /// Enables the Close Button.
        /// </summary>
        private void EnableCloseButton()
        {
            // Re-enables the close button.
            EnableMenuItem( GetSystemMenu( Handle, false ), CloseButtonItemId, (uint)MenuItemEnabled );
        }

        /// <summary>
        /// Task to create the applications selected against the targeted distribution points.
        /// </summary>
        private void CreateApplications()
        {
            // Need cancellation token to cancel our task away when closed and we're still processing.
            _createApplicationCancellationTokenSource = new CancellationTokenSource();
            // The token is passed both to the task constructor and to CreateApplications. If it is
            // cancelled before the task starts, the body never runs.
            var cancellationToken = _createApplicationCancellationTokenSource.Token;

            Task.Factory.StartNew(() =>
            {
                // The task is kept in a field so closing the form can cancel and wait for it.
                _createApplicationWorkerTask = new Task(() =>
                {
                    // Convert SoftwareGalleryApplication list to Application Id list.
                    List<Guid> catalogAppIds = new(_filterPage.Data.SelectedApplications.Select(application => application.Id));
                    _statusPage.CreateApplications( cancellationToken,
                        catalogAppIds,
                        _configurationPage.Data.SelectedDistributionPoints.Select( name => name.Replace( "\\", "" ) ).ToList(),
                        _summaryPage.Data.DistributionDestinationPath,
                        _actionPage.Data);
                }, cancellationToken, TaskCreationOptions.AttachedToParent | TaskCreationOptions.LongRunning );
                _createApplicationWorkerTask.Start();
            });
        }

        /// <summary>
        /// Task to sync applications
        /// </summary>
        private void SyncApplications()
        {
            // Need cancellation token to cancel our task away when closed and we're still processing.
            _syncApplicationCancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _syncApplicationCancellationTokenSource.Token;

            Task.Factory.StartNew(() =>
            {
                _syncApplicationWorkerTask = new Task(() =>
                {
                    // Convert SoftwareGalleryApplication list to Application Id list.
                    List<Guid> catalogAppIds = new(_filterPage.Data.SelectedApplications.Select(application => application.Id));

                    _statusPage.SyncApplications(
                        cancellationToken,
                        catalogAppIds);
                }, cancellationToken, TaskCreationOptions.AttachedToParent | TaskCreationOptions.LongRunning );
                _syncApplicationWorkerTask.Start();
            });
        }

        /// <summary>
        /// Application import status updated.
        /// </summary>
        private void ApplicationImportStatusUpdated(ApplicationImport importStatus)
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-AISU01", $"Application import status updated of: {importStatus.Data.Status} and phase of: {importStatus.Data.Phase}." );
            // Update UI.
            if( InvokeRequired )
            {
                Log.Write( LogLevelEnum.Debug, "SGFDC-AISU02", "Invoking Import Status Ui Update." );
                Invoke( new System.Action<ApplicationImport>( ApplicationImportStatusUpdated ), new object[] { importStatus } );
                return;
            }
            ImportStatusUiUpdate(importStatus);
            Update();
        }

        /// <summary>
        /// Application sync status updated.
        /// </summary>
        private void ApplicationSyncStatusUpdated(ApplicationSync syncStatus)
        {
            Log.Write( LogLevelEnum.Debug, "SGFDC-ASSU01", $"Application sync status updated of: {syncStatus.Data.Status} and phase of: {syncStatus.Data.Phase}." );
            // Update UI.
            if( InvokeRequired )
            {
                Log.Write( LogLevelEnum.Debug, "SGFDC-ASSU02", "Invoking sync status UI Update.");
                Invoke( new System.Action<ApplicationSync>( ApplicationSyncStatusUpdated ), new object[] { syncStatus } );
                return;
            }

            // Updates whose index or count is 0 or less are ignored, including their OK or Error
            // status. Only the repaint still happens.
            if( syncStatus.Data.CurrentAppIndex > 0 && syncStatus.Data.AppCount > 0 )
            {
                SyncStatusUiUpdate( syncStatus );
            }
            Update();
        }

        /// <summary>
        /// Update UI Syn Status.
        /// </summary>
        /// <param name="status">APplication sync <see cref="ApplicationSync"/> status.</param>
        private void SyncStatusUiUpdate( ApplicationSync status )
        {
            if( status is null )
            {
                return;
            }
            string latestAppName = status.Data.CurrentAppName;
            string latestAppIndex = status.Data.CurrentAppIndex.ToString();
            string latestAppTotal = status.Data.AppCount.ToString();

            StatusPageData statusAppSyncData = null;

            // Update labels and data source.
            switch( status.Data.Phase )
            {
                case AppSyncPhases.Processing:
                    // The Processing phase sets the label here and again inside
                    // UpdatingStatusPageData with the same text.
                    labelStatusInfo.Text = string.Format(
                        Properties.Resources.localUpdateProcessing,
                        latestAppName,
                        latestAppIndex,
                        latestAppTotal
                    );
                    statusAppSyncData = UpdatingStatusPageData( latestAppName, latestAppIndex, latestAppTotal );
                    break;
                case AppSyncPhases.Unknown:
                    labelStatusInfo.Text = Properties.Resources.localSyncStatusUnknown;
                    break;
                case AppSyncPhases.Completing:
                    statusAppSyncData = UpdatingCompletePageData( latestAppName, latestAppIndex, latestAppTotal );
                    break;
            }

            // Update data source (Page).
            if(statusAppSyncData != null)
            {
                // Repeated phase callbacks can produce the same message, so only distinct entries
                // are added to the grid.
                AddToStatusPageDataSourceDistinct( statusAppSyncData );
            }

            // Update Style and UI.
            switch( status.Data.Status )
            {
                // The status switch runs after the phase switch, so a final OK or Error replaces
                // the phase text set above.
                case AppSyncStatus.OK:
                    UpdateUiSyncFinished( Properties.Resources.localUpdateApplicationSuccess );
                    break;
                case AppSyncStatus.Error:
                    UpdateUiSyncFinished( Properties.Resources.localUpdateApplicationFailure );
                    break;
            }
        }

        /// <summary>
        /// Updates Ui with status of import.
        /// </summary>
        /// <param name="status">Application import <see cref="ApplicationImport"/> status.</param>
        private void ImportStatusUiUpdate( ApplicationImport status )
        {
            if( status is null )
            {
                return;
            }
            string latestAppName = status.Data.CurrentAppName;
            string latestAppIndex = status.Data.CurrentAppIndex.ToString();
            string latestAppTotal = status.Data.AppCount.ToString();

            StatusPageData statusAppImportData = null;

            // Update labels and data source.
            switch( status.Data.Phase )
            {
                case AppImportPhases.Starting:
                    statusAppImportData = StartingStatusPageData( latestAppName, latestAppIndex, latestAppTotal );
                    break;
                case AppImportPhases.Downloading:
                    statusAppImportData = DownloadingStatusPageData( status, latestAppName, latestAppIndex, latestAppTotal );
                    break;
                case AppImportPhases.Creating:
                    statusAppImportData = CreatingStatusPageData( status, latestAppName, latestAppIndex, latestAppTotal );
                    break;
                case AppImportPhases.Unknown:
                    labelStatusInfo.Text = Torritix.CommandIntegrationSuite.SoftwareGallery.Properties.Resources.localImportStatusUnknown;
                    break;
                case AppImportPhases.Copying:
                    statusAppImportData = CopyingStatusPageData( status );
                    break;
                case AppImportPhases.Distributing:
                    statusAppImportData = DistributingStatusPageData( status, latestAppName, latestAppIndex, latestAppTotal );
                    break;
            }

            // Update data source (Page).
            if( statusAppImportData != null )
            {
                // Status rows are added at most once even though the worker may report a phase
                // many times.
                AddToStatusPageDataSourceDistinct( statusAppImportData );
            }

            // Update Style and UI.
            switch( status.Data.Status )
            {
                case AppImportStatus.OK:
                    UpdateUiImportFinished(Properties.Resources.localCreateApplicationSuccess );
                    break;
                case AppImportStatus.Error:
                    UpdateUiImportFinished( Properties.Resources.localCreateApplicationFailure );
                    break;
            }
        }

        /// <summary>
        /// Non Ui Threaded call to update Page Data.
        /// </summary>
        /// <param name="currentApp">Current Application</param>
        /// <param name="index">Application index number.</param>
        /// <param name="ofTotal">Total number of Applications.</param>
        /// <returns><see cref="StatusPageData"/></returns>
        private StatusPageData StartingStatusPageData(string currentApp, string index, string ofTotal)
        {
            // The label is set first because the row's Message copies its text.
            labelStatusInfo.Text = string.Format(
                Properties.Resources.localImportStarting,
                currentApp,
                index,
                ofTotal
            );
            // Each row is timestamped when the UI thread handles it, not when the worker raised
            // it.
            return new StatusPageData
            {
                DateTime = DateTime.Now,
                Message = labelStatusInfo.Text,
            };
        }

        /// <summary>
        /// Non Ui Threaded call to update Page Data.
        /// </summary>
        /// <param name="currentApp">Current Application</param>
        /// <param name="index">Application index number.</param>
        /// <param name="ofTotal">Total number of Applications.</param>
        /// <returns><see cref="StatusPageData"/></returns>
        private StatusPageData UpdatingStatusPageData(string currentApp, string index, string ofTotal)
        {
            labelStatusInfo.Text = string.Format(
                Properties.Resources.localUpdateProcessing,
                currentApp,
                index,
                ofTotal
            );
            return new StatusPageData
            {
                DateTime = DateTime.Now,
                Message = labelStatusInfo.Text,
            };
        }

        /// <summary>
        /// Non Ui threaded Sync Complete Phase Update.
        /// </summary>
        /// <param name="currentApp">Application currently being processed.</param>
        /// <param name="index">index</param>
        /// <param name="ofTotal">of total.</param>
        /// <returns></returns>
        private StatusPageData UpdatingCompletePageData(string currentApp, string index, string ofTotal)
        {
            labelStatusInfo.Text = string.Format(
                Properties.Resources.localUpdateCompleted,
                currentApp,
                index,
                ofTotal
            );
            return new StatusPageData
            {
                DateTime = DateTime.Now,
                Message = labelStatusInfo.Text,
            };
        }

        #endregion Private Methods
    }
}
