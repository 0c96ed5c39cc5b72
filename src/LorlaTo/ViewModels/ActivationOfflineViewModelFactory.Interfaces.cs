/*
 * Contracts for offline activation. The context saves a key request, activates from a response and
 * closes a window; the factory builds the view model from a key.
 */
using System.Threading.Tasks;
using System.Windows;
using LorlaTo.Core;
using LorlaTo.Core.Activation;

namespace LorlaTo.ViewModels
{
	public interface IActivationOfflineViewModelContext
	{
		Task SaveRequest (Key key);

		Task<bool> ActivateUsingResponse ();

		void Close (Window window, bool result);
	}

	public interface IActivationOfflineViewModelFactory
	{
		ActivationOfflineViewModel Create (Key key);
	}
}
