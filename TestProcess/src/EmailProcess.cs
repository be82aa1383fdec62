/*
 * Sends a notification email built from the process settings: the sender, recipient and SMTP
 * server must all be set, or the run fails with a fixed message. On success, Message holds a local
 * timestamp that is also appended to the HTML body. Any send exception is logged and returns
 * false, with its text in Message.
 */
using System;
using System.Configuration;
using System.Security;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;

namespace TestProcess
{
    [Serializable]
    public class EmailProcess : CodeScheduleProcess
    {
        // dummy email process
        public override bool Execute()
        {   
            string fromEmailAddress = GetSetting("FromEmailAddress");
            string toEmailAddress = GetSetting("ToEmailAddress");
            string smtpServer = GetSetting("SmtpServer");
            string messageBody = GetSetting("Message");

            // The body is not checked, so an empty Message setting still sends a mail that holds
            // only the bracketed timestamp.
            if (string.IsNullOrEmpty(fromEmailAddress) || string.IsNullOrEmpty(toEmailAddress) || string.IsNullOrEmpty(smtpServer))
            {
                Message = "Settings are not configured.";
                return false;
            }
            else
            {
                string processMessage = "processed at " + System.DateTime.Now.ToString();
                Message = processMessage;

                messageBody = messageBody + "<br/><br/>[" + processMessage + "]";

                try
                {
                    // The subject comes from the application configuration file rather than the
                    // process settings, and the indexer yields null when the key is absent.
                    string subject = ConfigurationManager.AppSettings["Subject"];
                    Log.LogDebug("subject = " + subject);
                    EmailUtil email = new EmailUtil(toEmailAddress, fromEmailAddress, subject, messageBody);
                    email.SmtpServer = smtpServer;
                    email.Send();
                }
                catch (Exception e)
                {
                    Log.LogError("Error sending email.", e);
                    // On failure, the exception text replaces the timestamp set earlier.
                    Message = e.Message;
                    return false;
                }

                return true;
            }
        }
    }
}
