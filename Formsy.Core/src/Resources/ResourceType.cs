/*
 * Kinds of embedded resource to register: script or stylesheet.
 */
namespace Formsy.Core.Resources
{
    public enum ResourceType
    {
        Script,
        Style
    }
}
