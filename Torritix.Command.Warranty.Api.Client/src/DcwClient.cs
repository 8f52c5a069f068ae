/*
 * Fetches warranty data for a set of service tags through a WarrantyClient and maps it into
 * DcwWarranty, DcwAsset and DcwEntitlement objects. GetWarranty first passes every response list
 * through validation. Validation records each invalid tag in a DcwClientErrorExporter and removes
 * those entries from the list. The error file is then written if anything was recorded, and only
 * after that is what remains converted. The error file path is held in a static field that all
 * instances share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Torritix.Asimov.Warranty.Client;
using Torritix.Asimov.Warranty.DataTransfer;
using Torritix.CommonFramework.Logging;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api.Client
{
    public class DcwClient : IDcwClient
    {
        private WarrantyClient _warrantyClient;
        /// <summary>
        /// Static, so each constructor call overwrites the path that every DcwClient instance uses
        /// when exporting errors.
        /// </summary>
        private static string _exportFilePath;

        public DcwClient(WarrantyClient warrantyClient, string errorFilePath)
        {
            _warrantyClient = warrantyClient;
            _exportFilePath = errorFilePath;
        }

        /// <summary>
        /// Builds the production WarrantyClient from the API keys, the retry delay and the optional
        /// proxy settings, then wraps it together with the error file path.
        /// </summary>
        public static DcwClient CreateProductionWarrantyClient(string errorFilePath, int requestRetryDelay, IEnumerable<string> apiKeys, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            var warrantyClient = WarrantyClient.CreateProductionWarrantyClient(apiKeys, requestRetryDelay, proxy, proxyCredentials);
            return new DcwClient(warrantyClient, errorFilePath);
        }

        public DcwWarranty GetWarranty(IEnumerable<string> tags)
        {
            // A fresh exporter is made for each call, so the error file lists only the invalid
            // tags from this request.
            var dcwClientErrorExporter = new DcwClientErrorExporter();
            IEnumerable<List<AssetWarrantyResponse>> warrantyResponses =
                _warrantyClient.GetAssetWarranty(tags);
            // Must run before conversion, because validation removes Invalid entries from the same
            // response lists that conversion then reads.
            ExportErrorFile(dcwClientErrorExporter, warrantyResponses);
            return ConvertAssetWarrantyResponsesToDcwWarranty(warrantyResponses);
        }

        private static void ExportErrorFile(DcwClientErrorExporter dcwClientErrorExporter, IEnumerable<List<AssetWarrantyResponse>> assetWarrantyResponses)
        {
            foreach (var warrantyResponse in assetWarrantyResponses)
            {
                ValidateAssetWarrantyClientResponse(dcwClientErrorExporter, warrantyResponse);
            }

            // The file is written only when at least one invalid tag was found; otherwise any
            // existing file is left as it is.
            if (dcwClientErrorExporter.HasErrors)
            {
                dcwClientErrorExporter.ExportToFile(_exportFilePath);
                ExportServiceTagErrorLogMsg();
            }
        }

        private DcwWarranty ConvertAssetWarrantyResponsesToDcwWarranty(IEnumerable<List<AssetWarrantyResponse>> warrantyResponses)
        {
            // Returns null rather than an empty warranty when there are no responses.
            if (warrantyResponses == null)
            {
                Log.Write(LogLevelEnum.Trace,
                          "DC-AWRT01",
                          "Failure in WarrantyResponseToDcwWarranty Null Reference was passed.");
                return null;
            }

            // Flattens the per-request lists into one asset list; for example, lists of 2 and 3
            // responses give 5 assets in their original order.
            var dcwAssets = warrantyResponses.SelectMany(ConvertAssetWarrantyResponsesToDcwAssets).ToList();



            DcwWarranty dcwWarranty = new DcwWarranty()
            {
                Assets = dcwAssets
            };

            return dcwWarranty;
        }

        private IEnumerable<DcwAsset> ConvertAssetWarrantyResponsesToDcwAssets(List<AssetWarrantyResponse> warrantyResponse)
        {
            return warrantyResponse.Select(awr => AssetWarrantyResponseToDcwAsset(awr));
        }

        /// <summary>
        /// A null list throws instead of being skipped, which ends the whole GetWarranty call.
        /// </summary>
        private static void ValidateAssetWarrantyClientResponse(DcwClientErrorExporter dcwClientErrorExporter, List<AssetWarrantyResponse> warrantyResponse)
        {
            bool foundInvalidTagError = false;
            if (warrantyResponse == null)
            {
                Log.Write(LogLevelEnum.Trace,
                          "DC-VAWC01",
                          "Failure in warrantyResponse Null Reference was passed to warrantyResponse.");
                throw new ArgumentNullException(nameof(warrantyResponse));
            }

            foreach (AssetWarrantyResponse awr in warrantyResponse)
            {
                if (awr.Invalid)
                {

                    // Each row is a quoted CSV pair that matches the exporter's header; tag ABC123
                    // gives the row "Invalid ServiceTag","ABC123".
                    dcwClientErrorExporter.AddError(
                        "\"Invalid ServiceTag\",\"" + awr.ServiceTag + "\"");
                    foundInvalidTagError = true;
                }
            }

            if (foundInvalidTagError)
            {
                // Removes the entries from the caller's list in place, so invalid tags never
                // become assets.
                warrantyResponse.RemoveAll(x => x.Invalid);
            }

        }

        private static void ExportServiceTagErrorLogMsg()
        {
            Log.Write(LogLevelEnum.Trace, "DC-ESTE01: Exporting error file " + _exportFilePath);
            Console.WriteLine("Exporting error file " + _exportFilePath);
        }



        private DcwAsset AssetWarrantyResponseToDcwAsset(AssetWarrantyResponse assetWarrantyResponse)
        {
            DcwAsset dcwAsset = new DcwAsset();



            if (assetWarrantyResponse == null)
            {
                Log.Write(LogLevelEnum.Trace,
                    "DC-AWRD01",
                    "Failure in AssetWarrantyResponseToDcwAsset Null Reference was passed to assetWarrantyResponse.");
                dcwAsset.LastRetrieval = LastRetrieval.Error;
            }

            if (assetWarrantyResponse.ServiceTag == null)
            {
                Log.Write(LogLevelEnum.Trace,
                    "DC-AWRD02",
                    "Failure in AssetWarrantyResponseToDcwAsset Null Reference was passed to assetWarrantyResponse.serviceTag.");
                dcwAsset.LastRetrieval = LastRetrieval.Error;
            }

            dcwAsset.ServiceTag = assetWarrantyResponse.ServiceTag;
            dcwAsset.Buid = assetWarrantyResponse.OrderBuid;
            dcwAsset.ShipDate = assetWarrantyResponse.ShipDate;
            dcwAsset.MachineDescription = assetWarrantyResponse.SystemDescription;
            dcwAsset.CountryLookupCode = assetWarrantyResponse.CountryCode;
            dcwAsset.ProductId = assetWarrantyResponse.ProductId;
            dcwAsset.Lob = assetWarrantyResponse.ProductLobDescription;
            // Replaces any Error state set by the checks above, so every returned asset is marked
            // Current.
            dcwAsset.LastRetrieval = LastRetrieval.Current;
            dcwAsset.LastUpdated = DateTime.Now;
            //A new empty entitlement list for later is created if the response is empty.
            dcwAsset.Entitlements = new List<DcwEntitlement>();

            // When entitlements are null the asset keeps the empty list, so Entitlements is never
            // null on a returned asset.
            if (assetWarrantyResponse.Entitlements != null)
            {
                dcwAsset.Entitlements = ConvertWarrantyEntitlementsToDcwEntitlements(assetWarrantyResponse.Entitlements);
            }

            return dcwAsset;
        }

        private List<DcwEntitlement> ConvertWarrantyEntitlementsToDcwEntitlements(IEnumerable<AssetEntitlementData> assetEntitlementData)
        {
            return assetEntitlementData.Select(EntitlementDataToDcwEntitlement).ToList();
        }



        /// <summary>
        /// Returns null for null input, so a null entry in the source becomes a null element in the
        /// entitlement list.
        /// </summary>
        public DcwEntitlement EntitlementDataToDcwEntitlement(AssetEntitlementData assetEntitlementData)
        {
            DcwEntitlement dcwEntitlement = new DcwEntitlement();

            if (assetEntitlementData == null)
            {
                return null;
            }

            dcwEntitlement.ServiceLevelCode = assetEntitlementData.ServiceLevelCode;
            dcwEntitlement.ServiceLevelDescription = assetEntitlementData.ServiceLevelDescription;
            dcwEntitlement.StartDate = assetEntitlementData.StartDate;
            dcwEntitlement.EndDate = assetEntitlementData.EndDate;
            dcwEntitlement.EntitlementType = assetEntitlementData.EntitlementType;
            dcwEntitlement.ItemNumber = assetEntitlementData.ItemNumber;
            dcwEntitlement.LastRetrieval = LastRetrieval.Current;
            // Stamped with local time at the moment of conversion, not with a time from the
            // response.
            dcwEntitlement.LastUpdated = DateTime.Now;

            return dcwEntitlement;
        }
    }

    public interface IDcwClient
    {
        // Methods

        DcwWarranty GetWarranty(IEnumerable<string> tags);
    }
}
