/*
 * Loads the custom field providers listed in the application's Web.config once, on first use of
 * the class, and exposes the default provider and the full collection. The static constructor sets
 * the section names and then calls Initialize, which reads the section, creates each listed
 * provider and resolves the default by name. An error in any step escapes the type initializer as
 * a TypeInitializationException, and later uses of the class fail the same way for the life of the
 * AppDomain.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Formsy.Config;
using Formsy.Config.Providers;
using Formsy.Providers.CustomField;

namespace Formsy.Providers.CustomField
{
    public class CustomFieldProviderManager
    {
        #region Constructors

        /// <summary>
        /// The names must be set before Initialize runs, because Initialize reads them to find the
        /// section.
        /// </summary>
        static CustomFieldProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "CustomFieldProviderSettings";
            Initialize();
        }        

        #endregion

        #region Private Members

        private static CustomFieldProvider m_DefaultProvider = null;
        private static CustomFieldProviderCollection m_Providers = null;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Private Methods

        private static void Initialize()
        {
            //Open the configuration file, get the section where the providers are declared in
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup ourGroup = config.GetSectionGroup(SectionGroupName);
            CustomFieldProviderSettings rtpSection = (CustomFieldProviderSettings)ourGroup.Sections[SectionName];
            // A missing section reads as null here and is reported as a configuration error.
            if (rtpSection == null)
                throw new ConfigurationErrorsException(
                     "Custom Field Provider configuration section is not set correctly.");

            // Create the collection, contains zero or more providers
            m_Providers = new CustomFieldProviderCollection();

            // Each configured type is created, gets its name and attributes through Initialize,
            // and must derive from CustomFieldProvider.
            ProvidersHelper.InstantiateProviders(rtpSection.Providers, m_Providers, typeof(CustomFieldProvider));
            // Once read-only, the collection rejects additions and removals made through the
            // public Providers property.
            m_Providers.SetReadOnly();

            //Set the default provider
            m_DefaultProvider = m_Providers[rtpSection.Default];

            // The indexer returns null for a name it does not hold, e.g. Default="Standard" with
            // no provider named Standard.
            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + rtpSection.Default);
        }

        #endregion

        #region Public Properties

        public static CustomFieldProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static CustomFieldProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
