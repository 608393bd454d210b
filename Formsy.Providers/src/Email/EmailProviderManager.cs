/*
 * Loads the email providers declared in the application's Web.config once, when the class is first
 * used, and exposes the default provider plus the read-only collection. The static constructor
 * sets the section names, then Initialize reads the section, instantiates every listed provider
 * and picks the default by name. Any error is thrown from the type initializer as a
 * TypeInitializationException and recurs on every later use of the class within the AppDomain.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Formsy.Config;
using Formsy.Config.Providers;
using Formsy.Providers.Email;

namespace Formsy.Providers.Email
{
    public class EmailProviderManager
    {
        #region Constructors

        /// <summary>
        /// Initialize depends on these names, so they are set before it runs.
        /// </summary>
        static EmailProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "EmailProviderSettings";
            Initialize();
        }        

        #endregion

        #region Private Members

        private static EmailProvider m_DefaultProvider = null;
        private static EmailProviderCollection m_Providers = null;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Private Methods

        private static void Initialize()
        {
            //Open the configuration file, get the section where the providers are declared in
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup ourGroup = config.GetSectionGroup(SectionGroupName);
            EmailProviderSettings rtpSection = (EmailProviderSettings)ourGroup.Sections[SectionName];
            // An absent section gives null and is reported as a configuration error.
            if (rtpSection == null)
                throw new ConfigurationErrorsException(
                     "Email Provider configuration section is not set correctly.");

            // Create the collection, contains zero or more providers
            m_Providers = new EmailProviderCollection();

            // Every configured type is created, initialized with its name and attributes, and must
            // derive from EmailProvider.
            ProvidersHelper.InstantiateProviders(rtpSection.Providers, m_Providers, typeof(EmailProvider));
            // The frozen collection rejects later additions and removals through Providers.
            m_Providers.SetReadOnly();

            //Set the default provider
            m_DefaultProvider = m_Providers[rtpSection.Default];

            // A Default attribute naming no configured provider, e.g. "Smtp" with only "Standard"
            // listed, leaves null here.
            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + rtpSection.Default);
        }

        #endregion

        #region Public Properties

        public static EmailProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static EmailProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
