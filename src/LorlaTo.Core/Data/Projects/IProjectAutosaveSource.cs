/*
 * Supplies the current project, makes copies of a project and exports a copy to a file path, with
 * cancellation.
 */
using System.Threading;

namespace LorlaTo.Core.Data.Projects
{
    public interface IProjectAutosaveSource
    {
        ProjectBase ProjectCurrent { get; }

        ProjectBase CreateProjectCopy(ProjectBase project);

        void ExportProjectCopy(ProjectBase project, string filepath, CancellationToken cancellationToken);
    }
}
