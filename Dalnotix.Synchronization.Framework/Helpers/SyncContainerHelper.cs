namespace Dalnotix.Synchronization.Framework.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dalnotix.Synchronization.Common.Storage.Entities;
    using Dalnotix.Synchronization.DAL.Common;
    using Container = Dalnotix.Synchronization.Common.Models.Container;

    /// <summary>
    /// The containers synced to this machine (from the local database), for the user interface.
    /// </summary>
    public sealed class SyncContainerHelper : BaseHelper
    {
        /// <summary>
        /// Count of containers to return with a single GetContainers call.
        /// </summary>
        private const int _countOfContainersPerPage = 1000;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncContainerHelper" /> class.
        /// </summary>
        public SyncContainerHelper()
            : base(SyncFrameworkInitializer.Provider, null)
        {
        }

        public string ContainerName
        {
            get { return Provider.ContainerName; }
        }

        public string ContainerNamePlural
        {
            get { return Provider.ContainerNamePlural; }
        }

        /// <summary>
        /// Gets the synced containers of the user.
        /// </summary>
        /// <param name="nextpage">The containers page number that you wish to fetch.</param>
        /// <param name="filter">Part of the container name, null for all.</param>
        /// <returns>Synced containers of the page, ordered by name.</returns>
        public IEnumerable<IContainer> GetContainers(int nextpage, string filter)
        {
            // With no signed-in user the result is null, not an empty list, so callers must check
            // for it.
            if (Provider.User == null)
            {
                return null;
            }

            IEnumerable<Container> localContainers = database.ContainerRepository.GetLocalContainersByUserId(Provider.User.UserId);
            if (!string.IsNullOrEmpty(filter))
            {
                localContainers = localContainers.Where(x => x.ContainerName.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
            }

            // Pages are 1-based, and 0 or a negative number gives page 1. Example: nextpage 3
            // skips 2000 and returns containers 2001–3000. ToList runs the queries now, including
            // the two count queries each LocalContainer makes.
            return localContainers.OrderBy(x => x.ContainerName)
                .Skip(Math.Max(nextpage - 1, 0) * _countOfContainersPerPage)
                .Take(_countOfContainersPerPage)
                .Select(x => (IContainer)new LocalContainer(x, database))
                .ToList();
        }

        /// <summary>
        /// Gets a synced container.
        /// </summary>
        /// <returns>The container, null when it is not synced.</returns>
        public IContainer GetContainerById(int containerId)
        {
            // Unlike GetContainers, this lookup does not filter by the current user.
            Container container = database.ContainerRepository.GetById(containerId);
            return container == null ? null : new LocalContainer(container, database);
        }

        /// <summary>
        /// Gets the number of synced containers of the user.
        /// </summary>
        public int GetContainerCount()
        {
            // With no signed-in user the count is 0, while GetContainers returns null in the same
            // case.
            if (Provider.User == null)
            {
                return 0;
            }

            return database.ContainerRepository.GetCountByUserId(Provider.User.UserId);
        }

        /// <summary>
        /// Opens the container on the web site.
        /// </summary>
        public void InvokeWebContainer(int containerId)
        {
            Provider.InvokeWebContainer(containerId);
        }

        /// <summary>
        /// A synced container as the storage provider describes containers.
        /// </summary>
        private sealed class LocalContainer : IContainer
        {
            internal LocalContainer(Container container, IDataBaseIO database)
            {
                ContainerId = (int)container.ContainerId;
                ContainerType = (int)container.ContainerType;
                ContainerName = container.ContainerName;
                ContainerNumber = container.ContainerNumber;
                // Each container costs two repository count calls, so a full page of 1000 makes
                // 2000.
                FolderCount = database.FolderRepository.GetCountByContainerId(ContainerId);
                DocumentCount = database.DocumentRepository.GetCountByContainerId(ContainerId);
                // Only Full gives true. Every other state gives null, and IsLocal is never false
                // here.
                IsLocal = container.SelectionState == (long)Common.SelectionState.Full ? true : (bool?)null; // null: partly synced
                SyncStatus = (int)container.SyncStatus;
            }

            public int ContainerId { get; private set; }

            public int ContainerType { get; private set; }

            public string ContainerName { get; private set; }

            public string ContainerNumber { get; private set; }

            public bool IsArchived { get; private set; }

            public bool IsCabinet { get; private set; }

            public int? FolderCount { get; private set; }

            public int? DocumentCount { get; private set; }

            public bool? IsLocal { get; set; }

            public int SyncStatus { get; set; }

            public IContainerOwner OwnerInfo { get; set; }
        }
    }
}
