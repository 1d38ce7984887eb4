using UnityEngine;

namespace AutoUpdater
{
    public static class Messages
    {
        public static string ConnectionStatus(string status)
        {
            return "Connection status: " + status;
        }

        /// <summary>
        ///  Returns a log message.
        /// </summary>
        /// <param name="percentage">The percentage that has downloaded.</param>
        /// <param name="filepath">The filepath of the downloaded file.</param>
        /// <returns>A downloaded progress message.</returns>
        public static string DownloadProgress(int percentage, string filepath = "")
        {
            return "Downloaded " + percentage + " % " + (string.IsNullOrEmpty(filepath) ? string.Empty : "to " + filepath);
        }
        
        /// <summary>
        /// Returns a log message.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <param name="variableName">The variable referencking the directory.</param>
        /// <returns>A directory not found message.</returns>
        public static string DirectoryNotFound(string path, string variableName = "")
        {
            return "Directory " + path + " was not found " + (!string.IsNullOrEmpty(variableName) ? variableName : "");
        }

        /// <summary>
        /// Creates an error message regarding that the argument was invalid.
        /// </summary>
        /// <param name="argumentName">The name of the argument.</param>
        /// <param name="reason">Short description why it was invalid</param>
        /// <returns>A message.</returns>
        public static string InvalidArgument(string argumentName, string reason = "")
        {
            return "Argument " + argumentName + " was invalid. " + reason;
        }
        
        /// <summary>
        /// Returns a message.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <returns>A null reference message.</returns>
        public static string NullReference(string name)
        {
            return "Null reference exception, " + name + " was null.";
        }
        
        /// <summary>
        /// Returns a message.
        /// </summary>
        /// <param name="success">true if the authentication was successful, otherwise false.</param>
        /// <returns>An authentication message.</returns>
        public static string AuthenticationMessage(bool success)
        {
            return success ? "Authentication successful" : "Authentication failed";
        }

        /// <summary>
        /// Creates an error message about the encountered launcher failure.
        /// </summary>
        /// <param name="reason">The reason why the launcher failure.</param>
        /// <returns>A message.</returns>
        public static string LauncherFailed(string reason)
        {
            return "Launcher failed. " + reason;
        }
        
        /// <summary>
        /// Creates an error message about the exception that has occured.
        /// </summary>
        /// <param name="filepath">The file being read.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <returns>A message.</returns>
        public static string FileReadException(string filepath, string exceptionMessage)
        {
            return "An exception occurred when reading the file " + filepath + ". The exception message was " +
                   exceptionMessage;
        }
        
        /// <summary>
        /// Creates an error message about the file not found at the given path.
        /// </summary>
        /// <param name="path">The searched file path.</param>
        /// <returns>A message.</returns>
        public static string FileNotFound(string path)
        {
            return "The file " + path + " was not found";
        }

        /// <summary>
        /// Creates an error message about the version file not found at the given path.
        /// </summary>
        /// <param name="path">The searched version file path.</param>
        /// <returns>A message.</returns>
        public static string VersionFileNotFound(string path)
        {
            return "Version file was not found at " + path;
        }

        /// <summary>
        /// Returns an message for the http request.
        /// </summary>
        /// <param name="url">The url for requesting.</param>
        /// <param name="code">The http response code.</param>
        /// <param name="content">The http response content.</param>
        /// <returns>A message.</returns>
        public static string HttpRequestError(string url, string code, string content)
        {
            return "The Http request to the url " + url + " failed with code " + code + ". " + content;
        }
        
        /// <summary>
        /// Returns a message about the encountered serialization error.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>A message.</returns>
        public static string SerializationError(string errorMessage)
        {
            return "Serialization failed due to " + errorMessage;
        }

        /// <summary>
        /// Creates a message about the client failing to connect.
        /// </summary>
        /// <param name="reason">The reason why it could not connect.</param>
        /// <returns>A message.</returns>
        public static string CouldNotConnect(string reason = "")
        {
            return "Could not connect. " + reason;
        }
        
        /// <summary>
        /// Creates an informative message about the version of the remote game.
        /// </summary>
        public static string RemoteVersionInfo(string remoteVersion)
        {
            string message = (string.IsNullOrEmpty(remoteVersion) ? "null" : remoteVersion);
            return "Remote version is " + message;
        }

        public static string ChunkDownloadTimeout()
        {
            return
                "Failed to download a chunk in time. Decrease the chunk size or increase the download timeout.";
        }
        
        /// <summary>
        /// Creates an error message about the endpoint not responding within the timeout period.
        /// </summary>
        /// <param name="context">Optional context to provide extra information.</param>
        /// <returns>A timeout message.</returns>
        public static string Timeout(string context)
        {
            return "Operation timed out. " + context;
        }

        /// <summary>
        /// Creates an error message about the operation failing because the endpoint is not connected.
        /// </summary>
        /// <param name="context">Optional context to provide extra information.</param>
        /// <returns>A not connected message.</returns>
        public static string NotConnected(string context = "")
        {
            return "Error, not connected. " + context;
        }

        /// <summary>
        /// Creates an informative message about the version of the local game.
        /// </summary>
        public static string LocalVersionInfo(string localVersion)
        {
            string message = (string.IsNullOrEmpty(localVersion) ? "null" : localVersion);
            return "Local version is " + message;
        }
        
        /// <summary>
        /// Returns an error message about the encountered encryption errors.
        /// </summary>
        /// <param name="reason">The reason encryption failed.</param>
        /// <returns>A message.</returns>
        public static string EncryptionError(string reason)
        {
            return "Encryption error. " + reason;
        }
        
        /// <summary>
        /// Creates an error message about the encountered authentication errors.
        /// </summary>
        /// <param name="reason">The reason authentication failed.</param>
        /// <returns>A message.</returns>
        public static string AuthenticationError(string reason)
        {
            return "Authentication error. " + reason;
        }

        /// <summary>
        /// Creates an error message about the encountered index out of range errors.
        /// </summary>
        public static string IndexOutOfRange(string variableName, long value)
        {
            return "Index for " + variableName + " is out of range: " + value;
        }
    }
}
