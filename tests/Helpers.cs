/*
 * Test helpers: each call to NewFolder makes a new temp folder, and CaptureLog collects what an
 * action writes to Console.Out. Console.Out is shared by the whole process, so the assembly
 * attribute turns off parallel tests.
 */
using System;
using System.IO;
using Xunit;

// Tests capture the console, where the Unity stand-in logs, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoUpdater.Tests
{
    public static class Helpers
    {
        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits without dashes, so each call gets its own folder.
            // The folders are never deleted.
            string folder = Path.Combine(Path.GetTempPath(), "autoupdater-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string CaptureLog(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                // The console is restored even if the action throws. In that case the exception
                // propagates and no log is returned.
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }
}
