// Stands in for an Intel AMT device sending its alerts: a WS-Eventing push (a SOAP envelope holding a
// CIM_AlertIndication) to every listener subscribed on the device, with the sender id in the SOAP header.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;

namespace AmtDevice
{
    /// <summary>
    /// Pushes an alert from a device's stored state to its subscribers, posting one SOAP envelope
    /// per subscription in turn and counting the listeners that answer with a success status. The
    /// sender id goes into the header only when that subscription places it in SOAP.
    /// </summary>
    public static class DeviceEvents
    {
        /// <summary>Pushes an alert from the device at host to its subscribers; returns how many listeners took it.</summary>
        public static int Push(string host, string messageId, string description, int alertType, DateTime indicationTime)
        {
            var subscriptions = DeviceStore.Read(host).Subscriptions;
            int delivered = 0;
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                foreach (var s in subscriptions)
                {
                    string sender;
                    s.TryGetValue("Sender", out sender);
                    string body = Envelope(s["ListenerAddress"], s.TryGetValue("SenderIDPlacing", out var placing) && placing == "SOAP" ? sender : null,
                        messageId, description, alertType, indicationTime);
                    var response = http.PostAsync(s["ListenerAddress"], new StringContent(body, Encoding.UTF8, "application/soap+xml")).Result;
                    if (response.IsSuccessStatusCode) delivered++;
                }
            }
            return delivered;
        }

        static string Envelope(string to, string sender, string messageId, string description, int alertType, DateTime time)
        {
            XNamespace s = "http://www.w3.org/2003/05/soap-envelope", a = CimRef.Addressing, w = CimRef.Wsman,
                g = CimRef.ResourceUriOf("CIM_AlertIndication"), c = "http://schemas.dmtf.org/wbem/wscim/1/common";
            var header = new XElement(s + "Header",
                new XElement(a + "To", to),
                new XElement(a + "Action", "http://schemas.dmtf.org/wbem/wsman/1/wsman/Event"),
                new XElement(a + "MessageID", "uuid:" + Guid.NewGuid()),
                new XElement(w + "ResourceURI", g.NamespaceName));
            if (!string.IsNullOrEmpty(sender)) header.Add(new XElement(w + "SenderID", sender));
            return new XElement(s + "Envelope", new XAttribute(XNamespace.Xmlns + "s", s.NamespaceName), new XAttribute(XNamespace.Xmlns + "a", a.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "w", w.NamespaceName), header,
                new XElement(s + "Body", new XElement(g + "CIM_AlertIndication", new XAttribute(XNamespace.Xmlns + "g", g.NamespaceName),
                    new XElement(g + "AlertType", alertType.ToString(CultureInfo.InvariantCulture)),
                    new XElement(g + "IndicationTime", new XElement(c + "Datetime", time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture))),
                    new XElement(g + "MessageID", messageId),
                    new XElement(g + "MessageDescription", description)))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
