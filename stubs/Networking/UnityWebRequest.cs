// Stand-in for UnityEngine.Networking: a GET request that reads file:// from disk and http(s) through HttpClient.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        public string url;
        public long responseCode;
        public bool isNetworkError, isHttpError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        /// <summary>
        /// The request runs to completion before this returns, blocking the caller. The operation
        /// comes back already done, unlike Unity, where results arrive on later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    downloadHandler.text = File.ReadAllText(uri.LocalPath);
                    responseCode = 200;
                }
                else
                {
                    using HttpResponseMessage r = client.GetAsync(uri).GetAwaiter().GetResult();
                    responseCode = (long)r.StatusCode;
                    downloadHandler.text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    isHttpError = responseCode >= 400;
                    error = isHttpError ? "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase : null;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public void Dispose() => downloadHandler = null;
    }
}
