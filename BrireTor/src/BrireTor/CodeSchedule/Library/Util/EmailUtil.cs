/*
 * Holds the parts of one email in settable fields and sends them over SMTP. Send copies From, To,
 * CC, Subject and Body into a System.Net.Mail message, appends a footer from application settings,
 * and sets HTML mode from MailFormat. It signs in with the process's default network credentials
 * and disposes of both the message and the client after the attempt. Two private helpers use the
 * current web request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Mail;
using System.Configuration;
using System.Net.Mail;

namespace BrireTor.CodeSchedule.Library.Util
{
    public class EmailUtil
    {
        /// <summary>
        /// Read once when the type is first used; if the key is missing it stays null, and string
        /// concatenation in Send treats that as empty.
        /// </summary>
        private static readonly string _emailFooter = System.Configuration.ConfigurationManager.AppSettings["EmailFooter"];

        #region Fields

        private string _from="";
        private string _to="";
        private string _cc="";
        private string _subject="";
        private string _body="";
        private string _smtpServer = String.Empty;
        /// <summary>
        /// Enum from System.Web.Mail, used in Send only to decide IsBodyHtml.
        /// </summary>
        private MailFormat _mailFormat =  MailFormat.Html;

        #endregion

        #region Constructors
        public EmailUtil()
        {

        }
        public EmailUtil(string to,string from,string subject,string body)
        {
            _to = to;
            _from = from;
            _subject = subject;
            _body = body;
        }
        /// <summary>
        /// Leaves the body empty so it can be set through Body before Send.
        /// </summary>
        public EmailUtil(string to, string from, string subject)
        {
            _to = to;
            _from = from;
            _subject = subject;
        }
        #endregion

        #region Methods
        public void Send() 
        {
            try
            {
                System.Net.Mail.MailMessage newMessage = new System.Net.Mail.MailMessage();
                newMessage.From = new MailAddress(this.From);
                // The To string may hold several comma-separated addresses.
                newMessage.To.Add(this.To);
                if (!string.IsNullOrEmpty(this.CC))
                    newMessage.CC.Add(this.CC);
                newMessage.Subject = this.Subject;

                // The footer always follows two HTML line breaks, even for a plain-text body.
                newMessage.Body = Body + "<br/><br/>" + _emailFooter;
                newMessage.IsBodyHtml = this.MailFormat == MailFormat.Html;

                SmtpClient MyClient
           = new System.Net.Mail.SmtpClient(_smtpServer);
                MyClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                // The inner finally releases the message and the client whether or not sending
                // throws, and the outer catch passes any failure on to the caller.
                try
                {
                    MyClient.Send(newMessage);
                }
                finally
                {
                    newMessage.Dispose();
                    MyClient.Dispose();
                }
            }
            catch(System.Exception exp) 
            {
                throw exp;
            }
        }

        /// <summary>
        /// Get the base directory of the email sender
        /// The email sender doesn't store in web folder, it will fail to 
        /// locate image or subscriber will lose connectivity to the web
        /// application.
        /// </summary>
        /// <returns></returns>
        private string GetUrlContentBase()
        {
            string AbsoluteUri = HttpContext.Current.Request.Url.AbsoluteUri;

            // Keeps everything up to and including the last slash, so a page URL gives the URL of
            // its folder.
            int Position = AbsoluteUri.LastIndexOf("/");

            string result = AbsoluteUri.Substring(0,Position + 1);
            return result;
        }

        /// <summary>
        /// Retrieve HTML by executing an URL.
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        private string GetHtml(string virtualPath)
        {
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            // Runs the page at virtualPath within the current request and writes its rendered
            // output into the writer rather than the response.
            HttpContext.Current.Server.Execute(virtualPath, stringWriter);
            return stringWriter.ToString();
        }
        #endregion

        #region Properties
        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        public string To
        {
            get { return _to; }
            set { _to = value; }
        }

        public string CC
        {
            get { return _cc; }
            set { _cc = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }
        public MailFormat MailFormat
        {
            get { return _mailFormat; }
            set { _mailFormat = value; }
        }

        /// <summary>
        /// Passed to SmtpClient as the host; it defaults to empty.
        /// </summary>
        public string SmtpServer
        {
            get { return _smtpServer; }
            set { _smtpServer = value; }
        }
        #endregion
    }
}
