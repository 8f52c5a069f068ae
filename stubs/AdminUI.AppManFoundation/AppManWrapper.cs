// Stand-in for the ConfigMgr console's AdminUI.AppManFoundation: an application-model object and
// the SMS_Application instance that stores it. The application travels in SDMPackageXML; storing
// a changed application makes a new revision (CIVersion + 1, the older one no longer IsLatest).
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules;

namespace Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation
{
    public partial class AppManWrapper
    {
        private AppManWrapper(WqlConnectionManager connection, IResultObject resultObject)
        {
            Connection = connection;
            InnerResultObject = resultObject;
        }

        internal WqlConnectionManager Connection { get; }

        /// <summary>The application-model object (an Application).</summary>
        public object InnerAppManObject { get; set; }

        /// <summary>The SMS_Application instance; ApplicationFactory.PrepareResultObject fills it.</summary>
        public IResultObject InnerResultObject { get; private set; }

        public static object Create(WqlConnectionManager connection, ApplicationFactory factory)
        {
            return new AppManWrapper(connection, connection.CreateInstance("SMS_Application"));
        }

        /// <summary>Wraps a stored SMS_Application; InnerAppManObject is read from its SDMPackageXML.</summary>
        public static object WrapExisting(IResultObject resultObject, ApplicationFactory factory)
        {
            if (resultObject == null)
            {
                return null;
            }
            var wrapper = new AppManWrapper(null, resultObject);
            string xml = resultObject["SDMPackageXML"].StringValue;
            wrapper.InnerAppManObject = string.IsNullOrEmpty(xml) ? null : SdmPackageXml.Read(xml);
            return wrapper;
        }
    }

    public partial class ApplicationFactory
    {
        /// <summary>Writes the wrapped application into the wrapper's SMS_Application instance.</summary>
        public void PrepareResultObject(AppManWrapper wrapper)
        {
            var app = (Application)wrapper.InnerAppManObject;
            IResultObject result = wrapper.InnerResultObject;
            string modelName = app.Scope + "/" + app.Name;
            int revision = 1;
            IResultObject older = wrapper.Connection.QueryProcessor.ExecuteQuery(
                "SELECT * FROM SMS_Application WHERE ModelName = '" + modelName.Replace("\\", "\\\\").Replace("'", "\\'") + "' AND IsLatest = TRUE");
            foreach (IResultObject previous in older)
            {
                revision = Math.Max(revision, previous["CIVersion"].IntegerValue + 1);
                previous["IsLatest"].BooleanValue = false;
                previous.Put();
            }
            result["ModelName"].StringValue = modelName;
            result["CI_UniqueID"].StringValue = modelName + "/" + revision.ToString(CultureInfo.InvariantCulture);
            result["CIVersion"].IntegerValue = revision;
            result["IsLatest"].BooleanValue = true;
            result["IsExpired"].BooleanValue = false;
            result["IsEnabled"].BooleanValue = true;
            result["IsSuperseding"].BooleanValue = app.DeploymentTypes.Any(d => d.Supersedes.Count > 0);
            result["IsSuperseded"].BooleanValue = false;
            result["LocalizedDisplayName"].StringValue = app.Title;
            result["LocalizedDescription"].StringValue = app.Description;
            result["Manufacturer"].StringValue = app.Publisher;
            result["SoftwareVersion"].StringValue = app.SoftwareVersion;
            result["NumberOfDeploymentTypes"].IntegerValue = app.DeploymentTypes.Count;
            result["SDMPackageXML"].StringValue = SdmPackageXml.Write(app);
        }
    }

    /// <summary>The application as SDMPackageXML text, in the plain form this stand-in reads back.</summary>
    internal static class SdmPackageXml
    {
        internal static string Write(Application app)
        {
            var root = new XElement("AppMgmtDigest",
                new XElement("Application",
                    new XAttribute("AuthoringScopeId", app.Scope ?? string.Empty),
                    new XAttribute("LogicalName", app.Name ?? string.Empty),
                    new XAttribute("Version", app.Version ?? 1),
                    new XElement("Title", app.Title),
                    new XElement("Description", app.Description),
                    new XElement("Publisher", app.Publisher),
                    new XElement("SoftwareVersion", app.SoftwareVersion),
                    new XElement("ReleaseDate", app.ReleaseDate),
                    new XElement("AutoInstall", app.AutoInstall),
                    new XElement("DisplayInfo", new XAttribute("DefaultLanguage", app.DisplayInfo.DefaultLanguage ?? string.Empty),
                        app.DisplayInfo.Select(d => new XElement("Info",
                            new XAttribute("Language", d.Language ?? string.Empty),
                            new XElement("Title", d.Title), new XElement("Publisher", d.Publisher),
                            new XElement("Description", d.Description), new XElement("InfoUrlText", d.InfoUrlText))))),
                app.DeploymentTypes.Select(dt => new XElement("DeploymentType",
                    new XAttribute("AuthoringScopeId", dt.Scope ?? string.Empty),
                    new XAttribute("LogicalName", dt.Name ?? string.Empty),
                    new XAttribute("Version", dt.Version ?? 1),
                    new XAttribute("Technology", dt.Technology ?? string.Empty),
                    new XAttribute("HostType", dt.HostType ?? string.Empty),
                    new XElement("Title", dt.Title),
                    InstallerElement(dt.Installer as ScriptInstaller),
                    new XElement("Requirements", dt.Requirements.Select(r => new XElement("Rule", new XAttribute("Id", r.RuleId), new XAttribute("Name", r.Name ?? string.Empty)))),
                    new XElement("Supersedes", dt.Supersedes.Select(r => new XElement("Rule", new XAttribute("Id", r.RuleId)))))));
            return root.ToString();
        }

        /// <summary>
        /// Any installer that is not a ScriptInstaller arrives here as null, and XElement skips
        /// null content, so that deployment type is written and read back with no installer. The
        /// real SDMPackageXML serializer also keeps other installer kinds, such as MsiInstaller.
        /// </summary>
        private static XElement InstallerElement(ScriptInstaller installer)
        {
            if (installer == null)
            {
                return null;
            }
            return new XElement("Installer",
                new XElement("ProductCode", installer.ProductCode),
                new XElement("ProductVersion", installer.ProductVersion),
                new XElement("DetectionMethod", installer.DetectionMethod),
                new XElement("InstallCommandLine", installer.InstallCommandLine),
                new XElement("UninstallCommandLine", installer.UninstallCommandLine),
                new XElement("ExitCodes", installer.ExitCodes.Select(e => new XElement("ExitCode", new XAttribute("Code", e.Code), new XAttribute("Class", e.Class)))));
        }

        internal static Application Read(string xml)
        {
            XElement root = XElement.Parse(xml);
            XElement a = root.Element("Application");
            if (a == null)
            {
                return null;
            }
            var app = new Application(new ObjectId((string)a.Attribute("AuthoringScopeId"), (string)a.Attribute("LogicalName")))
            {
                Version = (int?)a.Attribute("Version"),
                Title = (string)a.Element("Title"),
                Description = (string)a.Element("Description"),
                Publisher = (string)a.Element("Publisher"),
                SoftwareVersion = (string)a.Element("SoftwareVersion"),
                ReleaseDate = (string)a.Element("ReleaseDate"),
                AutoInstall = (bool?)a.Element("AutoInstall") ?? false,
            };
            XElement info = a.Element("DisplayInfo");
            app.DisplayInfo.DefaultLanguage = (string)info?.Attribute("DefaultLanguage");
            foreach (XElement i in info?.Elements("Info") ?? Enumerable.Empty<XElement>())
            {
                app.DisplayInfo.Add(new AppDisplayInfo
                {
                    Language = (string)i.Attribute("Language"),
                    Title = (string)i.Element("Title"),
                    Publisher = (string)i.Element("Publisher"),
                    Description = (string)i.Element("Description"),
                    InfoUrlText = (string)i.Element("InfoUrlText"),
                });
            }
            foreach (XElement d in root.Elements("DeploymentType"))
            {
                XElement inst = d.Element("Installer");
                var installer = inst == null ? null : new ScriptInstaller
                {
                    ProductCode = (string)inst.Element("ProductCode"),
                    ProductVersion = (string)inst.Element("ProductVersion"),
                    DetectionMethod = (DetectionMethod)Enum.Parse(typeof(DetectionMethod), (string)inst.Element("DetectionMethod")),
                    InstallCommandLine = (string)inst.Element("InstallCommandLine"),
                    UninstallCommandLine = (string)inst.Element("UninstallCommandLine"),
                    ExitCodes = inst.Element("ExitCodes").Elements().Select(e => new ExitCode
                    {
                        Code = (int)e.Attribute("Code"),
                        Class = (ExitCodeClass)Enum.Parse(typeof(ExitCodeClass), (string)e.Attribute("Class")),
                    }).ToList(),
                };
                var dt = new DeploymentType(installer, (string)d.Attribute("Technology"), (string)d.Attribute("HostType"))
                {
                    Title = (string)d.Element("Title"),
                    Version = (int?)d.Attribute("Version"),
                };
                dt.SetId(new ObjectId((string)d.Attribute("AuthoringScopeId"), (string)d.Attribute("LogicalName")));
                // Supersedes rules are written but not read back here, so an application rebuilt
                // from this XML has no supersedence, unlike one read by the real deserializer.
                // Requirement rules come back with only their Id and name.
                foreach (XElement r in d.Element("Requirements").Elements("Rule"))
                {
                    dt.Requirements.Add(new Rule((string)r.Attribute("Id"), NoncomplianceSeverity.None, new Annotation((string)r.Attribute("Name"), null, null, null), null));
                }
                app.DeploymentTypes.Add(dt);
            }
            return app;
        }
    }
}
