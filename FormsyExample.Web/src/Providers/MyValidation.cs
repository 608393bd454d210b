using System.Web.UI.HtmlControls;

namespace FormsyExample.Web.Providers
{
    // Validate the form fields. Please note that this method is called BEFORE the page submits to the database.
    public class MyValidation : Formsy.Providers.Validation.ValidationProvider
    {
        public override bool Validate(System.Web.UI.Control formEngine, System.Collections.Generic.List<Formsy.Common.FormField> formFields, System.Collections.Generic.Dictionary<string, string> fields)
        {
            // The first form field's value alone decides validity. An empty list throws here.
            if (formFields[0].Value == "Obvevia") // just a stupid validation method but it illustrates the accessibility
            {
                return true; // valid
            }

            // get a reference to the control of the second form field, null when there is none or it is not an HtmlGenericControl
            var form = formFields.Count > 1 ? formFields[1].Control as HtmlGenericControl : null;

            return false; // invalid
        }
    }
}
