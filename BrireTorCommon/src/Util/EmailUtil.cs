/*
 * Builds and sends one email through System.Net.Mail from settable address, subject and body
 * values. Send assembles a MailMessage from the properties and hands it to the SmtpClient exposed
 * by MailClient. That client is created on first use from SmtpServer, SmtpServerUser,
 * SmtpServerPassword and SmtpServerSSL, and then cached. Those four settings therefore have to be
 * set before the first Send, and later changes do not reach the cached client. The footer comes
 * from the EmailFooter app setting when the object is created and can be overridden afterwards.
 */
using System;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BrireTor.Common.Util
{
    public class EmailUtil
    {
        private System.Net.Mail.SmtpClient _mailClient;
        private string _from = "";
        private string _to = "";
        private string _cc = "";
        private string _subject = "";
        private string _body = "";
        /// <summary>
        /// Read once per instance, when the field is initialised.
        /// </summary>
        private string _emailFooter = ConfigurationManager.AppSettings["EmailFooter"];
        private string _smtpServer = string.Empty;
        /// <summary>
        /// Defaults to HTML, which also decides whether the footer is appended.
        /// </summary>
        private bool _isHtml = true;

        public EmailUtil() { }

        /// <summary>
        /// 简单的Email
        /// </summary>
        /// <param name="to">to</param>
        /// <param name="from">from</param>
        /// <param name="subject">subject</param>
        /// <param name="body">body</param>
        public EmailUtil(string to, string from, string subject, string body)
        {
            _to = to;
            _from = from;
            _subject = subject;
            _body = body;
        }

        /// <summary>
        /// Leaves the body empty; set Body before calling Send.
        /// </summary>
        public EmailUtil(string to, string from, string subject)
        {
            _to = to;
            _from = from;
            _subject = subject;
        }

        public void Send()
        {
            try
            {
                System.Net.Mail.MailMessage mailMsg = new
                System.Net.Mail.MailMessage();

                if (!string.IsNullOrEmpty(FromDisplay))
                {
                    // A display name is attached only when FromDisplay is non-empty.
                    mailMsg.From = new MailAddress(From, FromDisplay);
                }
                else
                {
                    mailMsg.From = new MailAddress(From);
                }

                // MailAddressCollection.Add accepts a comma-separated list, so To and CC may each
                // name several recipients.
                mailMsg.To.Add(To);
                if (!string.IsNullOrEmpty(CC))
                {
                    mailMsg.CC.Add(CC);
                }

                mailMsg.Subject = Subject;

                string _mailBody = Body;
                // Plain-text mail gets no footer. HTML mail gets two line breaks and then the
                // footer.
                if (IsHtml)
                {
                    _mailBody += "<br/><br/>" + _emailFooter;
                }

                mailMsg.Body = _mailBody;
                mailMsg.IsBodyHtml = IsHtml;

                try
                {
                    MailClient.Send(mailMsg);
                }
                finally
                {
                    // Disposes the message whether or not sending succeeded.
                    mailMsg.Dispose();
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public SmtpClient MailClient
        {
            get
            {
                // Created once and reused, so credential and SSL settings are captured on the
                // first access.
                if (_mailClient == null)
                {
                    _mailClient = new System.Net.Mail.SmtpClient(_smtpServer);

                    // With no user name, the process's default network credentials are used
                    // instead of a user and password pair.
                    if (string.IsNullOrEmpty(SmtpServerUser))
                    {
                        _mailClient.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                    }
                    else
                    {
                        _mailClient.Credentials = new System.Net.NetworkCredential(SmtpServerUser, SmtpServerPassword);
                    }

                    _mailClient.EnableSsl = SmtpServerSSL;
                }

                return _mailClient;
            }
        }

        private string GetUrlContentBase()
        {
            string _currentUrl = HttpContext.Current.Request.Url.AbsoluteUri;
            int _lastSlash = _currentUrl.LastIndexOf("/");
            string _urlBaseContent = _currentUrl.Substring(0, _lastSlash + 1);

            return _urlBaseContent;
        }

        /// <summary>
        /// get Html from an aspx page
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        private string GetHtml(string virtualPath)
        {
            StringWriter sw = new StringWriter();
            // Runs the page at virtualPath inside the current request and captures its rendered
            // output as text.
            HttpContext.Current.Server.Execute(virtualPath, sw);

            return sw.ToString();
        }

        #region  Parameters

        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        public string FromDisplay
        {
            get;
            set;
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

        public bool IsHtml
        {
            get { return _isHtml; }
            set { _isHtml = value; }
        }

        public string SmtpServer
        {
            get { return _smtpServer; }
            set { _smtpServer = value; }
        }

        public string EmailFooter
        {
            get { return _emailFooter; }
            set { _emailFooter = value; }
        }

        public string SmtpServerUser
        {
            get;
            set;
        }

        public string SmtpServerPassword
        {
            get;
            set;
        }

        public bool SmtpServerSSL
        {
            get;
            set;
        }

        #endregion


    }
}
