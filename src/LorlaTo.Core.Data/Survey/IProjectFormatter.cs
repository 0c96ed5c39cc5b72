/*
 * Declares the operations a project file format supplies: import returns the project paired with
 * an error value, export writes a project to a path, and copy and update work between an origin
 * and a target path.
 */
using System.Threading;


namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Project file formatter
	/// </summary>
	public interface IProjectFormatter
	{
        string FileExtension { get; }

		/// <summary>
		/// Import project
		/// </summary>
		(Project Project, ImportProjectErrorType ErrorInfo) ImportProject(string filepath, CancellationToken? token = null, System.Collections.Generic.IEnumerable<string> zones = null);

		/// <summary>
		/// Export project
		/// </summary>
		void ExportProject(Project project, string filepath, CancellationToken? token = null);

        void CopyProject(string origin, string target, CancellationToken? token);

        /// <summary>
        /// Each of the three update parts is nullable, so a caller may pass any combination of
        /// them.
        /// </summary>
        void UpdateProject(string origin, string target, LorlaTo.Core.Data.Projects.UpdatingPart? project, LorlaTo.Core.Data.Projects.UpdatingPart? zone, LorlaTo.Core.Data.Projects.UpdatingPart? snapshot, CancellationToken? token);
	}
}
