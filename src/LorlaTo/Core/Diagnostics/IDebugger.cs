/*
 * Contract for a logger that raises a Logged event, exposes an importance Level and Content, and
 * manages a repository.
 */
using System;

namespace LorlaTo.Core.Diagnostics
{
    interface IDebugger : ILogger, IDisposable
    {
        event LogEventHandler Logged;

        ImportanceType Level { get; set; }
        string Content { get; }

        void InitRepository();
        void CloseRepository(bool reset = false);
        string CreateRepositorySummary();
    }
}
