/*
 * Decides whether a job schedule is due and computes and saves its next run time. ScheduledToRun
 * fills in NextScheduledDateTime when it is unset, then reports the schedule due only in the
 * minute after that time and not within 60 seconds of the last run. SetNextScheduledDateTime picks
 * a once, daily, weekly or monthly calculator by frequency code. These calculators share start and
 * end bounds built from StartDate, EndDate and an HHMM StartTime. A changed result is written back
 * through a stored procedure. Instances come from static factory methods over the CSLA data
 * portal, and the related Job is loaded on first use.
 */
namespace BrireTor.CodeSchedule.Library
{
    #region Code Schedule System Generated

    using System;
    using System.Web;
    using System.Web.Configuration;
    using Csla;
    using Csla.Data;
    using System.Data.SqlClient;
    using BrireTor.Common.Util;
    using BrireTor.CodeSchedule.Library.Util;
    using BrireTor.Common.Data;


    /// <summary>
    /// JobSchedule Business Object
    /// </summary>
    [Serializable()] 
    public class JobSchedule : JobScheduleBase<JobSchedule>
    {
        /// <summary>
        /// Cache for the related Job; it stays null until Job is first read.
        /// </summary>
        private Job mobjJob;
        public Job Job
        {
            get
            {
                // Loads the Job by JobID on first access and reuses it afterwards; nothing in this
                // class clears the cache.
                if (mobjJob == null)
                {
                    mobjJob = Job.GetJob(JobID);
                }
                return mobjJob;
            }
        }

        /// <summary>
        /// Reading JobName triggers the lazy Job load.
        /// </summary>
        public string JobName
        {
            get { return Job.Name; }
        }
        #region Business Methods

        public string FrequencyDisplay
        {
            get
            {
                // Int32.MinValue marks an unset code and shows as an empty string; a code outside
                // EnumFrequencyType, such as 5, makes Enum.GetName return null.
                if (FrequencyTypeCode > System.Int32.MinValue)
                {
                    return Enum.GetName(typeof(EnumFrequencyType), (EnumFrequencyType)FrequencyTypeCode);
                }
                else
                {
                    return String.Empty;
                }
            }
        }
        /// <summary>
        /// Overwritten on every DayOfWeekArray read, so it only holds the latest list.
        /// </summary>
        private System.Collections.ArrayList mobjDayOfWeekArray;
        public System.Collections.ArrayList DayOfWeekArray
        {
            get
            {
                // Rebuilt on every read, with one single-character string per character of
                // DayOfWeek; "MWF" gives "M", "W", "F".
                mobjDayOfWeekArray = new System.Collections.ArrayList();
                if (!String.IsNullOrEmpty(DayOfWeek))
                    for (int i = 0; i < DayOfWeek.Length; i++)
                        mobjDayOfWeekArray.Add(Convert.ToString(DayOfWeek[i]));

                return mobjDayOfWeekArray;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Private, so instances come only from the factory methods.
        /// </summary>
        private JobSchedule()
        { /* require use of factory method */ }
        private JobSchedule(SafeDataReader dr)
        {
            // Loads fields from the reader, then MarkOld flags the object as existing and
            // unchanged, so a later Save updates the row rather than inserting it.
            FetchObject(dr);
            MarkOld();
        }
        #endregion
        #region Other Methods
        public bool ScheduledToRun()
        {
            // An unset next time is computed first, so the first poll of a new schedule fills it
            // in and may persist it.
            if (NextScheduledDateTime == DateTime.MinValue)
            {
                SetNextScheduledDateTime();
            }
            TimeSpan ts = DateTime.Now.Subtract(LastRanDateTime);
            // Blocks a second run within 60 seconds of LastRanDateTime.
            if (ts.TotalSeconds < 60) return false;
            ts = DateTime.Now.Subtract(NextScheduledDateTime);
            // Due only from NextScheduledDateTime to just under 60 seconds after it: with a next
            // time of 09:00:00, a poll at 09:00:30 returns true and one at 09:01:05 returns false,
            // so callers must poll at least once a minute to catch each run.
            if (ts.TotalSeconds >= 0 & ts.TotalSeconds < 60)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void SetNextScheduledDateTime()
        {
            DateTime result = DateTime.MinValue;
            EnumFrequencyType frequency = (EnumFrequencyType)this.FrequencyTypeCode;
            // Codes outside the four frequencies leave result at MinValue, so nothing is changed
            // or saved.
            switch (frequency)
            {
                case EnumFrequencyType.Once:
                    result = getNextScheduleDateTimeOnce();
                    break;
                case EnumFrequencyType.Daily:
                    result = getNextScheduleDateTimeDaily();
                    break;
                case EnumFrequencyType.Weekly:
                    result = getNextScheduleDateTimeWeekly();
                    break;
                case EnumFrequencyType.Monthly:
                    result = getNextScheduleDateTimeMonthly();
                    break;
            }
            // The calculators return MinValue for no run, and return the current value once past
            // the end bound; either case skips the log and the save.
            if (result > DateTime.MinValue && NextScheduledDateTime != result)
            {
                BrireTor.CodeSchedule.Library.Util.Logger.Current.LogInfo(
                    "Job/Schedule: " + Job.Name + "/" + this.Name + " - Setting Scheduled Run Time: " + result.ToString());
                NextScheduledDateTime = result;
                // A failed save is swallowed, so the new value stays only in memory.
                try
                {
                    PartialUpdate();
                }
                catch
                { }
            }
        }

        private DateTime getNextScheduleDateTimeMonthly()
        {
            DateTime dtCriteria = DateTime.MinValue;
            // A DayOfMonth of zero or less means no monthly run.
            if (this.DayOfMonth <= 0) return DateTime.MinValue;
            DateTime startCriteria = this.getStartDateTime();
            DateTime endCriteria = this.getEndDateTime();
            // Once past the end bound, the existing next time is kept unchanged.
            if (DateTime.Now.CompareTo(endCriteria) > 0) return this.NextScheduledDateTime;
            // Before the start bound, the first candidate is the start bound itself; otherwise it
            // is today at the start time, moved to tomorrow once the current hour and minute have
            // reached that time.
            if (startCriteria > DateTime.Now)
            {
                dtCriteria = startCriteria;
            }
            else
            {
                dtCriteria = DateTimeUtil.AddTime(DateTimeUtil.GetToday(), 0, this.GetStartTimeHour(), this.GetStartTimeMinute());
                if (DateTimeUtil.CompareTime(DateTime.Now.Hour, DateTime.Now.Minute, dtCriteria.Hour, dtCriteria.Minute) >= 0)
                {
                    dtCriteria = dtCriteria.AddDays(1);
                }
            }

            int inDay = this.DayOfMonth;
            int daysInMonth = 0;
            // A target day earlier than the candidate's day has already passed this month, so the
            // next month is used: DayOfMonth 5 with a candidate of 10 March gives 5 April.
            if (this.DayOfMonth < dtCriteria.Day)
            {

                dtCriteria = dtCriteria.AddMonths(1);
            }
            daysInMonth = DateTimeUtil.GetDaysInMonth(dtCriteria.Month, dtCriteria.Year);
            // A month shorter than the target day uses its last day: DayOfMonth 31 with a
            // candidate in April gives 30 April.
            if (daysInMonth < this.DayOfMonth)
            {
                inDay = daysInMonth;
            }
            // Seconds are zeroed; a date beyond the end bound yields MinValue, which
            // SetNextScheduledDateTime ignores.
            dtCriteria = new DateTime(dtCriteria.Year, dtCriteria.Month, inDay, dtCriteria.Hour, dtCriteria.Minute, 0);
            if (dtCriteria.CompareTo(endCriteria) > 0) return DateTime.MinValue;
            return dtCriteria;
        }

        private DateTime getNextScheduleDateTimeWeekly()
        {
            DateTime dtCriteria = DateTime.MinValue;
            // An empty day-letter string means no weekly run.
            if (String.IsNullOrEmpty(this.DayOfWeek)) return DateTime.MinValue;
            DateTime startCriteria = this.getStartDateTime();
            DateTime endCriteria = this.getEndDateTime();
            // The candidate start is chosen the same way as in the monthly calculation.
            if (DateTime.Now.CompareTo(endCriteria) > 0) return this.NextScheduledDateTime;
            if (startCriteria > DateTime.Now)
            {
                dtCriteria = startCriteria;
            }
            else
            {
                dtCriteria = DateTimeUtil.AddTime(DateTimeUtil.GetToday(), 0, this.GetStartTimeHour(), this.GetStartTimeMinute());
                if (DateTimeUtil.CompareTime(DateTime.Now.Hour, DateTime.Now.Minute, dtCriteria.Hour, dtCriteria.Minute) >= 0)
                {
                    dtCriteria = dtCriteria.AddDays(1);
                }
            }

            // Steps forward one day at a time from the candidate until its weekday matches one of
            // the DayOfWeek letters, checking at most seven days.
            for (int i = 0; i < 7; i++)
            {
                if (this.checkDayOfWeek(dtCriteria))
                {
                    return dtCriteria;
                }
                else
                {
                    dtCriteria = dtCriteria.AddDays(1);
                    continue;
                }
            }
            return dtCriteria;
        }

        private DateTime getNextScheduleDateTimeDaily()
        {
            DateTime result = DateTime.MinValue;
            DateTime startCriteria = this.getStartDateTime();
            DateTime endCriteria = this.getEndDateTime();
            if (DateTime.Now.CompareTo(endCriteria) > 0) return this.NextScheduledDateTime;
            // A start bound still in the future is returned directly.
            if (startCriteria > DateTime.Now)
            {
                return startCriteria;
            }
            if (this.IsRepeating)
            {
                // isInRepeatingTimeWindow always returns true, so repeating schedules always take
                // the interval path.
                if (this.isInRepeatingTimeWindow())
                {
                    result = getNextScheduleDateTimeRepeating();
                }
                else
                {
                    result = DateTimeUtil.AddTime(DateTimeUtil.GetToday(), 1, this.GetStartTimeHour(), this.GetStartTimeMinute());
                }
            }
            else
            {
                // For a non-repeating schedule, today at the start time is used if that hour and
                // minute are still ahead; otherwise the same time is used with a day argument of
                // 1.
                result = DateTimeUtil.GetToday();
                if (DateTimeUtil.CompareTime(DateTime.Now.Hour, DateTime.Now.Minute, startCriteria.Hour, startCriteria.Minute) < 0)
                {
                    result = DateTimeUtil.AddTime(result, 0, this.GetStartTimeHour(), this.GetStartTimeMinute());
                }
                else
                {
                    result = DateTimeUtil.AddTime(result, 1, this.GetStartTimeHour(), this.GetStartTimeMinute());
                }
            }
            return result;
        }

        private DateTime getNextScheduleDateTimeOnce()
        {
            // StartDate's date at the start time, with no check against the current time or the
            // end bound; it is due only in the minute after that moment.
            DateTime result = DateTimeUtil.GetMidnightDate(this.StartDate);
            return DateTimeUtil.AddTime(result, 0, this.GetStartTimeHour(), this.GetStartTimeMinute());
        }

        private bool isInRepeatingTimeWindow()
        {
            return true;
        }

        private DateTime getNextScheduleDateTimeRepeating()
        {
            // Adds RepeatingFrequency minutes to the last run; if that moment has already passed,
            // it returns the current time so the next poll finds it due. With a last run at 10:00,
            // a frequency of 15 and a poll at 10:20, the result is 10:20.
            DateTime result = this.LastRanDateTime.AddMinutes(this.RepeatingFrequency);
            if (DateTime.Now.CompareTo(result) > 0) return System.DateTime.Now;
            return result;
        }

        public double GetStartTimeHour()
        {
            // StartTime is read as an HHMM number padded to four digits: 930 becomes "0930",
            // giving hour 9.
            string st = this.StartTime.ToString().Trim().PadLeft(4, '0');
            return Convert.ToDouble(st.Substring(0, 2));
        }

        public double GetStartTimeMinute()
        {
            string st = this.StartTime.ToString().Trim().PadLeft(4, '0');
            // Uses the same padding and takes the last two digits, so "0930" gives minute 30.
            return Convert.ToDouble(st.Substring(2, 2));
        }

        private DateTime getEndDateTime()
        {
            DateTime result = DateTime.MaxValue;

            // An unset EndDate (MinValue) means no end. Otherwise the bound is the start time on
            // EndDate, and only times strictly after it count as past the end.
            if (this.EndDate > DateTime.MinValue)
            {
                result = new DateTime(this.EndDate.Year, this.EndDate.Month, this.EndDate.Day);

                result = result.AddHours(GetStartTimeHour());
                result = result.AddMinutes(GetStartTimeMinute());
            }
            return result;
        }
        private DateTime getStartDateTime()
        {
            // The time part of StartDate is dropped and replaced by the HHMM start time.
            DateTime result = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day);
            result = result.AddHours(GetStartTimeHour());
            result = result.AddMinutes(GetStartTimeMinute());
            return result;
        }

        private bool checkDayOfWeek(DateTime val)
        {
            // Letters match case-insensitively: N Sunday, M Monday, T Tuesday, W Wednesday, R
            // Thursday, F Friday, S Saturday; other characters never match.
            foreach (string item in DayOfWeekArray)
            {
                switch (item.ToUpper())
                {
                    case "N": if (val.DayOfWeek == System.DayOfWeek.Sunday) return true; break;
                    case "M": if (val.DayOfWeek == System.DayOfWeek.Monday) return true; break;
                    case "T": if (val.DayOfWeek == System.DayOfWeek.Tuesday) return true; break;
                    case "W": if (val.DayOfWeek == System.DayOfWeek.Wednesday) return true; break;
                    case "R": if (val.DayOfWeek == System.DayOfWeek.Thursday) return true; break;
                    case "F": if (val.DayOfWeek == System.DayOfWeek.Friday) return true; break;
                    case "S": if (val.DayOfWeek == System.DayOfWeek.Saturday) return true; break;
                }
            }
            return false;
        }

        public void PartialUpdate()
        {
            // Skipped when nothing has changed; only the id and the three run-time fields are
            // written.
            if (!this.IsDirty) return;
            using (SqlDataProvider data = new SqlDataProvider())
            {
                // The values are passed as an unnamed array, so their order must match the
                // procedure's parameters.
                data.ExecuteNonQuery("JobSchedulePartialUpdate", new object[]{
                JobScheduleID
                , LastRanDateTime
                , NextScheduledDateTime
                , LastRanFinishDateTime
            });
            }
        }
        #endregion
        #region Friend Methods
        #endregion
        #region "Shadows Methods"
        /// <summary>
        /// Returns a value indicating whether the current
        /// object is in a valid state, that is, has no
        /// invalid data.
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid; }
        }
        /// <summary>
        /// Returns a value indicating whether the current
        /// object has been changed.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty; }
        }
        /// <summary>
        /// Returns a string describing the validation
        /// errors in the object.
        /// </summary>
        /// <returns>A string describing the validation
        /// errors in the object.</returns>
        public override string GetBrokenRules()
        {
            return base.GetBrokenRules();
        }
        #endregion
        #region "Custom Methods"
        /// <summary>
        /// Override this method to add custom rules
        /// </summary>
        protected override void AddCustomRules()
        {
        }
        #endregion
        #region Authorization Rules
        protected override void AddAuthorizationRules()
        {
        }

        /// <summary>
        /// All four permission checks return true, so as written the SecurityException branches in
        /// the factory methods and in Save are never taken.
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
        #region Factory Methods
        /// <summary>
        /// Create a new JobSchedule
        /// </summary>
        public static JobSchedule NewJobSchedule()
        {
            if (!JobSchedule.CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobSchedule");
            return DataPortal.Create<JobSchedule>(new JobScheduleBase<JobSchedule>.JobScheduleCriteria());
        }
        /// <summary>
        /// Create a new JobSchedule as a child object.
        /// </summary>
        public static JobSchedule NewJobScheduleAsChild()
        {
            if (!JobSchedule.CanAddObject())
                throw new System.Security.SecurityException("User not authorized to create JobSchedule.");
            return DataPortal.Create<JobSchedule>(new JobScheduleBase<JobSchedule>.JobScheduleCriteria(true, false));
        }

        /// <summary>
        /// Returns an empty JobSchedule as a child object.
        /// </summary>
        internal static JobSchedule EmptyJobScheduleAsChild()
        {
            if (!JobSchedule.CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobSchedule.");
            return DataPortal.Fetch<JobSchedule>(new JobScheduleBase<JobSchedule>.JobScheduleCriteria(true, true));
        }

        public static JobSchedule GetJobSchedule(int jobScheduleID)
        {
            JobSchedule result;
            if (!JobSchedule.CanGetObject())
                throw new System.Security.SecurityException("User not authorized to view JobSchedule.");
            result = DataPortal.Fetch<JobSchedule>(new JobScheduleBase<JobSchedule>.JobScheduleCriteria(jobScheduleID));
            // A fetch that found no row returns null instead of an empty object.
            if (result.Populated)
                return result;
            else
                return null;
        }

        internal static JobSchedule GetJobSchedule(SafeDataReader dr)
        {
            // Builds straight from an already open reader without going through the data portal.
            return new JobSchedule(dr);
        }

        /// <summary>
        /// Delete an existing JobSchedule.
        /// </summary>
        /// <param name="jobScheduleID">The JobScheduleID.</param>
        public static void DeleteJobSchedule(int jobScheduleID)
        {
            if (!JobSchedule.CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobSchedule.");
            DataPortal.Delete(new JobScheduleBase<JobSchedule>.JobScheduleCriteria(jobScheduleID));
        }
        /// <summary>
        /// Save changes to the database.
        /// </summary>
        /// <returns>The updated JobSchedule.</returns>
        public override JobSchedule Save()
        {
            // The checks run in order, and a deleted or new object that passes its own check still
            // needs edit permission to save.
            if (this.IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("User not authorized to remove JobSchedule.");
            else if (this.IsNew && !CanAddObject())
                throw new System.Security.SecurityException("User not authorized to add JobSchedule.");
            else if (!CanEditObject())
                throw new System.Security.SecurityException("User not authorized to update JobSchedule.");
            return base.Save();
        }
        #endregion

        #region "Static Methods"
        /// <summary>
        /// Hides object.Equals(object, object): both arguments must be JobSchedule instances, so
        /// two nulls give false here.
        /// </summary>
        public static bool Equals(object objA, object objB)
        {
            return objA is JobSchedule && objB is JobSchedule && objA.Equals(objB);
        }
        #endregion
        #region Event
        #endregion
        #region Delegate
        #endregion
    }
    #endregion
}
