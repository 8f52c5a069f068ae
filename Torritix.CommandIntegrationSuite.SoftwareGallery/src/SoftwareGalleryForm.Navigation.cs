/*
 * Drives page-to-page navigation for a wizard that shows one page at a time by moving each page's
 * controls between hidden tab pages and one visible panel. Next and Previous clicks call
 * ChangeToNextTab or ChangeToPreviousTab, which check the page being left, choose the target page
 * and call SetPanelControlsAndMenuTree. That method swaps the controls, recolours the side
 * navigation tree and resets the footer buttons. _currentPage is cast to int to index both tab
 * pages and tree nodes, so page values, tab order and tree order must line up. Finish runs the
 * publish or sync work, and Close stops work before closing.
 */
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Utility;
using Torritix.CommandIntegrationSuite.SoftwareGallery.Pages;
using Torritix.CommandIntegrationSuite.SoftwareGallery.Properties;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using Microsoft.ConfigurationManagement.AdminConsole;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    /// <summary>
    /// Wizard main form.
    /// </summary>
    public partial class SoftwareGalleryForm : SmsCustomDialog
    {
        /// <summary>
        /// Default fore colour for tree nodes; the highlight methods put it back on the node of the
        /// page being left.
        /// </summary>
        private static readonly Color ForeColorDefault = SystemColors.WindowText;
        /// <summary>
        /// Background for nodes that are not highlighted; ClearNavigationTreeHighlights resets
        /// every node to it, and DrawNode also starts from it.
        /// </summary>
        private static readonly Color BackColorDefault = SystemColors.Control;
        /// <summary>
        /// Fore and back highlight colours mark the node of the page being entered.
        /// </summary>
        private static readonly Color ForeColorHighlight = SystemColors.HighlightText;
        private static readonly Color BackColorHighlight = SystemColors.MenuHighlight;
        /// <summary>
        /// Used only by DrawNode, to fill the selected node while the tree does not have focus.
        /// </summary>
        private static readonly Color ColorHighlight = SystemColors.Highlight;

        /// <summary>
        /// Any exception from navigation, including one rethrown by IsNextPageAllowed, is logged
        /// and shown here rather than escaping the click handler.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToNextTab();
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "SGFN-NBC01", "An exception occurred: " + exception.Message);
                MessageBox.Show("Error during page navigation: " + exception.Message, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With the default AutomaticTransition, moves one page forward from _currentPage. With an
        /// explicit page, jumps straight to that page after checking the page before it.
        /// </summary>
        private void ChangeToNextTab(WizardPages page = WizardPages.AutomaticTransition)
        {
            // A visible filter-selection warning disables Next before any transition is tried.
            if (labelWarningFilterSelection.Visible)
            {
                buttonNext.Enabled = false;
            }
            else
            {
                labelWarningFilterSelection.Visible = false;
            }

            Log.Write(LogLevelEnum.Debug, "SGFN-CTNT01", $"Current Tab: {_currentPage}, navigating to {page}");
            if (page == WizardPages.AutomaticTransition)
            {
                // Checks the page being left, so the user cannot move past an incomplete page.
                if (IsNextPageAllowed(_currentPage))
                {
                    // The next page is the enum value after the current one. For example, Filter
                    // plus one gives Configuration.
                    var navigateToPage = _currentPage + 1;

                    // Stops at the last tab: from the final page there is no next tab page to move
                    // to.
                    if ((int)navigateToPage < tabControlWizardPages.TabCount)
                    {
                        if (_currentPage == WizardPages.Action)
                        {
                            // Leaving the Action page shows the download component before the
                            // Filter page is displayed.
                            ShowDownloadComponent();
                        }

                        if (_currentPage == WizardPages.Filter)
                        {
                            // The grid's selected applications are checked before the Filter page
                            // is left.
                            CheckSelectedApplicationsInGrid();
                            // Sync has no configuration step, so it skips from Filter straight to
                            // Summary.
                            if (_actionPage.Data.Action == CatalogActions.Sync)
                            {
                                navigateToPage = WizardPages.Summary;
                            }
                        }

                        // The summary is filled in just before the page is shown, so it reflects
                        // the choices made on every earlier route.
                        if (navigateToPage == WizardPages.Summary)
                        {
                            PopulateSummaryPage();
                        }

                        SetPanelControlsAndMenuTree(navigateToPage, NavigationDirection.Next);
                    }
                }
                else
                {
                    // The transition was refused, so the tree selection goes back to the current
                    // page's node and the side tree still marks the page actually shown.
                    treeViewSideNavigation.SelectedNode = GetTreeNodeForCurrentPage();
                    // Next stays disabled on a refused page until it becomes complete. On Summary,
                    // Finish is disabled too.
                    WizardPages pageFilter = _currentPage;
                    if (pageFilter == WizardPages.Filter || pageFilter == WizardPages.Configuration)
                    {
                        buttonNext.Enabled = false;
                    }

                    if (pageFilter == WizardPages.Summary)
                    {
                        buttonNext.Enabled = false;
                        buttonFinish.Enabled = false;
                    }
                }
            }
            else
            {
                // An explicit jump checks the page just before the target. For example, a jump to
                // Configuration checks Filter, which needs both the Action page and the Filter
                // page to be complete.
                var navToPage = page - 1;

                if (IsNextPageAllowed(navToPage))
                {
                    if (page == WizardPages.Summary)
                    {
                        PopulateSummaryPage();
                    }

                    // Undefined direction recolours the tree through UpdateTreeNodeSelection, not
                    // the Next or Previous helpers.
                    SetPanelControlsAndMenuTree(page, NavigationDirection.Undefined);
                }
                else
                {
                    treeViewSideNavigation.SelectedNode = GetTreeNodeForCurrentPage();
                    if (_currentPage == WizardPages.Filter)
                    {
                        buttonNext.Enabled = false;
                    }

                    if (_currentPage == WizardPages.Summary)
                    {
                        buttonFinish.Enabled = false;
                        buttonNext.Visible = false;
                        buttonNext.Enabled = false;
                    }

                    if (_currentPage == WizardPages.Configuration)
                    {
                        buttonNext.Enabled = false;
                    }
                }
            }

            // _menuNodeName is set to the new node's name during the transition and cleared once
            // navigation finishes.
            _menuNodeName = string.Empty;
        }

        /// <summary>
        /// Maps the current page to its fixed position in the side tree. For any other value, such
        /// as AutomaticTransition, the result is a new, detached node.
        /// </summary>
        private TreeNode GetTreeNodeForCurrentPage()
        {
            Log.Write(LogLevelEnum.Debug, "SGFN-GTNFCP01", $"Getting {_currentPage} tree node.");
            var node = new TreeNode();
            var nodes = treeViewSideNavigation.Nodes;
            switch (_currentPage)
            {
                case WizardPages.Action:
                    node = nodes[0];
                    break;
                case WizardPages.Filter:
                    node = nodes[1];
                    break;
                case WizardPages.Configuration:
                    node = nodes[2];
                    break;
                case WizardPages.Summary:
                    node = nodes[3];
                    break;
                case WizardPages.Progress:
                    node = nodes[4];
                    break;
            }

            return node;
        }

        /// <summary>
        /// Returns whether the given page is complete enough to leave. Any page without a case,
        /// such as Summary or Progress, is always allowed.
        /// </summary>
        private bool IsNextPageAllowed(WizardPages page)
        {
            try
            {
                switch (page)
                {
                    case WizardPages.Action:
                        return IsActionPageComplete();

                    case WizardPages.Filter:
                        return IsActionPageComplete() && IsFilterPageComplete();

                    case WizardPages.Configuration:
                        // Leaving Configuration saves the configuration data first, as a side
                        // effect of the check, and then only the Action page needs to be complete.
                        SaveApplicationConfigData();
                        return IsActionPageComplete();

                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "SGFN-INPA01", "An exception occurred: " + exception.Message);
                // The exception is logged and rethrown, so the calling click handler shows it to
                // the user.
                throw;
            }

            return true;
        }

        /// <summary>
        /// The order of steps matters: controls are put back before new ones are taken, and the
        /// tree is recoloured while _currentPage still names the old page. The default direction
        /// None changes no highlights.
        /// </summary>
        private void SetPanelControlsAndMenuTree(WizardPages page, NavigationDirection direction = NavigationDirection.None)
        {
            Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT01", $"Transitioning from {_currentPage} to {page} going {direction}.");

            // Check page transition
            bool pagestransitionRequest = _currentPage > (WizardPages)(-1);

            Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT02", $"Page transition is valid: {pagestransitionRequest}.");

            // move controls from current panel to tabpage
            if (pagestransitionRequest == true)
            {
                Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT03", $"Wizard Panel has {panelWizard.Controls.Count} controls.");
                // Loops backwards because each Remove shifts the later controls down. A forward
                // loop would skip every other control.
                for (int i = panelWizard.Controls.Count - 1; i >= 0; i--)
                {
                    var control = panelWizard.Controls[i];
                    panelWizard.Controls.Remove(control);
                    // The controls go back to the tab page of the old page, so that page keeps its
                    // state for when it is shown again.
                    tabControlWizardPages.TabPages[(int)_currentPage].Controls.Add(control);
                }

                Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT04", "Wizard tab Control has " +
                    $"{tabControlWizardPages.TabPages[(int)_currentPage].Controls.Count} controls.");
            }

            // move controls from selected tab to panel
            var tabControls = tabControlWizardPages.TabPages[(int)page].Controls;
            Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT05", $"{page} Tab Page has {tabControls.Count} controls.");

            // Also loops backwards, for the same reason. Adding the controls to the panel removes
            // them from the hidden tab page.
            for (int i = tabControls.Count - 1; i >= 0; i--)
            {
                var control = tabControls[i];
                tabControls.Remove(control);
                panelWizard.Controls.Add(control);
            }

            Log.Write(LogLevelEnum.Debug, "SGFN-SPVAMT06", $"Wizard panel has {panelWizard.Controls.Count} new controls.");

            // Back colours are cleared first, then one node is highlighted. The helpers read
            // _currentPage as the old page to reset its fore colour, which is why _currentPage is
            // assigned after this switch.
            switch (direction)
            {
                case NavigationDirection.Previous:
                    ClearNavigationTreeHighlights();
                    UpdateTreeNodePreviousSelection(page);
                    break;
                case NavigationDirection.Next:
                    ClearNavigationTreeHighlights();
                    HighlightNextTreeNode(page);
                    break;
                case NavigationDirection.Undefined:
                    ClearNavigationTreeHighlights();
                    UpdateTreeNodeSelection(page);
                    break;
            }

            _currentPage = page;

            // The tree selection is set after _currentPage changes, so it points at the new page's
            // node.
            var node = GetTreeNodeForCurrentPage();
            _menuNodeName = node.Name;
            treeViewSideNavigation.SelectedNode = node;

            // Buttons depend only on the new _currentPage, so they are reset after the page has
            // changed.
            UpdateFooterButtons();
        }

        /// <summary>
        /// Sets the visibility and enabled state of the four footer buttons for the current page.
        /// An unmatched value leaves them unchanged.
        /// </summary>
        private void UpdateFooterButtons()
        {
            switch (_currentPage)
            {
                case WizardPages.Action:
                    buttonPrevious.Visible = false;
                    buttonPrevious.Enabled = false;
                    buttonNext.Visible = true;
                    buttonNext.Enabled = true;
                    buttonFinish.Visible = false;
                    buttonFinish.Enabled = false;
                    buttonClose.Visible = false;
                    buttonClose.Enabled = false;
                    break;

                case WizardPages.Filter:
                    buttonPrevious.Visible = true;
                    buttonPrevious.Enabled = true;
                    buttonNext.Visible = true;
                    // Next on Filter needs at least one selected application; a null list counts
                    // as empty.
                    bool selectedApplicationAvailable = _filterPage.Data.SelectedApplications != null && (_filterPage.Data.SelectedApplications.Any());
                    buttonNext.Enabled = selectedApplicationAvailable;
                    buttonFinish.Visible = false;
                    buttonFinish.Enabled = false;
                    buttonClose.Visible = false;
                    buttonClose.Enabled = false;
                    break;

                case WizardPages.Configuration:
                    buttonPrevious.Visible = true;
                    buttonPrevious.Enabled = true;
                    // A visible warning about the distribution points path keeps Next disabled.
                    if (labelWarningDistributionPointsPath.Visible)
                    {
                        buttonNext.Visible = true;
                        buttonNext.Enabled = false;
                    }
                    else
                    {
                        buttonNext.Visible = true;
                        buttonNext.Enabled = true;
                    }

                    buttonFinish.Visible = false;
                    buttonFinish.Enabled = false;
                    buttonClose.Visible = false;
                    buttonClose.Enabled = false;
                    break;

                case WizardPages.Summary:
                    buttonPrevious.Visible = true;
                    buttonPrevious.Enabled = true;
                    buttonNext.Visible = false;
                    buttonNext.Enabled = false;
                    buttonFinish.Visible = true;
                    buttonFinish.Enabled = true;
                    buttonClose.Visible = false;
                    buttonClose.Enabled = false;
                    break;

                case WizardPages.Progress:
                    buttonPrevious.Visible = false;
                    buttonPrevious.Enabled = false;
                    buttonNext.Visible = false;
                    buttonNext.Enabled = false;
                    buttonFinish.Visible = false;
                    buttonFinish.Enabled = false;
                    buttonClose.Visible = true;
                    // On Progress, Close is shown but left disabled; this method never enables it.
                    buttonClose.Enabled = false;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Used for explicit jumps: resets the old page's fore colour, then highlights the target
        /// node's fore and back colours.
        /// </summary>
        private void UpdateTreeNodeSelection(WizardPages page)
        {
            if (page == WizardPages.AutomaticTransition)
            {
                return;
            }

            treeViewSideNavigation.Nodes[(int)_currentPage].ForeColor = ForeColorDefault;
            treeViewSideNavigation.Nodes[(int)page].ForeColor = ForeColorHighlight;
            treeViewSideNavigation.Nodes[(int)page].BackColor = BackColorHighlight;
        }

        /// <summary>
        /// Used for forward moves: resets the fore colour of the node just above the target in the
        /// tree, then highlights the target.
        /// </summary>
        private void HighlightNextTreeNode(WizardPages currentTabIndex)
        {
            if (currentTabIndex == WizardPages.AutomaticTransition)
            {
                return;
            }

            Log.Write(LogLevelEnum.Debug, "SGFN-HNTN01", $"Removing Highlight from node {currentTabIndex - 1} and " +
                $"Highlighting node {currentTabIndex}.");
            treeViewSideNavigation.Nodes[(int)currentTabIndex].PrevNode.ForeColor = ForeColorDefault;
            treeViewSideNavigation.Nodes[(int)currentTabIndex].BackColor = BackColorHighlight;
            treeViewSideNavigation.Nodes[(int)currentTabIndex].ForeColor = ForeColorHighlight;
        }

        /// <summary>
        /// Used for backward moves. Going back to Action resets node 1, which is Filter. Any other
        /// target resets the node of the old _currentPage; for example, going from Summary (3) to
        /// Filter (1) resets node 3.
        /// </summary>
        private void UpdateTreeNodePreviousSelection(WizardPages currentTabIndex)
        {
            switch (currentTabIndex)
            {
                case WizardPages.AutomaticTransition:
                    return;
                case WizardPages.Action:
                    int tempIndex = (int)currentTabIndex + 1;
                    treeViewSideNavigation.Nodes[tempIndex].ForeColor = ForeColorDefault;
                    break;
                default:
                    treeViewSideNavigation.Nodes[(int)_currentPage].ForeColor = ForeColorDefault;
                    break;
            }

            treeViewSideNavigation.Nodes[(int)currentTabIndex].BackColor = BackColorHighlight;
            treeViewSideNavigation.Nodes[(int)currentTabIndex].ForeColor = ForeColorHighlight;
        }

        /// <summary>
        /// Resets only back colours; fore colours are managed by the three highlight helpers.
        /// </summary>
        private void ClearNavigationTreeHighlights()
        {
            foreach (TreeNode tabPage in treeViewSideNavigation.Nodes)
            {
                treeViewSideNavigation.Nodes[tabPage.Index].BackColor = BackColorDefault;
            }
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToPreviousTab();
            }
            catch (Exception exception)
            {
                var msg = "Unable to change to previous tab.  " + exception.Message;
                Log.Write(LogLevelEnum.Error, "SGFN-BPC01", msg);
                MessageBox.Show(msg, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With AutomaticTransition, goes back one page. In Sync mode, Summary goes back to Filter
        /// because Configuration was skipped going forward. An explicit page jumps there with
        /// direction None, so the tree colours are left as they are.
        /// </summary>
        private void ChangeToPreviousTab(WizardPages page = WizardPages.AutomaticTransition)
        {
            WizardPages prevPage;
            if (page == WizardPages.AutomaticTransition)
            {
                prevPage = _currentPage;
                // Publish always goes back one step. For example, Summary (3) goes to
                // Configuration (2).
                if (_actionPage.Data.Action == CatalogActions.Publish)
                {
                    prevPage -= 1;
                }
                else
                {
                    // Sync mode: from Summary (3) this gives Filter (1), not Configuration (2);
                    // from any other page it goes back one step.
                    prevPage = _currentPage != WizardPages.Summary ? prevPage - 1 : WizardPages.Filter;
                }
                SetPanelControlsAndMenuTree(prevPage, NavigationDirection.Previous);
                // Going back always leaves a page ahead, so Next is shown and enabled again.
                buttonNext.Enabled = true;
                buttonNext.Visible = true;
            }
            else
            {
                prevPage = page;
                SetPanelControlsAndMenuTree(prevPage);
            }

            // Re-entering Filter checks the selected applications in the grid again.
            if (prevPage == WizardPages.Filter)
            {
                CheckSelectedApplicationsInGrid();
            }  

            _menuNodeName = string.Empty;
        }

        /// <summary>
        /// Moves to the page after Summary, then runs the publish or sync work. Only cancellation
        /// and the action's own import or sync exception are caught and shown; other exception
        /// types are not caught here.
        /// </summary>
        private void buttonFinish_Click(object sender, EventArgs e)
        {
            if (_actionPage.Data.Action == CatalogActions.Publish)
            {
                // Publish stores the latest destination path from the summary page before the work
                // starts.
                _summaryPage.SaveLatestDestinationPath();
            }

            var navToPage = _currentPage + 1;
            if ((int)navToPage < tabControlWizardPages.TabCount)
            {
                SetPanelControlsAndMenuTree(navToPage, NavigationDirection.Next);
                // On the last tab there is nowhere to go back or finish from, so Previous and
                // Finish are hidden.
                if ((int)navToPage == tabControlWizardPages.TabCount - 1)
                {
                    buttonPrevious.Visible = false;
                    buttonFinish.Visible = false;
                }
            }

            // The UI is switched to processing state before the long-running call starts.
            UpdateUiStartProcessing();

            string localError = null;
            if (_actionPage.Data.Action == CatalogActions.Publish)
            {
                try
                {
                    CreateApplications();
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    localError = "Application Download was cancelled: " + operationCanceledException.Message;
                    Log.Write(LogLevelEnum.Error, "SGFN-BFC01", localError);
                }
                catch (ApplicationImportException applicationImportException)
                {
                    localError = "An exception occurred: " + applicationImportException.Message;
                    Log.Write(LogLevelEnum.Error, "SGFN-BFC02", localError);
                }
                finally
                {
                    // The message is shown in finally, but only when one of the catches above set
                    // an error.
                    if (localError != null)
                    {
                        MessageBox.Show(localError, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                try
                {
                    SyncApplications();   
                }
                catch (OperationCanceledException operationCanceledException)
                {
                    localError = "Application Sync was cancelled: " + operationCanceledException.Message;
                    Log.Write(LogLevelEnum.Error, "SGFN-BFC03", localError);
                }
                catch (ApplicationSyncException applicationSyncException)
                {
                    localError = "An exception occurred: " + applicationSyncException.Message;
                    Log.Write(LogLevelEnum.Error, "SGFN-BFC04", localError);
                }
                finally
                {
                    if (localError != null)
                    {
                        MessageBox.Show(localError, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Stops any running work, clears status data and closes the form. If the sandbox directory
        /// was not cleaned, the form stays open and the error is shown.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            string threadStandardError = null;
            // On Filter, a catalog download may still be running. On other pages, the import
            // progress UI is stopped instead.
            if (_currentPage == WizardPages.Filter)
            {
                SetDownloadControlsStopped(false);
                if (_catalogDownloaderTask != null)
                {
                    try
                    {
                        // A failed Dispose is only logged, so closing goes on. The field is
                        // cleared only when Dispose succeeds.
                        _catalogDownloaderTask.Dispose();
                        _catalogDownloaderTask = null;
                    }
                    catch (InvalidOperationException invalidOperationException)
                    {
                        Log.Write(LogLevelEnum.Error, "SGFN-BCC01", "An error occurred while trying to dispose of a canceled download due to close button: " +
                         invalidOperationException.Message);
                    }
                }
            }
            else
            {
                UpdateUiImportProgressStopped(false);
            }

            try
            {
                _statusPage.StatusPageDataSource.Clear();

                // A failed cleanup is raised as an exception so it reaches the same
                // catch-and-report path as the other close errors, and this.Close is skipped.
                if (!_filterPage.DownloadPanel.IsSandboxDirectoryCleaned())
                {
                    throw new TempDirectoryCleanupFailedException("Unable to clean up temp directory.");
                }

                this.Close();
            }
            catch (ObjectDisposedException objectDisposedException)
            {
                // All three error kinds go through the same resource format string with the
                // exception message.
                threadStandardError = string.Format(Resources.localErrorAppClose, objectDisposedException.Message);
                Log.Write(LogLevelEnum.Error, "SGFN-BCC02", threadStandardError);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                threadStandardError = string.Format(Resources.localErrorAppClose, invalidOperationException.Message);
                Log.Write(LogLevelEnum.Error, "SGFN-BCC03", threadStandardError);
            }
            catch (TempDirectoryCleanupFailedException ex)
            {
                threadStandardError = string.Format(Resources.localErrorAppClose, ex.Message);
                Log.Write(LogLevelEnum.Error, "SGFN-BCC04", threadStandardError);
            }
            finally
            {
                // A message is shown only when one of the catches produced error text.
                if (!string.IsNullOrWhiteSpace(threadStandardError))
                {
                    MessageBox.Show(threadStandardError, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                }
            }
        }

        /// <summary>
        /// Owner-draws each side tree node across the full width of the tree, so highlight
        /// backgrounds fill the whole row and not just the text.
        /// </summary>
        private void treeViewSideNavigation_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                Rectangle bounds = e.Bounds;
                // The fill rectangle starts at x 0 and spans the tree's width. It is moved back to
                // the node's own X before the text is drawn, so the text stays indented.
                bounds.X = 0;
                bounds.Width = treeViewSideNavigation.Width;
                Font font = e.Node.NodeFont ?? e.Node.TreeView.Font;
                Color foreColor = BackColorDefault;
                // A node without its own fore colour falls back to the tree's fore colour.
                if (e.Node.ForeColor == Color.Empty)
                {
                    foreColor = e.Node.TreeView.ForeColor;
                }

                Color backColor = BackColorDefault;
                // A selected node is painted with the system highlight only while the tree lacks
                // focus. Otherwise, including when it is selected and focused, the node's own
                // colours are used.
                if ((e.State == TreeNodeStates.Selected) && (!treeViewSideNavigation.Focused))
                {
                    backColor = ColorHighlight;
                    e.Graphics.FillRectangle(new SolidBrush(backColor), bounds);
                    ControlPaint.DrawFocusRectangle(e.Graphics, bounds, foreColor, backColor);
                    bounds.X = e.Bounds.X;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, foreColor, backColor, TextFormatFlags.VerticalCenter);
                }
                else
                {
                    // Draws the back and fore colours that the navigation highlight methods set on
                    // the node.
                    e.Graphics.FillRectangle(new SolidBrush(e.Node.BackColor), bounds);
                    bounds.X = e.Bounds.X;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, e.Node.ForeColor, TextFormatFlags.VerticalCenter);
                }
            }
            catch (Exception exception)
            {
                // A drawing failure is reported in a message box. Because drawing repeats, the
                // message can appear again on the next repaint.
                var msg = "An exception occurred while drawing side navigation: " + exception.Message;
                Log.Write(LogLevelEnum.Error, "SGFN-SNTVDN01", msg);
                MessageBox.Show(msg, _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
