/*
 * Main window that hosts a ctrlStatus screen under a toolbar. The Refresh button and the F5 key
 * both go through RefreshScreen, which reloads the screen's data only when the screen allows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireTor.CodeSchedule.UI.UserControls;

namespace BrireTor.CodeSchedule.UI
{
    /// <summary>
    /// The main window: the Current Activity screen, and a Refresh command (toolbar and F5).
    /// </summary>
    public class frmMain : Form
    {
        private ToolStrip tsMain;
        private ToolStripButton tsbRefresh;
        private ctrlStatus ctrlMain;

        public frmMain()
        {
            tsbRefresh = new ToolStripButton("Refresh (F5)");
            tsbRefresh.Click += new EventHandler(tsbRefresh_Click);
            tsMain = new ToolStrip();
            tsMain.Items.Add(tsbRefresh);

            ctrlMain = new ctrlStatus();
            ctrlMain.Dock = DockStyle.Fill;

            // WinForms docks controls from the last added to the first, so the toolbar (added
            // after) takes the top and the status screen fills what is left.
            this.Controls.Add(ctrlMain);
            this.Controls.Add(tsMain);
            this.ClientSize = new Size(600, 425);
            // KeyPreview lets the form see F5 even when a child control has the focus.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(frmMain_KeyDown);
            this.Text = "CodeSchedule";
        }

        private void RefreshScreen()
        {
            // When SupportsRefresh is false, both F5 and the button do nothing.
            if (ctrlMain.SupportsRefresh)
            {
                ctrlMain.LoadData();
            }
        }

        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            RefreshScreen();
        }

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                RefreshScreen();
            }
        }
    }
}
