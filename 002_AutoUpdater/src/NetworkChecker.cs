using UnityEngine;

namespace AutoUpdater
{
    public class NetworkChecker
    {
    }
}
