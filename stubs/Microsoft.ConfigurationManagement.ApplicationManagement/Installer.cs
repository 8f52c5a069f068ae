// Stand-in for the ConfigMgr SDK's application model (Microsoft.ConfigurationManagement.ApplicationManagement):
// installers, detection, content and exit codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    public enum DetectionMethod
    {
        ProductCode,
        Script,
        Enhanced,
    }

    public enum ScriptLanguage
    {
        PowerShell,
        VBScript,
        JavaScript,
    }

    public enum ExitCodeClass
    {
        Success,
        Failure,
        SoftReboot,
        HardReboot,
        FastRetry,
    }

    public partial class ExitCode
    {
        public int Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ExitCodeClass Class { get; set; }
    }

    public partial class Script
    {
        public string Text { get; set; }

        public string Language { get; set; }
    }

    public abstract partial class Installer
    {
        public List<Content> Contents { get; } = new List<Content>();

        public List<ExitCode> ExitCodes { get; set; } = new List<ExitCode>
        {
            new ExitCode { Code = 0, Class = ExitCodeClass.Success },
            new ExitCode { Code = 1707, Class = ExitCodeClass.Success },
            new ExitCode { Code = 3010, Class = ExitCodeClass.SoftReboot },
            new ExitCode { Code = 1641, Class = ExitCodeClass.HardReboot },
            new ExitCode { Code = 1618, Class = ExitCodeClass.FastRetry },
        };
    }

    public partial class ScriptInstaller : Installer
    {
        public string ProductCode { get; set; }

        public string ProductVersion { get; set; }

        public DetectionMethod DetectionMethod { get; set; }

        public string InstallCommandLine { get; set; }

        public string UninstallCommandLine { get; set; }

        public Script DetectionScript { get; set; }

        public ContentRef InstallContent { get; set; }

        public EnhancedDetectionMethod EnhancedDetectionMethod { get; set; }
    }

    public partial class EnhancedDetectionMethod
    {
        public List<Setting> Settings { get; } = new List<Setting>();

        public Rule Rule { get; set; }
    }

    /// <summary>Content files taken from a source folder.</summary>
    public partial class Content
    {
        public Content(string location)
        {
            Id = "Content_" + Guid.NewGuid().ToString("D");
            Location = location;
        }

        public string Id { get; }

        public string Location { get; }

        public List<string> Files { get; } = new List<string>();
    }

    public partial class ContentRef
    {
        public ContentRef(Content content)
        {
            Id = content.Id;
        }

        public string Id { get; }
    }

    public static partial class ContentImporter
    {
        /// <summary>Content listing the files below the folder.</summary>
        public static Content CreateContentFromFolder(string folder)
        {
            var content = new Content(folder);
            // Each file is recorded only as its path relative to the folder, with no size or hash,
            // unlike the SDK's importer, which describes every content file with those details.
            content.Files.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => f.Substring(folder.Length).TrimStart('\\', '/')));
            return content;
        }
    }
}
