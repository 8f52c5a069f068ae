/*
 * Plain string records for one received indication. CEvent holds its sender, message, alert type,
 * severity, filter and time fields, and CEventTiming adds timestamps and durations.
 */
using System;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace JallaVo
{
    public class CEvent
    {
            public String _SenderID;
            public String _MessageId;
            public String _AlertType;
            public String _AlertTypeNumber;
            public String _Severity;
            public String _IndicationFilterName;
            public String _IndicationTimeTicks;
            public String _IndicationTime;
            public String _MessageDescription;
            public String _MessageArguments;
    }

    /// <summary>
    /// Adds when the event was generated, received and saved, and the client-to-service and
    /// service-to-database durations, all as strings.
    /// </summary>
    public class CEventTiming : CEvent
    {
        public String _EventGeneratedTime;
        public String _EventReceivedTime;
        public String _EventSavedTime;
        public String _durationClientToService;
        public String _durationServiceToDb;
    }
}
