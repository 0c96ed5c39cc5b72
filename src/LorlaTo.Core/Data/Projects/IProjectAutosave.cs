/*
 * A disposable autosave contract with a file path and an adjustable interval, wired to a source
 * through Initialize.
 */
using System;

namespace LorlaTo.Core.Data.Projects
{
    public interface IProjectAutosave : IDisposable
    {
        string FilePath { get; }
        TimeSpan TimeInterval { get; set; }

        void Initialize(IProjectAutosaveSource source);
        void UpdateBackup();
        void DeleteBackup();
    }
}
