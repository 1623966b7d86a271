// Stand-in for the game's web servers: catalogue and other files, registration, password reset, avatars and competitions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Net.Protocol;

namespace GameServer
{
    public partial class Server
    {
        private readonly Dictionary<long, byte[]> _avatars = new Dictionary<long, byte[]>();
        private HttpListener _http;

        private void StartHttp()
        {
            _http = new HttpListener();
            _http.Prefixes.Add("http://127.0.0.1:" + _httpPort + "/");
            _http.Start();
            new Thread(() =>
            {
                while (_http.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _http.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true, Name = "server http" }.Start();
        }

        private void StopHttp()
        {
            _http.Close();
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string path = request.Url.AbsolutePath;
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            var posted = new MemoryStream();
            request.InputStream.CopyTo(posted);
            int status = 200;
            string type = "text/plain; charset=utf-8";
            byte[] body = null;
            try
            {
                lock (_sync)
                {
                    if (path.EndsWith("/register.php", StringComparison.Ordinal))
                        body = Encoding.UTF8.GetBytes(Register(query["email"], query["p_hash"]));
                    else if (path.EndsWith("/reg.php", StringComparison.Ordinal))
                        body = Encoding.UTF8.GetBytes(FindEmail(query["email"] ?? string.Empty) != null ? "ok" : "error: unknown e-mail");
                    else if (path.EndsWith("/competitions.php", StringComparison.Ordinal))
                    {
                        string json = CompetitionJson(query["type"], query["date"]);
                        status = json != null ? 200 : 404;
                        body = Encoding.UTF8.GetBytes(json ?? "not found");
                        type = "application/json";
                    }
                    else if (path.StartsWith("/avatar/", StringComparison.Ordinal))
                        body = Avatar(request.HttpMethod, path.Substring("/avatar/".Length), posted.ToArray(), ref status, ref type);
                }
                if (body == null)
                    body = DataFile(path, request.Headers["If-None-Match"], response, ref status, ref type);
            }
            catch (Exception ex)
            {
                Log("error: " + ex);
                status = 500;
                body = Encoding.UTF8.GetBytes(ex.Message);
            }
            Log("http " + request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status + " (" + body.Length + " bytes)");
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>register.php: a new e-mail account; the client takes any answer containing "error" as a failure.</summary>
        private string Register(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
                return "error: bad e-mail";
            if (string.IsNullOrEmpty(password))
                return "error: empty password";
            if (FindEmail(email) != null)
                return "error: user exists";
            var a = NewAccount(LoginType.EMAIL, email, email.Substring(0, email.IndexOf('@')));
            a.Password = password;
            return "ok";
        }

        /// <summary>GET gives the stored picture (404 when there is none), POST stores the body as the picture.</summary>
        private byte[] Avatar(string method, string id, byte[] posted, ref int status, ref string type)
        {
            long user;
            byte[] png;
            if (!long.TryParse(id, out user))
                status = 404;
            else if (method == "POST")
            {
                _avatars[user] = posted;
                return Encoding.UTF8.GetBytes("ok");
            }
            else if (_avatars.TryGetValue(user, out png))
            {
                type = "image/png";
                return png;
            }
            else
                status = 404;
            return Encoding.UTF8.GetBytes("no avatar");
        }

        /// <summary>A file of data/ by its file name, whatever the path before it, with an ETag and 304 when it matches.</summary>
        private byte[] DataFile(string path, string ifNoneMatch, HttpListenerResponse response, ref int status, ref string type)
        {
            // The live and the test catalogue are the same file here.
            string name = Path.GetFileName(path).Replace("gamedata_client_live_", "gamedata_client_test_");
            string file = name.Length == 0 || name.IndexOfAny(new[] { '*', '?' }) >= 0 || !Directory.Exists(_dataDir) ? null
                : Directory.EnumerateFiles(_dataDir, name, SearchOption.AllDirectories).FirstOrDefault();
            if (file == null)
            {
                status = 404;
                return Encoding.UTF8.GetBytes("not found");
            }
            var bytes = File.ReadAllBytes(file);
            string etag = "\"" + Convert.ToHexString(SHA1.HashData(bytes)).Substring(0, 16) + "\"";
            response.AddHeader("ETag", etag);
            type = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml; charset=utf-8" : "application/octet-stream";
            if (ifNoneMatch == etag)
            {
                status = 304;
                return new byte[0];
            }
            return bytes;
        }
    }
}
