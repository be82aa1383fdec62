/*
 * Drives the admin program's forms and UI helpers against the test database. Each test seeds rows
 * through the library's job and status helpers, opens a form, and pumps the message queue with
 * Application.DoEvents so load handlers run. It then reads the bound grid or labels. The activity
 * test first clears leftover running rows with JobStatusUtil.CleanUp, because the tests share one
 * database. The registration test also needs a local Python stub server, which it starts and kills
 * itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;
using BrireTor.CodeSchedule.UI;
using BrireTor.CodeSchedule.UI.UserControls;
using BrireTor.CodeSchedule.UI.Util;
using BrireTor.Common.Win;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// The admin program's screens, run under Xvfb.
    /// </summary>
    public class AdminProgramTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this connection step runs
        /// before every test.
        /// </summary>
        public AdminProgramTests()
        {
            TestDatabase.Connect();
        }

        /// <summary>
        /// Creates a fresh job and starts a run for it. For any status other than Running, the run
        /// is ended with that status at once. The row is read again at the end, so the returned
        /// object carries the stored end state rather than the one BeginJobStatus returned.
        /// </summary>
        private static JobStatus BeginRun(string jobName, EnumJobStatus status)
        {
            JobStatus run = JobStatusUtil.BeginJobStatus(DatabaseTests.NewJob(jobName).JobID);
            if (status != EnumJobStatus.Running)
            {
                JobStatusUtil.EndJobStatus(run.JobStatusID, status);
            }
            return JobStatus.GetJobStatus(run.JobStatusID);
        }

        /// <summary>
        /// Samples the pixel at (8, 8) of the status image in the grid's first column. The tests
        /// compare its ARGB value to tell the green and yellow status icons apart.
        /// </summary>
        private static Color ImageColor(DataGridViewRow row)
        {
            return ((Bitmap)row.Cells[0].FormattedValue).GetPixel(8, 8);
        }

        [Fact]
        public void CurrentActivityShowsTheRunningJobs()
        {
            // CleanUp marks runs that earlier tests left running as Unknown, as
            // JobStatusRunAndCleanUp checks. That way only the two runs begun below count as
            // current activity.
            JobStatusUtil.CleanUp();
            JobStatus running = BeginRun("Green job", EnumJobStatus.Running);
            JobStatus withErrors = BeginRun("Yellow job", EnumJobStatus.Running);
            // The status code is written straight to the saved row instead of going through
            // EndJobStatus, and the grid below still lists the run as current activity.
            withErrors.JobStatusCode = (int)EnumJobStatus.StartedWithErrors;
            withErrors.Save();
            // This run ends as Successful, so the grid count of 2 checks that finished runs are
            // left out.
            BeginRun("Finished job", EnumJobStatus.Successful);

            using (frmMain main = new frmMain())
            {
                main.Show();
                // DoEvents lets the shown form handle its pending load and paint messages, so the
                // grid is filled before it is read.
                Application.DoEvents();
                ctrlStatus status = main.Controls.OfType<ctrlStatus>().Single();
                DataGridView grid = (DataGridView)status.Controls["dgvMain"];
                Assert.Equal("Current Activity", status.Title);
                Assert.Equal(2, grid.Rows.Count);

                DataGridViewRow first = grid.Rows[0];
                Assert.Equal("Green job", first.Cells["JobName"].Value);
                Assert.Equal("Running", first.Cells["jobstatusdisplay"].Value);
                // The start time is expected as a two-digit month, day and four-digit year,
                // followed by a 12-hour clock time with seconds and an AM/PM marker.
                Assert.Equal(string.Format("{0:MM/dd/yyyy h:mm:ss tt}", running.StartDateTime), first.Cells["startdatetime"].FormattedValue);
                Assert.Equal(Color.FromArgb(0, 160, 0).ToArgb(), ImageColor(first).ToArgb());
                DataGridViewRow second = grid.Rows[1];
                Assert.Equal("Yellow job", second.Cells["JobName"].Value);
                Assert.Equal("Started With Errors", second.Cells["jobstatusdisplay"].Value);
                Assert.Equal(Color.FromArgb(240, 200, 0).ToArgb(), ImageColor(second).ToArgb());

                // a refresh keeps the selected row
                second.Selected = true;
                // The first tool strip item is clicked as the refresh command. The row count and
                // the selection on row 1 are then checked again after the reload.
                main.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
                Application.DoEvents();
                Assert.Equal(2, grid.Rows.Count);
                Assert.True(grid.Rows[1].Selected);
            }
        }

        [Fact]
        public void StatusDetailListsTheRunsProcesses()
        {
            JobStatus run = BeginRun("Detailed job", EnumJobStatus.Running);
            Process process = DatabaseTests.NewProcess("LoggingProcess", "Message");
            JobStatusDetail detail = JobStatusUtil.BeginJobStatusDetail(run.JobStatusID, process.ProcessID);
            JobStatusUtil.EndJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Failed, "Settings are not configured.");

            using (frmStatusDetail form = new frmStatusDetail())
            {
                // Record is set before Show, so the form already has the run when it loads.
                form.Record = run;
                form.Show();
                Application.DoEvents();
                // The job label is matched by its full text among the form's direct child labels.
                Assert.Contains(form.Controls.OfType<Label>(), l => l.Text == "Job: Detailed job");
                DataGridViewRow row = ((DataGridView)form.Controls["dgvDetail"]).Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal("LoggingProcess", row.Cells["ProcessName"].Value);
                Assert.Equal("Failed", row.Cells["ProcessStatusDisplay"].Value);
                Assert.Equal("Settings are not configured.", row.Cells["Message"].Value);
            }
        }

        [Fact]
        public void TrialCountsDownAndNoKeyRegisters()
        {
            // The stub script is found by going four folders up from the test output directory
            // into a stubs folder. It is started on port 8766, which Register is pointed at next.
            string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "registration-server.py");
            using (System.Diagnostics.Process server = System.Diagnostics.Process.Start("python3", "\"" + stub + "\" 8766"))
            {
                try
                {
                    Register.RegistrationServer = "http://localhost:8766/";
                    // A trial started now with no key is expected to have all 30 days left.
                    TestDatabase.Execute("update registration set trialstartdate = now(), registrationkey = null");
                    RegistrationInfo info = Register.ReadRegistrationFromDB();
                    Assert.True(info.IsTrial);
                    Assert.Equal(30, info.TrialDaysLeft);

                    // Moving the start 31 days back goes past the 30-day trial, so the trial
                    // counts as expired and the copy as not registered.
                    TestDatabase.Execute("update registration set trialstartdate = now() - interval 31 day");
                    info = Register.ReadRegistrationFromDB();
                    Assert.False(info.IsTrial);
                    Assert.True(info.IsTrialExpired);
                    Assert.False(info.IsRegistered);

                    // The key "ABCD-1234" is expected not to register, so the copy stays
                    // unregistered and expired.
                    TestDatabase.Execute("update registration set registrationkey = 'ABCD-1234'");
                    info = Register.ReadRegistrationFromDB();
                    Assert.False(info.IsRegistered);
                    Assert.True(info.IsTrialExpired);
                }
                finally
                {
                    // Killing the server ends the stub process. Resetting the row puts
                    // registration back to a fresh trial, so later tests do not see an expired
                    // copy.
                    server.Kill();
                    TestDatabase.Execute("update registration set trialstartdate = now(), registrationkey = null");
                }
            }
        }

        [Fact]
        public void ComboBoxesFilledFromEnumAndNumbers()
        {
            ComboBox combo = new ComboBox();
            // A combo that sits on no form has no parent to take a BindingContext from. One is
            // given so the items the helpers supply show up in Items.
            combo.BindingContext = new BindingContext();
            // With the flag false no blank entry is added: the enum gives 4 items, index 2 is
            // Weekly with value 3, and nothing is selected.
            UIUtil.LoadComboFromEnum(combo, typeof(EnumFrequencyType), false);
            Assert.Equal(4, combo.Items.Count);
            Assert.Equal("Weekly", ((ListItem)combo.Items[2]).Display);
            Assert.Equal(3, ((ListItem)combo.Items[2]).Value);
            Assert.Equal(-1, combo.SelectedIndex);

            // With the flag true a blank entry of value -1 comes first, so the range 1 to 31 gives
            // 32 items and the display "31" sits at index 31.
            UIUtil.LoadComboNumeric(combo, 1, 31, true);
            Assert.Equal(32, combo.Items.Count);
            Assert.Equal(-1, ((ListItem)combo.Items[0]).Value);
            Assert.Equal("31", ((ListItem)combo.Items[31]).Display);
        }
    }
}
