/*
 * Checks the business objects against the test database: jobs, processes with their settings, job
 * processes with their per-job setting values, schedules, run status records, stored configuration
 * and connection checks. Three internal helpers create and save a job, a process with named
 * settings, and a job process that maps values onto the process's settings by position.
 * AdminProgramTests also uses the first two helpers. Objects are saved, fetched again through
 * their factory methods and compared, so the checks go through the database. Tests leave most of
 * their rows in place, so most assertions look for their own IDs instead of counting whole tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;
using BrireTor.Common.Data;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    public class DatabaseTests
    {
        public DatabaseTests()
        {
            TestDatabase.Connect();
        }

        /// <summary>
        /// Saves at once, so the returned job has a database ID. The description is built from the
        /// name: "Nightly" gives "Nightly job".
        /// </summary>
        internal static Job NewJob(string name)
        {
            Job job = Job.NewJob();
            job.Name = name;
            job.Description = name + " job";
            job.Save();
            return job;
        }

        /// <summary>
        /// Each setting name becomes a child ProcessSetting, created with 0 and added in the given
        /// order. AddProcess relies on that order when it pairs values with settings.
        /// </summary>
        internal static Process NewProcess(string typeName, params string[] settingNames)
        {
            Process process = Process.NewProcess();
            process.Name = typeName;
            process.Description = typeName + " process";
            process.AssemblyPath = "/opt/processes/TestProcess.dll";
            process.TypeName = "TestProcess." + typeName;
            foreach (string settingName in settingNames)
            {
                ProcessSetting setting = ProcessSetting.NewProcessSettingAsChild(0);
                setting.SettingName = settingName;
                process.ProcessSettings.Add(setting);
            }
            process.Save();
            return process;
        }

        /// <summary>
        /// values[i] goes to the process's i-th setting, so values must follow the order of the
        /// setting names given to NewProcess and may not outnumber them. For example, EmailProcess
        /// with FromEmailAddress and ToEmailAddress takes "from@localhost" and then "to@localhost".
        /// </summary>
        internal static JobProcess AddProcess(Job job, Process process, int sequence, bool continueOnFailure, params string[] values)
        {
            JobProcess jobProcess = JobProcess.NewJobProcess();
            jobProcess.JobID = job.JobID;
            jobProcess.ProcessID = process.ProcessID;
            jobProcess.Sequence = sequence;
            jobProcess.ContinueOnFailure = continueOnFailure;
            for (int i = 0; i < values.Length; i++)
            {
                JobProcessSetting setting = JobProcessSetting.NewJobProcessSettingAsChild();
                setting.ProcessSettingID = process.ProcessSettings[i].ProcessSettingID;
                setting.SettingValue = values[i];
                jobProcess.JobProcessSettings.Add(setting);
            }
            jobProcess.Save();
            return jobProcess;
        }

        [Fact]
        public void JobCreatedFetchedChangedAndDeleted()
        {
            Job job = NewJob("Nightly");
            // A saved new job is expected to have a positive ID and to no longer count as new.
            Assert.True(job.JobID > 0);
            Assert.False(job.IsNew);

            Job fetched = Job.GetJob(job.JobID);
            Assert.Equal("Nightly job", fetched.Description);
            fetched.OnSuccessEmail = "ops@localhost";
            fetched.Save();
            Assert.Equal("ops@localhost", Job.GetJob(job.JobID).OnSuccessEmail);
            // The read-only list is expected to hold the same row with its name.
            Assert.Contains(JobROList.GetList(), j => j.JobID == job.JobID && j.Name == "Nightly");

            Job.DeleteJob(job.JobID);
            // Fetching a deleted job is expected to give null rather than throw.
            Assert.Null(Job.GetJob(job.JobID));
        }

        [Fact]
        public void ProcessSavedWithItsSettings()
        {
            Process process = NewProcess("EmailProcess", "FromEmailAddress", "ToEmailAddress");
            process.Description = "Sends a mail";
            process.Save();

            Process fetched = Process.GetProcess(process.ProcessID);
            Assert.Equal("TestProcess.EmailProcess", fetched.TypeName);
            Assert.Equal("Sends a mail", fetched.Description);
            // Settings are expected to come back in the order they were added.
            Assert.Equal(new[] { "FromEmailAddress", "ToEmailAddress" }, fetched.ProcessSettings.Select(s => s.SettingName).ToArray());
            Assert.Contains(ProcessROList.GetList(), p => p.ProcessID == process.ProcessID);
        }

        [Fact]
        public void JobProcessesWithSettingsInSequence()
        {
            Job job = NewJob("Two steps");
            Process email = NewProcess("EmailProcess", "FromEmailAddress", "ToEmailAddress");
            Process logging = NewProcess("LoggingProcess", "Message");
            // The sequence-2 process is added before the sequence-1 process. So the order checked
            // below must come from Sequence, not from insert order.
            JobProcess second = AddProcess(job, logging, 2, false, "hello");
            JobProcess first = AddProcess(job, email, 1, true, "from@localhost", "to@localhost");
            // AddProcess already saved first, and this second Save with nothing changed is
            // expected to succeed.
            first.Save();

            // GetJobProcessSettings returns a name-to-value collection keyed by the process's
            // setting names, so both email settings are found by name.
            NameValueCollection settings = JobProcess.GetJobProcess(first.JobProcessID).GetJobProcessSettings();
            Assert.Equal(2, settings.Count);
            Assert.Equal("from@localhost", settings["FromEmailAddress"]);
            Assert.Equal("to@localhost", settings["ToEmailAddress"]);

            JobProcess[] processes = Job.GetJob(job.JobID).JobProcesses.ToArray();
            Assert.Equal(new[] { first.JobProcessID, second.JobProcessID }, processes.Select(p => p.JobProcessID).ToArray());
            Assert.Equal("LoggingProcess", processes[1].ProcessName);
            Assert.True(processes[0].ContinueOnFailure);
        }

        [Fact]
        public void JobProcessListSavesEditsAndRemovals()
        {
            Job job = NewJob("Three steps");
            Process logging = NewProcess("LoggingProcess", "Message");
            JobProcess first = AddProcess(job, logging, 1, false, "one");
            JobProcess second = AddProcess(job, logging, 2, false, "two");
            JobProcess third = AddProcess(job, logging, 3, false, "three");
            // The list is fetched through the job, so it holds the three job processes added
            // above.
            JobProcessList list = Job.GetJob(job.JobID).JobProcesses;
            List<ListChangedType> changes = new List<ListChangedType>();
            // Records the kind of every change the list raises, so the last kind can be checked
            // after the sort and after the removals.
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);

            // the list saves an edited child with its settings, and leaves it clean
            JobProcess edited = list.GetItem(second.JobProcessID);
            int settingChanges = 0;
            edited.JobProcessSettings.ListChanged += (sender, e) => settingChanges++;
            // ResetBindings is expected to raise exactly one ListChanged on the settings list.
            edited.JobProcessSettings.ResetBindings();
            Assert.Equal(1, settingChanges);
            edited.ContinueOnFailure = true;
            edited.JobProcessSettings[0].SettingValue = "changed";
            // Saving the list is expected to save the edited child together with its changed
            // setting value, and to leave the child no longer dirty.
            list.Save();
            Assert.False(edited.IsDirty);
            Assert.Equal("changed", JobProcess.GetJobProcess(second.JobProcessID).GetJobProcessSettings()["Message"]);

            // a grid cancelling the edit of an existing row removes nothing; sorting tells bound views
            list.CancelNew(0);
            // The CancelNew above targets index 0, an item that was loaded rather than added, so
            // all three items are expected to stay.
            Assert.Equal(3, list.Count);
            IBindingList bound = list;
            // A sort by Sequence, descending, through IBindingList is expected to raise a Reset.
            // RemoveSort leaves the count unchanged.
            bound.ApplySort(TypeDescriptor.GetProperties(typeof(JobProcess))["Sequence"], ListSortDirection.Descending);
            Assert.Equal(ListChangedType.Reset, changes.Last());
            bound.RemoveSort();
            Assert.Equal(3, list.Count);

            // the last and an inner item removed are deleted, and only they, not an edited neighbour
            edited.Sequence = 4;
            // edited carries an unsaved change while its two neighbours are removed. Save has to
            // delete just the removed items and update edited. The last change raised is
            // ItemDeleted, and only edited's ID remains in the database.
            list.Remove(list.GetItem(first.JobProcessID));
            list.Remove(list.GetItem(third.JobProcessID));
            list.Save();
            Assert.Equal(ListChangedType.ItemDeleted, changes.Last());
            Assert.Equal(new[] { second.JobProcessID }, Job.GetJob(job.JobID).JobProcesses.Select(p => p.JobProcessID).ToArray());
        }

        [Fact]
        public void JobScheduleListSavesEditsAndRemovals()
        {
            // Turns off every schedule that earlier tests left enabled, so the enabled-only list
            // below holds just the two added here.
            TestDatabase.Execute("update jobschedule set isenabled = 0");
            Job job = NewJob("Two schedules");
            foreach (string name in new[] { "Early", "Late" })
            {
                JobSchedule schedule = JobSchedule.NewJobSchedule();
                schedule.JobID = job.JobID;
                schedule.Name = name;
                schedule.FrequencyTypeCode = (int)EnumFrequencyType.Once;
                schedule.StartDate = new DateTime(2030, 1, 1);
                schedule.IsEnabled = true;
                schedule.Save();
            }
            JobScheduleList list = JobScheduleList.GetJobScheduleList(true);
            list.ResetBindings();
            list[0].Description = "edited";
            list.Save();
            Assert.False(list[0].IsDirty);

            // Removing the second schedule and saving deletes it, so only the edited one is left
            // enabled.
            list.Remove(list[1]);
            list.Save();
            Assert.Equal(new[] { "edited" }, JobScheduleList.GetJobScheduleList(true).Select(s => s.Description).ToArray());
        }

        [Fact]
        public void JobScheduleSavedAndListed()
        {
            Job job = NewJob("Scheduled");
            JobSchedule schedule = JobSchedule.NewJobSchedule();
            schedule.JobID = job.JobID;
            schedule.Name = "Weekdays";
            schedule.FrequencyTypeCode = (int)EnumFrequencyType.Weekly;
            schedule.StartDate = new DateTime(2030, 1, 1);
            schedule.StartTime = 930;
            schedule.DayOfWeek = "MTWRF";
            schedule.DayOfMonth = 12;
            schedule.IsEnabled = true;
            schedule.Save();

            JobSchedule fetched = JobSchedule.GetJobSchedule(schedule.JobScheduleID);
            Assert.Equal("MTWRF", fetched.DayOfWeek);
            Assert.Equal(12, fetched.DayOfMonth);
            Assert.Equal(new DateTime(2030, 1, 1), fetched.StartDate);
            // An end date that was never set is expected to come back as DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, fetched.EndDate);
            Assert.Equal("Scheduled", fetched.JobName);

            // The list by job ID holds only this schedule. Both enabled lists contain it while it
            // is enabled.
            Assert.Single(JobScheduleROList.GetJobScheduleROList(job.JobID));
            Assert.Contains(JobScheduleROList.GetJobScheduleROList(true), s => s.JobScheduleID == schedule.JobScheduleID);
            Assert.Contains(JobScheduleList.GetJobScheduleList(true), s => s.JobScheduleID == schedule.JobScheduleID);

            // Once disabled, the schedule drops out of the read-only list for enabled schedules.
            // The editable list fetched with false still holds it.
            fetched.IsEnabled = false;
            fetched.Save();
            Assert.DoesNotContain(JobScheduleROList.GetJobScheduleROList(true), s => s.JobScheduleID == schedule.JobScheduleID);
            Assert.Contains(JobScheduleList.GetJobScheduleList(false), s => s.JobScheduleID == schedule.JobScheduleID);
        }

        [Fact]
        public void JobStatusRunAndCleanUp()
        {
            Job job = NewJob("Tracked");
            Process process = NewProcess("LoggingProcess", "Message");

            // Opens a run and one detail row for the process. The running list is expected to show
            // the run with the job's name and the text "Running".
            JobStatus run = JobStatusUtil.BeginJobStatus(job.JobID);
            JobStatusDetail detail = JobStatusUtil.BeginJobStatusDetail(run.JobStatusID, process.ProcessID);
            JobStatusUtil.UpdateJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Running);
            JobStatus running = JobStatusROList.GetJobStatusROListRunning().Single(s => s.JobStatusID == run.JobStatusID);
            Assert.Equal("Tracked", running.JobName);
            Assert.Equal("Running", running.JobStatusDisplay);

            // The detail is ended before the run. The run then leaves the running list, and the
            // detail keeps its message and an end time no earlier than its start.
            JobStatusUtil.EndJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Successful, "done");
            JobStatusUtil.EndJobStatus(run.JobStatusID, EnumJobStatus.Successful);
            Assert.DoesNotContain(JobStatusROList.GetJobStatusROListRunning(), s => s.JobStatusID == run.JobStatusID);

            JobStatusDetail ended = JobStatusDetailList.GetJobStatusDetailList(run.JobStatusID).Single();
            Assert.Equal("LoggingProcess", ended.ProcessName);
            Assert.Equal("Successful", ended.ProcessStatusDisplay);
            Assert.Equal("done", ended.Message);
            Assert.True(ended.EndDateTime >= ended.StartDateTime);

            // a run that a stopped runner left running becomes Unknown, and the newest run comes first
            JobStatus left = JobStatusUtil.BeginJobStatus(job.JobID);
            JobStatusDetail leftDetail = JobStatusUtil.BeginJobStatusDetail(left.JobStatusID, process.ProcessID);
            // The run and detail opened just above are never ended. CleanUp is expected to set
            // both to Unknown. History is expected to list the newest run first, so the open run
            // comes before the one that ended.
            JobStatusUtil.CleanUp();
            JobStatus[] history = JobStatusROList.GetJobStatusROListHistory(job.JobID).ToArray();
            Assert.Equal(new[] { left.JobStatusID, run.JobStatusID }, history.Select(s => s.JobStatusID).ToArray());
            Assert.Equal((int)EnumJobStatus.Unknown, history[0].JobStatusCode);
            Assert.Equal("Successful", history[1].JobStatusDisplay);
            Assert.Equal((int)EnumProcessStatus.Unknown, JobStatusDetail.GetJobStatusDetail(leftDetail.JobStatusDetailID).ProcessStatusCode);

            // sorting tells bound views
            JobStatusROList sorted = JobStatusROList.GetJobStatusROListHistory(job.JobID);
            // told starts as a different kind, so a sort that raises nothing fails the Reset
            // check.
            ListChangedType told = ListChangedType.ItemAdded;
            sorted.ListChanged += (sender, e) => told = e.ListChangedType;
            // With true, the older run, which was begun first, comes first. That is the reverse of
            // the newest-first history order.
            sorted.Sort("JobStatusID", true);
            Assert.Equal(ListChangedType.Reset, told);
            Assert.Equal(run.JobStatusID, sorted[0].JobStatusID);
        }

        [Fact]
        public void ConfigurationSavedThenLoaded()
        {
            Configuration.SMTPServer = "localhost";
            Configuration.SMTPUserName = "mailer";
            // The password includes an apostrophe to check that the quote survives saving and
            // loading.
            Configuration.SMTPPassword = "it's secret";
            Configuration.SMTPRequiresSSL = true;
            Configuration.NotificationFromEmailAddress = "codeschedule@localhost";
            Configuration.SaveConfiguration();

            // The server name is changed only in memory, so LoadConfiguration must overwrite it
            // from the database for the check to pass.
            Configuration.SMTPServer = "changed";
            Configuration.LoadConfiguration();
            Assert.Equal("localhost", Configuration.SMTPServer);
            Assert.Equal("it's secret", Configuration.SMTPPassword);
            Assert.True(Configuration.SMTPRequiresSSL);
            Assert.Equal("codeschedule@localhost", Configuration.NotificationFromEmailAddress);
        }

        [Fact]
        public void ConnectionManagerReachesTheDatabase()
        {
            // The constructor has already connected to the test database, and a new manager is
            // expected to reach it.
            ConnectionManager manager = new ConnectionManager();
            Assert.True(manager.CanConnect());
            // IsValidDB runs the given query. It is expected to return true for an existing table
            // and false, without throwing, for a missing one.
            Assert.True(manager.IsValidDB("select jobid from job limit 1"));
            Assert.False(manager.IsValidDB("select jobid from nosuchtable limit 1"));

            // a connection set after the first was used is the one tested
            ConnectionString elsewhere = new ConnectionString();
            elsewhere.DataSource = "nohost.invalid";
            // ConnectionString is replaced after a successful CanConnect, and the next check is
            // expected to use the new, unreachable host.
            manager.ConnectionString = elsewhere;
            Assert.False(manager.CanConnect());
        }
    }
}
