// Stand-in for UnityEngine's WWW and WWWForm (the engine is not here): real HTTP over HttpClient, done
// asynchronously while frames run and, as in Unity, done no earlier than the frame after it was made. No run
// reaches the internet: a URL's host must be a key of HostMap, whose value (e.g. "http://127.0.0.1:5123") replaces
// the scheme, host and port; any other host fails at once. Requests time out after 10 s.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0)
                fields.Append('&');
            fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// Host name in a URL -> the base that replaces its scheme, host and port.
        public static Dictionary<string, string> HostMap = new Dictionary<string, string>();

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        volatile bool done;
        readonly int frame = Time.frameCount;
        byte[] result;
        string failure;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            string mapped;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !HostMap.TryGetValue(uri.Host, out mapped))
            {
                failure = "Cannot resolve destination host";
                done = true;
                return;
            }
            var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, mapped.TrimEnd('/') + uri.PathAndQuery);
            if (postData != null)
                request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            Send(request);
        }

        async void Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    result = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone { get { return done && Time.frameCount > frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone && result != null ? result.Length : 0; } }
        public string text { get { return isDone && result != null ? Encoding.UTF8.GetString(result) : ""; } }
        public string error { get { return isDone ? failure : null; } }

        public override bool keepWaiting { get { return !isDone; } }

        /// The request, if still running, runs to its end unread.
        public void Dispose()
        {
        }
    }
}
