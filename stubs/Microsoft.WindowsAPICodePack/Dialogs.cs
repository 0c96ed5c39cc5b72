// Stand-in for the Windows API Code Pack's common file dialogs (Microsoft.WindowsAPICodePack.Shell), which
// Navigator opens; NuGet serves no such package. It shows the framework's own open, save and folder
// dialogs; a dialog's extra check box keeps the value it was given.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    /// <summary>
    /// A filter: a display name and the extensions it lists ("*.csv;*.txt" gives csv and txt).
    /// </summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            Extensions = new Collection<string>();
            foreach (var extension in extensionList.Split(',', ';'))
            {
                var value = extension.Trim().Replace("*.", null);
                var dot = value.IndexOf('.');
                Extensions.Add(dot < 0 ? value : value.Substring(dot + 1));
            }
        }

        public string DisplayName { get; set; }

        public Collection<string> Extensions { get; }

        internal string ToFilterString()
        {
            var pattern = string.Join(";", Extensions.Select(o => "*." + o));
            return $"{DisplayName} ({pattern})|{pattern}";
        }
    }

    public class CommonFileDialogFilterCollection : Collection<CommonFileDialogFilter>
    {
    }

    public class CommonFileDialogControlCollection<T> : Collection<T> where T : CommonFileDialogControl
    {
    }

    /// <summary>
    /// What both dialogs share. The framework's dialogs have no place for added controls, so these
    /// keep the state they were given.
    /// </summary>
    public abstract class CommonFileDialog : IDisposable
    {
        public bool RestoreDirectory { get; set; }

        /// <summary>
        /// ShowPlacesList is stored but never passed to any dialog in this stub, so the places pane
        /// shows as the framework's dialog shows it; in the Code Pack this setting hides or shows
        /// that pane.
        /// </summary>
        public bool ShowPlacesList { get; set; } = true;

        public string DefaultExtension { get; set; }

        /// <summary>
        /// In this stub FileName reads null before a dialog is accepted, and keeps the last
        /// accepted name after a cancel; the Code Pack throws InvalidOperationException in both
        /// cases.
        /// </summary>
        public string FileName { get; protected set; }

        public CommonFileDialogFilterCollection Filters { get; } = new CommonFileDialogFilterCollection();

        public CommonFileDialogControlCollection<CommonFileDialogControl> Controls { get; } = new CommonFileDialogControlCollection<CommonFileDialogControl>();

        public abstract CommonFileDialogResult ShowDialog(Window ownerWindow);

        public CommonFileDialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        protected CommonFileDialogResult Show(Microsoft.Win32.FileDialog dialog, Window ownerWindow)
        {
            dialog.RestoreDirectory = RestoreDirectory;
            dialog.DefaultExt = DefaultExtension ?? string.Empty;
            dialog.FileName = FileName ?? string.Empty;
            dialog.Filter = string.Join("|", Filters.Select(o => o.ToFilterString()));
            if (dialog.ShowDialog(ownerWindow) == true)
            {
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }

            return CommonFileDialogResult.Cancel;
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike the Code Pack, which releases the native
        /// dialog it holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public override CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            if (!IsFolderPicker)
            {
                return Show(new Microsoft.Win32.OpenFileDialog { Multiselect = Multiselect }, ownerWindow);
            }

            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                var owner = ownerWindow == null ? null : new System.Windows.Forms.NativeWindow();
                owner?.AssignHandle(new System.Windows.Interop.WindowInteropHelper(ownerWindow).Handle);
                var result = dialog.ShowDialog(owner);
                owner?.ReleaseHandle();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }

                return CommonFileDialogResult.Cancel;
            }
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public string DefaultFileName { get; set; }

        public bool AlwaysAppendDefaultExtension { get; set; }

        public bool OverwritePrompt { get; set; } = true;

        public override CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            FileName = DefaultFileName;
            var result = Show(new Microsoft.Win32.SaveFileDialog { OverwritePrompt = OverwritePrompt, AddExtension = true }, ownerWindow);
            if (result == CommonFileDialogResult.Ok && AlwaysAppendDefaultExtension && !string.IsNullOrEmpty(DefaultExtension) &&
                !FileName.EndsWith("." + DefaultExtension, StringComparison.OrdinalIgnoreCase))
            {
                FileName += "." + DefaultExtension;
            }

            return result;
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Dialogs.Controls
{
    public abstract class CommonFileDialogControl
    {
        public string Text { get; set; }
    }

    public class CommonFileDialogCheckBox : CommonFileDialogControl
    {
        public CommonFileDialogCheckBox(string text, bool isChecked)
        {
            Text = text;
            IsChecked = isChecked;
        }

        public bool IsChecked { get; set; }
    }
}
