/*
 * Serves both as the JSON shape of an endpoint group and as the home of two static server calls.
 * getEndPointGroups reads every group with a bearer token. On an HTTP error it returns a single
 * entry whose Name carries the "Exception" message. createEndPointGroup posts a fixed profile body
 * to the amtProfiles endpoint and deserializes the reply as an EndPointGroup. On failure it
 * returns null and, except for JSON serialization errors, also shows a blocking message box.
 */
using Torritix.CommonFramework.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace EMA_APIS
{
    public class EndPointGroup
    {
        /// <summary>
        /// Public fields are filled by Json.NET by matching JSON property names.
        /// </summary>
        public string EndpointGroupId;
        public int EndpointCount;
        public string Name;

        public static async Task<List<EndPointGroup>> getEndPointGroups(AccessTokenResponse token, string ServerURL)
        {
            try
            {
                string responseBody = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string URL = "https://" + ServerURL + "/api/latest/endpointGroups"; 
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);
                    List<EndPointGroup> EndpointGroups = new List<EndPointGroup>();
                    HttpResponseMessage response = client.GetAsync(URL).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        EndpointGroups = JsonConvert.DeserializeObject<List<EndPointGroup>>(response.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {                        
                        // The error entry has a null EndpointGroupId and an EndpointCount of 0, so
                        // callers should check Name for the "Exception" prefix before using the
                        // ID.
                        EndpointGroups.Add(new EndPointGroup { Name="Exception: Unable to get EndPoint Groups: " + response.ReasonPhrase });
                    }
                    return EndpointGroups;
                }
            }
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                Log.Write(LogLevelEnum.Error, "EPG-GEPG01", "JSON serialization exception error with get endpoint group {0}", ex.Message);
                return new List<EndPointGroup> { new EndPointGroup { Name = "Exception: " + ex.Message } };
            }
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                // MessageBox.Show blocks the calling thread until the user dismisses it; the
                // JSON-specific catch above logs instead and shows nothing.
                System.Windows.MessageBox.Show("A handled exception just occurred: " + ex.Message,
                    "Exception Get EndPointGroups", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return new List<EndPointGroup> { new EndPointGroup { Name = "Exception: " + ex.Message } };
            }
        }

        /// <summary>
        /// Sends a hard-coded profile; only the token and server come from the caller, so every
        /// call submits the same TenantId, ProfileId and Name.
        /// </summary>
        public static async Task<EndPointGroup> createEndPointGroup(AccessTokenResponse token, string ServerURL)
        {
            try
            {
                string REsponse = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string URL = "https://" + ServerURL + "/api/latest/amtProfiles";
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);                    

                    // An int-valued dictionary, so these values are written as JSON numbers; the
                    // string dictionaries below write values such as "3000" and "false" as JSON
                    // strings.
                    var PowerPackageSettings = new Dictionary<string, int> 
                    { 
                        { "PowerActiveOn", 1 }, 
                        { "PowerStateIdleTimeoutInMinutes", 40 }, 
                    };

                    Dictionary<string, string> ManagementInterfacesSettings = new Dictionary<string, string>
                    {                        
                        { "WebUIServiceEnabledState", "Enabled" },
                        { "KVMInterfaceState", "Enabled" },
                        { "UserConsentDisplayTimeout", "3000" },
                        { "SOLEnabled", "false" },
                        { "IDEREnabled", "false" },
                    };

                    var FqdnSettings = new Dictionary<string, string>
                    {
                        { "FqdnSource","SharedWithHostOS"}
                    };

                    var IpSettings = new Dictionary<string, string>
                    {
                        { "DHCPEnabled","true"},
                        { "SharedStaticIp","false"},
                        { "Source","dHCP" },
                        { "IP","1.1.1.1"},
                        { "SubnetMask","255.255.255.0"},
                        { "DefaultGateway","1.1.1.1"},
                        { "PrimaryDNS","1.1.1.1"},
                        { "SecondaryDNS","1.1.1.1"},
                    };

                    // Each value here, including "[]", is serialized as a JSON string, not as an
                    // array or number.
                    var WiFiConnectionSettings = new Dictionary<string, string>
                    {
                        { "AMTHostWiFiSyncEnabled","disabled" },
                        { "WiFiConnectionEnabledConfiguration","0" },
                        { "WiFiEnabledInPowerState","s0Only" },
                        { "WiFiSetups","[]" },
                    };
                    // The value "null" is sent as the four-character string, not as a JSON null.
                    var Wired802_1XSettings = new Dictionary<string, string>
                    {
                        { "_802_1Setup_DBLookupKey","null" }                        
                    };

                    // Nested dictionaries serialize as nested JSON objects under these top-level
                    // keys, producing one object body for the POST.
                    var _json = JsonConvert.SerializeObject(new Dictionary<string, object>
                    {
                        { "TenantId", "001" },
                        { "ProfileId", "LatestEPG" },
                        { "Name", "LatestAMTProfile" },
                        { "Description", "Torritix@123" },
                        { "TlsAuthType", "5" },                               
                        { "PowerPackageSettings", PowerPackageSettings },
                        {"ManagementInterfacesSettings",ManagementInterfacesSettings },
                        { "FqdnSettings", FqdnSettings },
                        { "IpSettings", IpSettings },
                        { "WiFiConnectionSettings", WiFiConnectionSettings },
                        { "Wired802_1XSettings", Wired802_1XSettings }
                    });

                    var content = new StringContent(_json, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = client.PostAsync(URL, content).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // REsponse is only filled on success; after a failure it stays empty, and
                        // deserializing an empty string yields null, so the method returns null.
                        REsponse = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {

                        // Shows the server's reason phrase and then continues to the deserialize
                        // call.
                        System.Windows.MessageBox.Show("Unable to get authentication token: " + response.ReasonPhrase,
                            "Authentication failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                    return JsonConvert.DeserializeObject<EndPointGroup>(REsponse);
                }
            }
            catch (Newtonsoft.Json.JsonSerializationException ex)
            {
                Log.Write(LogLevelEnum.Error, "EPG-CEPG01", "JSON serialization exception error with create endpoint group {0}", ex.Message);
                // Callers must handle null both here and on the HTTP-failure path.
                return null;
            }
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                System.Windows.MessageBox.Show("A handled exception just occurred: " + ex.Message,
                    "Exception Get Call", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return null;
            }
        }
       
    }
}
