/*
 * Static helpers for calendar and clock arithmetic: comparing hour and minute pairs, cutting dates
 * to midnight, shifting dates, counting days in a month and converting total minutes to and from
 * hours and minutes. The methods share no state, and the month tables are 1-based so a month
 * number indexes them directly.
 */
using System;

namespace BrireTor.CodeSchedule.Library.Util
{
    public class DateTimeUtil
    {
        /// <summary>
        /// Entry 0 is a placeholder, so months[1] is January and months[12] is December.
        /// </summary>
        public static string[] months = {"","January","February","March",
            "April","May","June","July","August",
            "September","October","November","December" };

        /// <summary>
        /// Common-year day counts by month number; GetDaysInMonth answers month 2 itself, so the 28
        /// here is never read.
        /// </summary>
        public static int[] daysInMonth = {0,31,28,31,30,31,30,31,31,30,31,30,31};

        /// <summary>
        /// Sunday-first initials, matching DayOfWeek numbering where Sunday is 0.
        /// </summary>
        public static string[] days = { "S", "M", "T", "W", "T", "F", "S" };

        public static int CompareTime(int Hour1,int Minute1,int Hour2,int Minute2)
        {
            // Builds hour followed by a two-digit minute, so 9:05 becomes 905 and 10:30 becomes
            // 1030; comparing these integers orders the times.
            string hourMinute1 = Hour1.ToString();
            hourMinute1 += Minute1.ToString().PadLeft(2, '0');

            string hourMinute2 = Hour2.ToString();
            hourMinute2 += Minute2.ToString().PadLeft(2, '0');

            int hourMinute1Value = Convert.ToInt32(hourMinute1);
            int hourMinute2Value = Convert.ToInt32(hourMinute2);

            return hourMinute1Value.CompareTo(hourMinute2Value);
        }
        public static DateTime GetToday()
        {
            DateTime now = DateTime.Now;

            return new DateTime(now.Year, now.Month, now.Day);
        }
        /// <summary>
        /// Add days,hours,minutes to date
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="Days"></param>
        /// <param name="Hours"></param>
        /// <param name="Minutes"></param>
        /// <returns></returns>
        public static DateTime AddTime(DateTime Date,double Days,double Hours,double Minutes)
        {
            // Applied as days, then hours, then minutes; fractional or negative amounts shift the
            // date the same way.
            Date = Date.AddDays(Days);
            Date = Date.AddHours(Hours);
            Date = Date.AddMinutes(Minutes);

            return Date;
        }

        public static int GetDaysInMonth(int month, int year)
        {
            // Check for leap year
            if (month == 2)
            {
                // A year not divisible by 4, or a century year not divisible by 400, is a common
                // year, so 1900 gives 28 and 2000 gives 29.
                if ((year % 4 != 0)  ||  (year % 100 == 0) &&  (year % 400 != 0))
                {
                    return 28;
                }
                else
                {
                    return 29;
                } 
            }

            // If not February
            return daysInMonth[month];
        }
        /// <summary>
        /// Parameter is 'minute'. How many hours and minutes does it convert to?
        /// </summary>
        /// <param name="TotalMinutes"></param>
        public static void CalcHoursMinutes(int TotalMinutes,out int Hours,out int Minutes)
        {
            Hours = 0;
            Minutes = 0;

            // Zero or negative input leaves both outputs at 0.
            if (TotalMinutes <= 0)
            {
                return;
            }

            if (TotalMinutes > 59)
            {
                // For example, 135 minutes gives 2 hours here and 15 minutes below, and anything
                // under 60 keeps the hour at 0.
                Hours = TotalMinutes / 60;
            }
            
            Minutes = TotalMinutes % 60;
        }
        /// <summary>
        /// Total minutes based on hours and minutes
        /// </summary>
        /// <param name="Hours"></param>
        /// <param name="Minutes"></param>
        /// <returns></returns>
        public static int CalcTotalMinutes(int Hours,int Minutes)
        {
            return Hours * 60 + Minutes;
        }

        public static DateTime GetMidnightDate(DateTime Value)
        {
            return new DateTime(Value.Year,Value.Month,Value.Day);
        }

    }
}
