using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using Dalnotix.Synchronization.Common.Models;

namespace Dalnotix.Synchronization.Framework.Common
{
    /// <summary>
    /// Path helpers over the sync root: containers and folders of a local path, hashes and states of local items
    /// </summary>
    public static class FileDirectoryPath
    {
        /// <summary>
        /// Name of the container folder that holds the given path (the first folder below the sync root)
        /// </summary>
        public static string GetContainerNameByRelativePath(string fullPath, string syncRootPath)
        {
            // GetRelativePath gives "." for the root itself and a path starting with ".." for a
            // path outside it. Neither lies inside a container, so both give null. Example: root
            // C:\Sync and path C:\Sync\Alpha\Docs\a.txt give "Alpha\Docs\a.txt", so the result is
            // "Alpha".
            string relativePath = Path.GetRelativePath(syncRootPath, fullPath);
            if (relativePath.StartsWith("..") || relativePath == ".")
            {
                return null;
            }

            // Both separators are split on, so a path that mixes '\' and '/' still yields the
            // first segment.
            return relativePath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)[0];
        }

        /// <summary>
        /// Brings the relative paths of the documents and sub folders of a renamed / moved folder up to date
        /// </summary>
        public static void UpdateFolderTree(long containerId, long folderId)
        {
            SyncFrameworkInitializer.DbHelper.FolderRepository.UpdateChildRelativePath(containerId, folderId);
        }

        /// <summary>
        /// Gets the folder of a container by its path relative to the container
        /// </summary>
        public static Folder GetFolderByRealtivePath(long containerId, string relativePath)
        {
            return SyncFrameworkInitializer.DbHelper.FolderRepository.GetByContainerIdsRelativePath(containerId, relativePath);
        }

        /// <summary>
        /// Renames a local item with the given extension so that the synchronization leaves it out
        /// </summary>
        public static void IgnoreItemsForProecessing(string path, string extension)
        {
            // An item that already ends with the extension is left alone, so repeated calls never
            // stack the extension twice.
            if (path.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // A failed rename is only traced; the item keeps its name and is still picked up.
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Move(path, path + extension);
                }
                else if (File.Exists(path))
                {
                    File.Move(path, path + extension);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Failed to exclude \"{0}\" from processing! Error:{1}", path, ex.Message);
            }
        }

        /// <summary>
        /// Tells whether any file within the folder is open in another process
        /// </summary>
        public static bool FolderBusy(string folderPath)
        {
            foreach (string file in Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories))
            {
                try
                {
                    // FileShare.None fails with IOException while any other process holds the file
                    // open. A file that can't be opened for lack of rights does not count as busy.
                    // An empty folder gives false.
                    using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                    }
                }
                catch (IOException)
                {
                    return true;
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
            }

            return false;
        }

        /// <summary>
        /// The folders from the parent of the given path up to (not including) the sync root
        /// </summary>
        public static IEnumerable<string> GetFoldersTillRoot(string syncRootPath, string path)
        {
            List<string> folders = new List<string>();
            // The trailing separator is trimmed so that "C:\Sync\" and "C:\Sync" compare alike.
            // Example: root C:\Sync and path C:\Sync\A\B\f.txt give C:\Sync\A\B, then C:\Sync\A,
            // nearest first.
            string root = Path.TrimEndingDirectorySeparator(syncRootPath);
            string folder = Path.GetDirectoryName(path);
            while (!string.IsNullOrEmpty(folder) && folder.Length > root.Length &&
                   folder.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                folders.Add(folder);
                folder = Path.GetDirectoryName(folder);
            }

            return folders;
        }

        /// <summary>
        /// MD5 hash (hex) of the file's content
        /// </summary>
        public static string ComputeHash(string filePath)
        {
            // FileShare.ReadWrite lets the hash be taken while another process is still writing
            // the file.
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // ToHexString gives upper-case hex, the form stored in Document.ItemHash and
                // compared as is.
                return Convert.ToHexString(MD5.HashData(stream));
            }
        }
    }
}
