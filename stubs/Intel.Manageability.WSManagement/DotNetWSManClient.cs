// Stands in for the Intel AMT SDK WS-Management client (Intel.Manageability.WSManagement.DotNetWSManClient):
// each call reaches the AMT device stand-in named by the host. An unknown host fails as a connection that
// cannot be made, a wrong password as HTTP 401, a device fault with its reason.
using System;
using System.Collections.Generic;
using System.Linq;
using AmtDevice;

namespace Intel.Manageability.WSManagement
{
    public class DotNetWSManClient : IWSManClient
    {
        /// <summary>
        /// The kerberos argument is ignored in this stub, unlike the SDK client, which uses it to
        /// choose Kerberos authentication. Every call here logs in with UserName and Password.
        /// </summary>
        public DotNetWSManClient(string host, string userName, string password, bool secure, bool kerberos)
        {
            if (string.IsNullOrEmpty(host)) throw new ArgumentNullException(nameof(host));
            Connection = new ConnectionInfo { Host = host, UserName = userName, Password = password, Secure = secure };
        }

        public ConnectionInfo Connection { get; }

        T Call<T>(Func<Device, T> action)
        {
            try
            {
                return DeviceStore.Run(Connection.ToString(), Connection.UserName, Connection.Password, action);
            }
            catch (DeviceException e)
            {
                throw new WSManException(e.Message, e);
            }
        }

        static IList<KeyValuePair<string, string>> Items(IEnumerable<DeviceItem> items) => items.Select(i => new KeyValuePair<string, string>(i.Xml, i.Epr)).ToList();

        public string Get(string resourceUri, IDictionary<string, string> selectors) => Call(d => d.Get(resourceUri, selectors).Xml);

        public string Put(string resourceUri, IDictionary<string, string> selectors, string xml) => Call(d => d.Put(resourceUri, selectors, xml).Xml);

        public void Delete(string resourceUri, IDictionary<string, string> selectors) => Call<object>(d => { d.Delete(resourceUri, selectors); return null; });

        public IList<KeyValuePair<string, string>> Enumerate(string resourceUri, IDictionary<string, string> selectors) => Call(d => Items(d.Enumerate(resourceUri, selectors)));

        public IList<KeyValuePair<string, string>> EnumerateAssociation(string objectEpr, string associationClass, string resultClass, string role, string resultRole, bool references)
        {
            return Call(d => Items(references ? d.EnumerateReferences(objectEpr, associationClass, role) : d.EnumerateAssociated(objectEpr, associationClass, resultClass, role, resultRole)));
        }

        public string Invoke(string resourceUri, IDictionary<string, string> selectors, string method, string inputXml) => Call(d => d.Invoke(resourceUri, selectors, method, inputXml));

        public override string ToString() => Connection.ToString();
    }
}
