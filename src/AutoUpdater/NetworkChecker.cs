/*
 * Treats any reachability other than NotReachable as available, without contacting a server.
 */
using UnityEngine;

namespace AutoUpdater
{
    public class NetworkChecker
    {
        public static bool IsInternetAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
