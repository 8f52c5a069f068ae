/*
 * Carries one fixed snapshot of catalog-processing progress: stage, status, total package count,
 * current package index and a driver library string. The constructor sets every value and the
 * properties only read them, so each progress report needs a new instance.
 */
namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Object to pass DLM processing catalog status to SCCM Integration Kit
    /// </summary>
    public class DLMCatalogProcessingCallbackObject
    {
        private DLMCatalogProcessingStage _stage;
        private int _currentPackageIndex;
        private string _driverLibrary;
        private int _totalPackageCount;
        private DLMCatalogProcessingStatus _status = DLMCatalogProcessingStatus.Unknown;

        public DLMCatalogProcessingStatus Status
        {
            get { return _status; }
        }

        public DLMCatalogProcessingStage Stage
        {
            get { return _stage; }
        }
        public int CurrentPackageIndex
        {
            get { return _currentPackageIndex; }
        }
        public string DriverLibrary
        {
            get { return _driverLibrary; }
        }

        public int TotalPackageCount
        {
            get { return _totalPackageCount; }
        }

        /// <summary>
        /// Callers that pass only stage and status get a total and index of 0 and a null driver
        /// library, so readers must allow for a null library.
        /// </summary>
        public DLMCatalogProcessingCallbackObject(DLMCatalogProcessingStage stage, DLMCatalogProcessingStatus status, int totalPackageCount = 0, int currentPackageIndex = 0, string driverLibrary = null)
        {
            _totalPackageCount = totalPackageCount;
            _stage = stage;
            _status = status;
            _currentPackageIndex = currentPackageIndex;
            _driverLibrary = driverLibrary;
        }

    }
}
