// Stands in for the software gallery's download site (the application catalog, CAB or XML, and the
// installers it names) and for the driver library catalog site (the catalog CAB and the driver
// libraries): serves a directory the run supplies on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SoftwareGalleryServer
{
    /// <summary>
    /// GET /a/b.ext answers the file a\b.ext under the site directory; a path that names no file
    /// under it answers 404.
    /// </summary>
    public class DownloadSite : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;

        public DownloadSite(int port, string directory)
        {
            _root = Path.GetFullPath(directory);
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public TextWriter RequestLog { get; set; } = TextWriter.Null;

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            string file = Path.GetFullPath(Path.Combine(_root, relative));
            bool found = file.StartsWith(_root + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(file);
            using (HttpListenerResponse response = context.Response)
            {
                response.StatusCode = found ? 200 : 404;
                RequestLog.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {response.StatusCode}");
                if (found)
                {
                    byte[] content = File.ReadAllBytes(file);
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = content.Length;
                    response.OutputStream.Write(content, 0, content.Length);
                }
            }
        }
    }
}
