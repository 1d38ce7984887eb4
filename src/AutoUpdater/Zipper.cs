/*
 * Packs a directory into a zip archive and extracts an archive into a folder, replacing any
 * existing archive or folder. Before extracting, each entry name is resolved against the target,
 * and one that lands outside it stops the extraction before anything is deleted or written.
 */
using System;
using System.IO;
using Ionic.Zip;
using UnityEngine;

namespace AutoUpdater
{
    public static class Zipper
    {
        public static bool Zip(string source, string target)
        {
            if (!Directory.Exists(source)) 
            {
                return false;
            }

            if (File.Exists(target)) {
                File.Delete(target);
            }

            using (ZipFile zip = new ZipFile()) {
                zip.AddDirectory(source);
                zip.Save(target);
            }
            return true;
        }

        public static bool Unzip(string source, string target)
        {
            if(!File.Exists(source))
            {
                Debug.LogError("Zipfile at " + source + " does not exist");
                return false;
            }

            using (ZipFile zip = new ZipFile(source)) {
                foreach (ZipEntry entry in zip)
                {
                    // Every entry is checked before any change, so a rejected archive leaves the
                    // existing target folder untouched.
                    if (!IsInsideFolder(target, entry.FileName))
                    {
                        Debug.LogError("Zipfile at " + source + " contains entry " + entry.FileName + " outside of " + target);
                        return false;
                    }
                }

                // The old folder is removed whole, so files absent from the new archive do not
                // linger after extraction.
                if(Directory.Exists(target))
                {
                    Directory.Delete(target, true);
                }

                zip.ExtractAll(target);
            }
            return true;
        }

        private static bool IsInsideFolder(string folder, string entryName)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string entryFull = Path.GetFullPath(Path.Combine(baseFull, entryName)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Trailing separators are trimmed and one separator is appended before the prefix
            // test, so a target of C:\Game accepts C:\Game\data but not C:\GameOld.
            return entryFull.Equals(baseFull, StringComparison.Ordinal)
                || entryFull.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }
    }
}
