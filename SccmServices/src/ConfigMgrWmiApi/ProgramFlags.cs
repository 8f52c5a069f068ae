namespace SccmServices.ConfigMgrWmiApi
{
    /// <summary>
    /// ProgramFlags of a task sequence package: bit flags, read and written as the integer the
    /// provider stores.
    /// </summary>
    internal enum ProgramFlags
    {
    }
}
