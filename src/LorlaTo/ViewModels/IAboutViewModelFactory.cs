/*
 * Factory contract creating an AboutViewModel for a given License.
 */
using LorlaTo.Core;
using LorlaTo.Core.Activation;

namespace LorlaTo.ViewModels
{
	public interface IAboutViewModelFactory
	{
		AboutViewModel Create (License license);
	}
}
