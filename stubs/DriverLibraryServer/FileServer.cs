// Stand-in for the web server the driver library catalog (a CAB) and the driver libraries are
// downloaded from: serves the files of a folder over HTTP on 127.0.0.1, a GET of /a/b.cab answering
// with <folder>/a/b.cab, and 404 for anything else. Each request is kept in Requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace DriverLibraryServer
{
    public sealed class FileServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;
        private readonly List<string> _requests = new List<string>();

        public FileServer(string root, int port)
        {
            _root = Path.GetFullPath(root);
            BaseAddress = new Uri(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Prefixes.Add(BaseAddress.ToString());
        }

        public Uri BaseAddress { get; private set; }

        /// <summary>The paths asked for, in order.</summary>
        public IList<string> Requests
        {
            get { lock (_requests) { return _requests.ToArray(); } }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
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
                using (HttpListenerResponse response = context.Response)
                {
                    string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                    lock (_requests)
                    {
                        _requests.Add(path);
                    }
                    string file = Path.GetFullPath(Path.Combine(_root, path));
                    if (context.Request.HttpMethod != "GET" || !file.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    byte[] content = File.ReadAllBytes(file);
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = content.Length;
                    response.OutputStream.Write(content, 0, content.Length);
                }
            }
        }
    }
}
