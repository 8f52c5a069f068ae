/*
 * Reports whether any vPro-AMT packages or task sequences exist in ConfigMgr, and the highest
 * version label among them. Both questions are delegated to a package helper and a task-sequence
 * helper, each created on first use and then reused. The version lookup first checks existence,
 * then takes the larger of the two helpers' highest versions.
 */
using System;
using System.Diagnostics.CodeAnalysis;


using Torritix.Common.ConfigMgrEnvironment;

using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    public class VProAmtConfigMgrObjects : IVProAmtConfigMgrObjects
    {
        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;
        private VProAmtConfigMgrTaskSequences _vProAmtConfigMgrTaskSequences;

        private VProAmtConfigMgrPackage VProAmtConfigMgrPackage
        {
            get
            {
                if (_vProAmtConfigMgrPackage == null)
                {
                    _vProAmtConfigMgrPackage = new VProAmtConfigMgrPackage();
                }
                return _vProAmtConfigMgrPackage;
            }
        }

        private VProAmtConfigMgrTaskSequences VProAmtConfigMgrTaskSequences
        {
            get
            {
                if (_vProAmtConfigMgrTaskSequences == null)
                {
                    _vProAmtConfigMgrTaskSequences = new VProAmtConfigMgrTaskSequences();
                }
                return _vProAmtConfigMgrTaskSequences;
            }
        }

        public bool DoAnyVProAmtObjectsExist()
        {
            // Short-circuits: task sequences are queried only when no package is found.
            return VProAmtConfigMgrPackage.DoAnyVProAmtPackagesExist() ||
                    VProAmtConfigMgrTaskSequences.DoAnyVProAmtTaskSequencesExist();
        }

        /// <summary>
        /// Returns false with version 0 when no object exists. Otherwise it returns true with the
        /// larger of the two highest versions, so package version 2 and task sequence version 3
        /// give 3. If neither helper reports a version, it returns true with 0. Exceptions are
        /// logged and rethrown unchanged.
        /// </summary>
        public bool GetHighestVersionOfVProAmtObjects(out int version)
        {
            version = 0;

            try
            {
                if (!DoAnyVProAmtObjectsExist())
                {
                    Log.Write(LogLevelEnum.Info, "VPACMO-GHVOVAO01", "No applicable vPro-AMT objects exist.");

                    return false;
                }

                int highestPackageVersion;
                if (VProAmtConfigMgrPackage.GetHighestVersionOfVProAmtPackage(out highestPackageVersion))
                {
                    version = highestPackageVersion;
                }

                int highestTaskSequencesVersion;
                // Because of the &&, a helper that returns false leaves version untouched whatever
                // value it wrote to its out argument.
                if (VProAmtConfigMgrTaskSequences.GetHighestVersionOfVProAmtTaskSequences(out highestTaskSequencesVersion) &&
                    highestTaskSequencesVersion > version)
                {
                    version = highestTaskSequencesVersion;
                }

                Log.Write(LogLevelEnum.Info, "VPACMO-GHVOVAO02", String.Format("Highest version of vPro-AMT objects is {0}.", version));

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "VPACMO-GHVOVAO03", "Exception encountered while trying to get the version of the vPro-AMT object " +
                                                                    "with the highest version label.");
                Log.Write(LogLevelEnum.Error, e, "VPACMO-GHVOVAO03");

                throw;
            }
        }
    }
}
