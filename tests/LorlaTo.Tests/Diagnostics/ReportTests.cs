/*
 * Checks the two Report factories. A crash report carries the version as a dotted string and the
 * exception chain rendered outer exception first, with its stack trace. A feedback report has an
 * empty exception, no error flag and the same shell as a crash report. Both factories reject null
 * arguments with ParameterException.
 */
using System;
using BaseFramework.Exceptions;
using LorlaTo.Core.Diagnostics;
using Xunit;

namespace LorlaTo.Tests.Diagnostics
{
    public class ReportTests
    {
        private static readonly Version s_Version = new Version(3, 1, 2, 7);

        [Fact]
        public void CrashReportCarriesTheExceptionChainOuterFirst()
        {
            Exception exception;
            try
            {
                // Throwing and catching, rather than only constructing the exception, gives it a
                // stack trace, which is why the test method's name is expected in the rendered
                // text.
                throw new InvalidOperationException("outer", new ArgumentException("inner"));
            }
            catch (Exception caught)
            {
                exception = caught;
            }

            // as App does on an unhandled exception
            var report = Report.CreateCrashReport(s_Version, exception);

            Assert.Equal("crash", report.Description);
            Assert.Equal("3.1.2.7", report.Version);
            Assert.True(report.IsErrorOccurred);
            var outer = report.Exception.IndexOf("[InvalidOperationException]: outer", StringComparison.Ordinal);
            var inner = report.Exception.IndexOf("[ArgumentException]: inner", StringComparison.Ordinal);
            // The outer exception must open the text at index 0 and the inner one must follow it;
            // the report text serves as the failure message.
            Assert.True(outer == 0 && inner > outer, report.Exception);
            Assert.Contains(nameof(CrashReportCarriesTheExceptionChainOuterFirst), report.Exception);
            Assert.Null(report.Log);
        }

        [Fact]
        public void FeedbackReportHasAnEmptyExceptionAndNoError()
        {
            // as the main and inspector view models do on "feedback"
            var report = Report.CreateFeedbackReport(s_Version);

            Assert.Equal("feedback", report.Description);
            Assert.False(report.IsErrorOccurred);
            // Empty string, not null, so the exception section still exists in a feedback report.
            Assert.Equal(string.Empty, report.Exception);
            Assert.Equal(report.Shell, Report.CreateCrashReport(s_Version, new Exception()).Shell);
        }

        [Fact]
        public void FactoriesRejectAMissingVersionOrException()
        {
            Assert.Throws<ParameterException>(() => Report.CreateCrashReport(null, new Exception()));
            Assert.Throws<ParameterException>(() => Report.CreateCrashReport(s_Version, null));
            Assert.Throws<ParameterException>(() => Report.CreateFeedbackReport(null));
        }
    }
}
