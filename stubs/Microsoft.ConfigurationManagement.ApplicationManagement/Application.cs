// Stand-in for the ConfigMgr SDK's application model (Microsoft.ConfigurationManagement.ApplicationManagement):
// an application, its display information and deployment types.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;

[assembly: InternalsVisibleTo("AdminUI.AppManFoundation")]

namespace Microsoft.ConfigurationManagement.ApplicationManagement
{
    public partial class ObjectId
    {
        public ObjectId(string scope, string name)
        {
            Scope = scope;
            Name = name;
        }

        public string Scope { get; }

        public string Name { get; }

        public override string ToString() => Scope + "/" + Name;
    }

    /// <summary>An object with an authoring scope, a logical name and a revision.</summary>
    public abstract partial class NamedObject
    {
        /// <summary>The scope new objects get (ScopeId_&lt;site GUID&gt;).</summary>
        public static string DefaultScope { get; set; }

        protected NamedObject(ObjectId id)
        {
            Id = id;
        }

        public ObjectId Id { get; protected set; }

        public string Scope => Id?.Scope;

        public string Name => Id?.Name;

        public int? Version { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }

    public partial class Application : NamedObject
    {
        public Application(ObjectId id)
            : base(id)
        {
        }

        public string Publisher { get; set; }

        public string SoftwareVersion { get; set; }

        public string ReleaseDate { get; set; }

        public bool AutoInstall { get; set; }

        public bool DownloadDelta { get; set; }

        public bool AutoDistribute { get; set; }

        public AppDisplayInfoCollection DisplayInfo { get; } = new AppDisplayInfoCollection();

        public List<DeploymentType> DeploymentTypes { get; } = new List<DeploymentType>();

        /// <summary>Checks what the site requires of an application before it is stored.</summary>
        public void Validate()
        {
            var problems = new List<string>();
            if (Id == null || string.IsNullOrEmpty(Scope) || string.IsNullOrEmpty(Name)) problems.Add("the application has no scope or name");
            if (string.IsNullOrEmpty(Title)) problems.Add("the application has no title");
            if (DisplayInfo.Count == 0) problems.Add("the application has no display information");
            foreach (DeploymentType dt in DeploymentTypes.Where(d => d.Installer == null))
            {
                problems.Add("deployment type '" + dt.Title + "' has no installer");
            }
            if (problems.Count > 0)
            {
                throw new InvalidOperationException("The application is not valid: " + string.Join("; ", problems) + ".");
            }
        }
    }

    public partial class AppDisplayInfo
    {
        public string Title { get; set; }

        public string Language { get; set; }

        public string Publisher { get; set; }

        public string Description { get; set; }

        public string InfoUrlText { get; set; }
    }

    public partial class AppDisplayInfoCollection : List<AppDisplayInfo>
    {
        public string DefaultLanguage { get; set; }
    }

    public partial class DeploymentType : NamedObject
    {
        public DeploymentType(Installer installer, string technology, string hostType)
            : base(new ObjectId(DefaultScope, "DeploymentType_" + Guid.NewGuid().ToString("D")))
        {
            Installer = installer;
            Technology = technology;
            HostType = hostType;
            Version = 1;
        }

        public Installer Installer { get; }

        public string Technology { get; }

        public string HostType { get; }

        public List<Rule> Requirements { get; } = new List<Rule>();

        public List<DeploymentTypeRule> Supersedes { get; } = new List<DeploymentTypeRule>();

        /// <summary>Gives a deployment type read back from storage its stored identity.</summary>
        internal void SetId(ObjectId id)
        {
            Id = id;
        }
    }
}
