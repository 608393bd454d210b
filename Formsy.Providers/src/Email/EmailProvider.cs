/*
 * Sends a form submission as a plain-text email through the SMTP host and port configured under
 * system.net/mailSettings in Web.config. Send builds the body once with GetValuesForEmail, then
 * uses a single SmtpClient to send a separate message to each comma-separated recipient, with the
 * form name as the subject.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Web.Configuration;

namespace Formsy.Providers.Email
{
    public abstract class EmailProvider : ProviderBase
    {
        #region Public Methods

        public virtual void Send(string formName, string senderAddress, string recipientAddresses, Dictionary<string, string> dictionary)
        {
            //this method could go back to being abstract if there is a desire for the recipient method to not read from web.config
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~/Web.config");
            // The as-cast leaves null when the group is missing or of another type, which the next
            // line reports.
            MailSettingsSectionGroup mailSettings = config.GetSectionGroup("system.net/mailSettings") as MailSettingsSectionGroup;

            if (mailSettings == null) throw new Exception("Could not get mail settings from web.config");

            string fullMessage = GetValuesForEmail(dictionary);

            // One client serves all recipients and is disposed after the loop.
            using (SmtpClient client = new SmtpClient(mailSettings.Smtp.Network.Host, mailSettings.Smtp.Network.Port))
            {
                foreach(string recipientAddress in recipientAddresses.Split(",".ToCharArray()))
                {
                    using (MailMessage message = new MailMessage(new MailAddress(senderAddress), new MailAddress(recipientAddress)))
                    {
                        message.Subject = formName;
                        message.Body = fullMessage;
                        client.Send(message);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one "key: value" line per entry, each ending in \n, in the dictionary's
        /// enumeration order; e.g. {Colour: red, Size: 9} gives "Colour: red\nSize: 9\n", and an
        /// empty dictionary gives an empty string.
        /// </summary>
        public string GetValuesForEmail(Dictionary<string,string> dictionary)
        {
            var values = new StringBuilder();
            
            foreach (string key in dictionary.Keys)
            {
                values.Append(key);
                values.Append(": ");
                values.Append(dictionary[key]); 
                values.Append("\n");
            }

            return values.ToString();
        }

        #endregion
    }

}
