// Stand-in for AjaxControlToolkit's CalendarExtender, which can't be had here: the browser's own
// date picker on the target text box, so dates post as yyyy-MM-dd.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterStartupScript(GetType(), TargetControlID,
                "document.getElementById('" + TargetControlID + "').type = 'date';", true);
        }
    }
}
