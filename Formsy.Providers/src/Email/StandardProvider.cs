/*
 * Default email provider; Send hands all arguments unchanged to the base implementation, which
 * mails the submission to each listed recipient through the SMTP settings in Web.config.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Formsy.Providers.Email
{
    public class StandardProvider : EmailProvider
    {
        #region ProviderBase Overrides

        /// <summary>
        /// ProviderBase.Initialize records the name and rejects a second call.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region Email Provider Overrides

        public override void Send(
            string formName, 
            string senderAddress, 
            string recipientAddresses, 
            Dictionary<string, string> dictionary)
        {
            base.Send(formName, senderAddress, recipientAddresses, dictionary);
        }

        #endregion
    }

}
