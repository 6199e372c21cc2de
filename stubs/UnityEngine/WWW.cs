// Stand-in for Unity's WWW and WWWForm: a plain path or a file:// URL is read from disk at once;
// http(s):// goes through HttpClient in the background, so with no network the caller sees an
// error. The player loop runs frames faster than the clock, so an answer still on its way is
// waited for when its state is first asked: the network takes no game time. A coroutine may
// yield it: it waits while the request is not done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        // The fields url-encoded, as the request body.
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly object gate = new object();
        bool done;
        string failure;
        byte[] body;
        Texture2D decoded;
        System.Threading.Tasks.Task fetch;

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data)
        {
        }

        // With postData the request is a POST of a url-encoded form.
        public WWW(string url, byte[] postData)
        {
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                fetch = System.Threading.Tasks.Task.Run(() => Fetch(url, postData));
            }
            else
            {
                ReadFile(url);
            }
        }

        // No cache here: the URL is fetched as any other.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        // Form encoding: spaces become '+', other reserved characters %XX.
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public bool isDone
        {
            get
            {
                if (fetch != null)
                {
                    fetch.Wait();
                }
                lock (gate) { return done; }
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        // Null until done, and when it went well.
        public string error
        {
            get { lock (gate) { return failure; } }
        }

        public byte[] bytes
        {
            get { lock (gate) { return body ?? new byte[0]; } }
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // The body read as a PNG image.
        public Texture2D texture
        {
            get
            {
                if (decoded == null)
                {
                    decoded = new Texture2D(2, 2);
                    decoded.LoadImage(bytes);
                }
                return decoded;
            }
        }

        public AssetBundle assetBundle
        {
            get { return new AssetBundle(); }
        }

        public void Dispose()
        {
        }

        void ReadFile(string url)
        {
            string path = url ?? string.Empty;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring("file://".Length));
            }
            try
            {
                body = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                failure = "Couldn't open file " + path;
            }
            done = true;
        }

        async System.Threading.Tasks.Task Fetch(string url, byte[] postData)
        {
            byte[] result = null;
            string err = null;
            try
            {
                HttpResponseMessage response;
                if (postData != null)
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, content);
                }
                else
                {
                    response = await client.GetAsync(url);
                }
                using (response)
                {
                    result = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        err = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                err = e.Message;
                if (string.IsNullOrEmpty(err))
                {
                    err = e.GetType().Name;
                }
            }
            lock (gate)
            {
                body = result;
                failure = err;
                done = true;
            }
        }
    }
}
