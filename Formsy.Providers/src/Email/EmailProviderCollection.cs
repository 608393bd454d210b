/*
 * Typed provider collection through which email providers are looked up by their configured name.
 */
using System.Configuration.Provider;
using Formsy.Providers.Email;

namespace Formsy.Providers.Email
{
    public class EmailProviderCollection : ProviderCollection
    {
        #region Indexer

        /// <summary>
        /// Hides the base indexer to return an EmailProvider; an unknown name yields null.
        /// </summary>
        new public EmailProvider this[string name]
        {
            get
            {
                return (EmailProvider)base[name];
            }
        }

        #endregion

        #region Constructor

        public EmailProviderCollection()
            : base()
        {
        }

        #endregion
    }
}
