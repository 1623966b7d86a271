// Stand-in for the Unity engine: WWW (real HTTP through HttpClient on a background thread, file:// URLs read the file;
// as in the engine, done no sooner than the frame after the one it was made in) and WWWForm. Engine.UrlRewriter maps
// the product's hosts to the local stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
        private byte[] _bytes = new byte[0];
        private string _error;
        private volatile bool _done;
        private readonly int _frame = Time.frameCount;

        public WWW(string url) : this(url, null, new Dictionary<string, string>())
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } })
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string target = Engine.UrlRewriter != null ? Engine.UrlRewriter(url) : url;
            Interlocked.Increment(ref Engine._pendingRequests);
            Task.Run(() => Fetch(target, postData, headers ?? new Dictionary<string, string>()));
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _done && Time.frameCount > _frame; }
        }

        public float progress
        {
            // Unity reports fractional progress while the download runs; this stub gives only 0
            // until the request is done and 1 after.
            get { return isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? _bytes : new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        // Keys upper-cased as Unity gives them, with the status line under "STATUS".
        public Dictionary<string, string> responseHeaders
        {
            get { return isDone ? _responseHeaders : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public void Dispose()
        {
            _cancel.Cancel();
        }

        private async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(target);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                        _bytes = File.ReadAllBytes(uri.LocalPath);
                    else
                        _error = "Couldn't open file " + uri.LocalPath;
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
                {
                    if (postData != null)
                        request.Content = new ByteArrayContent(postData);
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage response = await _http.SendAsync(request, _cancel.Token))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
                        int code = (int)response.StatusCode;
                        _responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + code + " " + response.ReasonPhrase;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                            _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                            _responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (code >= 400)
                            _error = code + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            finally
            {
                _done = true;
                Interlocked.Decrement(ref Engine._pendingRequests);
            }
        }
    }

    public class WWWForm
    {
        private readonly StringBuilder _fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (_fields.Length > 0)
                _fields.Append('&');
            _fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(_fields.ToString()); }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
