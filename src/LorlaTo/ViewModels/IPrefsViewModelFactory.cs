/*
 * Factory contract creating a PrefsViewModel without arguments.
 */
using LorlaTo.Configuration;

namespace LorlaTo.ViewModels
{
	public interface IPrefsViewModelFactory
	{
		PrefsViewModel Create ();
	}
}
