// Stand-in of the Unity engine: UnityWebRequest, handed on to HttpClient for http and read from
// disk for a plain path or a file:// URL. The request is done when SendWebRequest returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text = "";
    }

    public class UnityWebRequestAsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        HttpMethod method;
        public bool isNetworkError, isHttpError;
        public string error;
        public long responseCode;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri, method = HttpMethod.Get };
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest { url = uri, method = HttpMethod.Post };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                if (url.StartsWith("http:") || url.StartsWith("https:"))
                {
                    var request = new HttpRequestMessage(method, url);
                    if (method == HttpMethod.Post) request.Content = new FormUrlEncodedContent(new Dictionary<string, string>());
                    using HttpResponseMessage response = client.Send(request);
                    responseCode = (long)response.StatusCode;
                    isHttpError = responseCode >= 400;
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                }
                else
                {
                    downloadHandler.text = File.ReadAllText(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                    responseCode = 200;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is System.Threading.Tasks.TaskCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>The response is already released when SendWebRequest returns.</summary>
        public void Dispose()
        {
        }
    }
}
