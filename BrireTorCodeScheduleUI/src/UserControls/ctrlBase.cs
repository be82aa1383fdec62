using System.Drawing;
using System.Windows.Forms;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.UI.UserControls
{
    /// <summary>
    /// The base of the screens: a title header across the top, and the loading of the screen's data.
    /// </summary>
    public class ctrlBase : UserControl
    {
        private Label lblTitle;

        public ctrlBase()
        {
            lblTitle = new Label();
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 28;
            // 12-point bold in the control's own font family.
            lblTitle.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.BackColor = SystemColors.ControlDark;
            lblTitle.ForeColor = SystemColors.HighlightText;
            this.Controls.Add(lblTitle);
            this.Size = new Size(600, 400);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// Whether the screen's data can be loaded again.
        /// </summary>
        public bool SupportsRefresh { get; set; }

        /// <summary>
        /// Whether the selected database can be reached.
        /// </summary>
        public bool IsConnected
        {
            // Each read builds a new ConnectionManager and runs a query, so every check goes to
            // the database.
            get { return new ConnectionManager().CanConnect(); }
        }

        /// <summary>
        /// Sets the screen up, then loads its data when connected.
        /// </summary>
        protected void BaseLoad()
        {
            // Setup runs even without a connection, so the columns exist before any data. LoadData
            // runs only when a query succeeds.
            Setup();
            if (IsConnected)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Derived screens override this and LoadData. The defaults do nothing.
        /// </summary>
        protected virtual void Setup()
        {
        }

        internal virtual void LoadData()
        {
        }
    }
}
