/*
 * Configuration for WarrantyClient, plus the enums the client uses as keys into its URL, operation
 * and media-type maps. ApiKeys are tried in order, RequestRetryDelay is the pause in milliseconds
 * between GET retries, and the client rewrites Method before each request.
 */
using System.Collections.Generic;
using System.Net;

namespace Torritix.Asimov.Warranty.Client
{
    public class WarrantyClientSettings
    {
        public enum ServerTypeEnum
        {
            ReleaseToken,
            Release
        }

        public enum WarrantyOperationEnum
        {
            /// <summary>
            /// GetAssessToken maps to an empty path, and GetAssetEntitlements maps to the
            /// entitlements path segment.
            /// </summary>
            GetAssessToken,
            GetAssetEntitlements
        }

        public enum HttpMethodEnum
        {
            GET,
            POST
        }

        public enum ResponseTypeEnum
        {
            XML,
            JSON
        }

        public ServerTypeEnum ServerType { get; set; }
        public HttpMethodEnum Method { get; set; }
        public ResponseTypeEnum ResponseType { get; set; }
        public WebProxy Proxy { get; set; }
        public ICredentials ProxyUserCredentials { get; set; }
        public List<string> ApiKeys { get; set; }
        public int RequestRetryDelay { get; set; }
    }
}
