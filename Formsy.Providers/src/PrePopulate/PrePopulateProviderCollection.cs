/*
 * Typed provider collection through which pre-populate providers are looked up by their configured
 * name; an unknown name yields null.
 */
using System.Configuration.Provider;

namespace Formsy.Providers.PrePopulate
{
    public class PrePopulateProviderCollection : ProviderCollection
    {
        new public PrePopulateProvider this[string name]
        {
            get
            {
                return (PrePopulateProvider)base[name];
            }
        }

        #region Constructor

        public PrePopulateProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
