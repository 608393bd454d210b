/*
 * Reads the pre-populate provider settings from the application's Web.config the first time the
 * manager is touched and caches the results statically. Initialize finds the named section inside
 * the group named by Config.Settings.SectionName, creates each configured provider, freezes the
 * collection and resolves the default. Callers then use Provider for the default, or Providers to
 * choose one by name.
 */
using System;
using System.Web.Configuration;
using System.Configuration;
using System.Configuration.Provider;
using System.Security;

using Formsy.Data;

namespace Formsy.Providers.PrePopulate
{
    public class PrePopulateProviderManager
    {
        #region Instance Fields

        private static PrePopulateProvider m_DefaultProvider;
        private static PrePopulateProviderCollection m_Providers;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Constructors

        static PrePopulateProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "PrePopulateProviderSettings";            
            Initialize();
        }

        #endregion

        #region Methods

        private static void Initialize()
        {
            System.Configuration.Configuration oConfiguration = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup oSectionGroup = oConfiguration.GetSectionGroup(SectionGroupName);
            Config.Providers.PrePopulateProviderSettings oSection = (Config.Providers.PrePopulateProviderSettings)oSectionGroup.Sections[SectionName];
            // Fails when the group holds no section with this name.
            if (oSection == null)
                throw new ConfigurationErrorsException("PrePopulate Provider configuration section is not set correctly.");

            m_Providers = new PrePopulateProviderCollection();
            ProvidersHelper.InstantiateProviders(oSection.Providers, m_Providers, typeof(PrePopulateProvider));
            // Frozen before it is exposed, so callers of Providers cannot add or remove entries.
            m_Providers.SetReadOnly();
            m_DefaultProvider = m_Providers[oSection.Default];

            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + oSection.Default);            
        }

        #endregion

        #region Properties

        public static PrePopulateProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        /// <summary>
        /// Returns the same read-only collection that the default was chosen from.
        /// </summary>
        public static PrePopulateProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
