/*
 * Downloads files from the server with a bearer token and saves them into a local folder. One
 * method fetches the policy file of an endpoint group, and the other fetches the 32- or 64-bit
 * agent service. Both take the saved name from the response's Content-Disposition header and pass
 * it through LocalFileName, which keeps only the last path segment. Each method returns a status
 * string, and any failure, including a rejected file name, comes back as text beginning
 * "Exception: Unable to get …" instead of being thrown.
 */
using Torritix.CommonFramework.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows;

namespace EMA_APIS
{
    class AgentFiles
    {
        public static async Task<string> downloadPolicyFile(AccessTokenResponse token, string ServerURL, string EndPointGroupID, string FileLocation)
        {
            try
            {
                string responseBody = string.Empty;
                string FileNamewithExtn = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // EndPointGroupID is placed into the path without escaping, so it should be an ID
                // as returned by getEndPointGroups.
                string URL = "https://" + ServerURL + "/api/latest/EndpointGroups/" + EndPointGroupID + "/getMshFile";
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);
                    HttpResponseMessage response = client.GetAsync(URL).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // If the response has no Content-Disposition header, ContentDisposition is
                        // null; the resulting NullReferenceException is caught below and reported
                        // as a failed download.
                        FileNamewithExtn = LocalFileName(response.Content.Headers.ContentDisposition.FileName);
                        // FileLocation is joined by plain concatenation, so it must already end
                        // with a directory separator, or the name is glued onto the folder name.
                        FileInfo file = new FileInfo(FileLocation + FileNamewithExtn);
                        Stream _zip = response.Content.ReadAsStreamAsync().Result;
                        // File.Create overwrites an existing file of the same name without
                        // warning.
                        FileStream fileStream = File.Create(file.FullName);
                        // GetAsync buffers the whole body by default, so the stream can be rewound
                        // before copying.
                        _zip.Seek(0, SeekOrigin.Begin);
                        _zip.CopyTo(fileStream);
                        // Closing flushes the copied bytes to disk; the file is complete only once
                        // this returns.
                        fileStream.Close();
                        return "Successfully downloaded Policy file";
                    }
                    else
                    {                        
                        return "Exception: Unable to get Policy file: " + response.ReasonPhrase;
                    }
                }
            }          
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                return "Exception: Unable to get Policy file: " + ex.Message;
            }
        }

        public static async Task<string> downloadAgentFile(AccessTokenResponse token, string ServerURL, string Type, string FileLocation)
        {
            try
            {
                string responseBody = string.Empty;
                string FileNameWithExtn = string.Empty;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string URL = string.Empty;
                // Only the exact, case-sensitive "64bit" selects the 64-bit service; any other
                // value, including null, downloads the 32-bit one.
                if (Type == "64bit")
                {
                    URL = "https://" + ServerURL + "/api/latest/agents/getWin64Service";
                }
                else
                {
                    URL = "https://" + ServerURL + "/api/latest/agents/getWin32Service";
                }
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.access_token);
                    HttpResponseMessage response = client.GetAsync(URL).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        FileNameWithExtn = LocalFileName(response.Content.Headers.ContentDisposition.FileName);
                        FileInfo file = new FileInfo(FileLocation + FileNameWithExtn);
                        Stream _zip = response.Content.ReadAsStreamAsync().Result;
                        FileStream fileStream = File.Create(file.FullName);
                        _zip.Seek(0, SeekOrigin.Begin);
                        _zip.CopyTo(fileStream);
                        fileStream.Close();
                        return "Successfully downloaded Agent File";
                    }
                    else
                    {
                        return "Exception: Unable to get agent file: " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                return "Exception: Unable to get agent file: " + ex.Message;
            }
        }

        /// <summary>
        /// Strips surrounding quotes, then Path.GetFileName drops any directory part, so a header
        /// name like "..\\x.msh" becomes "x.msh" and the file stays inside FileLocation. A null
        /// header name yields null.
        /// </summary>
        private static string LocalFileName(string headerFileName)
        {
            string name = Path.GetFileName(headerFileName?.Trim('"'));
            // "." and ".." survive GetFileName and would resolve to a directory, so they are
            // rejected; the exception is turned into an "Exception: Unable to get …" result by the
            // caller's catch.
            if (name == "." || name == "..")
            {
                throw new InvalidDataException("Invalid file name in response: " + headerFileName);
            }
            return name;
        }
    }
}
