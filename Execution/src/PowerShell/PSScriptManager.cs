using System.Collections.Generic;
using System.Management.Automation;

namespace Torritix.Command.vProOutOfBand.Data.PowerShell
{
    /// <summary>
    /// Runs a PowerShell script in a runspace of its own.
    /// </summary>
    public static class PSScriptManager
    {
        /// <summary>
        /// Runs the script with the arguments in order ($args[0], $args[1], ...) and returns what it
        /// writes to the pipeline.
        /// </summary>
        public static ICollection<PSObject> runScript(string script, ICollection<object> args)
        {
            using (System.Management.Automation.PowerShell shell = System.Management.Automation.PowerShell.Create())
            {
                shell.AddScript(script);
                foreach (object arg in args)
                {
                    shell.AddArgument(arg);
                }
                return shell.Invoke();
            }
        }
    }
}
