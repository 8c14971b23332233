// Stand-in of the Unity engine: WWW and WWWForm, doing real HTTP through System.Net.Http. The request
// starts in the constructor on a background task; a coroutine waits on it while keepWaiting is true.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        // A plain handler: UseProxy is on, so HttpClient.DefaultProxy applies.
        static readonly HttpClient client = new HttpClient(new HttpClientHandler());

        volatile bool done;
        byte[] m_bytes;
        string m_error;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Start(new HttpRequestMessage(HttpMethod.Get, url));
        }

        // Posts the bytes as a form, as Unity does.
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, url);
            ByteArrayContent body = new ByteArrayContent(postData ?? new byte[0]);
            body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            req.Content = body;
            Start(req);
        }

        // Posts the form's fields, as Unity does.
        public WWW(string url, WWWForm form) : this(url, form.data)
        {
        }

        void Start(HttpRequestMessage req)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage res = await client.SendAsync(req))
                    {
                        m_bytes = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode)
                            m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_bytes = new byte[0];
                    m_error = e.Message;
                }
                finally
                {
                    req.Dispose();
                    done = true;
                }
            });
        }

        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }

        public string error { get { return done ? m_error : null; } }
        public byte[] bytes { get { return done ? m_bytes : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(m_bytes) : ""; } }

        // As in Unity, each read makes a new texture from the bytes.
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }
}
