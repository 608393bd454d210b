/*
 * Configuration section with one required FormsyFilePath attribute, read as a string.
 */
namespace Formsy.Config
{
  using System.Configuration;

  public class FormsyAppSettings : ConfigurationSection
  {
        [ConfigurationProperty("FormsyFilePath", IsRequired = true)]
        public string FormsyFilePath
        {
        get { return (string)base["FormsyFilePath"]; }
        }
    }
}
