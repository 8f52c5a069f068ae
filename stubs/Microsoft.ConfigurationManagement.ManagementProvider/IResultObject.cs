// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): a WMI
// object, property value or query result as the SMS provider hands it back. The indexer gives a
// view of one property that carries its value in every typed form.
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public partial interface IResultObject : IEnumerable<IResultObject>, IDisposable
    {
        /// <summary>A view of one property of this object.</summary>
        IResultObject this[string propertyName] { get; }

        /// <summary>The object's properties, indexed by name (each a property view).</summary>
        IResultObject Properties { get; }

        /// <summary>Property names mapped to their CIM type names.</summary>
        Dictionary<string, string> PropertyList { get; }

        string[] PropertyNames { get; }

        string ObjectClass { get; }

        /// <summary>Items in a query result; 1 for a single object.</summary>
        int Count { get; }

        bool AutoCommit { get; set; }

        bool AutoRefresh { get; set; }

        // Values of a property view.
        string StringValue { get; set; }
        int IntegerValue { get; set; }
        long LongValue { get; set; }
        bool BooleanValue { get; set; }
        DateTime DateTimeValue { get; set; }
        byte[] ByteArrayValue { get; set; }
        string[] StringArrayValue { get; set; }
        object ObjectValue { get; set; }
        object[] ObjectArrayValue { get; set; }
        bool IsArray { get; }
        ManagementClassPropertyDescription.TypeOfData DataType { get; }

        bool ContainsObjectClass(string className);

        /// <summary>Reads the object again from the provider.</summary>
        void Get();

        /// <summary>Writes the object to the provider; new keys are filled in on this object.</summary>
        void Put();

        void Delete();

        List<IResultObject> GetArrayItems(string propertyName);

        void SetArrayItems(string propertyName, List<IResultObject> items);

        IResultObject GetSingleItem(string propertyName);

        void SetSingleItem(string propertyName, IResultObject item);

        /// <summary>Runs an instance method; the result holds the out parameters (ReturnValue...).</summary>
        IResultObject ExecuteMethod(string methodName, Dictionary<string, object> methodParameters);
    }
}
