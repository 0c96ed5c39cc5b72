/*
 * Exposes the backup-enabled setting of IBackupSettings and a command that opens the backup
 * directory. The constructor subscribes to the settings' PropertyChanged and passes on the
 * matching change under this class's property name. Dispose removes that subscription once, and
 * after it the command is disabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Configuration;

namespace LorlaTo.ViewModels
{
  public class PrefsBackupViewModel : ViewModel, IDisposable
  {
    private Boolean m_IsDisposed;
    private readonly IPrefsBackupDirectory m_BackupDirectory;
    private readonly IBackupSettings m_Settings;

    public Boolean IsBackupEnabled
    {
      get { return m_Settings.IsBackupsEnabled; }
      // No change is raised here; it arrives through BackupSettings_PropertyChanged when the
      // settings object raises its own.
      set { m_Settings.IsBackupsEnabled = value; }
    }

    public ICommand OpenDocumentsFolderCommand
    {
      get
      {
        Operation execute = delegate ()
        {
          if (!m_IsDisposed)
          {
            m_BackupDirectory.Open();
          }
        };
        Condition canExecute = () => !m_IsDisposed;
        return Cmd.Create(execute, canExecute);
      }
    }

    public PrefsBackupViewModel(IPrefsBackupDirectory backupDirectory, IBackupSettings settings)
      : base()
    {
      if (backupDirectory == null)
        throw new ParameterException(nameof(backupDirectory), backupDirectory);
      if (settings == null)
        throw new ParameterException(nameof(settings), settings);

      m_IsDisposed = false;
      m_BackupDirectory = backupDirectory;
      m_Settings = settings;

      m_Settings.PropertyChanged += BackupSettings_PropertyChanged;
    }
    public void Dispose()
    {
      if (!m_IsDisposed)
      {
        // Removing the handler stops the settings object from keeping this view model alive and
        // from calling into it later.
        m_Settings.PropertyChanged -= BackupSettings_PropertyChanged;
        m_IsDisposed = true;
      }
    }
    private void BackupSettings_PropertyChanged(Object sender, PropertyChangedEventArgs args)
    {
      // The settings name IsBackupsEnabled differs from this class's IsBackupEnabled, so the
      // change is raised again under the local name.
      if (args.PropertyName == nameof(m_Settings.IsBackupsEnabled))
        RaisePropertyChangedEvent(nameof(IsBackupEnabled));
    }

  }
}
