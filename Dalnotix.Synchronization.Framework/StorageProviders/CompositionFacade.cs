using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using Dalnotix.Synchronization.Common.Storage;

namespace Dalnotix.Synchronization.Framework.StorageProviders
{
    /// <summary>
    /// Finds the storage providers (MEF exports of IStorageProvider) in the assemblies beside the application
    /// </summary>
    internal sealed class CompositionFacade
    {
        /// <summary>
        /// File name pattern of the storage provider assemblies
        /// </summary>
        private const string ProviderAssemblyPattern = "Dalnotix.StorageProviders.*.dll";

        private CompositionContainer _container;

        /// <summary>
        /// Filled by ComposeParts and null until Compose has run. It can hold any number of
        /// providers, including none.
        /// </summary>
        [ImportMany(typeof(IStorageProvider))]
        public IEnumerable<IStorageProvider> ComposedItems { get; set; }

        /// <summary>
        /// Composes the storage providers found in the application folder
        /// </summary>
        public void Compose()
        {
            // Scans only the application base directory, not its subfolders, and only file names
            // matching ProviderAssemblyPattern.
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, ProviderAssemblyPattern);
            // The container is kept in a field so the composed provider instances stay owned by it
            // after Compose returns.
            _container = new CompositionContainer(catalog);
            _container.ComposeParts(this);
            Trace.TraceInformation("Composed storage providers from {0}", AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
