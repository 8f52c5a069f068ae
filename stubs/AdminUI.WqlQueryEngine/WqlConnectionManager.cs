// Stand-in for the ConfigMgr SDK's WQL query engine (AdminUI.WqlQueryEngine): the connection to
// an SMS provider. Connect finds the provider of the server's site through SMS_ProviderLocation in
// root\sms of the stand-in repository, and then works in that site's namespace
// (root\sms\site_<code>). Provider errors come out as SMS exceptions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Management.StandIn;

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    public partial class WqlConnectionManager : ConnectionManagerBase
    {
        public enum EscapeQuoteType
        {
            SingleQuote,
            DoubleQuote,
        }

        private readonly WqlQueryProcessor _queryProcessor;
        private string _server;
        private string _siteNamespace;
        private bool _connected;

        public WqlConnectionManager()
            : this(new SmsNamedValuesDictionary())
        {
        }

        public WqlConnectionManager(SmsNamedValuesDictionary namedValues)
        {
            NamedValueDictionary = namedValues ?? new SmsNamedValuesDictionary();
            _queryProcessor = new WqlQueryProcessor(this);
        }

        public override QueryProcessorBase QueryProcessor => _queryProcessor;

        public bool Connect(string configMgrServerPath)
        {
            return Connect(configMgrServerPath, null, null);
        }

        /// <summary>
        /// Connects to the SMS provider on the server. Throws SmsConnectionException when the
        /// repository holds no provider for that server's site.
        /// </summary>
        public bool Connect(string configMgrServerPath, string userName, string userPassword)
        {
            if (string.IsNullOrWhiteSpace(configMgrServerPath))
            {
                throw new ArgumentNullException(nameof(configMgrServerPath));
            }
            // userPassword is never used, and userName is only recorded in NamedValueDictionary.
            // The real connection manager passes both as credentials to the remote WMI connection.
            string server = configMgrServerPath.Trim().TrimStart('\\');
            lock (WmiRepository.Sync)
            {
                WmiRepository repo = WmiRepository.Current;
                WmiNamespace root = repo.GetNamespace(server, "root\\sms", false);
                WmiObject location = root == null ? null : repo.InstancesOf(root, "SMS_ProviderLocation")
                    .FirstOrDefault(p => WqlEvaluator.Truth(p["ProviderForLocalSite"]) && SameMachine(p["Machine"] as string, server));
                if (location == null)
                {
                    throw new SmsConnectionException("Failed to connect to the SMS provider on " + server + ".",
                        new ManagementException("The RPC server is unavailable: no SMS provider for the site of " + server));
                }
                string siteCode = location["SiteCode"] as string;
                _server = server;
                _siteNamespace = "root\\sms\\site_" + siteCode;
                WmiNamespace site = repo.GetNamespace(server, _siteNamespace, true);
                WmiObject siteInfo = repo.InstancesOf(site, "SMS_Site").FirstOrDefault(s => string.Equals(s["SiteCode"] as string, siteCode, StringComparison.OrdinalIgnoreCase));
                NamedValueDictionary["ServerName"] = server;
                NamedValueDictionary["ConnectedSiteCode"] = siteCode;
                NamedValueDictionary["SiteName"] = siteInfo?["SiteName"] as string ?? string.Empty;
                NamedValueDictionary["ConnectedServerVersion"] = siteInfo?["Version"] as string ?? string.Empty;
                if (!string.IsNullOrEmpty(userName)) NamedValueDictionary["UserName"] = userName;
                _connected = true;
            }
            return true;
        }

        private static bool SameMachine(string machine, string server)
        {
            if (string.IsNullOrEmpty(machine)) return false;
            string Short(string name) => name.Split('.')[0];
            return string.Equals(machine, server, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(Short(machine), Short(server), StringComparison.OrdinalIgnoreCase)
                   || WmiRepository.IsLocal(server) && WmiRepository.IsLocal(Short(machine));
        }

        public override void Close()
        {
            // Close only clears the flag that SiteNamespace checks, so later provider calls throw
            // InvalidOperationException. There is no WMI connection to release here, unlike in the
            // real connection manager.
            _connected = false;
        }

        public bool IsQueryValid(string query) => WqlEvaluator.IsValid(query);

        /// <summary>Escapes backslashes and the given quote so the text can stand inside that quote.</summary>
        public string EscapeQueryString(string query, EscapeQuoteType quoteType)
        {
            if (query == null)
            {
                return null;
            }
            string quote = quoteType == EscapeQuoteType.DoubleQuote ? "\"" : "'";
            return query.Replace("\\", "\\\\").Replace(quote, "\\" + quote);
        }

        public override IResultObject GetInstance(string objectPath)
        {
            return Run(() =>
            {
                var path = new ObjectPathParser(objectPath);
                WmiNamespace ns = PathNamespace(path);
                WmiObject stored = WmiRepository.Current.Find(ns, path);
                return stored == null ? null : new WqlResultObject(this, ns, WmiRepository.Current.Complete(ns, stored), false);
            });
        }

        public override IResultObject GetClassObject(string className)
        {
            return Run(() =>
            {
                WmiNamespace ns = SiteNamespace();
                // The class object is built with no properties or qualifiers. It is not read from
                // the provider's class definition, as the real GetClassObject does.
                return new WqlResultObject(this, ns, new WmiObject(className, ns.Key) { IsClass = true }, false);
            });
        }

        public override IResultObject CreateInstance(string wql)
        {
            return Run(() =>
            {
                WmiNamespace ns = SiteNamespace();
                return new WqlResultObject(this, ns, WmiRepository.Current.NewInstance(ns, wql), false);
            });
        }

        public override IResultObject CreateInstance(object managementBaseObject)
        {
            return Run(() =>
            {
                WmiObject obj = (managementBaseObject as ManagementBaseObject)?.Object ?? managementBaseObject as WmiObject;
                if (obj == null)
                {
                    throw new ArgumentException("Not a WMI object.", nameof(managementBaseObject));
                }
                return new WqlResultObject(this, SiteNamespace(), obj, obj.Namespace == null);
            });
        }

        public override IResultObject CreateEmbeddedObjectInstance(string className)
        {
            return Run(() => new WqlResultObject(this, SiteNamespace(), WmiRepository.Current.NewInstance(SiteNamespace(), className), true));
        }

        public override IResultObject ExecuteMethod(string className, string methodName, Dictionary<string, object> methodParameters)
        {
            return Run(() =>
            {
                WmiNamespace ns = SiteNamespace();
                WmiObject outParams = ProviderMethods.Invoke(WmiRepository.Current, ns, className, null, methodName, ToParameters(methodParameters));
                return new WqlResultObject(this, ns, outParams, true);
            });
        }

        internal static WmiObject ToParameters(Dictionary<string, object> methodParameters)
        {
            var inParams = new WmiObject("__PARAMETERS", null);
            foreach (KeyValuePair<string, object> p in methodParameters ?? new Dictionary<string, object>())
            {
                inParams[p.Key] = p.Value is WqlResultObject r ? r.Object
                    : p.Value is IEnumerable<IResultObject> list && !(p.Value is IResultObject) ? list.OfType<WqlResultObject>().Select(o => (object)o.Object).ToArray()
                    : p.Value;
            }
            return inParams;
        }

        internal WmiNamespace SiteNamespace()
        {
            if (!_connected)
            {
                throw new InvalidOperationException("The connection to the SMS provider is closed.");
            }
            return WmiRepository.Current.GetNamespace(_server, _siteNamespace, true);
        }

        private WmiNamespace PathNamespace(ObjectPathParser path)
        {
            if (string.IsNullOrEmpty(path.NamespacePath))
            {
                return SiteNamespace();
            }
            SiteNamespace();
            return WmiRepository.Current.GetNamespace(WmiRepository.IsLocal(path.Server) ? _server : path.Server, path.NamespacePath, true);
        }

        /// <summary>Runs a provider call under the repository lock; WMI errors become SMS exceptions.</summary>
        internal T Run<T>(Func<T> call)
        {
            lock (WmiRepository.Sync)
            {
                try
                {
                    return call();
                }
                catch (ManagementException e)
                {
                    throw new SmsQueryException(e.Message, e, (uint)e.ErrorCode);
                }
            }
        }
    }

    public partial class WqlQueryProcessor : QueryProcessorBase
    {
        private readonly WqlConnectionManager _connection;

        internal WqlQueryProcessor(WqlConnectionManager connection)
        {
            _connection = connection;
        }

        /// <summary>The objects the query matches; a query the provider cannot read throws SmsQueryException.</summary>
        public override IResultObject ExecuteQuery(string query)
        {
            return _connection.Run<IResultObject>(() =>
            {
                WqlEvaluator parsed;
                try
                {
                    parsed = WqlEvaluator.Parse(query);
                }
                catch (FormatException e)
                {
                    throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + e.Message);
                }
                WmiNamespace ns = _connection.SiteNamespace();
                var items = parsed.Execute(WmiRepository.Current, ns)
                    .Select(o => (IResultObject)new WqlResultObject(_connection, ns, o.ClassName == "__JOIN" ? o.Clone() : WmiRepository.Current.Complete(ns, o), o.ClassName == "__JOIN"))
                    .ToList();
                return new WqlQueryResultsObject(items);
            });
        }
    }
}
