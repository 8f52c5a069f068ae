/*
 * Wraps a catalog application model as a read-only view, computing display values on every
 * property read: a title with version, a size in megabytes, an architecture summary and a map from
 * operating system to processor architectures. Equality and hashing use only Id, parsed from
 * PackageId, so two wrappers of the same package compare equal. OperatingSystem and
 * ProcessorArchitecture turn numeric version and architecture codes into friendly names, leaving
 * the name null when a code is not in their table.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CommonFramework.Logging;
    using Model = ServiceContracts.Sccm;

    public class SoftwareGalleryApplication : IEquatable<SoftwareGalleryApplication>
    {
        /// <summary>
        /// Nothing is cached; Title, Size and SupportedPlatforms read InstallableItem and its
        /// nested rules on every access, so those must be non-null.
        /// </summary>
        private readonly Model.SystemsManagementCatalogApplication _applicationModel; // SERVER OBJECT

        /// <summary>
        /// Decimal megabytes: 2,500,000 bytes gives 2.50MB.
        /// </summary>
        private const double BytesPerMegaByte = 1000000.0;
        private const string MegaBytesUnitString = "MB";

        public SoftwareGalleryApplication(Model.SystemsManagementCatalogApplication catalogApplication)
        {
            this._applicationModel = catalogApplication;
        }

        /// <summary>
        /// new Guid throws FormatException when PackageId is not GUID text, and it is parsed again
        /// on every access.
        /// </summary>
        public Guid Id => new Guid(this._applicationModel.Properties.PackageId);

        public string Title
        {
            get
            {
                string nameTitle = this._applicationModel.LocalizedProperties.DisplayTitle;
                string versionTitle = this._applicationModel.InstallableItem.ApplicabilityRules.IsInstallable.ProductVersion;
                // For example, "Tool" and "2.1" give "Tool 2.1"; the space is added even when the
                // version is empty.
                return $"{nameTitle} {versionTitle}";
            }
        }

        public string Description => this._applicationModel.LocalizedProperties.Description;

        /// <summary>
        /// Takes the text after the last '='; "page?id=123" gives "123", and a URL without '=' is
        /// returned whole.
        /// </summary>
        public string DriverId => this._applicationModel.Properties.MoreInfoUrl.Split("=".ToCharArray()).Last();

        public string Architecture
        {
            get
            {
                if (this.SupportedPlatforms?.Values != null)
                {
                    // Architecture names are flattened across all operating systems and reduced to
                    // distinct values, and a null name counts as one value.
                    var distinctArchitectures =
                       this.SupportedPlatforms.Values.SelectMany(architectureObject => architectureObject).Select(architecture => architecture.Architecture).Distinct();
                    // Zero or one distinct name returns that name or null; two or more, such as
                    // x86 and x64, return "Both".
                    return distinctArchitectures.Count() <= 1 ? distinctArchitectures.FirstOrDefault() : "Both";
                }

                return null;
            }
        }

        public DateTime? CreateDate => this._applicationModel.Properties.CreationDate;

        public string Size
        {
            get
            {
                double sizeInMb = this._applicationModel.InstallableItem.OriginFile.Size / BytesPerMegaByte;
                // N2 formatting uses the current culture's group and decimal separators.
                return $"{sizeInMb:N2}{MegaBytesUnitString}";
            }
        }

        public bool? IsRetired => this._applicationModel.Properties.PublicationState == Model.ApplicationPublicationState.EXPIRED.ToString();

        /// <summary>
        /// Null when there is no superseded package object; otherwise true only when it holds at
        /// least one id.
        /// </summary>
        public bool? DoesSupersede => this._applicationModel.SupersededPackages == null ? (bool?)null : this._applicationModel.SupersededPackages.PackageId.Length > 0;

        [DisplayName("Installable")]
        public bool? IsInstallable => false;

        public Dictionary<OperatingSystem, List<ProcessorArchitecture>> SupportedPlatforms
        {
            get
            {
                // Only the Items of the top-level And node are examined; without that node the map
                // is empty.
                var andOr = this._applicationModel.InstallableItem.ApplicabilityRules.IsInstallable.And;

                return (andOr == null) ? new Dictionary<OperatingSystem, List<ProcessorArchitecture>>() : this.GetSupportedPlatforms(andOr.Items);
            }
        }

        public bool Equals(SoftwareGalleryApplication softwareGalleryApplication)
        {
            // Match by Id only, so other fields can differ.
            return softwareGalleryApplication != null && this.Id == softwareGalleryApplication.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// This takes an argument and hashes the given instance; hash-based collections use the
        /// parameterless override above.
        /// </summary>
        public int GetHashCode(SoftwareGalleryApplication softwareGalleryApplication)
        {
            if (softwareGalleryApplication == null)
            {
                var message = "Warning: Failed to GetHashCode for SoftwareGalleryApplication due to null reference: softwareGalleryApplication.";
                Log.Write(LogLevelEnum.Warning, "SGA-GHC01", message);
                throw new ArgumentNullException(message);
            }

            return softwareGalleryApplication.Id.GetHashCode();
        }

        /// <summary>
        /// WmiQuery rules are skipped, AndOr expands each child of its And list, AndOrAnd adds one
        /// entry, a bare WindowsVersion adds both x86 and x64, and any other rule type is ignored.
        /// </summary>
        private Dictionary<OperatingSystem, List<ProcessorArchitecture>> GetSupportedPlatforms(IEnumerable<object> installRules)
        {
            var supportedPlatforms = new Dictionary<OperatingSystem, List<ProcessorArchitecture>>();

            foreach (var rule in installRules)
            {
                if (rule is Model.WmiQuery)
                {
                    continue;
                }

                if (rule is Model.AndOr andOr)
                {
                    if (andOr.And == null)
                    {
                        continue;
                    }

                    foreach (var installRule in andOr.And)
                    {
                        var os = this.ToOperatingSystem(installRule.WindowsVersion);
                        var arch = new ProcessorArchitecture();
                        var processor = installRule.Processor ?? new Model.Processor();
                        // A missing Processor is replaced by a new one so the read does not fail;
                        // an Architecture of 0 maps to x86, since X86 is 0.
                        ushort queryArch = processor.Architecture == 0 ? (ushort)0 : (ushort)processor.Architecture;

                        arch.SetArchitecture(queryArch);

                        this.AddSupportedPlatform(supportedPlatforms, os, arch);
                    }

                    continue;
                }

                if (rule is Model.AndOrAnd andOrAnd)
                {
                    var os = this.ToOperatingSystem(andOrAnd.WindowsVersion);
                    var arch = new ProcessorArchitecture();
                    var processor = andOrAnd.Processor ?? new Model.Processor();
                    ushort queryArch = processor.Architecture == 0? (ushort)0 : (ushort)processor.Architecture;

                    arch.SetArchitecture(queryArch);

                    this.AddSupportedPlatform(supportedPlatforms, os, arch);
                    continue;
                }

                if (rule is Model.WindowsVersion windowsVersion)
                {
                    var os = this.ToOperatingSystem(windowsVersion);
                    var arch = new ProcessorArchitecture();

                    // A version rule with no processor is treated as valid on both x86 and x64,
                    // giving two entries under one key.
                    arch.SetArchitecture((ushort)ProcessorArchitecture.Architectures.X86);
                    this.AddSupportedPlatform(supportedPlatforms, os, arch);

                    arch = new ProcessorArchitecture();
                    arch.SetArchitecture((ushort)ProcessorArchitecture.Architectures.X64);
                    this.AddSupportedPlatform(supportedPlatforms, os, arch);
                }
            }

            return supportedPlatforms;
        }

        private OperatingSystem ToOperatingSystem(Model.WindowsVersion windowsVersion)
        {
            // A null version gives an operating system whose Version stays null.
            var os = new OperatingSystem();

            if (windowsVersion == null)
            {
                return os;
            }

            os.SetVersion(windowsVersion.MajorVersion, windowsVersion.MinorVersion);

            return os;
        }

        private void AddSupportedPlatform(Dictionary<OperatingSystem, List<ProcessorArchitecture>> supportedPlatforms, OperatingSystem os, ProcessorArchitecture arch)
        {
            // OperatingSystem does not override equality, so keys match by reference; only the
            // WindowsVersion branch, which reuses one instance, adds a second architecture to an
            // existing list.
            if (!supportedPlatforms.Keys.Contains(os))
            {
                supportedPlatforms.Add(os, new List<ProcessorArchitecture> { arch });
            }
            else
            {
                supportedPlatforms[os].Add(arch);
            }
        }
    }

    /// <summary>
    /// Holds a friendly Windows name looked up from a major and minor version number; the name
    /// stays null when there is no match.
    /// </summary>
    public class OperatingSystem
    {
        #region OperatingSystem Class Friendly Names

        // ... I.E. (Major.Minor) 6.3 is '6' + '0.3' and both Major and Minor are < 10, so it can be concatenated, and
        // ... equals 6.3 and can look up Windows version...
        // ... I.E. (Major.Minor) 10.18 can NOT be '10' + '0.18' because Minor version number is greater than 9!
        private const double MinorVersionMultiplier = .1;

        private readonly Dictionary<double?, string> _supportedOses = new Dictionary<double?, string>
        {
            { 5, "Windows 2000" },
            { 5.1, "Windows XP" },
            { 5.2, "Windows XP x64 to Server 2003 R2" },
            { 6, "Windows Vista / Server 2008" },
            { 6.1, "Windows 7 / Server 2008 R2" },
            { 6.2, "Windows 8 / Server 2012" },
            { 6.3, "Windows 8.1 / Server 2012 R2" },
            { 10, "Windows 10 / Server 2016 - 2019" },
        };

        public string Version { get; private set; }

        public void SetVersion(byte? majorVersion, byte? minorVersion)
        {
            // Lifted byte? arithmetic gives null if either part is null. Major 6 and minor 3 give
            // 6.3, which finds "Windows 8.1 / Server 2012 R2"; major 6 and minor 10 give 7, which
            // is not in the table.
            var windowsVersion = majorVersion + (MinorVersionMultiplier * minorVersion);

            // An unmatched version leaves Version unchanged.
            if (windowsVersion != null && this._supportedOses.ContainsKey(windowsVersion))
            {
                this.Version = this._supportedOses[windowsVersion];
            }
        }
        #endregion OperatingSystem Class friendly names
    }

    /// <summary>
    /// Holds a friendly processor name looked up from a numeric architecture code.
    /// </summary>
    public class ProcessorArchitecture
    {
        #region ProcessorArchitecture Class Friendly Architecture Names
        public enum Architectures : int
        {
            X86 = 0,
            Arm = 5,
            Itanium = 6,
            X64 = 9,
            ArmX64 = 12,
            Unknown = 65535,
        }

        private readonly Dictionary<ushort?, string> _architectures = new Dictionary<ushort?, string>
        {
            { (ushort)Architectures.X86, "x86" },
            { (ushort)Architectures.Arm, "Arm" },
            { (ushort)Architectures.Itanium, "Itanium" },
            { (ushort)Architectures.X64, "x64" },
            { (ushort)Architectures.ArmX64, "Arm x64" },
            { (ushort)Architectures.Unknown, "Unknown" },
        };

        public string Architecture { get; private set; }

        /// <summary>
        /// A code of 9 gives "x64" and 0 gives "x86"; a code not in the table, or null, leaves
        /// Architecture null.
        /// </summary>
        public void SetArchitecture(ushort? architecture)
        {
            if (architecture != null && this._architectures.ContainsKey(architecture))
            {
                this.Architecture = this._architectures[architecture];
            }
        }
        #endregion ProcessorArchitecture Class friendly names
    }
}
