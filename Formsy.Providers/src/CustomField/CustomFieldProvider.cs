/*
 * Defines the abstract provider for custom form fields: a subclass reads a field's XML element,
 * builds its controls, records them in formFields and returns the container it built.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using Formsy.Common;

namespace Formsy.Providers.CustomField
{
    public abstract class CustomFieldProvider : ProviderBase
    {
        #region Public Methods

        public abstract HtmlGenericControl CreateCustomField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet, List<FormField> formFields);

        #endregion
    }
}
