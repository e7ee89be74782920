// Stand-in for the Unity engine's WWW: an HTTP GET started at once with HttpClient (so the standard
// http_proxy setting applies). A failed request sets error and never throws.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private readonly Task request;
        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }

        public WWW(string url) { request = Get(url); }

        private async Task Get(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                    text = await client.GetStringAsync(url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>Waits for the answer: the frame it is yielded in lasts until it is done.</summary>
        internal void Wait() { request.Wait(); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
