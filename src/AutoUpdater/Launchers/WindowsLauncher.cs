/*
 * Starts the installed game executable and, if QuitOnLaunchGame is set, closes the launcher after
 * a delay; a missing executable is only logged.
 */
using System.Threading.Tasks;
using UnityEngine;
using IO = System.IO;

namespace AutoUpdater.Launchers
{
    public class WindowsLauncher : Launcher
    {
        [Header("Windows Settings"), Tooltip("The time to wait before closing the launcher application.")]
        public int QuitDelaySeconds = 3;

        [Tooltip("The launcher needs to know what to launch. This should be the relative path from the installation folder to the exectuable file of your game.")]
        public string ExecutableFileName = string.Empty;

        public override async Task LaunchGame() {
            // ExecutableFileName is resolved relative to InstallFolder, then made absolute.
            var filepath = IO.Path.GetFullPath(IO.Path.Combine(InstallFolder, ExecutableFileName));

            if (!IO.File.Exists(filepath)) {
                Logger.Error(Messages.LauncherFailed(Messages.FileNotFound(filepath)));
                return;
            }

            // The operating system opens the file at this path.
            Application.OpenURL(filepath);

            if (QuitOnLaunchGame) {
                // Seconds become milliseconds: the default 3 waits 3000 ms.
                await Task.Delay(1000 * QuitDelaySeconds);
                Application.Quit();
            }
        }
    }
}
