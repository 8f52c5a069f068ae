/*
 * Declares an internal class with no members, visible only inside its own assembly.
 */
using System.Management.Automation;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Exceptions;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.AMTPlugin.Data
{
    internal class TorritixAMTPlugin
    {
    }
}
