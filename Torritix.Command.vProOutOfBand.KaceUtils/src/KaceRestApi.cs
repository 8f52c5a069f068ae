using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
using Torritix.CommonFramework.Logging;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.KaceUtils
{
    /// <summary>
    /// Encapsulates KACE error codes
    /// </summary>
    public enum KaceErrorCodes
    {
        /// <summary>
        /// No error was detected
        /// </summary>
        None,

        /// <summary>
        /// Cookies containing session specific information were not available
        /// </summary>
        CookiesUnavailable,

        /// <summary>
        /// Account information was not available
        /// </summary>
        AccountInformationUnavailable,

        /// <summary>
        /// Authentication to the KACE server failed
        /// </summary>
        AuthenticationFailed,

        /// <summary>
        /// The authentication token provided by the KACE server was missing or invalid
        /// </summary>
        AuthenticationTokenInvalid,

        /// <summary>
        /// Inventory information was not available
        /// </summary>
        InventoryInformationUnavailable,

        /// <summary>
        /// Authentication to the requested organization failed
        /// </summary>
        OrganizationAuthenticationFailed,

        /// <summary>
        /// An error was returned by KACE server while processing the request
        /// </summary>
        ServerError,

        /// <summary>
        /// The KACE server returned no response to our requests
        /// </summary>
        ServerNotResponding,

        /// <summary>
        /// An unknown error or an error which has not been otherwise specified was encountered
        /// </summary>
        Unknown
    }

    /// <summary>
    /// Encapsulates all operations required to communicate with a KACE server over REST API
    /// </summary>
    public class KaceRestApi
    {
        #region CONSTANTS        

        /// <summary>
        /// Format string used to authorize access to the system organization
        /// </summary>
        private const string AUTHENTICATION_CREDENTIALS_FORMAT = "{{ \"password\" : \"{0}\", \"userName\" : \"{1}\" }}";

        /// <summary>
        /// Format string used to authorize access to a designated organization
        /// </summary>
        private const string ORGANIZATION_CREDENTIALS_FORMAT = "{{ \"password\" : \"{0}\", \"userName\" : \"{1}\", \"currentOrgId\" : \"{2}\" }}";

        /// <summary>
        /// Header value indicating the accept and/or content type is application/json
        /// </summary>
        private const string HEADER_VALUE_APPLICATION_JSON = "application/json";

        /// <summary>
        /// Header value indicating the version of the KACE REST API which we are using to communicate with the KACE Server
        /// </summary>
        private const string HEADER_VERSION = "x-torritix-api-version";

        /// <summary>
        /// The current version of the KACE REST API which will be used for communication with the KACE Server
        /// </summary>
        private const string HEADER_VALUE_VERSION = "1";

        /// <summary>
        /// CSRF Token header
        /// </summary>
        private const string HEADER_CSRF_TOKEN = "x-torritix-csrf-token";

        /// <summary>
        /// Header containing cookies used to maintain state during sessions
        /// </summary>
        private const string HEADER_SET_COOKIE = "Set-Cookie";

        /// <summary>
        /// URI for requesting credentials authentication 
        /// </summary>
        private const string KACE_API_URI_AUTHENTICATE = "ams/shared/api/security/login";

        /// <summary>
        /// URI for requesting machines with Intel AMT information and joined with machine information
        /// </summary>
        private const string KACE_API_AMT_MACHINE_INVENTORY = "api/inventory/machines?shaping=Machine_Intel_AMT all,machine extended&filtering=machine_intel_amt.control_mode co admin";

        /// <summary>
        /// Format string used to construct the base address for communication
        /// </summary>
        private const string URI_PREFIX_FORMAT = "http://{0}";

        /// <summary>
        /// The ID of the organization that hosts the KACE server system organization
        /// </summary>
        private const int KACE_SYSTEM_ORGANIZATION_ID = 1;

        #endregion //CONSTANTS

        #region INSTANCE DATA

        /// <summary>
        /// Contains the base address to use for communication
        /// </summary>
        private string _baseAddress;

        /// <summary>
        /// Contains the base address to use for communication
        /// </summary>
        private Uri _baseUri;

        /// <summary>
        /// Contains account information retrieved from the KACE server
        /// </summary>
        private KaceAccountInfo _accountInformation;

        /// <summary>
        /// Contains session specific information required to access the KACE server
        /// </summary>
        private List<string> _authenticationCookies;

        /// <summary>
        /// Contains authentication token data returned by KACE server
        /// </summary>
        private string _authenticationToken;

        #endregion //INSTANCE DATA

        #region PROPERTIES
        /// <summary>
        /// Gets the name of the KACE server to access
        /// </summary>
        public string Server { get; private set; }

        /// <summary>
        /// Gets the user name to use when authenticating to the KACE server
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the encrypted password to use when authenticating to the KACE server 
        /// </summary>
        public SecureString SecurePassword { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating if a proxy should be used when communication with the KACE server
        /// </summary>
        public bool UseProxy { get; set; }

        /// <summary>
        /// Gets code for the lastest error encountered by this instance
        /// </summary>
        public KaceErrorCodes Error { get; private set; }
        #endregion //PROPERTIES

        #region METHODS

        /// <summary>
        /// KaceRestApi constructor
        /// </summary>
        /// <param name="serverName">Name of the server to connect to</param>
        /// <param name="userName">User name to use for authentication</param>
        /// <param name="password">Password to use for authentication</param>
        /// <param name="useProxy">Indicates if a proxy is to be used when communicating with the KACE server</param>
        public KaceRestApi(string serverName, string userName, SecureString password, bool useProxy = false)
        {
            Server = serverName;
            UserName = userName;
            SecurePassword = password;
            UseProxy = useProxy;
            Error = KaceErrorCodes.None;
            _baseAddress = string.Format(URI_PREFIX_FORMAT, serverName);
            _baseUri = new Uri(_baseAddress);
        }

        /// <summary>
        /// Instantiates a new instance of HttpClientHandler
        /// </summary>
        /// <returns>Instance of HttpClientHandler to be used for web communication</returns>
        private HttpClientHandler GetClientHandler()
        {
            // A new handler is built per request, so no cookie state survives between calls and
            // the session lives only in _authenticationCookies. With redirects disabled, a 3xx
            // comes back as-is and fails the OK status checks.
            return new HttpClientHandler()
            {
                UseCookies = true,
                ClientCertificateOptions = ClientCertificateOption.Automatic,
                AllowAutoRedirect = false,
                UseProxy = UseProxy
            };
        }

        /// <summary>
        /// Executes a POST request with the supplied content
        /// </summary>
        /// <param name="kaceApi">The string containing the REST API to invoke</param>
        /// <param name="content">The string containing the content to pass to the REST API</param>
        /// <returns>The HttpResponseMessage instance to use to retrieve the response from make the POST request</returns>
        private HttpResponseMessage MakePostRequest(string kaceApi, string content)
        {
            HttpResponseMessage response = null;
            try
            {
                using (HttpClientHandler handler = GetClientHandler())
                {
                    using (var client = new HttpClient(handler))
                    {
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(HEADER_VALUE_APPLICATION_JSON));
                            
                        using (var httpContent = new StringContent(content))
                        {
                            // StringContent defaults to text/plain with a UTF-8 charset. Clearing
                            // the headers first leaves only application/json and the version
                            // header.
                            httpContent.Headers.Clear();
                            httpContent.Headers.ContentType = new MediaTypeHeaderValue(HEADER_VALUE_APPLICATION_JSON);                            
                            httpContent.Headers.Add(HEADER_VERSION, HEADER_VALUE_VERSION);
                            Uri uri = new Uri(_baseUri, kaceApi);
                            Log.Write(LogLevelEnum.Warning, "KAL-MPR01", "API request URI: {0}", uri.AbsoluteUri);
                            Task<HttpResponseMessage> postTask = client.PostAsync(uri, httpContent);
                            // Wait rethrows a faulted or cancelled task as an AggregateException,
                            // which the catch turns into a null response with Error set to
                            // Unknown.
                            postTask.Wait();
                            if (postTask.IsCompleted)
                            {
                                response = postTask.Result;
                            }
                            Log.Write(LogLevelEnum.Warning, "KAL-MPR02", "API request status: {0}", postTask.Status);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, exception, "KAL-MPR03");
                response = null;
                Error = KaceErrorCodes.Unknown;
            }
            // Null here means an exception was caught. Authenticate then overwrites Error with
            // ServerNotResponding.
            return response;
        }

        /// <summary>
        /// Executes a GET request on the supplied REST API
        /// </summary>
        /// <param name="kaceApi">The string containing the REST API to invoke</param>
        /// <returns>The HttpResponseMessage instance to use to retrieve the response from make the GET request</returns>
        private HttpResponseMessage MakeGetRequest(string kaceApi)
        {
            HttpResponseMessage response = null;
            // Authenticate clears the token and cookies before each attempt, so after a failed
            // login every GET is refused here.
            if (string.IsNullOrWhiteSpace(_authenticationToken))
            {
                Error = KaceErrorCodes.AuthenticationTokenInvalid;
                return response;
            }

            // This runs outside the try below, so a CookieException from the Cookie constructor
            // escapes to the caller instead of returning null.
            CookieContainer cookies = GetAuthenticationCookieContainer();
            if ((cookies == null) || (cookies.Count <= 0))
            {
                Error = KaceErrorCodes.CookiesUnavailable;
                return response;
            }

            try
            {
                using (HttpClientHandler handler = GetClientHandler())
                {
                    using (var client = new HttpClient(handler))
                    {
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(HEADER_VALUE_APPLICATION_JSON));
                        client.DefaultRequestHeaders.Add(HEADER_VERSION, HEADER_VALUE_VERSION);
                        // The CSRF token taken from the login response headers is echoed on every
                        // GET of the session.
                        client.DefaultRequestHeaders.Add(HEADER_CSRF_TOKEN, _authenticationToken);
                        // The container must be assigned before the first request, because a
                        // handler rejects property changes once it has sent one.
                        handler.CookieContainer = cookies;
                        Uri uri = new Uri(_baseUri, kaceApi);
                        Log.Write(LogLevelEnum.Warning, "KAL-MGR01", "API request URI: {0}", uri.AbsoluteUri);
                        Task<HttpResponseMessage> getTask = client.GetAsync(uri);
                        getTask.Wait();
                        if (getTask.IsCompleted)
                        {
                            response = getTask.Result;
                        }
                        Log.Write(LogLevelEnum.Warning, "KAL-MGR02", "API request status: {0}", getTask.Status);
                    }
                }
            }
            catch (Exception exception)
            {
                response = null;
                Log.Write(LogLevelEnum.Error, exception, "KAL-MGR03");
                Error = KaceErrorCodes.Unknown;
            }
            return response;
        }

        /// <summary>
        /// Converts the cookies received from the KACE server to a CookieContainer
        /// </summary>
        /// <returns>The instance of CookieContainer to use to communicate with the KACE server</returns>
        private CookieContainer GetAuthenticationCookieContainer()
        {
            CookieContainer cookieContainer = null;
            if ((_authenticationCookies == null) || (_authenticationCookies.Count <= 0))
            {
                Error = KaceErrorCodes.CookiesUnavailable;
                return cookieContainer;
            }
            foreach (var cookieString in _authenticationCookies)
            {
                //split the individual cookies into name and value pairs
                string[] nameValue = cookieString.Split(new string[] { "=" }, 2, StringSplitOptions.RemoveEmptyEntries);
                if ((nameValue.Length == 2) && !string.IsNullOrWhiteSpace(nameValue[0]) && !string.IsNullOrWhiteSpace(nameValue[1]))
                {
                    //clean up the strings to pass to Cookie ctor
                    string name = nameValue[0];
                    string value = nameValue[1];
                    // Set-Cookie values carry attributes after the first ';'. For example,
                    // "SID=abc; path=/; HttpOnly" splits at the first '=' into "SID" and "abc;
                    // path=/; HttpOnly", then is cut to "abc". The Cookie constructor rejects a
                    // value containing ';', and path and expiry are dropped.
                    int separatorIndex = value.IndexOf(";");
                    if (separatorIndex >= 0)
                    {
                        value = value.Substring(0, separatorIndex);
                    }
                    Cookie instance = new Cookie(name, value);
                    // The container is created only once a cookie parses, so it stays null when
                    // none do and MakeGetRequest reports CookiesUnavailable.
                    if (cookieContainer == null)
                    {
                        cookieContainer = new CookieContainer();
                    }
                    // Every cookie is scoped to the base address, so it is sent on any path of
                    // that server.
                    cookieContainer.Add(_baseUri, instance);
                }
            }
            return cookieContainer;
        }

        /// <summary>
        /// Escapes a value for inclusion inside a JSON string literal
        /// </summary>
        /// <param name="value">The value to escape</param>
        /// <returns>The escaped value without surrounding quotes</returns>
        private static string EscapeJsonString(string value)
        {
            string serialized = new JavaScriptSerializer().Serialize(value ?? string.Empty);
            // Serialize always returns a quoted JSON literal, so only the outer quotes are cut.
            // For example, a"b serializes to "a\"b" and returns a\"b. Null is mapped to empty
            // first, so the result is never the text null.
            return serialized.Substring(1, serialized.Length - 2);
        }

        /// <summary>
        /// Attempts to authenticate to the KACE server
        /// </summary>
        /// <param name="organizationName">Optional organization name to authenticate to. If no organization is
        /// specified, admin mode authentication is used</param>
        /// <returns>True if authentication succeeded, false otherwise.</returns>
        private bool Authenticate(string organizationName = "")
        {
            // Cleared up front so a failed attempt never leaves the previous session's token,
            // cookies or account data in place.
            _authenticationToken = null;
            _authenticationCookies = null;
            _accountInformation = null;

            SecureString payload = "".ToSecureString();
            if (string.IsNullOrWhiteSpace(organizationName))
            {
                // Escaping stops a quote or backslash in the password or user name from ending the
                // JSON string early. The doubled braces in the format are literal braces.
                payload = string.Format(AUTHENTICATION_CREDENTIALS_FORMAT, EscapeJsonString(SecurePassword.ToUnsecureString()), EscapeJsonString(UserName)).ToSecureString();
            }
            else
            {
                payload = string.Format(ORGANIZATION_CREDENTIALS_FORMAT, EscapeJsonString(SecurePassword.ToUnsecureString()), EscapeJsonString(UserName), EscapeJsonString(organizationName)).ToSecureString();
            }

            // The response is disposed at the end of this block, so its content must be read
            // inside it.
            using (HttpResponseMessage responseMessage = MakePostRequest(KACE_API_URI_AUTHENTICATE, payload.ToUnsecureString()))
            {
                if (responseMessage == null)
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT01", "The request to authenticate to the KACE server returned null");
                    Error = KaceErrorCodes.ServerNotResponding;
                    return false;
                }
                else if (responseMessage.Content == null)
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT02", "The request to authenticate to the KACE server returned no content");
                    Error = KaceErrorCodes.AuthenticationFailed;
                    return false;
                }
                else if (responseMessage.StatusCode != HttpStatusCode.OK)
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT03", "The request to authenticate to the KACE server returned a status code of {0}({1})", responseMessage.StatusCode.ToString(), (int)responseMessage.StatusCode);
                    Error = KaceErrorCodes.AuthenticationFailed;
                    return false;
                }

                IEnumerable<string> values;

                // Only the first token value is kept when the header repeats.
                if (!responseMessage.Headers.TryGetValues(HEADER_CSRF_TOKEN, out values) || (values == null) || (values.Count() <= 0))
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT04", "Unable to retrieve authentication token from response headers");
                    Error = KaceErrorCodes.AuthenticationFailed;
                    return false;
                }
                _authenticationToken = values.First();

                // Each Set-Cookie header becomes one list entry, and each is parsed separately
                // later.
                if (!responseMessage.Headers.TryGetValues(HEADER_SET_COOKIE, out values) || (values == null) || (values.Count() <= 0))
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT05", "Unable to retrieve cookies from response headers");
                    Error = KaceErrorCodes.CookiesUnavailable;
                    return false;
                }
                _authenticationCookies = values.ToList();

                string accountInformation = responseMessage.Content.ReadAsStringAsync().Result;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                _accountInformation = (KaceAccountInfo)serializer.Deserialize(accountInformation, typeof(KaceAccountInfo));
                // The account must list at least one organization. When this check fails, the
                // token and cookies stay set even though false is returned.
                if ((_accountInformation == null) || (_accountInformation.organizations == null) || (_accountInformation.organizations.Count() <= 0))
                {
                    Log.Write(LogLevelEnum.Error, "KAL-AUT06", "Unable to retrieve account information");
                    Error = KaceErrorCodes.AccountInformationUnavailable;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Retrieves inventory information for the defined organization
        /// </summary>
        /// <returns>The instance of KaceInventory with details about the machines in this organization's inventory system</returns>
        private KaceInventory GetOrganizationInventory(string organizationName)
        {
            KaceInventory inventory = null;
            try
            {
                // Each organization needs its own login carrying currentOrgId. That login discards
                // the token, cookies and account information from the previous one.
                if (!Authenticate(organizationName))
                {
                    return inventory;
                }
                using (HttpResponseMessage responseMessage = MakeGetRequest(KACE_API_AMT_MACHINE_INVENTORY))
                {
                    if (responseMessage == null)
                    {
                        Log.Write(LogLevelEnum.Error, "KAL-GOI01", "The request to retrieve inventory information returned null");
                        Error = KaceErrorCodes.InventoryInformationUnavailable;
                        return inventory;
                    }
                    if (responseMessage.Content == null)
                    {
                        Log.Write(LogLevelEnum.Error, "KAL-GOI02", "The request to retrieve inventory information returned null");
                        Error = KaceErrorCodes.InventoryInformationUnavailable;
                        return inventory;
                    }
                    else if (responseMessage.StatusCode != HttpStatusCode.OK)
                    {
                        Log.Write(LogLevelEnum.Error, "KAL-GOI03", "The request to retrieve inventory information returned a status code of {0}({1})", responseMessage.StatusCode.ToString(), (int)responseMessage.StatusCode);
                        Error = KaceErrorCodes.ServerError;
                        return inventory;
                    }

                    string baseInventoryInformation = responseMessage.Content.ReadAsStringAsync().Result;
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    inventory = (KaceInventory)serializer.Deserialize(baseInventoryInformation, typeof(KaceInventory));
                    // This checks the server-reported Count, not Machines.Length. An empty result
                    // is still returned non-null with Error set, and GetInventory skips it.
                    if ((inventory == null) || (inventory.Count <= 0))
                    {
                        Log.Write(LogLevelEnum.Error, "KAL-GOI04", "Unable to deserialize account information");
                        Error = KaceErrorCodes.InventoryInformationUnavailable;
                    }
                }
            }
            catch(Exception exception)
            {
                Log.Write(LogLevelEnum.Error, exception, "KAL-GOI05");
                Error = KaceErrorCodes.Unknown;
                // Rethrown after logging, so GetInventory logs the same exception again.
                throw;
            }
            return inventory;
        }

        /// <summary>
        /// Gets all machines retrieved from the system organization and any other organizations the user has access to
        /// </summary>
        /// <returns>Instance of KaceInventory containing merged information retrieved from all organizations the user has access to</returns>
        public KaceInventory GetInventory()
        {
            KaceInventory inventory = null;
            // Error is reset only here, not per organization. After the loop it holds the last
            // failure code, even when other organizations returned machines.
            Error = KaceErrorCodes.None;
            try
            {
                // The login without an organization supplies the list of organizations to visit.
                if (!Authenticate())
                {
                    return inventory;
                }
                // The organizations array is read when the query is built, not when it is
                // enumerated. The re-authentication inside GetOrganizationInventory replaces
                // _accountInformation, but the loop keeps iterating the array from this first
                // login.
                var organizations = from org in _accountInformation.organizations where (org.id != KACE_SYSTEM_ORGANIZATION_ID) select org.name;
                foreach (var orgName in organizations)
                {
                    Log.Write(LogLevelEnum.Warning, "KAL-GIN01", "Getting inventory for {0} organization", orgName);
                    KaceInventory organizationInventory = GetOrganizationInventory(orgName);
                    // A null or empty result from one organization does not stop the loop; an
                    // exception does, because it is rethrown.
                    if ((organizationInventory != null) && (organizationInventory.Count > 0))
                    {
                        if (inventory == null)
                        {
                            // The first non-empty inventory object is reused, so Warnings come
                            // only from that organization.
                            inventory = organizationInventory;
                        }
                        else
                        {
                            inventory.Machines = inventory.Machines.Concat(organizationInventory.Machines).ToArray<Machine>();
                            // Count is recomputed from the merged array rather than by summing
                            // server counts. For example, 3 machines plus 2 machines gives 5.
                            inventory.Count = inventory.Machines.Length;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, exception, "KAL-GIN02");
                Error = KaceErrorCodes.Unknown;
                throw;
            }
            return inventory;
        }
        #endregion //METHODS
    }
}
