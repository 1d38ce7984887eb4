// Does the engine's part for the two scenes, as Unity would: builds the components with what the
// inspector sets, calls each one's Start and keeps running until Application.Quit ends the process.
using System;
using System.Reflection;
using System.Threading;
using AutoUpdater;
using AutoUpdater.Authentication;
using AutoUpdater.Http;
using AutoUpdater.Launchers;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        MonoBehaviour scene;

        if (args.Length == 1 && args[0] == "server")
        {
            scene = new HttpServer { Authenticator = new ExampleAuthenticator() };
        }
        else if (args.Length == 2 && args[0] == "launcher")
        {
            var authenticator = new ExampleAuthenticator();
            scene = new WindowsLauncher
            {
                Client = new HttpClient { Authenticator = authenticator },
                Installer = new ZipInstaller(),
                ExecutableFileName = args[1]
            };
        }
        else
        {
            Console.Error.WriteLine("Usage: Example server | Example launcher EXECUTABLE");
            return 2;
        }

        Start(scene);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // Unity calls Start by name, whatever its access.
    private static void Start(MonoBehaviour component)
    {
        for (Type type = component.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo start = type.GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

            if (start != null)
            {
                start.Invoke(component, null);
                return;
            }
        }
    }
}
