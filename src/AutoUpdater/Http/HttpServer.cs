/*
 * Serves a zipped game build over HTTP. StartServer zips GameFolder into an archive beside it and
 * starts an HttpListener on Port. It then leaves an accept loop running without awaiting it. Each
 * request is answered on its own task. When Authenticator is set, the credentials in the query are
 * checked first. Then /version gives the version file's text and /download gives one chunk of the
 * archive, with the Chunk-Offset and File-Length headers that HttpClient reads. Any exception
 * while building an answer turns into a 400 whose body is the exception's message. StopServer
 * closes the listener, and that ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace AutoUpdater.Http
{
    public class HttpServer : Server
    {
        [Header("Http Server Settings")]
        [Tooltip("The folder holding the game build that is served. It is zipped into a file beside it when the server starts.")]
        public string GameFolder = "Build";
        [Tooltip("The relative path from the game folder to the version file.")]
        public string VersionFilepath = "Version.txt";

        /// <summary>
        /// Set by StartServer and cleared by StopServer; it stays null when zipping fails.
        /// </summary>
        private HttpListener _listener;

        public override void StartServer()
        {
            string archive = GameFolder + ".zip";

            // Any false from Zip is logged as a missing folder, and the server then doesn't listen
            // at all.
            if (!Zipper.Zip(GameFolder, archive))
            {
                Logger.Error(Messages.DirectoryNotFound(GameFolder, nameof(GameFolder)));
                return;
            }

            _listener = new HttpListener();
            // The "+" host makes the listener accept requests for any host name on this port.
            _listener.Prefixes.Add($"http://+:{Port}/");
            _listener.Start();
            Logger.Info($"Serving {archive} on port {Port}");
            // Not awaited, so StartServer returns while Serve keeps accepting requests in the
            // background.
            _ = Serve(_listener, archive);
        }

        public override void StopServer()
        {
            // Closing makes the pending GetContextAsync throw, and Serve takes that as its signal
            // to stop.
            _listener?.Close();
            _listener = null;
        }

        private async Task Serve(HttpListener listener, string archive)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;

                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                // Not awaited, so a slow answer doesn't hold up the next request, and answers can
                // run at the same time.
                _ = Answer(context, archive);
            }
        }

        private async Task Answer(HttpListenerContext context, string archive)
        {
            var query = context.Request.QueryString;
            HttpListenerResponse response = context.Response;
            byte[] body;

            try
            {
                // The check comes before routing, so every path needs credentials, including
                // unknown ones. A missing query value reaches Authenticate as null.
                if (Authenticator != null && !await Authenticate(query["username"], query["password"]))
                {
                    response.StatusCode = (int) HttpStatusCode.Unauthorized;
                    body = Encoding.UTF8.GetBytes(Messages.AuthenticationMessage(false));
                }
                else if (context.Request.Url.AbsolutePath == "/version")
                {
                    // The version file is read on every request, but the archive is built only in
                    // StartServer, so a changed build is served only after a restart.
                    body = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(GameFolder, VersionFilepath)));
                }
                else if (context.Request.Url.AbsolutePath == "/download")
                {
                    (byte[] data, long offset) = await ChunkyFile.ReadChunk(archive, int.Parse(query["chunk"]), int.Parse(query["size"]));

                    // ReadChunk gives null data for a missing file, a negative index or a size of
                    // zero, and the tests show it.
                    if (data == null)
                    {
                        throw new ArgumentException(Messages.InvalidArgument("chunk"));
                    }

                    response.AddHeader("Chunk-Offset", offset.ToString());
                    // This is the whole archive's length, and the client stops asking for chunks
                    // once it has written this many bytes.
                    response.AddHeader("File-Length", new FileInfo(archive).Length.ToString());
                    body = data;
                }
                else
                {
                    response.StatusCode = (int) HttpStatusCode.NotFound;
                    body = Encoding.UTF8.GetBytes(Messages.FileNotFound(context.Request.Url.AbsolutePath));
                }
            }
            catch (Exception e)
            {
                Logger.Error(Messages.HttpRequestError(context.Request.RawUrl, ((int) HttpStatusCode.BadRequest).ToString(), e.Message));
                response.StatusCode = (int) HttpStatusCode.BadRequest;
                body = Encoding.UTF8.GetBytes(e.Message);
            }

            try
            {
                // The status code and headers are set above, before this first write of the body,
                // because the listener sends them with it.
                await response.OutputStream.WriteAsync(body, 0, body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                // A client that went away surfaces here and is only logged as a warning.
                Logger.Warning(Messages.CouldNotConnect(e.Message));
            }
        }

        private async Task<bool> Authenticate(string username, string password)
        {
            // The client encrypted the password with the key for the same username, so decrypting
            // with this key gives back the plain password.
            string key = await Authenticator.GetEncryptionKey(username);
            bool authenticated = await Authenticator.OnServerAuthenticate(username, Cryptographer.Decrypt(password, key));
            Logger.Info(Messages.AuthenticationMessage(authenticated));
            return authenticated;
        }
    }
}
