/*
 * Sets up the regionalization providers configured in the application's Web.config and keeps them
 * for the lifetime of the application domain. The static constructor runs once, before the first
 * use of either property, and the whole setup happens inside it. A bad configuration therefore
 * makes every use of the type throw, rather than failing later on a single call.
 */
using System;
using System.Web.Configuration;
using System.Configuration;
using System.Configuration.Provider;
using System.Security;

using Formsy.Data;

namespace Formsy.Providers.Regionalization
{
    public class RegionalizationProviderManager
    {
        #region Instance Fields

        private static RegionalizationProvider m_DefaultProvider;
        private static RegionalizationProviderCollection m_Providers;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Constructors

        static RegionalizationProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "RegionalizationProviderSettings";            
            // Both section names must be assigned first, because Initialize uses them to find the
            // configuration section.
            Initialize();
        }

        #endregion

        #region Methods

        private static void Initialize()
        {
            System.Configuration.Configuration oConfiguration = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup oSectionGroup = oConfiguration.GetSectionGroup(SectionGroupName);
            Config.Providers.RegionalizationProviderSettings oSection = (Config.Providers.RegionalizationProviderSettings)oSectionGroup.Sections[SectionName];
            if (oSection == null)
                throw new ConfigurationErrorsException("Regionalization Provider configuration section is not set correctly.");

            m_Providers = new RegionalizationProviderCollection();
            // Each entry is created from its configured type name and must derive from
            // RegionalizationProvider.
            ProvidersHelper.InstantiateProviders(oSection.Providers, m_Providers, typeof(RegionalizationProvider));
            m_Providers.SetReadOnly();
            m_DefaultProvider = m_Providers[oSection.Default];

            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + oSection.Default);            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the provider whose name matches the section's Default setting. The check in
        /// Initialize ensures it is not null.
        /// </summary>
        public static RegionalizationProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static RegionalizationProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
