/*
 * Turns progress callbacks from the background driver-package and boot-image jobs into status text
 * on the import dialog. It also starts those jobs on worker tasks, loads the current session's log
 * entries into the details grid, and cleans up when the form closes. The two catalog status
 * handlers re-invoke themselves on the UI thread before touching controls, so the progress methods
 * always run on the thread that owns the form. Each job shares _tokenSource and _token with
 * FormClosing, so a close can cancel the running work. A terminal status stops the progress
 * display, shows the close button and stamps _processEndTime, which FormClosing later uses to
 * delete the session's logs.
 */
using Torritix.CommandIntegrationSuite.SccmUtils;
using Microsoft.ConfigurationManagement.AdminConsole;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties;
using Torritix.CommandIntegrationSuite.Utilities;
using Torritix.CommonFramework.Logging;
using System.Linq;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        #region Progress Logs
        // Progress update DriverPackage creation
        private void CreateDriverPackage_Progress(DLMImportStatusCallbackObject progress)
        {
            // Ignores a missing callback so the switches below never dereference null.
            if (progress == null)
            {
                return;
            }

            // Picks the stage message first. Creation and import show PackageCreationIndex while
            // distribution shows PackageDistributionIndex, each against the same
            // TotalPackageCount.
            switch (progress.Stage)
            {
                case DLMImportStages.ExtractingLocalFiles:
                    statusInfoLbl.Text = string.Format(Resources.localFileExtraction, progress.DriverPackageName);
                    break;
                case DLMImportStages.CopyingDrivers:
                    statusInfoLbl.Text = string.Format(Resources.localCopyingDrivers, progress.DriverPackageName);
                    break;
                case DLMImportStages.CreatingDriverPackage:
                    statusInfoLbl.Text = string.Format(Resources.localSystemDriverLibraryStateCreateDvrPkgs, progress.DriverPackageName, progress.PackageCreationIndex.ToString(), progress.TotalPackageCount.ToString());
                    break;
                case DLMImportStages.DistributingContent:
                    statusInfoLbl.Text = string.Format(Resources.localSystemDriverLibraryStateDistributingPkgs, progress.DriverPackageName, progress.PackageDistributionIndex.ToString(), progress.TotalPackageCount.ToString());
                    break;
                case DLMImportStages.ImportingPackage:
                    statusInfoLbl.Text = string.Format(Resources.localSystemDriverLibraryStateImportDvrPkgs, progress.DriverPackageName, progress.PackageCreationIndex.ToString(), progress.TotalPackageCount.ToString());
                    break;
                case DLMImportStages.Complete:
                    statusInfoLbl.Text = Resources.localCreateDriverPackageSuccess;
                    break;
            }

            // Runs after the stage switch, so a Success or Failure status overwrites whatever
            // stage text was just set. Any other status keeps the stage text.
            switch (progress.Status)
            {
                case DLMImportStatus.Failure: // Import process failure
                    statusInfoLbl.Text = Resources.localCreateDriverPackageFailure;
                    // Ends the run here only when the driver CAB option is selected. Otherwise the
                    // label changes but the progress display, close button and end time are left
                    // as they are.
                    if (driverCabRadioBtn.Checked)
                    {
                        ProgressStop(true);
                        closeBtn.Enabled = true;
                        closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                    }
                    break;
                case DLMImportStatus.Success: // import process was successful
                    statusInfoLbl.Text = Resources.localCreateDriverPackageSuccess;
                    if (driverCabRadioBtn.Checked)
                    {
                        ProgressStop(true);
                        closeBtn.Enabled = true;
                        closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                    }
                    break;
            }
        }
        // Create Driver package for selected DriverPackages
        private void CABCatalog_CreateDriverPackage()
        {
            // Creates a fresh cancellation source for each run and overwrites the previous one.
            // FormClosing cancels and disposes whichever source is current.
            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;
            // The outer task only creates and starts the worker. Because the worker is
            // AttachedToParent and StartNew allows child attachment by default, the outer task
            // does not complete until the worker finishes.
            Task.Factory.StartNew(() =>
            {
                // The token is passed to the Task constructor, so a cancellation that arrives
                // before Start stops the delegate from ever running. After that, the library
                // method has to observe the token itself.
                _driverImportWorkerTask = new Task(() =>
                {
                    // GetSelectedPackages is evaluated on the worker thread when the task runs,
                    // not when this method is called.
                    _driverLibraryInfo.Catalog_CreateDriverPackages(_token, GetSelectedPackages(),
                    _destinationPath, _selectedDistributionPointsList,
                    _overWriteExistingPackages, _driverLibraryInfo);
                }, _token, TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent);
                _driverImportWorkerTask.Start();
            });
        }

        // Update the status of Driver Package selection/creation.
        private void CABCatalog_DriverPackageCreationStatusUpdated(DLMCatalogProcessingCallbackObject statusObject)
        {
            // Status callbacks arrive from the worker thread. Invoke marshals this same method
            // onto the UI thread and blocks the caller until it returns, and the early return
            // stops the update from running twice.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<DLMCatalogProcessingCallbackObject>(CABCatalog_DriverPackageCreationStatusUpdated), statusObject);
                return;
            }

            CABCatalog_CreateDriverPackage_Progress(statusObject);

            // Forces an immediate repaint so the new label text shows even while callbacks arrive
            // in quick succession.
            this.Update();
        }

        // Cab Catalog create driver package progress
        private void CABCatalog_CreateDriverPackage_Progress(DLMCatalogProcessingCallbackObject progress)
        {
            if (progress == null)
            {
                return;
            }
            // The stage message uses CurrentPackageIndex and TotalPackageCount. For example, index
            // 2 of 5 fills both numeric slots of the format string as "2" and "5".
            switch (progress.Stage)
            {
                case DLMCatalogProcessingStage.Unknown:
                    statusInfoLbl.Text = Resources.localProcessingUnknownStageSystem;
                    break;
                case DLMCatalogProcessingStage.DownloadingCabs:
                    statusInfoLbl.Text = string.Format(Resources.localCabCatalogDownloadingCabs, progress.DriverLibrary, progress.CurrentPackageIndex.ToString(), progress.TotalPackageCount.ToString());
                    break;
                case DLMCatalogProcessingStage.CreatingDriverPackages:
                    statusInfoLbl.Text = string.Format(Resources.localCabCatalogCreatingDriverPackages, progress.DriverLibrary, progress.CurrentPackageIndex.ToString(), progress.TotalPackageCount.ToString());
                    break;
            }

            // Unlike the non-catalog handler, both terminal statuses here always stop progress and
            // expose the close button, whatever radio option is selected.
            switch (progress.Status)
            {
                case DLMCatalogProcessingStatus.Success: // import process was successful
                    statusInfoLbl.Text = Resources.localCreateDriverPackageSuccess;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
                case DLMCatalogProcessingStatus.Failure: // Import process failure
                    statusInfoLbl.Text = Resources.localCreateDriverPackageFailure;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
            }
        }

        // Create Boot image for SCCM
        private void CABCatalog_CreateBootImage()
        {
            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;

            Task.Factory.StartNew(() =>
            {
                _driverImportWorkerTask = new Task(() =>
                {
                    // Passes the boot images selected for the run together with the driver
                    // packages and the WinPE tools path, so all of these must be set before this
                    // method is called.
                    _driverLibraryInfo.Catalog_CreateWinPEBootImages(_token, _selectedBootImagesList,
                        GetSelectedPackages(), _destinationPath,
                        _selectedDistributionPointsList, _winPEToolsPath,
                        _overWriteExistingPackages, _driverLibraryInfo);
                }, _token, TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent);
                _driverImportWorkerTask.Start();
            });
        }

        // Update the status of BootImage Creation
        private void CABCatalog_BootImageCreationStatusUpdated(BootImageProcessingCallbackObject statusObject)
        {
            // Same UI-thread marshalling pattern as the driver-package handler, applied to
            // boot-image callbacks.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<BootImageProcessingCallbackObject>(CABCatalog_BootImageCreationStatusUpdated), statusObject);
                return;
            }

            CABCatalog_CreateBootImage_Progress(statusObject);

            this.Update();
        }

        // Cab Catalog create boot image progress
        private void CABCatalog_CreateBootImage_Progress(BootImageProcessingCallbackObject progress)
        {
            if (progress == null)
            {
                return;
            }
            // Only the CreatingBootImage stage formats in the image name and its position, e.g.
            // image 1 of 3.
            switch (progress.Stage)
            {
                case BootImageProcessingStage.Unknown:
                    statusInfoLbl.Text = Resources.localProcessingUnknownStageWinPE;
                    break;
                case BootImageProcessingStage.DownloadingCabs:
                    statusInfoLbl.Text = Resources.localCabCatalogDownloadingCabs;
                    break;
                case BootImageProcessingStage.ValidatingDriverPackages:
                    statusInfoLbl.Text = Resources.localCabCatalogValidatingDriverPackages;
                    break;
                case BootImageProcessingStage.CreatingBootImage:
                    statusInfoLbl.Text = string.Format(Resources.localCatalogWinPEImportStateCreatingBootImage, progress.BootImage, progress.CurrentImageIndex, progress.TotalImageCount);
                    break;
            }

            // Every listed status is terminal. Server and site-code unavailability end the run
            // just as a failure does, each with its own message.
            switch (progress.Status)
            {
                case BootImageProcessingStatus.Success:
                    statusInfoLbl.Text = Resources.localWinPECreateBootImageSuccess;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
                case BootImageProcessingStatus.ServerUnavailable:
                    statusInfoLbl.Text = Resources.localWinPEServerNameUnavailable;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
                case BootImageProcessingStatus.SiteCodeUnavailable:
                    statusInfoLbl.Text = Resources.localWinPESiteCodeUnavailable;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
                case BootImageProcessingStatus.Failed:
                    statusInfoLbl.Text = Resources.localWinPECreateBootImageFailure;
                    ProgressStop(true);
                    closeBtn.Enabled = true;
                    closeBtn.Visible = true;
                    _processEndTime = DateTime.Now;
                    break;
            }
        }
        #endregion

        #region Logging Session
        // Load the logs on the user interface dynamically.
        private void LoadLogEntries()
        {
            // The logs are read on the calling thread and only the grid binding is marshalled to
            // the UI thread through the grid's Invoke.
            List<ProcessDetailEntry> logs = null;
            try
            {
                logs = GetCurrentSessionLogs();
                if (processDetailsDataGridView != null)
                {
                    // Invoke runs synchronously, so this method returns only after the grid has
                    // been rebound to the new list.
                    processDetailsDataGridView.Invoke(new Action(() =>
                    {
                        processDetailsDataGridView.DataSource = logs;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from Invoke, is logged and swallowed, and the grid
                // keeps its previous data.
                Log.Write(LogLevelEnum.ERROR, "DLIF-LLE01", string.Format(" An exception occurred: {0}", ex.Message));
            }
        }
            
        /// <summary>
        /// Returns the log entries written since _beginTimestamp for the active library type.
        /// IsWinPE selects the pre-OS category, otherwise the system driver library category is
        /// used.
        /// </summary>
        private List<ProcessDetailEntry> GetCurrentSessionLogs()
        {
            // Starts as an empty list, so if GetLogs throws the caller still gets an empty list
            // instead of null.
            var logEntries = new List<ProcessDetailEntry>();

            try
            {
                if (IsWinPE)
                {
                    logEntries = _driverLibraryInfo.GetLogs(OSDLib.OSDActivity.DriverLibraryImportCategories.PreOSDriverLibrary,
                                                   _beginTimestamp);
                }
                else
                {
                    logEntries = _driverLibraryInfo.GetLogs(OSDLib.OSDActivity.DriverLibraryImportCategories.SystemDriverLibrary,
                                                   _beginTimestamp);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.ERROR, "DLMUI-GCSL01", string.Format("An exception occurred: {0}", ex.Message));
            }

            return logEntries;
        }
        #endregion

        #region User Interface Events

        // Get the WinPE tool path
        private string WinPEToolsPath()
        {
            // Null and empty paths are treated alike and replaced by the not-available resource
            // text, for display.
            if (!String.IsNullOrEmpty(_winPEToolsPath))
            {
                return _winPEToolsPath;
            }
            else
                return Resources.localValueNotAvailable;
        }

        #region Disable Features
        // Prevent the user from enabling text selection on Driver Library Import DialogBax Form
        private void statusInfoLbl_DisableFeatures(object sender, EventArgs e)
        {
            // Hides the caret on the box and clears any selection, so the read-only TextBox
            // behaves like a label. The sender is cast to TextBox, so this handler must only be
            // wired to TextBox controls.
            HideCaret(statusInfoLbl.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        // Prevent the user from enabling text selection on Driver Library Import DialogBax Form
        private void SystemFilterSelectionWarningLbl_DisableFeatures(object sender, EventArgs e)
        {

            HideCaret(SystemFilterSelectionWarningLbl.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        /// <summary>
        /// Same caret and selection suppression for the download status box.
        /// </summary>
        private void downloadStatusTextBox_DisableFeatures(object sender, EventArgs e)
        {
            HideCaret(downloadStatusTextBox.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        /// <summary>
        /// Same caret and selection suppression for the WinPE filter warning box.
        /// </summary>
        private void WinPEFilterSelectionWarningLbl_DisableFeatures(object sender, EventArgs e)
        {
            HideCaret(WinPEFilterSelectionWarningLbl.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        /// <summary>
        /// Clears the selection on the sending box, while the caret call targets
        /// WinPEFilterSelectionWarningLbl's handle.
        /// </summary>
        private void sysLibSelectionWarningTextBox_DisableFeatures(object sender, EventArgs e)
        {
            HideCaret(WinPEFilterSelectionWarningLbl.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }
        #endregion

        // Dispose catalog waitask, driver import informations when closing Dialoguix Form
        private void DriverLibraryImportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Driver Download in progress or completed but Driver CAB is being created(import to SCCM) while closing DLIF
            try
            {
                // Cancellation and waiting happen only when _currentPageIndex is 1. On other pages
                // the code skips straight to sandbox cleanup and log deletion.
                if (_currentPageIndex == 1)
                {
                    // Sets the download cancel flag and stops the download progress display before
                    // signalling the token, so both flag-based and token-based checks see the
                    // request.
                    _cancelDownloading = true;
                    DownloadProgressStop(false);
                    _tokenSource.Cancel();
                    try
                    {
                        // Waits at most TASK_WAITTIME for the catalog download task and does not
                        // block the close indefinitely. A faulted or cancelled task surfaces here
                        // as an AggregateException, which is only logged.
                        _catalogDownloadWorkerTask.Wait(TASK_WAITTIME);
                    }
                    catch (AggregateException ex)
                    {
                        Log.Write(LogLevelEnum.ERROR, "DLMUI-DLIFFC01", string.Format("An exception occurred: {0}", ex.Message));
                    }
                    finally
                    {
                        // Disposes the token source whether or not the wait succeeded. A later run
                        // creates a new one.
                        _tokenSource.Dispose();
                    }
                }

                // Runs on every close, after any download has been cancelled.
                _driverLibraryInfo.CleanupSandboxDirectory();

                // Deletes only the entries between _processStartTime and _processEndTime, so the
                // end time stamped by the progress handlers bounds what is removed.
                if (_deletePackageLogs)
                {
                    // Delete the logs from the file.
                    _driverLibraryInfo.DeleteCurrentSessionLogs(_processStartTime, _processEndTime);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and never set e.Cancel, so cleanup failures never keep the
                // form from closing.
                Log.Write(LogLevelEnum.ERROR, "DLMUI-DLIFFC02", string.Format("An exception occurred: {0}", ex.Message));
            }
            
        }

        // Disable and enable the close button
        public void DisableCloseButton(Form form)
        {
            // Gets the form's existing system menu without resetting it, then disables its close
            // command by command ID instead of by position.
            IntPtr hMenu = GetSystemMenu(form.Handle, false);
            var CLOSE_MENU_ITEM = 0xF060;
            var MF_BYCOMMAND = 0x00000000;
            var MF_DISABLED = 0x00000002;
            EnableMenuItem(hMenu, (uint)CLOSE_MENU_ITEM, (uint)(MF_BYCOMMAND | MF_DISABLED));
        }

        /// <summary>
        /// Uses the same menu item with the enabled flag, which is zero, so the combined flags
        /// clear the disabled state set by DisableCloseButton.
        /// </summary>
        public void EnableCloseButton(Form form)
        {
            IntPtr hMenu = GetSystemMenu(form.Handle, false);
            var CLOSE_MENU_ITEM = 0xF060;
            var MF_BYCOMMAND = 0x00000000;
            var MF_ENABLED = 0x00000000;
            EnableMenuItem(hMenu, (uint)CLOSE_MENU_ITEM, (uint)(MF_BYCOMMAND | MF_ENABLED));

        }

        // Keep the close button disabled when the form is resized while a process is running.
        private void DriverLibraryImportForm_Resize(object sender, EventArgs e)
        {
            // Run this code only if a process is running.
            if (_isProcessRunning == true)
            {
                // Only Normal and Maximized states re-apply the disabled close command. Minimizing
                // leaves the menu as it is.
                FormWindowState windowState = this.WindowState;

                if (windowState == FormWindowState.Normal || windowState == FormWindowState.Maximized)
                {
                    DisableCloseButton(this);
                }
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: designer components are released only on an explicit
            // dispose, not from a finalizer, and the base form is always disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
