using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using ApiGateway;
using BankAfstemning;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;

namespace BankAfstemningUI
{
    /// <summary>
    /// Connects new accounts through the default browser instead of the internal one. The consent page opens in the
    /// browser, and the provider's redirect to the api's RedirectUrl (port RedirectPort) is caught by a listener on
    /// 127.0.0.1, which keeps the code until the caller's timer reads it.
    /// The listener reads the request itself on a TcpListener: under Mono, HttpListener fails on every request once
    /// the code-pages encoding provider is registered (BririZaDatabase registers it), and ends the process.
    /// </summary>
    public class ExternalBrowserAddAccount
    {
        private readonly ViiaApi _api;
        private volatile TcpListener _listener;
        private volatile string _code;

        public ExternalBrowserAddAccount(ViiaApi api)
        {
            _api = api;
        }

        /// <summary>
        /// The code of the redirect; null until the browser has returned one.
        /// </summary>
        public string Code => _code;

        /// <summary>
        /// Starts listening and opens the consent page. A failure (no browser, port in use) stops the listener and is
        /// shown as HandleNewAccountsInternal shows its errors; Code then stays empty and the caller gives up in time.
        /// </summary>
        public void TryConnect()
        {
            _code = null;
            try
            {
                var mail = SystemData.Instance.SystemSetting.StandardMail;
                var url = _api.RequestAuthenticationUrl(string.IsNullOrWhiteSpace(mail) ? "" : mail, SystemData.Instance.ActiveUser.ConsentId);

                var listener = new TcpListener(IPAddress.Loopback, new Uri(_api.RedirectUrl).Port);
                listener.Start();
                _listener = listener;
                new Thread(() => Listen(listener)) { IsBackground = true }.Start();

                ProcessStarter.Start(url);
            }
            catch (Exception ex)
            {
                Stop();
                PersistentData.ShowError(ex.Message, true);
            }
        }

        public void Stop()
        {
            var listener = _listener;
            _listener = null;
            listener?.Stop();
        }

        private void Listen(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // The listener was stopped.
                    return;
                }

                bool correct;
                using (client)
                {
                    try
                    {
                        correct = IsCorrectResponse(client);
                    }
                    catch (IOException)
                    {
                        correct = false;
                    }
                }

                if (!correct)
                {
                    continue;
                }

                if (_listener == listener)
                {
                    Stop();
                }
                return;
            }
        }

        /// <summary>
        /// A request that carries the code ("GET /?code=..") gets the closing page and ends the wait; any other
        /// request (the browser's icon request, for example) gets 404 and the listener goes on.
        /// </summary>
        private bool IsCorrectResponse(TcpClient client)
        {
            client.ReceiveTimeout = 5000;
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var requestLine = reader.ReadLine() ?? string.Empty;
            // The headers are read to the empty line, so the answer does not cut the request off.
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }

            var target = requestLine.Split(' ');
            var query = target.Length > 1 && target[1].Contains("?") ? target[1].Substring(target[1].IndexOf('?') + 1) : string.Empty;
            var code = HttpUtility.ParseQueryString(query)["code"];
            if (string.IsNullOrEmpty(code))
            {
                Answer(stream, "404 Not Found", string.Empty);
                return false;
            }

            Answer(stream, "200 OK", "<html><head><meta charset=\"utf-8\"></head><body><p>" +
                HttpUtility.HtmlEncode(Resources.ExternalBrowserAddAccount_IsCorrectResponse_Du_kan_nu_lukke_vinduet) + "</p></body></html>");
            _code = code;
            return true;
        }

        private static void Answer(Stream stream, string status, string html)
        {
            var body = Encoding.UTF8.GetBytes(html);
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
