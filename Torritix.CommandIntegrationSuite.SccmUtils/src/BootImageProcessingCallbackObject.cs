/*
 * Holds one progress report for boot image processing, giving the stage, status, total image
 * count, current image index and image name. The constructor sets every field and the read-only
 * properties only return them, so an instance never changes after it is built.
 */
namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    public class BootImageProcessingCallbackObject
    {
        private BootImageProcessingStage _stage;
        private int _currentImageIndex;
        private string _bootImage;
        private int _totalImageCount;
        /// <summary>
        /// The Unknown initializer never shows through, because the constructor always overwrites
        /// this field with its status argument.
        /// </summary>
        private BootImageProcessingStatus _status = BootImageProcessingStatus.Unknown;

        public BootImageProcessingStatus Status
        {
            get { return _status; }
        }

        public BootImageProcessingStage Stage
        {
            get { return _stage; }
        }

        public int CurrentImageIndex
        {
            get { return _currentImageIndex; }
        }

        public string BootImage
        {
            get { return _bootImage; }
        }

        public int TotalImageCount
        {
            get { return _totalImageCount; }
        }

        /// <summary>
        /// Optional arguments let a caller pass just a stage and status; TotalImageCount and
        /// CurrentImageIndex then read 0 and BootImage reads null.
        /// </summary>
        public BootImageProcessingCallbackObject(BootImageProcessingStage stage, BootImageProcessingStatus status,
            int totalImageCount = 0, int currentImageIndex = 0, string bootImage = null)
        {
            _totalImageCount = totalImageCount;
            _stage = stage;
            _status = status;
            _currentImageIndex = currentImageIndex;
            _bootImage = bootImage;
        }
    }
}
