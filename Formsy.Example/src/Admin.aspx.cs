/*
 * Hosts a Formsy.Core.Admin control on a form; the page adds no behaviour of its own.
 */
using System;
using System.Web.UI;

namespace Formsy.Example
{
    public class Admin : Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Formsy.Core.Admin MyAdmin;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
