// Stands in for the Intel AMT SDK high-level API's device handle (Intel.Manageability.AMTInstanceFactory,
// IAMTInstance): connects to the AMT device stand-in and records WS-Eventing subscriptions on it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AmtDevice;
using Intel.Manageability.Events;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability
{
    public interface IAMTInstance : IDisposable
    {
        IEventsService Events { get; }
    }

    public static class AMTInstanceFactory
    {
        /// <summary>Connects to the device; an unreachable device or a refused login fails with ManageabilityException (the cause as InnerException).</summary>
        public static IAMTInstance CreateEX(ConnectionInfoEX connectionInfo)
        {
            var instance = new AMTInstance(connectionInfo);
            instance.Call(d => 0);
            return instance;
        }
    }

    class AMTInstance : IAMTInstance, IEventsService, IWSEvents
    {
        readonly ConnectionInfoEX info;

        internal AMTInstance(ConnectionInfoEX info) { this.info = info; }

        public IEventsService Events => this;
        public IWSEvents WSEvents => this;

        internal T Call<T>(Func<Device, T> action)
        {
            try
            {
                return DeviceStore.Run(info.Host, info.UserName, info.Password, action);
            }
            catch (DeviceException e)
            {
                throw new ManageabilityException(e.Message, e);
            }
        }

        public void Subscribe(Subscription subscription, string userName, string password)
        {
            Call(d =>
            {
                if (d.Subscriptions.Any(s => s["ListenerAddress"] == subscription.ListenerAddress && s["Filter"] == subscription.Filter.ToString()))
                    throw new WsmanFault("AlreadyExists", "The listener already holds a subscription with this filter");
                subscription.Id = "uuid:" + Guid.NewGuid();
                subscription.Sender = SenderId(d, subscription.SenderIDType);
                d.Subscriptions.Add(new Dictionary<string, string>
                {
                    ["Id"] = subscription.Id,
                    ["ListenerAddress"] = subscription.ListenerAddress,
                    ["Filter"] = subscription.Filter.ToString(),
                    ["DeliveryMode"] = subscription.DeliveryMode.ToString(),
                    ["SenderIDType"] = subscription.SenderIDType.ToString(),
                    ["SenderIDPlacing"] = subscription.SenderIDPlacing.ToString(),
                    ["Sender"] = subscription.Sender,
                    ["UserName"] = userName ?? ""
                });
                d.Changed = true;
                return 0;
            });
        }

        /// <summary>The device's name for itself: its host name, its address, or the UUID of its computer system.</summary>
        static string SenderId(Device d, SenderIDType type)
        {
            switch (type)
            {
                case SenderIDType.FQDN:
                    var general = d.Instances.FirstOrDefault(i => i.ClassName == "AMT_GeneralSettings");
                    string host = general?.Value("HostName"), domain = general?.Value("DomainName");
                    return string.IsNullOrEmpty(host) ? d.Host : string.IsNullOrEmpty(domain) ? host : host + "." + domain;
                case SenderIDType.CurrentAddress: return d.Host;
                case SenderIDType.UUID: return d.Instances.FirstOrDefault(i => i.ClassName == "CIM_ComputerSystemPackage")?.Value("PlatformGUID") ?? "";
                default: return "";
            }
        }

        public Collection<Subscription> EnumerateSubscriptions()
        {
            return Call(d => new Collection<Subscription>(d.Subscriptions.Select(s => new Subscription(s["ListenerAddress"],
                (FilterName)Enum.Parse(typeof(FilterName), s["Filter"]), (SenderIDType)Enum.Parse(typeof(SenderIDType), s["SenderIDType"]))
            {
                SenderIDPlacing = (SenderIDPlacing)Enum.Parse(typeof(SenderIDPlacing), s["SenderIDPlacing"]),
                DeliveryMode = (DeliveryMode)Enum.Parse(typeof(DeliveryMode), s["DeliveryMode"]),
                Sender = s["Sender"],
                Id = s["Id"]
            }).ToList()));
        }

        public void UnSubscribe(Subscription subscription)
        {
            Call(d =>
            {
                if (d.Subscriptions.RemoveAll(s => s["Id"] == subscription.Id) == 0)
                    throw new WsmanFault("InvalidMessage", "The device holds no such subscription");
                d.Changed = true;
                return 0;
            });
        }

        public void Dispose() { }
    }
}
