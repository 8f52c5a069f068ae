/*
 * Runs a five-page import wizard (pages 0 to 4) whose page index lives in _currentPageIndex. Pages
 * are tab pages of driverLibImportTabControl, and their controls are moved into wizardPanel when
 * shown. The Next and Previous buttons and clicks in the side tree go through ChangeToNextTab or
 * ChangeToPreviousTab. These validate pages where needed and then call SetCurrentPage, which swaps
 * the controls, recolors and selects tree nodes, and refreshes the footer buttons. IsWinPE and the
 * driverCabRadioBtn/cabCatalogRadioBtn choice decide which checks run and whether page 1 is
 * skipped. Import starts the package or boot image build, and Close tears down progress, the
 * sandbox and optionally the session logs.
 */
using Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.SccmUtils.Windows;
using Torritix.CommandIntegrationSuite.ServiceContracts.Sccm;
using Torritix.CommandIntegrationSuite.Utilities.UICommon;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Sccm;
using Torritix.OSD.DriversAPI;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.TaskList;
using Microsoft.ConfigurationManagement.DialogFramework;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Linq;
using System.Drawing;

using System.Net.NetworkInformation;
using Torritix.CommandIntegrationSuite.SccmUtils.LogMessages;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.ServiceContracts.Python;
using Torritix.CommonFramework.Utilities;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        #region Validate ADK Installation

        /// <summary>
        /// Returns true only when the ADK utility reports an installation. A missing ADK is logged
        /// and returns false with no message to the user. An exception instead shows the fatal load
        /// error, closes the form and also returns false, so callers must stop on false in both
        /// cases.
        /// </summary>
        private bool ConfirmAdkIsInstalled()
        {
            try
            {
                var experience = new TorritixIntegrationKitADKUtils();

                if (experience.AdkIsInstalled())
                    return true;

                Log.Write(LogLevelEnum.Error, "DLMUI-CAII01", "ADK not installed on the current system");
                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CAII02", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(Resources.localAppLoadFatalError, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
            return false;
        }

        #endregion ADK Validation

        #region "UI Events"

        #region Navigation Panel

        /// <summary>
        /// Navigation failures are logged and shown in a message box, but the dialog stays open on
        /// whatever page it reached.
        /// </summary>
        private void previousBtn_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToPreviousTab();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-PBC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Resources.localErrorPageNavigation, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToNextTab();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-NBC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Resources.localErrorPageNavigation, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shuts the dialog down. Which progress display to stop depends on the page, and sandbox
        /// cleanup and optional log deletion run before Close is called.
        /// </summary>
        private void closeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Page 1 is where the catalog download runs, so its download progress and worker
                // task are stopped there. Every other page stops the general progress display
                // instead.
                if (_currentPageIndex == 1)
                {
                    DownloadProgressStop(false);

                    if (_catalogDownloadWorkerTask != null)
                    {
                        try
                        {
                            // A dispose failure is only logged, so the sandbox cleanup and close
                            // below still run. The field is cleared so no disposed task is kept.
                            _catalogDownloadWorkerTask.Dispose();
                            _catalogDownloadWorkerTask = null;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-CDPE02", string.Format("An exception occurred: {0}", ex.Message));
                        }
                    }
                }
                else
                {
                    ProgressStop(false);
                }

                _driverLibraryInfo.CleanupSandboxDirectory();

                if (_deletePackageLogs)
                {
                    // Log deletion is bounded by _processStartTime (set when Import is pressed)
                    // and _processEndTime, so only entries from this run are removed.
                    _driverLibraryInfo.DeleteCurrentSessionLogs(_processStartTime, _processEndTime);
                }                

                Close();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CBC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Resources.localErrorAppClose, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The dialog is closed even when cleanup throws, after the error has been shown.
                Close();
            }
        }

        /// <summary>
        /// Starts the actual import from the summary page. It moves one page forward without
        /// validation, records the start time, then dispatches to one of four build routines.
        /// </summary>
        private void importBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The destination is written to the registry before anything else, so it is
                // remembered even if the build below throws.
                SaveLastDestinationPath();

                int nextPage = _currentPageIndex;
                nextPage += 1;

                if (nextPage < driverLibImportTabControl.TabCount)
                {
                    SetCurrentPage(nextPage, NavigationDirection.Forward);

                    // When the new page is the last tab, Previous and Import are hidden so the
                    // running import cannot be restarted or navigated away from.
                    if (nextPage == driverLibImportTabControl.TabCount - 1)
                    {
                        previousBtn.Visible = false;
                        importBtn.Visible = false;
                    }
                }

                // This start time is the lower bound used by closeBtn_Click when deleting this
                // session's logs.
                _processStartTime = DateTime.Now;

                LoadLogEntries();
                ProgressStart();

                // Four-way dispatch: WinPE with driverCab builds a boot image from local cabs,
                // WinPE otherwise uses the catalog path. Non-WinPE with driverCab builds a driver
                // package, otherwise a catalog driver package. Any state other than driverCab
                // checked takes the catalog branch.
                if (IsWinPE)
                {
                    if (driverCabRadioBtn.Checked)
                    {
                        CreateBootImage();
                    }
                    else
                    {
                        CABCatalog_CreateBootImage();
                    }                    
                }
                else
                {
                    if (driverCabRadioBtn.Checked)
                    {
                        CreateDriverPackage();
                    }
                    else
                    {
                        CABCatalog_CreateDriverPackage();
                    }                 
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-IBC01", string.Format("An exception occurred: {0}", ex.Message));
                // The error text depends on the mode, and the dialog is closed after any failure
                // during import start.
                if (IsWinPE)
                {
                    MessageBox.Show(string.Format(Resources.localErrorFinishWinPE, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(string.Format(Resources.localErrorFinishSystemPackage, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Close();
            }
        }

        /// <summary>
        /// Stores _destinationPath under HKLM in one of two registry values, so WinPE and system
        /// library imports each remember their own last destination.
        /// </summary>
        private void SaveLastDestinationPath()
        {
            if (!IsWinPE)
            {
                SccmUtils.Registry.SetValue(RegSettingType.HKeyLocalMachine, OSDInternalSettings.Default.Registry_LastPackageSourceSysDvrLib, _destinationPath);
            }
            else
            {
                SccmUtils.Registry.SetValue(RegSettingType.HKeyLocalMachine, OSDInternalSettings.Default.Registry_LastPackageSourceWinPE, _destinationPath);
            }
        }

        /// <summary>
        /// Sets footer button visibility and enabled state from _currentPageIndex alone. An index
        /// outside 0 to 4 leaves all buttons as they were.
        /// </summary>
        private void UpdateFooterButtonsState()
        {
            switch (_currentPageIndex)
            {
                case 0:
                {
                    previousBtn.Visible = false;
                    previousBtn.Enabled = false;
                    nextBtn.Visible = true;
                    nextBtn.Enabled = true;
                    importBtn.Visible = false;
                    importBtn.Enabled = false;
                    closeBtn.Visible = false;
                    closeBtn.Enabled = false;
                    break;
                }

                case 1:
                {
                    previousBtn.Visible = true;
                    previousBtn.Enabled = true;
                    nextBtn.Visible = true;

                    // In catalog mode both _selectedWinPEPkgs and _selectedCatalogDvrPkgs must be
                    // non-empty for Next, whatever IsWinPE is. In local cab mode only a non-WinPE
                    // import needs a local selection.
                    if (cabCatalogRadioBtn.Checked)
                    {
                        if (_selectedWinPEPkgs.Count == 0)
                        {
                            nextBtn.Enabled = false;
                        }
                        else if (_selectedCatalogDvrPkgs.Count == 0)
                        {
                            nextBtn.Enabled = false;
                        }
                        else
                        {
                            nextBtn.Enabled = true;
                        }
                    }
                    else if (!IsWinPE && _selectedLocalDvrPkgs.Count == 0)
                    {
                        nextBtn.Enabled = false;
                    }
                    else
                    {
                        nextBtn.Enabled = true;
                    }

                    importBtn.Visible = false;
                    importBtn.Enabled = false;
                    closeBtn.Visible = false;
                    closeBtn.Enabled = false;
                    break;
                }

                case 2:
                {
                    previousBtn.Visible = true;
                    previousBtn.Enabled = true;
                    nextBtn.Visible = true;

                    // The visibility of the two destination path warning labels acts as the
                    // validation result for page 2. Either label showing, or a WinPE import with
                    // no boot images, keeps Next disabled.
                    if (IsWinPE && _selectedBootImagesList.Count == 0)
                    {
                        nextBtn.Enabled = false;
                    }
                    else if (winPEDestPathWarningLbl.Visible)
                    {
                        nextBtn.Enabled = false;
                    }
                    else if (sysDvrLibDestPathWarningLbl.Visible)
                    {
                        nextBtn.Enabled = false;
                    }
                    else
                    {
                        nextBtn.Enabled = true;
                    }                    

                    importBtn.Visible = false;
                    importBtn.Enabled = false;
                    closeBtn.Visible = false;
                    closeBtn.Enabled = false;
                    break;
                }

                case 3:
                {
                    previousBtn.Visible = true;
                    previousBtn.Enabled = true;
                    nextBtn.Visible = false;
                    nextBtn.Enabled = false;
                    importBtn.Visible = true;
                    importBtn.Enabled = true;
                    closeBtn.Visible = false;
                    closeBtn.Enabled = false;
                    break;
                }

                // On the final page Close is shown but disabled, and this method never enables it.
                case 4:
                {
                    nextBtn.Visible = false;
                    nextBtn.Enabled = false;
                    previousBtn.Visible = false;
                    previousBtn.Enabled = false;
                    importBtn.Visible = false;
                    importBtn.Enabled = false;
                    closeBtn.Visible = true;
                    closeBtn.Enabled = false;
                    break;
                }
            }
        }

        #endregion Navigation Panel

        #region Left Navigation Panel Events

        /// <summary>
        /// Handles clicks in the side tree. Clicks are refused during running or downloading, on
        /// the skipped page 1, and on the final node. Otherwise clicks are turned into forward or
        /// backward navigation.
        /// </summary>
        protected void sideNavigationTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // _nodeName holds the name of a node selected by the code itself, for example by
                // SetCurrentPage. Assigning SelectedNode raises AfterSelect again, and this early
                // return keeps that second event from starting another navigation.
                if (!string.IsNullOrEmpty(_nodeName) && e.Node.Name == _nodeName)
                {
                    //return if clicked upon the node's text
                    return;
                }

                // While an import or download is active, the selection is snapped back to the node
                // for the current page, so the page cannot change.
                if (_isProcessRunning || _isDownloading)
                {
                    sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();
                    return;
                }

                // In WinPE driverCab mode page 1 is skipped, so its node cannot be selected.
                if (IsWinPE && e.Node.Index == 1 && driverCabRadioBtn.Checked)
                {
                    sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();
                    return;
                }

                // Node 4 is the final results page, which is reached only through Import.
                if (e.Node.Index == 4)
                {
                    sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();
                    return;
                }
                                
                if (e.Node.Index > _currentPageIndex)
                {
                    // The target name is stored first so any AfterSelect raised during the
                    // navigation below returns early.
                    _nodeName = e.Node.Name;
                    switch (e.Node.Index)
                    {
                        case 1:
                            {
                                if (IsWinPE && driverCabRadioBtn.Checked)
                                {
                                    sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();
                                }
                                else
                                {
                                    // A click on the node right after the current page uses the
                                    // ordinary step, which validates the current page. Any other
                                    // forward click goes through the index overload.
                                    if (_currentPageIndex == (e.Node.Index - 1))
                                    {
                                        ChangeToNextTab();
                                    }
                                    else
                                    {
                                        ChangeToNextTab(e.Node.Index + 1);
                                    }
                                }
                                break;
                            }
                        case 2:
                        case 3:
                            {
                                // Example: from page 0 in driverCab system mode, clicking node 3
                                // calls ChangeToNextTab(3). That validates page 2, which rechecks
                                // the source, configuration and filter pages before jumping.
                                if (_currentPageIndex == (e.Node.Index - 1))
                                {
                                    ChangeToNextTab();
                                }
                                else
                                {
                                    ChangeToNextTab(e.Node.Index);
                                }
                                break;
                            }
                    }


                }
                else if (e.Node.Index < _currentPageIndex)
                {
                    _nodeName = e.Node.Name;
                    switch (e.Node.Index)
                    {
                        // Backward moves never validate. A one-step back uses the ordinary step,
                        // which also handles the WinPE skip of page 1, and anything farther jumps
                        // straight to the index.
                        case 0:
                        case 2:
                            {
                                if (_currentPageIndex == (e.Node.Index + 1))
                                {
                                    ChangeToPreviousTab();
                                }
                                else
                                {
                                    ChangeToPreviousTab(e.Node.Index);
                                }
                                break;
                            }
                        case 1:
                            {
                                // Page 1 does not exist in WinPE driverCab mode, so a backward
                                // click on it is refused like the forward case.
                                if (IsWinPE && driverCabRadioBtn.Checked)
                                {
                                    sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();
                                }
                                else if (_currentPageIndex == (e.Node.Index + 1))
                                {
                                    ChangeToPreviousTab();
                                }
                                else
                                {
                                    ChangeToPreviousTab(e.Node.Index);
                                }
                                break;
                            }
                    }
                }

                // Cleared so the next user click is not mistaken for a selection made by the code.
                _nodeName = string.Empty;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SNTVAS01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Resources.localErrorPageNavigation, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }            
        }

        /// <summary>
        /// Used for direct jumps. It must run before _currentPageIndex is updated, because it
        /// resets the foreground of the page being left by its old index, and SetCurrentPage keeps
        /// that order.
        /// </summary>
        private void UpdateTreeNodeSelection(int currentIndex)
        {
            try
            {
                sideNavigationTreeView.Nodes[_currentPageIndex].ForeColor = FORECOLOR_DEFAULT;
                sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-UTNS01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Recolors the tree for a backward step. Apart from the catalog branch and the WinPE
        /// non-zero case, the node to reset is derived from the target index, assuming the step
        /// came from the page right after it.
        /// </summary>
        private void UpdateTreeNode_BackwardSelection(int currentIndex)
        {
            try
            {
                if (currentIndex <= driverLibImportTabControl.TabPages.Count)
                {
                    if (cabCatalogRadioBtn.Checked)
                    {
                        sideNavigationTreeView.Nodes[_currentPageIndex].ForeColor = FORECOLOR_DEFAULT;
                        sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                        sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                    }
                    else if (driverCabRadioBtn.Checked)
                    {
                        // System driverCab: going back one page means the page being left is
                        // currentIndex + 1, so that node loses its highlight color.
                        if (!IsWinPE)
                        {
                            sideNavigationTreeView.Nodes[currentIndex + 1].ForeColor = FORECOLOR_DEFAULT;
                            sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                            sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                        }
                        else
                        {
                            // WinPE driverCab skips page 1, so returning to page 0 comes from page
                            // 2. Example: currentIndex 0 resets Nodes[2].
                            if (currentIndex == 0)
                            {
                                sideNavigationTreeView.Nodes[currentIndex + 2].ForeColor = FORECOLOR_DEFAULT;
                                sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                                sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                            }
                            else
                            {
                                sideNavigationTreeView.Nodes[_currentPageIndex].ForeColor = FORECOLOR_DEFAULT;
                                sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                                sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                            }
                        }
                    }
                    else
                    {
                        // With neither radio button checked, the target only gets the default
                        // foreground and no highlight.
                        sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_DEFAULT;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-UTNSB01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Recolors the tree for a forward step, using the target's PrevNode as the page being
        /// left. This assumes a one-step move except where page 1 is skipped.
        /// </summary>
        private void UpdateTreeNode_ForwardSelection(int currentIndex)
        {
            try
            {
                if (currentIndex <= driverLibImportTabControl.TabPages.Count)
                {
                    if (cabCatalogRadioBtn.Checked)
                    {
                        sideNavigationTreeView.Nodes[currentIndex].PrevNode.ForeColor = FORECOLOR_DEFAULT;
                        sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                        sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                    }
                    else if (driverCabRadioBtn.Checked)
                    {
                        if (!IsWinPE)
                        {
                            sideNavigationTreeView.Nodes[currentIndex].PrevNode.ForeColor = FORECOLOR_DEFAULT;
                        }
                        else
                        {
                            // WinPE driverCab jumps from page 0 to page 2. Nodes[1].PrevNode is
                            // node 0, which is the page actually left.
                            if (currentIndex == 2)
                            {
                                sideNavigationTreeView.Nodes[currentIndex - 1].PrevNode.ForeColor = FORECOLOR_DEFAULT;
                            }
                            else
                            {
                                sideNavigationTreeView.Nodes[currentIndex].PrevNode.ForeColor = FORECOLOR_DEFAULT;
                            }
                        }
                        sideNavigationTreeView.Nodes[currentIndex].BackColor = BACKCOLOR_HIGHLIGHT;
                        sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_HIGHLIGHT;
                    }
                    else
                    {
                        sideNavigationTreeView.Nodes[currentIndex].ForeColor = FORECOLOR_DEFAULT;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-UTNSF01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Resets only the background of every node. Foreground colors are handled by the
        /// UpdateTreeNode methods, so this runs first and only the new target keeps the highlight
        /// background.
        /// </summary>
        private void ClearTreeNodeSelectionHighlights()
        {
            try
            {
                foreach (TreeNode node in sideNavigationTreeView.Nodes)
                {
                    sideNavigationTreeView.Nodes[node.Index].BackColor = BACKCOLOR_DEFAULT;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-RTNS01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Maps page indexes 0 to 4 onto the tree node of the same position. Any other index, such
        /// as -1 before the first page is set, returns a new detached TreeNode.
        /// </summary>
        private TreeNode GetTreeNodeForCurrentPage()
        {
            TreeNode retVal = new TreeNode();

            try
            {
                switch (_currentPageIndex)
                {
                    case 0:
                        {
                            retVal = sideNavigationTreeView.Nodes[0];
                            break;
                        }
                    case 1:
                        {
                            retVal = sideNavigationTreeView.Nodes[1];
                            break;
                        }
                    case 2:
                        {
                            retVal = sideNavigationTreeView.Nodes[2];
                            break;
                        }
                    case 3:
                        {
                            retVal = sideNavigationTreeView.Nodes[3];
                            break;
                        }
                    case 4:
                        {
                            retVal = sideNavigationTreeView.Nodes[4];
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GTNFCP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }

            return retVal;
        }

        private void sideNavigationTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Only top-level nodes collapse on double-click. Child nodes are left to the
                // default behavior.
                if (e.Node.Parent == null)
                {
                    //root node
                    e.Node.Collapse();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SNTVNMDC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Resources.localErrorPageNodeAccess, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Owner-draws each node across the full tree width rather than just the text bounds, so
        /// the highlight fills the whole row. The dialog is also brought to the front on every node
        /// paint.
        /// </summary>
        private void sideNavigationTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                BringToFront();

                Rectangle bounds = e.Bounds;
                bounds.X = 0;
                bounds.Width = sideNavigationTreeView.Width;
                // When the node has no font of its own, the tree's font is used. The foreground
                // likewise falls back to the tree's when the node's is Color.Empty.
                Font font = e.Node.NodeFont ?? e.Node.TreeView.Font;
                Color fcolor = e.Node.ForeColor;

                if (fcolor == Color.Empty) fcolor = e.Node.TreeView.ForeColor;

                Color bcolor = BACKCOLOR_DEFAULT;

                //a hack to bypass the privatebackcolor issue with the node color when selected
                if (e.State == TreeNodeStates.Selected && !sideNavigationTreeView.Focused)
                {
                    // This branch runs only when State is exactly Selected, meaning selected while
                    // the tree is unfocused. Combined flags such as Selected with Focused fall to
                    // the other branch, which paints the node's own BackColor and ForeColor set by
                    // the highlight methods.
                    bcolor = COLOR_HIGHLIGHT;
                    e.Graphics.FillRectangle(new SolidBrush(bcolor), bounds);

                    ControlPaint.DrawFocusRectangle(e.Graphics, bounds, fcolor, bcolor);
                    // The row was filled from X = 0, but the text returns to the node's own X so
                    // tree indentation is kept.
                    bounds.X = e.Bounds.X;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, fcolor, bcolor, TextFormatFlags.VerticalCenter);
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(e.Node.BackColor), bounds);
                    bounds.X = e.Bounds.X;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, e.Node.ForeColor, TextFormatFlags.VerticalCenter);
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are only logged, so no message box is raised from inside
                // painting.
                Log.Write(LogLevelEnum.Error, "DLMUI-SNTVDN01", string.Format("An exception occurred: {0}", ex.Message));
            }
        }

        #endregion Left Navigation Panel Events

        #region Page Navigation Methods

        /// <summary>
        /// An index below 0 means a one-step move that validates the current page. A non-negative
        /// index is a direct jump from the tree that validates the page before the target.
        /// </summary>
        private void ChangeToNextTab(int index = -1)
        {
            try
            {
                int nextPage;

                if (index < 0)
                {
                    // On failure the tree selection snaps back and Next is disabled on pages 1 to
                    // 3. Page 3 also loses Import.
                    if (ValidatePage(_currentPageIndex))
                    {
                        nextPage = _currentPageIndex;
                        nextPage += 1;

                        if (nextPage < driverLibImportTabControl.TabCount)
                        {
                            // WinPE with local cabs has no package page, so the move from page 0
                            // goes straight to page 2.
                            if (_currentPageIndex == 0 && driverCabRadioBtn.Checked && IsWinPE)
                            {
                                nextPage++;
                            }

                            // In catalog mode, leaving page 0 for the first time starts the
                            // catalog download before page 1 is shown. Once _isCatalogDownloaded
                            // is true it is not repeated.
                            if (_currentPageIndex == 0 && cabCatalogRadioBtn.Checked && !_isCatalogDownloaded)
                            {
                                DownloadProgressStart();
                                DownloadCatalog();
                            }

                            // The summary is rebuilt each time page 3 is entered, so it reflects
                            // the latest choices.
                            if (nextPage == 3)
                            {
                                PopulateSummaryPage();
                            }

                            SetCurrentPage(nextPage, NavigationDirection.Forward);

                            // Page 1 is only reached in catalog mode or for a system import. On
                            // arrival the available package grid is refreshed with the stored
                            // selection, plus the WinPE highlights when WinPE.
                            if (_currentPageIndex == 1)
                            {
                                if ((IsWinPE && cabCatalogRadioBtn.Checked) || !IsWinPE)
                                {
                                    UpdateAvailablePackageWithSelection();

                                    if (IsWinPE)
                                    {
                                        UpdateFilterGridViewHighlightsForWinPE();
                                    }
                                }
                            }
                        }                       
                    }
                    else
                    {
                        sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();

                        //To mark the all navigation controls and import btn to false if page index is 1,2 or 3
                        if (_currentPageIndex == 1 || _currentPageIndex == 2 || _currentPageIndex == 3)
                        {
                            nextBtn.Enabled = false;
                        }

                        if (_currentPageIndex == 3)
                        {
                            importBtn.Enabled = false;
                        }
                    }
                }
                else
                {
                    //to handle the direct selection on nodes of the LHS tree view
                    bool retVal = false;

                    // Chooses which page to validate for a jump. In driverCab mode, WinPE index 2
                    // validates page 0 because page 1 is skipped, and index 4 validates page 2.
                    // Other indexes validate index - 1, as catalog mode always does. With neither
                    // radio checked, retVal stays false.
                    if (driverCabRadioBtn.Checked)
                    {
                        if ((IsWinPE == true && index == 2) || index == 4)
                        {
                            //Validating for configurations page
                            retVal = ValidatePage(index - 2);
                        }
                        else if (IsWinPE == false && index == 4 && _isProcessRunning == false)
                        {
                            retVal = false;
                        }
                        else
                        {
                            //validating for filter page
                            retVal = ValidatePage(index - 1);
                        }
                    }
                    else if (cabCatalogRadioBtn.Checked)
                    {
                        retVal = ValidatePage(index - 1);
                    }

                    if (retVal)
                    {
                        nextPage = index;
                        if (nextPage == 3)
                        {
                            PopulateSummaryPage();
                        }

                        // Random direction makes SetCurrentPage use UpdateTreeNodeSelection, which
                        // recolors from the current page rather than assuming one step.
                        SetCurrentPage(nextPage, NavigationDirection.Random);
                    }
                    else
                    {
                        // A refused jump restores the tree selection and disables the button that
                        // would continue past the current page.
                        sideNavigationTreeView.SelectedNode = GetTreeNodeForCurrentPage();

                        if (_currentPageIndex == 1)
                        {
                            nextBtn.Enabled = false;
                        }

                        if (_currentPageIndex == 3)
                        {
                            importBtn.Enabled = false;
                            nextBtn.Visible = false;
                            nextBtn.Enabled = false;
                        }

                        if (_currentPageIndex == 2)
                        {
                            nextBtn.Enabled = false;
                        }
                    }
                }

                // Cleared so later user clicks are not treated as code-driven selections.
                _nodeName = string.Empty;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CTNT01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }
        
        /// <summary>
        /// Validation is cumulative: page 2 rechecks the source, configuration and, except in WinPE
        /// driverCab mode, the filter page. Indexes other than 0 to 2 always pass. The filter and
        /// configuration checks also load or save registry settings, so calling this has side
        /// effects.
        /// </summary>
        private bool ValidatePage(int index)
        {
            try
            {
                switch (index)
                {
                    case 0:
                    {
                            if (!ValidateSourcePage())
                            {
                                return false;
                            }
                            break;
                    }
                    case 1:
                    {
                        // In WinPE driverCab mode there is no page 1, so validating it passes with
                        // no checks.
                        if ((IsWinPE && cabCatalogRadioBtn.Checked) || (!IsWinPE))
                        {
                            if (!ValidateSourcePage())
                            {
                                return false;
                            }

                            if (!ValidateFilterPage())
                            {
                                return false;
                            }
                        }
                        break;
                    }
                    case 2:
                    {
                        if (!ValidateSourcePage())
                        {
                            return false;
                        }

                        if (!ValidateConfigurationPage())
                        {
                            return false;
                        }

                        if (!IsWinPE || !driverCabRadioBtn.Checked)
                        {
                            if (!ValidateFilterPage())
                            {
                                return false;
                            }
                        }
                        
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-VP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }           

            return true;
        }

        /// <summary>
        /// Backward moves never validate. The step form applies the WinPE driverCab skip, and the
        /// index form jumps directly.
        /// </summary>
        private void ChangeToPreviousTab(int index = -1)
        {
            try
            {
                int prevPage;

                if (index < 0)
                {
                    prevPage = _currentPageIndex;
                    prevPage -= 1;

                    if (IsWinPE)
                    {
                        if (driverCabRadioBtn.Checked)
                        {
                            // WinPE driverCab skips page 1, so a step back from page 2 lands on
                            // page 0.
                            if (_currentPageIndex == 2)
                            {
                                prevPage--;
                            }
                        }
                    }
                   
                    SetCurrentPage(prevPage, NavigationDirection.Backward);

                    // This runs after SetCurrentPage's footer update, so Next is enabled and shown
                    // after any step back, overriding the page's own enable rules.
                    nextBtn.Enabled = true;
                    nextBtn.Visible = true;
                }
                else
                {
                    prevPage = index;
                    SetCurrentPage(prevPage, NavigationDirection.Random);
                }

                // Returning to page 1 refreshes the package grid the same way as the forward path.
                if (prevPage == 1)
                {
                    UpdateAvailablePackageWithSelection();

                    if (IsWinPE && cabCatalogRadioBtn.Checked)
                    {
                        UpdateFilterGridViewHighlightsForWinPE();
                    }
                }

                _nodeName = string.Empty;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CTPT01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Shows a page by physically moving its controls into wizardPanel. Order matters: the old
        /// page's controls go back using the old _currentPageIndex, tree colors are updated, and
        /// only then is the index replaced.
        /// </summary>
        private void SetCurrentPage(int currentIndex, NavigationDirection direction = NavigationDirection.None)
        {
            try
            {
                // -1 means no page has been shown yet, so there is nothing to return to a tab
                // page.
                if (_currentPageIndex > -1)
                {
                    //to remove any control set to the page from the driverLibImportTabControl and add back to the panel 
                    for (int i = wizardPanel.Controls.Count - 1; i >= 0; i--)
                    {
                        // The loop runs backward because each Remove shifts later controls down
                        // one position.
                        Control control = wizardPanel.Controls[i];
                        wizardPanel.Controls.Remove(control);
                        driverLibImportTabControl.TabPages[_currentPageIndex].Controls.Add(control);
                    }
                }

                //to remove all the control from the page and add it to the wizard panel
                for (int i = driverLibImportTabControl.TabPages[currentIndex].Controls.Count - 1; i >= 0; i--)
                {
                    Control control = driverLibImportTabControl.TabPages[currentIndex].Controls[i];
                    driverLibImportTabControl.TabPages[currentIndex].Controls.Remove(control);
                    wizardPanel.Controls.Add(control);
                }

                //Update navigationtree selection based on the direction of navigation
                if (direction == NavigationDirection.Backward)
                {
                    //Clear highlights on all the nodes
                    ClearTreeNodeSelectionHighlights();

                    UpdateTreeNode_BackwardSelection(currentIndex);
                }
                else if (direction == NavigationDirection.Forward)
                {
                    //Clear highlights on all the nodes
                    ClearTreeNodeSelectionHighlights();

                    UpdateTreeNode_ForwardSelection(currentIndex);
                }
                else if(direction == NavigationDirection.Random)
                {
                    //Clear highlights on all the nodes
                    ClearTreeNodeSelectionHighlights();

                    UpdateTreeNodeSelection(currentIndex);
                }
                
                // Assigned only after the UpdateTreeNode methods, which read the previous value to
                // reset the old node.
                _currentPageIndex = currentIndex;

                TreeNode node = GetTreeNodeForCurrentPage();
                // _nodeName is set before SelectedNode so the AfterSelect raised by this
                // assignment returns early instead of navigating again.
                _nodeName = node.Name;
                sideNavigationTreeView.SelectedNode = node;

                // Footer state is derived from the new index, so it must follow the assignment
                // above.
                UpdateFooterButtonsState();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SCP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        #endregion Page Navigation Methods

        #region Import Screens validation

        /// <summary>
        /// For WinPE, at least one boot image is required, and in driverCab mode ValidWinPEConfig
        /// must also pass, with its error shown in bootImagesWarningLbl. Settings for the mode are
        /// saved only while _configDataSaved is false.
        /// </summary>
        private bool ValidateConfigurationPage()
        {
            try
            {
                string error = string.Empty;

                if (IsWinPE)
                {
                    // The warning is hidden first so an earlier failure's message does not linger
                    // after a passing check.
                    bootImagesWarningLbl.Visible = false;

                    if (_selectedBootImagesList.Count > 0)
                    {
                        if (driverCabRadioBtn.Checked)
                        {
                            if (!ValidWinPEConfig(out error))
                            {
                                bootImagesWarningLbl.Text = error;
                                bootImagesWarningLbl.Visible = true;
                                return false;
                            }
                        }

                        if (!_configDataSaved)
                        {
                            SaveWinPEConfigData();
                        }                        
                    }
                    else
                    {
                        error = Resources.localBootImageSelectionWarning;
                        bootImagesWarningLbl.Text = error;
                        bootImagesWarningLbl.Visible = true;
                        return false;
                    }
                }
                else
                {
                    //to save system library configuration
                    if (!_configDataSaved)
                    {
                        SaveSysDvrLibConfigData();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-VCP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }

            return true;
        }

        /// <summary>
        /// Requires a non-null, non-empty selection for the active mode, except WinPE driverCab,
        /// which has no package selection. The mode's saved registry configuration is then loaded
        /// once, while _configDataLoaded is false.
        /// </summary>
        private bool ValidateFilterPage()
        {
            try
            {
                if (IsWinPE)
                {
                    if (cabCatalogRadioBtn.Checked)
                    {
                        if (_selectedWinPEPkgs == null || _selectedWinPEPkgs.Count == 0)
                        {
                            WinPEFilterSelectionWarningLbl.Text = Resources.localCabSelectionWarning;
                            WinPEFilterSelectionWarningLbl.Visible = true;
                            return false;
                        }
                    }

                    if (!_configDataLoaded)
                    {
                        //Loads existing winpe registry settings 
                        LoadWinPEConfigurationData();
                    }
                }
                else
                {
                    if (cabCatalogRadioBtn.Checked)
                    {
                        if (_selectedCatalogDvrPkgs == null || _selectedCatalogDvrPkgs.Count == 0)
                        {
                            SystemFilterSelectionWarningLbl.Text = Resources.localCabSelectionWarning;
                            SystemFilterSelectionWarningLbl.Visible = true;
                            return false;
                        }
                    }
                    else
                    {
                        if (_selectedLocalDvrPkgs == null || _selectedLocalDvrPkgs.Count == 0)
                        {
                            sysLibSelectionWarningTextBox.Text = Resources.localCabSelectionWarning;
                            sysLibSelectionWarningTextBox.Visible = true;
                            return false;
                        }
                    }

                    if (!_configDataLoaded)
                    {
                        //Loads existing package system library registry settings
                        LoadSysDvrLibConfigurationData();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-VFP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }

            return true;
        }

        /// <summary>
        /// Fetches driver packages only when _driverLibrariesLoaded is false, otherwise treats them
        /// as available. With none available, the warning shows, Next is disabled and the download
        /// panel stays up. Otherwise the download panel is swapped for the WinPE or system catalog
        /// filter panel.
        /// </summary>
        private bool ValidateDownloadPanel()
        {
            try
            {
                bool packagesAvailable = false;

                if (!_driverLibrariesLoaded)
                {
                    packagesAvailable = GetDriverPackagesToLoad();
                }
                else
                {
                    packagesAvailable = true;
                }

                if (!packagesAvailable)
                {
                    //to update UI for noPackagesAvailable
                    downloadWarningTextBox.Visible = true;
                    downloadWarningTextBox.Text = Resources.localCatalogDriverPackagesNotAvailable;
                    nextBtn.Enabled = false;

                    return false;
                }

                DownloadPanel.Visible = false;
                
                if (IsWinPE)
                {
                    WinPeFilterPagePanel.Visible = true;
                }
                else
                {
                    SystemCatalogFilterPagePanel.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-VDP01", string.Format("An exception occurred: {0}", ex.Message));
                throw;
            }

            return true;
        }

        #endregion Import Screens validation

        #endregion "UI Events"
    }
}
