/*
 * Typed provider collection through which file system providers are looked up by their configured
 * name.
 */
using System.Configuration.Provider;
using Formsy.Providers.FileSystem;

namespace Formsy.Providers.FileSystem
{
    public class FileSystemProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return a FileSystemProvider; an unknown name yields null.
        /// </summary>
        new public FileSystemProvider this[string name]
        {
            get
            {
                return (FileSystemProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public FileSystemProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
