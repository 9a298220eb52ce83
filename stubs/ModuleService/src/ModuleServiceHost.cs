// Stand-in for the maker's module/licence web service, which cannot be had here. A small HTTP server
// on 127.0.0.1 for the paths that ModuleCallerToolbox's services call:
// - every licence request (/License/...) is answered {"isValid":false}: no licence is ever valid;
// - the decrypt paths (/Encryption/Decrypt...) are refused with 403;
// - every other path is answered from the JSON file of that path in the data folder
//   (/Download/GetAll is Download/GetAll.json), 404 when there is none; the query is not read;
// - what is posted, put or deleted is recorded (Received) and written to the console.
// It speaks plain HTTP/1.1 on a TcpListener: Mono's HttpListener cannot parse a request once the code-pages
// encoding provider is registered (BririZaDatabase does), as in the UI tests that run it beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ModuleService
{
    public class ModuleServiceHost : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly string _dataFolder;

        /// <param name="port">Port on 127.0.0.1; 0 takes a free one</param>
        /// <param name="dataFolder">Folder of the JSON answers</param>
        public ModuleServiceHost(int port, string dataFolder)
        {
            _dataFolder = dataFolder;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            BaseAddress = $"http://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/";
            new Thread(Serve) { IsBackground = true, Name = "ModuleService" }.Start();
        }

        public string BaseAddress { get; }

        /// <summary>
        /// Requests other than GET: method, path with query, and body
        /// </summary>
        public List<ReceivedRequest> Received { get; } = new List<ReceivedRequest>();

        public event Action<ReceivedRequest> OnReceived;

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException ||
                                          e is InvalidOperationException)
                {
                    return;
                }

                using (client)
                {
                    var stream = client.GetStream();
                    try
                    {
                        Answer(stream);
                    }
                    catch (Exception e)
                    {
                        Write(stream, 500, "text/plain", e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// One HTTP/1.1 request a connection: request line, headers up to the empty line, and a body of
        /// Content-Length bytes
        /// </summary>
        private void Answer(Stream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                var b = stream.ReadByte();
                if (b < 0)
                    return;
                head.Append((char)b);
            }

            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var method = lines[0].Split(' ')[0];
            var target = lines[0].Split(' ')[1];
            var query = target.Contains("?") ? target.Substring(target.IndexOf('?')) : "";
            var path = Uri.UnescapeDataString(target.Substring(0, target.Length - query.Length)).Trim('/');
            var headers = lines.Skip(1).Select(l => l.Split(new[] { ':' }, 2))
                .ToDictionary(h => h[0].Trim(), h => h[1].Trim(), StringComparer.OrdinalIgnoreCase);
            if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
            var body = new byte[headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0];
            for (int read = 0, n; read < body.Length && (n = stream.Read(body, read, body.Length - read)) > 0; read += n)
            {
            }

            if (method != "GET")
            {
                var received = new ReceivedRequest { Method = method, Path = path + query, Body = Encoding.UTF8.GetString(body) };
                lock (Received)
                    Received.Add(received);
                OnReceived?.Invoke(received);
            }

            if (path.StartsWith("License/", StringComparison.OrdinalIgnoreCase))
                Write(stream, 200, "application/json", "{\"isValid\":false}");
            else if (path.StartsWith("Encryption/Decrypt", StringComparison.OrdinalIgnoreCase))
                Write(stream, 403, "text/plain", "Decryption is refused");
            else
            {
                var file = Path.Combine(_dataFolder, path + ".json");
                if (File.Exists(file))
                    Write(stream, 200, "application/json", File.ReadAllText(file));
                else
                    Write(stream, 404, "text/plain", "Not found: " + path);
            }
        }

        private static void Write(Stream stream, int status, string contentType, string text)
        {
            var body = Encoding.UTF8.GetBytes(text);
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: {contentType}; charset=utf-8\r\n" +
                                               $"Content-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }

    public class ReceivedRequest
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public string Body { get; set; }
    }
}
