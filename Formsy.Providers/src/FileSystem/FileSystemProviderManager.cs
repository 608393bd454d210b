/*
 * Builds the file system providers listed in the application's Web.config once per application
 * domain and keeps them in static fields. The static constructor sets the section names, then
 * Initialize reads the section, creates the providers, locks the collection and picks the default
 * provider by name. The two properties only hand back that cached state.
 */
using System;
using System.Web.Configuration;
using System.Configuration;
using System.Configuration.Provider;
using System.Security;

using Formsy.Data;

namespace Formsy.Providers.FileSystem
{
    public class FileSystemProviderManager
    {
        #region Instance Fields

        private static FileSystemProvider m_DefaultProvider;
        private static FileSystemProviderCollection m_Providers;
        private static string SectionGroupName;
        private static string SectionName;

        #endregion

        #region Constructors

        static FileSystemProviderManager()
        {
            SectionGroupName = Config.Settings.SectionName;
            SectionName = "FileSystemProviderSettings";            
            // Called after both names are set because Initialize reads them. An exception thrown
            // here becomes a TypeInitializationException, and the type stays unusable afterwards.
            Initialize();
        }

        #endregion

        #region Methods

        private static void Initialize()
        {
            System.Configuration.Configuration oConfiguration = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            ConfigurationSectionGroup oSectionGroup = oConfiguration.GetSectionGroup(SectionGroupName);
            Config.Providers.FileSystemProviderSettings oSection = (Config.Providers.FileSystemProviderSettings)oSectionGroup.Sections[SectionName];
            if (oSection == null)
                throw new ConfigurationErrorsException("FileSystem Provider configuration section is not set correctly.");

            m_Providers = new FileSystemProviderCollection();
            ProvidersHelper.InstantiateProviders(oSection.Providers, m_Providers, typeof(FileSystemProvider));
            m_Providers.SetReadOnly();
            // A default name that matches no provider gives null, which the check below turns into
            // an exception.
            m_DefaultProvider = m_Providers[oSection.Default];

            if (m_DefaultProvider == null)
                throw new Exception("Failed to load provider: " + oSection.Default);            
        }

        #endregion

        #region Properties

        public static FileSystemProvider Provider
        {
            get { return m_DefaultProvider; }
        }

        public static FileSystemProviderCollection Providers
        {
            get { return m_Providers; }
        }

        #endregion
    }
}
