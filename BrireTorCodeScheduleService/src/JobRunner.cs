/*
 * Runs scheduled jobs by polling. Run calls Start, which checks registration and cleans up old
 * status rows, then calls CheckSchedules every few seconds while the status stays Running. Each
 * due schedule's job gets its own thread, which runs the job's processes in order and records a
 * status row for the job and a detail row for each process. Each process runs in an AppDomain that
 * is unloaded afterwards. Stop changes the status, which ends the Run loop, and then joins every
 * job thread; that thread list is shared with CheckSchedules under a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;
using BrireTor.Common.Win;

namespace BrireTor.CodeSchedule.Service
{
    /// <summary>
    /// Looks at the enabled schedules every few seconds and runs each due schedule's job on a thread of its own.
    /// </summary>
    public class JobRunner
    {
        /// <summary>
        /// Run sleeps this in 100 ms steps, 5 * 10 = 50 of them, checking the status each time, so
        /// a Stop is noticed within about a tenth of a second instead of after a full poll.
        /// </summary>
        private const int POLL_SECONDS = 5;

        private EnumServiceStatus m_eStatus = EnumServiceStatus.Stopped;
        /// <summary>
        /// CheckSchedules adds to this list, and Stop joins and clears it.
        /// </summary>
        private readonly List<Thread> m_oJobThreads = new List<Thread>();

        public EnumServiceStatus Status
        {
            get { return m_eStatus; }
        }

        /// <summary>
        /// Refuses to start once the trial has expired and the product is not registered; else marks the runs
        /// that a stopped runner left running as Unknown.
        /// </summary>
        public bool Start()
        {
            m_eStatus = EnumServiceStatus.Starting;
            RegistrationInfo regInfo = Register.ReadRegistrationFromDB();
            if (!regInfo.IsRegistered && regInfo.IsTrialExpired)
            {
                Logger.Current.LogInfo("The trial period has expired: CodeSchedule is not registered, no job runs.");
                m_eStatus = EnumServiceStatus.Stopped;
                return false;
            }

            JobStatusUtil.CleanUp();
            m_eStatus = EnumServiceStatus.Running;
            Logger.Current.LogInfo("CodeSchedule runner started.");
            return true;
        }

        /// <summary>
        /// Runs until stopped.
        /// </summary>
        public bool Run()
        {
            if (!Start())
            {
                return false;
            }
            while (m_eStatus == EnumServiceStatus.Running)
            {
                try
                {
                    // If a check throws, the rest of that pass is skipped. The error is logged and
                    // the next poll tries again, so one bad schedule does not end the loop.
                    CheckSchedules();
                }
                catch (Exception ex)
                {
                    Logger.Current.LogError(ex);
                }
                for (int i = 0; i < POLL_SECONDS * 10 && m_eStatus == EnumServiceStatus.Running; i++)
                {
                    Thread.Sleep(100);
                }
            }
            return true;
        }

        /// <summary>
        /// Waits for the running jobs to end, then stops.
        /// </summary>
        public void Stop()
        {
            m_eStatus = EnumServiceStatus.Stopping;
            lock (m_oJobThreads)
            {
                foreach (Thread thread in m_oJobThreads)
                {
                    // Join has no timeout, so Stop returns only after the longest-running job has
                    // finished.
                    thread.Join();
                }
                m_oJobThreads.Clear();
            }
            m_eStatus = EnumServiceStatus.Stopped;
            Logger.Current.LogInfo("CodeSchedule runner stopped.");
        }

        /// <summary>
        /// Starts the job of each enabled schedule that is due.
        /// </summary>
        public void CheckSchedules()
        {
            foreach (JobSchedule schedule in JobScheduleList.GetJobScheduleList(true))
            {
                if (!schedule.ScheduledToRun())
                {
                    continue;
                }
                // a due schedule is not due again within the minute of its last run
                schedule.LastRanDateTime = DateTime.Now;
                // The schedule is stamped and updated here, before its thread starts, rather than
                // when the job ends.
                schedule.PartialUpdate();

                // Copying the loop variable gives each delegate its own schedule; in older C# the
                // foreach variable is shared by all iterations.
                JobSchedule due = schedule;
                Thread thread = new Thread(delegate() { RunJob(due); });
                thread.Name = "Job " + schedule.JobID;
                lock (m_oJobThreads)
                {
                    // Finished threads are pruned here, so the list holds only live or newly
                    // started jobs.
                    m_oJobThreads.RemoveAll(t => !t.IsAlive);
                    m_oJobThreads.Add(thread);
                }
                thread.Start();
            }
        }

        private void RunJob(JobSchedule schedule)
        {
            try
            {
                Job job = schedule.Job;
                Logger.Current.LogInfo("Job " + job.Name + " - started");
                JobStatus jobStatus = JobStatusUtil.BeginJobStatus(job.JobID);
                bool failed = false;
                bool hadErrors = false;

                foreach (JobProcess jobProcess in job.JobProcesses)
                {
                    // RunProcess returns true only when the process ended as Successful.
                    if (RunProcess(jobStatus.JobStatusID, jobProcess, schedule.MaxDuration))
                    {
                        continue;
                    }
                    // Example: if process A fails and does not allow continuing, the loop breaks,
                    // later processes never run, and the job ends Failed. If A fails but
                    // ContinueOnFailure is set and B succeeds, hadErrors makes the job Failed
                    // anyway.
                    if (!jobProcess.ContinueOnFailure)
                    {
                        failed = true;
                        break;
                    }
                    if (!hadErrors)
                    {
                        hadErrors = true;
                        // The first tolerated failure reloads the status row by ID and marks it
                        // StartedWithErrors; later failures skip this step.
                        JobStatus running = JobStatus.GetJobStatus(jobStatus.JobStatusID);
                        running.JobStatusCode = Convert.ToInt32(EnumJobStatus.StartedWithErrors);
                        running.Save();
                    }
                }

                EnumJobStatus result = failed || hadErrors ? EnumJobStatus.Failed : EnumJobStatus.Successful;
                JobStatusUtil.EndJobStatus(jobStatus.JobStatusID, result);
                Logger.Current.LogInfo("Job " + job.Name + " - " + result.ToString());
                job.ProcessNotifications(result);
            }
            catch (Exception ex)
            {
                Logger.Current.LogError(ex);
            }
            finally
            {
                // This runs in finally, so the next scheduled time moves forward even when the job
                // threw.
                schedule.LastRanFinishDateTime = DateTime.Now;
                schedule.SetNextScheduledDateTime();
                schedule.PartialUpdate();
            }
        }

        /// <summary>
        /// Runs one process of the job in its own AppDomain, and records how it ended.
        /// </summary>
        /// <returns>Whether the process was successful.</returns>
        private bool RunProcess(int JobStatusID, JobProcess jobProcess, int MaxDuration)
        {
            // The detail row is begun before the process is loaded, so a load failure is recorded
            // too.
            JobStatusDetail detail = JobStatusUtil.BeginJobStatusDetail(JobStatusID, jobProcess.ProcessID);
            CodeScheduleProcess process = AssemblyUtil.CreateProcess(jobProcess);
            if (process == null)
            {
                JobStatusUtil.EndJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Failed, "The process could not be loaded.");
                return false;
            }

            try
            {
                process.Start();
                JobStatusUtil.UpdateJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Running);
                DateTime started = DateTime.Now;
                while (!process.Stopped)
                {
                    // MaxDuration is in minutes, and 0 or less means no limit. With 30, the
                    // process is aborted on the first 500 ms check after 30 minutes, and its
                    // resulting Status and Message are recorded.
                    if (MaxDuration > 0 && DateTime.Now.Subtract(started).TotalMinutes >= MaxDuration)
                    {
                        process.AbortProcess();
                        break;
                    }
                    Thread.Sleep(500);
                }
                JobStatusUtil.EndJobStatusDetail(detail.JobStatusDetailID, process.Status, process.Message);
                return process.Status == EnumProcessStatus.Successful;
            }
            catch (Exception ex)
            {
                // a process that can not be started or followed has failed
                Logger.Current.LogError(ex);
                JobStatusUtil.EndJobStatusDetail(detail.JobStatusDetailID, EnumProcessStatus.Failed, ex.Message);
                return false;
            }
            finally
            {
                // The null case has already returned, so process is set here, and its AppDomain is
                // unloaded after success, failure or exception alike.
                AppDomain.Unload(process.AppDomain);
            }
        }
    }
}
