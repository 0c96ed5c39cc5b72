using System.Collections.Generic;
using System.Threading;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Provides an interface for single format of project files.
    /// </summary>
    public interface IProjectFormatter
    {
        /// <summary>
        /// Gets the format's file extension.
        /// </summary>
        string FileExtension { get; }

        /// <summary>
        /// Imports the project from the specified file.
        /// </summary>
        /// <param name="filepath">The file path.</param>
        /// <param name="token">The cancellation token.</param>
        /// <param name="zones">The list of zones of the project to read.</param>
        /// <returns>A tuple of project and errors.</returns>
        (Project project, ImportProjectErrorType errorType) ImportProject(string filepath, CancellationToken? token, IEnumerable<string> zones = null);

        /// <summary>
        /// Exports the specified project to the file.
        /// </summary>
        /// <param name="project">The project to store.</param>
        /// <param name="filepath">The file path.</param>
        /// <param name="token">The cancellation token.</param>
        void ExportProject(Project project, string filepath, CancellationToken? token);

        /// <summary>
        /// Copies the project and updates only saved pieces of project structure.
        /// </summary>
        /// <param name="origin">The file path to copy from.</param>
        /// <param name="target">The file path to copy to.</param>
        /// <param name="token">The cancellation token.</param>
        void CopyProject(string origin, string target, CancellationToken? token);

        /// <summary>
        /// Updates the specified project file's parts and writes the result to the target file.
        /// </summary>
        /// <param name="origin">The file path to copy from.</param>
        /// <param name="target">The file path to copy to.</param>
        /// <param name="project">The flags - project's fields to update.</param>
        /// <param name="zone">The flags - zone's fields to update.</param>
        /// <param name="snapshot">The flags - fields of snapshots to update.</param>
        /// <param name="token">The cancellation token.</param>
        void UpdateProject(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot, CancellationToken? token);
    }
}
