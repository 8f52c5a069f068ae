// Stands in for the KACE appliance's web API that 032 KaceRestApi calls: the login endpoint (system
// or organization sign-in, answered with a CSRF token, a session cookie and the account's
// organizations) and the machine inventory of the signed-in organization, served on 127.0.0.1 from
// a JSON file of account, organizations and machines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace KaceApiServer
{
    /// <summary>
    /// POST /ams/shared/api/security/login with {"userName","password"[,"currentOrgId"]} and the header
    /// x-torritix-api-version: 1 signs in (to the organization named by currentOrgId, its id or its
    /// name, when given). GET /api/inventory/machines?filtering=table.column co value with the
    /// session cookie and the x-torritix-csrf-token header answers {Count, Warnings, Machines} of
    /// that organization, each machine kept when one of its rows in that table holds the value.
    /// The file: {"userName", "password", "organizations": [{"id", "name", "machines": [...]}]}.
    /// </summary>
    public class InventoryServer : IDisposable
    {
        private const string LoginPath = "/ams/shared/api/security/login";
        private const string MachinesPath = "/api/inventory/machines";
        private const string VersionHeader = "x-torritix-api-version";
        private const string CsrfHeader = "x-torritix-csrf-token";
        private const string SessionCookie = "kboxid";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly string _dataFile;
        private Thread _thread;

        private class Session
        {
            public string Token;
            public Dictionary<string, object> Organization;
        }

        public InventoryServer(int port, string dataFile)
        {
            _dataFile = dataFile;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public TextWriter RequestLog { get; set; } = TextWriter.Null;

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
            var response = context.Response;
            int status;
            object body = null;
            try
            {
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (request.Headers[VersionHeader] != "1")
                {
                    status = 400;
                }
                else if (request.HttpMethod == "POST" && path == LoginPath)
                {
                    status = Login(request, response, out body);
                }
                else if (request.HttpMethod == "GET" && path == MachinesPath)
                {
                    status = Machines(request, out body);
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

        private int Login(HttpListenerRequest request, HttpListenerResponse response, out object body)
        {
            body = null;
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }

            var credentials = _serializer.DeserializeObject(text) as Dictionary<string, object>;
            var data = LoadData();
            if (credentials == null || !Equals(Value(credentials, "userName"), Value(data, "userName")) ||
                !Equals(Value(credentials, "password"), Value(data, "password")))
            {
                return 401;
            }

            var organizations = Organizations(data);
            Dictionary<string, object> organization = null;
            var wanted = Value(credentials, "currentOrgId");
            if (!string.IsNullOrEmpty(wanted))
            {
                organization = organizations.FirstOrDefault(o => Value(o, "id") == wanted || Value(o, "name") == wanted);
                if (organization == null)
                {
                    return 403;
                }
            }

            var session = new Session { Token = Guid.NewGuid().ToString("N"), Organization = organization };
            var sessionId = Guid.NewGuid().ToString("N");
            _sessions[sessionId] = session;
            response.Headers.Add(CsrfHeader, session.Token);
            response.Headers.Add("Set-Cookie", $"{SessionCookie}={sessionId}; path=/");

            var summaries = organizations.Select(o => new Dictionary<string, object> { { "id", o["id"] }, { "name", o["name"] } }).ToList();
            body = new Dictionary<string, object>
            {
                { "account", new Dictionary<string, object> { { "id", 1 }, { "login", Value(data, "userName") } } },
                { "organizations", summaries },
                { "currentOrganization", organization == null ? summaries.FirstOrDefault() : summaries.First(o => o["id"].Equals(organization["id"])) },
                { "fastSwitching", false }
            };
            return 200;
        }

        private int Machines(HttpListenerRequest request, out object body)
        {
            body = null;
            var cookie = request.Cookies[SessionCookie];
            if (cookie == null || !_sessions.TryGetValue(cookie.Value, out var session) ||
                request.Headers[CsrfHeader] != session.Token)
            {
                return 401;
            }

            var organization = session.Organization == null ? null
                : Organizations(LoadData()).FirstOrDefault(o => o["id"].Equals(session.Organization["id"]));
            var machines = (organization != null && organization.TryGetValue("machines", out var list) ? list as object[] : null) ?? new object[0];
            IEnumerable<Dictionary<string, object>> kept = machines.OfType<Dictionary<string, object>>();

            // "machine_intel_amt.control_mode co admin": the machine's rows of that table, one of
            // which holds the value in that column.
            var filter = (request.QueryString["filtering"] ?? string.Empty).Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            // Only the co (contains) operator is applied; any other operator, or a filter that
            // does not split into three parts, leaves every machine of the organization in the
            // answer, whereas the appliance's API also accepts operators such as eq.
            if (filter.Length == 3 && filter[1] == "co")
            {
                var column = filter[0].Split('.');
                kept = kept.Where(m => Rows(m, column[0]).Any(r => (Value(r, column.Last()) ?? string.Empty)
                    .IndexOf(filter[2], StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            }

            var result = kept.ToList();
            body = new Dictionary<string, object> { { "Count", result.Count }, { "Warnings", new object[0] }, { "Machines", result } };
            return 200;
        }

        /// <summary>Read on every request, so a run may change the file while the server runs.</summary>
        private Dictionary<string, object> LoadData()
        {
            return _serializer.DeserializeObject(File.ReadAllText(_dataFile)) as Dictionary<string, object>
                ?? new Dictionary<string, object>();
        }

        private static List<Dictionary<string, object>> Organizations(Dictionary<string, object> data)
        {
            return ((data.TryGetValue("organizations", out var list) ? list as object[] : null) ?? new object[0])
                .OfType<Dictionary<string, object>>().ToList();
        }

        /// <summary>The rows of a joined table (named without regard to case) of a machine.</summary>
        private static IEnumerable<Dictionary<string, object>> Rows(Dictionary<string, object> machine, string table)
        {
            var key = machine.Keys.FirstOrDefault(k => string.Equals(k, table, StringComparison.OrdinalIgnoreCase));
            return ((key != null ? machine[key] as object[] : null) ?? new object[0]).OfType<Dictionary<string, object>>();
        }

        private static string Value(Dictionary<string, object> values, string name)
        {
            var key = values.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            return key != null && values[key] != null ? Convert.ToString(values[key]) : null;
        }
    }
}
