// Stand-in for the JaldeRio document service (not the real service): the data it keeps in memory,
// loaded from a seed JSON file: accounts, users, projects, folders, documents with revisions,
// the change feed and the stored file bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace JaldeRioServer
{
    public class Account
    {
        public int PWAccountID { get; set; }
        public string BucketName { get; set; }
        public string RootPath { get; set; }
    }

    public class User
    {
        public int PWUserID { get; set; }
        public int PWAccountID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PIN { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool ReadOnly { get; set; }
        public string SSOUrl { get; set; }
        public int FailedLogins;
        public int FailedPins;
    }

    public class Project
    {
        public int PINProjectID { get; set; }
        public int PWAccountID { get; set; }
        public int OwnerUserID { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public bool IsArchived { get; set; }
        public bool IsCabinet { get; set; }
    }

    public class Folder
    {
        public int ProjectFolderID { get; set; }
        public int PINProjectID { get; set; }
        public int ParentFolderID { get; set; }
        public string FolderName { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; } = DateTime.UtcNow;
        public bool IsDeleted;
    }

    public class Revision
    {
        public int DocumentRevisionID;
        public int RevisionNumber;
        public string FileKey;
        public long Size;
        public int UserID;
        public DateTime Date = DateTime.UtcNow;
    }

    public class Document
    {
        public int ProjectDocumentID { get; set; }
        public int PINProjectID { get; set; }
        public int ProjectFolderID { get; set; }
        public string DocumentName { get; set; }
        public string Content { get; set; }
        public int CreateBy { get; set; }
        public bool IsDeleted;
        public List<Revision> Revisions = new List<Revision>();
        public Revision Latest { get { return Revisions[Revisions.Count - 1]; } }
    }

    /// <summary>One entry of the change feed; ActivityType and ItemType use the sync client's numbering.</summary>
    public class Change
    {
        public long Seq;
        public int ParentID;
        public int RootFolderId;
        public int ParentFolderID;
        public int ItemId;
        public int ItemType;
        public int DocumentRevisionID;
        public int ActivityType;
        public int UserId;
        public string ActionDescription;
        public DateTime Date;
    }

    /// <summary>A file composed by the chunk service from uploaded chunks (UPLOAD_FILE), in file order.</summary>
    public class ChunkedFile
    {
        public long AccountId;
        public string MagicHeader;
        public long FileLength;
        public List<string[]> Chunks = new List<string[]>();
    }

    public class Store
    {
        public const int FolderItem = 2, DocumentItem = 3;
        public const int Create = 1, Rename = 2, Update = 3, Delete = 4, Move = 5;

        public List<Account> Accounts { get; set; } = new List<Account>();
        public List<User> Users { get; set; } = new List<User>();
        public List<Project> Projects { get; set; } = new List<Project>();
        public List<Folder> Folders { get; set; } = new List<Folder>();
        public List<Document> Documents { get; set; } = new List<Document>();

        public readonly List<Change> Changes = new List<Change>();
        public readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public readonly HashSet<string> PendingPin = new HashSet<string>();
        public readonly Dictionary<string, User> SamlResponses = new Dictionary<string, User>();
        public readonly HashSet<int> Linked = new HashSet<int>();
        public readonly Dictionary<string, byte[]> Objects = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, string[]> Presigned = new Dictionary<string, string[]>();
        public readonly Dictionary<string, ChunkedFile> ChunkedFiles = new Dictionary<string, ChunkedFile>();
        public readonly Dictionary<long, string> Containers = new Dictionary<long, string>();
        public readonly List<string> WebLog = new List<string>();
        public long NextFileId = 1, NextRevisionId = 1;
        private int nextId = 1;

        public static Store Load(string path)
        {
            Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
            store.nextId = new[] { 0 }.Concat(store.Projects.Select(p => p.PINProjectID)).Concat(store.Folders.Select(f => f.ProjectFolderID))
                .Concat(store.Documents.Select(d => d.ProjectDocumentID)).Max() + 1;
            foreach (Document d in store.Documents)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(d.Content ?? string.Empty);
                string key = "seed/" + d.ProjectDocumentID;
                store.Objects[key] = bytes;
                d.Revisions.Add(new Revision { DocumentRevisionID = store.NewId(), RevisionNumber = 1, FileKey = key, Size = bytes.Length, UserID = d.CreateBy });
            }
            return store;
        }

        public int NewId()
        {
            return nextId++;
        }

        public Folder FindFolder(int projectId, int folderId)
        {
            return Folders.FirstOrDefault(f => f.ProjectFolderID == folderId && f.PINProjectID == projectId && !f.IsDeleted);
        }

        public Document FindDocument(int documentId)
        {
            return Documents.FirstOrDefault(d => d.ProjectDocumentID == documentId && !d.IsDeleted);
        }

        public IEnumerable<Folder> ChildFolders(int projectId, int parentId)
        {
            return Folders.Where(f => f.PINProjectID == projectId && f.ParentFolderID == parentId && !f.IsDeleted).OrderBy(f => f.FolderName, StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<Document> ChildDocuments(int projectId, int folderId)
        {
            return Documents.Where(d => d.PINProjectID == projectId && d.ProjectFolderID == folderId && !d.IsDeleted).OrderBy(d => d.DocumentName, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Ids from the root folder down to the folder itself.</summary>
        public List<Folder> PathOf(int projectId, int folderId)
        {
            List<Folder> path = new List<Folder>();
            for (Folder f = FindFolder(projectId, folderId); f != null; f = FindFolder(projectId, f.ParentFolderID))
            {
                path.Insert(0, f);
            }
            return path;
        }

        public void AddChange(int projectId, int parentFolderId, int itemId, int itemType, int activity, int userId, string description, int revisionId = 0)
        {
            List<Folder> path = PathOf(projectId, itemType == FolderItem ? itemId : parentFolderId);
            Changes.Add(new Change
            {
                Seq = Changes.Count + 1,
                ParentID = projectId,
                RootFolderId = path.Count > 0 ? path[0].ProjectFolderID : itemId,
                ParentFolderID = parentFolderId,
                ItemId = itemId,
                ItemType = itemType,
                DocumentRevisionID = revisionId,
                ActivityType = activity,
                UserId = userId,
                ActionDescription = description,
                Date = DateTime.UtcNow
            });
        }

        public bool CanRead(User user, int projectId)
        {
            Project p = Projects.FirstOrDefault(x => x.PINProjectID == projectId);
            return p != null && p.PWAccountID == user.PWAccountID;
        }

        public bool NameTaken(int projectId, int parentId, string name, int exceptId = 0)
        {
            return ChildFolders(projectId, parentId).Any(f => f.ProjectFolderID != exceptId && string.Equals(f.FolderName, name, StringComparison.OrdinalIgnoreCase));
        }

        public Folder CreateFolder(int projectId, int parentId, string name, User user)
        {
            Folder folder = new Folder { ProjectFolderID = NewId(), PINProjectID = projectId, ParentFolderID = parentId, FolderName = name, CreateBy = user.PWUserID };
            Folders.Add(folder);
            AddChange(projectId, parentId, folder.ProjectFolderID, FolderItem, Create, user.PWUserID, "Folder created: " + name);
            return folder;
        }

        /// <summary>Marks the folder and everything under it deleted, one change for the folder.</summary>
        public void RemoveFolder(Folder folder, User user)
        {
            foreach (Folder child in ChildFolders(folder.PINProjectID, folder.ProjectFolderID).ToList())
            {
                RemoveFolder(child, user);
            }
            foreach (Document doc in ChildDocuments(folder.PINProjectID, folder.ProjectFolderID))
            {
                doc.IsDeleted = true;
            }
            AddChange(folder.PINProjectID, folder.ParentFolderID, folder.ProjectFolderID, FolderItem, Delete, user.PWUserID, "Folder removed: " + folder.FolderName);
            folder.IsDeleted = true;
        }

        /// <summary>Bytes of a revision: a stored object, or the chunks a chunked upload named.</summary>
        public byte[] ReadFile(string key)
        {
            byte[] bytes;
            if (Objects.TryGetValue(key, out bytes))
            {
                return bytes;
            }
            ChunkedFile file;
            if (!ChunkedFiles.TryGetValue(key, out file))
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            for (int i = 0; i < file.Chunks.Count; i++)
            {
                byte[] chunk = ChunkBytes(file.Chunks[i][1]);
                if (chunk == null)
                {
                    return null;
                }
                stream.Write(chunk, 0, chunk.Length);
            }
            return stream.ToArray();
        }

        /// <summary>The stored bytes of a chunk: the client uploads it under the upper-case hex of its SHA-256.</summary>
        public byte[] ChunkBytes(string hash)
        {
            string name = "/" + Convert.ToHexString(Convert.FromBase64String(hash));
            string key = Objects.Keys.FirstOrDefault(k => k.EndsWith(name));
            return key == null ? null : Objects[key];
        }
    }
}
