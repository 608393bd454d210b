/*
 * Typed provider collection through which validation providers are looked up by their configured
 * name.
 */
using System.Configuration.Provider;
using Formsy.Providers.Validation;

namespace Formsy.Providers.Validation
{
    public class ValidationProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return a ValidationProvider; an unknown name yields null.
        /// </summary>
        new public ValidationProvider this[string name]
        {
            get
            {
                return (ValidationProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public ValidationProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
