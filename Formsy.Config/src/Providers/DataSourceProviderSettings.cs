/*
 * Configuration section that lists data-source providers and names which one is the default.
 */
namespace Formsy.Config.Providers
{
  using System.Configuration;

  public class DataSourceProviderSettings : ConfigurationSection
  {
    [ConfigurationProperty("providers")]
    public ProviderSettingsCollection Providers
    {
      get { return (ProviderSettingsCollection)base["providers"]; }
    }
    /// <summary>
    /// When the Default attribute is absent, "SqlProvider" is returned.
    /// </summary>
    [ConfigurationProperty("Default", DefaultValue = "SqlProvider")]
    public string Default
    {
      get { return (string)(base["Default"]); }
      set { base["Default"] = value; }
    }
  }

}
