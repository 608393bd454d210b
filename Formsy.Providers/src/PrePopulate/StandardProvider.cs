/*
 * Default pre-populate provider; it leaves every form field untouched, so each form starts with
 * the values its controls were built with.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;

namespace Formsy.Providers.PrePopulate
{
    public class StandardProvider : PrePopulateProvider
    {
        #region ProviderBase Overrides

        /// <summary>
        /// ProviderBase.Initialize stores the name and rejects a second call.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region Pre-Populate Provider Overrides

        public override void PrePopulate(List<FormField> formFields, XElement parameters)
        {
            //Do nothing
        }

        #endregion
    }
}
