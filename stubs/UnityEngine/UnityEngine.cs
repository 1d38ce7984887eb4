// A stand-in for the Unity engine, which doesn't run here: only the members that AutoUpdater calls.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>
        /// Logs every false condition as an error, unlike Unity, which compiles Debug.Assert only
        /// with UNITY_ASSERTIONS.
        /// </summary>
        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                LogError(message);
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        // Hands the path or URL to the operating system, which opens it with its default program.
        public static void OpenURL(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Win32Exception e)
            {
                Debug.LogError("The system could not open " + url + ": " + e.Message);
            }
        }

        /// <summary>
        /// Always ends the process with code 0; Unity ignores Quit in its editor.
        /// </summary>
        public static void Quit() => Environment.Exit(0);
    }
}
