/*
 * Single-method contract for opening the backup directory.
 */
namespace LorlaTo.ViewModels
{
	public interface IPrefsBackupDirectory
	{
		void Open ();
	}
}
