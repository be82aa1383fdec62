/*
 * Detail window for one job run. The caller sets Record to a JobStatus before showing the form. On
 * Load the form fills four labels from that record and binds the grid to the process details
 * fetched by its JobStatusID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.UI.Util;

namespace BrireTor.CodeSchedule.UI
{
    /// <summary>
    /// One run of a job: its name, status, start and end, and the details of its processes.
    /// </summary>
    public class frmStatusDetail : Form
    {
        private Label lblJob;
        private Label lblStatus;
        private Label lblStart;
        private Label lblEnd;
        private DataGridView dgvDetail;

        public frmStatusDetail()
        {
            // The labels stack 20 pixels apart from the top, each 18 high, so the last one ends
            // above the grid at 92.
            lblJob = NewLabel(8);
            lblStatus = NewLabel(28);
            lblStart = NewLabel(48);
            lblEnd = NewLabel(68);

            dgvDetail = new DataGridView();
            dgvDetail.Name = "dgvDetail";
            dgvDetail.Location = new Point(8, 92);
            dgvDetail.Size = new Size(584, 300);
            dgvDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Columns are added by hand in Load, so automatic columns are turned off to keep each
            // field from showing twice.
            dgvDetail.AutoGenerateColumns = false;
            dgvDetail.ReadOnly = true;
            dgvDetail.AllowUserToAddRows = false;
            this.Controls.Add(dgvDetail);

            this.ClientSize = new Size(600, 400);
            this.Text = "Status Detail";
            this.Load += new EventHandler(frmStatusDetail_Load);
        }

        /// <summary>
        /// The JobStatus row to show.
        /// </summary>
        public object Record { get; set; }

        private Label NewLabel(int top)
        {
            Label label = new Label();
            label.Location = new Point(8, top);
            label.Size = new Size(584, 18);
            this.Controls.Add(label);
            return label;
        }

        private void frmStatusDetail_Load(object sender, EventArgs e)
        {
            // Record must be a JobStatus: any other type fails this cast, and a null Record fails
            // when its fields are read below.
            JobStatus status = (JobStatus)Record;
            lblJob.Text = "Job: " + status.JobName;
            lblStatus.Text = "Status: " + status.JobStatusDisplay;
            lblStart.Text = "Start: " + status.StartDateTime.ToString();
            // An end of DateTime.MinValue means no end has been recorded yet, and it is shown as
            // blank.
            lblEnd.Text = "End: " + (status.EndDateTime > DateTime.MinValue ? status.EndDateTime.ToString() : string.Empty);

            UIUtil.AddGridViewTextColumn(dgvDetail, "ProcessName", "Process");
            UIUtil.AddGridViewTextColumn(dgvDetail, "ProcessStatusDisplay", "Status");
            UIUtil.AddGridViewTextColumn(dgvDetail, "StartDateTime", "Start");
            UIUtil.AddGridViewTextColumn(dgvDetail, "EndDateTime", "End");
            UIUtil.AddGridViewTextColumn(dgvDetail, "Message", "Message");
            dgvDetail.DataSource = JobStatusDetailList.GetJobStatusDetailList(status.JobStatusID);
        }
    }
}
