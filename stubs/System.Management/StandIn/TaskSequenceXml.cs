// Stand-in for the ConfigMgr SMS provider: turns task-sequence XML (<sequence> with <group> and
// <step> elements) into an SMS_TaskSequence object with its Steps, and back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace System.Management.StandIn
{
    internal static partial class TaskSequenceXml
    {
        internal static WmiObject Parse(string xml)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException e)
            {
                throw new ManagementException(ManagementStatus.InvalidParameter, "The task sequence XML cannot be read: " + e.Message);
            }
            XmlElement sequence = doc.DocumentElement.Name == "sequence" ? doc.DocumentElement : (XmlElement)doc.SelectSingleNode("//sequence");
            if (sequence == null)
            {
                throw new ManagementException(ManagementStatus.InvalidParameter, "The XML holds no <sequence>.");
            }
            var ts = new WmiObject("SMS_TaskSequence", null);
            ts["Steps"] = Steps(sequence);
            return ts;
        }

        private static object[] Steps(XmlElement parent)
        {
            var steps = new List<object>();
            foreach (XmlElement e in parent.ChildNodes.OfType<XmlElement>())
            {
                WmiObject step;
                if (e.Name == "group")
                {
                    step = new WmiObject("SMS_TaskSequence_Group", null);
                    step["Steps"] = Steps(e);
                }
                else if (e.Name == "step")
                {
                    step = new WmiObject(e.GetAttribute("type").Length > 0 ? e.GetAttribute("type") : "SMS_TaskSequence_Action", null);
                    foreach (XmlElement v in e.SelectNodes("defaultVarList/variable").OfType<XmlElement>())
                    {
                        string property = v.GetAttribute("property").Length > 0 ? v.GetAttribute("property") : v.GetAttribute("name");
                        step[property] = v.InnerText;
                    }
                    if (e["action"] != null)
                    {
                        step["ActionCommandLine"] = e["action"].InnerText;
                    }
                }
                else
                {
                    continue;
                }
                step["Name"] = e.GetAttribute("name");
                step["Description"] = e.GetAttribute("description");
                step["Enabled"] = e.GetAttribute("disable") != "true";
                step["ContinueOnError"] = e.GetAttribute("continueOnError") == "true";
                if (e.HasAttribute("runIn")) step["SupportedEnvironment"] = e.GetAttribute("runIn");
                if (e.HasAttribute("successCodeList")) step["SuccessCodes"] = e.GetAttribute("successCodeList").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(c => (object)long.Parse(c)).ToArray();
                // The condition is kept as the raw inner XML of the condition element under a
                // ConditionXml property, whereas the SMS provider gives a step a Condition
                // property that holds an embedded SMS_TaskSequence_Condition object.
                if (e["condition"] != null) step["ConditionXml"] = e["condition"].InnerXml;
                steps.Add(step);
            }
            return steps.ToArray();
        }

        internal static string Write(WmiObject taskSequence)
        {
            var doc = new XmlDocument();
            XmlElement sequence = doc.CreateElement("sequence");
            sequence.SetAttribute("version", "3.00");
            doc.AppendChild(sequence);
            WriteSteps(doc, sequence, taskSequence["Steps"] as object[]);
            return doc.OuterXml;
        }

        private static void WriteSteps(XmlDocument doc, XmlElement parent, object[] steps)
        {
            foreach (WmiObject step in (steps ?? new object[0]).OfType<WmiObject>())
            {
                bool group = step["Steps"] is object[] || step.ClassName == "SMS_TaskSequence_Group";
                XmlElement e = doc.CreateElement(group ? "group" : "step");
                if (!group) e.SetAttribute("type", step.ClassName);
                e.SetAttribute("name", step["Name"] as string ?? string.Empty);
                e.SetAttribute("description", step["Description"] as string ?? string.Empty);
                if (step["ContinueOnError"] is bool coe && coe) e.SetAttribute("continueOnError", "true");
                if (step["Enabled"] is bool en && !en) e.SetAttribute("disable", "true");
                if (step["SupportedEnvironment"] is string runIn) e.SetAttribute("runIn", runIn);
                if (step["SuccessCodes"] is object[] codes) e.SetAttribute("successCodeList", string.Join(" ", codes));
                parent.AppendChild(e);
                if (group)
                {
                    WriteSteps(doc, e, step["Steps"] as object[]);
                    continue;
                }
                if (step["ActionCommandLine"] is string action)
                {
                    e.AppendChild(doc.CreateElement("action")).InnerText = action;
                }
                if (step["ConditionXml"] is string condition)
                {
                    e.AppendChild(doc.CreateElement("condition")).InnerXml = condition;
                }
                XmlElement vars = doc.CreateElement("defaultVarList");
                foreach (string name in step.Names.Where(n => !_stepProperties.Contains(n, StringComparer.OrdinalIgnoreCase)))
                {
                    XmlElement v = doc.CreateElement("variable");
                    v.SetAttribute("name", name);
                    v.SetAttribute("property", name);
                    v.InnerText = Convert.ToString(step[name], System.Globalization.CultureInfo.InvariantCulture);
                    vars.AppendChild(v);
                }
                if (vars.HasChildNodes) e.AppendChild(vars);
            }
        }

        private static readonly string[] _stepProperties = { "Name", "Description", "Enabled", "ContinueOnError", "SupportedEnvironment", "SuccessCodes", "ActionCommandLine", "ConditionXml", "Steps" };
    }
}
