/*
 * Drives the export window for a survey project and runs the chosen export inside a wait window.
 * The user picks one of four export kinds. For the advanced kind, the GO NEXT and GO BACK commands
 * step through five pages. The other kinds go straight to a file or folder dialog. Once a target
 * path is chosen, GoNextCommand closes the window, creates a cancellation source and hands one of
 * the four export methods to the wait window, together with the project, the path and the token.
 * The advanced and quick exports build a report model whose heatmaps carry render operations
 * calling CreateVisualizationImage. The advanced export also reports progress through
 * ReportProgressChanged, which moves to the UI thread and updates the stored wait view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Wi_FiSurveyor;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Reports;
using LorlaTo.Reports.Aligning;
using LorlaTo.Reports.Data;
using LorlaTo.Reports.Options;
using LorlaTo.Reports.Progress;
using LorlaTo.Views;
using DgBox = LorlaTo.ViewModels.DgBox;
using Doc = LorlaTo.Resources.Strings.Doc;
using DocHelper = LorlaTo.Resources.Strings.DocHelper;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;
using Project = LorlaTo.Core.Data.Survey.Project;
using Zone = LorlaTo.Core.Data.Survey.Zone;
using Snapshot = LorlaTo.Core.Data.Survey.Snapshot;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// This class represents a set of UI-properties and commands
    /// for exporting a survey-project from the app.
    /// </summary>
    /// <remarks>
    /// This is a part of ViewModel for the survey-project export window.
    /// </remarks>
    public class SurveyProjectExporter : ViewModel
    {
        #region members

        /// <summary>
        /// Wrapped project whose Prototype is the data every export reads; the constructor
        /// guarantees it is non-null.
        /// </summary>
        private readonly ProjectViewModel m_Project;

        /// <summary>
        /// Chosen export kind. Together with the page field below, it decides which branch
        /// GoNextCommand and GoBackCommandProcess take and which labels the two buttons show.
        /// </summary>
        private ExportProjectType m_ExportProjectTypeCurrent;
        /// <summary>
        /// Holds the user's choices for the advanced export: checked zones and snapshots, checked
        /// visualizations, marker and page switches, and title texts. It is built once from the
        /// project in the constructor and read by DoAdvancedExport.
        /// </summary>
        private readonly SurveyAdvancedReport m_AdvancedReport;
        /// <summary>
        /// Current page of the advanced wizard; it only affects behaviour while the export kind is
        /// Advanced and starts at Main.
        /// </summary>
        private SurveyExportProjectPageType m_ExportProjectPageTypeCurrent;

        // service information
        private WaitViewModel m_WaitViewModel;
        /// <summary>
        /// Created in GoNextCommand right before the wait window opens. Its token goes to the
        /// export method and the source itself to the wait window, and the field is set back to
        /// null once OpenWaitWindow returns.
        /// </summary>
        private CancellationTokenSource m_Cts;
        /// <summary>
        /// Remaining-time estimator for the advanced export; DoAdvancedExport starts and stops it
        /// around report creation, and ReportProgressChanged feeds it progress values in between.
        /// </summary>
        private readonly RemainingTimeEvaluator m_TimeEvaluator;

        #endregion

        #region properties

        /// <summary>
        /// Gets a source project view model.
        /// </summary>
        public ProjectViewModel Project
        {
            get => m_Project;
        }

        /// <summary>
        /// Gets or sets a current project export type.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">
        /// Specified export type is incorrect.
        /// </exception>
        public ExportProjectType ExportProjectTypeCurrent
        {
            get => m_ExportProjectTypeCurrent;
            set
            {
                // Enum.IsDefined rejects values cast from integers outside the enum, e.g.
                // (ExportProjectType)99, so only named kinds are ever stored.
                if (!Enum.IsDefined(typeof(ExportProjectType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(ExportProjectTypeCurrent));
                }

                // Notifications go out only on a real change. Both button labels are raised as
                // well because GoBackCommandName and GoNextCommandName are computed from this
                // value.
                if (m_ExportProjectTypeCurrent != value)
                {
                    m_ExportProjectTypeCurrent = value;

                    RaisePropertyChangedEvent(nameof(ExportProjectTypeCurrent));
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }

        /// <summary>
        /// Gets a target advanced report.
        /// </summary>
        public SurveyAdvancedReport AdvancedReport
        {
            get => m_AdvancedReport;
        }

        /// <summary>
        /// Gets or sets whether exporting only measured region is required.
        /// </summary>
        public bool IsExportingOnlyMeasuredRegionRequested
        {
            // There is no backing field: the value lives in the shared AppSettings, and the change
            // notification for this property comes from AppSettings_PropertyChanged rather than
            // from the setter.
            get => AppSettings.Default.IsExportingOnlyMeasuredRegionRequested;
            set => AppSettings.Default.IsExportingOnlyMeasuredRegionRequested = value;
        }

        /// <summary>
        /// Gets or sets whether opening report is required when creation process is finished.
        /// </summary>
        public bool IsOpeningReportRequested
        {
            // Each of the four export methods reads this after writing its output to decide
            // whether to open the result; its change notification also arrives through
            // AppSettings_PropertyChanged.
            get => AppSettings.Default.IsOpeningReportRequested;
            set => AppSettings.Default.IsOpeningReportRequested = value;
        }

        /// <summary>
        /// Gets or sets a current export-project view page-type.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">
        /// Specified export-project view page-type is incorrect.
        /// </exception>
        public SurveyExportProjectPageType ExportProjectPageTypeCurrent
        {
            get => m_ExportProjectPageTypeCurrent;
            set
            {
                // Rejects values cast from integers outside the page enum, as the export-kind
                // setter does.
                if (!Enum.IsDefined(typeof(SurveyExportProjectPageType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(ExportProjectPageTypeCurrent));
                }

                // Page changes also change the button labels: moving to Titles turns Next into
                // Export, and moving to Visualizations turns Cancel into Back.
                if (m_ExportProjectPageTypeCurrent != value)
                {
                    m_ExportProjectPageTypeCurrent = value;

                    RaisePropertyChangedEvent(nameof(ExportProjectPageTypeCurrent));
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }

        /// <summary>
        /// Gets a 'GO BACK' command.
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                // A new command object is made on each get. It can run only when the bound window
                // parameter is non-null, and GoBackCommandProcess does the work.
                return Cmd.Create<Window>(GoBackCommandProcess, window => (window != null));
            }
        }

        /// <summary>
        /// Gets a name of 'GO BACK' command.
        /// </summary>
        public string GoBackCommandName
        {
            get
            {
                // The label depends on both the kind and the page. The first two advanced pages
                // and every non-advanced kind show Cancel because GO BACK closes the window there;
                // the later advanced pages show Back because it moves one page back.
                switch (m_ExportProjectTypeCurrent)
                {
                    case ExportProjectType.Advanced:
                        switch (m_ExportProjectPageTypeCurrent)
                        {
                            case SurveyExportProjectPageType.Main: return Doc.Button_Cancel;
                            case SurveyExportProjectPageType.ZonesAndSnapshots: return Doc.Button_Cancel;
                            case SurveyExportProjectPageType.Visualizations: return Doc.ProjectExport_Button_Back;
                            case SurveyExportProjectPageType.ViewOptions: return Doc.ProjectExport_Button_Back;
                            case SurveyExportProjectPageType.Titles: return Doc.ProjectExport_Button_Back;
                            default: return string.Empty;
                        }

                    // Non-advanced kinds have a single page, so GO BACK always closes the window
                    // and is labelled Cancel.
                    case ExportProjectType.Quick: return Doc.Button_Cancel;
                    case ExportProjectType.OnlyHeatmap: return Doc.Button_Cancel;
                    case ExportProjectType.RawData: return Doc.Button_Cancel;
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets a 'GO NEXT' command.
        /// </summary>
        public ICommand GoNextCommand
        {
            // Built fresh on each get from two lambdas: the first performs the page step or starts
            // the export, and the second decides whether the button is enabled for the current
            // kind and page.
            get
            {
                return
                    Cmd.Create<Window>
                    (
                        window =>
                        {
                            // This gate runs before any page step, so when it returns false even
                            // moving between advanced pages does nothing. Its arguments include
                            // whether the project is a sample and which export kind is chosen.
                            if (!Root.Default.Features.DataExport(true, AppearanceType.Regular, m_Project.Prototype.IsSample, m_ExportProjectTypeCurrent))
                            {
                                return;
                            }

                            // Any exception thrown while preparing or launching an export is
                            // logged as critical and shown as a report-creation error box, instead
                            // of propagating out of the command.
                            try
                            {
                                switch (m_ExportProjectTypeCurrent)
                                {
                                    case ExportProjectType.Advanced:
                                        // Pages advance strictly in the order Main,
                                        // ZonesAndSnapshots, Visualizations, ViewOptions, Titles;
                                        // only the Titles step actually starts an export.
                                        switch (m_ExportProjectPageTypeCurrent)
                                        {
                                            case SurveyExportProjectPageType.Main:
                                                {
                                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ZonesAndSnapshots;
                                                    break;
                                                }

                                            case SurveyExportProjectPageType.ZonesAndSnapshots:
                                                {
                                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Visualizations;
                                                    break;
                                                }

                                            case SurveyExportProjectPageType.Visualizations:
                                                {
                                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ViewOptions;
                                                    break;
                                                }

                                            case SurveyExportProjectPageType.ViewOptions:
                                                {
                                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Titles;
                                                    break;
                                                }

                                            case SurveyExportProjectPageType.Titles:
                                                {
                                                    // If the folder dialog is cancelled, the window
                                                    // stays open on Titles and nothing is started.
                                                    if (Root.Default.Router.OpenFolderBrowserDialog(out string dirpath))
                                                    {
                                                        m_Cts = new CancellationTokenSource();

                                                        // The wait view model is kept in the field so
                                                        // ReportProgressChanged can update its description,
                                                        // message and percentage while DoAdvancedExport
                                                        // runs. The cast fixes the delegate type to match
                                                        // the project, folder path and token arguments that
                                                        // follow.
                                                        m_WaitViewModel = new WaitViewModel(Doc.ProjectExportWait_Caption_AdvancedExport, Doc.ProjectExportWait_Text_AdvancedExport, string.Empty, true, m_Cts, (Action<Project, string, CancellationToken>)DoAdvancedExport, m_Project.Prototype, dirpath, m_Cts.Token);

                                                        // The export window is closed before the wait window
                                                        // is shown; the advanced report settings stay
                                                        // reachable through this object, which the export
                                                        // method still reads.
                                                        window?.Close();

                                                        Root.Default.Router.OpenWaitWindow(m_WaitViewModel);

                                                        // tracking
                                                        if (!m_Project.Prototype.IsSample)
                                                        {
                                                            // Sample projects are left out of the creation
                                                            // analytics; the report is sent only after the wait
                                                            // window call has returned.
                                                            Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                                        }

                                                        // ReportProgressChanged updates the wait view only
                                                        // while this field is non-null, so clearing it here
                                                        // ends progress updates to that view model.
                                                        m_WaitViewModel = null;
                                                        m_Cts = null;
                                                    }
                                                    break;
                                                }
                                        }
                                        break;
                                    // Quick export writes one PDF for the current zone's current
                                    // snapshot, using the visualization currently selected in the
                                    // app settings.
                                    case ExportProjectType.Quick:
                                        {
                                            string filepath;
                                            // The default file name is built from the bracketed
                                            // project, zone, snapshot and current visualization
                                            // names. For example, project Office, zone Floor 1 and
                                            // snapshot Morning give "[office][floor
                                            // 1][morning][...]" after lowercasing, before
                                            // GetSafeFileName runs.
                                            string name = "[" + m_Project.Prototype.Name + "]" +
                                                          "[" + m_Project.Prototype.ZoneCurrent.Name + "]" +
                                                          "[" + m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name + "]" +
                                                          "[" + AppSettings.Default.SurveyVisualizationTypeCurrent.Format() + "]";
                                            name = Utils.GetSafeFileName(name.ToLower());
                                            // If the save dialog is cancelled, the export is
                                            // skipped and the window stays open. Here the wait
                                            // window is opened directly from its arguments, not
                                            // through a stored view model.
                                            if (Root.Default.Router.OpenFileSavingBrowserDialog(name, new DgFilter(Doc.FileFilter_PDF, "*.pdf"), out filepath))
                                            {
                                                m_Cts = new CancellationTokenSource();

                                                window?.Close();

                                                Root.Default.Router.OpenWaitWindow
                                                (
                                                    Doc.ProjectExportWait_Caption_QuickExport,
                                                    Doc.ProjectExportWait_Text_QuickExport,
                                                    string.Empty,
                                                    true,
                                                    m_Cts,
                                                    (Action<Project, string, CancellationToken>)DoQuickExport,
                                                    m_Project.Prototype,
                                                    filepath,
                                                    m_Cts.Token
                                                );

                                                // tracking
                                                if (!m_Project.Prototype.IsSample)
                                                {
                                                    Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                                }

                                                // Cleared after the wait window call; the export
                                                // method keeps the token it was given.
                                                m_Cts = null;
                                            }
                                            break;
                                        }

                                    // Same flow as the quick export, but the target is a PNG file
                                    // and the save dialog carries a legend check box.
                                    case ExportProjectType.OnlyHeatmap:
                                        {
                                            string filepath;
                                            string name = "[" + m_Project.Prototype.Name + "]" +
                                                          "[" + m_Project.Prototype.ZoneCurrent.Name + "]" +
                                                          "[" + m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name + "]" +
                                                          "[" + AppSettings.Default.SurveyVisualizationTypeCurrent.Format() + "]";
                                            name = Utils.GetSafeFileName(name.ToLower());
                                            // The check box is attached to the save dialog and
                                            // starts checked; its state after the dialog closes is
                                            // passed on as isLegendIncluded.
                                            var checkBox = new DgCheckBox(Doc.ProjectExport_CommonFileDialogCheckBox_IncludeLegend, true);
                                            if (Root.Default.Router.OpenFileSavingBrowserDialog(name, new DgFilter(Doc.FileFilter_PNG, "*.png"), out filepath, checkBox))
                                            {
                                                m_Cts = new CancellationTokenSource();

                                                window?.Close();

                                                Root.Default.Router.OpenWaitWindow
                                                (
                                                    Doc.ProjectExportWait_Caption_OnlyHeatmapExport,
                                                    Doc.ProjectExportWait_Text_OnlyHeatmapExport,
                                                    string.Empty,
                                                    true,
                                                    m_Cts,
                                                    (Action<Project, string, bool, CancellationToken>)DoOnlyHeatmapExport,
                                                    m_Project.Prototype,
                                                    filepath,
                                                    checkBox.IsChecked,
                                                    m_Cts.Token
                                                );

                                                // tracking
                                                if (!m_Project.Prototype.IsSample)
                                                {
                                                    Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                                }

                                                m_Cts = null;
                                            }
                                            break;
                                        }

                                    // Raw data goes to a folder rather than a single file, because
                                    // one CSV is written per checked access point.
                                    case ExportProjectType.RawData:
                                        {
                                            string dirpath;
                                            // The CSV options dialog opens only after a folder was
                                            // chosen; both dialogs must be confirmed, since the &&
                                            // stops at the first false.
                                            var csvFormatOptionsViewModel = new CsvFormatOptionsViewModel(false, true, true);
                                            if (Root.Default.Router.OpenFolderBrowserDialog(out dirpath) &&
                                                Root.Default.Router.OpenDialogWindow<CsvFormatOptionsWindow>(csvFormatOptionsViewModel))
                                            {
                                                m_Cts = new CancellationTokenSource();

                                                window?.Close();

                                                // CreateCsvFormatOptions is evaluated here, so the
                                                // files use the options exactly as confirmed in the
                                                // dialog.
                                                Root.Default.Router.OpenWaitWindow
                                                (
                                                    Doc.ProjectExportWait_Caption_RawDataExport,
                                                    Doc.ProjectExportWait_Text_RawDataExport,
                                                    string.Empty,
                                                    true,
                                                    m_Cts,
                                                    (Action<Project, string, CancellationToken, CsvFormatOptions>)DoRawDataExport,
                                                    m_Project.Prototype,
                                                    dirpath,
                                                    m_Cts.Token,
                                                    csvFormatOptionsViewModel.CreateCsvFormatOptions()
                                                );

                                                // tracking
                                                if (!m_Project.Prototype.IsSample)
                                                {
                                                    Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                                }

                                                m_Cts = null;
                                            }
                                            break;
                                        }
                                }
                            }
                            catch (Exception exception)
                            {
                                Root.Default.Debug.Log(ImportanceType.Critical, exception, "An error occurred while exporting a survey-project.");
                                Root.Default.Router.OpenDgBox(DgBox.GetCreateReportErrorViewModel());
                            }
                        },
                        window =>
                        {
                            // Enable rule: non-advanced kinds and the Main and ViewOptions pages
                            // only need a window; the other advanced pages also require a
                            // selection or a valid name.
                            if (m_ExportProjectTypeCurrent == ExportProjectType.Advanced)
                            {
                                switch (m_ExportProjectPageTypeCurrent)
                                {
                                    case SurveyExportProjectPageType.ZonesAndSnapshots:
                                        {
                                            // A tree element counts as selected when IsChecked is
                                            // true or null (partly checked); only an explicit
                                            // false is skipped. For example, zones [false, null]
                                            // enable Next, while [false, false] do not.
                                            bool any = false;
                                            foreach (var surveyAdvancedReportTreeViewElement in m_AdvancedReport.TreeViewElements)
                                            {
                                                if (surveyAdvancedReportTreeViewElement.IsChecked != null &&
                                                    !surveyAdvancedReportTreeViewElement.IsChecked.Value)
                                                {
                                                    continue;
                                                }

                                                any = true;
                                                break;
                                            }

                                            return (window != null && any);
                                        }

                                    case SurveyExportProjectPageType.Visualizations:
                                        {
                                            // At least one visualization element in any group must
                                            // be checked; the nested loops stop at the first one
                                            // found.
                                            bool any = false;
                                            foreach (var visualizationGroup in m_AdvancedReport.VisualizationGroups)
                                            {
                                                foreach (var visualizationElement in visualizationGroup.VisualizationElements)
                                                {
                                                    if (visualizationElement.IsChecked)
                                                    {
                                                        any = true;
                                                        break;
                                                    }
                                                }

                                                if (any)
                                                {
                                                    break;
                                                }
                                            }

                                            return (window != null && any);
                                        }

                                    case SurveyExportProjectPageType.Titles:
                                        // Export stays disabled until the advanced report reports
                                        // its project name as valid.
                                        return (window != null && m_AdvancedReport.IsProjectNameValid);

                                    default:
                                        return (window != null);
                                }
                            }

                            return (window != null);
                        }
                    );
            }
        }

        /// <summary>
        /// Gets a name of 'GO NEXT' command.
        /// </summary>
        public string GoNextCommandName
        {
            get
            {
                // Next reads Export only on the Titles page, where the next click opens the folder
                // dialog and starts the export.
                switch (m_ExportProjectTypeCurrent)
                {
                    case ExportProjectType.Advanced:
                        switch (m_ExportProjectPageTypeCurrent)
                        {
                            case SurveyExportProjectPageType.Main: return Doc.ProjectExport_Button_Next;
                            case SurveyExportProjectPageType.ZonesAndSnapshots: return Doc.ProjectExport_Button_Next;
                            case SurveyExportProjectPageType.Visualizations: return Doc.ProjectExport_Button_Next;
                            case SurveyExportProjectPageType.ViewOptions: return Doc.ProjectExport_Button_Next;
                            case SurveyExportProjectPageType.Titles: return Doc.ProjectExport_Button_Export;
                            default: return string.Empty;
                        }

                    case ExportProjectType.Quick: return Doc.ProjectExport_Button_Next;
                    case ExportProjectType.OnlyHeatmap: return Doc.ProjectExport_Button_Next;
                    case ExportProjectType.RawData: return Doc.ProjectExport_Button_Next;
                    default: return string.Empty;
                }
            }
        }

        #endregion

        #region construction

        /// <summary>
        /// Prepares a new instance of the <see cref="SurveyProjectExporter"/> class for specified project.
        /// </summary>
        /// <param name="project">
        /// A project view model that is source for exporting operations.
        /// </param>
        /// <exception cref="ParameterException">
        /// Specified project is a null reference.
        /// </exception>
        public SurveyProjectExporter(ProjectViewModel project)
            : base()
        {
            // A null project is rejected up front, so m_Project can be used without null checks
            // elsewhere.
            if (project == null)
            {
                throw new ParameterException("project", project);
            }

            // The wizard opens on the advanced kind at its Main page. The advanced report is built
            // once from the project's prototype and kept across page changes.
            m_Project = project;

            // common properties
            m_ExportProjectTypeCurrent = ExportProjectType.Advanced;

            // advanced report object
            m_AdvancedReport = new SurveyAdvancedReport(project.Prototype);

            // current page
            m_ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Main;

            // service objects
            m_WaitViewModel = null;
            m_Cts = null;
            // One estimator is created here and reused; DoAdvancedExport restarts it for each
            // advanced export.
            m_TimeEvaluator = new RemainingTimeEvaluator();

            // events handling
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        #endregion

        #region event handling

        /// <summary>
        /// Re-raises AppSettings changes under this view model's property names; this is how the
        /// two settings-backed properties notify their bindings. Other settings are ignored.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A sender that is not AppSettings is ignored.
            var settings = sender as AppSettings;
            if (settings != null)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.IsExportingOnlyMeasuredRegionRequested):
                        {
                            RaisePropertyChangedEvent(nameof(IsExportingOnlyMeasuredRegionRequested));
                            break;
                        }

                    case nameof(AppSettings.IsOpeningReportRequested):
                        {
                            RaisePropertyChangedEvent(nameof(IsOpeningReportRequested));
                            break;
                        }
                }
            }
        }

        #endregion

        #region private methods: commands

        /// <summary>
        /// Mirrors the Next steps. On the first two advanced pages and for every other kind, it
        /// closes the window passed as the command parameter. Otherwise it moves back one page:
        /// Titles to ViewOptions, ViewOptions to Visualizations, Visualizations to
        /// ZonesAndSnapshots.
        /// </summary>
        private void GoBackCommandProcess(object windowO)
        {
            switch (m_ExportProjectTypeCurrent)
            {
                case ExportProjectType.Advanced:
                {
                    switch (m_ExportProjectPageTypeCurrent)
                    {
                        case SurveyExportProjectPageType.Main:
                        {
                            ((Window) windowO)?.Close();
                            break;
                        }

                        case SurveyExportProjectPageType.ZonesAndSnapshots:
                        {
                            ((Window) windowO)?.Close();
                            break;
                        }

                        case SurveyExportProjectPageType.Visualizations:
                        {
                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ZonesAndSnapshots;
                            break;
                        }

                        case SurveyExportProjectPageType.ViewOptions:
                        {
                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Visualizations;
                            break;
                        }

                        case SurveyExportProjectPageType.Titles:
                        {
                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ViewOptions;
                            break;
                        }
                    }

                    break;
                }

                case ExportProjectType.Quick:
                {
                    ((Window) windowO)?.Close();
                    break;
                }

                case ExportProjectType.OnlyHeatmap:
                {
                    ((Window) windowO)?.Close();
                    break;
                }

                case ExportProjectType.RawData:
                {
                    ((Window) windowO)?.Close();
                    break;
                }
            }
        }

        #endregion

        #region private methods: report builders

        /// <summary>
        /// Runs as the wait window's work. It builds a report model from the advanced settings,
        /// renders it to PDF bytes while reporting progress, and writes "&lt;project&gt;.pdf" into
        /// a sub-folder named after the project inside the chosen folder.
        /// </summary>
        private void DoAdvancedExport(Project project, string dirpath, CancellationToken token)
        {
            // preparing
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));

            // preparing render settings
            string imagesFolderName = Path.Combine(dirpath, "Images");
            // Map sizes below are given in meters or feet according to the app's metric setting.
            // For example, 2400 px at a MapScale of 40 gives 60 m, or about 196.85 ft.
            LengthType length = AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Foot;

            // Heatmap options start from the painter defaults and take only the route and marker
            // settings from the advanced report; this one object is shared by every render
            // operation of this export.
            var options = Painter.CreateHeatmapOptions();
            options.IsDataRouteVisible = m_AdvancedReport.IsDataRouteVisible;
            options.DataPointMarkerTypeCurrent = m_AdvancedReport.DataPointMarkerTypeCurrent;
            options.AccessPointMarkerTypeCurrent = m_AdvancedReport.AccessPointMarkerTypeCurrent;
            options.IsAccessPointNameVisible = m_AdvancedReport.IsAccessPointMarkerNameVisible;

            // making legends for report
            var legends = new Dictionary<VisualizationType, ImageData>();
            // Adds one legend image per checked visualization type, even when the same type
            // appears in several groups. As a result, every type later looked up with
            // legends[ae.Type] is present.
            foreach (var group in m_AdvancedReport.VisualizationGroups)
            {
                foreach (var element in group.VisualizationElements)
                {
                    if ((element.IsChecked) && (!legends.ContainsKey(element.Type)))
                    {
                        var bitmapSource = BasePainter.DrawLegendImageForReport(element.Type);
                        legends.Add(element.Type, new ImageData(ImageManagement.GetImageBytes(bitmapSource, ImageManagement.ImageFormat.Png, Root.Default.Debug), bitmapSource.PixelWidth, bitmapSource.PixelHeight));
                    }
                }
            }

            // creating report model
            var report = new LorlaTo.Reports.Data.Project();
            report.Name = m_AdvancedReport.ProjectName;
            report.Description = m_AdvancedReport.Description;
            // The logo is set only when an image was loaded; otherwise the report gets null.
            report.Logo = (m_AdvancedReport.AppImageLoader.Image != null) ?
                new ImageData(ImageManagement.GetImageBytes(m_AdvancedReport.AppImageLoader.Image, ImageManagement.ImageFormat.Png, Root.Default.Debug), m_AdvancedReport.AppImageLoader.Image.PixelWidth, m_AdvancedReport.AppImageLoader.Image.PixelHeight) :
                null;
            report.ExecutorName = m_AdvancedReport.SurveyorName;
            report.ExecutorCompanyName = m_AdvancedReport.CompanyName;
            report.CustomerName = m_AdvancedReport.CustomerName;
            report.Location = m_AdvancedReport.Location;
            report.Date = m_AdvancedReport.Date;
            // The app name line combines the localized name with the running version.
            report.AppName = string.Format("{0} {1}", Doc.AppName, Root.Default.AppVersion);

            // preparing report holders
            foreach (var az in m_AdvancedReport.TreeViewElements)
            {
                // Zones whose IsChecked is null (partly selected) are exported; only an explicit
                // false skips a zone, matching the Next-button rule on the ZonesAndSnapshots page.
                if (az.IsChecked != null && !az.IsChecked.Value)
                {
                    continue;
                }

                // The tree element's Tag carries the survey Zone it stands for, and each child
                // element's Tag carries a Snapshot.
                var zone = (Zone) az.Tag;
                var reportZone = new LorlaTo.Reports.Data.Zone(report);
                reportZone.Name = zone.Name;
                reportZone.Description = zone.Description;
                // PixelWidth / MapScale is taken as meters and converted to the chosen unit;
                // MapUnits is the short name of that same unit.
                reportZone.MapWidth = (float) LengthTypeHelpers.ConvertLength(zone.Map.Image.PixelWidth / zone.MapScale, LengthType.Meter, length);
                reportZone.MapHeight = (float) LengthTypeHelpers.ConvertLength(zone.Map.Image.PixelHeight / zone.MapScale, LengthType.Meter, length);
                reportZone.MapUnits = DocHelper.GetLengthTypeTinyName(length);

                // Snapshots follow the same rule as zones: true or null is included, and false is
                // skipped.
                foreach (var as1 in az.Elements)
                {
                    if (as1.IsChecked != null && !as1.IsChecked.Value)
                    {
                        continue;
                    }

                    var snapshot = (Snapshot) as1.Tag;
                    var reportSnapshot = new LorlaTo.Reports.Data.Snapshot(reportZone);
                    reportSnapshot.Name = snapshot.Name;
                    reportSnapshot.Description = snapshot.Description;
                    reportSnapshot.BeginTime = snapshot.BeginTime;
                    reportSnapshot.EndTime = snapshot.EndTime;
                    reportSnapshot.WorkElementCount = snapshot.DataPointCount;

                    foreach (var agroup in m_AdvancedReport.VisualizationGroups)
                    {
                        foreach (var ae in agroup.VisualizationElements)
                        {
                            if (!ae.IsChecked)
                            {
                                continue;
                            }

                            // A visualization with no access point descriptions for this snapshot
                            // adds neither a heatmap nor per-access-point images.
                            var descriptions = Painter.GetAccessPointDescriptionsForVisualization(snapshot, ae.Type);
                            if (descriptions.Count == 0)
                            {
                                continue;
                            }

                            // The combined version always comes first, followed by one version per
                            // band that has entries, so there are at most four versions.
                            var versions = new List<(string, List<AccessPointDescription>)>(4);
                            versions.Add((ae.Name, descriptions));

                            // Descriptions on a band other than G1, G2 or G5 appear only in the
                            // combined version. For example, 3 access points on G2 and 2 on G5
                            // yield three versions: the plain name, the G2 name and the G5 name.
                            if (ae.IsPerFrequencyBandRequested)
                            {
                                var g1Descriptions = new List<AccessPointDescription>();
                                var g2Descriptions = new List<AccessPointDescription>();
                                var g5Descriptions = new List<AccessPointDescription>();
                                foreach (var descr in descriptions)
                                {
                                    switch (descr.Channel.Band)
                                    {
                                        case BandType.G1: { g1Descriptions.Add(descr); break; }
                                        case BandType.G2: { g2Descriptions.Add(descr); break; }
                                        case BandType.G5: { g5Descriptions.Add(descr); break; }
                                    }
                                }

                                if (g1Descriptions.Count > 0)
                                {
                                    versions.Add((ae.Name + " (" + BandTypeHelpers.Format(BandType.G1, Doc.App_GHz) + ")", g1Descriptions));
                                }

                                if (g2Descriptions.Count > 0)
                                {
                                    versions.Add((ae.Name + " (" + BandTypeHelpers.Format(BandType.G2, Doc.App_GHz) + ")", g2Descriptions));
                                }

                                if (g5Descriptions.Count > 0)
                                {
                                    versions.Add((ae.Name + " (" + BandTypeHelpers.Format(BandType.G5, Doc.App_GHz) + ")", g5Descriptions));
                                }
                            }

                            // Each version becomes its own heatmap, with its own image file,
                            // properties and access point table.
                            foreach (var version in versions)
                            {
                                string s = version.Item1;
                                var d = version.Item2;

                                // Images are placed at Images/<zone>/<snapshot>/<version>.png
                                // below the export folder, with each segment made file-safe.
                                string filepath = Path.Combine(imagesFolderName, Utils.GetSafeDirName(reportZone.Name), Utils.GetSafeDirName(reportSnapshot.Name), Utils.GetSafeFileName(s + ".png"));
                                // The operation holds CreateVisualizationImage with its arguments,
                                // a 1200×800 fit and the file path above; invoking it renders the
                                // map and also writes the PNG.
                                var roperation = new RenderOperation((Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, ImageData>)CreateVisualizationImage, snapshot, d, ae.Type, options, new Size(1200, 800), filepath);
                                var heatmap = new LorlaTo.Reports.Data.Heatmap(reportSnapshot);
                                heatmap.Name = s;
                                heatmap.MapRenderOperation = roperation;
                                // This lookup always finds an entry, because ae is checked and the
                                // legend loop added every checked type.
                                heatmap.MapLegend = legends[ae.Type];
                                heatmap.HasPerAccessPointImages = ae.IsPerAccessPointRequested;
                                // Relative forward-slash path to the same zone/snapshot folder
                                // where the per-access-point images below are written.
                                heatmap.PerAccessPointImagesPath = "/Images/" + Utils.GetSafeDirName(reportZone.Name) + "/" + Utils.GetSafeDirName(reportSnapshot.Name);
                                heatmap.ParameterType = ae.Type.GetParameterType();

                                // The property list depends only on the visualization type, so
                                // every band version of one visualization gets the same
                                // properties.
                                foreach (var property in ProjectExporter.GetPropertiesFor(ae.Type))
                                {
                                    heatmap.Add(property);
                                }

                                foreach (var d1 in d)
                                {
                                    // MaxValues is indexed by the heatmap's parameter type. NaN
                                    // becomes the no-value text; other values are rounded to two
                                    // decimals before formatting, e.g. -67.456 becomes -67.46.
                                    var parameterValue = d1.MaxValues[heatmap.ParameterType];
                                    var accessPoint = new LorlaTo.Reports.Data.AccessPoint(heatmap);
                                    // The shown SSID is the stored alias for the BSSID when one
                                    // exists, otherwise the hidden-network label for hidden
                                    // networks, otherwise the scanned SSID.
                                    accessPoint.Ssid = (project.AliasStorageDefault.Get(d1.Bssid) ?? (d1.IsHidden ? Doc.HiddenSsid : d1.Ssid));
                                    accessPoint.Bssid = d1.Bssid.ToString();
                                    accessPoint.Channel = d1.Channel.GetChannelAndBandFormatted(Doc.App_GHz);
                                    accessPoint.Phy = d1.PhyTypes.Format(Doc.NoValue);
                                    accessPoint.Security = d1.SecurityTypes.Format(Doc.NoValue);
                                    accessPoint.Vendor = d1.Bssid.VendorName ?? Doc.NoValue;
                                    accessPoint.MaxValue = double.IsNaN(parameterValue) ? Doc.NoValue : AccessPointParameters.GetFormattedParameterValue(heatmap.ParameterType, Math.Round(parameterValue, 2), true);

                                    heatmap.Add(accessPoint);
                                }

                                reportSnapshot.Add(heatmap);
                            }

                            // Per-access-point images are built from the combined list, not per
                            // band: one render operation per access point, with no fit size, named
                            // "<visualization> - <bssid>.png" in the same folder.
                            if (ae.IsPerAccessPointRequested)
                            {
                                foreach (var d in descriptions)
                                {
                                    var ds = new List<AccessPointDescription>(1) { d };
                                    string filepath = Path.Combine(imagesFolderName, Utils.GetSafeDirName(reportZone.Name), Utils.GetSafeDirName(reportSnapshot.Name), Utils.GetSafeFileName($"{ae.Name} - {d.Bssid}.png"));
                                    var roperation = new RenderOperation((Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, ImageData>)CreateVisualizationImage, snapshot, ds, ae.Type, options, null, filepath);

                                    reportSnapshot.Add(roperation);
                                }
                            }
                        }
                    }

                    // Snapshots and zones are added even when none of their visualizations
                    // produced a heatmap.
                    reportZone.Add(reportSnapshot);
                }

                report.Add(reportZone);
            }

            // report model is created
            var roptions = new AdvancedReportOptions(ReportType.Pdf);
            // Page switches are copied one-to-one from the advanced report settings.
            roptions.IsTitlePageIncluded = m_AdvancedReport.IsTitlePageIncluded;
            roptions.IsTocPageIncluded = m_AdvancedReport.IsContentsPageIncluded;
            roptions.IsGeneralInfoIncluded = m_AdvancedReport.IsGeneralInformationPageIncluded;
            roptions.IsNetworkTableVisible = m_AdvancedReport.IsAccessPointListPageIncluded;
            // The app reference is hidden only for the two Platinum license types; every other
            // license shows it.
            roptions.IsAppReferenceVisible =
                Root.Default.KeyActivator.License.Type != LicenseType.PlatinumBig &&
                Root.Default.KeyActivator.License.Type != LicenseType.PlatinumSmall;

            // Only cancellation is caught here; any other exception leaves this method after the
            // finally block has stopped the evaluator and disposed the report.
            try
            {
                // preparing
                m_TimeEvaluator.Start();
                // The folder is created right before report creation; images written by render
                // operations also go below it.
                Directory.CreateDirectory(dirpath);

                // Progress callbacks go to ReportProgressChanged, which handles calls from any
                // thread; the token is passed so the creator can observe cancellation.
                byte[] bytes = Creator.CreateAdvancedReport(report, roptions, new ProgressInfoReporter(ReportProgressChanged), token);

                // writing report file
                string filepath = Path.Combine(dirpath, Utils.GetSafeFileName(project.Name + ".pdf"));
                File.WriteAllBytes(filepath, bytes);

                // The result opens only when requested and when cancellation was not requested in
                // the meantime.
                if ((AppSettings.Default.IsOpeningReportRequested) && (!token.IsCancellationRequested))
                {
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }
            catch (OperationCanceledException exception)
            {
                Root.Default.Debug.Log(ImportanceType.Information, exception, "Operation was cancelled.");
                // On cancellation the whole export folder is deleted recursively, including any
                // images the render operations have already written.
                Directory.Delete(dirpath, true);
            }
            finally
            {
                // removing service information
                m_TimeEvaluator.Stop();

                // disposing report model
                report.Dispose();
            }
        }

        /// <summary>
        /// Builds a single-heatmap PDF for the current zone's current snapshot and the
        /// visualization selected in the app settings, and writes it to the chosen file path.
        /// </summary>
        private void DoQuickExport(Project project, string filepath, CancellationToken token)
        {
            var snapshot = project.ZoneCurrent.SnapshotCurrent;
            var visualization = AppSettings.Default.SurveyVisualizationTypeCurrent;

            var descriptions = Painter.GetAccessPointDescriptionsForVisualization(snapshot, visualization);

            var legend = BasePainter.DrawLegendImageForReport(visualization);
            // Painter defaults are used as they are; the advanced report's route and marker
            // settings do not apply here.
            var options = Painter.CreateHeatmapOptions();

            // The file path argument is null, so CreateVisualizationImage only returns the image
            // bytes and writes no separate PNG.
            var roperation = new RenderOperation((Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, ImageData>)CreateVisualizationImage, snapshot, descriptions, visualization, options, new Size(1200, 800), null);

            var heatmap = new SingleHeatmap();
            heatmap.ProjectName = project.Name;
            heatmap.ZoneName = project.ZoneCurrent.Name;
            heatmap.SnapshotName = project.ZoneCurrent.SnapshotCurrent.Name;
            heatmap.Name = visualization.Format();
            heatmap.MapRenderOperation = roperation;
            // The legend is encoded to PNG once, here, rather than through a per-type dictionary
            // as in the advanced export.
            heatmap.MapLegend = new ImageData(ImageManagement.GetImageBytes(legend, ImageManagement.ImageFormat.Png, Root.Default.Debug), legend.PixelWidth, legend.PixelHeight);
            heatmap.ParameterType = visualization.GetParameterType();

            foreach (var property in ProjectExporter.GetPropertiesFor(visualization))
            {
                heatmap.Add(property);
            }

            // Access point rows follow the same rules as in the advanced export: alias first, then
            // the hidden label, NaN as no value, and two-decimal rounding.
            foreach (var d in descriptions)
            {
                var parameterValue = d.MaxValues[heatmap.ParameterType];
                var accessPoint = new LorlaTo.Reports.Data.AccessPoint(heatmap);
                accessPoint.Ssid = (project.AliasStorageDefault.Get(d.Bssid) ?? (d.IsHidden ? Doc.HiddenSsid : d.Ssid));
                accessPoint.Bssid = d.Bssid.ToString();
                accessPoint.Channel = d.Channel.GetChannelAndBandFormatted(Doc.App_GHz);
                accessPoint.Phy = d.PhyTypes.Format(Doc.NoValue);
                accessPoint.Security = d.SecurityTypes.Format(Doc.NoValue);
                accessPoint.Vendor = d.Bssid.VendorName ?? Doc.NoValue;
                accessPoint.MaxValue = (double.IsNaN(parameterValue)) ? Doc.NoValue : AccessPointParameters.GetFormattedParameterValue(heatmap.ParameterType, Math.Round(parameterValue, 2), true);

                heatmap.Add(accessPoint);
            }

            var roptions = new QuickReportOptions(ReportType.Pdf);
            // The network table is always on for the quick report; the app reference follows the
            // same license rule as the advanced export.
            roptions.IsNetworkTableVisible = true;
            roptions.IsAppReferenceVisible =
                Root.Default.KeyActivator.License.Type != LicenseType.PlatinumBig &&
                Root.Default.KeyActivator.License.Type != LicenseType.PlatinumSmall;

            try
            {
                // If report creation throws OperationCanceledException, the file is not written
                // and the cancellation is only logged; the heatmap is disposed either way.
                byte[] bytes = Creator.CreateQuickReport(heatmap, roptions, token);
                File.WriteAllBytes(filepath, bytes);
                if ((AppSettings.Default.IsOpeningReportRequested) && (!token.IsCancellationRequested))
                {
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }
            catch (OperationCanceledException exception)
            {
                Root.Default.Debug.Log(ImportanceType.Information, exception, "Operation was cancelled.");
            }
            finally
            {
                heatmap.Dispose();
            }
        }

        /// <summary>
        /// Renders the current snapshot's heatmap for the visualization selected in the settings
        /// straight to a PNG, with or without the legend as chosen in the save dialog; no report
        /// model is involved.
        /// </summary>
        private void DoOnlyHeatmapExport(Project project, string filepath, bool isLegendIncluded, CancellationToken token)
        {
            var snapshot = project.ZoneCurrent.SnapshotCurrent;
            var visualization = AppSettings.Default.SurveyVisualizationTypeCurrent;

            var descriptions = Painter.GetAccessPointDescriptionsForVisualization(snapshot, visualization);

            var options = Painter.CreateHeatmapOptions();

            // The fit is null here, unlike the 1200×800 fit used for report maps.
            var image = (isLegendIncluded) ?
                Painter.GetVisualizationWithLegendImage(snapshot, descriptions, visualization, options, null) :
                Painter.GetVisualizationImage(snapshot, descriptions, visualization, options, null);

            // Cancellation is checked only after rendering, so a cancelled export still renders
            // but skips writing and opening the file.
            if (!token.IsCancellationRequested)
            {
                byte[] bytes = ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png, Root.Default.Debug);
                File.WriteAllBytes(filepath, bytes);
                if ((AppSettings.Default.IsOpeningReportRequested) && (!token.IsCancellationRequested))
                {
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }
        }

        /// <summary>
        /// Writes one CSV per checked access point of the current snapshot into a project-named
        /// sub-folder of the chosen folder, with one row per data point.
        /// </summary>
        private void DoRawDataExport(Project project, string dirpath, CancellationToken token, CsvFormatOptions options)
        {
            // preparing
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));
            Directory.CreateDirectory(dirpath);

            var snapshot = project.ZoneCurrent.SnapshotCurrent;
            string[,] data;
            string filename, formatted;
            // Positions are divided by the map scale to give the meter values named in the
            // headers.
            double scale = project.ZoneCurrent.MapScale;

            int row;
            foreach (var d in snapshot.AccessPointDescriptions.Values)
            {
                // Only BSSIDs the snapshot has checked get a file; unchecked ones are skipped but
                // still reach the cancellation check below.
                if (snapshot.CheckedBssids.Contains(d.Bssid))
                {
                    // The grid has one header row plus one row per data point, across 14 columns.
                    // For example, 5 data points give a 6×14 grid with point numbers 0 to 4.
                    data = new string[snapshot.DataPoints.Count + 1, 14];
                    row = 0;
                    data[row, 0] = "Point #";
                    data[row, 1] = "Point X (m)";
                    data[row, 2] = "Point Y (m)";
                    data[row, 3] = "Signal (dBm)";
                    data[row, 4] = "Noise (dBm)";
                    data[row, 5] = "Channel";
                    data[row, 6] = "PHY modes";
                    data[row, 7] = "Security modes";
                    data[row, 8] = "Download speed (Mbps)";
                    data[row, 9] = "Upload speed (Mbps)";
                    data[row, 10] = "Iperf3 TCP download speed (Mbps)";
                    data[row, 11] = "Iperf3 TCP upload speed (Mbps)";
                    data[row, 12] = "Iperf3 UDP download speed (Mbps)";
                    data[row, 13] = "Iperf3 UDP upload speed (Mbps)";
                    foreach (var dataPoint in snapshot.DataPoints)
                    {
                        AccessPointScanResult accessPointScanResult;
                        // If this access point was not seen at a data point, the result stays
                        // null: every measurement cell in that row is left empty, while the point
                        // number and position are still filled.
                        dataPoint.ScanResult.Registry.TryGetValue(d.Bssid, out accessPointScanResult);

                        row++;
                        // Point numbers start at 0 because row 0 holds the header.
                        data[row, 0] = (row-1).ToString();
                        // The format "#0.##" keeps at most two decimals and at least one integer
                        // digit, e.g. 12.345 becomes 12.35 and 0.5 stays 0.5.
                        data[row, 1] = (dataPoint.Position.X / scale).ToString("#0.##");
                        data[row, 2] = (dataPoint.Position.Y / scale).ToString("#0.##");
                        data[row, 3] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.Rssi.ToString("#0.##");
                        data[row, 4] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.Noise.ToString("#0.##");
                        data[row, 5] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.Channel.GetChannelFormatted(null);
                        data[row, 6] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.PhyTypes.Format(null);
                        data[row, 7] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.SecurityTypes.Format(null);
                        data[row, 8] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.HttpDownload.ToString("#0.##");
                        data[row, 9] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.HttpUpload.ToString("#0.##");
                        data[row, 10] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.IperfTcpDownload.ToString("#0.##");
                        data[row, 11] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.IperfTcpUpload.ToString("#0.##");
                        data[row, 12] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.IperfUdpDownload.ToString("#0.##");
                        data[row, 13] = (accessPointScanResult == null) ? string.Empty : accessPointScanResult.IperfUdpUpload.ToString("#0.##");
                    }

                    // CsvFormatter turns the grid into text using the options confirmed in the CSV
                    // dialog.
                    formatted = CsvFormatter.Format(data, options);

                    // The file name is "<ssid> (<bssid>).csv" made file-safe; aliases and the
                    // hidden-network label are not applied here.
                    filename = Path.Combine(dirpath, Utils.GetSafeFileName($"{d.Ssid} ({d.Bssid}).csv"));
                    File.WriteAllText(filename, formatted, System.Text.Encoding.UTF8);
                }

                // Cancellation is checked after each access point, so the current file is finished
                // and earlier files remain on disk.
                if (token.IsCancellationRequested)
                {
                    break;
                }
            }

            // Instead of opening a file, this export opens the export folder in the file explorer.
            if ((AppSettings.Default.IsOpeningReportRequested) && (!token.IsCancellationRequested))
            {
                Root.Default.Router.OpenExplorerForDirectory(dirpath);
            }
        }

        #endregion

        #region private methods: helpers for report building

        /// <summary>
        /// Render callback shared by both report exports. It renders the heatmap and encodes it
        /// once as PNG. When a path is given, it also saves those same bytes to disk, creating any
        /// missing folders.
        /// </summary>
        private ImageData CreateVisualizationImage(
            Snapshot snapshot,
            List<AccessPointDescription> descriptions,
            VisualizationType type,
            Painter.HeatmapOptions options,
            Size? fit,
            string filepath)
        {
            var image = Painter.GetVisualizationImage(snapshot, descriptions, type, options, fit);

            var buffer = new ImageData(ImageManagement.GetImageBytes(image, ImageManagement.ImageFormat.Png, Root.Default.Debug), image.PixelWidth, image.PixelHeight);
            // A null path means the image is only returned, as in the quick export.
            if (filepath != null)
            {
                // Path.GetDirectoryName gives the zone/snapshot folder; CreateDirectory makes it
                // along with any missing parents and does nothing if it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                File.WriteAllBytes(filepath, buffer.Bytes);
            }

            return buffer;
        }

        /// <summary>
        /// Progress callback for the advanced report. Calls from other threads are re-dispatched to
        /// the UI thread first, and then the wait view model's texts and percentage are updated.
        /// </summary>
        private void ReportProgressChanged(ProgressInfo progress)
        {
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                // Dispatcher.Invoke blocks the calling thread until the UI thread has run this
                // method with the same progress value.
                Application.Current.Dispatcher.Invoke(new ProgressInfoReporter(ReportProgressChanged), progress);
                return;
            }

            // Without a stored wait view model there is nothing to update.
            if (m_WaitViewModel != null)
            {
                // ProgressPercentage is treated as a fraction, scaled to 0 to 100 and truncated to
                // an int for the evaluator; e.g. 0.427 gives 42.
                var remainingTime = m_TimeEvaluator.Continue((int) (100 * progress.ProgressPercentage));

                string remainingTimeMessage;
                // The largest non-zero unit picks the format: 1 h 5 min 3 s uses three components,
                // 0 h 4 min 0 s uses two, and 0 h 0 min 12 s uses one.
                if (remainingTime.Hours != 0)
                {
                    remainingTimeMessage = string.Format(Doc.ProjectExportWait_Text_ThreeComponentTimeRemaining, remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
                }
                else if (remainingTime.Minutes != 0)
                {
                    remainingTimeMessage = string.Format(Doc.ProjectExportWait_Text_TwoComponentTimeRemaining, remainingTime.Minutes, remainingTime.Seconds);
                }
                else
                {
                    remainingTimeMessage = string.Format(Doc.ProjectExportWait_Text_OneComponentTimeRemaining, remainingTime.Seconds);
                }

                // The description shows the current zone, snapshot and heatmap names as far as
                // they are known, e.g. "Floor 1 / Morning / Signal", and is empty before any zone
                // is reported.
                m_WaitViewModel.Description = (progress.Zone != null) ?
                    ((progress.Snapshot != null) ?
                        ((progress.Heatmap != null) ? $"{progress.Zone.Name} / {progress.Snapshot.Name} / {progress.Heatmap.Name}" : $"{progress.Zone.Name} / {progress.Snapshot.Name}") :
                        $"{progress.Zone.Name}") :
                    string.Empty;
                // With a single zone the message omits the zone counter; otherwise it shows the
                // current and total zone counts, e.g. 2 and 5, followed by the remaining-time
                // text.
                m_WaitViewModel.Message = (progress.Zone != null) ?
                    ((progress.Zone.Total == 1) ?
                        string.Format(Doc.ProjectExportWait_Text_AdvancedExportZoneProgress, remainingTimeMessage) :
                        string.Format(Doc.ProjectExportWait_Text_AdvancedExportZonesProgress, progress.Zone.Current, progress.Zone.Total, remainingTimeMessage)) :
                    string.Format(Doc.ProjectExportWait_Text_AdvancedExportProgress, remainingTimeMessage);
                // Switches the wait view from an indeterminate indicator to a percentage display
                // once a progress value arrives.
                m_WaitViewModel.IsIndeterminateProgress = false;
                m_WaitViewModel.ProgressPercentage = 100 * progress.ProgressPercentage;
            }
        }

        #endregion
    }
}
