// Stand-in for the mobile controls' TextBox: Mono's System.Web.Mobile.dll is empty. It renders a
// text input; built into Stubs.dll, so Mono loads it rather than the empty framework assembly.
namespace System.Web.UI.MobileControls
{
    public class TextBox : System.Web.UI.WebControls.TextBox
    {
    }
}
