using System;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Diagnostics.Data;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;
using LorlaTo.Views;

namespace LorlaTo.Core
{
    /// <summary>
    /// Router.
    /// </summary>
    public abstract class Router : Notifying
    {
        /// <summary>
        /// Debug.
        /// </summary>
        protected readonly IDebug m_Debug;

        /// <summary>
        /// Window shortcut.
        /// </summary>
        public abstract bool OpenStartWindow();

        /// <summary>
        /// Window shortcut.
        /// </summary>
        /// <param name="args">
        /// Window start arguments.
        /// </param>
        public abstract void OpenMainWindow(params string[] args);

        /// <summary>
        /// Router initialization.
        /// </summary>
        protected Router(IDebug debug = null)
        {
            m_Debug = debug;
            // The router subscribes to a static event and never unsubscribes, so every router
            // instance stays reachable and each one opens the browser when a hyperlink requests a
            // URI.
            HyperlinksFinder.UriRequested += HyperlinksFinder_UriRequested;
        }

        /// <summary>
        /// Returns the first window owning the current window.
        /// </summary>
        /// <returns>
        /// Window's owner.
        /// </returns>
        private Window GetFirstPossibleOwner()
        {
            // Walks down the chain of first owned windows from the main window, so a new window is
            // owned by the deepest one and appears above any dialog that is already open. The
            // result is null when no main window is set.
            Window owner = Application.Current.MainWindow;
            while (owner is not null && 0 < owner.OwnedWindows.Count)
            {
                owner = owner.OwnedWindows[0];
            }
            return owner;
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <typeparam name="TView">
        /// View type.
        /// </typeparam>
        /// <param name="model">
        /// View model.
        /// </param>
        /// <exception cref="RuntimeException">
        /// An error occurred while creating or opening the window.
        /// </exception>
        public void OpenWindow<TView>(object model = null) where TView : Window
        {
            // WPF windows must be created on the dispatcher thread. A call from any other thread
            // is marshalled there synchronously, and the method returns once the window has been
            // shown.
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                Application.Current.Dispatcher.Invoke(new Action<object>(OpenWindow<TView>), model);
                return;
            }

            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Creating and opening the \"{typeof(TView).Name}\" window.");
                var owner = GetFirstPossibleOwner();
                // Activator.CreateInstance requires TView to have a public parameterless
                // constructor. Otherwise the failure is wrapped in the RuntimeException below.
                var wnd = Activator.CreateInstance<TView>();
                wnd.DataContext = model;
                wnd.Owner = owner;
                wnd.WindowStartupLocation = owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
                // Owned windows are hidden from the taskbar by default, so this modeless window is
                // put back there explicitly.
                wnd.ShowInTaskbar = true;
                wnd.Show();
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Error, ex);
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <typeparam name="TView">
        /// View type.
        /// </typeparam>
        /// <param name="model">
        /// View model.
        /// </param>
        /// <exception cref="RuntimeException">
        /// An error occurred while creating or opening the window.
        /// </exception>
        public bool OpenDialogWindow<TView>(object model = null) where TView : Window
        {
            bool result;
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                // Dispatcher.Invoke returns object, so the boxed bool has to be unboxed.
                // Exceptions thrown on the UI thread come back to this caller.
                result = (bool)Application.Current.Dispatcher.Invoke(new Func<object, bool>(OpenDialogWindow<TView>), model);
            }
            else
            {
                try
                {
                    m_Debug?.Log(ImportanceType.Debug, $"Creating and opening the \"{typeof(TView).Name}\" window as dialog.");
                    var owner = GetFirstPossibleOwner();
                    var wnd = Activator.CreateInstance<TView>();
                    wnd.DataContext = model;
                    wnd.Owner = owner;
                    wnd.WindowStartupLocation = owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
                    // ShowDialog returns null when the window closes without a DialogResult. That
                    // case is counted as false.
                    result = wnd.ShowDialog().GetValueOrDefault();
                    m_Debug?.Log(ImportanceType.Debug, $"Dialog result: {result}.");
                }
                catch (Exception ex)
                {
                    m_Debug?.Log(ImportanceType.Error, ex);
                    throw new RuntimeException(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <param name="model">
        /// View model.
        /// </param>
        /// <exception cref="ParameterException">
        /// One or several parameters are null or not valid.
        /// </exception>
        public DgBoxButtonResult OpenDgBox(DgBoxViewModel model)
        {
            if (model is null)
            {
                throw new ParameterException(nameof(model), model);
            }

            DgBoxButtonResult result;
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                // The call is re-entered on the UI thread. The cast is valid because the delegate
                // returns DgBoxButtonResult.
                result = (DgBoxButtonResult)Application.Current.Dispatcher.Invoke(new Func<DgBoxViewModel, DgBoxButtonResult>(OpenDgBox), model);
            }
            else
            {
                m_Debug?.Log(ImportanceType.Debug, $"Creating and opening the {nameof(DgBoxWindow)} as dialog window.");
                try
                {
                    var owner = GetFirstPossibleOwner();
                    var window = new DgBoxWindow { DataContext = model, Owner = owner, WindowStartupLocation = owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner };
                    window.ShowDialog();
                }
                catch (Exception ex)
                {
                    // Unlike OpenWindow, a failure here is only logged and not rethrown. The
                    // caller still gets whatever model.Result holds, which may be its initial
                    // value if the window never opened.
                    m_Debug?.Log(ImportanceType.Error, ex, $"An error occurred while creating and opening the {nameof(DgBoxWindow)}.");
                }
                // The result is read from the model, not from the window, so it is available even
                // when ShowDialog failed.
                result = model.Result;
                m_Debug?.Log(ImportanceType.Debug, $"Result of the {nameof(DgBoxWindow)} is {result}.");
            }
            return result;
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <param name="caption">
        /// View caption.
        /// </param>
        /// <param name="message">
        /// Message text.
        /// </param>
        /// <param name="description">
        /// Description text.
        /// </param>
        /// <param name="indeterminate">
        /// Flag indicating that the progress of the work is indefinite.
        /// </param>
        /// <param name="cts">
        /// Source of the cancellation of the work.
        /// </param>
        /// <param name="operation">
        /// Operation for execution.
        /// </param>
        /// <param name="arguments">
        /// Operation arguments.
        /// </param>
        /// <exception cref="ParameterException">
        /// One or several parameters are null or not valid.
        /// </exception>
        public WaitResult OpenWaitWindow(string caption, string message, string description, bool indeterminate, CancellationTokenSource cts, Delegate operation, params object[] arguments)
        {
            // The caption must be non-empty, but an empty message or description is accepted. Only
            // null is rejected for those two.
            if (string.IsNullOrEmpty(caption))
            {
                throw new ParameterException(nameof(caption), caption);
            }
            if (message is null)
            {
                throw new ParameterException(nameof(message), message);
            }
            if (description is null)
            {
                throw new ParameterException(nameof(description), description);
            }
            if (operation is null)
            {
                throw new ParameterException(nameof(operation), operation);
            }
            if (arguments is null)
            {
                throw new ParameterException(nameof(arguments), arguments);
            }

            return OpenWaitWindow(new WaitViewModel(caption, message, description, indeterminate, cts, operation, arguments));
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <param name="model">
        /// View model.
        /// </param>
        /// <exception cref="ParameterException">
        /// One or several parameters are null or not valid.
        /// </exception>
        public WaitResult OpenWaitWindow(WaitViewModel model)
        {
            if (model is null)
            {
                throw new ParameterException(nameof(model), model);
            }

            WaitResult result;
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                result = (WaitResult)Application.Current.Dispatcher.Invoke(new Func<WaitViewModel, WaitResult>(OpenWaitWindow), model);
            }
            else
            {
                try
                {
                    m_Debug?.Log(ImportanceType.Debug, $"Creating and opening the \"{nameof(WaitWindow)}\" window as dialog.");
                    var owner = GetFirstPossibleOwner();
                    var window = new WaitWindow(model) { Owner = owner, WindowStartupLocation = owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner };
                    window.ShowDialog();
                }
                catch (Exception ex)
                {
                    // Errors are swallowed in the same way as in OpenDgBox, and the model's
                    // current Result is returned.
                    m_Debug?.Log(ImportanceType.Error, ex);
                }
                result = model.Result;
            }
            return result;
        }

        /// <summary>
        /// Window actuation.
        /// </summary>
        /// <param name="map">
        /// Map size in pixels.
        /// </param>
        /// <param name="scale">
        /// Map scale.
        /// </param>
        /// <param name="points">
        /// Source for triangulation.
        /// </param>
        /// <exception cref="ParameterException">
        /// One or several parameters are null or not valid.
        /// </exception>
        public bool OpenTriangulationStepDebuggerWindow(Size map, double scale, IList<Heatmaps.Point> points)
        {
            // The scale must be a finite positive number. NaN, infinity, zero and negative values
            // are all rejected.
            if (double.IsNaN(scale) || double.IsInfinity(scale) || scale <= 0)
            {
                throw new ParameterException(nameof(scale), scale);
            }

            // At least three points are required, since no triangle can be formed from fewer.
            if (points is null || points.Count < 3)
            {
                throw new ParameterException(nameof(points), points);
            }

            return OpenDialogWindow<TriangulationStepDebuggerWindow>(new TriangulationStepDebuggerViewModel(map, scale, points));
        }

        /// <summary>
        /// Report displaying.
        /// </summary>
        /// <param name="report">
        /// Report.
        /// </param>
        public void OpenReporterWindow(Report report)
        {
            if (report is null)
            {
                throw new ParameterException(nameof(report), report);
            }

            var model = report.IsErrorOccurred
                ? new ReporterViewModel(report, Doc.Reporter_Caption_Crash, Doc.Reporter_Text_Crash)
                : new ReporterViewModel(report, Doc.Reporter_Caption_Feedback, Doc.Reporter_Text_Feedback);
            // This goes through the default root's router rather than this instance, so it may
            // open on a different router than the one called.
            Root.Default.Router.OpenDialogWindow<ReporterWindow>(model);
        }

        /// <summary>
        /// Shows the folder browser dialog.
        /// </summary>
        /// <param name="dirpath">
        /// Directory selected by user.
        /// </param>
        /// <param name="dgCheckBox">
        /// Checkbox.
        /// </param>
        /// <returns>
        /// A value indicating whether the user made a selection.
        /// </returns>
        public bool OpenFolderBrowserDialog(out string dirpath, DgCheckBox dgCheckBox = null)
        {
            m_Debug?.Log(ImportanceType.Debug, "Creating and opening native folder browser dialog.");

            // The owner is resolved before the dialog is created. A null owner makes the native
            // dialog ownerless.
            var owner = GetFirstPossibleOwner();
            bool result;
            var fdlg = new CommonOpenFileDialog();
            try
            {
                fdlg.IsFolderPicker = true;
                fdlg.RestoreDirectory = true;
                fdlg.Multiselect = false;
                CommonFileDialogCheckBox cb;
                if (dgCheckBox is not null)
                {
                    // The caller's checkbox is mirrored into a native control, and its state is
                    // copied back after the dialog closes whether the user confirmed or cancelled.
                    cb = new CommonFileDialogCheckBox(dgCheckBox.Description, dgCheckBox.IsChecked);
                    fdlg.Controls.Add(cb);
                }
                else
                {
                    cb = null;
                }
                // These file dialogs have no dispatcher check, so callers must already be on the
                // UI thread.
                var res = fdlg.ShowDialog(owner);
                if (dgCheckBox is not null)
                {
                    // cb is non-null here because it was assigned under the same condition above.
                    dgCheckBox.IsChecked = cb.IsChecked;
                }
                if (res == CommonFileDialogResult.Ok)
                {
                    dirpath = fdlg.FileName;
                    result = true;
                    m_Debug?.Log(ImportanceType.Debug, $"Choice confirmed: \"{dirpath}\"");
                }
                else
                {
                    dirpath = null;
                    result = false;
                }
                return result;
            }
            finally
            {
                // The dialog wraps native COM resources and is disposed on every path, including
                // when ShowDialog throws.
                fdlg?.Dispose();
            }
        }

        /// <summary>
        /// Shows the file opening browser dialog.
        /// </summary>
        /// <param name="dgFilter">
        /// Filter.
        /// </param>
        /// <param name="filepath">
        /// File selected by user.
        /// </param>
        /// <returns>
        /// A value indicating whether the user made a selection.
        /// </returns>
        public bool OpenFileOpeningBrowserDialog(DgFilter dgFilter, out string filepath)
        {
            if (dgFilter is null)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            var cdgFilter = new CommonFileDialogFilter(dgFilter.Description, dgFilter.Extensions);
            // An empty extension list is rejected here, because the save dialog needs a default
            // extension taken from the first entry.
            if (cdgFilter.Extensions.Count == 0)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            // A catch-all "*.*" filter is added after the specific one, so the specific filter is
            // the one selected first.
            var cdnFilter = new CommonFileDialogFilter(Doc.FileFilter_Default, "*.*");
            m_Debug?.Log(ImportanceType.Debug, "Creating and opening native file browser dialog.");

            var owner = GetFirstPossibleOwner();
            bool result;
            var fdlg = new CommonOpenFileDialog();
            try
            {
                fdlg.IsFolderPicker = false;
                fdlg.RestoreDirectory = true;
                fdlg.Filters.Add(cdgFilter);
                fdlg.Filters.Add(cdnFilter);
                fdlg.Multiselect = false;
                if (fdlg.ShowDialog(owner) == CommonFileDialogResult.Ok)
                {
                    filepath = fdlg.FileName;
                    result = true;
                    m_Debug?.Log(ImportanceType.Debug, $"Choice confirmed: \"{filepath}\"");
                }
                else
                {
                    filepath = null;
                    result = false;
                }
                return result;
            }
            finally
            {
                fdlg?.Dispose();
            }
        }

        /// <summary>
        /// Shows the file saving browser dialog.
        /// </summary>
        /// <param name="name">
        /// Filename.
        /// </param>
        /// <param name="dgFilter">
        /// Filter.
        /// </param>
        /// <param name="filepath">
        /// File selected by user.
        /// </param>
        /// <param name="dgCheckBox">
        /// Checkbox.
        /// </param>
        /// <returns>
        /// A value indicating whether the user made a selection.
        /// </returns>
        public bool OpenFileSavingBrowserDialog(string name, DgFilter dgFilter, out string filepath, DgCheckBox dgCheckBox = null)
        {
            if (name is null)
            {
                throw new ParameterException(nameof(name), name);
            }
            if (dgFilter is null)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            var filter = new CommonFileDialogFilter(dgFilter.Description, dgFilter.Extensions);
            if (filter.Extensions.Count == 0)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }
            m_Debug?.Log(ImportanceType.Debug, "Creating and opening native file browser dialog.");

            var owner = GetFirstPossibleOwner();
            bool result;
            var fdlg = new CommonSaveFileDialog();
            try
            {
                fdlg.RestoreDirectory = true;
                fdlg.DefaultFileName = name;
                // The first filter extension becomes the default, and it is always appended to the
                // typed name.
                fdlg.DefaultExtension = filter.Extensions[0];
                fdlg.AlwaysAppendDefaultExtension = true;
                fdlg.Filters.Add(filter);
                fdlg.OverwritePrompt = true;
                fdlg.ShowPlacesList = true;
                CommonFileDialogCheckBox cb;
                if (dgCheckBox is not null)
                {
                    cb = new CommonFileDialogCheckBox(dgCheckBox.Description, dgCheckBox.IsChecked);
                    fdlg.Controls.Add(cb);
                }
                else
                {
                    cb = null;
                }
                var res = fdlg.ShowDialog(owner);
                if (dgCheckBox is not null)
                {
                    dgCheckBox.IsChecked = cb.IsChecked;
                }
                if (res == CommonFileDialogResult.Ok)
                {
                    filepath = fdlg.FileName;
                    result = true;
                    m_Debug?.Log(ImportanceType.Debug, $"Choice confirmed: \"{filepath}\"");
                }
                else
                {
                    filepath = null;
                    result = false;
                }
                return result;
            }
            finally
            {
                fdlg?.Dispose();
            }
        }

        /// <summary>
        /// Windows Explorer actuation.
        /// </summary>
        /// <param name="dirpath">
        /// Directory to be opened in Windows Explorer.
        /// </param>
        public void OpenExplorerForDirectory(string dirpath)
        {
            if (dirpath is null)
            {
                throw new ParameterException(nameof(dirpath), dirpath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Starting the Windows Explorer for folder: \"{dirpath}\"");
                // The directory path is passed unquoted, so Explorer receives it exactly as given.
                Process.Start("explorer.exe", dirpath);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Windows Explorer selecting item actuation.
        /// </summary>
        /// <param name="filepath">
        /// File to be opened in Windows Explorer.
        /// </param>
        public void OpenExplorerForFile(string filepath)
        {
            if (filepath is null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Starting the Windows Explorer for file: \"{filepath}\"");
                // /select opens the parent folder with the file highlighted. The path is quoted so
                // that spaces do not split it.
                Process.Start("explorer.exe", $"/select, \"{filepath}\"");
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Default applications actuation.
        /// </summary>
        /// <param name="filepath">
        /// File to be opened in default application.
        /// </param>
        public void OpenFileInDefaultApplication(string filepath)
        {
            if (filepath is null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Starting the default application for file: \"{filepath}\"");
                // On .NET Framework, UseShellExecute defaults to true, so the shell opens the file
                // with its associated application.
                Process.Start(filepath);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Opens the location security settings.
        /// </summary>
        public void OpenSettingsPrivacyLocation()
        {
            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Opening system settings for: privacy-location");
                // The ms-settings URI is handled by the shell. Failures are only logged because
                // opening this page is best effort.
                Process.Start("ms-settings:privacy-location");
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Error, ex);
            }
        }

        /// <summary>
        /// Default BROWSER actuation.
        /// </summary>
        /// <param name="uri">
        /// Url to be opened in default web-browser.
        /// </param>
        public void OpenBrowser(Uri uri)
        {
            if (uri == null)
            {
                throw new ParameterException(nameof(uri), uri);
            }

            // Uri.ToString returns the unescaped form, and that string is handed to the shell to
            // open the default browser.
            var str = uri.ToString();
            try
            {
                m_Debug?.Log(ImportanceType.Debug, $"Starting the default web-browser for uri: \"{str}\"");
                Process.Start(str);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Call handler.
        /// </summary>
        private void HyperlinksFinder_UriRequested(object sender, UriEventArgs args)
        {
            // This runs from an event, so exceptions are logged rather than allowed to escape into
            // the raiser.
            try
            {
                OpenBrowser(args.Uri);
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Error, ex);
            }
        }
    }
}
