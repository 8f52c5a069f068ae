/*
 * Wraps a warranty client. The factories build a production client from the shared key list and an
 * optional proxy. Tag lookups go straight to that client, and CSV export hands a warranty's assets
 * to the asset exporter.
 */
using System.Collections.Generic;
using System.Net;
using Torritix.Command.Warranty.Api.Client;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    public class DcwApi : IDcwApi
    {
        /// <summary>
        /// Read-only key list that both production factories pass to the client.
        /// </summary>
        public static IList<string> ApiKeyRelease = new List<string>
                                 {"<API_KEY>;<API_SECRET>"}.
            AsReadOnly();

        public DcwApi(IDcwClient dcwClient)
        {
            Client = dcwClient;
        }

        public IDcwClient Client { get; }

        /// <summary>
        /// Factory method that creates DcwApi that can make calls to the production URI.
        /// </summary>
        public static DcwApi CreateProductionApi(string errorFilePath, int requestRetryDelay)
        {
            // Same as the proxy overload, but passes null in the proxy position.
            var client = DcwClient.CreateProductionWarrantyClient(errorFilePath, requestRetryDelay, ApiKeyRelease,null);
            return new DcwApi(client);
        }

        /// <summary>
        /// Writes the warranty's assets as given, with no filter applied, to the CSV file at
        /// filePath.
        /// </summary>
        public void ExportWarrantyCsv(DcwWarranty dcwWarranty, string filePath)
        {
            DcwAssetExporter.Export(dcwWarranty.Assets, filePath);
        }

        /// <summary>
        /// Factory method that creates DcwApi that can make calls to the production URI.
        /// </summary>
        public static DcwApi CreateProductionApi(string errorFilePath, int requestRetryDelay, WebProxy proxy,
            ICredentials proxyCredentials = null)
        {
            var client = DcwClient.CreateProductionWarrantyClient(errorFilePath, requestRetryDelay, ApiKeyRelease,
                proxy, proxyCredentials);
            return new DcwApi(client);
        }

        /// <summary>
        /// Hands the lookup for the given tags to the injected client.
        /// </summary>
        public DcwWarranty GetWarranty(IEnumerable<string> tags)
        {
            return Client.GetWarranty(tags);
        }
    }

    public interface IDcwApi
    {
        DcwWarranty GetWarranty(IEnumerable<string> tags);
    }
}
