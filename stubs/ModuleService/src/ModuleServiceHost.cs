// Stand-in for the maker's module/licence web service, which cannot be had here. A small HTTP server
// on 127.0.0.1 for the paths that ModuleCallerToolbox's services call:
// - every licence request (/License/...) is answered {"isValid":false}: no licence is ever valid;
// - the decrypt paths (/Encryption/Decrypt...) are refused with 403;
// - every other path is answered from the JSON file of that path in the data folder
//   (/Download/GetAll is Download/GetAll.json), 404 when there is none; the query is not read;
// - what is posted, put or deleted is recorded (Received) and written to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ModuleService
{
    public class ModuleServiceHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFolder;

        /// <param name="port">Port on 127.0.0.1; 0 takes a free one</param>
        /// <param name="dataFolder">Folder of the JSON answers</param>
        public ModuleServiceHost(int port, string dataFolder)
        {
            _dataFolder = dataFolder;
            if (port == 0)
            {
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                port = ((IPEndPoint)socket.LocalEndpoint).Port;
                socket.Stop();
            }

            BaseAddress = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseAddress);
            _listener.Start();
            Task.Run(Serve);
        }

        public string BaseAddress { get; }

        /// <summary>
        /// Requests other than GET: method, path with query, and body
        /// </summary>
        public List<ReceivedRequest> Received { get; } = new List<ReceivedRequest>();

        public event Action<ReceivedRequest> OnReceived;

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException ||
                                          e is InvalidOperationException)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Write(context.Response, 500, "text/plain", e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Trim('/');
            if (request.HttpMethod != "GET")
            {
                var received = new ReceivedRequest
                {
                    Method = request.HttpMethod,
                    Path = path + request.Url.Query,
                    Body = new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd()
                };
                lock (Received)
                    Received.Add(received);
                OnReceived?.Invoke(received);
            }

            if (path.StartsWith("License/", StringComparison.OrdinalIgnoreCase))
                Write(context.Response, 200, "application/json", "{\"isValid\":false}");
            else if (path.StartsWith("Encryption/Decrypt", StringComparison.OrdinalIgnoreCase))
                Write(context.Response, 403, "text/plain", "Decryption is refused");
            else
            {
                var file = Path.Combine(_dataFolder, path + ".json");
                if (File.Exists(file))
                    Write(context.Response, 200, "application/json", File.ReadAllText(file));
                else
                    Write(context.Response, 404, "text/plain", "Not found: " + path);
            }
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    public class ReceivedRequest
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public string Body { get; set; }
    }
}
