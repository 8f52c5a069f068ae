/*
 * Adds distribution point helpers to an SCCM custom dialog. One helper fills a checked list box
 * with the site's point names, and the other reads back the names the user ticked. Both use the
 * dialog's own provider connection, report problems in a message box and the log, and disable the
 * list when points cannot be shown or read.
 */
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{ 
    public class TorritixSmsCustomDialog : SmsCustomDialog
    {
	
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// Fills the given list with every distribution point name, all unchecked, ready for
        /// GetSelectedDP to read later.
        /// </summary>
        protected void populateCheckedListBoxWithDistributionPoints(CheckedListBox checkedListDistributionPoints)
        {
            Log.Write(LogLevelEnum.Debug,"SUTILS-PWD01", "Display distribution points for the site server");
            try
            {
                // The dialog's connection is cast to a WQL connection; any other connection type
                // throws and lands in the catch below.
                DistributionPoint distributionPoint = new DistributionPoint((WqlConnectionManager)base.ConnectionManager); 
                List<string> dpList = distributionPoint.GetDistributionPointName();

                // GetDistributionPointName returns null when it fails; this Count read then
                // throws, and the catch shows the retrieval error.
                if (dpList.Count > 0)
                {
                    checkedListDistributionPoints.Enabled = true;
                    // Clearing first stops repeated calls from listing the same point twice.
                    checkedListDistributionPoints.Items.Clear();
                    foreach (string dp in dpList)
                    {
                        checkedListDistributionPoints.Items.Add(dp, CheckState.Unchecked);
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Info,"SUTILS-PWD03", "Unable to display distribution points");
                    MessageBox.Show("Not able to find Distribution Points on the server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    checkedListDistributionPoints.Enabled = false;
                }
                // This runs after both branches, so an empty site is also logged, with a count of
                // 0.
                Log.Write(LogLevelEnum.Info,"SUTILS-PWD02", $"Successfully displayed distribution points: {dpList.Count}");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info,"SUTILS-PWD04", $"Failed to display distribution points on the server: {ex.Message}");
                MessageBox.Show("Error retrieving present Distribution Points on the server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                checkedListDistributionPoints.Enabled = false;
            }
        }
        /// <summary>
        /// Returns the ticked names in list order. An empty result means either nothing was ticked
        /// or no points were listed, and only the second case warns the user.
        /// </summary>
        protected List<string> GetSelectedDP(CheckedListBox checkedListDistributionPoints)
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-GSD01", "Select distribution points");
            var listOfdistributionPoints = new List<string>();
            try
            {

                if (checkedListDistributionPoints.Items.Count > 0)
                {
                    if (checkedListDistributionPoints.CheckedItems.Count > 0)
                    {
                        // Items were added as strings, so each checked item casts back to a name.
                        foreach (string item in checkedListDistributionPoints.CheckedItems)
                        {
                            listOfdistributionPoints.Add(item);
                        }
                        Log.Write(LogLevelEnum.Info, "SUTILS-GSD02", $"Available distribution points: {listOfdistributionPoints.Count}");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Info, "SUTILS-GSD03", "User did not select distribution points");                       
                    }
                }
                else
                {
                    MessageBox.Show("Not able to retrieve available distribution points.\nHence will not be able to add packages to distribution point.",
                                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Write(LogLevelEnum.Info, "SUTILS-GSD04", "Not able to retrieve available distribution points");                   
                }

               
            }
            catch (Exception ex)
            {
                // On an exception a null entry is appended after any names already collected, so
                // the returned list is not empty.
                listOfdistributionPoints.Add(null!);
                Log.Write(LogLevelEnum.Info, "SUTILS-GSD05", $"Failed to retrieve selected distribution points: {ex.Message}");
                MessageBox.Show("Error retrieving selected Distribution Points", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                checkedListDistributionPoints.Enabled = false;
            }
            return listOfdistributionPoints;
        }
    }
}
