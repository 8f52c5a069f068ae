using System.Runtime.CompilerServices;

namespace RalvaVik
{
    static class BizLogic
    {
        /// <summary>
        /// Runs the scan before any output is written: the console report, the files and the
        /// registry read OsData, which is filled together with VproData.
        /// </summary>
        public static void AssessRisk()
        {
            RuntimeHelpers.RunClassConstructor(typeof(VproData).TypeHandle);
        }

        /// <summary>
        /// No output holds a threat finding, so nothing is assessed beyond the scan.
        /// </summary>
        public static void AssessThreat()
        {
        }
    }
}
