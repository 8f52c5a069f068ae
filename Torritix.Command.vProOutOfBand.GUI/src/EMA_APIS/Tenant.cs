/*
 * Fetches the tenant list from a server's /api/latest/tenants endpoint over HTTPS with a bearer
 * token and turns the JSON reply into Tenant objects, whose public string fields Json.NET fills by
 * matching property names. getTenants returns the whole list and reports any failure inside the
 * list itself, as a single entry whose Name holds the message, so a non-empty result does not by
 * itself mean success. createTenants sends the same GET but returns only the first tenant or null,
 * and reports most problems through message boxes. Both set TLS 1.2 for the whole process before
 * each request and build a fresh HttpClient per call.
 */
using Torritix.CommonFramework.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;
using WpfFramework.Child_Forms;

namespace EMA_APIS
{

    class Tenant
    {
        public string CreatedBy;
        public string CreatedOnpublic;
        public string TenantId;
        public string ModifiedBy;
        public string ModifiedOn;
        public string Description;
        public string Name;

        /// <summary>
        /// The method contains no await, so it runs synchronously: the GET and the body read both
        /// finish by blocking on Result, and the returned task is already complete when the method
        /// returns.
        /// </summary>
        public static async Task<List<Tenant>> getTenants(AccessTokenResponse token, string ServerURL)
        {
            try
            {


                string tenants = string.Empty;

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                string tenantURL = @"https://" + ServerURL + "/api/latest/tenants";
                using (HttpClient tenantClient = new HttpClient())
                {
                    tenantClient.DefaultRequestHeaders.Clear();
                    tenantClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    tenantClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);

                    //api response
                    List<Tenant> tenant_list = new List<Tenant>();
                    HttpResponseMessage responseTenants = tenantClient.GetAsync(tenantURL).Result;

                    if (responseTenants.IsSuccessStatusCode)
                    {
                        // JSON names that differ from a field only in case still fill it, and JSON
                        // names with no matching field are ignored.
                        tenant_list = JsonConvert.DeserializeObject<List<Tenant>>(responseTenants.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {

                        // A non-success status gives a one-element list whose placeholder Tenant
                        // has only Name set: "Exception: Unable to get Tenants: " followed by the
                        // HTTP reason phrase.
                        tenant_list.Add(new Tenant { Name = "Exception: Unable to get Tenants: " + responseTenants.ReasonPhrase});
                    }
                    return tenant_list;


                }
            }
            catch (JsonSerializationException ex)
            {
                // Malformed or mismatched JSON is logged under code T-GT01 and still returned as a
                // single error entry rather than thrown.
                Log.Write(LogLevelEnum.Error, "T-GT01", "JSON serialization exception error with get tenant data {0}", ex.Message);
                return new List<Tenant> { new Tenant { Name = "Exception: " + ex.Message } };
            }
            catch (Exception ex)
            {
                // Failures surfaced through Result arrive wrapped, for example in an
                // AggregateException, so the chain is unwound to the innermost exception to put
                // the root message in Name; this path writes no log.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
            
                return new List<Tenant> { new Tenant { Name = "Exception: " + ex.Message } };
            }




        }

        /// <summary>
        /// Despite its name this issues a GET on the tenant list and returns the first Tenant of
        /// the parsed list; returns null on any exception.
        /// </summary>
        public static async Task<Tenant> createTenants(AccessTokenResponse token, string ServerURL)
        {
            try
            {
                string tenants = string.Empty;
                
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                string tenantURL = @"https://" + ServerURL + "/api/latest/tenants";
                using (HttpClient tenantClient = new HttpClient())
                {
                    tenantClient.DefaultRequestHeaders.Clear();
                    tenantClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    tenantClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);

                    //api response
                    
                    HttpResponseMessage responseTenants = tenantClient.GetAsync(tenantURL).Result;

                    if (responseTenants.IsSuccessStatusCode)
                    {
                        tenants = responseTenants.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                       // After this warning execution continues: tenants is still empty, Json.NET
                       // turns an empty string into null, and so the method returns null.
                       System.Windows.MessageBox.Show("Unable to get Tenants: " + responseTenants.ReasonPhrase, "Tenants not found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    

                    List<Tenant> tenant_list = JsonConvert.DeserializeObject<List<Tenant>>(tenants);
                    // Only the first tenant is used; a null result or an empty array gives null.
                    Tenant tenant_name = tenant_list != null && tenant_list.Count > 0 ? tenant_list[0] : null;

                    return tenant_name;

                }
            }
            catch (JsonSerializationException ex)
            {
                // Logged under T-CT01 with no message box, unlike the general exception path
                // below, which warns the user but does not log.
                Log.Write(LogLevelEnum.Error, "T-CT01", "JSON serialization exception error create tenant {0}", ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                System.Windows.MessageBox.Show("A handled exception just occurred: " + ex.Message, "Exception Get Tenants", MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }



        }


    }
}
