using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Diagnostics;

using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI
{
    public static class IEnumerableExtensions
    {

        // This is an example of an extension method that wants to have the option
        // of taking an additional optional parameter (options).
        public static DataTable ToDataTable<T>(this IEnumerable<T> objects,
            Dictionary<string, string> columnInfo,
            Dictionary<string, IValueConverter> converters = null,
            ToDataTableOptions options = ToDataTableOptions.None)
        {
            DataTable table = new DataTable();

            try
            {
                //
                // build the columns for the table
                //
                if (objects.Count() > 0)
                {
                    //
                    // get the column information first
                    // but only for the properties we want to get
                    // based on the columInfo list
                    //

                    // just use the first one, since we have to assume they're all the same
                    T t = objects.ElementAt(0);
                    // The runtime type of the first element decides the properties read for every
                    // row, so all elements must share that type.
                    Type type = t.GetType();

                    // Only public properties whose names are keys of columnInfo are exported; keys
                    // naming no property still get an empty column.
                    var properties = type.GetProperties().Where(property => columnInfo.ContainsKey(property.Name));

                    Log.Write(LogLevelEnum.Debug, "GUI-IEE1", "object {0} ({1} properties)",
                              type.Name, properties.Count());

                    // It would be nice to not have to do this, but the key is not returned in the Keys collection
                    // if the value portion has been updated.
                    List<string> keys = new List<string>(columnInfo.Keys);
                    foreach (string propName in keys)
                    {
                        string colName = columnInfo[propName];
                        if (string.IsNullOrEmpty(colName))
                        {
                            colName = propName;
                            // The resolved column name is stored back into columnInfo, so the
                            // caller's dictionary is changed and rows are later indexed by it.
                            columnInfo[propName] = colName;
                        }
                        else if (options.HasFlag(ToDataTableOptions.LoadColumnNameFromResource))
                        {
                            string localName = App.TryLoadResource<string>(colName);
                            if (!string.IsNullOrEmpty(localName))
                            {
                                colName = localName;
                            }
                            else
                            {
                                //ToDataTable() will throw an exception if we get to adding columns with blanks.
                                colName = propName;
                            }
                            columnInfo[propName] = colName;
                        }

                        Log.Write(LogLevelEnum.Debug, "GUI-IEE2", "Adding column to table (property {0}, column = {1})", propName, colName);
                        // Two keys resolving to the same column name make Add throw, and the catch
                        // below then returns a table with only the columns added so far.
                        table.Columns.Add(new DataColumn(colName, typeof(string)));
                    }

                    if (converters == null)
                    {
                        converters = new Dictionary<string, IValueConverter>();
                    }

                    //
                    // fill the rows with data
                    //
                    foreach (T obj in objects)
                    {
                        DataRow row = table.NewRow();

                        // just process only the ones we need based on the ColumnInfo List
                        foreach (PropertyInfo property in properties)
                        {
                            object propVal = property.GetValue(obj, null);
                            // propVal can be null... and the ToString will then fail 
                            if (propVal == null)
                            {
                                row[columnInfo[property.Name]] = DBNull.Value;
                            }
                            else
                            {
                                if (converters.ContainsKey(property.Name))
                                {
                                    // Converters are looked up by property name and run before
                                    // ToString, with the current UI culture.
                                    propVal = converters[property.Name].Convert(propVal, property.PropertyType, null, CultureInfo.CurrentUICulture);
                                }
                                row[columnInfo[property.Name]] = propVal.ToString();
                            }

                        }

                        table.Rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; the caller always gets a table, possibly
                // partial.
                MainViewModel.ApplicationError(ex, "GUI-IEE1", ApplicationErrorType.Error, false);
            }

            return table;
        }
    }
}
