using System;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace JallaVo
{
    /// <summary>
    /// An event taken from the listener, queued for the save threads with the time it arrived.
    /// </summary>
    public class WSCallbackData
    {
        public EventObject EventObject;
        public DateTime EventArrivedAt;
    }
}
