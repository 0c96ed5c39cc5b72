/*
 * Carries the name and description entered in the new project or building dialog.
 * NewProjectViewModel.TryShow builds it only after that dialog returns a true result.
 */
#region Usings
using BaseFramework.Exceptions;

#endregion

namespace LorlaTo.ViewModels {

	#region Public types
	public sealed class NewProjectDialogResult {

		#region Constructor/destructor
		public NewProjectDialogResult(string name, string description) {
			Name = name;
			Description = description;
		}
		#endregion

		#region Public & internal properties

		/// <summary>Name of project or building</summary>
		public string Name { get; }

		/// <summary>Description of building</summary>
		public string Description { get; }
		#endregion
	}
	#endregion
}
