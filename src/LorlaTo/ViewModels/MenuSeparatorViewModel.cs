/*
 * Marks a separator position in a menu list and carries no state.
 */
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels {

	#region Public & internal types
	public class MenuSeparatorViewModel : ViewModel {

		#region Constructor/destructor
		public MenuSeparatorViewModel() {
		}
		#endregion
	}
	#endregion
}
