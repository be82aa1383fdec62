/*
 * Job is a CSLA business object for one scheduled job. Its static factory methods check the Can*
 * authorization methods and then go through DataPortal to create, fetch or delete a job, while a
 * private constructor fills an instance straight from a data reader when a list is loaded. The
 * job's process list is loaded lazily by JobID the first time it is read. ProcessNotifications
 * builds an HTML summary of a finished run and mails it to the addresses set for success, failure
 * or both, using the SMTP settings in Configuration.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Validation;
using BrireTor.Common.Util;

namespace BrireTor.CodeSchedule.Library
{
    [Serializable]
    public class Job : JobBase<Job>
    {
        /// <summary>
        /// Cached process list, null until JobProcesses is first read.
        /// </summary>
        private JobProcessList mobjJobProcesses;
        public JobProcessList JobProcesses
        {
            get
            {
                // The list is loaded once with the JobID current at first access, so a later
                // change to JobID does not reload it.
                if (mobjJobProcesses == null)
                {
                    mobjJobProcesses = JobProcessList.GetJobProcessList(this.JobID);
                }
                return mobjJobProcesses;
            }
        }

        #region " Factory Methods "

        /// <summary>
        /// Private so that instances come only from the factory methods or the CSLA DataPortal.
        /// </summary>
        private Job()
        {
        }

        private Job(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld flags the object as already stored and unchanged, so a later Save updates it
            // instead of inserting it.
            MarkOld();
        }

        #region " Business Methods "
        public void ProcessNotifications(EnumJobStatus Status)
        {
            try
            {
                // With no sender address or SMTP server configured, notifications are skipped
                // quietly instead of failing.
                if (string.IsNullOrEmpty(Configuration.NotificationFromEmailAddress) || string.IsNullOrEmpty(Configuration.SMTPServer) )
                    return;
                else
                {
                    EmailUtil notification;
                    string from = Configuration.NotificationFromEmailAddress;
                    string subject = "CodeSchedule Job Notification [" + this.Name + "]";
                    string body = "<b>Job Name:</b> " + this.Name + "<br>";
                    body +=        "<b>Completed Date/Time:</b> " + DateTime.Now.ToString() + "<br>";
                    body +=        "<b>Status:</b> " + Status.ToString();

                    // One EmailUtil is reused for every send below, and only To changes between
                    // sends.
                    notification = new EmailUtil();
                    notification.SmtpServer = Configuration.SMTPServer;
                    notification.SmtpServerUser = Configuration.SMTPUserName;
                    notification.SmtpServerPassword = Configuration.SMTPPassword;
                    notification.SmtpServerSSL = Configuration.SMTPRequiresSSL;
                    notification.Subject = subject;
                    notification.Body = body;
                    notification.From = from;

                    
                    // Up to three messages go out. For example, a Failed status with
                    // OnFailureEmail and OnSuccessOrFailureEmail both set sends two messages, one
                    // to each address. Any status other than Successful counts as a failure here.
                    if (this.OnSuccessEmail.Length > 0 && Status == EnumJobStatus.Successful)
                    {
                        notification.To = this.OnSuccessEmail;
                        notification.Send();
                    }
                    if (this.OnFailureEmail.Length > 0 && Status != EnumJobStatus.Successful)
                    {
                        notification.To = this.OnFailureEmail;
                        notification.Send();
                    }
                    // This message is sent for every status, in addition to the success or failure
                    // message above.
                    if (this.OnSuccessOrFailureEmail.Length > 0)
                    {
                        notification.To = this.OnSuccessOrFailureEmail;
                        notification.Send();
                    }
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #endregion

        #region " Validation Rules "

        #region " Base Class Overrides "
        public override bool IsValid { get { return base.IsValid; } }
        public override bool IsDirty { get { return base.IsDirty; } }
        public override string GetBrokenRules()
        {
            return base.GetBrokenRules();
        }

        #endregion
        protected override void AddCustomRules()
        {
        }

        #endregion

        #region " Authorization Rules "

        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// As written, each Can* method returns true, so the authorization checks in the factory
        /// methods and Save never throw.
        /// </summary>
        public static bool CanAddObject()
        {
            return true;
        }

        public static bool CanGetObject()
        {
            return true;
        }

        public static bool CanDeleteObject()
        {
            return true;
        }

        public static bool CanEditObject()
        {
            return true;
        }

        #endregion

        #region " Factory Methods "

        public static Job NewJob()
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create Job");
            }

            return DataPortal.Create<Job>(new JobCriteria());
        }

        public static Job NewJobAsChild()
        {
            if (!CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to create Job.");
            }

            return DataPortal.Create<Job>(new JobCriteria(true,false));
        }

        internal static Job EmptyJobAsChild()
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view Job.");
            }
            return DataPortal.Fetch<Job>(new JobCriteria(true, true));
        }

        public static Job GetJob(int jobID)
        {
            if (!CanGetObject())
            {
                throw new System.Security.SecurityException("User not authorized to view Job.");
            }

            Job obj = DataPortal.Fetch<Job>(new JobCriteria(jobID));

            // When Populated is false, the caller gets null instead of an unfilled object.
            if (obj.Populated)
                return obj;

            return null;
        }

        //Doesn't call the DataPortal, just populates the object from DataReader
        internal static Job GetJob(SafeDataReader dr)
        {
            return new Job(dr);
        }

        public static void DeleteJob(int jobID)
        {
            if (!CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove Job.");
            }
            DataPortal.Delete(new JobCriteria(jobID));
        }

        public override Job Save()
        {
            // The checks run in the order delete, add, edit, and the edit check applies to every
            // save, including new and deleted objects.
            if (this.IsDeleted && !CanDeleteObject())
            {
                throw new System.Security.SecurityException("User not authorized to remove Job.");
            }
            if (this.IsNew && !CanAddObject())
            {
                throw new System.Security.SecurityException("User not authorized to add Job.");
            }
            if (!CanEditObject())
            {
                throw new System.Security.SecurityException("User not authorized to update Job.");
            }
            return base.Save();
        }

        #endregion

        #region " Equals and GetHashCode "

        public static bool Equals(object a, object b)
        {
            // Both arguments must be Job instances before the instance Equals is consulted, so two
            // nulls compare false, unlike object.Equals(a, b).
            return (a is Job
              && (b is Job
              && a.Equals(b)));

        }

        #endregion
    }
}
