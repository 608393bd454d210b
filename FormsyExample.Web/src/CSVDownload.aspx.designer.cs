namespace FormsyExample.Web
{
    public partial class CSVDownload
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Formsy.Core.CSVDownload MyCsvDownload;
    }
}
