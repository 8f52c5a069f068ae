/*
 * Static helpers that read and write text and XML files, either at a given path or through Windows
 * Forms open and save dialogs, read values out of combo boxes and grids, report an assembly's
 * version and file date by reflection, translate constraint operators to and from localized
 * resource text, copy directory trees, hash files, infer the CPU architecture from environment
 * variables and read registry strings. Most failures become a null, false or empty result. The
 * no-dialog methods log a Log.Write entry with a short code, and the dialog methods show a message
 * box. ConvertLocalizedOperatorToEnumString undoes GetLocalizedOperator, and its output names
 * ConstraintOperator members, so it can be passed on to StringToEnum. GetSafeRegistryStringValue
 * calls Is64BitMachine to decide whether a failed lookup is retried through
 * GetRegistryStringValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;

using Torritix.CommonFramework.Logging;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    using System.Management;
    using System.Security.Cryptography;
    using AdminUI.TaskSequenceEditor.UserInterface;
    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;

    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Reads a whole text file into one string without any user interface. Null means the path
        /// was empty, missing or unreadable, while an existing empty file yields "", so callers can
        /// tell the two cases apart.
        /// </summary>
        public static string ImportTextFileNoDialog(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            // File.Exists also returns false for a directory path or when access is denied, so
            // those cases return null here without reaching the logged catch.
            if (!File.Exists(fileName))
            {
                return null;
            }
            else
            {
                string content = string.Empty;

                try
                {
                    FileInfo myFile = new FileInfo(fileName);
                    // OpenText reads the file as UTF-8 text.
                    StreamReader myReader = myFile.OpenText();
                    content = myReader.ReadToEnd();
                    // Close releases the file handle before the content is handed back.
                    myReader.Close();
                    return content;
                }
                catch (Exception ex)
                {
                    // Any read failure, such as a locked file, is logged under this code and
                    // reaches the caller only as null.
                    Log.Write(LogLevelEnum.Error, ex, "IKU-ITFND01");
                    return null;
                }

            }
        }

        /// <summary>
        /// Writes content to fileName, creating the file or replacing an existing one, and returns
        /// true only when the file exists after the writer is closed.
        /// </summary>
        public static bool ExportTextFileNoDialog(string fileName, string content)
        {
            // Null or empty content is refused with false, so this method cannot create an empty
            // file.
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(content))
            {
                return false;
            }
            try
            {
                // The StreamWriter constructor truncates an existing file before anything is
                // written, so a failure during Write can leave the target empty or partial.
                StreamWriter myWriter = new StreamWriter(fileName);
                if (myWriter == null)
                {
                    return false;
                }
                myWriter.Write(content);
                myWriter.Close();
                myWriter.Dispose();
                // Success is judged only by the file being present after the writer is closed.
                if (File.Exists(fileName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from opening or writing, such as a missing directory or a read-only
                // target, are logged under this code and become false.
                Log.Write(LogLevelEnum.Error, ex, "IKU-ETFND01");
                return false;
            }
        }

        /// <summary>
        /// Non-interactive XML file import: Imports (reads) a file as XML only when not used in a user interface-based program
        /// </summary>
        /// <param name="fileName">File Name (path)</param>
        /// <returns>XmlDocument containing imported data</returns>
        public static XmlDocument ImportXmlDocumentNoDialog(string fileName)
        {
            // Same guard as ImportTextFileNoDialog: an empty path or a missing file gives null
            // without any log entry.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            if (!File.Exists(fileName))
            {
                return null;
            }
            else
            {
                string content = string.Empty;
                FileInfo myFile = new FileInfo(fileName);
                // The file is read before the try block, so I/O errors here, such as access denied
                // or a locked file, propagate to the caller instead of becoming null.
                content = myFile.OpenText().ReadToEnd();
                XmlDocument myDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the document are not
                // fetched while the text is parsed.
                myDoc.XmlResolver = null;

                try
                {
                    // LoadXml parses an already decoded string, so the encoding named in the XML
                    // declaration plays no part in reading the bytes; OpenText has already decoded
                    // them.
                    myDoc.LoadXml(content);
                }
                catch (XmlException ex)
                {
                    // Only XmlException is turned into a logged null; any other exception from
                    // parsing still reaches the caller.
                    Log.Write(LogLevelEnum.Error, ex, "IKU-IXDND01");
                    return null;
                }
                return myDoc;
            }
        }

        /// <summary>
        /// Import (read) to XML only
        /// </summary>
        /// <returns></returns>
        public static XmlDocument ImportXmlDocument()
        {
            // The dialog, the read and the parse all sit inside one try. A cancelled dialog and
            // any failure both end as null, and only failures also show a message box.
            try
            {
                string content = string.Empty;
                // Windows Forms file dialogs need a single-threaded apartment thread. Calling this
                // method from another kind of thread throws, and the catch below reports that in a
                // message box.
                OpenFileDialog dialog = new OpenFileDialog();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    FileInfo myFile = new FileInfo(dialog.FileName);
                    content = myFile.OpenText().ReadToEnd();
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.XmlResolver = null;
                    // As in ImportXmlDocumentNoDialog, the resolver is cleared before LoadXml so
                    // that external DTDs and entities are not fetched.
                    myDoc.LoadXml(content);
                    return myDoc;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // ServiceNotification shows the box on the active desktop even though no owner
                // window is given. The exception message follows a line break.
                MessageBox.Show("Exception occurred when trying to import XML.\n" + ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return null;
            }
        }

        /// <summary>
        /// Export text string to text file: Opens SaveFileDialog
        /// </summary>
        /// <param name="content">Text string to store</param>
        /// <returns>File name and path if successful, null if not</returns>
        public static string ExportTextFile(string content)
        {
            try
            {
                // Returns the chosen path after writing, or null on cancel or failure.
                // StreamWriter replaces an existing file, so the dialog's own overwrite prompt is
                // the only question put to the user.
                SaveFileDialog dialog = new SaveFileDialog();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    StreamWriter myWriter = new StreamWriter(dialog.FileName);
                    // A null content writes nothing and leaves an empty file, unlike
                    // ExportTextFileNoDialog, which refuses empty input.
                    myWriter.Write(content);
                    // Close flushes the buffered text to disk, so the path is returned only after
                    // the content has been written.
                    myWriter.Close();
                    return dialog.FileName;
                }
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occurred while trying to export the file.\n" + ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return null;
            }
        }

        /// <summary>
        /// Exports XML to a file: Opens SaveFileDialog
        /// </summary>
        /// <param name="xmlDoc">XmlDocument to store</param>
        /// <returns>Filename and path if successful, null if not</returns>
        public static string ExportXmlFile(XmlDocument xmlDoc)
        {
            try
            {
                // Same flow as ExportTextFile, but the text written is the document's OuterXml.
                SaveFileDialog dialog = new SaveFileDialog();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    StreamWriter myWriter = new StreamWriter(dialog.FileName);
                    // OuterXml is written as a single string with no indentation added. A null
                    // xmlDoc throws here and is reported through the message box below.
                    myWriter.Write(xmlDoc.OuterXml.ToString());
                    myWriter.Close();
                    return dialog.FileName;
                }
                return null;
            }
            catch (Exception ex)
            {
                // A failure after the writer was created can leave a partial file at the chosen
                // path even though null is returned.
                MessageBox.Show("Exception occurred while trying to export the file.\n" + ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return null;
            }
        }

        /// <summary>
        /// Gets the selected value of a combobox. Supports "DropDownList" as well as text-entry "DropDown" type combo boxes
        /// </summary>
        /// <param name="myControl">The combo box control to test</param>
        /// <returns>Returns a string which is the value selected in the combobox</returns>
        public static string GetComboBoxControlValue(ComboBox myControl)
        {
            string value = string.Empty;

            // For both drop-down styles, a chosen list item wins. With no item chosen, a
            // highlighted part of the edit text is preferred over the full Text. Example: a
            // DropDown box with no selected item, text "abc" and "b" highlighted returns "b". A
            // null control throws here.
            if (myControl.DropDownStyle == ComboBoxStyle.DropDownList || myControl.DropDownStyle == ComboBoxStyle.DropDown)
            {
                if (myControl.SelectedItem != null)
                {
                    value = myControl.SelectedItem.ToString();
                }
                else
                {
                    if (!string.IsNullOrEmpty(myControl.SelectedText))
                    {
                        value = myControl.SelectedText;
                    }
                    else
                    {
                        value = myControl.Text;
                    }
                }
            }
            else
            {
                // The remaining style, Simple, ignores SelectedItem and uses only the edit text,
                // again preferring a highlighted portion.
                if (!string.IsNullOrEmpty(myControl.SelectedText))
                {
                    value = myControl.SelectedText;
                }
                else
                {
                    value = myControl.Text;
                }
            }

            return value;
        }


        /// <summary>
        /// Returns true if an existing item is duplicated in the first column of a DataGridView
        /// </summary>
        /// <param name="varName">String to test</param>
        /// <param name="dataGrid">Datagrid to examine</param>
        /// <returns></returns>
        public static bool GridValueExists(string varName, DataGridView dataGrid)
        {
            // Returns true when varName equals one of the trimmed first-column values. A null name
            // or grid, or a grid with no rows, gives false.
            if (varName != null && dataGrid != null)
            {
                if (dataGrid.Rows.Count > 0)
                {
                    List<string> myList = new List<string>();
                    // The loop stops one short of Rows.Count, so the last row is never read. With
                    // one row in total, nothing is collected and the answer is false.
                    for (int i = 0; i < dataGrid.Rows.Count - 1; i++)
                    {
                        try
                        {
                            // A null first cell in any scanned row ends the whole search with
                            // false, even when varName appeared in an earlier row.
                            if (dataGrid.Rows[i].Cells[0].Value != null)
                            {
                                // Cell values are trimmed but varName is not. A cell holding "Name
                                // " matches "Name", but a varName of "Name " can match no trimmed
                                // value.
                                string item = dataGrid.Rows[i].Cells[0].Value.ToString().Trim();

                                if (item != null)
                                {
                                    myList.Add(item);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch (ArgumentException)
                        {
                            // An ArgumentException, or a subclass such as
                            // ArgumentOutOfRangeException, raised while reading a row is answered
                            // with true. Any other exception is logged and answered with false.
                            return true;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, ex, "IKU-GVE01");
                            return false;
                        }
                    }
                    // List.Contains compares strings ordinally and case-sensitively, so "name"
                    // does not match a cell holding "Name".
                    return myList.Contains(varName);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the assembly version (via reflection) for a given Type
        /// </summary>
        /// <param name="type">Type to examine by reflection</param>
        /// <returns>Version number for the file containing this type as its signature</returns>
        public static string GetAssemblyVersion(Type type)
        {
            // Assembly.GetAssembly throws ArgumentNullException for a null type, so only a
            // non-null type reaches the null check below.
            Assembly myAssembly = Assembly.GetAssembly(type);
            if (myAssembly != null)
            {
                return myAssembly.GetName().Version.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the assembly date for a given Type
        /// </summary>
        /// <param name="type">The Type to examine by reflection</param>
        /// <returns>String value containing the last write time of the assembly signed as this Type</returns>
        public static string GetAssemblyDate(Type type)
        {
            // As in GetAssemblyVersion, a null type throws here rather than producing
            // Text_Unknown.
            Assembly myAssembly = Assembly.GetAssembly(type);
            if (myAssembly != null)
            {
                FileInfo myfileInfo = new FileInfo(myAssembly.Location);
                if (myfileInfo == null)
                {
                    return Resources.Text_Unknown;
                }
                // LastWriteTime is local time, and Date drops the time of day. ToShortDateString
                // then formats the date in the current culture, so the text varies with the user's
                // regional settings.
                DateTime myDate = myfileInfo.LastWriteTime.Date;
                return myDate.ToShortDateString();
            }
            else
            {
                // Text_Unknown takes the place of a date, so a caller must check for it before
                // treating the result as a date.
                return Resources.Text_Unknown;
            }
        }


        /// <summary>
        /// Genericized String to Enumeration type 
        /// </summary>
        public static T StringToEnum<T>(string name)
        {
            // Try parsing the name of T
            if (Enum.IsDefined(typeof(T), name))
            {
                // Enum.IsDefined accepts only an exact, case-sensitive member name, so "equals" is
                // not taken as Equals. A T that is not an enum makes IsDefined throw
                // ArgumentException, and a null name throws ArgumentNullException.
                return (T)Enum.Parse(typeof(T), name);
            }
            else
            {
                // default(T) for an enum is the value 0, so an unknown name cannot be told apart
                // from a member whose value is 0. An empty string from
                // ConvertLocalizedOperatorToEnumString also ends here.
                return default(T);
            }
        }

        /// <summary>
        /// Returns a localized value for a constraint operator
        /// </summary>
        /// <param name="theOperator">Operator</param>
        /// <returns>Localized string form of the operator</returns>
        public static string GetLocalizedOperator(ConstraintOperator theOperator)
        {

            // Covers 22 ConstraintOperator members. Any other value, such as a number cast to the
            // enum, gives null. Equals maps to the resource named Operator_EqualsTo.
            switch (theOperator)
            {
                case ConstraintOperator.BeginsWith:
                    return Resources.Operator_BeginsWith;
                case ConstraintOperator.Between:
                    return Resources.Operator_Between;
                case ConstraintOperator.Contains:
                    return Resources.Operator_Contains;
                case ConstraintOperator.EndsWith:
                    return Resources.Operator_EndsWith;
                case ConstraintOperator.Equals:
                    return Resources.Operator_EqualsTo;
                case ConstraintOperator.GreaterThan:
                    return Resources.Operator_GreaterThan;
                case ConstraintOperator.LessThan:
                    return Resources.Operator_LessThan;
                case ConstraintOperator.NotEquals:
                    return Resources.Operator_NotEquals;
                case ConstraintOperator.OneOf:
                    return Resources.Operator_OneOf;
                case ConstraintOperator.Matches:
                    return Resources.Operator_Matches;
                case ConstraintOperator.AllOf:
                    return Resources.Operator_AllOf;
                case ConstraintOperator.NoneOf:
                    return Resources.Operator_NoneOf;
                case ConstraintOperator.GreaterEquals:
                    return Resources.Operator_GreaterEquals;
                case ConstraintOperator.LessEquals:
                    return Resources.Operator_LessEquals;
                case ConstraintOperator.NotBeginsWith:
                    return Resources.Operator_NotBeginsWith;
                case ConstraintOperator.NotEndsWith:
                    return Resources.Operator_NotEndsWith;
                case ConstraintOperator.NotContains:
                    return Resources.Operator_NotContains;
                case ConstraintOperator.NotMatches:
                    return Resources.Operator_NotMatches;
                case ConstraintOperator.IsNull:
                    return Resources.Operator_IsNull;
                case ConstraintOperator.AtLeast:
                    return Resources.Operator_AtLeast;
                case ConstraintOperator.Exactly:
                    return Resources.Operator_Exactly;
                case ConstraintOperator.Other:
                    return Resources.Operator_Other;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Returns a localized version of the operator (from text-based operator)
        /// </summary>
        /// <param name="theOperator"></param>
        /// <returns>Localized string form of the operator</returns>
        public static string GetLocalizedOperator(string theOperator)
        {
            // Matches the same 22 names as the enum overload, upper-cased with the invariant
            // culture, so "beginswith" and "BeginsWith" give the same text. A null argument throws
            // NullReferenceException here, and unknown text gives null.
            switch (theOperator.ToUpperInvariant())
            {
                case "BEGINSWITH":
                    return Resources.Operator_BeginsWith;
                case "BETWEEN":
                    return Resources.Operator_Between;
                case "CONTAINS":
                    return Resources.Operator_Contains;
                case "ENDSWITH":
                    return Resources.Operator_EndsWith;
                case "EQUALS":
                    return Resources.Operator_EqualsTo;
                case "GREATERTHAN":
                    return Resources.Operator_GreaterThan;
                case "LESSTHAN":
                    return Resources.Operator_LessThan;
                case "NOTEQUALS":
                    return Resources.Operator_NotEquals;
                case "ONEOF":
                    return Resources.Operator_OneOf;
                case "MATCHES":
                    return Resources.Operator_Matches;
                case "ALLOF":
                    return Resources.Operator_AllOf;
                case "NONEOF":
                    return Resources.Operator_NoneOf;
                case "GREATEREQUALS":
                    return Resources.Operator_GreaterEquals;
                case "LESSEQUALS":
                    return Resources.Operator_LessEquals;
                case "NOTBEGINSWITH":
                    return Resources.Operator_NotBeginsWith;
                case "NOTENDSWITH":
                    return Resources.Operator_NotEndsWith;
                case "NOTCONTAINS":
                    return Resources.Operator_NotContains;
                case "NOTMATCHES":
                    return Resources.Operator_NotMatches;
                case "ISNULL":
                    return Resources.Operator_IsNull;
                case "ATLEAST":
                    return Resources.Operator_AtLeast;
                case "EXACTLY":
                    return Resources.Operator_Exactly;
                case "OTHER":
                    return Resources.Operator_Other;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts the localized operator string back to its English equivalent
        /// </summary>
        /// <param name="theOperator"></param>
        /// <returns></returns>
        public static string ConvertLocalizedOperatorToEnumString(string theOperator)
        {
            // Returns "" when no resource text matches, which StringToEnum then turns into
            // default(T).
            string returnString = string.Empty;

            // Each test is an ordinal, case-insensitive comparison with the current localized
            // resource string, so the input must be GetLocalizedOperator's output apart from
            // letter case. If two resources held the same text, the first branch in this chain
            // would win. The result is the English member name; for example, the text of
            // Operator_EqualsTo becomes "Equals".
            if (string.Compare(theOperator, Resources.Operator_BeginsWith, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "BeginsWith";
            }
            else if (string.Compare(theOperator, Resources.Operator_Between, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Between";
            }
            else if (string.Compare(theOperator, Resources.Operator_Contains, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Contains";
            }
            else if (string.Compare(theOperator, Resources.Operator_EndsWith, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "EndsWith";
            }
            else if (string.Compare(theOperator, Resources.Operator_EqualsTo, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Equals";
            }
            else if (string.Compare(theOperator, Resources.Operator_GreaterThan, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "GreaterThan";
            }
            else if (string.Compare(theOperator, Resources.Operator_LessThan, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "LessThan";
            }
            else if (string.Compare(theOperator, Resources.Operator_NotEquals, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NotEquals";
            }
            else if (string.Compare(theOperator, Resources.Operator_OneOf, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "OneOf";
            }
            else if (string.Compare(theOperator, Resources.Operator_Matches, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Matches";
            }
            else if (string.Compare(theOperator, Resources.Operator_AllOf, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "AllOf";
            }
            else if (string.Compare(theOperator, Resources.Operator_NoneOf, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NoneOf";
            }
            else if (string.Compare(theOperator, Resources.Operator_GreaterEquals, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "GreaterEquals";
            }
            else if (string.Compare(theOperator, Resources.Operator_LessEquals, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "LessEquals";
            }
            else if (string.Compare(theOperator, Resources.Operator_NotBeginsWith, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NotBeginsWith";
            }
            else if (string.Compare(theOperator, Resources.Operator_NotEndsWith, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NotEndsWith";
            }
            else if (string.Compare(theOperator, Resources.Operator_NotContains, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NotContains";
            }
            else if (string.Compare(theOperator, Resources.Operator_NotMatches, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "NotMatches";
            }
            else if (string.Compare(theOperator, Resources.Operator_IsNull, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "IsNull";
            }
            else if (string.Compare(theOperator, Resources.Operator_AtLeast, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "AtLeast";
            }
            else if (string.Compare(theOperator, Resources.Operator_Exactly, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Exactly";
            }
            else if (string.Compare(theOperator, Resources.Operator_Other, StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnString = "Other";
            }
            return returnString;
        }

        /// <summary>
        /// Programmatically copies a directory with subdirectories
        /// </summary>
        /// <param name="Src">Source folder</param>
        /// <param name="Dst">Destination folder</param>
        public static void CopyDirectory(string Src, string Dst)
        {
            // Dst must be non-empty, because reading its last character throws for "". A missing
            // trailing separator is added so that child names can be appended below by plain
            // concatenation.
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
            {
                Dst += Path.DirectorySeparatorChar;
            }
            if (!Directory.Exists(Dst))
            {
                // CreateDirectory also creates any missing parent folders of Dst.
                Directory.CreateDirectory(Dst);
            }
            String[] Files;

            // GetFileSystemEntries lists both files and folders, as paths built from Src. Only the
            // top level is listed, and each folder is handled by the recursive call.
            Files = Directory.GetFileSystemEntries(Src);
            foreach (string Element in Files)
            {
                // Sub directories
                if (Directory.Exists(Element))
                {
                    // Example: copying a source that holds "a.txt" and folder "sub" to "out" turns
                    // "out" into "out" plus a separator, copies "a.txt" there, and recurses with
                    // the subfolder and "out" + separator + "sub".
                    CopyDirectory(Element, Dst + Path.GetFileName(Element));
                }
                // Files in directory
                else
                {
                    // Existing destination files are overwritten because the overwrite flag is
                    // true.
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
                }
            }
        }

        /// <summary>
        /// Generates an SHA1 hash of the contents of a fileName and returns it as a base64 encoded string.  This is useful for Application detection problems.
        /// </summary>
        /// <param name="fileName">File to hash</param>
        /// <returns>string value containing the base64 encoded file hash code</returns>
        public static string GenerateSHA1Hash(string fileName)
        {
            ArgumentNotNullOrEmpty(fileName, "fileName");

            try
            {
                // A missing file raises FileNotFoundException carrying the path. The bare catch
                // below rethrows every exception unchanged, so callers always see failures as
                // exceptions and never as a null result.
                if (!File.Exists(fileName))
                    throw new FileNotFoundException("File not found", fileName);

                using (FileStream f = File.OpenRead(fileName))
                {
                    // The file is hashed as a stream. SHA-1 yields 20 bytes, which Base64 encodes
                    // as 28 characters ending in a single "=".
                    return Convert.ToBase64String(SHA1.Create().ComputeHash(f));
                }
            }
            catch
            {
                throw;
            }
        }


        public static bool Is64BitMachine()
        {
            // A 32-bit process on 64-bit Windows sees x86 in PROCESSOR_ARCHITECTURE and the real
            // architecture in PROCESSOR_ARCHITEW6432, so checking both reports the machine's
            // architecture rather than the process's.
            string ProcessorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string ProcessorArchitectureW6432 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

            // An unset variable is null, and string.Compare treats null as unequal to any text, so
            // a missing variable simply fails the test.
            if (string.Compare(ProcessorArchitecture, "AMD64", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitectureW6432, "AMD64", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            if (string.Compare(ProcessorArchitecture, "IA64", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitectureW6432, "IA64", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsWow64()
        {
            string ProcessorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string ProcessorArchitectureW6432 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

            // True only when the process reports x86 and PROCESSOR_ARCHITEW6432 has any value,
            // which is the pattern of a 32-bit process under WOW64. A native 64-bit process does
            // not report x86, so it gets false.
            if (string.Compare(ProcessorArchitecture, "x86", StringComparison.OrdinalIgnoreCase) == 0 &&
                !string.IsNullOrEmpty(ProcessorArchitectureW6432))
            {
                return true;
            }
            return false;
        }


        public static string GetCPUArchitecture()
        {
            string ProcessorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string ProcessorArchitectureW6432 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

            if (string.Compare(ProcessorArchitecture, "AMD64", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitectureW6432, "AMD64", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // AMD64 in either variable is checked first and gives lower-case "amd64".
                return "amd64";
            }
            if (string.Compare(ProcessorArchitecture, "IA64", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitectureW6432, "IA64", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitecture, "EM64T", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ProcessorArchitecture, "EM64T", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Reached for IA64 in either variable, or EM64T in PROCESSOR_ARCHITECTURE.
                return "ia64";
            }

            if (string.Compare(ProcessorArchitecture, "x86", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "x86";
            }
            // Any other value, including unset variables, falls through to "x86", the same answer
            // as the explicit x86 test above.
            return "x86";
        }

        public static string GetSafeRegistryStringValue(string root, string keyName, string valueName)
        {
            // root and keyName must be non-empty. valueName is not checked, and a null one makes
            // Registry.GetValue read the key's default value.
            if (string.IsNullOrEmpty(root))
            {
                throw new ArgumentNullException("root");
            }
            if (string.IsNullOrEmpty(keyName))
            {
                throw new ArgumentNullException("keyName");
            }

            string s = string.Empty;
            // root2 is the handle used only by the fallback lookups; the first attempt below uses
            // the root text itself.
            UIntPtr root2 = IntegrationKitUtilities.HKLM;

            // Matching is case-insensitive, and both "HKEY_CURRENT_USER" and "HKEY_CURRENT_USERS"
            // select HKCU. Any other root text falls back to HKLM for the fallback lookups.
            // Example: "hkey_users" upper-cases to "HKEY_USERS" and selects HKU.
            switch (root.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE":
                    {
                        root2 = IntegrationKitUtilities.HKLM;
                        break;
                    }
                case "HKEY_CLASSES_ROOT":
                    {
                        root2 = IntegrationKitUtilities.HKCR;
                        break;
                    }
                case "HKEY_CURRENT_USER":
                case "HKEY_CURRENT_USERS":
                    {
                        root2 = IntegrationKitUtilities.HKCU;
                        break;
                    }
                case "HKEY_USERS":
                    {
                        root2 = IntegrationKitUtilities.HKU;
                        break;
                    }
                default:
                    {
                        root2 = IntegrationKitUtilities.HKLM;
                        break;
                    }
            }
            try
            {
                // The first try is Registry.GetValue on root and key joined by backslashes. It
                // returns null when the key or value is missing and throws ArgumentException for a
                // root it does not recognise. The string cast throws when the value is not a
                // string, such as a DWORD. Both exceptions land in the catch below.
                Log.Write(LogLevelEnum.Information, "IKU-GSRSV01", "GetSafeRegistryStringValue: Trying standard .NET call to registry key: " + root + "\\" + keyName + "\\" + valueName);
                // Trying the .NET value
                s = (string)Microsoft.Win32.Registry.GetValue(root + "\\" + keyName, valueName, null);

                // An empty string value counts as not found, so an existing but empty value is
                // never returned as "".
                if (string.IsNullOrEmpty(s))
                {
                    Log.Write(LogLevelEnum.Error, "IKU-GSRSV02", "GetSafeRegistryStringValue: Registry key not found.");
                    // Only a 64-bit machine retries; on any other machine the lookup ends with
                    // null at once.
                    if (IntegrationKitUtilities.Is64BitMachine())
                    {
                        string value = string.Empty;

                        // If the key is empty, try instead in forced 32- and 64-bit modes
                        Log.Write(LogLevelEnum.Error, "IKU-GSRSV3", "GetSafeRegistryStringValue: Trying to get registry key in forced 32- and 64-bit modes");

                        // GetRegistryStringValue is tried with false, then with true. A nonzero
                        // return code or an empty value counts as failure, and the log text calls
                        // the false attempt 32-bit mode. Success at either step leaves the text in
                        // value.
                        if ((IntegrationKitUtilities.GetRegistryStringValue(root2, keyName, valueName, false, ref value) != 0) || string.IsNullOrEmpty(value))
                        {
                            value = string.Empty;
                            Log.Write(LogLevelEnum.Error, "IKU-GSRSV04", "GetSafeRegistryStringValue: Could not access the registry key in 32-bit mode");
                            if ((IntegrationKitUtilities.GetRegistryStringValue(root2, keyName, valueName, true, ref value) != 0) || string.IsNullOrEmpty(value))
                            {
                                Log.Write(LogLevelEnum.Error, "IKU-GSRSV05", "GetSafeRegistryStringValue: Could not access the registry key in any 32-bit or 64-bit modes:" + root + "\\" + keyName + "\\" + valueName);
                                // Both attempts failed, so null is returned after the full path is
                                // logged.
                                return null;
                            }
                        }
                        // Got this far, keep the new value
                        s = value;
                    }
                    else
                    {
                        // Darn, nope, it still failed. Return nothing.
                        Log.Write(LogLevelEnum.Error, "IKU-GSRSV06", "GetSafeRegistryStringValue: Could not access the registry key (32-bit machine):" + root + "\\" + keyName + "\\" + valueName);
                        return null;
                    }
                }
                else
                {
                    // Key is not empty
                    Log.Write(LogLevelEnum.Information, "IKU-GSRSV7", "GetSafeRegistryStringValue: Value returned = '" + s + "'");
                    // The standard lookup succeeded, and its value has already been written to the
                    // log.
                    return s;
                }
            }
            catch (Exception)
            {
                // Catch the exception
                Log.Write(LogLevelEnum.Error, "IKU-GSRSV08", "GetSafeRegistryStringValue: Exception occurred trying to access the following registry key (32-bit machine):" + root + "\\" + keyName + "\\" + valueName);

                // check if we're on 64-bit
                if (IntegrationKitUtilities.Is64BitMachine())
                {
                    // The catch repeats the 64-bit retry sequence, so a root the standard call
                    // rejects, or a value that is not a string, still gets both mode-specific
                    // attempts against root2. root2 is HKLM when the root text was unrecognised.
                    string value = string.Empty;

                    // Try instead in forced 32- and 64-bit modes
                    Log.Write(LogLevelEnum.Information, "IKU-GSRSV09", "GetSafeRegistryStringValue: Trying to get registry key in forced 32- and 64-bit modes");
                    if ((IntegrationKitUtilities.GetRegistryStringValue(root2, keyName, valueName, false, ref value) != 0) || string.IsNullOrEmpty(value))
                    {
                        value = string.Empty;
                        Log.Write(LogLevelEnum.Error, "IKU-GSRSV10", "GetSafeRegistryStringValue: Could not access the registry key in 32-bit mode");
                        if ((IntegrationKitUtilities.GetRegistryStringValue(root2, keyName, valueName, true, ref value) != 0) || string.IsNullOrEmpty(value))
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-GSRSV11", "GetSafeRegistryStringValue: Could not access the registry key in any 32-bit or 64-bit modes:" + root + "\\" + keyName + "\\" + valueName);
                            return null;
                        }
                    }
                    // Here the fallback result is returned directly, while the non-exception path
                    // stores it in s and returns it at the end.
                    return value;
                }

                // something else went horribly wrong
                return null;
            }
            // Reached only when the fallback in the first branch succeeded; s then holds the value
            // found by GetRegistryStringValue.
            return s;
        }


    }
}
