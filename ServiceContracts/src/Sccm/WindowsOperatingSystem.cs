using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ServiceContracts.Logging;

namespace ServiceContracts.Sccm {
    /// <summary>
    /// Holds the supported OS entries selected for one goal Windows version and comparison rule.
    /// The selection runs once, in the constructor.
    /// </summary>
    public class WindowsOperatingSystem {
        private enum ComparisonOperation {
            EqualTo,
            GreaterThan,
            GreaterThanOrEqualTo,
            LessThan,
            LessThanOrEqualTo
        }

        /// <summary>
        /// Keys are compared by exact double equality. Keys must be built as major + 0.1 * minor,
        /// the same way as line 47, or lookups miss. SortedDictionary rejects a null key.
        /// </summary>
        private readonly SortedDictionary<double?, List<OperatingSystemData>> _supportedOses;

        /// <summary>
        /// Only grows. Each call to FilterArchitectureFromWindowsOperatingSystemList appends, so
        /// repeated calls add duplicates.
        /// </summary>
        public List<OperatingSystemData> WindowsOperatingSystemArchitectureList { get; private set; } = new List<OperatingSystemData>();

        /// <summary>
        /// With EqualTo this is the very list stored in _supportedOses, not a copy. A change to it
        /// also changes the dictionary entry.
        /// </summary>
        private List<OperatingSystemData> _windowsOperatingSystemList = new List<OperatingSystemData>();
        private List<KeyValuePair<double?, List<OperatingSystemData>>> _windowsOperatingSystemKeyValuePairs = new List<KeyValuePair<double?, List<OperatingSystemData>>>();
        /// <summary>
        /// Static, so every instance logs through the logger passed to the most recent constructor.
        /// </summary>
        private static IProvisioningLogger _logger;

        public WindowsOperatingSystem(IProvisioningLogger logger, SortedDictionary<double?, List<OperatingSystemData>> supportedOses, WindowsVersion windowsVersion) {

            // Must run before _logger is set. Otherwise a null logger could not be caught before
            // use.
            ValidateWindowsOperatingSystemNullRefException(logger, supportedOses, windowsVersion);

            _logger = logger;
            _supportedOses = supportedOses;

            // Throws if the version is unsupported or the comparison name does not parse. No
            // partially built object escapes.
            SetWindowsOperatingSystemVersion(windowsVersion);
        }

        public double? Version { get; private set; }

        /// <summary>
        /// Keeps the entries whose architecture string equals arch.Architecture. If SetArchitecture
        /// was given an unmapped code, that string is null and only entries with a null
        /// architecture match.
        /// </summary>
        public void FilterArchitectureFromWindowsOperatingSystemList(ProcessorArchitecture arch) {
            WindowsOperatingSystemArchitectureList.AddRange(_windowsOperatingSystemList.Where(windowsOperatingSystem => windowsOperatingSystem.ProcessorArchitecture.Architecture == arch.Architecture).ToList());
        }

        // parses the version and checks/validates the comparison operation and sets the operating system version
        private void SetWindowsOperatingSystemVersion(WindowsVersion windowsVersion) {
            // For example, 6 + 0.1 * 1 = 6.1. A minor of 10 or more folds into the next major:
            // 6.10 gives 7.0.
            var version = windowsVersion.MajorVersion + 0.1 * windowsVersion.MinorVersion;
            var msg = "Using comparisonOperation " + windowsVersion.Comparison;
            _logger.Log(LogLevelEnum.DEBUG, "WOS-SWOSV01", "Debug: " + msg);

            // Case-sensitive, and throws on an unknown name. A numeric string such as "7" parses
            // to an undefined value and reaches the default branch.
            var comparisonOperation = (ComparisonOperation)Enum.Parse(typeof(ComparisonOperation), windowsVersion.Comparison);

            // The goal version must itself be a key, even for strict comparisons whose result
            // excludes it.
            if (_supportedOses.Keys.Contains(version)) {
                // version supported
                Version = version;
            }

            // Version stays null when the lookup at line 53 fails. Null is the only signal of an
            // unsupported version.
            if (!Version.HasValue) {
                msg = "Failed to SetWindowsOperatingSystemVersion due to null reference:  Version";
                _logger.Log(LogLevelEnum.NORMAL, "SS-CA01", "Error: " + msg);
                throw new ArgumentNullException("Version");
            }

            // the comparison takes care of when version is greater, greater than
            // or equal to, equal, less than, or less than or equal to goal version
            switch (comparisonOperation) {
                // EqualTo fills _windowsOperatingSystemList directly and leaves the pair list
                // empty, so the loop at line 89 adds nothing.
                case ComparisonOperation.EqualTo:
                    CheckComparisonOperationEqualto();
                    break;
                case ComparisonOperation.GreaterThan:
                    CheckComparisonOperationGreaterThan();
                    break;
                case ComparisonOperation.LessThan:
                    CheckComparisonOperationLessThan();
                    break;
                case ComparisonOperation.GreaterThanOrEqualTo:
                    CheckComparisonOperationGreaterThanOrEqualTo();
                    break;
                case ComparisonOperation.LessThanOrEqualTo:
                    CheckComparisonOperationLessThanOrEqualTo();
                    break;
                default:
                    msg = "InvalidEnumArgumentException encountered while comparisonOperation in SetWindowsOperatingSystemVersion";
                    _logger.Log(LogLevelEnum.NORMAL, "WOS-SWOSV02", "Error: " + msg);
                    throw new InvalidEnumArgumentException("comparisonOperation");
            }

            // getting the updated Windows OS list
            foreach (var pair in _windowsOperatingSystemKeyValuePairs) {
                // The pairs come from a SortedDictionary, so entries are appended in ascending
                // version order.
                _windowsOperatingSystemList.AddRange(pair.Value);
            }
        }

        private void CheckComparisonOperationLessThanOrEqualTo() {
            // based on the goal version get a list of
            // valid versions less than or equal to the goal version
            _windowsOperatingSystemKeyValuePairs = _supportedOses.Where(supportedOs => supportedOs.Key <= Version).ToList();
        }

        /// <summary>
        /// Strict, so the goal version's own entries are excluded. If the goal is the lowest key,
        /// the result is empty.
        /// </summary>
        private void CheckComparisonOperationLessThan() {
            // based on the goal version get a list of
            // valid versions less than the goal version
            _windowsOperatingSystemKeyValuePairs = _supportedOses.Where(supportedOs => supportedOs.Key < Version).ToList();
        }

        private void CheckComparisonOperationGreaterThanOrEqualTo() {
            // based on the goal version get a list of
            // valid versions greater than or equal to the goal version
            _windowsOperatingSystemKeyValuePairs = _supportedOses.Where(supportedOs => supportedOs.Key >= Version).ToList();
        }

        /// <summary>
        /// Strict. If the goal is the highest key, the result is empty.
        /// </summary>
        private void CheckComparisonOperationGreaterThan() {
            // based on the goal version get a list of
            // valid versions greater than the goal version
            _windowsOperatingSystemKeyValuePairs = _supportedOses.Where(supportedOs => supportedOs.Key > Version).ToList();
        }

        /// <summary>
        /// Safe to index because line 53 already proved the key exists.
        /// </summary>
        private void CheckComparisonOperationEqualto() {
            // based on the goal version get a list of
            // valid versions equal to the goal version
            _windowsOperatingSystemList = _supportedOses[Version];
        }

        private void ValidateWindowsOperatingSystemNullRefException(IProvisioningLogger logger, SortedDictionary<double?, List<OperatingSystemData>> supportedOses, WindowsVersion windowsVersion) {
            if (logger == null) {
                var msg = "Failed  WindowsOperatingSystem due to null reference:  logger";
                // _logger may still be null here, or may hold a logger left by an earlier
                // instance.
                _logger?.Log(LogLevelEnum.NORMAL, "WOS-WOS01", "Error: " + msg);
                throw new ArgumentNullException("logger");
            }

            if (supportedOses == null) {
                var msg = "Failed  WindowsOperatingSystem due to null reference:  supportedOses";
                logger.Log(LogLevelEnum.NORMAL, "WOS-WOS02", "Error: " + msg);
                throw new ArgumentNullException("supportedOses");
            }

            if (windowsVersion == null) {
                var msg = "Failed  WindowsOperatingSystem due to null reference:  windowsVersion";
                logger.Log(LogLevelEnum.NORMAL, "WOS-WOS02", "Error: " + msg);
                throw new ArgumentNullException("windowsVersion");
            }
        }
    }
}
