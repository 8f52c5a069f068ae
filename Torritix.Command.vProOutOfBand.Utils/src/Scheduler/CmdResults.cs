namespace Torritix.Command.vProOutOfBand.Utils.Scheduler
{
    /// <summary>
    /// CMD Results
    /// </summary>
    public class CmdResults
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>
        ///   <c>true</c> if result; otherwise, <c>false</c>.
        /// </value>
        public bool Result { get; set; }

        /// <summary>
        /// Gets or sets the standard output.
        /// </summary>
        /// <value>
        /// The standard output.
        /// </value>
        public string StandardOutput { get; set; }

        /// <summary>
        /// Gets or sets the standard error.
        /// </summary>
        /// <value>
        /// The standard error.
        /// </value>
        public string StandardError { get; set; }
    }
}
