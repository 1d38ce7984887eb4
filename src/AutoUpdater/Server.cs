/*
 * Abstract Unity component that subclasses turn into a server by implementing StartServer and
 * StopServer. When AutoStart is set, Unity's Start calls StartServer once; otherwise a caller must
 * start it.
 */
using UnityEngine;

namespace AutoUpdater
{
    public abstract class Server : MonoBehaviour
    {
        [Header("Required Server Settings")]
        public bool AutoStart = true;
        public int Port = 80;
        
        [Header("Optional Server Settings")]
        [Tooltip("Optional authenticator to be used when communicating with clients.")]
        public AutoUpdaterAuthenticator Authenticator;
        
        public abstract void StartServer();
        public abstract void StopServer();

        private void Start()
        {
            if (AutoStart)
            {
                StartServer();
            }
        }
    }
}
