// Stands in for the Intel WS-Management client library's interfaces (Intel.Management.Wsman): a connection,
// references to resources (a class, a class with selectors, or a WQL query), instances and their properties.
using System.Collections;

namespace Intel.Management.Wsman
{
    public interface IWsmanConnection
    {
        WsmanOptions Options { get; }
        /// <summary>The device's WS-Management address, e.g. http://host:16992/wsman.</summary>
        string Address { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        /// <summary>"Digest" or "Negotiate" (Kerberos).</summary>
        string AuthenticationScheme { get; set; }
        /// <summary>A reference to a class by name or resource URI, or to the instances a query "SELECT * FROM Class WHERE ..." selects.</summary>
        IManagedReference NewReference(string resourceUriOrQuery);
        /// <summary>WS-Management Identify: proves the device answers and accepts the login.</summary>
        IManagedInstance Identify();
        void Close();
    }

    public interface IManagedReference
    {
        /// <summary>Enumerates the instances the reference selects (its selectors or query narrow the result).</summary>
        IWsmanEnumeration Enumerate(string filterDialect, string filter);
        void AddSelector(string name, IManagedReference value);
        IManagedInstance Get();
        IManagedInstance CreateMethodInput(string methodName);
        IWsmanResponse InvokeMethod(IManagedInstance input);
    }

    public interface IManagedInstance
    {
        IWsmanConnection Connection { get; }
        string Xml { get; }
        IWsmanItem GetProperty(string name);
        void AddProperty(string name, string value);
        void SetProperty(string name, string value);
        void SetProperty(string name, IManagedReference value);
    }

    public interface IWsmanResponse
    {
        IWsmanItem GetProperty(string name);
    }

    /// <summary>The items of an enumeration; each is an IWsmanItem whose Object is the instance.</summary>
    public interface IWsmanEnumeration : IEnumerable
    {
    }

    /// <summary>An enumerated instance, or the value(s) of a property.</summary>
    public interface IWsmanItem : IEnumerable
    {
        IManagedInstance Object { get; }
        bool IsNull { get; }
        int Count { get; }
        IWsmanItem Item(int index);
        /// <summary>True when the item is a reference to (or an instance of) the class.</summary>
        bool IsA(string className);
    }

    public class WsmanOptions
    {
        /// <summary>Milliseconds.</summary>
        public int Timeout { get; set; } = 60000;
    }
}
