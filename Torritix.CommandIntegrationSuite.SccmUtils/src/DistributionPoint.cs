/*
 * Lists a site's distribution points and assigns a package to the points chosen by display name.
 * Every lookup starts from the full list fetched through the integration kit over one stored WQL
 * connection, then turns each point's NALPath into its display name. GetDistributionPointName
 * returns those names, and AssignPackageToDistributionPoints maps chosen names back to result
 * objects before assigning. A failed fetch yields an empty list rather than an exception.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// To manage DistributionPoints
    /// </summary>
    public class DistributionPoint
    {
        /// <summary>
        /// Every query and assignment below uses this connection; whichever constructor runs sets
        /// it once.
        /// </summary>
        WqlConnectionManager Connection = null!;

        /// <summary>
        /// Connect using the given connection
        /// </summary>
        public DistributionPoint(Connection connection)
        {
            // Reading ConnectionManager opens the provider connection on first use and reuses it
            // afterwards, so building this object may contact the server.
            Connection = connection.ConnectionManager;
        }

        /// <summary>
        /// Connect using the given connection
        /// </summary>
        public DistributionPoint(WqlConnectionManager connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Get All Distribution points
        /// </summary>
        private List<IResultObject> GetDistributionPoint()
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-GDP01", "Retrieve distribution points");
            // Starts empty so a failed fetch returns an empty list instead of null, which callers
            // cannot tell from a site with no points.
            List<IResultObject> dP = [];

            _ = new SccmObjectInstallerTorritixExtensions(Connection);
            try
            {
                dP = IntegrationKitUtilities.GetListDistributionPointsForSite(Connection);
                Log.Write(LogLevelEnum.Info, "SUTILS-GDP02", $"Successfully retrieved distribution points: {dP.Count} ");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-GDP03", $"An exception occurred while retrieving the distribution points: {ex.Message} ");
            }
            return dP;
        }

        /// <summary>
        /// Get the display names of all distribution points of the site
        /// </summary>
        public List<string> GetDistributionPointName()
        {
            try
            {
                Log.Write(LogLevelEnum.Debug, "SUTILS-DPN01", "Retrieve distribution point name");
                List<IResultObject> listDPs = GetDistributionPoint();
                List<string> resultList = [];

                foreach (IResultObject dp in listDPs)
                {
                    // A NALPath that cannot be decoded adds a null entry rather than stopping the
                    // loop.
                    resultList.Add(ExtractDisplayNAmeFromNALPath(dp["NALPath"].StringValue));
                }

                string dpNames = string.Join(", ", resultList.ToArray());
                Log.Write(LogLevelEnum.Debug, "SUTILS-DPN02", $"Successfully retrieved distribution point name: {dpNames} ");

                return resultList; 
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-DPN03", $"Failed to retrieve distribution point name: {ex.Message} ");
                // Returns null on any failure here, unlike GetDistributionPoint, which returns an
                // empty list, so callers must handle both.
                return null!;
            }
        }

        /// <summary>
        /// Get the distribution points whose display names are in the given list
        /// </summary>
        private List<IResultObject> GetDistributionPointFromDPName(List<string> listOfSelectedDPNames)
        {
            List<IResultObject> resultListOfDP = [];
            List<IResultObject> allDps = GetDistributionPoint();

            // Every point is compared with every selected name using a case-sensitive
            // string.Compare, so "DP01" does not match "dp01", and a name listed twice adds the
            // same point twice.
            foreach (IResultObject dp in allDps)
            {
                foreach (string dpNameLookpUp in listOfSelectedDPNames)
                {
                    if (string.Compare(ExtractDisplayNAmeFromNALPath(dp["NALPath"].StringValue), dpNameLookpUp) == 0)
                    {
                        resultListOfDP.Add(dp);
                    }
                }
            }

            return resultListOfDP;
        }

        /// <summary>
        /// Gets Distribution point name from the nal path
        /// </summary>
        private string ExtractDisplayNAmeFromNALPath(string nalPath)
        {
            try
            {
                // DecodeNalPath splits the path into several parts; only the name output is kept
                // and the rest are discarded.
                ResultObjectHelpers.DecodeNalPath(Connection, nalPath, out _, out _, out string name, out _);
                return name;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-EDN02", $"Unable to extract distribution point name: {ex.Message}");
                return null!;
            }
        }

        /// <summary>
        ///  Assigns the Package To Distribution Points
        /// </summary>
        public Dictionary<string, bool> AssignPackageToDistributionPoints(string existingPackageID, List<string> lst)
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-ASD01", "Assign package to distribution point");
            Dictionary<string, bool> result = [];
            try
            { 
                // The package is assigned once per matched point, including repeats that come from
                // duplicated names or selections.
                foreach (var item in GetDistributionPointFromDPName(lst))
                {
                    bool returnResult = IntegrationKitUtilities.AssignPackageToDistributionPoint(Connection, item, existingPackageID);

                    // Only the first outcome per display name is recorded: if two matches share a
                    // name, both get the package but the second result is left out of the returned
                    // map.
                    if (!result.Keys.Contains(ExtractDisplayNAmeFromNALPath(item["NALPath"].StringValue)))
                    {
                        result.Add(ExtractDisplayNAmeFromNALPath(item["NALPath"].StringValue), returnResult);
                    }
                }
                Log.Write(LogLevelEnum.Info, "SUTILS-ASD02", "Successfully assigned package to distribution point");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SUTILS-ASD03", "Exception occurred while trying to assign package to distribution point: " + ex.Message);
                // Rethrowing after logging means one failed assignment stops the rest, and the
                // caller gets no partial results.
                throw;
            }
            return result;
        }
    }
}
