// Stands in for the Windows Installer automation interop types (msi.dll): the members the suite's
// console helpers call to read MSI properties and the installed products.
using System.Collections;

namespace WindowsInstaller
{
    public partial interface Installer
    {
        /// <summary>Product codes of the installed products.</summary>
        StringList Products { get; }

        /// <summary>A product's installer attribute, as ProductInfo[productCode, attribute].</summary>
        ProductInfoList ProductInfo { get; }
    }

    public partial interface Record
    {
        string get_StringData(int field);
        void set_StringData(int field, string value);
    }

    public interface StringList : IEnumerable
    {
    }

    public interface ProductInfoList
    {
        string this[string product, string attribute] { get; }
    }
}
