/*
 * Abstract contract for list data: a subclass turns a list of XML parameter elements into
 * ListItems for list controls.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Formsy.Providers.DataSource
{
    public abstract class DataSourceProvider : ProviderBase
    {
        #region Public Methods

        public abstract List<ListItem> GetListItems(List<XElement> parameters);

        #endregion
    }
}
