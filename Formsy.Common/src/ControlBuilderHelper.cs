/*
 * Builds a control id by joining type and label, lowercasing, and removing spaces; for example
 * "TextBox" and "First Name" give "textboxfirstname".
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using Formsy.Config;

namespace Formsy.Common
{
    public class ControlBuilderHelper
    {
        
        public static string CreateId(string type, string label)  
        {
           return  (type + label).Flatten();
        }
    }
}
