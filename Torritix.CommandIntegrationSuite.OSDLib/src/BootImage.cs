using System;
using System.Collections.Generic;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    /// <summary>
    /// A ConfigMgr boot image package (SMS_BootImagePackage) as the OSD helpers read it. The name it
    /// was read under is kept as SourceName, since the helpers give Name a generated value for the
    /// image they create from it.
    /// </summary>
    public class BootImage
    {
        public BootImage(string name, string architecture)
        {
            Name = name;
            SourceName = name;
            SetArchitectureUsingCode(architecture);
            TorritixDriverVersionList = new List<string>();
        }

        public string Name { get; set; }

        public string SourceName { get; set; }

        public string Architecture { get; set; }

        public string Description { get; set; }

        public Version OSVersion { get; set; }

        public string SourceOSVersion { get; set; }

        public string PackageID { get; set; }

        public string PkgPath { get; set; }

        public string PkgSourcePath { get; set; }

        public string SourcePkgSourcePath { get; set; }

        public List<string> TorritixDriverVersionList { get; set; }

        /// <summary>
        /// Sets Architecture from the provider's value: a processor architecture code (0 x86,
        /// 6 ia64, 9 x64) becomes its name; a name is kept as it is.
        /// </summary>
        public void SetArchitectureUsingCode(string architectureCode)
        {
            switch ((architectureCode ?? string.Empty).Trim())
            {
                case "0":
                    Architecture = "x86";
                    break;
                case "6":
                    Architecture = "ia64";
                    break;
                case "9":
                    Architecture = "x64";
                    break;
                default:
                    Architecture = architectureCode;
                    break;
            }
        }

        public override string ToString()
        {
            return String.Format("{0} ({1})", SourceName, Architecture);
        }
    }
}
