/*
 * Alias preferences context extending the alias callbacks with request creation, begin editing,
 * confirm clearing, and import or export of an AliasStorage.
 */
using LorlaTo.Base.Entities;

namespace LorlaTo.ViewModels
{
	public interface IPrefsAliasesViewModelContext : IAliasViewModelContext
	{
		bool RequestAliasCreation ();

		void BeginEdit (object target, AliasViewModel alias);

		bool ConfirmClear ();

		AliasStorage ImportAliases ();

		void ExportAliases (AliasStorage storage);
	}
}
