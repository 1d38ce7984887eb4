/*
 * Drives a WindowsLauncher end to end against a real HttpServer on a loopback port. Other tests
 * check that HttpClient gives up on a server that never answers, and call Launcher's non-public
 * Start by reflection with auto update off. NewLauncher creates every event the launcher raises,
 * so that tests can attach listeners, and it routes failures into a shared list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using AutoUpdater.Authentication;
using AutoUpdater.Http;
using AutoUpdater.Launchers;
using UnityEngine.Events;
using Xunit;
using static AutoUpdater.Tests.Helpers;

namespace AutoUpdater.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which is read back and freed for the server to
        /// use.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// ChunkSize 1000 makes even a small archive take several requests, so progress is reported
        /// more than once.
        /// </summary>
        private static WindowsLauncher NewLauncher(string root, int port, string password, List<string> failures)
        {
            var launcher = new WindowsLauncher
            {
                Client = new HttpClient
                {
                    Url = $"http://127.0.0.1:{port}/",
                    ChunkSize = 1000,
                    Authenticator = new ExampleAuthenticator { Password = password },
                    OnDownloadStarted = new UnityEvent(),
                    OnDownloadProgress = new DownloadProgressEvent()
                },
                Installer = new ZipInstaller(),
                DownloadLocation = Path.Combine(root, "Temp.zip"),
                InstallFolder = Path.Combine(root, "Game"),
                ExecutableFileName = "game.exe",
                AutoLaunchGame = false,
                QuitOnLaunchGame = false,
                OnDownloadingGame = new UnityEvent(),
                OnLauncherFailed = new UnityEvent<string>()
            };
            // Every message the launcher reports as a failure is added to the caller's list, so
            // tests can count failures.
            launcher.OnLauncherFailed.AddListener(failures.Add);
            return launcher;
        }

        [Fact]
        public void RunDownloadsInstallsAndSkipsAnInstalledVersion()
        {
            string root = NewFolder();
            string build = Path.Combine(root, "Build");
            Directory.CreateDirectory(Path.Combine(build, "data"));
            File.WriteAllText(Path.Combine(build, "Version.txt"), "1.0");
            File.WriteAllText(Path.Combine(build, "game.exe"), "game");
            // Seed 1 gives the same bytes on every run. Random bytes hardly compress, so the
            // archive stays above 5000 bytes and takes at least six 1000-byte chunks.
            var content = new byte[5000];
            new Random(1).NextBytes(content);
            File.WriteAllBytes(Path.Combine(build, "data", "level.bin"), content);

            int port = FreePort();
            // The server's ExampleAuthenticator is left at its defaults. The test expects it to
            // refuse "wrong" and accept "Password".
            var server = new HttpServer { GameFolder = build, Port = port, Authenticator = new ExampleAuthenticator() };
            server.StartServer();
            try
            {
                var failures = new List<string>();
                // The intruder gets its own root, so its refused run must leave no install folder
                // there.
                WindowsLauncher intruder = NewLauncher(Path.Combine(root, "intruder"), port, "wrong", failures);
                intruder.Run().Wait();
                Assert.Single(failures);
                Assert.False(Directory.Exists(intruder.InstallFolder));

                WindowsLauncher launcher = NewLauncher(root, port, "Password", failures);
                var progress = new List<int>();
                int downloads = 0;
                launcher.Client.OnDownloadProgress.AddListener(progress.Add);
                launcher.OnDownloadingGame.AddListener(() => downloads++);

                launcher.Run().Wait();
                // Still one failure: the one from the intruder, and none from the real launcher.
                Assert.Single(failures);
                Assert.Equal(1, downloads);
                Assert.True(progress.Count > 1);
                Assert.Equal(100, progress[progress.Count - 1]);
                Assert.Equal("game", File.ReadAllText(Path.Combine(launcher.InstallFolder, "game.exe")));
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(launcher.InstallFolder, "data", "level.bin")));

                // With the same version already installed, a second run must not download again.
                launcher.Run().Wait();
                Assert.Equal(1, downloads);
            }
            finally
            {
                // The server is stopped in finally, so a failed assertion still frees the port.
                server.StopServer();
            }
        }

        [Fact]
        public void ClientGivesUpOnALateAnswer()
        {
            // This listener never accepts or answers, so the request hangs until the 1-second
            // DownloadTimeout expires.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var client = new HttpClient { Url = $"http://127.0.0.1:{((IPEndPoint) silent.LocalEndpoint).Port}/", DownloadTimeout = 1 };
                string version = "unset";
                string log = CaptureLog(() => version = client.GetRemoteVersion().Result);

                Assert.Null(version);
                Assert.Contains(Messages.ChunkDownloadTimeout(), log);
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void StartWithoutAutoUpdateLaunchesAndAMissingExecutableOnlyLogs()
        {
            string root = NewFolder();
            var launcher = new WindowsLauncher
            {
                InstallFolder = Path.Combine(root, "Game"),
                ExecutableFileName = "../Game/game.exe",
                AutoUpdate = false,
                QuitOnLaunchGame = false
            };
            // Start is a non-public instance method of Launcher, so it is found by reflection, as
            // the engine would call it.
            MethodInfo start = typeof(Launcher).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic);

            string log = CaptureLog(() => start.Invoke(launcher, null));

            // A missing executable is only logged as a launcher failure and doesn't throw out of
            // Start.
            Assert.Contains(Messages.LauncherFailed(Messages.FileNotFound(Path.Combine(root, "Game", "game.exe"))), log);
        }
    }
}
