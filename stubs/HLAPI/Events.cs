// Stands in for the Intel AMT SDK high-level API's WS-Eventing types (Intel.Manageability.Events): a
// subscription of a listener to a device's alerts, and the alert data an event carries.
using System;
using System.Collections.ObjectModel;

namespace Intel.Manageability.Events
{
    /// <summary>The event filter a subscription uses; the numbers are the filter ids the caller keeps.</summary>
    public enum FilterName
    {
        All = 1,
        Power = 2,
        Boot = 3,
        Hardware = 4,
        Network = 5,
        Security = 6,
        Firmware = 7,
        Audit = 8
    }

    /// <summary>How the device names itself on the events it sends.</summary>
    public enum SenderIDType { None, FQDN, CurrentAddress, UUID }

    /// <summary>Where the device puts its sender id on an event.</summary>
    public enum SenderIDPlacing { SOAP, Body }

    public enum DeliveryMode { Push, PushWithAck, Pull }

    /// <summary>CIM_AlertIndication.AlertType.</summary>
    public enum AlertType { Other = 1, Communications = 2, QualityOfService = 3, ProcessingError = 4, Device = 5, Environmental = 6, ModelChange = 7, Security = 8 }

    public class Subscription
    {
        public Subscription(string listenerAddress, FilterName filter, SenderIDType senderIDType)
        {
            ListenerAddress = listenerAddress;
            Filter = filter;
            SenderIDType = senderIDType;
        }

        public string ListenerAddress { get; }
        public FilterName Filter { get; }
        public SenderIDType SenderIDType { get; }
        public SenderIDPlacing SenderIDPlacing { get; set; } = SenderIDPlacing.SOAP;
        public DeliveryMode DeliveryMode { get; set; } = DeliveryMode.Push;
        /// <summary>The sender id the device puts on its events (set once the device holds the subscription).</summary>
        public string Sender { get; internal set; }
        internal string Id { get; set; }
    }

    /// <summary>The alert an event carries (a CIM_AlertIndication).</summary>
    public class EventData
    {
        public string MessageID { get; set; }
        public string MessageDescription { get; set; }
        public AlertType AlertType { get; set; }
        public DateTime IndicationTime { get; set; }
    }

    public interface IWSEvents
    {
        /// <summary>Subscribes the listener to the device's events; userName/password are the listener's credentials (none when null).</summary>
        void Subscribe(Subscription subscription, string userName, string password);
        Collection<Subscription> EnumerateSubscriptions();
        void UnSubscribe(Subscription subscription);
    }

    public interface IEventsService
    {
        IWSEvents WSEvents { get; }
    }
}
