/*
 * Email provider that passes every argument unchanged to the base EmailProvider.Send, so sending
 * behaves as the default.
 */
namespace FormsyExample.Web.Providers
{
    public class MyEmail : Formsy.Providers.Email.EmailProvider
    {
        public override void Send(string formName, string senderAddress, string recipientAddresses, System.Collections.Generic.Dictionary<string, string> dictionary)
        {
            base.Send(formName, senderAddress, recipientAddresses, dictionary);
        }
    }
}
