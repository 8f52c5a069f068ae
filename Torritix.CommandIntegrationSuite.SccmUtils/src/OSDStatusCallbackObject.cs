/*
 * Carries one snapshot of deployment progress. The constructor sets the percent complete, the
 * status, the progress state and three image counters, and read-only properties expose them with
 * nothing in the class changing them afterwards. The image counters are optional and default to
 * zero.
 */
using Torritix.CommonFramework.Logging;
using System.Xml.Serialization;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    public class OSDStatusCallbackObject
    {
        private int _percentComplete;
        public int PercentComplete
        {
            get { return _percentComplete; }
        }

        /// <summary>
        /// The Unknown initializer is always overwritten, because the only constructor assigns
        /// _status.
        /// </summary>
        private OSDStatus _status = OSDStatus.Unknown;
        public OSDStatus Status
        {
            get { return _status; }
        }

        private OSDProgressStates _state;
        public OSDProgressStates State
        {
            get { return _state; }
        }

        private int _imageCreationIndex;
        public int ImageCreationIndex
        {
            get { return _imageCreationIndex; }
        }

        private int _imageDistributionIndex;
        public int ImageDistributionIndex
        {
            get { return _imageDistributionIndex; }
        }

        private int _totalImageCount;
        public int TotalImageCount
        {
            get { return _totalImageCount; }
        }

        public OSDStatusCallbackObject(int percentComplete, OSDStatus status, OSDProgressStates state, int totalImages = 0, int createdImages = 0, int distributedImages = 0)
        {
            _percentComplete = percentComplete;
            _status = status;
            _state = state;

            // The parameter names differ from the fields: createdImages lands in
            // ImageCreationIndex and distributedImages in ImageDistributionIndex.
            _totalImageCount = totalImages;
            _imageCreationIndex = createdImages;
            _imageDistributionIndex = distributedImages;
        }
    }
}
