/*
 * Holds a client name that is read-only after construction.
 */
using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class OobiEventClientObject
    {
        private String _clientName = String.Empty;

        public OobiEventClientObject( String clientName )
        {
            // Replaces the empty default with whatever is passed, including null.
            _clientName = clientName;
        }

        public String ClientName
        {
            get { return _clientName; }
        }
    }
}
