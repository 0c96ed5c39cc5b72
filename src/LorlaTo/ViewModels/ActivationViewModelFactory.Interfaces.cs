/*
 * Contracts for key activation. The context looks up key info, activates, closes a window, opens
 * upgrade pages and shows a key info dump; the factory creates the view model from a License.
 */
using System.Threading.Tasks;
using System.Windows;
using LorlaTo.Core;
using LorlaTo.Core.Activation;

namespace LorlaTo.ViewModels
{
	public interface IActivationViewModelContext
	{
		bool IsDev { get; }

		Task<KeyInfo> GetKeyInfo (Key key);

		bool IsKeyLegacyPaid (KeyInfo info);

		Task<bool> ActivateUsingKey (Key key);

		void Close (Window window, bool result);

		void OpenLegacyUpgrade ();

		void OpenUpgrade (License license);

		void ShowKeyInfo (string dump);
	}

	public interface IActivationViewModelFactory
	{
		ActivationViewModel Create (License license);
	}
}
