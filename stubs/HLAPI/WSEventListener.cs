// Stands in for the Intel AMT SDK high-level API's event listener (HLAPI.Services.WSEventListener): an HTTP
// listener on the given address and port that takes the WS-Eventing events AMT devices push (a SOAP envelope
// holding a CIM_AlertIndication) and raises each to OnNewEventArrived.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using Intel.Manageability.Events;

namespace HLAPI.Services
{
    public class WSEventArgs : EventArgs
    {
        public WSEventArgs(string sender, EventData eventData) { Sender = sender; EventData = eventData; }

        /// <summary>The sender id the device put on the event, else the address it came from.</summary>
        public string Sender { get; }
        public EventData EventData { get; }
    }

    public class WSEventListener : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        Thread worker;

        public WSEventListener(IPAddress address, int port)
        {
            string host = address == null || address.Equals(IPAddress.Any) || address.Equals(IPAddress.IPv6Any) ? "+"
                : address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? "[" + address + "]" : address.ToString();
            listener.Prefixes.Add("http://" + host + ":" + port.ToString(CultureInfo.InvariantCulture) + "/");
        }

        public event EventHandler<WSEventArgs> OnNewEventArrived;

        public void StartListening()
        {
            listener.Start();
            worker = new Thread(Listen) { IsBackground = true, Name = "WSEventListener" };
            worker.Start();
        }

        public void StopListening()
        {
            if (listener.IsListening) listener.Stop();
            worker?.Join(5000);
            worker = null;
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                catch (InvalidOperationException) { return; }
                WSEventArgs args = null;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? System.Text.Encoding.UTF8)) body = reader.ReadToEnd();
                    args = Parse(body, context.Request.RemoteEndPoint?.Address.ToString());
                    context.Response.StatusCode = args == null ? 400 : 200;
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
                if (args != null) OnNewEventArrived?.Invoke(this, args);
            }
        }

        /// <summary>Reads the alert from a pushed event; null when the body holds no CIM_AlertIndication.</summary>
        static WSEventArgs Parse(string body, string remoteAddress)
        {
            var envelope = XElement.Parse(body);
            var header = envelope.Elements().FirstOrDefault(e => e.Name.LocalName == "Header");
            var alert = envelope.Descendants().FirstOrDefault(e => e.Name.LocalName.EndsWith("AlertIndication", StringComparison.Ordinal));
            if (alert == null) return null;
            Func<string, string> field = name => alert.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value.Trim();
            var data = new EventData
            {
                MessageID = field("MessageID") ?? string.Empty,
                MessageDescription = field("MessageDescription") ?? field("Description") ?? string.Empty,
                AlertType = (AlertType)int.Parse(field("AlertType") ?? "1", CultureInfo.InvariantCulture),
                IndicationTime = field("IndicationTime") is string time && time.Length > 0
                    ? DateTime.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) : DateTime.UtcNow
            };
            string sender = header?.Descendants().FirstOrDefault(e => e.Name.LocalName.Contains("Sender"))?.Value.Trim();
            return new WSEventArgs(string.IsNullOrEmpty(sender) ? remoteAddress ?? string.Empty : sender, data);
        }

        public void Dispose()
        {
            StopListening();
            ((IDisposable)listener).Dispose();
        }
    }
}
