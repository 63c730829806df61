// Part of the plain stand-in for the Unity engine: WWW, a real HTTP GET in the background
// (the http_proxy / https_proxy / no_proxy environment settings are honoured).
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        /// <summary>How long a coroutine waiting on a WWW lets the frame wait for the answer.</summary>
        internal static TimeSpan FrameWaitLimit = TimeSpan.FromSeconds(30);

        readonly Task task;
        volatile bool done;
        string errorField;
        byte[] bytesField = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url));
        }

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        /// <summary>Null on success; the message on failure or a non-2xx status (e.g. "404 Not Found").</summary>
        public string error { get { return done ? errorField : null; } }

        public byte[] bytes { get { return done ? bytesField : new byte[0]; } }

        public string text { get { return done ? Encoding.UTF8.GetString(bytesField) : ""; } }

        /// <summary>
        /// Progress jumps from 0 to 1 when the download finishes, while Unity reports partial
        /// values as data arrives.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }

        internal void WaitDone()
        {
            if (!done) task.Wait(FrameWaitLimit);
        }

        async Task Fetch(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                using var handler = new HttpClientHandler();
                IWebProxy proxy = ProxyFor(uri);
                if (proxy != null) { handler.Proxy = proxy; handler.UseProxy = true; }
                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(60) };
                using HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);
                bytesField = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    errorField = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                errorField = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
            }
            finally
            {
                done = true;
            }
        }

        static IWebProxy ProxyFor(Uri uri)
        {
            string name = uri.Scheme == "https" ? "https_proxy" : "http_proxy";
            string value = Environment.GetEnvironmentVariable(name) ?? Environment.GetEnvironmentVariable(name.ToUpperInvariant());
            if (string.IsNullOrEmpty(value)) return null;
            string noProxy = Environment.GetEnvironmentVariable("no_proxy") ?? Environment.GetEnvironmentVariable("NO_PROXY");
            if (!string.IsNullOrEmpty(noProxy))
            {
                foreach (string entry in noProxy.Split(','))
                {
                    string e = entry.Trim().TrimStart('.');
                    if (e.Length == 0) continue;
                    if (e == "*" || uri.Host == e || uri.Host.EndsWith("." + e)) return null;
                }
            }
            if (!value.Contains("://")) value = "http://" + value;
            return new WebProxy(new Uri(value));
        }
    }
}
