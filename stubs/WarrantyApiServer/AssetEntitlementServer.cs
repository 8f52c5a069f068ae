// Stands in for the vendor's warranty web API that 046 WarrantyClient calls: the OAuth
// client-credentials token endpoint and the asset-entitlements endpoint, served on 127.0.0.1
// from a JSON file of assets.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace WarrantyApiServer
{
    /// <summary>
    /// POST .../auth/oauth/v2/token?grant_type=client_credentials&amp;client_id=..&amp;client_secret=..
    /// issues a bearer token that lives TokenLifetime. GET .../asset-entitlements/?servicetags=A,B
    /// with a live token answers one asset object per tag, read from the assets file (the same
    /// JSON shape the API returns); a tag the file does not hold comes back marked invalid.
    /// </summary>
    public class AssetEntitlementServer : IDisposable
    {
        private const string TokenPath = "/auth/oauth/v2/token";
        private const string EntitlementsPath = "/asset-entitlements";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, DateTime> _tokens = new ConcurrentDictionary<string, DateTime>();
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly string _assetsFile;
        private readonly TimeSpan _tokenLifetime;
        private Thread _thread;

        public AssetEntitlementServer(int port, string assetsFile, TimeSpan tokenLifetime)
        {
            _assetsFile = assetsFile;
            _tokenLifetime = tokenLifetime;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public TextWriter RequestLog { get; set; } = TextWriter.Null;

        /// <summary>Number of tokens issued so far.</summary>
        public int TokensIssued { get; private set; }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            object body = null;
            try
            {
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (request.HttpMethod == "POST" && path.EndsWith(TokenPath))
                {
                    status = IssueToken(request, out body);
                }
                else if (request.HttpMethod == "GET" && path.EndsWith(EntitlementsPath))
                {
                    status = AnswerEntitlements(request, out body);
                }
                else
                {
                    status = 404;
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = new Dictionary<string, object> { { "error", ex.Message } };
            }

            lock (RequestLog)
            {
                RequestLog.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
                RequestLog.Flush();
            }

            var response = context.Response;
            response.StatusCode = status;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(_serializer.Serialize(body));
                response.ContentType = "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        private int IssueToken(HttpListenerRequest request, out object body)
        {
            body = null;
            if (request.QueryString["grant_type"] != "client_credentials")
            {
                return 400;
            }

            // Any non-empty client id and secret get a token here; the stub keeps no list of known
            // clients. A real client-credentials token endpoint checks the pair against registered
            // credentials and refuses unknown ones.
            if (string.IsNullOrEmpty(request.QueryString["client_id"]) || string.IsNullOrEmpty(request.QueryString["client_secret"]))
            {
                return 401;
            }

            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = DateTime.UtcNow + _tokenLifetime;
            TokensIssued++;
            body = new Dictionary<string, object>
            {
                { "access_token", token },
                { "token_type", "Bearer" },
                { "expires_in", (int)_tokenLifetime.TotalSeconds },
                { "scope", "oob" }
            };
            return 200;
        }

        private int AnswerEntitlements(HttpListenerRequest request, out object body)
        {
            body = null;
            var authorization = request.Headers["Authorization"] ?? string.Empty;
            const string bearer = "Bearer ";
            if (!authorization.StartsWith(bearer) ||
                !_tokens.TryGetValue(authorization.Substring(bearer.Length), out var expiry) ||
                expiry < DateTime.UtcNow)
            {
                return 401;
            }

            var tags = (request.QueryString["servicetags"] ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToList();
            if (tags.Count == 0)
            {
                return 400;
            }

            var assets = LoadAssets();
            body = tags.Select(tag => assets.TryGetValue(tag, out var asset) ? asset : UnknownAsset(tag)).ToList();
            return 200;
        }

        /// <summary>Read on every request, so a run may change the file while the server runs.</summary>
        private Dictionary<string, Dictionary<string, object>> LoadAssets()
        {
            var assets = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
            var list = _serializer.DeserializeObject(File.ReadAllText(_assetsFile)) as object[] ?? new object[0];
            foreach (var asset in list.OfType<Dictionary<string, object>>())
            {
                if (asset.TryGetValue("serviceTag", out var tag) && tag != null)
                {
                    assets[tag.ToString()] = asset;
                }
            }

            return assets;
        }

        private static Dictionary<string, object> UnknownAsset(string tag)
        {
            return new Dictionary<string, object>
            {
                { "id", null },
                { "serviceTag", tag },
                { "duplicated", false },
                { "invalid", true },
                { "entitlements", new object[0] }
            };
        }
    }
}
