/*
 * Declares project file handling for one file extension: import returns a ProjectBase and takes a
 * purpose, an optional token and an optional progress reporter. Export writes to a path, and
 * rename takes names, a time and a Guid.
 */
using BaseFramework.Modeling.Scenarios;
using System;
using System.Threading;

namespace LorlaTo.Core.Data.Projects
{
    public interface IProjectFormatter
    {
        string FileExtension { get; }

        ProjectBase ImportProject(string filepath, ProjectManagementBase management, Card card, CancellationToken? token, ProjectImportPurposeType purpose, IProgress<Double> progress = null);
        void ExportProject(ProjectBase project, string filepath, CancellationToken? token);

        void RenameProject(string origin, string target, string oldName, string newName, DateTime time, Guid guid, CancellationToken token);
    }
}
