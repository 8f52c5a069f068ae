using System.Net;

namespace Utilities.Download
{
    public class AkamaiHeaderInjector
    {
        /// <summary>
        /// The whole header line is passed as one string, so the Headers collection has to split it
        /// at the colon into a name and a value.
        /// </summary>
        private const string _akamaiHeader = "Pragma: akamai-x-cache-on, akamai-x-cache-remote-on, akamai-x-check-cacheable, akamai-x-get-cache-key, akamai-x-get-extracted-values, akamai-x-get-nonces, akamai-x-get-ssl-client-session-id, akamai-x-get-true-cache-key, akamai-x-serial-no akamai-x-get-request-id";

        /// <summary>
        /// The header is appended to whatever the request already carries.
        /// </summary>
        public void AddPragmaHeaderToRequest(HttpWebRequest httpWebRequest)
        {
            httpWebRequest.Headers.Add(_akamaiHeader);
        }
    }
}
