/*
 * Obtains a bearer token from the server and lists the user names of one tenant. GetToken posts
 * form-encoded credentials to the Windows-credentials endpoint. On any non-success status it calls
 * GetToken_NormalUser, which retries the same credentials against /api/token. Failures are
 * reported inside the result rather than thrown: access_token, or the only user name, becomes a
 * string starting with "Exception", so callers must test for that prefix before using it as a
 * token. Each call builds its own HttpClient and sets the process-wide TLS 1.2 setting before
 * sending.
 */
using Torritix.CommonFramework.Logging;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;

namespace EMA_APIS
{
    class AccessTokens
    {
        public static System.Net.IWebProxy _proxy;
        public static async Task<AccessTokenResponse> GetToken(string ServerURL,string upn, string pwd)
        {
            try
            {
                string responseBody = string.Empty;
                // ServicePointManager.SecurityProtocol is global to the process, so this
                // assignment also applies to every other connection the application opens
                // afterwards.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // ServerURL must be a bare host (optionally with port), because the scheme is
                // prepended here.
                string URL = "https://" + ServerURL + "/api/latest/accessTokens/getUsingWindowsCredentials";
             
                using (HttpClient client = new HttpClient())
                { 
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The form fields sent are upn, password and grant_type=password; the fallback
                    // endpoint expects "username" instead of "upn".
                    var content = new FormUrlEncodedContent(new[]
                                    {
                                    new KeyValuePair<string, string>("upn", upn),
                                    new KeyValuePair<string, string>("password", pwd),
                                    new KeyValuePair<string, string>("grant_type", "password")
                                });
                    AccessTokenResponse AccessToken = new AccessTokenResponse();
                    // Blocking on Result wraps transport failures in an AggregateException, which
                    // is why the general catch below walks down to the innermost exception.
                    HttpResponseMessage response = client.PostAsync(URL, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        AccessToken = JsonConvert.DeserializeObject<AccessTokenResponse>(response.Content.ReadAsStringAsync().Result);                        
                    }
                    else
                    {
                        // Any non-success status, such as 401 or 404, leads to the second endpoint
                        // with the same credentials, and its result, including any "Exception"
                        // marker, is returned unchanged.
                        AccessToken = GetToken_NormalUser(ServerURL, upn, pwd);
                    }
                    return AccessToken;


                }
            }
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                // Only JsonSerializationException is logged here; a JsonReaderException from
                // malformed JSON is not a subclass of it, so it falls through to the general catch
                // and is not logged.
                Log.Write(LogLevelEnum.Error, "AT-GAT01", "JSON serialization exception error with get access token {0}", ex.Message);
                return new AccessTokenResponse { access_token = "Exception:" + ex.Message };
            }
            catch (System.Exception ex)
            {
                // Unwrapping means the returned message is the root cause, for example a socket or
                // certificate error, rather than the generic "One or more errors occurred" of the
                // wrapper.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                return new AccessTokenResponse { access_token = "Exception:" + ex.Message };
            }

        }

        /// <summary>
        /// Synchronous version used as GetToken's fallback; it is also public, so it can be called
        /// directly when the Windows-credentials route is not wanted.
        /// </summary>
        public static AccessTokenResponse GetToken_NormalUser(string ServerURL, string upn, string pwd)
        {
            try
            {
                string responseBody = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                string URL = "https://" + ServerURL + "/api/token";


                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var content = new FormUrlEncodedContent(new[]
                    {
                                    new KeyValuePair<string, string>("username", upn),
                                    new KeyValuePair<string, string>("password", pwd),
                                    new KeyValuePair<string, string>("grant_type", "password")
                                });
                    AccessTokenResponse AccessToken = new AccessTokenResponse();
                    HttpResponseMessage response = client.PostAsync(URL, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        AccessToken = JsonConvert.DeserializeObject<AccessTokenResponse>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        // On failure, token_type, expires and the other fields stay null, and only
                        // access_token carries the reason phrase.
                        AccessToken.access_token = "Exception: Unable to get authentication token: " + response.ReasonPhrase;
                    }
                    return AccessToken;
                }
            }
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                Log.Write(LogLevelEnum.Error, "AT-GATNU01", "JSON serialization exception error with get access token for normal user {0}", ex.Message);
                return new AccessTokenResponse { access_token = "Exception:" + ex.Message };
            }
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                return new AccessTokenResponse { access_token = "Exception:" + ex.Message };
            }

        }
        /// <summary>
        /// Takes the raw token string rather than an AccessTokenResponse, so callers pass
        /// response.access_token.
        /// </summary>
        public static async Task<IEnumerable<string>> GetAllUsersForTenent(string ServerURL, string Token,string TenentID)
        {
            try
            {
                string responseBody = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string URL = "https://" + ServerURL + "/api/latest/users/";
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // The bearer header is what authorizes the list request; an "Exception…" token
                    // string would simply be sent as-is and rejected by the server.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token);
                    List<User> UserResponse = new List<User>();
                    HttpResponseMessage response = client.GetAsync(URL).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        UserResponse = JsonConvert.DeserializeObject<List<User>>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        // The error entry gets the requested TenentID so that it passes the tenant
                        // filter below and reaches the caller.
                        UserResponse.Add(new User { Username= "Exception: Unable to get the users: " + response.ReasonPhrase,TenantId=TenentID });                      
                    }
                    //Filter as per Tenant ID
                    var UserNames =  UserResponse.Where(x => x.TenantId == TenentID)
                        .Select(y => y.Username);
                    return UserNames;
                }
            }
            
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                Log.Write(LogLevelEnum.Error, "AT-GAUFT01", "JSON serialization exception error with get all user tenant {0}", ex.Message);
                // A one-element sequence holding the message, with no tenant filtering applied.
                return new List<User> { new User { Username="Exception: "+ex.Message} }.Select(y => y.Username);
            }
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
              
                return new List<User> { new User { Username = "Exception: " + ex.Message } }.Select(y => y.Username);                
            }

        }


    }
    /// <summary>
    /// Json.NET maps the token endpoint's JSON keys onto these properties by name; a numeric
    /// expires_in in the JSON is converted to its string form.
    /// </summary>
    public class AccessTokenResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string expires_in { get; set; }
        public string userName { get; set; }
        public string issued { get; set; }
        public string expires { get; set; }

    }
    /// <summary>
    /// Shape of one entry in the users list; only Username and TenantId are read by
    /// GetAllUsersForTenent.
    /// </summary>
    public class User
    {        
        public string UserId { get; set; }
        public string Username { get; set; }       
        public bool Enabled { get; set; }
        public string TenantId { get; set; }
        public string Description { get; set; }
        public int RoleId { get; set; }
        public int SysRole { get; set; }

    }
}
