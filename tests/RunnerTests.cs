/*
 * Runs the JobRunner against the test database. Each test builds jobs, plug-in processes and
 * schedules through the DatabaseTests helpers, makes a schedule due, and runs one CheckSchedules
 * pass between Start and Stop. It then reads the job's status history and per-process details back
 * and checks them. The constructor connects, disables every schedule already stored so only the
 * test's own schedules are due, and saves SMTP settings that send mail to localhost, where
 * SmtpStandIn prints what it receives.
 */
using System;
using System.IO;
using System.Linq;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;
using BrireTor.CodeSchedule.Service;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// The job runner with the real TestProcess.dll plug-ins.
    /// </summary>
    public class RunnerTests
    {
        /// <summary>
        /// The plug-in assembly is looked up beside the test assembly; a file name in the same
        /// folder that does not exist gives the load failure in
        /// FailedProcessEndsTheRunUnlessItContinues.
        /// </summary>
        private static readonly string TestProcessPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestProcess.dll");

        public RunnerTests()
        {
            TestDatabase.Connect();
            // Without this, schedules left by earlier tests could also be run by CheckSchedules.
            TestDatabase.Execute("update jobschedule set isenabled = 0");
            Configuration.SMTPServer = "localhost";
            Configuration.SMTPUserName = "";
            Configuration.SMTPPassword = "";
            Configuration.SMTPRequiresSSL = false;
            Configuration.NotificationFromEmailAddress = "codeschedule@localhost";
            Configuration.SaveConfiguration();
        }

        /// <summary>
        /// The setting names are created with the process, and the mail test passes their values to
        /// AddProcess in the same order as the names listed here.
        /// </summary>
        private static Process NewPlugIn(string path, string typeName, params string[] settingNames)
        {
            Process process = DatabaseTests.NewProcess(typeName, settingNames);
            process.AssemblyPath = path;
            process.TypeName = typeName;
            process.Save();
            return process;
        }

        /// <summary>
        /// A daily schedule repeating every 60 minutes from midnight of a past start date;
        /// maxDuration is in minutes, as the abort test's one-minute check shows.
        /// </summary>
        private static JobSchedule DueSchedule(Job job, int maxDuration)
        {
            JobSchedule schedule = JobSchedule.NewJobSchedule();
            schedule.JobID = job.JobID;
            schedule.Name = "Now";
            schedule.FrequencyTypeCode = (int)EnumFrequencyType.Daily;
            schedule.StartDate = new DateTime(2020, 1, 1);
            schedule.StartTime = 0;
            schedule.IsRepeating = true;
            schedule.RepeatingFrequency = 60;
            schedule.MaxDuration = maxDuration;
            schedule.IsEnabled = true;
            schedule.Save();
            // Moving the next run to five seconds ago, after Save, makes it due:
            // ScheduledToRunWithinItsMinute shows ten seconds past is due but two minutes past is
            // not.
            schedule.NextScheduledDateTime = DateTime.Now.AddSeconds(-5);
            schedule.PartialUpdate();
            return schedule;
        }

        /// <summary>
        /// Start must succeed before CheckSchedules. Single fails unless the job has exactly one
        /// status row, so every test uses a job of its own.
        /// </summary>
        private static JobStatus RunDueJobs(Job job)
        {
            JobRunner runner = new JobRunner();
            Assert.True(runner.Start());
            runner.CheckSchedules();
            runner.Stop();
            return JobStatusROList.GetJobStatusROListHistory(job.JobID).Single();
        }

        [Fact]
        public void DueJobRunsEmailProcessAndNotifies()
        {
            // The unique name makes the notification subject checked below match only this job.
            Job job = DatabaseTests.NewJob("Mailing " + Guid.NewGuid().ToString("N"));
            job.OnSuccessEmail = "ops@localhost";
            job.Save();
            Process email = NewPlugIn(TestProcessPath, "TestProcess.EmailProcess", "FromEmailAddress", "ToEmailAddress", "SmtpServer", "Message");
            // Step 1 with continue off, followed by the sender, recipient, SMTP server and message
            // values.
            DatabaseTests.AddProcess(job, email, 1, false, "jobs@localhost", "reader@localhost", "localhost", "Hello from a job");
            JobSchedule schedule = DueSchedule(job, 0);

            // The SMTP server must be listening before the run sends mail, and it is stopped
            // before the schedule is read back.
            using (SmtpStandIn smtp = new SmtpStandIn())
            {
                JobStatus run = RunDueJobs(job);
                Assert.Equal((int)EnumJobStatus.Successful, run.JobStatusCode);
                JobStatusDetail detail = JobStatusDetailList.GetJobStatusDetailList(run.JobStatusID).Single();
                Assert.Equal((int)EnumProcessStatus.Successful, detail.ProcessStatusCode);
                Assert.StartsWith("processed at ", detail.Message);

                // Received waits up to about five seconds; the printed output becomes the failure
                // message.
                Assert.True(smtp.Received("Subject: CodeSchedule EmailProcess"), smtp.Output);
                Assert.Contains("To: reader@localhost", smtp.Output);
                // The second mail is the success notification, sent because OnSuccessEmail is set.
                Assert.True(smtp.Received("Subject: CodeSchedule Job Notification [" + job.Name + "]"), smtp.Output);
                Assert.Contains("To: ops@localhost", smtp.Output);
            }

            JobSchedule ran = JobSchedule.GetJobSchedule(schedule.JobScheduleID);
            Assert.True(ran.LastRanFinishDateTime >= ran.LastRanDateTime);
            // After the run the next time moves past now by the 60-minute repeat, so more than 50
            // minutes ahead.
            Assert.True(ran.NextScheduledDateTime > DateTime.Now.AddMinutes(50));
        }

        [Fact]
        public void FailedProcessEndsTheRunUnlessItContinues()
        {
            // No setting names, so the email step fails with the message checked below.
            Process email = NewPlugIn(TestProcessPath, "TestProcess.EmailProcess");
            Process logging = NewPlugIn(TestProcessPath, "TestProcess.LoggingProcess");

            Job stops = DatabaseTests.NewJob("Stops");
            DatabaseTests.AddProcess(stops, email, 1, false);
            // With continue off on step 1, step 2 never runs: the single detail row proves it.
            DatabaseTests.AddProcess(stops, logging, 2, false);
            Job goesOn = DatabaseTests.NewJob("Goes on");
            // Continue on lets step 2 run after step 1 fails, yet the job still ends as Failed.
            DatabaseTests.AddProcess(goesOn, email, 1, true);
            Process missing = NewPlugIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NoSuchProcess.dll"), "NoSuch.Process");
            DatabaseTests.AddProcess(goesOn, missing, 2, false);
            DueSchedule(stops, 0);
            DueSchedule(goesOn, 0);

            JobRunner runner = new JobRunner();
            Assert.True(runner.Start());
            runner.CheckSchedules();
            runner.Stop();

            JobStatus stopped = JobStatusROList.GetJobStatusROListHistory(stops.JobID).Single();
            Assert.Equal((int)EnumJobStatus.Failed, stopped.JobStatusCode);
            JobStatusDetail failed = JobStatusDetailList.GetJobStatusDetailList(stopped.JobStatusID).Single();
            Assert.Equal((int)EnumProcessStatus.Failed, failed.ProcessStatusCode);
            Assert.Equal("Settings are not configured.", failed.Message);

            JobStatus wentOn = JobStatusROList.GetJobStatusROListHistory(goesOn.JobID).Single();
            Assert.Equal((int)EnumJobStatus.Failed, wentOn.JobStatusCode);
            JobStatusDetail[] details = JobStatusDetailList.GetJobStatusDetailList(wentOn.JobStatusID).ToArray();
            Assert.Equal(2, details.Length);
            Assert.Equal("The process could not be loaded.", details[1].Message);
        }

        [Fact]
        public void ProcessPastMaxDurationIsAborted()
        {
            Job job = DatabaseTests.NewJob("Too long");
            // The plug-in comes from the test assembly itself, located through its type.
            Process sleeping = NewPlugIn(typeof(SleepingProcess).Assembly.Location, typeof(SleepingProcess).FullName);
            DatabaseTests.AddProcess(job, sleeping, 1, false);
            DueSchedule(job, 1);

            JobStatus run = RunDueJobs(job);
            Assert.Equal((int)EnumJobStatus.Failed, run.JobStatusCode);
            JobStatusDetail detail = JobStatusDetailList.GetJobStatusDetailList(run.JobStatusID).Single();
            Assert.Equal((int)EnumProcessStatus.Aborted, detail.ProcessStatusCode);
            // The abort waits out the one-minute limit, so this test takes at least a minute.
            Assert.True(detail.EndDateTime - detail.StartDateTime >= TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ProcessThatCanNotStartFailsTheRun()
        {
            Job job = DatabaseTests.NewJob("Can not start");
            Process unstartable = NewPlugIn(typeof(UnstartableProcess).Assembly.Location, typeof(UnstartableProcess).FullName);
            DatabaseTests.AddProcess(job, unstartable, 1, false);
            DueSchedule(job, 0);

            JobStatus run = RunDueJobs(job);
            Assert.Equal((int)EnumJobStatus.Failed, run.JobStatusCode);
            JobStatusDetail detail = JobStatusDetailList.GetJobStatusDetailList(run.JobStatusID).Single();
            Assert.Equal((int)EnumProcessStatus.Failed, detail.ProcessStatusCode);
            // The detail message is the one thrown by UnstartableProcess.Start.
            Assert.Equal("The process can not start.", detail.Message);
        }

        [Fact]
        public void StartMarksARunLeftRunningUnknown()
        {
            Job job = DatabaseTests.NewJob("Left running");
            // The status is begun but never ended, as after a runner stopped mid-run; a new
            // runner's Start turns it to Unknown.
            JobStatus left = JobStatusUtil.BeginJobStatus(job.JobID);
            Assert.True(new JobRunner().Start());
            Assert.Equal((int)EnumJobStatus.Unknown, JobStatus.GetJobStatus(left.JobStatusID).JobStatusCode);
        }

        [Fact]
        public void ExpiredTrialStopsTheRunner()
        {
            Job job = DatabaseTests.NewJob("Never runs");
            DueSchedule(job, 0);
            // A trial start 31 days back is enough for Run to refuse, as the assertions show; the
            // finally block resets it so later tests can run.
            TestDatabase.Execute("update registration set trialstartdate = now() - interval 31 day");
            try
            {
                JobRunner runner = new JobRunner();
                Assert.False(runner.Run());
                Assert.Equal(EnumServiceStatus.Stopped, runner.Status);
                Assert.Empty(JobStatusROList.GetJobStatusROListHistory(job.JobID));
            }
            finally
            {
                TestDatabase.Execute("update registration set trialstartdate = now()");
            }
        }

        [Fact]
        public void BothEmailUtilsDeliver()
        {
            using (SmtpStandIn smtp = new SmtpStandIn())
            {
                // The common utility also takes a CC address, which must show up in the printed
                // mail.
                BrireTor.Common.Util.EmailUtil common = new BrireTor.Common.Util.EmailUtil("a@localhost", "from@localhost", "Common mail", "body");
                common.SmtpServer = "localhost";
                common.CC = "c@localhost";
                common.Send();
                Library.Util.EmailUtil library = new Library.Util.EmailUtil("b@localhost", "from@localhost", "Library mail", "body");
                library.SmtpServer = "localhost";
                library.Send();

                Assert.True(smtp.Received("Subject: Common mail"), smtp.Output);
                Assert.Contains("c@localhost", smtp.Output);
                Assert.True(smtp.Received("Subject: Library mail"), smtp.Output);
            }
        }
    }
}
