using System;
using System.Linq;
namespace FormsyExample.Web.Providers
{
    // Prepopulate the values of the formFields. Please note that this method is called AFTER the page loads.
    public class MyPrePopulate : Formsy.Providers.PrePopulate.PrePopulateProvider
    {
        public override void PrePopulate(System.Collections.Generic.List<Formsy.Common.FormField> formFields, System.Xml.Linq.XElement parameters)
        {
            // prepopulate all the textbox's with some query string values
            var queries = parameters.Descendants("Parameter").ToList();
            foreach (Formsy.Common.FormField formField in formFields)
            {
                // Only fields typed TextBox are touched. The cast assumes each such control is a
                // WebControls TextBox, and queries[0] throws when no Parameter element is present.
                if (formField.Type == Formsy.Config.ControlType.TextBox)
                    ((System.Web.UI.WebControls.TextBox)(formField.Control)).Text = queries[0].Value;
            }
        }
    }
}
