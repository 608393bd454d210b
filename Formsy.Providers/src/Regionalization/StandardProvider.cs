/*
 * Default regionalization provider; it keeps the base behaviour, choosing each text by the Region
 * whose Name matches the current UI culture.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;
using Formsy.Common;

namespace Formsy.Providers.Regionalization
{
    public class StandardProvider : RegionalizationProvider
    {
        #region RegionalizationProvider Overrides

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        /// <summary>
        /// Delegates to the base, so zero or several matching Regions still throw.
        /// </summary>
        protected override string GetRegionalizedValue(IEnumerable<XElement> regions)
        {
            return base.GetRegionalizedValue(regions);
        }

        #endregion
    }
}
