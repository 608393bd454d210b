/*
 * Sample custom field provider that puts a fixed text literal inside a new div, appends that div
 * to the field set and records the literal as a form field, so it is tracked like the other built
 * controls.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;

namespace Formsy.Providers.CustomField
{
    public class StandardProvider : CustomFieldProvider
    {
        #region ProviderBase Overrides

        /// <summary>
        /// ProviderBase.Initialize stores the configured name and rejects a second call.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region Custom Field Provider Overrides

        public override HtmlGenericControl CreateCustomField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet, List<FormField> formFields)
        {
            // The field name forms both the literal's ID and the FormField's field name.
            string name = field.GetName();

            var div1 = new HtmlGenericControl("div");
            
            //an example of how to add custom fields without modifying the core solution
            var customField = new System.Web.UI.LiteralControl("This a the Custom Field message");
            customField.ID = ControlBuilderHelper.CreateId(ControlType.Literal, name);
            div1.Controls.Add(customField);            
            // Adding to the shared formFields list makes the literal visible to the caller
            // alongside the other fields.
            formFields.Add(new FormField(customField.ID, name, customField, null, ControlType.Literal, false));
            //end of example
            
            fieldSet.Controls.Add(div1);
            // The new wrapper div is returned already attached to fieldSet.
            return div1;                       
        }

        #endregion
    }
}
