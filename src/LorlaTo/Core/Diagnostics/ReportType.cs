/*
 * Kinds of report: a crash report or a feedback report.
 */
using System.IO.Compression;
using System.Net.Http;

namespace LorlaTo.Core.Diagnostics
{
    public enum ReportType
    {
        Crash,
        Feedback,
    }
}
