/*
 * Typed provider collection through which data store providers are looked up by their configured
 * name.
 */
using System.Configuration.Provider;
using Formsy.Providers.DataStore;

namespace Formsy.Providers.DataStore
{
    public class DataStoreProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return a DataStoreProvider; an unknown name yields null.
        /// </summary>
        new public DataStoreProvider this[string name]
        {
            get
            {
                return (DataStoreProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public DataStoreProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
