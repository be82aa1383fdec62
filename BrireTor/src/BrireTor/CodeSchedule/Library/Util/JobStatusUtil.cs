/*
 * Records job runs and per-process progress through JobStatus and JobStatusDetail records. Begin
 * methods create and save a record stamped with the current local time and a Running or Starting
 * code. End and Update methods reload a record by the ID the caller kept from Begin, set the new
 * code and save it. Enum codes are stored as their integer values.
 */
using System;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library.Util
{
    public class JobStatusUtil
    {
        public static void CleanUp()
        {
            // A fresh instance is created only so its CleanUp can be called; no fields are set on
            // it first.
            JobStatus js = JobStatus.NewJobStatus();
            js.CleanUp();
        }

        public static JobStatus BeginJobStatus(int JobID)
        {
            JobStatus js = JobStatus.NewJobStatus();
            js.JobID = JobID;
            js.JobStatusCode = Convert.ToInt32(EnumJobStatus.Running);
            js.StartDateTime = DateTime.Now;
            js.Save();
            return js;
        }

        public static void EndJobStatus(int JobStatusID, EnumJobStatus Status)
        {
            try
            {
                JobStatus js = JobStatus.GetJobStatus(JobStatusID);
                js.JobStatusCode = Convert.ToInt32(Status);
                js.EndDateTime = DateTime.Now;
                js.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static JobStatusDetail BeginJobStatusDetail(int JobStatusID, int ProcessID)
        {
            JobStatusDetail jsd = JobStatusDetail.NewJobStatusDetail();
            jsd.JobStatusID = JobStatusID;
            jsd.ProcessID = ProcessID;
            jsd.StartDateTime = DateTime.Now;
            jsd.ProcessStatusCode = Convert.ToInt32(EnumProcessStatus.Starting);
            jsd.Save();
            return jsd;
        }

        public static void EndJobStatusDetail(int JobStatusDetailID, EnumProcessStatus Status, string Message)
        {
            try
            {
                JobStatusDetail jsd = JobStatusDetail.GetJobStatusDetail(JobStatusDetailID);
                jsd.ProcessStatusCode = Convert.ToInt32(Status);
                // A null or empty message leaves any earlier message on the record in place.
                if (!string.IsNullOrEmpty(Message))
                    jsd.Message = Message;
                jsd.EndDateTime = DateTime.Now;
                jsd.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void UpdateJobStatusDetail(int JobStatusDetailID, EnumProcessStatus Status)
        {
            // Passes null so the stored message stays unchanged.
            UpdateJobStatusDetail(JobStatusDetailID, Status, null);
        }

        public static void UpdateJobStatusDetail(int JobStatusDetailID, EnumProcessStatus Status, string Message)
        {
            JobStatusDetail jsd = JobStatusDetail.GetJobStatusDetail(JobStatusDetailID);
            jsd.ProcessStatusCode = Convert.ToInt32(Status);
            if (!string.IsNullOrEmpty(Message))
                jsd.Message = Message;
            // Unlike EndJobStatusDetail, this sets no end time.
            jsd.Save();
        }
    }

}
