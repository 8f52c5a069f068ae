/*
 * Looks up asset warranty entitlements over HTTP. Tags are filtered, split into batches of up to
 * 100 and processed in parallel; each batch becomes one comma-joined GET whose JSON reply is
 * deserialized into AssetWarrantyResponse objects. Every call goes through
 * MakeServiceCallWithKeyCycling, which tries the configured API keys in order and moves to the
 * next key on a 401. An OAuth bearer token, obtained by POSTing a key's id and secret to the token
 * endpoint, is cached in a static field shared by all instances and threads. The constructor fills
 * that cache, and a GET still rejected with 401 after retries clears and refetches it.
 */
using Torritix.Asimov.Warranty.Client.DataTransfer.ClientResponses;
using Torritix.Asimov.Warranty.DataTransfer;
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using static Torritix.Asimov.Warranty.Client.WarrantyClientSettings;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Torritix.Asimov.Warranty.Client
{
    public class WarrantyClient : IWarrantyClient
    {
        /// <summary>
        /// Scheme and host of the gateway; the caller sets it from its settings before creating a client.
        /// </summary>
        public static string BaseAddress { get; set; } = "https://apigateway.example";
        private static string BaseWarrantyUrlTokenEndPoint => BaseAddress + "/auth/oauth/v2/token";
        private static string BaseWarrantyUrlRelease => BaseAddress + "/PROD/sbil/eapi/v5/";

        /// <summary>
        /// GetRequestUri and GetAccessTockenRequestUri use these names when they build URLs by
        /// plain string concatenation.
        /// </summary>
        private static readonly string SERVICETAGS_PARAMETER_NAME = "servicetags";
        private static readonly string GRANT_TYPE_PARAMETER_NAME = "grant_type";
        private static readonly string CLIENT_ID_PARAMETER_NAME = "client_id";
        private static readonly string CLIENT_SECRET_PARAMETER_NAME = "client_secret";
        private static readonly string RESOURCE_PARAMETER_NAME = "resource";



        /// <summary>
        /// The caller's settings object. MakeTokenPostRequest and MakeDataGetRequest overwrite its
        /// Method before each request, and parallel batches share it.
        /// </summary>
        private readonly WarrantyClientSettings _settings;
        /// <summary>
        /// Values are captured from BaseAddress when the instance is built. GetRequestUri reads
        /// BaseWarrantyUrlRelease directly instead, so only BaseServerAddress keeps the address
        /// that was current at construction.
        /// </summary>
        private Dictionary<ServerTypeEnum, string> _warrantyServerUrlMap = new Dictionary<ServerTypeEnum, string>
        {
            { ServerTypeEnum.ReleaseToken, BaseWarrantyUrlTokenEndPoint },
            { ServerTypeEnum.Release, BaseWarrantyUrlRelease }
        };
        /// <summary>
        /// The access-token operation maps to an empty relative path. PerformPostRequest therefore
        /// posts to the HttpClient's BaseAddress, which already holds the full token URL.
        /// </summary>
        private Dictionary<WarrantyOperationEnum, string> _warrantyOperationMap = new Dictionary<WarrantyOperationEnum, string>
        {
            { WarrantyOperationEnum.GetAssessToken, ""},
            { WarrantyOperationEnum.GetAssetEntitlements, "asset-entitlements"}
        };

        /// <summary>
        /// Accept header values looked up by ResponseType; the factory always chooses JSON.
        /// </summary>
        private Dictionary<ResponseTypeEnum, string> _responseTypeMap = new Dictionary<ResponseTypeEnum, string>
        {
            { ResponseTypeEnum.JSON, "application/json" },
            { ResponseTypeEnum.XML, "application/xml" }
        };

        // Asset Warranty constants
        private const int BatchSize = 100;
        // Acess Token constants
        private static string _accessToken = null;

        /// <summary>
        /// Creating a client performs network I/O. Passing null asks each key in turn for a token
        /// until one is not rejected, and the token is stored in the static cache. An HttpException
        /// from the token request is caught by the key cycling, so construction still completes and
        /// the cache keeps its previous value.
        /// </summary>
        public WarrantyClient(WarrantyClientSettings settings) {
            this._settings = settings;
            this.FetchAssetWarrantyFromService(null);
        }

        /// <summary>
        /// Returns Production WarrantyClient that is pre-configured to use appropriate endpoint address and method.
        /// </summary>
        /// <param name="apiKeys"></param>
        /// <param name="requestRetryDelay"></param>
        /// <param name="proxy"></param>
        /// <param name="proxyCredentials"></param>
        /// <returns></returns>
        public static WarrantyClient CreateProductionWarrantyClient(IEnumerable<string> apiKeys, int requestRetryDelay, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // The production client uses ServerType ReleaseToken, so BaseServerAddress reports the
            // token endpoint. Requests themselves are built from the fixed URL properties, not
            // from this setting.
            return CreateWarrantyClient(apiKeys, requestRetryDelay, proxy, proxyCredentials, ServerTypeEnum.ReleaseToken);
        }

        private static WarrantyClient CreateWarrantyClient(IEnumerable<string> apiKeys, int requestRetryDelay, WebProxy proxy, ICredentials proxyCredentials, ServerTypeEnum serverTypeEnum)
        {
            // ApiKeys is copied to a list so the key cycling can index it; each entry is split
            // into id and secret by GetAccessTockenRequestUri. RequestRetryDelay is the pause in
            // milliseconds between GET retries.
            var settings = new WarrantyClientSettings
            {
                ServerType = serverTypeEnum,
                Method = HttpMethodEnum.POST,
                ResponseType = ResponseTypeEnum.JSON,
                Proxy = proxy,
                ProxyUserCredentials = proxyCredentials,
                ApiKeys = apiKeys.ToList(),
                RequestRetryDelay = requestRetryDelay
            };

            return new WarrantyClient(settings);
        }

        /// <summary>
        /// Returns base server address for current client setting. 
        /// </summary>
        public string BaseServerAddress
        {
            get { return _warrantyServerUrlMap[_settings.ServerType]; }
        }

        /// <summary>
        /// Returns Warranty Service Url by combining the current base server address with operation end point.
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="queryData"></param>
        /// <returns></returns>
        private string GetRequestUri(WarrantyOperationEnum operation, string queryData)
        {
            // Blank query data yields null. MakeDataGetRequest rejects blank data before calling
            // this, so the GET path never reaches this return.
            if (string.IsNullOrWhiteSpace(queryData)) return null;
            // Example: GetAssetEntitlements with "A1,B2" gives BaseAddress +
            // "/PROD/sbil/eapi/v5/asset-entitlements/?servicetags=A1,B2". Tag values are appended
            // as given.
            return BaseWarrantyUrlRelease + GetOperationAsString(operation) + "/?" + SERVICETAGS_PARAMETER_NAME + "=" + queryData;
        }

        private string GetAccessTockenRequestUri(string apiKey)
        {
            // The key is split on ';'. "id1;sec1" gives client_id id1 and client_secret sec1. A
            // key with no ';' uses the whole string for both values, and with more than two parts
            // the middle parts are ignored.
            var clientid = apiKey.Split(';').First();
             var clientSecret = apiKey.Split(';').Last();

            var resourceUrl = BaseWarrantyUrlTokenEndPoint;

            // Id and secret are carried in the query string, and the resource value is the token
            // endpoint URL itself.
            var AccessTokenUrl = BaseWarrantyUrlTokenEndPoint + "?" + GRANT_TYPE_PARAMETER_NAME + "=client_credentials" + "&" + CLIENT_ID_PARAMETER_NAME + "=" + clientid + "&" + CLIENT_SECRET_PARAMETER_NAME + "=" + clientSecret + "&" + RESOURCE_PARAMETER_NAME + "=" + resourceUrl;

            return AccessTokenUrl;
        }

        private string GetOperationAsString(WarrantyOperationEnum operation)
        {
            return _warrantyOperationMap[operation];
        }

        private HttpClientHandler GetClientHandler()
        {
            // A new handler is built for each request. Cookies are off, and the proxy is enabled
            // only when one is configured. Default credentials are sent unless
            // ProxyUserCredentials is set, in which case those become the handler's credentials.
            return new HttpClientHandler
            {
                UseCookies = false,
                UseProxy = (_settings.Proxy != null),
                Proxy = _settings.Proxy,
                UseDefaultCredentials = (_settings.ProxyUserCredentials == null),
                Credentials = _settings.ProxyUserCredentials
            };
        }

        private string MakeTokenPostRequest(string apiKey)
        {
            string result;
            // The HttpClient and its handler are disposed after this single token request.
            using (var client = new HttpClient(GetClientHandler()))
            {
                // Method is set immediately before it is tested, so the POST branch is the one
                // taken.
                _settings.Method = HttpMethodEnum.POST;

                // The whole token URL, query included, becomes the base address. Posting to the
                // empty relative path sends the request to exactly that URL.
                client.BaseAddress = new Uri(GetAccessTockenRequestUri(apiKey));
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ResponseType));

                var httpResponse = _settings.Method == HttpMethodEnum.POST ?
                                                        PerformPostRequest(WarrantyOperationEnum.GetAssessToken, client) : null;

                if (httpResponse == null)
                {
                    throw new ArgumentNullException("httpResponse");
                }
                // A non-success status becomes an HttpException carrying the status code.
                // MakeServiceCallWithKeyCycling reads that code to decide whether to try the next
                // key.
                if (!httpResponse.IsSuccessStatusCode)
                {
                    throw new HttpException((int)httpResponse.StatusCode, httpResponse.ReasonPhrase);
                }

                result = httpResponse.Content.ReadAsStringAsync().Result;
            }
            return result;

        }

        private string MakeDataGetRequest(string apiKey, WarrantyOperationEnum operation, string queryData)
        {
            string result;
            const string queryDataName = "queryData";
            // Blank tag data is rejected before any request is made.
            if (string.IsNullOrWhiteSpace(queryData))
            {
                throw new ArgumentException("Valid query data must be specified", queryDataName);
            }

            using (var client = new HttpClient(GetClientHandler()))
            {
                _settings.Method = HttpMethodEnum.GET;

                // The apiKey argument here is the cached access token, sent as the bearer value.
                client.BaseAddress = new Uri(BaseWarrantyUrlRelease);
                var httpResponse = _settings.Method == HttpMethodEnum.GET ? PerformGetRequest(apiKey, operation, queryData, client) : null;

                if (httpResponse == null)
                {
                    throw new ArgumentNullException("httpResponse");
                }

                //If the acess token has expired the server returns a 401 Error
                if (!httpResponse.IsSuccessStatusCode)
                {
                    //Do it three times in case one fails
                    Thread.Sleep(_settings.RequestRetryDelay);
                    // Up to three GETs are made, each retry preceded by a sleep of
                    // RequestRetryDelay milliseconds. A delay of 500, for example, adds one second
                    // in total before the third attempt.
                    httpResponse = PerformGetRequest(apiKey, operation, queryData, client);
                    if (!httpResponse.IsSuccessStatusCode)
                    {
                        Thread.Sleep(_settings.RequestRetryDelay);
                        httpResponse = PerformGetRequest(apiKey, operation, queryData, client);

                        //Expired access token; request and cache a new one and call entitlements again
                        if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // The refetch goes through MakeServiceCallWithKeyCycling, so the first
                            // key whose token request is not rejected supplies the new value.
                            // Because _accessToken is static, every instance and batch sees it.
                            _accessToken = null;
                            FetchAssetWarrantyFromService(null);
                        }

                        // This attempt reads the static field rather than the apiKey argument, so
                        // it uses whatever token is cached at that moment.
                        httpResponse = PerformGetRequest(_accessToken, operation, queryData, client);
                        if (!httpResponse.IsSuccessStatusCode)
                        {
                            // Only the time of day is recorded, in 12-hour hh:mm:ss form. The log
                            // entry also carries the failed tag list; the console line does not.
                            var dateTimeNow = DateTime.Now.ToString("hh\\:mm\\:ss");
                            Log.Write(LogLevelEnum.Error, "WC-MDGR01", "HttpResponse error message: {0}, some service tags not processed. Please check logs. Time: {1}. {2} ",
                                        httpResponse.StatusCode, dateTimeNow, queryData);
                            Console.WriteLine("HttpResponse error message: {0}, some service tags not processed. Please check logs. Time: {1} ",
                                httpResponse.StatusCode, dateTimeNow);
                            // The exception reaches the key cycling. On a 401 it moves to the next
                            // key; any other code ends the batch with an empty list.
                            throw new HttpException((int)httpResponse.StatusCode, httpResponse.ReasonPhrase);
                        }
                    }
                }

                result = httpResponse.Content.ReadAsStringAsync().Result;
            }
            return result;
        }

        private HttpResponseMessage PerformGetRequest(string apiKey, WarrantyOperationEnum operation, string queryData, HttpClient client)
        {
            var uri = GetRequestUri(operation, queryData);
            // The bearer header goes into the client's default headers, so each call replaces the
            // token used by later calls on the same client.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);

            // The URI is absolute, built from the release URL, so the client's BaseAddress does
            // not change the target. .Result blocks until the reply arrives.
            return client.GetAsync(uri).Result;
        }

        private HttpResponseMessage PerformPostRequest(WarrantyOperationEnum operation, HttpClient client)
        {
            // The form body holds a single empty name/value pair; the credentials are carried in
            // the URL instead.
            var postData = new Dictionary<string, string>
            {
                { "", "" }
            };

            return client.PostAsync(FindOperationEndpoint(operation), new FormUrlEncodedContent(postData)).Result;
        }

        /// <summary>
        /// This is the same lookup as GetOperationAsString. For GetAssessToken it yields the empty
        /// relative path.
        /// </summary>
        private string FindOperationEndpoint(WarrantyOperationEnum operation)
        {
            return _warrantyOperationMap[operation];
        }

        public string ResponseType
        {
            get { return _responseTypeMap[_settings.ResponseType]; }
        }

        /// <summary>
        /// Returns list of asset warranties for the provided service tags.
        /// </summary>
        /// <param name="serviceTags">Service tags.</param>
        /// <returns></returns>
        public IEnumerable<List<AssetWarrantyResponse>> GetAssetWarranty(IEnumerable<string> serviceTags)
        {
            // Null and empty tags are dropped first, and a null tag sequence throws. Batches run
            // through PLINQ without AsOrdered, so requests overlap and lists may come back in any
            // order. Batches whose deserialization returned null are dropped, and ToList forces
            // all the work before returning.
            return BatchServiceTags(serviceTags.Where(s => !string.IsNullOrEmpty(s)))
                .AsParallel()
                .Select(x => FetchAssetWarrantyFromService(x))
                .Where(x => x.Response != null)
                .Select(x => x.Response)
                .ToList();
        }

        private ClientResult<List<AssetWarrantyResponse>> FetchAssetWarrantyFromService(List<string> arg)
        {
            // Passing a tag list fetches warranties. Passing null fetches and caches a token
            // instead and gives a null Response.
            return MakeServiceCallWithKeyCycling(FetchAssetWarrantyFromServiceWithKey, arg);
        }

        private ClientResult<T> MakeServiceCallWithKeyCycling<T>(Func<string, List<string>, T> serviceCall, List<string> arg) where T : new()
        {
            // Keys are tried in list order. An empty key list skips the loop and returns OK with a
            // fresh T, which here is an empty list.
            var apiKeys = _settings.ApiKeys;
            var statusCode = HttpStatusCode.OK;
            var result = new T();

            for (int i = 0; i < apiKeys.Count; i++)
            {
                var apiKey = apiKeys[i];

                try
                {
                    // The loop stops at the first key whose call returns. A non-401 HttpException
                    // also stops it, with an empty result and that status; other exception types
                    // propagate to the caller.
                    result = serviceCall.Invoke(apiKey, arg);
                    statusCode = HttpStatusCode.OK;
                }
                catch (HttpException e)
                {
                    // A 401 moves on to the next key; if all keys are rejected, the empty result
                    // is returned with the rejection status.
                    if (IsExceptionBecauseKeyRejected(e))
                    {
                        statusCode = (HttpStatusCode)e.GetHttpCode();
                        continue;
                    }

                    statusCode = (HttpStatusCode)e.GetHttpCode();
                    result = new T();
                }
                break;
            }

            return new ClientResult<T>(statusCode, result);
        }

        private bool IsExceptionBecauseKeyRejected(HttpException httpException)
        {
            // Only status 401 counts as a rejected key; 403 or any other code ends the cycling.
            return httpException.GetHttpCode() == 401;
        }

        private List<AssetWarrantyResponse> FetchAssetWarrantyFromServiceWithKey(string apiKey, IEnumerable<string> arg)
        {
            // A null argument is the token-only mode used by the constructor and by the 401
            // refresh.
            if (arg == null)
            {
                SetTokenWarrantyTextResponse(apiKey);
                return null;
            }
            var textResponse = GetAssetWarrantyTextResponse(apiKey, arg);
            // Gives null when the reply cannot be converted; GetAssetWarranty filters those
            // batches out.
            return DeserializeJsonTypeList<AssetWarrantyResponse>(textResponse);
        }

        /// <summary>
        /// Divides service tags into batches that are used to limit number of service request calls. 
        /// </summary>
        /// <param name="serviceTags"></param>
        /// <returns></returns>
        private List<List<string>> BatchServiceTags(IEnumerable<string> serviceTags)
        {
            // Tags are appended to the batch at batchIndex, which advances after every 100 tags.
            // For example, 250 tags give batches of 100, 100 and 50, exactly 100 give one batch,
            // and no tags give an empty list.
            var batchIndex = 0;
            var counter = 0;
            var batches = new List<List<string>>();

            foreach (var tag in serviceTags.ToList())
            {
                // ElementAtOrDefault returns null one past the end, which starts a new batch.
                // batchIndex then equals the count, so the Insert appends.
                var batch = batches.ElementAtOrDefault(batchIndex);
                if (batch == null)
                {
                    batch = new List<string>();

                    batches.Insert(batchIndex, batch);
                }

                counter++;
                batch.Add(tag);
                if (counter == BatchSize)
                {
                    batchIndex++;
                    counter = 0;
                }
            }
            return batches;
        }

        // Get the Access Token
        private void SetTokenWarrantyTextResponse(string apiKey)
        {
            // Only access_token is kept and expires_in is not read. The cache is refreshed on
            // construction, when it is empty, or after a GET ends with 401.
            string result = MakeTokenPostRequest(apiKey);
            _accessToken = this.DeserializeJsonType<AccessTokenClientResponse>(result).access_token;
        }

        /// <summary>
        /// Calls warranty api with given service tag data. 
        /// </summary>
        /// <param name="apiKey">Api key to authorize call with.</param>
        /// <param name="serviceTags">Service tags for which warranty should be checked.</param>
        /// <returns></returns>
        private string GetAssetWarrantyTextResponse(string apiKey, IEnumerable<string> serviceTags)
        {
            string result;
            const string serviceTagsName = "serviceTags";
            var operation = WarrantyOperationEnum.GetAssessToken;

            // Null or empty tag lists are rejected before any token or data request.
            if (serviceTags == null)
            {
                throw new ArgumentNullException(serviceTagsName);
            }
            if (!serviceTags.Any())
            {
                throw new ArgumentException("At least one service tag must be specified", serviceTagsName);
            }

            // Tags become a single servicetags value, so A1 and B2 give "A1,B2".
            var joinedTags = string.Join(",", serviceTags);

            //if token isn't cached get a new one
            if (string.IsNullOrEmpty(_accessToken))
            {
                // The current key is used to request a token only when the shared cache is empty.
                // Batches that reach this point together may each fetch one, and the last
                // assignment stays.
                result = MakeTokenPostRequest(apiKey);
                // Cache the new token
                 _accessToken = this.DeserializeJsonType<AccessTokenClientResponse>(result).access_token;
            }

            operation = WarrantyOperationEnum.GetAssetEntitlements;
            // The data request authorises with the cached token, not with the API key.
            result = MakeDataGetRequest(_accessToken, operation, joinedTags);

            return result;
        }

        private List<T> DeserializeJsonTypeList<T>(string result) where T : new()
        {
            List<T> listOfSeriazationObject = null;
            try
            {
                // JavaScriptSerializer maps JSON objects to T by property name and expects a
                // top-level array here.
                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                listOfSeriazationObject = serializer.Deserialize<List<T>>(result);
                return listOfSeriazationObject;

            }
            catch (FormatException e)
            {
                // A FormatException during conversion is written to the console and the log,
                // together with the raw batch reply, and null is returned. Other exceptions
                // propagate.
                Console.WriteLine("Format exception error with warranty data. Please look at the logs for invalid data Message: '{0} and remove the service tag with the bad data from your input file.", e.Message);
                Console.WriteLine("");
                Log.Write(LogLevelEnum.Error, "WC-DJTL01", "Format exception error with warranty data. Please remove the invalid service tag from your input file and try again by searching in the logs for Message: {0}", e.Message);

                Log.Write(LogLevelEnum.Error, "WC-DJTL01", "HttpResponse batch result that was not processed: {0}.", result);

                Log.Write(LogLevelEnum.Error, e, "WC-DJTL01");
            }

            return listOfSeriazationObject;
        }

        private T DeserializeJsonType<T>(string result) where T : new()
        {
            // Used for the token reply. A conversion failure here is not caught and reaches the
            // caller.
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            return serializer.Deserialize<T>(result);
        }
    }
}
