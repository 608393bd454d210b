/*
 * Typed provider collection through which data source providers are looked up by their configured
 * name.
 */
using System.Configuration.Provider;
using Formsy.Providers.DataSource;

namespace Formsy.Providers.DataSource
{
    public class DataProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return a DataSourceProvider; an unknown name yields null.
        /// </summary>
        new public DataSourceProvider this[string name]
        {
            get
            {
                return (DataSourceProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public DataProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
