/*
 * Loads the FormsySettings section group from the application's root Web.config once, in the
 * static constructor, and hands it out through Instance. Each property casts the matching entry of
 * Sections to its own section type. Callers reach a provider list and its default name through
 * Settings.Instance, for example Settings.Instance.EmailProviderSettings.Default.
 */
namespace Formsy.Config
{
  using System.Configuration;
  using System.Web.Configuration;

  public sealed class Settings : ConfigurationSectionGroup
  {
    public static string SectionName = "FormsySettings";
    /// <summary>
    /// Set once, on first use of the type. It is null if the group is missing or has another type,
    /// because the as cast yields null instead of throwing.
    /// </summary>
    private static readonly Settings m_settings;

    private Settings() { }

    static Settings()
    {
      // The "~" path is resolved against the web application's root, so this call needs a hosting
      // context. If anything here throws, every later use of Settings raises a
      // TypeInitializationException.
      var config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
      m_settings = config.GetSectionGroup(SectionName) as Settings;
    }

    public static Settings Instance
    {
      get { return m_settings; }
    }

    [ConfigurationProperty("FormsyAppSettings")]
    public FormsyAppSettings FormsyAppSettings
    {
      // Sections looks the section up by name within this group. The direct cast throws
      // InvalidCastException if that section is declared with a different type.
      get { return (FormsyAppSettings)Sections["FormsyAppSettings"]; }
    }

    [ConfigurationProperty("CustomFieldProviderSettings")]
    public Providers.CustomFieldProviderSettings CustomFieldProviderSettings
    {
      get { return (Formsy.Config.Providers.CustomFieldProviderSettings)Sections["CustomFieldProviderSettings"]; }
    }

    [ConfigurationProperty("DataSourceProviderSettings")]
    public Providers.DataSourceProviderSettings DataSourceProviderSettings
    {
      get { return (Formsy.Config.Providers.DataSourceProviderSettings)Sections["DataSourceProviderSettings"]; }
    }

    [ConfigurationProperty("DataStoreProviderSettings")]
    public Providers.DataStoreProviderSettings DataStoreProviderSettings
    {
      get { return (Formsy.Config.Providers.DataStoreProviderSettings)Sections["DataStoreProviderSettings"]; }
    }

    [ConfigurationProperty("EmailProviderSettings")]
    public Providers.EmailProviderSettings EmailProviderSettings
    {
      get { return (Formsy.Config.Providers.EmailProviderSettings)Sections["EmailProviderSettings"]; }
    }

    [ConfigurationProperty("FileSystemProviderSettings")]
    public Providers.FileSystemProviderSettings FileSystemProviderSettings
    {
      get { return (Formsy.Config.Providers.FileSystemProviderSettings)Sections["FileSystemProviderSettings"]; }
    }

    [ConfigurationProperty("PrePopulateProviderSettings")]
    public Providers.PrePopulateProviderSettings PrePopulateProviderSettings
    {
      get { return (Formsy.Config.Providers.PrePopulateProviderSettings)Sections["PrePopulateProviderSettings"]; }
    }

    [ConfigurationProperty("RegionalizationProviderSettings")]
    public Providers.RegionalizationProviderSettings RegionalizationProviderSettings
    {
      get { return (Formsy.Config.Providers.RegionalizationProviderSettings)Sections["RegionalizationProviderSettings"]; }
    }
    [ConfigurationProperty("ValidationProviderSettings")]
    public Providers.ValidationProviderSettings ValidationProviderSettings
    {
      get { return (Formsy.Config.Providers.ValidationProviderSettings)Sections["ValidationProviderSettings"]; }
    }
    }
}
