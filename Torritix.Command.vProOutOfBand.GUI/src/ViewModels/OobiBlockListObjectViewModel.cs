using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>One row of the block list: a message ID whose events are not stored, and its description.</summary>
    public class OobiBlockListObjectViewModel : ViewModel
    {
        private bool _isChecked;

        public OobiBlockListObjectViewModel(BlockListObject blockListObject)
        {
            MessageId = blockListObject.MessageId;
            Description = blockListObject.Description;
        }

        public string MessageId { get; }

        public string Description { get; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
