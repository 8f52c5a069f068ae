// Stands in for the Windows Installer automation interop types (msi.dll). The caller creates the
// Installer object from the "WindowsInstaller.Installer" ProgID, which exists only on Windows; these
// are the members it calls on the objects that returns.
namespace WindowsInstaller
{
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0
    }

    public partial interface Installer
    {
        Database OpenDatabase(string databasePath, object openMode);
        Record CreateRecord(int count);
    }

    public interface Database
    {
        View OpenView(string sql);
    }

    public interface View
    {
        void Execute(Record parameters);
        Record Fetch();
        void Close();
    }

    public partial interface Record
    {
        string this[int field] { get; set; }
    }
}
