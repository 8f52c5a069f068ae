// Stands in for the Intel AMT SDK WS-Management client interface (Intel.Manageability.WSManagement.IWSManClient).
// Resources are named by their resource URI; selectors map a key name to its value (a reference as its EPR XML).
using System.Collections.Generic;

namespace Intel.Manageability.WSManagement
{
    public interface IWSManClient
    {
        /// <summary>The device this client talks to.</summary>
        ConnectionInfo Connection { get; }

        /// <summary>WS-Transfer Get: the instance XML.</summary>
        string Get(string resourceUri, IDictionary<string, string> selectors);
        /// <summary>WS-Transfer Put: writes the instance XML; returns the instance as the device now holds it.</summary>
        string Put(string resourceUri, IDictionary<string, string> selectors, string xml);
        /// <summary>WS-Transfer Delete.</summary>
        void Delete(string resourceUri, IDictionary<string, string> selectors);
        /// <summary>WS-Enumeration with a selector filter (none when selectors is null): instance XML and EPR XML of each item.</summary>
        IList<KeyValuePair<string, string>> Enumerate(string resourceUri, IDictionary<string, string> selectors);
        /// <summary>WS-Enumeration with an association filter: the associated instances (references=false) or the association instances (references=true).</summary>
        IList<KeyValuePair<string, string>> EnumerateAssociation(string objectEpr, string associationClass, string resultClass, string role, string resultRole, bool references);
        /// <summary>Invokes a method: the _OUTPUT XML of the reply.</summary>
        string Invoke(string resourceUri, IDictionary<string, string> selectors, string method, string inputXml);
    }
}
