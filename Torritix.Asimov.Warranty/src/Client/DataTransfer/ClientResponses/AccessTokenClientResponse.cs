/*
 * Shape of the OAuth token reply. Property names match the JSON field names, and the client reads
 * only access_token.
 */
using Torritix.Asimov.Warranty.DataTransfer;

namespace Torritix.Asimov.Warranty.Client.DataTransfer.ClientResponses
{
    /// <summary>
    /// Entity used for deserializing Json response.
    /// </summary>
    public class AccessTokenClientResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int? expires_in { get; set; }
        public string scope { get; set; }
    }
}
