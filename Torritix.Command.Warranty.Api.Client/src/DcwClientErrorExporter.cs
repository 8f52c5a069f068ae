/*
 * Collects invalid service tag rows as CSV text in memory and writes them to a file on request.
 * The buffer starts with a quoted header row. AddError appends one line per call and sets
 * HasErrors, which callers check before calling ExportToFile.
 */
using System.IO;
using System.Text;

namespace Torritix.Command.Warranty.Api.Client
{
    // Class to export error messages
    internal class DcwClientErrorExporter
    {
        private StringBuilder serviceTagErrorsStringBuilder;

        private string ServiceTagErrors => serviceTagErrorsStringBuilder.ToString();

        public bool HasErrors { get; private set; }

        // Constructor
        public DcwClientErrorExporter()
        {
            serviceTagErrorsStringBuilder = new StringBuilder("\"Error message\",\"ServiceTag\"");
            serviceTagErrorsStringBuilder.AppendLine();
        }

        // Export Error to the file mentioned in fileName
        public void ExportToFile(string fileName)
        {
            string serviceTagError = ServiceTagErrors;
            // Overwrites any existing file with the header and every row added so far.
            File.WriteAllText(fileName, serviceTagError);
        }

        // Add these errors to be exported to a file later
        public void AddError(string error)
        {
            HasErrors = true;
            InsertLine(error);
        }

        private void InsertLine(string serviceTagErrorLine)
        {
            serviceTagErrorsStringBuilder.Append("");
            serviceTagErrorsStringBuilder.Append(serviceTagErrorLine);

            serviceTagErrorsStringBuilder.Append("");
            serviceTagErrorsStringBuilder.AppendLine();
        }
    }
}
