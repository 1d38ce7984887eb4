/*
 * Fetches the server's version string and downloads a file in chunks over HTTP GET, reporting
 * progress through the client's events. Both requests go through Send. Send adds the
 * authenticator's credentials to the query, with the password encrypted using a key looked up by
 * username. It then polls the request until it finishes or DownloadTimeout seconds pass, and gives
 * null on a timeout or an unsuccessful result. Download empties the target file, asks for chunk 0,
 * 1, 2 and so on, and writes each chunk at the offset in its Chunk-Offset header until the bytes
 * written reach File-Length.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace AutoUpdater.Http
{
    public class HttpClient : Client
    {
        [Header("Http Client Settings")]
        [Tooltip("The url of the server.")]
        public string Url = "http://localhost/";
        [Tooltip("The number of bytes asked for in each request when downloading.")]
        public int ChunkSize = 1048576;
        [Tooltip("The time in seconds to wait for each answer of the server.")]
        public int DownloadTimeout = 30;

        public override async Task<string> GetRemoteVersion()
        {
            // Send gives null on failure, so the version is null then, and using accepts the null
            // without disposing anything.
            using (UnityWebRequest request = await Send("version"))
            {
                return request?.downloadHandler.text;
            }
        }

        public override async Task<bool> Download(string downloadLocation)
        {
            OnDownloadStarted?.Invoke();
            // WriteChunk refuses a missing file, so the file must exist before the first chunk,
            // and emptying it starts every download at length zero.
            File.WriteAllBytes(downloadLocation, new byte[0]);
            long written = 0;
            long length;

            // The loop has no fixed count; it ends only when the written bytes reach the reported
            // length or a request or write fails.
            for (int chunk = 0; ; chunk++)
            {
                using (UnityWebRequest request = await Send($"download?chunk={chunk}&size={ChunkSize}"))
                {
                    if (request == null)
                        return false;

                    byte[] data = request.downloadHandler.data;
                    length = long.Parse(request.GetResponseHeader("File-Length"));

                    // The chunk is placed at the offset the server reports, not at the running
                    // count of written bytes.
                    if (!await ChunkyFile.WriteChunk(downloadLocation, data, long.Parse(request.GetResponseHeader("Chunk-Offset"))))
                        return false;

                    written += data.Length;
                }

                // With File-Length 2500 and ChunkSize 1000: 100 * 1000 / 2500 = 40, then 80, then
                // 100 once all 2500 bytes are in. A zero length gives 100 instead of dividing by
                // zero, and the product is a long, so large files don't overflow it.
                int percentage = length == 0 ? 100 : (int) (100 * written / length);
                OnDownloadProgress?.Invoke(percentage);
                Logger.Info(Messages.DownloadProgress(percentage, downloadLocation));

                if (written >= length)
                    return true;
            }
        }

        /// <summary>
        /// Sends a GET request to the server, with the credentials of the authenticator if there is one.
        /// </summary>
        /// <returns>The finished request, or null if it failed or timed out.</returns>
        private async Task<UnityWebRequest> Send(string pathAndQuery)
        {
            // The error log uses this url without the credentials that are added below.
            string url = Url + pathAndQuery;
            string credentials = string.Empty;

            if (Authenticator != null)
            {
                (string username, string password) = await Authenticator.OnClientAuthenticate();
                string key = await Authenticator.GetEncryptionKey(username);
                // A query that already has "?" gets "&": "download?chunk=0&size=1000" becomes
                // "...&username=...", and "version" becomes "version?username=...". Escaping keeps
                // characters such as & or + in either value from splitting or changing the query.
                credentials = (pathAndQuery.Contains("?") ? "&" : "?") + "username=" + Uri.EscapeDataString(username) +
                              "&password=" + Uri.EscapeDataString(Cryptographer.Encrypt(password, key));
            }

            UnityWebRequest request = UnityWebRequest.Get(url + credentials);
            // SendWebRequest returns at once, so the finished state is found by polling isDone.
            UnityWebRequestAsyncOperation operation = request.SendWebRequest();

            if (!await AsyncUtils.WaitUntilTrue(() => operation.isDone, TimeSpan.FromSeconds(DownloadTimeout)))
            {
                Logger.Error(Messages.ChunkDownloadTimeout());
                request.Dispose();
                return null;
            }

            // An HTTP error answer, such as the server's 401 for bad credentials, also ends here,
            // with the answer's body added to the logged error.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Logger.Error(Messages.HttpRequestError(url, request.responseCode.ToString(), request.error + " " + request.downloadHandler.text));
                request.Dispose();
                return null;
            }

            // The caller owns the returned request and must dispose it.
            return request;
        }
    }
}
