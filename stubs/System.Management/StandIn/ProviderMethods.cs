// Stand-in for the ConfigMgr SMS provider (and WMI providers generally): the class and instance
// methods the code invokes. Each changes the repository as the caller reads it back afterwards and
// returns its out parameters (ReturnValue and the rest) in a __PARAMETERS object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management.StandIn
{
    internal static partial class ProviderMethods
    {
        /// <summary>
        /// Runs className.method; target is the stored instance for an instance method, null for a
        /// static one. Unknown methods fail as WMI fails them.
        /// </summary>
        internal static WmiObject Invoke(WmiRepository repo, WmiNamespace ns, string className, WmiObject target, string method, WmiObject inParams)
        {
            var outParams = new WmiObject("__PARAMETERS", null);
            outParams["ReturnValue"] = 0L;
            // The method is chosen by its name alone, so any class runs it; in WMI, calling a
            // method the class does not define fails.
            switch (method.ToUpperInvariant())
            {
                case "LOADFROMXML":
                    outParams["ReturnValue"] = TaskSequenceXml.Parse(Text(inParams, "Xml"));
                    break;

                case "SETSEQUENCE":
                {
                    WmiObject sequence = Required(inParams, "TaskSequence") as WmiObject;
                    WmiObject package = Required(inParams, "TaskSequencePackage") as WmiObject;
                    package = package.Clone();
                    package["Sequence"] = TaskSequenceXml.Write(sequence);
                    WmiObject stored = repo.Put(ns, package);
                    outParams["SavedTaskSequencePackagePath"] = FullPath(repo, ns, stored);
                    break;
                }

                case "GETSEQUENCE":
                {
                    WmiObject package = Required(inParams, "TaskSequencePackage") as WmiObject;
                    string xml = package["Sequence"] as string ?? Stored(repo, ns, package)?["Sequence"] as string;
                    if (string.IsNullOrEmpty(xml))
                    {
                        throw new ManagementException(ManagementStatus.NotFound, "The task sequence package holds no sequence.");
                    }
                    outParams["TaskSequence"] = TaskSequenceXml.Parse(xml);
                    break;
                }

                case "VALIDATEQUERY":
                    if (!WqlEvaluator.IsValid(Text(inParams, "WQLQuery")))
                    {
                        throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + Text(inParams, "WQLQuery"));
                    }
                    outParams["ReturnValue"] = true;
                    break;

                case "ADDMEMBERSHIPRULE":
                {
                    WmiObject collection = InstanceOf(repo, ns, target);
                    var rule = (Required(inParams, "collectionRule") as WmiObject).Clone();
                    var rules = (collection["CollectionRules"] as object[] ?? new object[0]).ToList();
                    long queryId = rules.OfType<WmiObject>().Select(r => r["QueryID"]).OfType<long>().DefaultIfEmpty(0).Max() + 1;
                    if (rule.ClassName == "SMS_CollectionRuleQuery") rule["QueryID"] = queryId;
                    rules.Add(rule);
                    collection["CollectionRules"] = rules.ToArray();
                    repo.Put(ns, collection);
                    outParams["QueryID"] = queryId;
                    break;
                }

                case "GETSITEID":
                {
                    WmiObject identification = repo.InstancesOf(ns, "SMS_Identification").FirstOrDefault();
                    if (identification == null)
                    {
                        identification = repo.NewInstance(ns, "SMS_Identification");
                        identification["SiteID"] = Guid.NewGuid().ToString("B").ToUpperInvariant();
                        repo.GetClass(ns, "SMS_Identification", true).Instances.Add(identification);
                        repo.Save();
                    }
                    outParams["SiteID"] = identification["SiteID"];
                    break;
                }

                case "SETISEXPIRED":
                {
                    WmiObject app = InstanceOf(repo, ns, target);
                    app["IsExpired"] = inParams["Expired"] is bool expired && expired;
                    repo.Put(ns, app);
                    break;
                }

                case "REFRESHPKGSOURCE":
                {
                    WmiObject package = InstanceOf(repo, ns, target);
                    package["SourceVersion"] = (package["SourceVersion"] as long? ?? 0) + 1;
                    package["LastRefreshTime"] = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now);
                    repo.Put(ns, package);
                    break;
                }

                case "ADDDRIVERCONTENT":
                case "REMOVEDRIVERCONTENT":
                {
                    WmiObject package = InstanceOf(repo, ns, target);
                    object[] ids = inParams["ContentIDs"] as object[] ?? new object[0];
                    WmiClass links = repo.GetClass(ns, "SMS_PackageToContent", true);
                    foreach (object id in ids)
                    {
                        links.Instances.RemoveAll(l => WqlEvaluator.ValuesEqual(l["PackageID"], package["PackageID"]) && WqlEvaluator.ValuesEqual(l["ContentID"], id));
                        if (method.StartsWith("Add", StringComparison.OrdinalIgnoreCase))
                        {
                            var link = repo.NewInstance(ns, "SMS_PackageToContent");
                            link["PackageID"] = package["PackageID"];
                            link["ContentID"] = id;
                            link.Namespace = ns.Key;
                            links.Instances.Add(link);
                        }
                    }
                    repo.Save();
                    break;
                }

                case "CREATEFROMINF":
                case "CREATEFROMOEM":
                {
                    var driver = repo.NewInstance(ns, "SMS_Driver");
                    string file = Text(inParams, method.EndsWith("INF", StringComparison.OrdinalIgnoreCase) ? "INFFile" : "OEMFile");
                    driver["ContentSourcePath"] = Text(inParams, "DriverPath");
                    driver["DriverINFFile"] = file;
                    driver["LocalizedDisplayName"] = IO.Path.GetFileNameWithoutExtension(file);
                    driver["IsEnabled"] = true;
                    // The provider names the driver's CI and records its content (the driver's
                    // folder), which AddDriverContent later puts in a driver package.
                    WmiClass contents = repo.GetClass(ns, "SMS_CIToContent", true);
                    driver["CI_ID"] = repo.InstancesOf(ns, KnownClasses.RootOf("SMS_Driver") ?? "SMS_Driver").Concat(contents.Instances)
                        .Select(o => o["CI_ID"]).OfType<long>().DefaultIfEmpty(0).Max() + 1;
                    var content = repo.NewInstance(ns, "SMS_CIToContent");
                    content["CI_ID"] = driver["CI_ID"];
                    content["ContentID"] = contents.Instances.Select(c => c["ContentID"]).OfType<long>().DefaultIfEmpty(0).Max() + 1;
                    content.Namespace = ns.Key;
                    contents.Instances.Add(content);
                    repo.Save();
                    outParams["Driver"] = driver;
                    outParams["ReturnValue"] = 0L;
                    break;
                }

                // Writes no image and changes nothing, only reporting success, where the real
                // provider method exports the default boot image to the path it is given.
                case "EXPORTDEFAULTBOOTIMAGE":
                    break;

                case "IMPORTINVENTORYREPORT":
                {
                    string mof = Text(inParams, "MofBuffer");
                    WmiClass classes = repo.GetClass(ns, "SMS_InventoryClass", true);
                    foreach (Match m in Regex.Matches(mof, @"SMS_Class_ID\s*\(\s*""(?<id>[^""]+)""\s*\)[^\]]*\]\s*class\s+(?<name>\w+)", RegexOptions.IgnoreCase))
                    {
                        string id = m.Groups["id"].Value;
                        classes.Instances.RemoveAll(c => string.Equals(c["SMSClassID"] as string, id, StringComparison.OrdinalIgnoreCase));
                        var cls = repo.NewInstance(ns, "SMS_InventoryClass");
                        cls["SMSClassID"] = id;
                        cls["ClassName"] = m.Groups["name"].Value;
                        cls["InventoryReportID"] = inParams["InventoryReportID"];
                        cls.Namespace = ns.Key;
                        classes.Instances.Add(cls);
                    }
                    repo.Save();
                    outParams.Remove("ReturnValue");
                    outParams["StatusCode"] = 0L;
                    break;
                }

                default:
                    throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method " + className + "." + method);
            }
            return outParams;
        }

        private static object Required(WmiObject inParams, string name)
        {
            object v = inParams[name];
            if (v == null)
            {
                throw new ManagementException(ManagementStatus.InvalidParameter, "Invalid parameter " + name);
            }
            return v;
        }

        private static string Text(WmiObject inParams, string name) => Required(inParams, name) as string ?? inParams[name].ToString();

        private static WmiObject Stored(WmiRepository repo, WmiNamespace ns, WmiObject obj)
        {
            IList<string> keys = repo.KeysOf(ns, obj.ClassName);
            return keys.Count == 0 || keys.Any(k => obj[k] == null) ? null : repo.Find(ns, new ObjectPathParser(obj.RelativePath(keys)));
        }

        /// <summary>The stored instance an instance method runs on (a copy, written back by Put).</summary>
        private static WmiObject InstanceOf(WmiRepository repo, WmiNamespace ns, WmiObject target)
        {
            WmiObject stored = target == null ? null : Stored(repo, ns, target);
            if (stored == null)
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found");
            }
            return stored.Clone();
        }

        internal static string FullPath(WmiRepository repo, WmiNamespace ns, WmiObject obj)
        {
            string rel = obj.RelativePath(repo.KeysOf(ns, obj.ClassName));
            return (ns.Key.StartsWith("\\\\", StringComparison.Ordinal) ? ns.Key : "\\\\.\\" + ns.Key) + ":" + rel;
        }
    }
}
