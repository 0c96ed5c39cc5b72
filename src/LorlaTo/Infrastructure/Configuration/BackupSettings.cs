using System;
using System.ComponentModel;
using BaseFramework.Exceptions;
using LorlaTo.Configuration;


namespace LorlaTo.Infrastructure.Configuration
{
	/// <summary>
	/// Bridges backup settings with an app settings object.
	/// </summary>
	public sealed class BackupSettings : IBackupSettings, INotifyPropertyChanged
	{
		private readonly INotifyPropertyChanged m_Source;
		private readonly Func<bool> m_GetIsBackupsEnabled;
		private readonly Action<bool> m_SetIsBackupsEnabled;


		/// <summary>
		/// Occurs after the value of a property of the object changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Handlers attach straight to the source, so the sender and property names they get
			// are the source's, not this object's.
			add { m_Source.PropertyChanged += value; }
			remove { m_Source.PropertyChanged -= value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether automatic project backups are enabled.
		/// </summary>
		public bool IsBackupsEnabled
		{
			get { return m_GetIsBackupsEnabled(); }
			set { m_SetIsBackupsEnabled(value); }
		}


		/// <summary>
		/// Convenience overload that reads and writes AppSettings.IsBackupsEnabled and forwards its
		/// change notifications.
		/// </summary>
		public BackupSettings(AppSettings settings)
			: this(settings,
			       () => settings.IsBackupsEnabled,
			       value => { settings.IsBackupsEnabled = value; })
		{
		}


		public BackupSettings(INotifyPropertyChanged source,
		                      Func<bool> getIsBackupsEnabled,
		                      Action<bool> setIsBackupsEnabled)
		{
			if (source == null)
			{
				throw new ParameterException(nameof(source), source);
			}
			if (getIsBackupsEnabled == null)
			{
				throw new ParameterException(nameof(getIsBackupsEnabled), getIsBackupsEnabled);
			}
			if (setIsBackupsEnabled == null)
			{
				throw new ParameterException(nameof(setIsBackupsEnabled), setIsBackupsEnabled);
			}

			m_Source = source;
			m_GetIsBackupsEnabled = getIsBackupsEnabled;
			m_SetIsBackupsEnabled = setIsBackupsEnabled;
		}
	}
}
