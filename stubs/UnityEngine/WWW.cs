// Stand-in for the engine's WWW download, written for this project: a real HTTP GET through HttpClient,
// so the standard proxy variables apply.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Task download;
        byte[] data = Array.Empty<byte>();
        string failure;

        public WWW(string url) { download = Fetch(url); }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e) { failure = e.Message; }
        }

        /// <summary>A coroutine that yields the download resumes once it is done.</summary>
        internal void WaitDone() { download.Wait(); }

        public bool isDone { get { return download.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public Texture2D texture { get { return new Texture2D(data); } }
        public void LoadImageIntoTexture(Texture2D texture) { texture.Load(data); }
        public void Dispose() { }
    }
}
