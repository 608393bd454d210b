/*
 * Builds a custom form field from its XML definition. The values of three child elements are
 * joined with spaces into a text box, which is wrapped in a new div. The text box is registered in
 * the caller's form field list, and the div is attached to the field set and returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;
using Formsy.Providers.CustomField;

using TextBox = System.Web.UI.WebControls.TextBox;

namespace Test1.Providers
{
    public class MyCustomField : CustomFieldProvider
    {
        public override HtmlGenericControl CreateCustomField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet, List<FormField> formFields)
        {
            string fieldName = field.GetName();
            // First() throws if the field lacks a MyParameter element; the next two reads behave
            // the same.
            var myParameter = field.Descendants("MyParameter").First().Value;
            var something = field.Descendants("MySomething").First().Value;
            var somethingElse = field.Descendants("MaybeSomethingElse").First().Value;
            var customField = new HtmlGenericControl("div");

            // For values a, b and c the Text becomes "a b c".
            var textBox = new TextBox() {
                                               ID = ControlBuilderHelper.CreateId(ControlType.Literal, fieldName),
                                                                Text =myParameter + " " + something + " " +somethingElse
                                        };
            customField.Controls.Add(textBox);
            formFields.Add(new FormField(textBox.ID,fieldName, textBox ,null,  ControlType.CustomField, false));
            fieldSet.Controls.Add(customField);

            return customField;
        }
    }
}
