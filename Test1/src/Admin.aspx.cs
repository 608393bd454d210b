/*
 * Code-behind for the Admin page, whose Page_Load runs no code.
 */
using System;

namespace Test1
{
    public partial class Admin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
