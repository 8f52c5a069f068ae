// Stands in for the ConfigMgr console as the host of extension dialogs. The console connects to
// the site server it was last connected to (HKLM\SOFTWARE\Microsoft\ConfigMgr10\AdminUI\Connection,
// value Server), creates the extension's dialog class, hands it the connection, its form and page
// data, calls Initialize and shows it modally. This host does the same with a dialog class named on
// its command line, against the SMS provider stand-in (the WMI_REPOSITORY repository).
//
//   AdminConsole.exe ASSEMBLY DIALOG-CLASS [--server NAME] [--dialog-id ID] [--reg KEY\NAME=VALUE]... [--do STEP]... [--answer BUTTON]... [--timeout SECONDS]
//
// --dialog-id is the id the console gives the dialog in its page data (by default the class name);
// a dialog may act on it, e.g. the driver library import opens in WinPE mode as WinPEDriverLibraryImport.
//
// --reg writes a registry value of the console machine before the dialog starts (a setting the
// suite's installer or its user would have left there), e.g.
//   --reg "HKEY_CURRENT_USER\Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions\LogLocation=/var/log/cis"
//
// A create-task-sequence dialog (the OEM kit's, whose constructor takes the connection, the current
// task sequence XML, the vendor registry key and the template file) is created with them when
// --task-sequence-xml FILE is given, with --vendor-key KEY and --template FILE.
//
// Without --do the dialog is left to the user. Each --do is a step of a scripted user, run in order
// when its form is open and its control is visible and enabled (forms the dialog opens while it
// initializes, such as a permissions form, included):
//   Form.control=value   set a text box, combo box, check box, radio button or checked list box
//                        (comma-separated items to check)
//   Form.control         click a button or link
//   Form.control?        print the control's text
//   Form.grid[row,column]=true|false   tick or clear a check box cell of a DataGridView as a
//                        user's click does (it becomes the current cell, in edit mode, and the
//                        grid raises its mouse, CellClick and CellContentClick events); the row
//                        by its number or the text of one of its cells, the column by its number,
//                        name or header. Form.grid[row,column]? prints the cell's value.
// Message boxes are printed and answered with the next --answer (else OK, else their first button).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;

namespace Microsoft.ConfigurationManagement.AdminConsole.Host
{
    public static class Program
    {
        public const string ConnectionKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10\AdminUI\Connection";
        public const string SetupKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10\Setup";

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AdminConsole.exe ASSEMBLY DIALOG-CLASS [--server NAME] [--dialog-id ID] [--reg KEY\\NAME=VALUE]... [--do STEP]... [--answer BUTTON]... [--timeout SECONDS]");
                return 1;
            }
            string server = null;
            string dialogId = null;
            var steps = new List<string>();
            var answers = new List<string>();
            int? timeout = null;
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server": server = args[i + 1]; break;
                    case "--reg":
                        string setting = args[i + 1];
                        int equals = setting.IndexOf('=');
                        int lastSeparator = setting.LastIndexOf('\\', equals);
                        Registry.SetValue(setting.Substring(0, lastSeparator), setting.Substring(lastSeparator + 1, equals - lastSeparator - 1), setting.Substring(equals + 1));
                        break;
                    case "--task-sequence-xml": TaskSequenceXmlFile = args[i + 1]; break;
                    case "--vendor-key": VendorKey = args[i + 1]; break;
                    case "--template": TemplateFile = args[i + 1]; break;
                    case "--do":
                        if (args[i + 1].IndexOf('.') <= 0)
                        {
                            Console.Error.WriteLine("bad step " + args[i + 1] + ": a step is Form.control, Form.control=value or Form.control?");
                            return 1;
                        }
                        steps.Add(args[i + 1]);
                        break;
                    case "--dialog-id": dialogId = args[i + 1]; break;
                    case "--answer": answers.Add(args[i + 1]); break;
                    case "--timeout": timeout = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 1;
                }
            }

            // The console keeps the server it connects to and its install folder in the registry,
            // where the extensions read them.
            server = server ?? Registry.GetValue(ConnectionKey, "Server", null) as string ?? Dns.GetHostName();
            Registry.SetValue(ConnectionKey, "Server", server);
            if (Registry.GetValue(SetupKey, "UI Installation Directory", null) == null)
            {
                Registry.SetValue(SetupKey, "UI Installation Directory", AppDomain.CurrentDomain.BaseDirectory);
            }

            WqlConnectionManager connection = new WqlConnectionManager();
            try
            {
                connection.Connect(server);
            }
            catch (SmsException ex)
            {
                Console.Error.WriteLine("Cannot connect to the site server " + server + ": " + ex.Message);
                return 1;
            }

            // Like the console's bin folder, the dialog's folder holds the libraries it needs; a
            // library is taken in the version found there.
            string dialogFolder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(dialogFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            // The user is there before the dialog: a dialog may open forms while it initializes.
            ScriptedUser user = steps.Count > 0 || answers.Count > 0 || timeout != null ? new ScriptedUser(steps, answers, timeout ?? 120) : null;
            user?.Start();
            Form dialog = CreateDialog(assembly, args[1], connection, dialogId);
            DialogResult result = dialog?.ShowDialog() ?? DialogResult.None;
            Console.WriteLine("DialogResult: " + result);
            dialog?.Dispose();
            connection.Close();
            if (user != null && !user.Finished)
            {
                Console.WriteLine("Steps not done: " + string.Join("; ", user.RemainingSteps));
                return 2;
            }
            return 0;
        }

        // The current task sequence XML file, vendor registry key and template file of a
        // create-task-sequence dialog.
        public static string TaskSequenceXmlFile;
        public static string VendorKey;
        public static string TemplateFile;

        /// <summary>
        /// Creates the dialog as the console does: by its class, with the page data when its
        /// constructor takes them, then connected and initialized when it is a console dialog.
        /// The page data carry the dialog id (the console's id of the dialog, else its class
        /// name). Null when Initialize fails: the console shows no such dialog.
        /// </summary>
        public static Form CreateDialog(Assembly assembly, string className, ConnectionManagerBase connection, string dialogId = null)
        {
            Type type = assembly.GetType(className, true);
            SmsPageData pageData = new SmsPageData(dialogId ?? className);
            ConstructorInfo withPageData = type.GetConstructor(new[] { typeof(SmsPageData) });
            ConstructorInfo withTaskSequence = type.GetConstructor(new[] { typeof(ConnectionManagerBase), typeof(System.Xml.XmlDocument), typeof(string), typeof(string) });
            if (TaskSequenceXmlFile != null && withTaskSequence != null)
            {
                var currentTaskSequenceXml = new System.Xml.XmlDocument();
                currentTaskSequenceXml.Load(TaskSequenceXmlFile);
                return (Form)withTaskSequence.Invoke(new object[] { connection, currentTaskSequenceXml, VendorKey, TemplateFile });
            }
            Form dialog = (Form)(withPageData != null ? withPageData.Invoke(new object[] { pageData }) : Activator.CreateInstance(type));
            SmsCustomDialog consoleDialog = dialog as SmsCustomDialog;
            if (consoleDialog != null)
            {
                consoleDialog.ConnectionManager = connection;
                if (!consoleDialog.Initialize(assembly, new SmsFormData(), pageData))
                {
                    return null;
                }
            }
            return dialog;
        }
    }
}
