namespace FormsyExample.Web
{
    public partial class Admin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Formsy.Core.Admin MyAdmin;
    }
}
