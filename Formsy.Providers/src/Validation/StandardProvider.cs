/*
 * Default validation provider: Validate accepts every submission by returning true without looking
 * at the form engine, the field list or the submitted values.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using Formsy.Config;
using Formsy.Common;

namespace Formsy.Providers.Validation
{
    public class StandardProvider : ValidationProvider
    {
        #region ProviderBase Overrides

        /// <summary>
        /// ProviderBase.Initialize records the name and rejects a second call.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region Validation Provider Overrides

        public override bool Validate(Control formEngine, List<FormField> formFields, Dictionary<string, string> fields)
        {
            return true;
        }

        #endregion
    }

}
