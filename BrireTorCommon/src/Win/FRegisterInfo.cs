/*
 * Fixed dialog shown when the trial has run out. The caller sets RegistrationURL, which becomes
 * the link's text, and clicking the link opens that same text with Process.Start.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTor.Common.Win
{
    /// <summary>
    /// Shown when the trial has expired: tells so, and links to where the product is registered.
    /// </summary>
    public class FRegisterInfo : Form
    {
        private Label lblMessage;
        private LinkLabel lnkRegistration;

        public FRegisterInfo()
        {
            lblMessage = new Label();
            lblMessage.Location = new Point(12, 12);
            lblMessage.Size = new Size(360, 40);
            lblMessage.Text = "Your trial period has expired. Please register to continue using this product.";

            lnkRegistration = new LinkLabel();
            lnkRegistration.Location = new Point(12, 60);
            lnkRegistration.Size = new Size(360, 40);
            lnkRegistration.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkRegistration_LinkClicked);

            this.ClientSize = new Size(384, 110);
            this.Controls.Add(lblMessage);
            this.Controls.Add(lnkRegistration);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Registration";
        }

        /// <summary>
        /// The link's text is also its target, so it has to be a full address that Process.Start
        /// can open.
        /// </summary>
        public string RegistrationURL
        {
            get { return lnkRegistration.Text; }
            set { lnkRegistration.Text = value; }
        }

        private void lnkRegistration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(RegistrationURL);
        }
    }
}
