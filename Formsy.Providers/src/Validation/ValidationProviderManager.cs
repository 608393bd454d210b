/*
 * Loads the validation providers declared in the application's Web.config once, on first use of
 * the class, and exposes the default provider and the full collection. The static constructor sets
 * the section names and then calls Initialize, which reads the section, creates each listed
 * provider and resolves the default by name. An error in any step escapes the type initializer as
 * a TypeInitializationException, and the class then throws on every use for the rest of the
 * AppDomain.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Formsy.Config;
using Formsy.Config.Providers;
using Formsy.Providers.Validation;

namespace Formsy.Providers.Validation
{
    public class ValidationProviderManager
    {
        #region Constructors

        /// <summary>
        /// The names must be set before Initialize, which reads them to find the section.
        /// </summary>
        static ValidationProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "ValidationProviderSettings";
            Initialize();
        }        

        #endregion

        #region Private Members

        private static ValidationProvider m_DefaultProvider = null;
        private static ValidationProviderCollection m_Providers = null;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Private Methods

        private static void Initialize()
        {
            //Open the configuration file, get the section where the providers are declared in
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup ourGroup = config.GetSectionGroup(SectionGroupName);
            ValidationProviderSettings rtpSection = (ValidationProviderSettings)ourGroup.Sections[SectionName];
            // A missing section reads as null and is reported as a configuration error.
            if (rtpSection == null)
                throw new ConfigurationErrorsException(
                     "Validation Provider configuration section is not set correctly.");

            // Create the collection, contains zero or more providers
            m_Providers = new ValidationProviderCollection();

            // Each configured type is created, given its name and attributes through Initialize,
            // and must derive from ValidationProvider.
            ProvidersHelper.InstantiateProviders(rtpSection.Providers, m_Providers, typeof(ValidationProvider));
            // Once read-only, the collection rejects additions and removals made through
            // Providers.
            m_Providers.SetReadOnly();

            //Set the default provider
            m_DefaultProvider = m_Providers[rtpSection.Default];

            // The indexer gives null for a name it does not hold, e.g. Default="Strict" with only
            // "Standard" listed.
            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + rtpSection.Default);
        }

        #endregion

        #region Public Properties

        public static ValidationProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static ValidationProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
