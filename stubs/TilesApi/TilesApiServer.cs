// Stand-in for the Tiles API, written from the calls of TilesServices.JsonNetDealService: the
// licence check (always refused), sign-up and activation by email and pin, and the tile catalog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TilesApi
{
    public class TilesApiServer : IDisposable
    {
        private class SignUpRequest
        {
            public string Email;
            public string Pin;
            public bool Approved;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly TextWriter mail;
        private readonly Random random = new Random();
        // Sign-up requests by client id.
        private readonly Dictionary<string, SignUpRequest> requests = new Dictionary<string, SignUpRequest>();

        /// <summary>
        /// Starts listening on prefix (e.g. "http://127.0.0.1:5000/"); each pin is mailed as a
        /// line on mail.
        /// </summary>
        public TilesApiServer(string prefix, TextWriter mail)
        {
            this.mail = mail;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                using (var response = context.Response)
                {
                    Answer(context.Request, response);
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path.StartsWith("/svc/license", StringComparison.OrdinalIgnoreCase))
            {
                Write(response, HttpStatusCode.OK, "false");
            }
            else if (request.HttpMethod == "POST" && path.Equals("/svc/Email", StringComparison.OrdinalIgnoreCase))
            {
                JObject body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = JObject.Parse(reader.ReadToEnd());
                }
                var email = (string)body["UserEmail"];
                if (!string.IsNullOrEmpty(email))
                {
                    SignUp(email, response);
                }
                else
                {
                    Activate((string)body["PartitionKey"], (string)body["RowKey"], (string)body["ActivationToken"], response);
                }
            }
            else if (request.HttpMethod == "GET" && path.Equals("/svc/Tiles", StringComparison.OrdinalIgnoreCase))
            {
                SignUpRequest found;
                if (requests.TryGetValue(request.QueryString["clientid"] ?? string.Empty, out found)
                    && found.Approved && found.Email == request.QueryString["email"])
                {
                    Write(response, HttpStatusCode.OK, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.json")));
                }
                else
                {
                    Write(response, HttpStatusCode.Unauthorized, string.Empty);
                }
            }
            else
            {
                Write(response, HttpStatusCode.NotFound, string.Empty);
            }
        }

        private void SignUp(string email, HttpListenerResponse response)
        {
            var clientId = Guid.NewGuid().ToString();
            var pin = random.Next(100000, 1000000).ToString();
            requests[clientId] = new SignUpRequest { Email = email, Pin = pin };
            mail.WriteLine("{0} {1}", email, pin);
            mail.Flush();
            response.AddHeader("cid", clientId);
            Write(response, HttpStatusCode.Created, string.Empty);
        }

        private void Activate(string email, string clientId, string pin, HttpListenerResponse response)
        {
            SignUpRequest found;
            if (clientId != null && requests.TryGetValue(clientId, out found) && found.Email == email && found.Pin == pin)
            {
                found.Approved = true;
                response.AddHeader("companyname", email.Substring(email.IndexOf('@') + 1));
                Write(response, HttpStatusCode.Created, string.Empty);
            }
            else
            {
                Write(response, HttpStatusCode.BadRequest, string.Empty);
            }
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string json)
        {
            response.StatusCode = (int)status;
            response.ContentType = "application/json";
            var bytes = Encoding.UTF8.GetBytes(json);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
