/*
 * Configuration section that lists file-system providers and names which one is the default.
 */
namespace Formsy.Config.Providers
{
  using System.Configuration;

  public class FileSystemProviderSettings : ConfigurationSection
  {
    [ConfigurationProperty("providers")]
    public ProviderSettingsCollection Providers
    {
      get { return (ProviderSettingsCollection)base["providers"]; }
    }
    /// <summary>
    /// When the Default attribute is absent, "StandardProvider" is returned.
    /// </summary>
    [ConfigurationProperty("Default", DefaultValue = "StandardProvider")]
    public string Default
    {
      get { return (string)(base["Default"]); }
      set { base["Default"] = value; }
    }
  }

}
