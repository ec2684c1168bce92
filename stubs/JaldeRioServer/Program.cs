// Stand-in for the JaldeRio document service (not the real service): an ASP.NET Core minimal API on
// loopback that answers, from the data in Store, the endpoints the sync client's SDK calls.
// Standalone: dotnet run --project stubs/JaldeRioServer -- --urls http://127.0.0.1:5187 [--seed path]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace JaldeRioServer
{
    public class Program
    {
        // Error codes of the service's error contract ({ErrorCode, ErrorMessage}).
        const int InvalidToken = 1, InvalidCredentials = 2, WrongPin = 5, NotFound = 10, NoPermission = 18, AlreadyExists = 20, BadRequest = 21,
            InvalidProject = 47, InvalidObject = 51, AccountLocked = 92;

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>Builds the service; --seed names the seed file (default: seed.json beside the program).</summary>
        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            string seed = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            Store store = Store.Load(seed);
            WebApplication app = builder.Build();
            Map(app, store);
            return app;
        }

        static void Map(WebApplication app, Store store)
        {
            // Every handler works on the store under one lock.
            Action<string, string, Func<HttpContext, IResult>> map = (verb, path, handler) =>
                app.MapMethods(path, new[] { verb }, async (HttpContext c) =>
                {
                    MemoryStream bytes = new MemoryStream();
                    await c.Request.Body.CopyToAsync(bytes);
                    c.Items["bytes"] = bytes.ToArray();
                    c.Items["body"] = Encoding.UTF8.GetString(bytes.ToArray());
                    lock (store)
                    {
                        try
                        {
                            return handler(c);
                        }
                        catch (Exception ex)
                        {
                            return Error(400, BadRequest, ex.Message);
                        }
                    }
                });
            // The service's resources sit under /api (the SDK's ServiceUri is the base URL + /api).
            Action<string, string, Func<HttpContext, IResult>> api = (verb, path, handler) => map(verb, "/api" + path, handler);

            // ---- sign-in
            api("POST", "/User/Login", c =>
            {
                JsonNode body = JsonNode.Parse(Body(c));
                User user = FindUser(store, (string)body["Email"]);
                if (user == null || user.Password != (string)body["Password"])
                {
                    if (user != null)
                    {
                        user.FailedLogins++;
                    }
                    if (user == null || user.FailedLogins < 5)
                    {
                        return Error(401, InvalidCredentials, "Invalid credentials", "RemainingLoginAttemptCount", user == null ? 0 : 5 - user.FailedLogins);
                    }
                }
                // The wrong password that leaves no attempt locks the account; it stays refused, the right password too.
                if (user.FailedLogins >= 5)
                {
                    return Error(401, AccountLocked, "Your account is locked after too many failed sign-in attempts");
                }
                user.FailedLogins = 0;
                return SignIn(store, user);
            });

            // A user with a PIN signs in in two steps: the token works once the PIN is validated.
            api("POST", "/User/ValidatePIN", c =>
            {
                string token = c.Request.Headers["TokenKey"];
                User user;
                if (string.IsNullOrEmpty(token) || !store.Tokens.TryGetValue(token, out user))
                {
                    return Error(401, InvalidToken, "Invalid or expired token");
                }
                if (string.IsNullOrEmpty(user.PIN) || user.PIN != (string)JsonNode.Parse(Body(c))["PIN"])
                {
                    user.FailedPins++;
                    return Error(401, WrongPin, "Invalid PIN", "RemainingPINAttemptCount", Math.Max(0, 5 - user.FailedPins));
                }
                user.FailedPins = 0;
                store.PendingPin.Remove(token);
                return Ok(new { });
            });

            api("GET", "/User/GetSSOClientDetails", c =>
            {
                User user = FindUser(store, c.Request.Query["email"]);
                if (user == null)
                {
                    return Error(404, 129, "No user with this email");
                }
                if (string.IsNullOrEmpty(user.SSOUrl))
                {
                    return Error(400, 139, "Single sign-on is not enabled for this user");
                }
                return Ok(new { SigninRequestURL = BaseUrl(c) + user.SSOUrl, SamlResponseURL = BaseUrl(c) + "/api/User/AuthorizeSAMLResponse" });
            });

            // The identity provider's sign-in page of an SSO user (its SSOUrl, a path here): it posts a SAML response for the
            // user to the service's SAML address, as a provider does once the user has signed in with it.
            map("GET", "/sso/{name}", c =>
            {
                User user = store.Users.FirstOrDefault(u => u.SSOUrl == c.Request.Path);
                if (user == null)
                {
                    return Error(404, NotFound, "No such sign-in page");
                }
                string response = Convert.ToBase64String(Encoding.UTF8.GetBytes("<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" ID=\"_"
                    + Guid.NewGuid().ToString("N") + "\"><saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\"><saml:Subject><saml:NameID>"
                    + user.UserName + "</saml:NameID></saml:Subject></saml:Assertion></samlp:Response>"));
                store.SamlResponses[response] = user;
                return Results.Content("<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"" + BaseUrl(c) + "/api/User/AuthorizeSAMLResponse\">"
                    + "<input type=\"hidden\" id=\"SAMLResponse\" name=\"SAMLResponse\" value=\"" + response + "\"/><input type=\"submit\" value=\"Continue\"/></form></body></html>", "text/html");
            });

            // Sign-in of an SSO user with a SAML response that the sign-in page handed out for that user.
            api("POST", "/User/AuthorizeSAMLResponse", c =>
            {
                JsonNode body = JsonNode.Parse(Body(c));
                User user;
                if (!store.SamlResponses.TryGetValue((string)body["SAMLResponse"] ?? string.Empty, out user) || !string.Equals(user.UserName, (string)body["Email"], StringComparison.OrdinalIgnoreCase))
                {
                    return Error(401, 130, "Invalid SAML response");
                }
                return SignIn(store, user);
            });

            // Auto sign-in of an SSO user with the token of an earlier sign-in.
            api("POST", "/User/AutoLoginSSO", c =>
            {
                JsonNode body = JsonNode.Parse(Body(c));
                User user;
                string token = (string)body["TokenKey"] ?? string.Empty;
                if (!store.Tokens.TryGetValue(token, out user) || !string.Equals(user.UserName, (string)body["Email"], StringComparison.OrdinalIgnoreCase))
                {
                    return Error(401, 130, "Single sign-on session expired");
                }
                return SignIn(store, user);
            });

            api("POST", "/User/Logout", c => Authed(c, store, user =>
            {
                store.Tokens.Remove(c.Request.Headers["TokenKey"]);
                return Ok(new { });
            }));

            // ---- sync: link, change set, log zip
            api("POST", "/ProjectSync/Link", c => Authed(c, store, user =>
            {
                store.Linked.Add(user.PWUserID);
                return Ok(new { });
            }));

            api("POST", "/ProjectSync/UnLink", c => Authed(c, store, user =>
            {
                store.Linked.Remove(user.PWUserID);
                return Ok(new { });
            }));

            // Changes after the context, for the projects and folders asked (ItemType 1 project, 2 folder);
            // an empty context answers no changes and the current context.
            api("POST", "/ProjectSync/GetChangeSet", c => Authed(c, store, user =>
            {
                JsonArray asked = JsonNode.Parse(Body(c)).AsArray();
                long after = asked.Select(a => Context((string)a["LastSyncContext"])).DefaultIfEmpty(-1).Min();
                HashSet<int> projects = new HashSet<int>(asked.Where(a => I(a["ItemType"]) == 1).Select(a => I(a["ParentID"])));
                HashSet<int> folders = new HashSet<int>(asked.Where(a => I(a["ItemType"]) == 2).Select(a => I(a["ParentID"])));
                IEnumerable<Change> changes = after < 0 ? new Change[0] : store.Changes.Where(ch => ch.Seq > after && store.CanRead(user, ch.ParentID)
                    && (projects.Contains(ch.ParentID) || folders.Contains(ch.ParentFolderID) || folders.Contains(ch.ItemId)));
                return Ok(new
                {
                    ChangeSet = changes.Select(ch => new
                    {
                        ParentID = ch.ParentID, ParentType = 1, RootFolderId = ch.RootFolderId, ParentFolderID = ch.ParentFolderID, ItemId = ch.ItemId, ItemType = ch.ItemType,
                        DocumentRevisionID = ch.DocumentRevisionID, ActivityType = ch.ActivityType, FolderType = 0, UserId = ch.UserId, PWUserID = ch.UserId, IsLatestSet = 0,
                        ActionDescription = ch.ActionDescription, ModifyDateUTCString = ch.Date.ToString("yyyy-MM-dd HH:mm:ss.fff"), HasPermission = true,
                        LastSyncContext = Context(ch.Seq)
                    }),
                    ChangeContext = Context(store.Changes.Count),
                    IsLinked = store.Linked.Contains(user.PWUserID)
                });
            }));

            api("GET", "/ProjectSync/GetLogZipInfo", c => Authed(c, store, user =>
            {
                Project project = store.Projects.FirstOrDefault(p => p.PWAccountID == user.PWAccountID);
                return Ok(new { PWAccountID = user.PWAccountID.ToString(), PINProjectID = project == null ? "0" : project.PINProjectID.ToString() });
            }));

            // The big-data change feed (appSetting BigDataChangesetGetUrl = base URL + /bigdata).
            // An empty lastSyncTime answers no changes and the current position.
            map("GET", "/bigdata/getchanges", c =>
            {
                long after;
                after = long.TryParse(c.Request.Query["lastSyncTime"], out after) ? after : long.MaxValue;
                HashSet<int> projects = new HashSet<int>(((string)c.Request.Query["objectdata"] ?? string.Empty).Split(',').Select(x => { int id; return int.TryParse(x, out id) ? id : 0; }));
                return Ok(new
                {
                    Objects = store.Changes.Where(ch => ch.Seq > after && projects.Contains(ch.ParentID)).Select(ch => new
                    {
                        itemId = ch.ItemId, itemType = ch.ItemType, containerId = ch.ParentID, containerType = 1, activityType = ch.ActivityType, parentId = ch.ParentFolderID,
                        folderType = 0, rootFolderId = ch.RootFolderId, actionDesc = ch.ActionDescription, modifyTS = ch.Date.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        userId = ch.UserId, parentFolderId = ch.ParentFolderID, IsLatestSet = 0
                    }),
                    lastSyncTime = (long)store.Changes.Count
                });
            });

            // ---- projects, folders, items, permissions, user, account
            api("GET", "/Project", c => Authed(c, store, user =>
            {
                int projectId = Q(c, "pinProjectId");
                if (projectId > 0)
                {
                    Project one = store.Projects.FirstOrDefault(p => p.PINProjectID == projectId);
                    return one != null && store.CanRead(user, projectId) ? Ok(ProjectJson(store, one, true)) : Error(403, InvalidProject, "Project not found");
                }
                string start = c.Request.Query["start"];
                IEnumerable<Project> list = store.Projects.Where(p => p.PWAccountID == user.PWAccountID
                    && p.IsArchived == (Q(c, "isArchived") == 1) && p.IsCabinet == (Q(c, "isCabinet") == 1)
                    && (string.IsNullOrEmpty(start) || p.ProjectName.StartsWith(start, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(p => p.ProjectName, StringComparer.OrdinalIgnoreCase);
                bool counts = string.Equals(c.Request.Headers["FetchItemsCount"], "true", StringComparison.OrdinalIgnoreCase);
                return Ok(Page(c, list).Select(p => ProjectJson(store, p, counts)));
            }));

            api("GET", "/ProjectFolder", c => Authed(c, store, user =>
            {
                int projectId = Q(c, "pinProjectId", H(c, "pinProjectId"));
                if (!string.IsNullOrEmpty(c.Request.Query["projectFolderId"]))
                {
                    Folder one = store.FindFolder(projectId, Q(c, "projectFolderId"));
                    return one != null && store.CanRead(user, projectId) ? Ok(FolderJson(store, one)) : Error(404, InvalidObject, "Folder not found");
                }
                if (!store.CanRead(user, projectId))
                {
                    return Error(403, InvalidProject, "No access to the project");
                }
                string start = c.Request.Query["start"];
                return Ok(Page(c, store.ChildFolders(projectId, Q(c, "parentFolderId"))
                    .Where(f => string.IsNullOrEmpty(start) || f.FolderName.StartsWith(start, StringComparison.OrdinalIgnoreCase))).Select(f => FolderJson(store, f)));
            }));

            api("POST", "/ProjectFolder", c => Authed(c, store, user => FolderAction(c, store, user)));

            api("GET", "/ProjectItem", c => Authed(c, store, user =>
            {
                int projectId = Q(c, "pinProjectId", H(c, "pinProjectId"));
                int parentId = Q(c, "parentFolderId");
                if (!store.CanRead(user, projectId) || (parentId > 0 && store.FindFolder(projectId, parentId) == null))
                {
                    return Error(404, InvalidObject, "Folder not found");
                }
                string start = c.Request.Query["start"];
                // recursive=1: the items at every level below the folder (folders parent first, then documents).
                bool recursive = Q(c, "recursive") == 1;
                List<Folder> folders = store.ChildFolders(projectId, parentId).ToList();
                for (int i = 0; recursive && i < folders.Count; i++)
                {
                    folders.AddRange(store.ChildFolders(projectId, folders[i].ProjectFolderID));
                }
                IEnumerable<int> listed = recursive ? new[] { parentId }.Concat(folders.Select(f => f.ProjectFolderID)) : new[] { parentId };
                IEnumerable<Document> documents = listed.SelectMany(id => store.ChildDocuments(projectId, id));
                List<object> items = Page(c, folders.Cast<object>().Concat(documents)
                    .Where(o => string.IsNullOrEmpty(start) || (o is Folder ? ((Folder)o).FolderName : ((Document)o).DocumentName).StartsWith(start, StringComparison.OrdinalIgnoreCase))).ToList();
                // The client URL-decodes the names of this listing.
                return Ok(new Dictionary<string, object>
                {
                    { "Folders", items.OfType<Folder>().Select(f => FolderJson(store, f, true)) },
                    { "Documents", items.OfType<Document>().Select(d => DocumentJson(store, d, true)) }
                });
            }));

            api("GET", "/Permission", c => Authed(c, store, user =>
                store.CanRead(user, Q(c, "pinProjectId")) ? Ok(PermissionJson(user)) : Error(403, InvalidProject, "No access to the project")));

            api("POST", "/Permission", c => Authed(c, store, user =>
            {
                if (!store.CanRead(user, Q(c, "pinProjectId")))
                {
                    return Error(403, InvalidProject, "No access to the project");
                }
                return Ok(JsonNode.Parse(Body(c)).AsArray().Select(o => new { ObjectID = I(o["ObjectID"]), permission = PermissionJson(user) }));
            }));

            api("GET", "/User", c => Authed(c, store, user => Ok(UserJson(user))));

            api("GET", "/Account/GetAccountBucketInfo", c => Authed(c, store, user =>
            {
                Account account = store.Accounts.FirstOrDefault(a => a.PWAccountID == Q(c, "pWAccountID"));
                if (account == null || account.PWAccountID != user.PWAccountID)
                {
                    return Error(404, NotFound, "Account not found");
                }
                string info = JsonSerializer.Serialize(new { BucketName = account.BucketName, RootPath = account.RootPath }, Json);
                return Ok(new { EncryptAccountBucketInfo = Encrypt(info) });
            }));

            api("GET", "/SharedAppSettings/GetSecureAppConfigs", c => Authed(c, store, user =>
            {
                Account account = store.Accounts.FirstOrDefault(a => a.PWAccountID == user.PWAccountID);
                return Ok(new
                {
                    AWSAccessKeys = (object)null,
                    AccountNeutralS3BucketName = Encrypt(account != null ? account.BucketName : "shared"),
                    FileChunkServiceEndpoint = Encrypt(BaseUrl(c) + "/chunk"),
                    FileChunkServiceGetChunkInfoCmd = Encrypt("/getChunkInfo"),
                    PreSignedURLGenerationCmd = Encrypt("/presign"),
                    DownloadBufferSize = Encrypt("524288"),
                    FileSystemTimeOutInMS = Encrypt("30000"),
                    MaxDurationInMinuteAfterLastFileAccessForDelete = Encrypt("60"),
                    UploadBufferSize = Encrypt("524288"),
                    WaitDurationBeforeRetryUploadOrDownloadInMs = Encrypt("1000")
                });
            }));

            // ---- documents
            api("GET", "/ProjectDocument", c => Authed(c, store, user =>
            {
                int projectId = Q(c, "pinProjectId", H(c, "pinProjectId"));
                if (!store.CanRead(user, projectId))
                {
                    return Error(403, InvalidProject, "No access to the project");
                }
                if (string.IsNullOrEmpty(c.Request.Query["projectDocumentId"]))
                {
                    string start = c.Request.Query["start"];
                    return Ok(Page(c, store.ChildDocuments(projectId, Q(c, "parentFolderId"))
                        .Where(d => string.IsNullOrEmpty(start) || d.DocumentName.StartsWith(start, StringComparison.OrdinalIgnoreCase))).Select(d => DocumentJson(store, d)));
                }
                Document doc = store.FindDocument(Q(c, "projectDocumentId"));
                if (doc == null || doc.PINProjectID != projectId)
                {
                    return Error(404, InvalidObject, "Document not found");
                }
                // The download URL goes in Location (the client reads it without following it).
                string url = Presign(store, c, doc.Latest.FileKey, "GET");
                c.Response.Headers["Location"] = url;
                c.Response.Headers["AWSLocation"] = url;
                return Ok(DocumentJson(store, doc));
            }));

            api("POST", "/ProjectDocument", c => Authed(c, store, user => DocumentAction(c, store, user)));

            api("GET", "/ProjectDocumentUpload/ValidateUpload", c => Authed(c, store, user =>
                !store.CanRead(user, Q(c, "pinProjectId")) ? Error(403, InvalidProject, "No access to the project")
                    : user.ReadOnly ? Error(403, NoPermission, "No upload permission") : Ok(new { })));

            api("GET", "/ProjectDocumentRevision", c => Authed(c, store, user =>
            {
                Document doc = store.FindDocument(Q(c, "projectDocumentId"));
                if (doc == null || !store.CanRead(user, doc.PINProjectID))
                {
                    return Error(404, InvalidObject, "Document not found");
                }
                return Ok(doc.Revisions.AsEnumerable().Reverse().Select(r => new
                {
                    DocumentRevisionID = r.DocumentRevisionID, RevisionNumber = r.RevisionNumber, RevisionDate = r.Date, DocumentName = doc.DocumentName,
                    Filesize = r.Size.ToString(), PINProjectID = doc.PINProjectID, ProjectFolderID = doc.ProjectFolderID, CreateBy = r.UserID
                }));
            }));

            api("POST", "/ProjectDocument/UpdateDatabaseUnpublishedUpload", c => Authed(c, store, user =>
            {
                JsonNode info = JsonNode.Parse(Body(c));
                int projectId = I(info["projectId"]);
                int folderId = I(info["folderId"]);
                string name = (string)info["fileName"];
                if (string.IsNullOrEmpty(name))
                {
                    name = Path.GetFileName((string)info["filePath"] ?? string.Empty);
                }
                if (!store.CanRead(user, projectId) || (folderId > 0 && store.FindFolder(projectId, folderId) == null))
                {
                    return Error(404, InvalidObject, "FOLDER_NOT_FOUND");
                }
                if (user.ReadOnly)
                {
                    return Error(403, NoPermission, "No upload permission");
                }
                string key = (string)info["S3FileName"];
                if (store.ReadFile(key) == null)
                {
                    key = store.Objects.Keys.FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == (string)info["S3FileName"]);
                }
                byte[] bytes = key == null ? null : store.ReadFile(key);
                if (bytes == null)
                {
                    return Error(404, NotFound, "Uploaded file not found: " + (string)info["S3FileName"]);
                }
                store.Objects[key] = bytes;
                Document doc = store.ChildDocuments(projectId, folderId).FirstOrDefault(d => string.Equals(d.DocumentName, name, StringComparison.OrdinalIgnoreCase));
                bool isNew = doc == null;
                if (isNew)
                {
                    doc = new Document { ProjectDocumentID = store.NewId(), PINProjectID = projectId, ProjectFolderID = folderId, DocumentName = name, CreateBy = user.PWUserID };
                    store.Documents.Add(doc);
                }
                Revision rev = new Revision { DocumentRevisionID = store.NewId(), RevisionNumber = doc.Revisions.Count + 1, FileKey = key, Size = bytes.Length, UserID = user.PWUserID };
                doc.Revisions.Add(rev);
                store.AddChange(projectId, folderId, doc.ProjectDocumentID, Store.DocumentItem, isNew ? Store.Create : Store.Update, user.PWUserID,
                    (isNew ? "Document uploaded: " : "Document revised: ") + name, rev.DocumentRevisionID);
                info["projectDocumentId"] = doc.ProjectDocumentID;
                info["projectDocumentRevisionId"] = rev.DocumentRevisionID;
                info["projectDocumentRevisionNo"] = rev.RevisionNumber;
                info["fileSize"] = bytes.Length.ToString();
                return Ok(info);
            }));

            // ---- file storage: presigned URLs and what they point at
            map("PUT", "/s3/{id}", c =>
            {
                string[] grant;
                if (!store.Presigned.TryGetValue((string)c.Request.RouteValues["id"], out grant) || grant[0] != "PUT")
                {
                    return Error(403, NoPermission, "Unknown URL or not one for uploading");
                }
                store.Objects[grant[1]] = (byte[])c.Items["bytes"];
                return Results.Ok();
            });
            map("GET", "/s3/{id}", c =>
            {
                string[] grant;
                byte[] bytes = store.Presigned.TryGetValue((string)c.Request.RouteValues["id"], out grant) && grant[0] == "GET" ? store.ReadFile(grant[1]) : null;
                return bytes == null ? Error(404, NotFound, "No such object") : Results.Bytes(bytes, "application/octet-stream");
            });

            // ---- the file chunk service (form posts, jsondata={"action":...})
            map("POST", "/chunk/presign", c =>
            {
                Dictionary<string, string> form = Body(c).Split('&').Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1].Trim() : string.Empty);
                string key = form.GetValueOrDefault("bucketName") + "/" + form.GetValueOrDefault("fileName");
                return Results.Text(Presign(store, c, key, form.GetValueOrDefault("urlType") ?? "GET"));
            });
            map("POST", "/chunk/getChunkInfo", c => ChunkAction(c, store));

            // The client's web log (appSetting SendWebLogs): entries kept with the user who sent them.
            map("POST", "/weblog/Log", c => Authed(c, store, user =>
            {
                foreach (JsonNode entry in JsonNode.Parse(Body(c)).AsArray())
                {
                    entry["UserId"] = user.PWUserID;
                    store.WebLog.Add(entry.ToJsonString());
                }
                return Ok(new { });
            }));

            // Anything else: the error contract's JSON, not an empty 404.
            app.MapFallback((HttpContext c) => Error(404, NotFound, "No such resource: " + c.Request.Method + " " + c.Request.Path));
        }

        // ---------------------------------------------------------------- folders and documents

        static IResult FolderAction(HttpContext c, Store store, User user)
        {
            int projectId = Q(c, "pinProjectId", H(c, "pinProjectId"));
            string text = Body(c);
            JsonNode body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            if (Q(c, "hierarchyCreate") == 1)
            {
                JsonArray trees = body.AsArray();
                foreach (JsonNode tree in trees)
                {
                    int treeProject = I(tree["PINProjectID"]);
                    if (!store.CanRead(user, treeProject) || user.ReadOnly)
                    {
                        tree["ErrorInfo"] = new JsonObject { ["ErrorCode"] = NoPermission, ["ErrorMessage"] = "No access to the project" };
                        continue;
                    }
                    foreach (JsonNode root in tree["RootFolders"] != null ? tree["RootFolders"].AsArray() : new JsonArray())
                    {
                        EnsureTree(store, user, treeProject, I(root["ParentFolderID"]), root);
                    }
                }
                return Ok(trees);
            }
            if (body == null && !string.IsNullOrEmpty(c.Request.Query["projectFolderId"]))
            {
                Folder gone = store.FindFolder(projectId, Q(c, "projectFolderId"));
                if (gone == null || !store.CanRead(user, projectId))
                {
                    return Error(404, InvalidObject, "Folder not found");
                }
                if (user.ReadOnly)
                {
                    return Error(403, NoPermission, "No delete permission");
                }
                if (Q(c, "hierarchyDelete") != 1 && (store.ChildFolders(projectId, gone.ProjectFolderID).Any() || store.ChildDocuments(projectId, gone.ProjectFolderID).Any()))
                {
                    return Error(400, BadRequest, "Folder is not empty");
                }
                store.RemoveFolder(gone, user);
                return Ok(new { });
            }
            if (body == null)
            {
                return Error(400, BadRequest, "Body missing");
            }
            projectId = I(body["PINProjectID"]) > 0 ? I(body["PINProjectID"]) : projectId;
            int parentId = I(body["ParentFolderID"]);
            if (!store.CanRead(user, projectId) || (parentId > 0 && store.FindFolder(projectId, parentId) == null))
            {
                return Error(404, InvalidObject, "Folder not found");
            }
            if (user.ReadOnly)
            {
                return Error(403, NoPermission, "No modify permission");
            }
            int folderId = I(body["ProjectFolderID"]);
            if (folderId > 0)
            {
                Folder folder = store.FindFolder(projectId, folderId);
                if (folder == null)
                {
                    return Error(404, InvalidObject, "Folder not found");
                }
                if (Q(c, "operation") == 4)
                {
                    // Move: not under itself, no sibling of the same name.
                    if (store.PathOf(projectId, parentId).Any(f => f.ProjectFolderID == folderId))
                    {
                        return Error(400, BadRequest, "A folder cannot move under itself");
                    }
                    if (store.NameTaken(projectId, parentId, folder.FolderName, folderId))
                    {
                        return Error(409, AlreadyExists, "Folder Already exists");
                    }
                    folder.ParentFolderID = parentId;
                    store.AddChange(projectId, parentId, folderId, Store.FolderItem, Store.Move, user.PWUserID, "Folder moved: " + folder.FolderName);
                    return Ok(new { });
                }
                string newName = (string)body["FolderName"];
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return Error(400, BadRequest, "Folder name missing");
                }
                if (store.NameTaken(projectId, folder.ParentFolderID, newName, folderId))
                {
                    return Error(409, AlreadyExists, "Folder Already exists");
                }
                string old = folder.FolderName;
                folder.FolderName = newName;
                store.AddChange(projectId, folder.ParentFolderID, folderId, Store.FolderItem, Store.Rename, user.PWUserID, "Folder renamed: " + old + " -> " + newName);
                return Ok(new { });
            }
            string name = (string)body["FolderName"];
            if (string.IsNullOrWhiteSpace(name))
            {
                return Error(400, BadRequest, "Folder name missing");
            }
            Folder created = null;
            if (Q(c, "operation") == 2)
            {
                // Hierarchical: the name is a path; existing folders on it are reused.
                foreach (string part in name.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    created = store.ChildFolders(projectId, parentId).FirstOrDefault(f => string.Equals(f.FolderName, part, StringComparison.OrdinalIgnoreCase))
                        ?? store.CreateFolder(projectId, parentId, part, user);
                    parentId = created.ProjectFolderID;
                }
            }
            else
            {
                if (store.NameTaken(projectId, parentId, name))
                {
                    return Error(409, AlreadyExists, "Folder Already exists");
                }
                created = store.CreateFolder(projectId, parentId, name, user);
            }
            c.Response.Headers["Location"] = BaseUrl(c) + "/api/ProjectFolder?projectFolderId=" + created.ProjectFolderID;
            return Results.Json(FolderJson(store, created), Json, null, 201);
        }

        /// <summary>Finds or creates the folder a tree node names, then its children; fills ids and IsNew.</summary>
        static void EnsureTree(Store store, User user, int projectId, int parentId, JsonNode node)
        {
            string name = (string)node["FolderName"];
            Folder folder = store.ChildFolders(projectId, parentId).FirstOrDefault(f => string.Equals(f.FolderName, name, StringComparison.OrdinalIgnoreCase));
            node["IsNew"] = folder == null;
            folder = folder ?? store.CreateFolder(projectId, parentId, name, user);
            node["ProjectFolderID"] = folder.ProjectFolderID;
            node["ParentFolderID"] = parentId;
            node["PINProjectID"] = projectId;
            foreach (JsonNode child in node["ChildFolders"] != null ? node["ChildFolders"].AsArray() : new JsonArray())
            {
                EnsureTree(store, user, projectId, folder.ProjectFolderID, child);
            }
        }

        static IResult DocumentAction(HttpContext c, Store store, User user)
        {
            JsonNode body = JsonNode.Parse(Body(c));
            int projectId = Q(c, "pinProjectId", H(c, "pinProjectId"));
            List<Document> docs = (body is JsonArray ? body.AsArray().Select(o => store.FindDocument(I(o["ProjectDocumentID"]))) : new[] { store.FindDocument(I(body["ProjectDocumentID"])) }).ToList();
            if (docs.Any(d => d == null || d.PINProjectID != projectId || !store.CanRead(user, projectId)))
            {
                return Error(404, InvalidObject, "Document not found");
            }
            if (user.ReadOnly)
            {
                return Error(403, NoPermission, "No modify permission");
            }
            if (Q(c, "operation") == 4)
            {
                int folderId = H(c, "ProjectFolderId");
                if (folderId > 0 && store.FindFolder(projectId, folderId) == null)
                {
                    return Error(404, InvalidObject, "FOLDER_NOT_FOUND");
                }
                foreach (Document doc in docs)
                {
                    doc.ProjectFolderID = folderId;
                    store.AddChange(projectId, folderId, doc.ProjectDocumentID, Store.DocumentItem, Store.Move, user.PWUserID, "Document moved: " + doc.DocumentName);
                }
                return Ok(new { });
            }
            if (Q(c, "checkStatus") == 2)
            {
                Document doc = docs[0];
                string name = (string)body["DocumentName"];
                if (string.IsNullOrWhiteSpace(name))
                {
                    return Error(400, BadRequest, "Document name missing");
                }
                if (store.ChildDocuments(projectId, doc.ProjectFolderID).Any(d => d != doc && string.Equals(d.DocumentName, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return Error(409, AlreadyExists, "Document Already exists");
                }
                string old = doc.DocumentName;
                doc.DocumentName = name;
                store.AddChange(projectId, doc.ProjectFolderID, doc.ProjectDocumentID, Store.DocumentItem, Store.Rename, user.PWUserID, "Document renamed: " + old + " -> " + name);
                return Ok(new { });
            }
            foreach (Document doc in docs)
            {
                doc.IsDeleted = true;
                store.AddChange(projectId, doc.ProjectFolderID, doc.ProjectDocumentID, Store.DocumentItem, Store.Delete, user.PWUserID, "Document removed: " + doc.DocumentName);
            }
            return Ok(new { });
        }

        // ---------------------------------------------------------------- the chunk service

        static IResult ChunkAction(HttpContext c, Store store)
        {
            string text = Body(c);
            text = text.StartsWith("jsondata=") ? text.Substring("jsondata=".Length) : text;
            if (text.StartsWith("%7B", StringComparison.OrdinalIgnoreCase))
            {
                text = WebUtility.UrlDecode(text);
            }
            JsonNode q = JsonNode.Parse(Loose(text));
            string action = (string)q["action"];
            switch (action)
            {
                case "GET_FILE_ID":
                    return Ok(new { values = new[] { new { fileId = store.NextFileId++ } } });
                case "GET_REVISION_ID":
                    return Ok(new { values = new[] { new { RevisionId = store.NextRevisionId++ } } });
                case "UPLOAD_FILE":
                    {
                        ChunkedFile file = new ChunkedFile { AccountId = L(q["accountId"]), MagicHeader = (string)q["magicHeader"], FileLength = L(q["fileLength"]) };
                        foreach (JsonNode r in q["chunksReferenced"].AsArray())
                        {
                            if (store.ChunkBytes((string)r["chunkHash"]) == null)
                            {
                                return Error(400, BadRequest, "Chunk not stored: " + (string)r["chunkHash"]);
                            }
                            file.Chunks.Add(new[] { (string)r["chunkHeader"], (string)r["chunkHash"] });
                        }
                        store.ChunkedFiles[L(q["fileId"]) + "_" + L(q["revision"])] = file;
                        return Ok(new { values = new object[0] });
                    }
                case "FIND_POSSIBLE_FILE_DUPLICATE":
                    return Ok(new
                    {
                        values = store.ChunkedFiles.Where(f => f.Value.AccountId == L(q["accountId"]) && f.Value.MagicHeader == (string)q["magicHeader"] && f.Value.FileLength == L(q["fileLength"]))
                            .Select(f => new { fileId = long.Parse(f.Key.Split('_')[0]), revision = long.Parse(f.Key.Split('_')[1]) })
                    });
                case "ADD_CONTAINER_FOR_ACCOUNT":
                    store.Containers[L(q["accountId"])] = (string)q["s3ContainerPath"] + "/" + (string)q["folderName"];
                    return Ok(new { values = new object[0] });
                case "GET_DOWNLOAD_PATH":
                    {
                        string path;
                        store.Containers.TryGetValue(L(q["accountId"]), out path);
                        return Ok(new { obj = path == null ? new object[0] : new object[] { new { response = path } } });
                    }
                case "FIND_MATCHING_CHUNKS":
                    return Ok(new
                    {
                        values = q["chunks"].AsArray().Where(ch => store.ChunkBytes((string)ch["chunkHash"]) != null)
                            .Select(ch => new { chunkHeader = (string)ch["chunkHeader"], chunkHash = (string)ch["chunkHash"] })
                    });
                case "INSERT_TO_CHUNKS_TABLE_WITH_ZERO_REFERENCE":
                    return Ok(new { values = new object[0] });
                case "GET_FILE_CHUNKS":
                    {
                        ChunkedFile file;
                        if (!store.ChunkedFiles.TryGetValue(L(q["fileId"]) + "_" + L(q["revision"]), out file))
                        {
                            return Error(404, NotFound, "No such file");
                        }
                        string chunks = JsonSerializer.Serialize(file.Chunks.Select(ch => new { chunkHeader64 = ch[0], chunkHash = ch[1] }), Json);
                        return Ok(new { values = new[] { new { chunksJson = chunks } } });
                    }
                default:
                    return Error(400, BadRequest, "Unknown action " + action);
            }
        }

        /// <summary>The chunk client's loose JSON made strict: bare words outside strings quoted, empty values as "".</summary>
        static string Loose(string text)
        {
            StringBuilder json = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"')
                {
                    int end = i + 1;
                    while (end < text.Length && text[end] != '"')
                    {
                        end += text[end] == '\\' ? 2 : 1;
                    }
                    json.Append(text, i, Math.Min(end, text.Length - 1) - i + 1);
                    i = end;
                }
                else if (ch == ':' && Regex.IsMatch(text.Substring(i + 1), @"^\s*[,}]"))
                {
                    json.Append(":\"\"");
                }
                else if ("{}[]:,".IndexOf(ch) >= 0 || char.IsWhiteSpace(ch))
                {
                    json.Append(ch);
                }
                else
                {
                    Match word = Regex.Match(text.Substring(i), @"^[^{}\[\]:,""\s]+");
                    json.Append(Regex.IsMatch(word.Value, @"^(-?\d+(\.\d+)?|true|false|null)$") ? word.Value : "\"" + word.Value + "\"");
                    i += word.Length - 1;
                }
            }
            return json.ToString();
        }

        // ---------------------------------------------------------------- helpers

        static User FindUser(Store store, string email)
        {
            return store.Users.FirstOrDefault(u => string.Equals(u.UserName, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A new token for the user; AuthSecurityMode 2 = the PIN must still be validated.</summary>
        static IResult SignIn(Store store, User user)
        {
            string token = Guid.NewGuid().ToString("N");
            store.Tokens[token] = user;
            if (!string.IsNullOrEmpty(user.PIN))
            {
                store.PendingPin.Add(token);
            }
            return Ok(new
            {
                TokenKey = token, PWUserID = user.PWUserID, PWAccountID = user.PWAccountID, UserName = user.UserName, Email = user.UserName,
                FirstName = user.FirstName, LastName = user.LastName, ContactIdentifier = user.PWUserID.ToString(), ProjectCustomTerm = (string)null,
                ProjectCustomTermPlural = (string)null, AuthSecurityMode = string.IsNullOrEmpty(user.PIN) ? 0 : 2
            });
        }

        /// <summary>The change-feed position as the opaque, encrypted context string the client keeps.</summary>
        static string Context(long seq)
        {
            return Encrypt(seq.ToString(), "SyncContext");
        }

        static long Context(string context)
        {
            try
            {
                return string.IsNullOrEmpty(context) ? -1 : long.Parse(Decrypt(context, "SyncContext"));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        static IResult Authed(HttpContext c, Store store, Func<User, IResult> handler)
        {
            string token = c.Request.Headers["TokenKey"];
            if (string.IsNullOrEmpty(token))
            {
                token = c.Request.Query["TokenKey"];
            }
            User user;
            if (string.IsNullOrEmpty(token) || !store.Tokens.TryGetValue(token, out user) || store.PendingPin.Contains(token))
            {
                return Error(401, InvalidToken, "Invalid or expired token");
            }
            return handler(user);
        }

        static IResult Ok(object value)
        {
            return Results.Json(value, Json);
        }

        static IResult Error(int status, int code, string message, string extraName = null, int extraValue = 0)
        {
            Dictionary<string, object> error = new Dictionary<string, object> { { "ErrorCode", code }, { "ErrorMessage", message } };
            if (extraName != null)
            {
                error[extraName] = extraValue;
            }
            return Results.Json(error, Json, null, status);
        }

        static string Body(HttpContext c)
        {
            return (string)c.Items["body"];
        }

        static int Q(HttpContext c, string name, int fallback = 0)
        {
            int value;
            return int.TryParse(c.Request.Query[name], out value) ? value : fallback;
        }

        static int H(HttpContext c, string name)
        {
            int value;
            return int.TryParse(c.Request.Headers[name], out value) ? value : 0;
        }

        static int I(JsonNode node)
        {
            return (int)L(node);
        }

        static long L(JsonNode node)
        {
            if (node == null)
            {
                return 0;
            }
            long value;
            return node.GetValueKind() == JsonValueKind.Number ? node.GetValue<long>() : long.TryParse((string)node, out value) ? value : 0;
        }

        static string BaseUrl(HttpContext c)
        {
            return c.Request.Scheme + "://" + c.Request.Host;
        }

        /// <summary>Pages a listing by the Page/PerPage headers and writes the paging headers the client reads.</summary>
        static IEnumerable<T> Page<T>(HttpContext c, IEnumerable<T> items)
        {
            List<T> all = items.ToList();
            int page = Math.Max(1, H(c, "Page"));
            int perPage = H(c, "PerPage") > 0 ? H(c, "PerPage") : Math.Max(1, all.Count);
            int maxPage = Math.Max(1, (all.Count + perPage - 1) / perPage);
            List<T> slice = all.Skip((page - 1) * perPage).Take(perPage).ToList();
            c.Response.Headers["Max-Page"] = maxPage.ToString();
            c.Response.Headers["Previous-Page"] = page > 1 ? (page - 1).ToString() : "-1";
            c.Response.Headers["Next-Page"] = page < maxPage ? (page + 1).ToString() : "-1";
            c.Response.Headers["Content-Range"] = ((page - 1) * perPage) + "-" + ((page - 1) * perPage + slice.Count - 1) + "/" + all.Count;
            return slice;
        }

        /// <summary>An unguessable URL on this server that lets one method (GET or PUT) at the object under key.</summary>
        static string Presign(Store store, HttpContext c, string key, string method)
        {
            // The URL holds only a random id looked up in Presigned, with no signature and no
            // expiry, so it keeps working until the process ends; a real S3 presigned URL carries
            // a signature and stops working once its expiry time has passed.
            string id = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            store.Presigned[id] = new[] { method.ToUpperInvariant(), key };
            return BaseUrl(c) + "/s3/" + id;
        }

        /// <summary>The service's encryption of config values: Base64(AES-256-CBC), key SHA-256("LOG"), IV MD5("LOG").</summary>
        static string Encrypt(string plain, string key = "LOG")
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), MD5.HashData(Encoding.UTF8.GetBytes(key))));
            }
        }

        static string Decrypt(string cipher, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), MD5.HashData(Encoding.UTF8.GetBytes(key))));
            }
        }

        static object PermissionJson(User user)
        {
            return new { Read = true, Download = true, Upload = !user.ReadOnly, Modify = !user.ReadOnly, Delete = !user.ReadOnly, CheckOut = !user.ReadOnly, ChangeTask = !user.ReadOnly };
        }

        static object UserJson(User user)
        {
            return new { PWUserID = user.PWUserID, PWAccountID = user.PWAccountID, UserName = user.UserName, Email = user.UserName, FirstName = user.FirstName, LastName = user.LastName };
        }

        static object ProjectJson(Store store, Project p, bool counts)
        {
            User owner = store.Users.FirstOrDefault(u => u.PWUserID == p.OwnerUserID) ?? new User { PWAccountID = p.PWAccountID };
            return new
            {
                PINProjectID = p.PINProjectID, ProjectName = p.ProjectName, ProjectNumber = p.ProjectNumber, IsArchived = p.IsArchived, IsCabinet = p.IsCabinet,
                ProjectOwner = UserJson(owner),
                FolderCount = counts ? store.Folders.Count(f => f.PINProjectID == p.PINProjectID && !f.IsDeleted) : (int?)null,
                DocumentCount = counts ? store.Documents.Count(d => d.PINProjectID == p.PINProjectID && !d.IsDeleted) : (int?)null
            };
        }

        static object FolderJson(Store store, Folder f, bool urlEncoded = false)
        {
            List<Folder> path = store.PathOf(f.PINProjectID, f.ProjectFolderID);
            Func<string, string> enc = s => urlEncoded ? WebUtility.UrlEncode(s) : s;
            return new
            {
                ProjectFolderID = f.ProjectFolderID, FolderName = enc(f.FolderName), ParentFolderID = f.ParentFolderID, PINProjectID = f.PINProjectID,
                PWAccountId = store.Projects.First(p => p.PINProjectID == f.PINProjectID).PWAccountID, LevelID = path.Count, CreateBy = f.CreateBy, CreateDate = f.CreateDate,
                PathName = enc(string.Join(" >> ", path.Select(x => x.FolderName))), PathFolderID = string.Join(">", path.Select(x => x.ProjectFolderID)),
                ChildFolderCount = store.ChildFolders(f.PINProjectID, f.ProjectFolderID).Count(), DocumentCount = store.ChildDocuments(f.PINProjectID, f.ProjectFolderID).Count()
            };
        }

        static object DocumentJson(Store store, Document d, bool urlEncoded = false)
        {
            List<Folder> path = store.PathOf(d.PINProjectID, d.ProjectFolderID);
            Func<string, string> enc = s => urlEncoded ? WebUtility.UrlEncode(s) : s;
            return new
            {
                ProjectDocumentID = d.ProjectDocumentID, DocumentName = enc(d.DocumentName), ProjectFolderID = d.ProjectFolderID, PINProjectID = d.PINProjectID,
                PWAccountID = store.Projects.First(p => p.PINProjectID == d.PINProjectID).PWAccountID, Filesize = d.Latest.Size.ToString(),
                RevisionNumber = d.Latest.RevisionNumber, DocumentRevisionID = d.Latest.DocumentRevisionID, RevisionDate = d.Latest.Date, IsLatestRevision = 1,
                OriginalFileName = d.DocumentName, OriginalExtension = Path.GetExtension(d.DocumentName), CreateBy = d.CreateBy, UserID = d.Latest.UserID,
                PathName = enc(string.Join(" >> ", path.Select(x => x.FolderName))), PathFolderID = string.Join(">", path.Select(x => x.ProjectFolderID))
            };
        }
    }
}
