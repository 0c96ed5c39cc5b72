/*
 * Contract for copying a project from origin to target, or updating its project, zone and snapshot
 * parts.
 */
using System.Threading;

namespace LorlaTo.Core.Data.Projects
{
  public interface IProjectManagement
  {
    /// <summary>
    /// Delegate with the same parameters as UpdateProject, so that method can be passed as a value.
    /// </summary>
    public delegate void UpdateProjectDelegate(string origin, string target, UpdatingPart? project, UpdatingPart? zone,
                                               UpdatingPart? snapshot, CancellationToken? token);

    void CopyProject(string origin, string target, CancellationToken? token);

    void UpdateProject(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot,
                       CancellationToken? token);
  }
}
