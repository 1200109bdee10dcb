// Stand-in for the Unity engine's UnityWebRequest: a real HTTP GET. The setting UNITY_HOSTS
// ("host=http://127.0.0.1:8787", several split by ';') points a host name at an address on this
// machine, as a hosts file would; the mapped address gives scheme, host and port.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// This stub sets a fixed 10-second limit on every request, while Unity's UnityWebRequest
        /// has no timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly string _url;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url)
        {
            _url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation(Send());
        }

        async Task Send()
        {
            try
            {
                using (var response = await s_client.GetAsync(Resolve(new Uri(_url))))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if ((int)response.StatusCode >= 400)
                    {
                        isHttpError = true;
                        error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        static Uri Resolve(Uri uri)
        {
            foreach (var entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = entry.Split('=', 2);
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return new Uri(new Uri(pair[1].Trim()), uri.PathAndQuery);
                }
            }
            return uri;
        }

        /// <summary>
        /// This stub frees nothing here, while Unity's Dispose releases the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task _sending;

        internal UnityWebRequestAsyncOperation(Task sending)
        {
            _sending = sending;
        }

        public override bool isDone { get { return _sending.IsCompleted; } }
    }
}
