// Stand-in for the Unity engine (UnityEngine): WWW, a real fetch of http(s):// and file:// URLs. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// http(s) runs on a background task (done in real time, polled by coroutines each frame), failing at once when
    /// EngineHost.InternetReachable is false; file:// is read at once.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> pending = new List<WWW>();

        readonly string _url;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool done;
        volatile float _progress;
        byte[] data;
        string err;
        AssetBundle bundle;
        bool bundleMade;

        public WWW(string url)
        {
            _url = url;
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) { Finish(null, "Invalid URL: " + url); return; }
            if (uri.IsFile)
            {
                try { Finish(File.ReadAllBytes(uri.LocalPath), null); }
                catch (Exception e) { Finish(null, "Couldn't open file " + uri.LocalPath + ": " + e.Message); }
                return;
            }
            if (uri.Scheme != "http" && uri.Scheme != "https") { Finish(null, "Unsupported URL: " + url); return; }
            if (!EngineHost.InternetReachable) { Finish(null, "Could not resolve host: " + uri.Host + " (no network)"); return; }
            lock (pending) pending.Add(this);
            Task.Run(() => Fetch(uri));
        }

        async Task Fetch(Uri uri)
        {
            byte[] body = null; string e = null;
            try
            {
                using (var resp = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cts.Token))
                {
                    long total = resp.Content.Headers.ContentLength ?? -1;
                    using (var s = await resp.Content.ReadAsStreamAsync(cts.Token))
                    using (var ms = new MemoryStream())
                    {
                        var buf = new byte[65536]; int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length, cts.Token)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (total > 0) _progress = Math.Min(0.99f, (float)ms.Length / total);
                        }
                        body = ms.ToArray();
                    }
                    if (!resp.IsSuccessStatusCode) e = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { e = cts.IsCancellationRequested ? "Aborted" : "Request timeout"; }
            catch (Exception ex) { e = ex.InnerException != null ? ex.InnerException.Message : ex.Message; }
            Finish(body, e);
        }

        void Finish(byte[] body, string error)
        {
            data = body ?? new byte[0];
            err = error;
            _progress = 1f;
            done = true;
            lock (pending) pending.Remove(this);
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public float progress { get { return _progress; } }
        /// null on success; the reason on failure (for an HTTP error status: "404 Not Found").
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// The downloaded bytes read as a bundle (made once, the same object each call); null until done or on bad data.
        public AssetBundle assetBundle
        {
            get
            {
                if (!done) return null;
                if (!bundleMade) { bundleMade = true; if (err == null) bundle = AssetBundle.CreateFromMemoryImmediate(data); }
                return bundle;
            }
        }

        public void Dispose()
        {
            if (!done) { cts.Cancel(); }
        }

        /// Stand-in only: blocks until every WWW in flight has finished or the time is up; true when none is left.
        public static bool WaitForPending(float timeoutSeconds)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                lock (pending) if (pending.Count == 0) return true;
                if (DateTime.UtcNow >= end) return false;
                Thread.Sleep(5);
            }
        }
    }
}
