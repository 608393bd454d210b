/*
 * Abstract contract for validating a form submission against its built fields and the submitted
 * name-to-value pairs, returning true when it passes.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Web.UI;
using Formsy.Common;

namespace Formsy.Providers.Validation
{
    public abstract class ValidationProvider : ProviderBase
    {
        #region Public Methods

        public abstract bool Validate(Control formEngine, List<FormField> formFields, Dictionary<string, string> fields);

        #endregion
    }
}
