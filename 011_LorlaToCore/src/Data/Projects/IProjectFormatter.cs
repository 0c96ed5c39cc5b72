using System.Collections.Generic;
using System.Threading;

namespace LorlaTo.Core.Data.Projects
{
   /// <summary>
   /// Interface for working with project in some format
   /// </summary>
   public interface IProjectFormatter
   {
      /// <summary>
      /// Gets project file extension.
      /// </summary>
      string FileExtension { get; }

      /// <summary>
      /// Imports project to the application.
      /// </summary>
      /// <param name="filepath">File to import.</param>
      /// <param name="management">Project management.</param>
      /// <param name="zones">Collection of zone raw names to import.</param>
      /// <param name="token">Cancellation token to cancel ongoing task.</param>
      /// <returns>Imported project or null if project can't be imported.</returns>
      ProjectBase ImportProject(string filepath, ProjectManagementBase management, IEnumerable<string> zones, CancellationToken? token);

      /// <summary>
      /// Exports project as one of the supported formats.
      /// </summary>
      /// <param name="project">Project to export.</param>
      /// <param name="filepath">Full path to a created file.</param>
      /// <param name="token">Cancellation token to cancel ongoing task.</param>
      void ExportProject(ProjectBase project, string filepath, CancellationToken? token);

      /// <summary>
      /// Copies specified project to destination.
      /// </summary>
      /// <param name="origin">Origin project path.</param>
      /// <param name="target">Target path to copy project to.</param>
      /// <param name="token">Cancellation token to cancel ongoing task.</param>
      void CopyProject(string origin, string target, CancellationToken? token);

      /// <summary>
      /// Updates target project by copying updating part to origin project.
      /// </summary>
      /// <param name="origin">Origin project to update target.</param>
      /// <param name="target">Target project to update origin.</param>
      /// <param name="project">Project part to update: origin to target or target to origin.</param>
      /// <param name="zone">Zone part to update: origin to target or target to origin.</param>
      /// <param name="snapshot">Snapshot part to update: origin to target or target to origin.</param>
      /// <param name="token">Cancellation token to cancel ongoing task.</param>
      void UpdateProject(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot, CancellationToken? token);
   }
}
