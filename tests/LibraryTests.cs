/*
 * Tests library pieces that need no database: the job validation rules, the exception handler
 * registry keyed by application name, and the date and time helpers.
 */
using System;
using BrireTor.CodeSchedule.Library;
using BrireTor.CodeSchedule.Library.Util;
using Csla.Validation;
using Xunit;

namespace BrireTor.CodeSchedule.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void JobValidation()
        {
            Job job = Job.NewJob();
            job.Name = "";
            job.Description = "";
            Assert.False(job.IsValid);
            // Saving a job with broken rules is expected to throw ValidationException instead of
            // writing.
            Assert.Throws<ValidationException>(() => job.Save());

            // 256 characters is one past the 255-character limit that the broken rule names.
            job.Name = new string('x', 256);
            job.Description = "nightly";
            Assert.Contains("Name can not exceed 255", job.GetBrokenRules());

            job.Name = "Nightly";
            Assert.True(job.IsValid);
            // With no broken rules, GetBrokenRules gives an empty string.
            Assert.Equal(string.Empty, job.GetBrokenRules());
        }

        [Fact]
        public void ExceptionHandlerByApplicationName()
        {
            Exception handled = null;
            // Handlers are stored under an application name. An unknown name gives null, and
            // ClearHandler removes the named one.
            ExceptionHandler.InitializeHandler(ex => handled = ex, "Runner");
            ExceptionHandler.GetHandler("Runner").HandleException(new Exception("boom"));
            Assert.Equal("boom", handled.Message);
            Assert.Null(ExceptionHandler.GetHandler("Other"));

            ExceptionHandler.ClearHandler("Runner");
            Assert.Null(ExceptionHandler.GetHandler("Runner"));
        }

        [Fact]
        public void DateTimeUtilRules()
        {
            // Compares hour and minute pairs: zero when they are equal, negative when the first is
            // earlier, and positive when it is later.
            Assert.Equal(0, DateTimeUtil.CompareTime(9, 5, 9, 5));
            Assert.True(DateTimeUtil.CompareTime(9, 5, 10, 0) < 0);
            Assert.True(DateTimeUtil.CompareTime(13, 0, 9, 59) > 0);

            // 1900 is divisible by 100 but not by 400, so it has no leap day. 2000 is divisible by
            // 400, so it does.
            Assert.Equal(29, DateTimeUtil.GetDaysInMonth(2, 2024));
            Assert.Equal(28, DateTimeUtil.GetDaysInMonth(2, 1900));
            Assert.Equal(29, DateTimeUtil.GetDaysInMonth(2, 2000));
            Assert.Equal(28, DateTimeUtil.GetDaysInMonth(2, 2023));
            Assert.Equal(30, DateTimeUtil.GetDaysInMonth(4, 2023));

            int hours, minutes;
            // 135 minutes splits into 2 hours and 15 minutes. A negative input is expected to give
            // hours and minutes that sum to zero.
            DateTimeUtil.CalcHoursMinutes(135, out hours, out minutes);
            Assert.Equal(2, hours);
            Assert.Equal(15, minutes);
            DateTimeUtil.CalcHoursMinutes(-5, out hours, out minutes);
            Assert.Equal(0, hours + minutes);
        }
    }
}
