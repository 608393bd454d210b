/*
 * Reads the data source providers from the application's Web.config once, when the class is first
 * touched, and exposes the default one and the whole set. The static constructor fixes the section
 * group and section names before calling Initialize, which opens the section, builds every listed
 * provider and looks up the default by name. A failure in any step is thrown out of the type
 * initializer as a TypeInitializationException, so the class stays unusable until the AppDomain
 * restarts.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Formsy.Config;
using Formsy.Config.Providers;
using Formsy.Providers.DataSource;

namespace Formsy.Providers.DataSource
{
    public class DataSourceProviderManager
    {
        #region Constructors

        /// <summary>
        /// Initialize reads these names, so they must be assigned first.
        /// </summary>
        static DataSourceProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "DataSourceProviderSettings";
            Initialize();
        }        

        #endregion

        #region Private Members

        private static DataSourceProvider m_DefaultProvider = null;
        private static DataProviderCollection m_Providers = null;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Private Methods

        private static void Initialize()
        {
            //Open the configuration file, get the section where the providers are declared in
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup ourGroup = config.GetSectionGroup(SectionGroupName);
            DataSourceProviderSettings rtpSection = (DataSourceProviderSettings)ourGroup.Sections[SectionName];
            // A missing section comes back as null and is reported as a configuration error.
            if (rtpSection == null)
                throw new ConfigurationErrorsException(
                     "SampleProvider configuration section is not set correctly.");

            // Create the collection, contains zero or more providers
            m_Providers = new DataProviderCollection();

            // Every configured type is instantiated and initialized with its name and attributes,
            // and must derive from DataSourceProvider.
            ProvidersHelper.InstantiateProviders(rtpSection.Providers, m_Providers, typeof(DataSourceProvider));
            // Locking the collection stops callers from adding or removing providers through the
            // Providers property.
            m_Providers.SetReadOnly();

            //Set the default provider
            m_DefaultProvider = m_Providers[rtpSection.Default];

            // A Default naming no configured provider leaves null here, e.g. Default="Xml" with
            // only "Standard" listed.
            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + rtpSection.Default);
        }

        #endregion

        #region Public Properties

        public static DataSourceProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static DataProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
