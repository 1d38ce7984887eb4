/*
 * Empty abstract class that declares no members or behavior.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace AutoUpdater
{
    public abstract class Connection
    {
    }
}
