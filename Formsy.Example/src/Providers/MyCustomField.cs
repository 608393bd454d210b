/*
 * Builds a custom field from its XML definition by reading three child values and showing them in
 * a textbox inside a new div. It records the textbox in formFields and appends the div to the
 * field set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Formsy.Common;
using Formsy.Config;
using Formsy.Core;
using Formsy.Providers.CustomField;

namespace Formsy.Example.Providers
{
    public class MyCustomField : CustomFieldProvider
    {
        public override HtmlGenericControl CreateCustomField(XElement field, HtmlGenericControl div, HtmlGenericControl fieldSet, List<FormField> formFields)
        {
            var name = field.GetName();
            // First() throws when no such descendant exists, and the next two lookups do the same.
            var myParameter = field.Descendants("MyParameter").First().Value;
            var something = field.Descendants("Something").First().Value;
            var somethingElse = field.Descendants("MaybeSomethingElse").First().Value;
            var fac = new ControlBuilder();
            var controlDiv = fac.CreateHtmlControl(ControlType.Div, "my control", "an extra class");
            var textBox = fac.CreateTextBox("my custom textbox", "an unneccissary suffix");
            // The ID comes from the field's name, which ties the FormField entry to this control.
            textBox.ID = ControlBuilderHelper.CreateId(ControlType.CustomField, name);
            // With values "a", "b" and "c", the text is "a b c".
            textBox.Text = myParameter + " " + something + " " + somethingElse;

            controlDiv.Controls.Add(textBox);
            formFields.Add(new FormField(textBox.ID, name, textBox, null, ControlType.TextBox, false));

            fieldSet.Controls.Add(controlDiv);
            return controlDiv;
        }
    }
}
