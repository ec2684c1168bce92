/*
 * Finds a composed storage provider by app id and wires its upload callbacks to the framework.
 * Uploaded files raise a completion event and are passed to a remote-file helper, failures are
 * logged and passed to the same helper, and container progress is saved as an upload percentage.
 */
using System;
using System.Linq;
using Dalnotix.Synchronization.Common;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage;
using Dalnotix.Synchronization.Framework.Helpers;


namespace Dalnotix.Synchronization.Framework.StorageProviders
{
    /// <summary>
    /// Factory providing one or more storage providers, implements singleton pattern
    /// </summary>
    internal static class StorageProviderFactory
    {
        /// <summary>
        /// Runs once, before the first use of the class, so composition happens a single time; an
        /// exception here makes every later use of the class fail with TypeInitializationException.
        /// </summary>
        static StorageProviderFactory()
        {
            CompositionManager = new CompositionFacade();
            CompositionManager.Compose();
        }

        private static CompositionFacade CompositionManager;

        private static void ContainerProgress(int containerid, int percentage)
        {
           // Progress is always stored under the upload operation type.
           SyncFrameworkInitializer.DbHelper.ContainerRepository.UpdateContainerPercentage(containerid, percentage, (int)OperationType.upload);
        }

        private static void FileUploaded(int containerid, int folderid, int fileId, int version, string filepath)
        {
            // Listeners are notified before the helper processes the uploaded file.
            EventManager.NotifyFileUploadCompletion(true, containerid, folderid, fileId, version, filepath);
            RemoteFileHelper helper = new RemoteFileHelper(null);
            helper.ProcessUploadedFile(containerid, folderid, fileId, version, filepath);
        }

        private static void FileFailed(int fileId, string filepath, bool canRetry, string errorMessage)
        {
            Log.WriteLog("Error : File upload failed for " + fileId + "," + filepath + " due to error :" + errorMessage);
            RemoteFileHelper helper = new RemoteFileHelper(null);
            helper.ProcessFailedFile(fileId, filepath, canRetry, errorMessage);
        }

        /// <summary>
        /// Search storage providers for a specific app id
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        internal static IStorageProvider FindProvider(int appid)
        {
            // Takes the first composed item whose AppId equals appid, or null if none matches; the
            // three callbacks are assigned on every call, replacing any set earlier on that
            // provider object.
            IStorageProvider provider =  CompositionManager.ComposedItems.FirstOrDefault<IStorageProvider>(p => p.AppId.Equals(appid));
            if (provider != null)
            {
                //set required delegates
                provider.UploadSuccess = FileUploaded;
                provider.UploadFailed = FileFailed;
                provider.ContainerProgress = ContainerProgress;
            }
            return provider;
        }
    }
}
