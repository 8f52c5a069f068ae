/*
 * Narrows a list of driver library records to the user's selections. It applies the OS,
 * architecture, line of business and release-date filters in that order, each working on the
 * previous one's output. A null or empty selection list skips its filter, and the date filter runs
 * when either bound is set. Each helper logs any exception with its own code and rethrows it, so
 * one failure leaves a log entry at each level and the caller still gets the original exception.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public class Filter
    {

        public Filter()
        {
        }

        /// <summary>
        /// Returns a new empty list for null or empty input. When no filter applies, it returns the
        /// same list instance that was passed in, so later changes to the result also change the
        /// caller's list.
        /// </summary>
        internal static List<DriverLibraryData> GetDriverLibraries(List<DriverLibraryData> availableDriverLibraries, List<String> selectedLobs, List<String> selectedOses,
                                                          List<String> selectedArchs, DateTime? startDate, DateTime? endDate)
        {
            List<DriverLibraryData> filteredDriverLibraries = new List<DriverLibraryData>();
            try
            {
                if (availableDriverLibraries != null && availableDriverLibraries.Count > 0)
                {
                    // Only this local variable is reassigned by each filter step; the caller's
                    // list itself is not modified.
                    List<DriverLibraryData> _availableDriverLibraries = availableDriverLibraries;

                    if (selectedOses != null && selectedOses.Count > 0)
                    {
                        _availableDriverLibraries = FilterLibrariesByOses(_availableDriverLibraries, selectedOses);
                    }

                    if (selectedArchs != null && selectedArchs.Count > 0)
                    {
                        _availableDriverLibraries = FilterLibrariesByArchitecture(_availableDriverLibraries, selectedArchs);
                    }

                    if (selectedLobs != null && selectedLobs.Count > 0)
                    {
                        _availableDriverLibraries = FilterLibrariesByLobs(_availableDriverLibraries, selectedLobs);
                    }

                    if (startDate.HasValue || endDate.HasValue)
                    {
                        _availableDriverLibraries = FilterLibrariesByReleaseDateRange(_availableDriverLibraries, startDate, endDate);
                    }

                    filteredDriverLibraries = _availableDriverLibraries;
                }
            }
            catch (Exception ex)
            {
                // A helper failure has already been logged under that helper's code, so this adds
                // a second entry before rethrowing.
                Log.Write(LogLevelEnum.Error, "FUI-GDL01", string.Format("An exception occurred: {0}; Stack Trace: {1} ", ex.Message, ex.StackTrace));
                throw;
            }

            return filteredDriverLibraries;
        }

        /// <summary>
        /// Compares calendar days only, and both bounds are inclusive, so a library released late
        /// in the evening on the end day is kept. Convert.ToDateTime parses ReleaseDate with the
        /// current culture, and text it cannot read throws a FormatException, which is logged and
        /// rethrown.
        /// </summary>
        private static List<DriverLibraryData> FilterLibrariesByReleaseDateRange(List<DriverLibraryData> libraries, DateTime? startDate, DateTime? endDate)
        {
            var filteredList = new List<DriverLibraryData>();

            try
            {
                // This method is only called when at least one bound is set, so a missing start
                // means only the end bound applies here.
                if (!startDate.HasValue)
                {
                    filteredList = libraries.Where(pkg => Convert.ToDateTime(pkg.ReleaseDate).Date <= Convert.ToDateTime(endDate).Date).ToList();
                }
                else if (!endDate.HasValue)
                {
                    // Reached only with a start date and no end date: keeps libraries released on
                    // or after the start day.
                    filteredList = libraries.Where(pkg => Convert.ToDateTime(pkg.ReleaseDate).Date >= Convert.ToDateTime(startDate).Date).ToList();
                }
                else
                {
                    filteredList = libraries.Where(pkg => (Convert.ToDateTime(pkg.ReleaseDate).Date >= Convert.ToDateTime(startDate).Date) && (Convert.ToDateTime(pkg.ReleaseDate).Date <= Convert.ToDateTime(endDate).Date)).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "FUI-FLBRDR01", string.Format("An exception occurred: {0}; Stack Trace: {1} ", ex.Message, ex.StackTrace));
                throw;
            }

            return filteredList;
        }

        private static List<DriverLibraryData> FilterLibrariesByLobs(List<DriverLibraryData> libraries, List<string> _selectedLobs)
        {
            List<DriverLibraryData> filteredDriverLibraries = new List<DriverLibraryData>();

            try
            {
                // Builds a union over the selections: each selected value appends its matches in
                // the order of the selection list. Matching is ordinal and ignores case, so
                // selections "abc" and "ABC" both match the same records, and each such record is
                // added twice.
                foreach (var lob in _selectedLobs)
                {
                    filteredDriverLibraries.AddRange(libraries.Where(pkg => string.Equals(pkg.LOB, lob, StringComparison.OrdinalIgnoreCase)).ToList());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "FUI-FLBL01", string.Format("An exception occurred: {0}; Stack Trace: {1} ", ex.Message, ex.StackTrace));
                throw;
            }

            return filteredDriverLibraries;
        }

        private static List<DriverLibraryData> FilterLibrariesByArchitecture(List<DriverLibraryData> libraries, List<string> _selectedArchs)
        {
            List<DriverLibraryData> filteredDriverLibraries = new List<DriverLibraryData>();
            try
            {
                // Same union pattern as for LOB: a record matching two selected architecture
                // strings that differ only in case appears twice in the output.
                foreach (var arch in _selectedArchs)
                {
                    filteredDriverLibraries.AddRange(libraries.Where(pkg => string.Equals(pkg.Architecture, arch, StringComparison.OrdinalIgnoreCase)).ToList());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "FUI-FLBA01", string.Format("An exception occurred: {0}; Stack Trace: {1} ", ex.Message, ex.StackTrace));
                throw;
            }

            return filteredDriverLibraries;
        }

        private static List<DriverLibraryData> FilterLibrariesByOses(List<DriverLibraryData> libraries, List<string> _selectedOses)
        {
            List<DriverLibraryData> filteredDriverLibraries = new List<DriverLibraryData>();

            try
            {
                // Runs first in the chain, so duplicates created here are carried through the
                // architecture, LOB and date filters.
                foreach (var os in _selectedOses)
                {
                    filteredDriverLibraries.AddRange(libraries.Where(pkg => string.Equals(pkg.OS, os, StringComparison.OrdinalIgnoreCase)).ToList());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "FUI-FLBO01", string.Format("An exception occurred: {0}; Stack Trace: {1} ", ex.Message, ex.StackTrace));
                throw;
            }

            return filteredDriverLibraries;
        }
    }
}
