using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Formsy.Providers.DataSource
{
    /// <summary>
    /// Fills list items from an XML file in the site.
    /// </summary>
    public class XmlProvider : DataSourceProvider
    {
        #region ProviderBase Overrides

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region Data Source Provider Overrides
       
        /// <summary>
        /// Produces one item per element named by the third parameter, in document order, with its
        /// trimmed text as the item text and the trimmed text of the value element in the same
        /// position as the item value.
        /// </summary>
        public override List<ListItem> GetListItems(List<XElement> parameters)
        {
            // The parameters are read by position: file path, value node name, display node name.
            // At least three are required.
            string xmlPath = parameters[0].Value;//Assumption: the parameters are ordered
            string valueNodeName = parameters[1].Value;
            string displayNodeName = parameters[2].Value;
            
            // The path is resolved against the site root, so it may start with "~/". Needs a
            // current HTTP request.
            XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath(xmlPath));
            var values = xml.Descendants(valueNodeName).ToList();
            var displays = xml.Descendants(displayNodeName);

            var listItems = new List<ListItem>();

            foreach (XElement x in displays)
            {
                var displayValue = x.Value.Trim();
                listItems.Add(new ListItem(displayValue, values[listItems.Count].Value.Trim()));
            }

            return listItems;
        }

        #endregion
    }
}
