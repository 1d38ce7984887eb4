/*
 * Checks that Zipper gives back a nested folder after a zip and unzip. It also checks that Unzip
 * refuses an archive with an entry that would land outside the target and leaves the target as it
 * was. Finally it checks that ZipInstaller installs only from an archive that exists, removes what
 * was in the install folder before and raises OnInstallingGame once.
 */
using System.IO;
using System.IO.Compression;
using Xunit;
using static AutoUpdater.Tests.Helpers;

namespace AutoUpdater.Tests
{
    public class ZipTests
    {
        [Fact]
        public void ZipThenUnzipGivesBackTheFolder()
        {
            string root = NewFolder();
            Directory.CreateDirectory(Path.Combine(root, "build", "sub"));
            File.WriteAllText(Path.Combine(root, "build", "Version.txt"), "1");
            File.WriteAllText(Path.Combine(root, "build", "sub", "game.exe"), "game");

            // The archive is written beside the folder, not inside it.
            Assert.True(Zipper.Zip(Path.Combine(root, "build"), Path.Combine(root, "build.zip")));
            Assert.True(Zipper.Unzip(Path.Combine(root, "build.zip"), Path.Combine(root, "game")));

            Assert.Equal("1", File.ReadAllText(Path.Combine(root, "game", "Version.txt")));
            Assert.Equal("game", File.ReadAllText(Path.Combine(root, "game", "sub", "game.exe")));
        }

        [Fact]
        public void UnzipRefusesAnEntryOutsideTheTarget()
        {
            string root = NewFolder();
            string archive = Path.Combine(root, "evil.zip");
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                zip.CreateEntry("ok.txt");
                // This entry resolves to root/game2, outside the target root/game.
                zip.CreateEntry("../game2/escaped.txt");
            }
            Directory.CreateDirectory(Path.Combine(root, "game"));
            // An existing file shows whether a refused unzip leaves the target as it was.
            File.WriteAllText(Path.Combine(root, "game", "old.txt"), "old");

            Assert.False(Zipper.Unzip(archive, Path.Combine(root, "game")));

            Assert.True(File.Exists(Path.Combine(root, "game", "old.txt")));
            // "ok.txt" comes first in the archive, yet it is absent, so the refusal happens before
            // anything is extracted.
            Assert.False(File.Exists(Path.Combine(root, "game", "ok.txt")));
            Assert.False(Directory.Exists(Path.Combine(root, "game2")));
        }

        [Fact]
        public void ZipInstallerInstallsOnlyAnExistingArchive()
        {
            string root = NewFolder();
            var installer = new ZipInstaller();
            int installing = 0;
            installer.OnInstallingGame.AddListener(() => installing++);

            // A missing archive fails without raising the event.
            Assert.False(installer.Install(Path.Combine(root, "missing.zip"), Path.Combine(root, "game")).Result);
            Assert.Equal(0, installing);

            Directory.CreateDirectory(Path.Combine(root, "build"));
            File.WriteAllText(Path.Combine(root, "build", "new.txt"), "new");
            Zipper.Zip(Path.Combine(root, "build"), Path.Combine(root, "build.zip"));
            Directory.CreateDirectory(Path.Combine(root, "game"));
            // This file must be gone after the install, so installing replaces the folder's
            // contents rather than merging into them.
            File.WriteAllText(Path.Combine(root, "game", "stale.txt"), "stale");

            Assert.True(installer.Install(Path.Combine(root, "build.zip"), Path.Combine(root, "game")).Result);
            Assert.Equal(1, installing);
            Assert.True(File.Exists(Path.Combine(root, "game", "new.txt")));
            Assert.False(File.Exists(Path.Combine(root, "game", "stale.txt")));
        }
    }
}
