using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Models.AppInfo;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Creates the About dialog view model.
	/// </summary>
	public interface IAboutViewModelFactory
	{
		AboutViewModel Create (License license);
	}
}
