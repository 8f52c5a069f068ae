/*
 * Holds a message id that is read-only after construction.
 */
using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class OobiEventMessageIdObject
    {
        private String _messageId = String.Empty;

        public OobiEventMessageIdObject( String messageId )
        {
            // Replaces the empty default with whatever is passed, including null.
            _messageId = messageId;
        }

        public String MessageId
        {
            get { return _messageId; }
        }
    }
}
