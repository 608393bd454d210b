/*
 * Reads the data store providers from the application's Web.config a single time, on first access
 * to the class, and exposes the default provider and the full collection. The static constructor
 * assigns the section names and then runs Initialize, which loads the section, builds each listed
 * provider and resolves the default by name. Any failure leaves the type initializer as a
 * TypeInitializationException, and every later access throws again for the rest of the AppDomain.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Formsy.Config;
using Formsy.Config.Providers;
using Formsy.Providers.DataStore;

namespace Formsy.Providers.DataStore
{
    public class DataStoreProviderManager
    {
        #region Constructors

        /// <summary>
        /// The section names must exist before Initialize, which uses them to find the section.
        /// </summary>
        static DataStoreProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "DataStoreProviderSettings";
            Initialize();
        }        

        #endregion

        #region Private Members

        private static DataStoreProvider m_DefaultProvider = null;
        private static DataStoreProviderCollection m_Providers = null;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Private Methods

        private static void Initialize()
        {
            //Open the configuration file, get the section where the providers are declared in
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup ourGroup = config.GetSectionGroup(SectionGroupName);
            DataStoreProviderSettings rtpSection = (DataStoreProviderSettings)ourGroup.Sections[SectionName];
            // A section that is not present reads as null and is reported as a configuration
            // error.
            if (rtpSection == null)
                throw new ConfigurationErrorsException(
                     "DataStore Provider configuration section is not set correctly.");

            // Create the collection, contains zero or more providers
            m_Providers = new DataStoreProviderCollection();

            // Each listed type is created and initialized from its config entry, and must derive
            // from DataStoreProvider.
            ProvidersHelper.InstantiateProviders(rtpSection.Providers, m_Providers, typeof(DataStoreProvider));
            // After this call the collection refuses additions and removals made through
            // Providers.
            m_Providers.SetReadOnly();

            //Set the default provider
            m_DefaultProvider = m_Providers[rtpSection.Default];

            // Null here means the Default attribute names no configured provider, e.g.
            // Default="Sql" with only "Standard" listed.
            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + rtpSection.Default);
        }

        #endregion

        #region Public Properties

        public static DataStoreProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static DataStoreProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
