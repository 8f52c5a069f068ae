using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Torritix.CommandIntegrationSuite.FenveDex.Dialogs;
using Torritix.CommandIntegrationSuite.SccmUtils;

namespace Torritix.CommandIntegrationSuite.BelneVo.Dialogs
{
    /// <summary>
    /// Results page of the Command | Monitor package import: creates the package and distributes it
    /// while showing the progress.
    /// </summary>
    public class ResultsForm : TorritixSmsResultsDialog
    {
        /// <summary>
        /// Sets up the import of the package, run when the form is shown.
        /// </summary>
        /// <param name="package">The package read from the DUP</param>
        /// <param name="deleteExisting">Whether the existing package of that name is replaced</param>
        /// <param name="owner">The wizard page the results belong to</param>
        /// <param name="connection">The console's SMS provider connection</param>
        /// <param name="distributionPoints">Names of the distribution points to distribute to</param>
        public void InitializeFormData(SoftwarePackage package, bool deleteExisting, Form owner, ConnectionManagerBase connection, List<string> distributionPoints)
        {
            Text = owner.Text;
            OMCIPackageUtils omciPackageUtils = new OMCIPackageUtils(connection);
            SetWork(worker => omciPackageUtils.Work(package, deleteExisting, distributionPoints, worker));
        }
    }
}
