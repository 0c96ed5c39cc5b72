/*
 * Settings contract with one backup switch whose changes raise PropertyChanged.
 */
using System.ComponentModel;

namespace LorlaTo.Configuration
{
	public interface IBackupSettings : INotifyPropertyChanged
	{
		#region Public Properties

		bool IsBackupsEnabled { get; set; }

		#endregion
	}
}
