using System.Runtime.CompilerServices;
using UnityEngine;

namespace AutoUpdater
{
    public static class Logger
    {
        /// <summary>
        /// Logs a message to the log.
        /// </summary>
        public static void Info(string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = -1)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Logs a warning to the log.
        /// </summary>
        public static void Warning(string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = -1)
        {
            Debug.LogWarning(message);
        }

        /// <summary>
        /// Logs an error message to the log.
        /// </summary>
        public static void Error(string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = -1)
        {
            Debug.LogError(message);
        }

        /// <param name="condition">The assertion condition.</param>
        /// <param name="message">The error message that should be logged.</param>
        /// <param name="file">The filename of the caller.</param>
        /// <param name="line">The line of the caller.</param>
        public static void Assert(bool condition, string message = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
        {
            Debug.Assert(condition, message);
        }
    }
}
