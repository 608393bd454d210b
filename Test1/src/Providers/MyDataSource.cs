/*
 * Supplies three fixed text/value list items as a data source and ignores the XML parameters it
 * receives.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Formsy.Providers.DataSource;

namespace Test1.Providers
{
    public class MyDataSource : DataSourceProvider
    {
        public override List<ListItem> GetListItems(List<XElement> param)
        {
            var listItems = new List<ListItem>();

            // Add list items programmatically here if needed
            listItems.Add(new ListItem("text1", "value1"));
            listItems.Add(new ListItem("text2", "value2"));
            listItems.Add(new ListItem("text3", "value3"));

            // A new list is built on each call, so a caller can change it without affecting later
            // calls.
            return listItems;
        }
    }
}
