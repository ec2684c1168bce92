/*
 * Compares one container's folder and document metadata in the database with the local disk under
 * the container's folder, optionally narrowed to one subfolder, and sorts the differences by
 * change type. Detect reads both sides into sets of FileSystemObjectData, which compare only by
 * lowercased relative path and folder flag. Set differences give created and deleted items, and a
 * deleted/created pair with the same content becomes a rename or a move. Files present on both
 * sides are checked for edits during the disk scan, and each result keeps in ReferenceData the
 * database entry, the local FileSystemInfo or both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Common.Models;
using Alphaleonis.Win32;

namespace Dalnotix.Synchronization.Framework.Helpers
{
    sealed class ContainerSpecificFileSystemComparer
    {
        private readonly Container _container;
        private readonly string _absoluteSyncRoot;
        /// <summary>
        /// The container's folder on disk (sync root joined with the container name); every
        /// relative path in this class is taken against it.
        /// </summary>
        private readonly string _absolutePathForContainer;
        /// <summary>
        /// Null or empty compares the whole container; otherwise only items strictly below this
        /// folder are taken from disk.
        /// </summary>
        private readonly string _relativePathFromContainerRootToSubjectFolder;

        private readonly IFolderRepository _folderRepository;

        private readonly IDocumentRepository _documentRepository;

        internal ContainerSpecificFileSystemComparer(string absoluteSyncRoot, Container container,
            IFolderRepository folderRepository, IDocumentRepository documentRepository,
            string relativePathFromContainerRootToWatch)
        {
            _absoluteSyncRoot = absoluteSyncRoot;
            _container = container;
            _absolutePathForContainer = Path.Combine(absoluteSyncRoot, _container.ContainerName);
            _folderRepository = folderRepository;
            _documentRepository = documentRepository;
            _relativePathFromContainerRootToSubjectFolder = relativePathFromContainerRootToWatch;
        }

        /// <summary>
        /// Returns null when nothing differs, otherwise a map holding only the change types that
        /// have entries. Created items carry their FileSystemInfo, Deleted items the database
        /// key/row pair, Modified items the Document, and Renamed or Moved items the pair described
        /// on detectRenamedAndMoved.
        /// </summary>
        public Dictionary<FileSystemChangeType, FileSystemObjectData[]> Detect()
        {
            Func<Alphaleonis.Win32.Filesystem.FileSystemInfo, Document, bool> documentChangeDetector = hasDocumentChanged;

            HashSet<FileSystemObjectData> modifiedFilesInLFS = new HashSet<FileSystemObjectData>();

            KeyValuePair<Dictionary<string, Folder>, Dictionary<string, Document>> metaData;
            // Must run before the disk scan, because the document dictionary it fills is what the
            // scan's callback checks edits against.
            HashSet<FileSystemObjectData> existedInDB = getMetaDataFromDatabase(out metaData);
            Dictionary<string, Document> metadataForDocuments = metaData.Value;

            // The callback runs for each in-scope item found below the top-level folders, so edits
            // are found in the same pass as the listing.
            HashSet<FileSystemObjectData> existedInLocalFS = getObjectsFromLocalFS(_absolutePathForContainer, _relativePathFromContainerRootToSubjectFolder, x =>
                {
                    trackChangedDocuments(x, metadataForDocuments, documentChangeDetector, modifiedFilesInLFS);
                });

            Dictionary<FileSystemChangeType, FileSystemObjectData[]> detectedFileObjects = new Dictionary<FileSystemChangeType, FileSystemObjectData[]>();

            HashSet<FileSystemObjectData> exist_DB_and_LFS = new HashSet<FileSystemObjectData>(existedInDB);
            exist_DB_and_LFS.IntersectWith(existedInLocalFS);

            // The intersection lies inside the local set, so the symmetric difference leaves the
            // local-only items. Example: database {a, a\x.txt} and disk {a, a\y.txt} give created
            // {a\y.txt} and deleted {a\x.txt}.
            HashSet<FileSystemObjectData> created = new HashSet<FileSystemObjectData>(existedInLocalFS);
            created.SymmetricExceptWith(exist_DB_and_LFS);

            HashSet<FileSystemObjectData> deleted = new HashSet<FileSystemObjectData>(existedInDB);
            deleted.SymmetricExceptWith(exist_DB_and_LFS);

            // Runs before Created and Deleted are stored, because it takes each matched pair, with
            // everything under it, out of both sets.
            detectRenamedAndMoved(deleted, created, existedInDB, existedInLocalFS, metaData.Key, detectedFileObjects);
            if (created.Count > 0)
                detectedFileObjects.Add(FileSystemChangeType.Created, created.ToArray());
            if (deleted.Count > 0)
                detectedFileObjects.Add(FileSystemChangeType.Deleted, deleted.ToArray());

            if (modifiedFilesInLFS.Count > 0)
                detectedFileObjects.Add(FileSystemChangeType.Modified, modifiedFilesInLFS.ToArray());

            return detectedFileObjects.Count != 0 ? detectedFileObjects : null;
        }

        /// <summary>
        /// An item gone from its path in the database that stands at a new local path, in the same folder under another name
        /// (renamed) or under the same name in another known folder (moved): a file with the same content, a folder with the
        /// same items. Each pair (Key: the database's item, Value: the local one) leaves the deleted and created items, with
        /// what is under it.
        /// </summary>
        private static void detectRenamedAndMoved(HashSet<FileSystemObjectData> deleted, HashSet<FileSystemObjectData> created,
            HashSet<FileSystemObjectData> existedInDB, HashSet<FileSystemObjectData> existedInLocalFS, Dictionary<string, Folder> folders,
            Dictionary<FileSystemChangeType, FileSystemObjectData[]> detectedFileObjects)
        {
            var renamed = new List<FileSystemObjectData>();
            var moved = new List<FileSystemObjectData>();
            // a local item is compared with every item gone from its folder or of its name: its content is read once
            var localContents = new Dictionary<FileSystemObjectData, string>();
            Func<FileSystemObjectData, string> localContentOf = x =>
            {
                string c;
                if (!localContents.TryGetValue(x, out c))
                    localContents[x] = c = contentOf(x, existedInLocalFS);
                return c;
            };
            // Shortest paths first, so a folder is tried before anything under it; the loop runs
            // over a copy because matches remove items from deleted.
            foreach (FileSystemObjectData gone in deleted.OrderBy(x => x.Path.Length).ToArray())
            {
                if (!deleted.Contains(gone))
                    continue; // went along with its folder

                // A folder never gives null here (an empty folder gives an empty string), so only
                // files can be skipped below.
                string content = contentOf(gone, existedInDB);
                if (content == null)
                    continue; // a file whose content was never recorded

                string parent = parentOf(gone.Path);
                // A candidate has the same folder flag and either keeps the parent under a new
                // path (rename) or keeps the name in another parent that is the container root or
                // a folder the database knows (move). The content test comes last, so a local file
                // is hashed only once the other tests pass.
                FileSystemObjectData[] found = created.Where(x => x.IsFolder == gone.IsFolder
                    && (parentOf(x.Path) == parent ? x.Path != gone.Path : nameOf(x.Path) == nameOf(gone.Path) && (parentOf(x.Path).Length == 0 || (folders != null && folders.ContainsKey(parentOf(x.Path)))))
                    && localContentOf(x) == content).Take(2).ToArray();
                // Take(2) is enough to tell one candidate from several; no match or an ambiguous
                // one leaves the item as a plain delete and the candidates as creates.
                if (found.Length != 1)
                    continue;

                (parentOf(found[0].Path) == parent ? renamed : moved).Add(new FileSystemObjectData(found[0].Path, gone.IsFolder, new KeyValuePair<FileSystemObjectData, FileSystemObjectData>(gone, found[0])));
                // Removing descendants by the "path\" prefix keeps a folder's contents from being
                // reported again and makes later loop items under it fail the Contains check.
                deleted.RemoveWhere(x => x.Equals(gone) || x.Path.StartsWith(gone.Path + "\\", StringComparison.Ordinal));
                created.RemoveWhere(x => x.Equals(found[0]) || x.Path.StartsWith(found[0].Path + "\\", StringComparison.Ordinal));
            }

            if (renamed.Count > 0)
                detectedFileObjects.Add(FileSystemChangeType.Renamed, renamed.ToArray());
            if (moved.Count > 0)
                detectedFileObjects.Add(FileSystemChangeType.Moved, moved.ToArray());
        }

        /// <summary>
        /// The content hash of a file (null when unknown); the items under a folder, by their paths within it.
        /// </summary>
        private static string contentOf(FileSystemObjectData item, HashSet<FileSystemObjectData> all)
        {
            // A folder's content is the ordinal-sorted list of paths under it, relative to it,
            // with folders marked '+' and joined by '|'. A folder docs holding a.txt and sub\b.txt
            // gives "+\sub|\a.txt|\sub\b.txt", so only names count, not file contents.
            if (item.IsFolder)
                return string.Join("|", all.Where(x => x.Path.StartsWith(item.Path + "\\", StringComparison.Ordinal))
                    .Select(x => (x.IsFolder ? "+" : "") + x.Path.Substring(item.Path.Length)).OrderBy(x => x, StringComparer.Ordinal));
            // Database files carry a key/Document pair and give the stored hash; any other
            // reference data is read as a local FileSystemInfo and that file is hashed.
            if (item.ReferenceData is KeyValuePair<string, Document>)
                return ((KeyValuePair<string, Document>)item.ReferenceData).Value.ItemHash;
            return Common.FileDirectoryPath.ComputeHash(((Alphaleonis.Win32.Filesystem.FileSystemInfo)item.ReferenceData).FullName);
        }

        /// <summary>
        /// Everything before the last backslash: "a\b\c.txt" gives "a\b", and a top-level "c.txt"
        /// gives an empty string, which callers read as the container root.
        /// </summary>
        private static string parentOf(string relativePath)
        {
            int index = relativePath.LastIndexOf('\\');
            return index < 0 ? string.Empty : relativePath.Substring(0, index);
        }

        /// <summary>
        /// Everything after the last backslash; with none, LastIndexOf gives -1 and the whole path
        /// comes back.
        /// </summary>
        private static string nameOf(string relativePath)
        {
            return relativePath.Substring(relativePath.LastIndexOf('\\') + 1);
        }

        /// <summary>
        /// Looks the item up among the database's documents by relative path; only known documents
        /// that the detector reports as changed go to Modified, carrying the Document, and unknown
        /// paths pass through untouched.
        /// </summary>
        private void trackChangedDocuments(Alphaleonis.Win32.Filesystem.FileSystemInfo fsi, Dictionary<string, Document> documents, Func<Alphaleonis.Win32.Filesystem.FileSystemInfo, Document, bool> documentChangeDetector, HashSet<FileSystemObjectData> modifiedFilesInLFS)
        {
            string relativePath = toRelativePath(fsi.FullName, _absolutePathForContainer);
            Document doc = null;

            if (documents != null && documents.TryGetValue(relativePath, out doc))
            {
                if (documentChangeDetector(fsi, doc))
                {
                    // a modified doc
                    FileSystemObjectData objData = new FileSystemObjectData(relativePath, false, doc);
                    modifiedFilesInLFS.Add(objData);
                }
            }
        }

        private bool hasDocumentChanged(Alphaleonis.Win32.Filesystem.FileSystemInfo fsi, Document d)
        {
            if (d == null)
                return false;

            // A write time within one second of the last sync counts as unchanged without reading
            // the file. Beyond that the file is hashed, so a file that was touched but not edited
            // is not reported; one written 1.5 s after the sync is reported only if its hash
            // differs from ItemHash.
            if (Math.Abs((fsi.LastWriteTimeUtc - d.DocumentLastSyncTime).TotalSeconds) > 1.0)
            {
                string computeHash = Common.FileDirectoryPath.ComputeHash(fsi.FullName);
                if (string.CompareOrdinal(computeHash, d.ItemHash) == 0)
                {
                    // don't schedule a file update in this case as content seems to be unchanged
                    return false;
                }

                return true;
            }

            return false;
        }

        private HashSet<FileSystemObjectData> getMetaDataFromDatabase(out KeyValuePair<Dictionary<string, Folder>, Dictionary<string, Document>> result)
        {
            Folder rootFolder = null;
            // With no subject folder, or one the database does not know (rootFolder stays null),
            // the whole container's metadata is read.
            if (!string.IsNullOrEmpty(_relativePathFromContainerRootToSubjectFolder))
            {
                rootFolder = _folderRepository.GetByContainerIdsRelativePath(_container.ContainerId, _relativePathFromContainerRootToSubjectFolder);
            }

            HashSet<FileSystemObjectData> existedInDB = readFileAndFolderInfoFromDb(_container.ContainerId, rootFolder, _folderRepository, _documentRepository, out result);
            return existedInDB;
        }

        /// <summary>
        /// Returns folders keyed by lowercased relative path, or null when there are none; on a
        /// duplicate key the first folder is kept and the rest are only traced.
        /// </summary>
        private static Dictionary<string, Folder> readFolderInfoFromDb(long containerID, Folder rootFolder, IFolderRepository folderRepository, IDocumentRepository documentRepository)
        {
            IEnumerable<Folder> folders = null;
            if (rootFolder != null)
            {
                Folder[] recursiveFolders = folderRepository.GetChildAtAllLevels(containerID, rootFolder.FolderId);
                // Null children for a given root give null here rather than falling back to the
                // whole container.
                if (recursiveFolders == null) return null;
                folders = recursiveFolders;
            }
            else
                folders = folderRepository.GetByContainerIds(new long[] { containerID });

            if (folders == null || folders.Count() <= 0)
                return null;

            Dictionary<string, Folder> folderInfoDict = new Dictionary<string, Folder>();
            foreach (Folder f in folders)
            {
                string key = string.Format("{0}", f.FolderRelativePath).ToLower(); // Note: because we use Alphaleonis all relateive path separator ( '\' ) is compatible
                if (!folderInfoDict.ContainsKey(key))
                    folderInfoDict.Add(key, f);
                else
                {
                    Trace.TraceError("Duplicate Folder Name:\"{0}\" encountered in File/Folder Metadata stored in Database!", f.FolderRelativePath);
                }
                
            }

            return folderInfoDict.Count > 0 ? folderInfoDict : null;
        }

        private static Dictionary<string, Document> readFileInfoFromDb(long containerID, Folder rootFolder, IFolderRepository folderRepository, IDocumentRepository documentRepository)
        {
            IEnumerable<Document> files = null;
            // With a root, documents are read only for the folders GetRelatedFoldersById returns;
            // if it returns none, the result is null.
            if (rootFolder != null)
            {
                var folders = folderRepository.GetRelatedFoldersById(containerID, rootFolder.FolderId);
                if (folders != null && folders.Any())
                {
                    var folderIds = folders.Select(x => x.FolderId);

                    files = documentRepository.GetByContainerAndFolderIds(containerID, folderIds.ToArray());
                }
            }
            else
                files = documentRepository.GetByContainerIds(new long[] { containerID });

            if (files == null || files.Count() <= 0)
                return null;

            Dictionary<string, Document> fileInfoDict = new Dictionary<string, Document>();
            foreach (Document f in files)
            {
                // Folder path and name joined by a backslash and lowercased, the same form the
                // disk scan makes: folder Docs with A.txt gives docs\a.txt.
                string key = string.Format("{0}\\{1}", f.FolderRelativePath, f.DocumentName).ToLower();

                if (!fileInfoDict.ContainsKey(key))
                    fileInfoDict.Add(key, f);
                else
                {
                    Trace.TraceError("Duplicate Document Name:\"{0}\\{1}\" encountered in File/Folder Metadata stored in Database!",
                        f.FolderRelativePath, f.DocumentName);
                }
            }

            return fileInfoDict.Count > 0 ? fileInfoDict : null;
        }

        private static HashSet<FileSystemObjectData> readFileAndFolderInfoFromDb(long containerID, Folder rootFolder, IFolderRepository folderRepository, IDocumentRepository documentRepository, out KeyValuePair<Dictionary<string, Folder>, Dictionary<string, Document>> result)
        {
            var folderInfoDict = readFolderInfoFromDb(containerID, rootFolder, folderRepository, documentRepository);
            var fileInfoDict = readFileInfoFromDb(containerID, rootFolder, folderRepository, documentRepository);

            HashSet<FileSystemObjectData> rtVar = new HashSet<FileSystemObjectData>();
            if (folderInfoDict != null)
            {
                // Reference data is the dictionary entry (key with Folder or Document); contentOf
                // tells database files apart by this pair type.
                var folderObjs = from x in folderInfoDict select new FileSystemObjectData(x.Key, true, x);
                rtVar.UnionWith(folderObjs);
            }

            if (fileInfoDict != null)
            {
                var fileObjs = from x in fileInfoDict select new FileSystemObjectData(x.Key, false, x);
                rtVar.UnionWith(fileObjs);
            }

            result = new KeyValuePair<Dictionary<string, Folder>, Dictionary<string, Document>>(folderInfoDict, fileInfoDict);
            return rtVar;
        }

        private static HashSet<FileSystemObjectData> getObjectsFromLocalFS(string containerRootFolderAbsoulte, string relativePathFromRootToConsider, Action<Alphaleonis.Win32.Filesystem.FileSystemInfo> documentStateChecker)
        {
            HashSet<FileSystemObjectData> localFileObjects = new HashSet<FileSystemObjectData>();

            // Only the container's subfolders are listed and walked, so files lying directly in
            // the container folder are not read here.
            string[] topDirectories = Alphaleonis.Win32.Filesystem.Directory.GetDirectories(containerRootFolderAbsoulte);

            foreach (string p in topDirectories)
            {
                Alphaleonis.Win32.Filesystem.DirectoryInfo topDir = new Alphaleonis.Win32.Filesystem.DirectoryInfo(p);
                string relativePathWrtContainer = toRelativePath(topDir.FullName, containerRootFolderAbsoulte);
                if (relativePathWrtContainer.Contains(".unsynced"))
                    continue; // a folder unticked in selective sync, moved aside

                // The top folder is added only when in scope, but its tree is walked anyway so
                // that a deeper subject folder is still reached.
                if (isWithin(relativePathWrtContainer, relativePathFromRootToConsider))
                    localFileObjects.Add(new FileSystemObjectData(relativePathWrtContainer, true, topDir));
                Alphaleonis.Win32.Filesystem.FileSystemInfo[] allChildren = null;
                // A long path while listing drops the whole top-level folder; further down, one
                // while reading attributes drops only that item.
                try
                {
                    allChildren = new Alphaleonis.Win32.Filesystem.DirectoryInfo(p).GetFileSystemInfos("*", SearchOption.AllDirectories);
                }
                catch(PathTooLongException)
                {
                    Trace.TraceWarning("Local FS Object [Root: {0}] is ignored by FS Watcher for being long path!", p);
                    Log.WriteLog(string.Format("Object [Root: {0}] not being watched for long path", p), Severity.Warning);
                    continue;
                }

                if (allChildren != null && allChildren.Length > 0)
                {
                    foreach (Alphaleonis.Win32.Filesystem.FileSystemInfo fs in allChildren)
                    {
                        bool isFolder = false;
                        try
                        {
                             isFolder = (fs.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
                        }
                        catch (PathTooLongException ex)
                        {
                            Trace.TraceWarning("Local FS Object [{0}] is ignored by FS Watcher for being long path!", fs.FullName);
                            Log.WriteLog(string.Format("Object [{0}] not being watched for long path", fs.FullName), Severity.Warning);
                            Log.WriteLog(ex, Severity.Fatal);
                            continue;
                        }
                        
                        relativePathWrtContainer = toRelativePath(fs.FullName, containerRootFolderAbsoulte);
                        if (relativePathWrtContainer.Contains(".unsynced") || !isWithin(relativePathWrtContainer, relativePathFromRootToConsider))
                            continue;
                        localFileObjects.Add(new FileSystemObjectData(relativePathWrtContainer, isFolder, fs));

                        // Check for document state which was not any sync transactions yet.
                        if (documentStateChecker != null)
                            documentStateChecker(fs);
                    }
                }
            }

            return localFileObjects;
        }

        private static bool isWithin(string relativePath, string relativeRoot)
        {
            if (string.IsNullOrEmpty(relativeRoot))
                return true;
            // The root is brought to the stored path form (lowercase, backslashes, no trailing
            // separator), and a root that trims to nothing takes everything. Items must lie
            // strictly below it: root "Docs/" admits "docs\a.txt" but not "docs" or "docs2\a.txt".
            string root = relativeRoot.ToLower().Replace('/', '\\').TrimEnd('\\');
            return root.Length == 0 || relativePath.StartsWith(root + "\\", StringComparison.Ordinal);
        }

        private static string toRelativePath(string absolutePathToConvert, string absolutePathForContainer)
        {
            absolutePathToConvert = absolutePathToConvert.ToLower();
            string containerRootFolderForComparision = string.Format("{0}{1}", absolutePathForContainer.ToLower(), Path.DirectorySeparatorChar);
            // Both sides are lowercased and the container prefix with its separator is removed
            // wherever it occurs: root C:\Sync\Box and file C:\Sync\Box\A\b.txt give a\b.txt,
            // while a path outside the root comes back lowercased but still absolute.
            string relativePath = absolutePathToConvert.Replace(containerRootFolderForComparision, "");
            return relativePath.Replace(Path.DirectorySeparatorChar, '\\');
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls are left out of builds that do not define DEBUG;
        /// it traces one line per item, grouped by change type.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DumpResult(Dictionary<FileSystemChangeType, FileSystemObjectData[]> r)
        {
            if (r.Count <= 0)
                return;

            Trace.TraceInformation("\t\tChange Type\tPath\tIsDir");
            foreach (FileSystemChangeType t in r.Keys)
            {
                FileSystemObjectData[] objInfos = r[t];
                foreach (FileSystemObjectData o in objInfos)
                {
                    Trace.TraceInformation("\t\t{0}\t{1}\t{2}", t, o.Path, o.IsFolder);
                }
            }
        }
    }

    /// <summary>
    /// Holds one item's relative path, folder flag and source object. Equality and hash use only
    /// the flag and the path, so a database item and a disk item at one path match in set
    /// operations while each keeps its own reference data.
    /// </summary>
    sealed class FileSystemObjectData : IEquatable<FileSystemObjectData>
    {
        private readonly string _path;
        private readonly bool _isFolder;
        private readonly object _referenceData;

        internal FileSystemObjectData(string path, bool isFolder, object referenceData)
        {
            // Lowercasing and turning '/' into '\' here puts every path into one form, whichever
            // side made it.
            _path = path.ToLower().Replace('/', '\\');
            _isFolder = isFolder;
            _referenceData = referenceData;
        }

        public string Path
        {
            get { return _path; }
        }

        public bool IsFolder
        {
            get { return _isFolder; }
        }

        public object ReferenceData
        {
            get { return _referenceData; }
        }

        public override int GetHashCode()
        {
            // Prefixing the flag as 1 or 0 keeps the hash in line with Equals, which treats a
            // folder and a file at the same path as different.
            string v = string.Format("{0}{1}", _isFolder ? 1 : 0, _path);
            return v.GetHashCode();
        }

        public override bool Equals(object o)
        {
            return (o is FileSystemObjectData) ? this.Equals(o as FileSystemObjectData) : false;
        }

        public bool Equals(FileSystemObjectData o)
        {
            if (_isFolder != o._isFolder)
                return false;

            return string.CompareOrdinal(_path, o._path) == 0;
        }
    }
}
