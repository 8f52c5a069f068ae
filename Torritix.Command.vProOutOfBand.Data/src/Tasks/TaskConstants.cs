namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Used to UT test task length validation.
    /// </summary>
    public class TaskConstants
    {
        /// <summary>
        /// Indicates maximum task description length. Zero indicates no limit. 64 is traditional database limit.
        /// </summary>
        public int TaskDescriptionMaxLength = 64;
    }
}
