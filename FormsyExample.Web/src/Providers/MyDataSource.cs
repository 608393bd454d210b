/*
 * Supplies dropdown options from a fixed in-code list, ignoring the parameters passed in.
 */
namespace FormsyExample.Web.Providers
{
    public class MyDataSource : Formsy.Providers.DataSource.DataSourceProvider
    {
        public override System.Collections.Generic.List<System.Web.UI.WebControls.ListItem> GetListItems(System.Collections.Generic.List<System.Xml.Linq.XElement> parameters)
        {
            // Get some list items. This is used for populating a dropdown.
            var list = new System.Collections.Generic.List<System.Web.UI.WebControls.ListItem>();
            // Each ListItem takes display text first and submitted value second, so choosing
            // "text2" posts "value2"; items appear in the order they are added.
            list.Add(new System.Web.UI.WebControls.ListItem("text1", "value1"));
            list.Add(new System.Web.UI.WebControls.ListItem("text2", "value2"));
            list.Add(new System.Web.UI.WebControls.ListItem("text3", "value3"));
            return list;
        }
    }
}
