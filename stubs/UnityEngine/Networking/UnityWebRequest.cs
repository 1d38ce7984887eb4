// A stand-in for the Unity engine, which doesn't run here: only the members that AutoUpdater calls.
// The request is handed on to System.Net.Http.
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient Http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly string _url;
        private HttpResponseMessage _response;

        private UnityWebRequest(string url)
        {
            _url = url;
        }

        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            _ = Send(operation);
            return operation;
        }

        private async Task Send(UnityWebRequestAsyncOperation operation)
        {
            try
            {
                _response = await Http.GetAsync(_url);
                responseCode = (long) _response.StatusCode;
                downloadHandler.data = await _response.Content.ReadAsByteArrayAsync();
                result = _response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = _response.IsSuccessStatusCode ? null : $"HTTP/1.1 {responseCode} {_response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }

            operation.isDone = true;
        }

        public string GetResponseHeader(string name)
        {
            if (_response == null)
                return null;
            return _response.Headers.TryGetValues(name, out var values) ||
                   _response.Content.Headers.TryGetValues(name, out values)
                ? values.First()
                : null;
        }

        public void Dispose() => _response?.Dispose();
    }

    public class UnityWebRequestAsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        /// <summary>
        /// Always decodes as UTF-8, whereas Unity's handler uses the charset in the Content-Type
        /// header when one is given.
        /// </summary>
        public string text => Encoding.UTF8.GetString(data);
    }
}
