using System.Linq;

namespace FormsyExample.Web.Providers
{
    // Derived from CustomFieldProvider. Allows you to create a custom control.
    public class MyCustomField : Formsy.Providers.CustomField.CustomFieldProvider
    {
        // To be used in a C5 TFS <CustomField> element, parameters can be added which then become part
        // of the XElemement variable called "field". C5 TFS is the legacy code format for v1 of Formsy.
        public override System.Web.UI.HtmlControls.HtmlGenericControl CreateCustomField(System.Xml.Linq.XElement field, System.Web.UI.HtmlControls.HtmlGenericControl div, System.Web.UI.HtmlControls.HtmlGenericControl fieldSet, System.Collections.Generic.List<Formsy.Common.FormField> formFields)
        {
            // The name is used both for the control ID and as the key of the FormField added
            // below, so it must be unique within the form.
            var name = Formsy.Common.Extensions.GetName(field);

            // C5 TFS parameters
            var myParameter = field.Descendants("MyParameter").First().Value;
            // First() throws if the element lacks any of these three children, so the field
            // definition must supply all of them.
            var something = field.Descendants("Something").First().Value;
            var maybeSomethingElse = field.Descendants("MaybeSomethingElse").First().Value;

            var builder = new Formsy.Core.ControlBuilder();

            var myDiv = builder.CreateHtmlControl(Formsy.Config.ControlType.Div, "my control", "an extra class");

            var myControl = builder.CreateTextBox("my custom textbox", "an unneccissary suffix");

            // The ID is built from the CustomField type, but the FormField below registers the
            // control as a TextBox.
            myControl.ID = Formsy.Common.ControlBuilderHelper.CreateId(Formsy.Config.ControlType.CustomField, name);

            // Parameters are joined with single spaces; with values "a", "b" and "c" the box
            // starts as "a b c".
            myControl.Text = myParameter + " " + something + " " + maybeSomethingElse;
            
            myDiv.Controls.Add(myControl);
            formFields.Add(new Formsy.Common.FormField(myControl.ID, name, myControl, null, Formsy.Config.ControlType.TextBox, false));
            // The wrapper div is added to the field set and also returned to the caller.
            fieldSet.Controls.Add(myDiv);

            return myDiv;
        }
    }
}
