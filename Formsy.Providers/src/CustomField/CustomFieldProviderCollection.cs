/*
 * Typed provider collection through which custom field providers are looked up by their configured
 * name.
 */
using System.Configuration.Provider;
using Formsy.Providers.CustomField;

namespace Formsy.Providers.CustomField
{
    public class CustomFieldProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return a CustomFieldProvider; an unknown name yields null.
        /// </summary>
        new public CustomFieldProvider this[string name]
        {
            get
            {
                return (CustomFieldProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public CustomFieldProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
