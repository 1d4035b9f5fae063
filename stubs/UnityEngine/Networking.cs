// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW):
// real HTTP through HttpClient; a coroutine waiting on one resumes once the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler { internal byte[] data; }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }
    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        /// <summary>
        /// Reading isDone blocks until the request finishes and then always gives true, unlike
        /// Unity, which returns false at once while the request is still running.
        /// </summary>
        public override bool isDone { get { task.Wait(); return true; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Send() };

        async Task Send()
        {
            try
            {
                // A timeout of zero or less becomes 100 seconds here, while in Unity zero means no
                // timeout at all.
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeout > 0 ? timeout : 100) };
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    if (headers.TryGetValue("Content-Type", out var type)) message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type);
                }
                foreach (var h in headers) if (h.Key != "Content-Type") message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await client.SendAsync(message);
                responseCode = (long)response.StatusCode;
                if (downloadHandler != null) downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                if (isHttpError) error = "HTTP/1.1 " + responseCode;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task task;
        byte[] data;
        public string url { get; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            task = Fetch();
        }

        async Task Fetch()
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(url);
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode) + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        /// <summary>
        /// Blocks until the download ends and never asks to keep waiting, unlike Unity, which
        /// returns true while the download is still running.
        /// </summary>
        public override bool keepWaiting { get { task.Wait(); return false; } }
        public byte[] bytes { get { task.Wait(); return data; } }

        /// <summary>The downloaded image decoded to its size; null when it is no image.</summary>
        public Texture2D texture
        {
            get
            {
                try
                {
                    var image = StbImageSharp.ImageResult.FromMemory(bytes);
                    return new Texture2D(image.Width, image.Height) { name = url };
                }
                catch { return null; }
            }
        }

        public void Dispose() { }
    }
}
