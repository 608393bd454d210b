/*
 * Hosts a Formsy.Core.CSVDownload control on a form; the page's load handler does nothing.
 */
using System;
using System.Web.UI;

namespace Formsy.Example
{
    public class CSVDownload : Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Formsy.Core.CSVDownload MyCsvDownload;

        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
