/*
 * Maps a queued sync job to the worker that carries it out, based on direction, item type and
 * change type. Download jobs get local workers that apply server changes to the local disk. All
 * other directions get remote workers that push local changes to the server. Container download
 * jobs may read a SyncAction index from the second '|' field of ActionDetails. Every combination
 * not recognized, and any job without a positive container id, yields a DummyWorker, so none of
 * these methods returns null.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32.SafeHandles;
using Dalnotix.Synchronization.AutoUpdater;
using Dalnotix.Synchronization.Framework.Common;
using Dalnotix.Synchronization.Framework.Workers;


using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.DAL.Common.Entities;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework.StorageProviders;
namespace Dalnotix.Synchronization.Framework
{
    public static class WorkerFactory
    {
        /// <summary>
        /// Container ids of zero or below short-circuit to a DummyWorker before the direction is
        /// checked.
        /// </summary>
        public static IWorker GetWorker(Job job, object extraParameters)
        {
            if (job.ContainerId <= 0)
                return new DummyWorker();
            
            // Only Download goes to the local branch; every other direction value is handled as a
            // server-side change.
            if (job.ChangeDirection == (int)SyncDirection.Download)
                return CreateLocalWorker(job, extraParameters);
            else
                return CreateServerWorker(job, extraParameters);
        }
        /// <summary>
        /// Starts with a DummyWorker, which is returned for any combination the branches below do
        /// not match.
        /// </summary>
        private static IWorker CreateLocalWorker(Job job, object extraParameters)
        {
            IWorker worker = new DummyWorker();
            SyncAction actionType = SyncAction.None;
            if (job.ItemType == (int)ItemType.Container)
            {
                if (!string.IsNullOrEmpty(job.ActionDetails))
                {
                    string[] jobDetails = job.ActionDetails.Split('|');
                    // Rename details carry no SyncAction field, so parsing is skipped for renames
                    // and actionType stays None.
                    if (jobDetails.Length > 1 && job.ChangeType != (int)ChangeType.Renamed) //rename will not have synctype value in job.actiondetail           
                    {
                        string actionString = jobDetails[1];
                        int intActionType;
                        // A non-numeric field stops here and returns the DummyWorker, so the job
                        // does nothing.
                        if (!int.TryParse(actionString, out intActionType))
                        {
                            Trace.TraceError("Invalid ActionDetails [{0}] encountered while executing Job:{1}, failed to parse SyncAction from:{2}! Job Execution ignored!", job.ActionDetails, job.JobId, actionString);
                            return worker;
                        }
                        // The number is an index into SyncAction's values in the order
                        // Enum.GetValues returns them, not an enum value; for example "x|2"
                        // selects the third value, and an index outside that range makes GetValue
                        // throw.
                        actionType = (SyncAction)Enum.GetValues(typeof(SyncAction)).GetValue(intActionType);
                    }
                }

                // This check stands apart from the chain below; for a New job with None, no
                // condition in that chain matches, so NewContainerWorker stays selected.
                if (job.ChangeType == (int)ChangeType.New && actionType == SyncAction.None)
                {                    
                    worker = new NewContainerWorker(job, extraParameters);
                    
                }
                    
                if (job.ChangeType == (int)ChangeType.New && actionType == SyncAction.Selective)
                {
                    worker = new SelectiveContainerItemWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Renamed && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    worker = new RenameContainerWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.AccessRightsModified && job.ChangeDirection == (int)SyncDirection.Download)
                {
                    worker = new PermissionLocalFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Delete || job.ChangeType == (int)ChangeType.UserDeleted ||
                    job.ChangeType == (int)ChangeType.ShareInvitationRevoked || job.ChangeType == (int)ChangeType.ShareInvitationRejected)
                {
                    //delete user job has been put here, as we dont need to sync user deletion with the local client
                    worker = new DeleteContainerUserWorker(job, extraParameters);
                }
            }
            else if (job.ItemType == (int)ItemType.Folder) // only for drag and drop into another folder   
            {
                // New, renamed and moved folders need ActionDetails or a download direction;
                // deletes need neither.
                if (job.ChangeType == (int)ChangeType.New && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    worker = new NewLocalFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Delete)
                {
                    worker = new DeleteLocalFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Renamed && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    worker = new RenameLocalFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Moved && job.ChangeDirection == (int)SyncDirection.Download)
                {
                    worker = new MoveLocalFolderWorker(job, extraParameters);
                }
                
            }
            else if (job.ItemType == (int)ItemType.File)
            {
                // New files need non-empty ActionDetails; deletes, moves and renames are chosen on
                // change type alone.
                if (job.ChangeType == (int)ChangeType.New && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    worker = new NewLocalFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Delete)
                {
                    worker = new DeleteLocalFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Moved)                  
                {
                    worker = new MoveLocalFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Renamed)
                {
                    worker = new RenameLocalFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Modified && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    // downloaded is fixed at true here, so a modified file with details always
                    // gets the new-file worker.
                    bool downloaded = true;
                    if (downloaded)
                    {
                        //update the file only if it was downloaded before
                        worker = new NewLocalFileWorker(job, extraParameters); //same worker as new file
                    }
                }
                else if (job.ChangeType == (int)ChangeType.RestorePreviousVersion && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    // Restoring a previous version reuses the new-file worker, like a modified
                    // file.
                    worker = new NewLocalFileWorker(job, extraParameters); //same worker as new file
                }

            }

            return worker;
        }

        /// <summary>
        /// Handles every non-download direction; each matched case returns its worker at once.
        /// </summary>
        private static IWorker CreateServerWorker(Job job, object extraParameters)
        {
            // Container items match no case here, so they, like any unmatched folder or file
            // change, get this DummyWorker.
            IWorker worker = new DummyWorker();

            //downloading a new container is allowed...
            if (job.ItemType == (int)ItemType.Container)
            {
                
            }
            else if (job.ItemType == (int)ItemType.Folder)
            {
                // New, renamed and moved folders require non-empty ActionDetails; a delete is
                // matched on change type alone.
                if (job.ChangeType == (int)ChangeType.New && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new NewRemoteFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Delete)
                {
                    return new DeleteRemoteFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Renamed && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new RenameRemoteFolderWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Moved && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new MoveRemoteFolderWorker(job, extraParameters);
                }              
            }
            else if (job.ItemType == (int)ItemType.File)
            {
                // File cases mirror the folder ones: only deletes skip the ActionDetails check.
                if (job.ChangeType == (int)ChangeType.New && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new NewRemoteFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Delete)
                {
                    return new DeleteRemoteFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Renamed && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new RenameRemoteFileWorker(job, extraParameters);
                }
                else if (job.ChangeType == (int)ChangeType.Moved && !string.IsNullOrEmpty(job.ActionDetails))
                {
                    return new MoveRemoteFileWorker(job, extraParameters);
                }
            }
            // Reached only when nothing matched, so the caller receives the DummyWorker.
            return worker;
        }
    }
}
