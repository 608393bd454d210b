/*
 * Supplies three fixed text/value items to list controls, whatever param holds.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Formsy.Providers.DataSource;

namespace Formsy.Example.Providers
{
    public class MyDataSource : DataSourceProvider
    {
        public override List<ListItem> GetListItems(List<XElement> param)
        {
            // Each call builds a new list, so changes a caller makes don't carry into later calls.
            var  items = new List<ListItem>
            {
                new ListItem("text1", "value1"),
                new ListItem("text2", "value2"),
                new ListItem("text3", "value3")
            };

            return items;
        }
    }
}
