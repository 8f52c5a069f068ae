/*
 * Declares the contracts for querying and creating versioned vPro-AMT ConfigMgr objects:
 * collections, packages and task sequences, plus a combined existence and highest-version check.
 * Each of these objects carries an integer version in its name. The Construct methods build that
 * versioned name from a base name or an object type. The highest-version methods return a bool and
 * pass the version back through an out parameter.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects {
    using System;

    public interface IVProAmtConfigMgrCollections {
        string GetBaseNameOfCollection(VProAmtConfigMgrCollectionTypes collectionType);

        string ConstructCollectionName(VProAmtConfigMgrCollectionTypes collectionType, int collectionVersion);

        bool DoAnyCollectionsExist(VProAmtConfigMgrCollectionTypes collectionType);

        bool GetNameAndVersionOfHighestLabeledCollection(VProAmtConfigMgrCollectionTypes collectionType, out string collectionName, out int collectionVersion);

        bool IsCollectionQueryUpToDate(VProAmtConfigMgrCollectionTypes collectionType, string collectionName);

        void CreateCollection(VProAmtConfigMgrCollectionTypes collectionType, int collectionVersion);
    }

    public interface IVProAmtConfigMgrObjects {
        bool DoAnyVProAmtObjectsExist();

        bool GetHighestVersionOfVProAmtObjects(out int version);
    }

    public interface IVProAmtConfigMgrPackage {
        bool DoAnyVProAmtPackagesExist();

        bool DoesVProAmtPackageExist(int packageVersion);

        bool GetHighestVersionOfVProAmtPackage(out int packageVersion);

        bool GetVersionOfMostRecentEMAConfigExeFile(out Version fileVersion);

        Version GetVersionOfEMAConfigExeFileCarriedByApp();

        string ConstructVProAmtPackageName(int packageVersion);

        void CreateVProAmtPackage(int packageVersion, Version intelScsVersion, bool useAcuConfigExeFileCarriedByApp, string acuConfigExeFilePath = null);
    }

    public interface IVProAmtConfigMgrTaskSequences {
        bool DoAnyVProAmtTaskSequencesExist();

        bool DoesVProAmtTaskSequenceExist(VProAmtConfigMgrTaskSequenceTypes taskSequenceType, int taskSequenceVersion);

        /// <summary>
        /// The task sequence implementation searches only Discover-named sequences. It returns
        /// false with a version of 0 when none exist.
        /// </summary>
        bool GetHighestVersionOfVProAmtTaskSequences(out int taskSequenceVersion);

        string ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes taskSequenceType, int taskSequenceVersion);

        void CreateVProAmtDiscoverTaskSequence(int taskSequenceVersion, Version intelScsVersion);

        /// <summary>
        /// The task sequence implementation requires a non-blank user name and profile and a
        /// non-empty password. The Unconfigure method below does not need a profile.
        /// </summary>
        void CreateVProAmtConfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion, string rcsAdminUserName, System.Security.SecureString secureRcsAdminUserPwd, string rcsProfileName);

        void CreateVProAmtUnconfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion, string rcsAdminUserName, System.Security.SecureString secureRcsAdminUserPwd);
    }
}
