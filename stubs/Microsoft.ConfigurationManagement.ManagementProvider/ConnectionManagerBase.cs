// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): the
// connection to an SMS provider that the WQL engine implements.
using System;
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public abstract partial class ConnectionManagerBase : IDisposable
    {
        /// <summary>ServerName, ConnectedSiteCode, SiteName, ConnectedServerVersion once connected.</summary>
        public SmsNamedValuesDictionary NamedValueDictionary { get; protected set; } = new SmsNamedValuesDictionary();

        /// <summary>The connection's context values (the named values it was made with).</summary>
        public SmsNamedValuesDictionary Context => NamedValueDictionary;

        public abstract QueryProcessorBase QueryProcessor { get; }

        public abstract IResultObject GetInstance(string objectPath);

        public abstract IResultObject GetClassObject(string className);

        /// <summary>A new, unsaved instance of the class.</summary>
        public abstract IResultObject CreateInstance(string wql);

        /// <summary>Wraps a WMI object handed back by the provider (an ObjectValue) as a result object.</summary>
        public abstract IResultObject CreateInstance(object managementBaseObject);

        public abstract IResultObject CreateEmbeddedObjectInstance(string className);

        /// <summary>Runs a static method of a class; the result holds the out parameters.</summary>
        public abstract IResultObject ExecuteMethod(string className, string methodName, Dictionary<string, object> methodParameters);

        public abstract void Close();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
    }

    public abstract partial class QueryProcessorBase
    {
        /// <summary>Runs a WQL query; the result enumerates the matching objects.</summary>
        public abstract IResultObject ExecuteQuery(string query);
    }
}
