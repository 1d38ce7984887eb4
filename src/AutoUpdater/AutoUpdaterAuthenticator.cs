using System.Threading.Tasks;
using UnityEngine;

namespace AutoUpdater
{
    public abstract class AutoUpdaterAuthenticator : MonoBehaviour
    {
        /// <summary>
        /// Runs on the client when the client authenticates to the server.
        /// </summary>
        /// <returns>The username and the password if set</returns>
        public abstract Task<(string username, string password)> OnClientAuthenticate();
        
        /// <summary>
        /// Called when the server authenticates the client regarding if the wanted game should be served.
        /// </summary>
        /// <param name="username">The username of the client.</param>
        /// <param name="password">The password to allow the client to connect (can be null or empty).</param>
        /// <returns>true to authenticate, otherwise false.</returns>
        public abstract Task<bool> OnServerAuthenticate(string username, string password);

        /// <summary>
        /// Optional key to encrypt the traffic with.
        /// </summary>
        /// <returns>The encryption key.</returns>
        public virtual Task<string> GetEncryptionKey(string id)
        {
            return Task.FromResult("ENCRYPTION_KEY_PLACEHOLDER");
        }
    }
}
