using Torritix.Asimov.Warranty.DataTransfer;
using System.Collections.Generic;

namespace Torritix.Asimov.Warranty.Client.DataTransfer.ClientResponses
{
    /// <summary>
    /// Entity used for deserializing Xml response.
    /// </summary>
    public class AssetClientResponse
    {
        public List<AssetWarrantyResponse> AssetWarrantyResponse { get; set; }
    }
}
