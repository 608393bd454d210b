/*
 * Code-behind for the CSV download page; its Page_Load is empty.
 */
using System;
using System.Web;

using Formsy.Common;

namespace Test1
{
    public partial class CSVDownload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
