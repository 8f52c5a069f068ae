namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Persistence of changes made using Boot Configuration
    /// </summary>
    public enum Persistence
    {
        /// <summary>
        /// Undefined is the default value of an unset field, so it must not be treated as either
        /// OneTime or Permanent.
        /// </summary>
        Undefined = 0,
        OneTime = 1,
        Permanent = 2,
        PERSIST_NEXT_BOOT = OneTime,
    }
}
