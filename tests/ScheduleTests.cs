/*
 * Checks how JobSchedule.SetNextScheduledDateTime derives the next run from frequency, start date,
 * start time, day fields and last run, and how ScheduledToRun decides a schedule is due. Each test
 * gets a fresh instance, which connects and creates one job that all its schedules belong to.
 * NewSchedule saves an enabled schedule before any calculation. StartTime is an hhmm number: 1430
 * gives 14:30 and 615 gives 06:15.
 */
using System;
using BrireTor.CodeSchedule.Library;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    public class ScheduleTests
    {
        private readonly Job m_oJob;

        public ScheduleTests()
        {
            TestDatabase.Connect();
            m_oJob = DatabaseTests.NewJob("Schedule rules");
        }

        private JobSchedule NewSchedule(EnumFrequencyType frequency, DateTime startDate, int startTime)
        {
            JobSchedule schedule = JobSchedule.NewJobSchedule();
            schedule.JobID = m_oJob.JobID;
            schedule.Name = frequency.ToString();
            schedule.FrequencyTypeCode = (int)frequency;
            schedule.StartDate = startDate;
            schedule.StartTime = startTime;
            schedule.IsEnabled = true;
            schedule.Save();
            return schedule;
        }

        [Fact]
        public void OnceRunsAtItsStart()
        {
            JobSchedule schedule = NewSchedule(EnumFrequencyType.Once, new DateTime(2030, 5, 6, 8, 0, 0), 1430);
            schedule.SetNextScheduledDateTime();
            Assert.Equal(new DateTime(2030, 5, 6, 14, 30, 0), schedule.NextScheduledDateTime);
            // Reading the schedule back shows the calculated time is also stored.
            Assert.Equal(schedule.NextScheduledDateTime, JobSchedule.GetJobSchedule(schedule.JobScheduleID).NextScheduledDateTime);
        }

        [Fact]
        public void DailyRunsAtItsTime()
        {
            JobSchedule late = NewSchedule(EnumFrequencyType.Daily, new DateTime(2020, 1, 1), 2359);
            // At 23:59 today's minute is already taken, so the expected run moves to tomorrow.
            DateTime lateDay = DateTime.Now.Hour == 23 && DateTime.Now.Minute == 59 ? DateTime.Today.AddDays(1) : DateTime.Today;
            late.SetNextScheduledDateTime();
            Assert.Equal(lateDay.AddHours(23).AddMinutes(59), late.NextScheduledDateTime);

            // at its start minute it has had today's run: it gets tomorrow
            DateTime now;
            JobSchedule current;
            // If the clock passes into a new minute during the calculation, the loop repeats so
            // the expected time uses the same minute as the schedule.
            do
            {
                now = DateTime.Now;
                current = NewSchedule(EnumFrequencyType.Daily, new DateTime(2020, 1, 1), now.Hour * 100 + now.Minute);
                current.SetNextScheduledDateTime();
            }
            while (DateTime.Now.Minute != now.Minute);
            Assert.Equal(now.Date.AddDays(1).AddHours(now.Hour).AddMinutes(now.Minute), current.NextScheduledDateTime);

            // A start date ahead of today gives its first run on that date at 06:15.
            JobSchedule future = NewSchedule(EnumFrequencyType.Daily, new DateTime(2031, 3, 4), 615);
            future.SetNextScheduledDateTime();
            Assert.Equal(new DateTime(2031, 3, 4, 6, 15, 0), future.NextScheduledDateTime);
        }

        [Fact]
        public void DailyRepeatingFollowsItsLastRun()
        {
            JobSchedule schedule = NewSchedule(EnumFrequencyType.Daily, new DateTime(2020, 1, 1), 0);
            schedule.IsRepeating = true;
            schedule.RepeatingFrequency = 15;
            DateTime lastRan = DateTime.Now.AddMinutes(-5);
            schedule.LastRanDateTime = lastRan;
            schedule.SetNextScheduledDateTime();
            // Five minutes after the last run plus the 15-minute repeat gives ten minutes from
            // now.
            Assert.Equal(lastRan.AddMinutes(15), schedule.NextScheduledDateTime);

            // overdue: it runs now
            schedule.LastRanDateTime = DateTime.Now.AddMinutes(-30);
            DateTime before = DateTime.Now;
            schedule.SetNextScheduledDateTime();
            // Thirty minutes back plus 15 is already past, so the next run is set to the current
            // time.
            Assert.InRange(schedule.NextScheduledDateTime, before, DateTime.Now);
        }

        [Fact]
        public void WeeklyRunsOnItsDays()
        {
            // Indexed by the DayOfWeek number, so Sunday (0) takes the first letter; each schedule
            // lists only the day 1 to 6 days ahead and must land on it.
            string letters = "NMTWRFS";
            for (int days = 1; days < 7; days++)
            {
                DateTime day = DateTime.Today.AddDays(days);
                JobSchedule schedule = NewSchedule(EnumFrequencyType.Weekly, new DateTime(2020, 1, 1), 2359);
                schedule.DayOfWeek = letters[(int)day.DayOfWeek].ToString();
                schedule.SetNextScheduledDateTime();
                Assert.Equal(day.AddHours(23).AddMinutes(59), schedule.NextScheduledDateTime);
            }
        }

        [Fact]
        public void MonthlyFallsOnTheMonthsLastDay()
        {
            JobSchedule schedule = NewSchedule(EnumFrequencyType.Monthly, new DateTime(2031, 2, 10), 930);
            schedule.DayOfMonth = 31;
            schedule.SetNextScheduledDateTime();
            // Day 31 does not exist in a 28-day February, so the run falls on the 28th.
            Assert.Equal(new DateTime(2031, 2, 28, 9, 30, 0), schedule.NextScheduledDateTime);

            JobSchedule passed = NewSchedule(EnumFrequencyType.Monthly, new DateTime(2031, 2, 10), 930);
            passed.DayOfMonth = 5;
            passed.SetNextScheduledDateTime();
            // Day 5 is before the start day 10, so the first run is the 5th of the next month.
            Assert.Equal(new DateTime(2031, 3, 5, 9, 30, 0), passed.NextScheduledDateTime);
        }

        [Fact]
        public void EndDateInThePastSetsNoRun()
        {
            JobSchedule schedule = NewSchedule(EnumFrequencyType.Daily, new DateTime(2020, 1, 1), 800);
            schedule.EndDate = new DateTime(2020, 6, 1);
            schedule.SetNextScheduledDateTime();
            // An end date already passed gives DateTime.MinValue, meaning no next run.
            Assert.Equal(DateTime.MinValue, schedule.NextScheduledDateTime);
        }

        [Fact]
        public void ScheduledToRunWithinItsMinute()
        {
            JobSchedule schedule = NewSchedule(EnumFrequencyType.Daily, new DateTime(2020, 1, 1), 800);
            schedule.NextScheduledDateTime = DateTime.Now.AddSeconds(-10);
            // With no last run, a next time ten seconds past is due.
            Assert.True(schedule.ScheduledToRun());

            schedule.LastRanDateTime = DateTime.Now.AddSeconds(-30);
            // A run 30 seconds ago counts as already run for this slot.
            Assert.False(schedule.ScheduledToRun());

            schedule.LastRanDateTime = DateTime.Now.AddHours(-1);
            schedule.NextScheduledDateTime = DateTime.Now.AddMinutes(-2);
            // Two minutes past is outside the window, as is two minutes ahead.
            Assert.False(schedule.ScheduledToRun());
            schedule.NextScheduledDateTime = DateTime.Now.AddMinutes(2);
            Assert.False(schedule.ScheduledToRun());
        }
    }
}
