/*
 * Shows the jobs that are currently running, in a grid that the base control can refresh. Setup
 * defines four bound columns. LoadData rebinds the grid to a fresh list of running jobs and tries
 * to keep the selected row. Cell formatting turns the status value into a coloured bullet and the
 * start time into text, and double-clicking a row opens a modal detail form for its bound record.
 */
using System;
using System.Windows.Forms;
using BrireTor.CodeSchedule.UI.Util;
using BrireTor.CodeSchedule.Library;
using BrireTor.Common.Data;
using Csla;

namespace BrireTor.CodeSchedule.UI.UserControls
{
    public partial class ctrlStatus : ctrlBase
    {
        /// <summary>
        /// Row position that was selected before the last rebind. The value -1 matches no row, so
        /// nothing is reselected until a row has been selected once.
        /// </summary>
        private int mintSelectedIndex = -1;
        
        #region constructor
        public ctrlStatus()
        {
            InitializeComponent();
        }
        #endregion

        #region event handlers
        private void ctrlStatus_Load(object sender, EventArgs e)
        {
            BaseLoad();
            this.SupportsRefresh = true;

            // Clears any selection after loading so no row appears chosen at start. When
            // disconnected, the grid is emptied instead.
            if (this.IsConnected)
            {
                // deselect all
                foreach (DataGridViewRow dr in dgvMain.Rows)
                {
                    dr.Selected = false;
                }
            }
            else
            {
                dgvMain.Rows.Clear();
            }
        }
        #endregion

        #region overrides
        protected override void Setup()
        {
            this.Title = "Current Activity";

            dgvMain.AutoGenerateColumns = false;

            // Column order matters: the formatting handler finds the status icon at index 0 and
            // the start time at index 3.
            UIUtil.AddGridViewImageColumn(dgvMain, "JobStatusCode", string.Empty, 5, false);
            UIUtil.AddGridViewTextColumn(dgvMain, "JobName", "Job");
            UIUtil.AddGridViewTextColumn(dgvMain, "jobstatusdisplay", "Status");
            UIUtil.AddGridViewTextColumn(dgvMain, "startdatetime", "Start Time");
        }

        internal override void LoadData()
        {
            // get the current selection
            if (dgvMain.SelectedRows.Count > 0)
            {
                mintSelectedIndex = dgvMain.SelectedRows[0].Index;
            }

            JobStatusROList list = JobStatusROList.GetJobStatusROListRunning();
            dgvMain.DataSource = list;

            // maintain selecrion after refresh
            foreach (DataGridViewRow dr in dgvMain.Rows)
            {
                // Selection is restored by position, not by job, so after the list changes the
                // same index may point at a different job.
                if (dr.Index == this.mintSelectedIndex)
                {
                    dr.Selected = true;
                }
            }
        }
        #endregion
     
        private void dgvMain_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A failed cast, such as a start-time value that is not a DateTime, is swallowed and
            // the cell keeps its unformatted value.
            try
            {
                if (e.ColumnIndex == 0)
                {
                    // Statuses other than the two cases below keep their raw value.
                    EnumJobStatus status = (EnumJobStatus)e.Value;

                    switch (status)
                    {
                        case EnumJobStatus.Running:
                            e.Value = ProjectResource.bullet_green;
                            break;
                        case EnumJobStatus.StartedWithErrors:
                            e.Value = ProjectResource.bullet_yellow;
                            break;
                    }
                }
                else if (e.ColumnIndex == 3 && (DateTime)e.Value > DateTime.MinValue)
                {
                    e.Value = string.Format("{0:MM/dd/yyyy h:mm:ss tt}", (DateTime)e.Value);
                }
            }
            catch
            {
                // ok
            }
        }

        private void dgvMain_DoubleClick(object sender, EventArgs e)
        {
            if (dgvMain.SelectedRows.Count == 0)
            {
                return;
            }

            frmStatusDetail frm = new frmStatusDetail();
            frm.Record = dgvMain.SelectedRows[0].DataBoundItem;
            frm.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            frm.Dispose();
        }
    }
}
