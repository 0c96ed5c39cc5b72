/*
 * Drives a wizard-style dialog that exports a survey project in one of four forms: a multi-page
 * advanced PDF report, a quick PDF for the current snapshot, a single heatmap PNG, or
 * per-access-point CSV tables. The type and page fields choose what the back and next commands do
 * and which captions their buttons show. The final next step opens a file or folder dialog and
 * then runs one of the Do*Export methods inside App.Navigator.Wait, with a fresh cancellation
 * source. Advanced exports build a report data tree whose heatmap images are drawn through
 * deferred RenderOperation objects wrapping CreateVisualizationImage. Progress events from the
 * report creator are marshalled to the UI thread and shown on the wait view model while an
 * advanced export runs. Dispose must be called to detach the instance from the settings and report
 * creator events it subscribes to in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Configuration;
using LorlaTo.Core;
using LorlaTo.Core.Data.Survey;
using static LorlaTo.Core.ImageManagement;
using LorlaTo.Core.Scan;
using LorlaTo.Models;
using LorlaTo.Models.Reports;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Models.Reports.Options;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;


using static System.Math;

using Size = System.Windows.Size;
using Project = LorlaTo.Core.Data.Survey.Project;
using Zone = LorlaTo.Core.Data.Survey.Zone;
using Snapshot = LorlaTo.Core.Data.Survey.Snapshot;
using DgFilter = LorlaTo.Models.DgFilter;
using DgCheckBox = LorlaTo.Models.DgCheckBox;

using System.Windows.Media.Imaging;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Contains working data of exporting a survey project.
    /// </summary>
    public class SurveyProjectExporter : ViewModel, IDisposable
    {
        #region internal fields

        /// <summary>
        /// Estimates the remaining time for the wait dialog; it is started and stopped around
        /// report creation in DoAdvancedExport and fed progress values by
        /// ReportCreator_ReportProgressChanged.
        /// </summary>
        private readonly LorlaTo.Core.RemainingTimeEvaluator m_TimeEvaluator;

        #endregion

        /// <summary>
        /// Guards Dispose so that a second call does not try to unsubscribe the handlers again.
        /// </summary>
        private bool m_IsDisposed = false;

        /// <summary>
        /// Gets Project prototype.
        /// </summary>
        public ProjectViewModel Project { get { return m_Project; } }
        /// <summary>
        /// The project view model being exported; its Prototype is the data model passed to every
        /// export method, and its zone and snapshot view models are searched by
        /// EnsureSelectedSnapshotsCalculated.
        /// </summary>
        private readonly ProjectViewModel m_Project;

        /// <summary>
        /// Supplies the current visualization type and the base heatmap options used by every
        /// export form.
        /// </summary>
        private readonly ISurveyDisplaySettings m_DisplaySettings;

        /// <summary>
        /// Gets or sets the type of report.
        /// </summary>
        public ProjectExportingType ExportProjectTypeCurrent
        {
            // Together with the page type, this value selects the behaviour of both navigation
            // commands, so both caption properties are re-announced whenever it changes.
            get { return m_ExportProjectTypeCurrent; }
            set
            {
                // Rejects values outside the declared enum members, such as a cast integer, before
                // any state is touched.
                if(!Enum.IsDefined(typeof(ProjectExportingType), value)) throw new PropertyAssignmentException(value);

                if(m_ExportProjectTypeCurrent != value)
                {
                    m_ExportProjectTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(ExportProjectTypeCurrent));
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }
        private ProjectExportingType m_ExportProjectTypeCurrent;

        /// <summary>
        /// Gets the advanced reports.
        /// </summary>
        public SurveyAdvancedReport AdvancedReport { get { return m_AdvancedReport; } }
        /// <summary>
        /// Holds the user's choices for the advanced report: checked zones and snapshots,
        /// visualization groups, marker options, title data and included pages.
        /// </summary>
        private readonly SurveyAdvancedReport m_AdvancedReport;

        /// <summary>
        /// Gets or sets whether the exporting of only the measured region is requested;
        /// </summary>
        public bool IsExportingOnlyMeasuredRegionRequested
        {
            // Reads and writes the persisted application setting directly; the setter raises no
            // change notification itself, which is instead forwarded from
            // AppSettings_PropertyChanged.
            get { return AppSettings.Default.IsExportingOnlyMeasuredRegionRequested; }
            set { AppSettings.Default.IsExportingOnlyMeasuredRegionRequested = value; }
        }

        /// <summary>
        /// Gets or sets whether the opening of the generated report in the external app is requested;
        /// </summary>
        public bool IsOpeningReportRequested
        {
            // Checked by each export method after writing its output, to decide whether to open
            // the file or folder.
            get { return AppSettings.Default.IsOpeningReportRequested; }
            set { AppSettings.Default.IsOpeningReportRequested = value; }
        }

        /// <summary>
        /// Gets or sets the type of the engaged export window.
        /// </summary>
        public SurveyExportProjectPageType ExportProjectPageTypeCurrent
        {
            // The current page of the advanced wizard; it is only meaningful while the export type
            // is Advanced, since the other types finish in a single step.
            get { return m_ExportProjectPageTypeCurrent; }
            set
            {
                // Same guard as the export type setter: only declared page values are accepted.
                if(!Enum.IsDefined(typeof(SurveyExportProjectPageType), value)) throw new PropertyAssignmentException(value);

                if(m_ExportProjectPageTypeCurrent != value)
                {
                    m_ExportProjectPageTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(ExportProjectPageTypeCurrent));
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }
        private SurveyExportProjectPageType m_ExportProjectPageTypeCurrent;

        /// <summary>
        /// Command for back navigation.
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                //Lambda for Execute command:
                Operation<Window> execute = delegate(Window window)
                {
                    // Back navigation steps through the advanced pages in reverse order (Titles,
                    // ViewOptions, Visualizations, ZonesAndSnapshots); on the first two pages and
                    // for every single-step export type it closes the window instead.
                    switch(m_ExportProjectTypeCurrent)
                    {
                        case ProjectExportingType.Advanced:
                            switch(m_ExportProjectPageTypeCurrent)
                            {
                                //-------------------------------------
                                case SurveyExportProjectPageType.Main:
                                    if(window != null) window.Close();
                                break;
                                //-------------------------------------
                                case SurveyExportProjectPageType.ZonesAndSnapshots:
                                    if(window != null) window.Close();
                                break;
                                //-------------------------------------
                                case SurveyExportProjectPageType.Visualizations:
                                    // Visualization settings are saved before leaving that page,
                                    // in either direction, so choices made there persist when the
                                    // user goes back as well as forward.
                                    m_AdvancedReport.SaveAllVisualizationSettings();
                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ZonesAndSnapshots;
                                break;
                                //-------------------------------------
                                case SurveyExportProjectPageType.ViewOptions:
                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Visualizations;
                                break;
                                //-------------------------------------
                                case SurveyExportProjectPageType.Titles:
                                    ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ViewOptions;
                                break;
                                //-------------------------------------
                            }
                        break;
                        //----------------------------------------------
                        case ProjectExportingType.Quick:
                            if(window != null) window.Close();
                        break;
                        //----------------------------------------------
                        case ProjectExportingType.OnlyHeatmap:
                            if(window != null) window.Close();
                        break;
                        //----------------------------------------------
                        case ProjectExportingType.RawData:
                            if(window != null) window.Close();
                        break;
                        //----------------------------------------------
                    }
                };

                //Create command:
                return Create
                (
                    execute, window => window != null
                );
            }
        }

        /// <summary>
        /// Gets the name of 'Go back' command button.
        /// </summary>
        public string GoBackCommandName
        {
            get
            {
                // The caption follows the same case table as GoBackCommand: Cancel wherever going
                // back closes the window and Back wherever it moves to an earlier page.
                switch(m_ExportProjectTypeCurrent)
                {
                    //-----------------------------
                    case ProjectExportingType.Advanced:
                        switch(m_ExportProjectPageTypeCurrent)
                        {
                            //------------------------------
                            case SurveyExportProjectPageType.Main:
                                return Doc.Button_Cancel;
                            //------------------------------
                            case SurveyExportProjectPageType.ZonesAndSnapshots:
                                return Doc.Button_Cancel;
                            //------------------------------
                            case SurveyExportProjectPageType.Visualizations:
                                return Doc.Button_Back;
                            //------------------------------
                            case SurveyExportProjectPageType.ViewOptions:
                                return Doc.Button_Back;
                            //------------------------------
                            case SurveyExportProjectPageType.Titles:
                                return Doc.Button_Back;
                            //------------------------------
                        }
                    break;
                    //-----------------------------
                    case ProjectExportingType.Quick:
                        return Doc.Button_Cancel;
                    //-----------------------------
                    case ProjectExportingType.OnlyHeatmap:
                        return Doc.Button_Cancel;
                    //-----------------------------
                    case ProjectExportingType.RawData:
                        return Doc.Button_Cancel;
                    //-----------------------------
                }

                // Reached for any type and page combination not listed above, which yields an
                // empty caption.
                return String.Empty;
            }
        }

        /// <summary>
        /// Command for forward navigation.
        /// </summary>
        public ICommand GoNextCommand
        {
            get
            {
                //Lambda for Execute command:
                Operation<Window> execute = delegate(Window window)
                {
                    // The whole step runs only when the feature check for survey data export
                    // allows it for this project and export type; otherwise the command does
                    // nothing.
                    if(LorlaTo.App.Features.DataExport(true, AppearanceType.Survey, m_Project.Prototype.IsSample, m_ExportProjectTypeCurrent))
                    {
                        try
                        {
                            switch(m_ExportProjectTypeCurrent)
                            {
                                //-------------------------------------
                                case ProjectExportingType.Advanced:
                                    // Forward order of the advanced pages is Main,
                                    // ZonesAndSnapshots, Visualizations, ViewOptions, Titles; only
                                    // Titles performs the export.
                                    switch(m_ExportProjectPageTypeCurrent)
                                    {
                                        //---------------------------------
                                        case SurveyExportProjectPageType.Main:
                                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ZonesAndSnapshots;
                                        break;
                                        //---------------------------------
                                        case SurveyExportProjectPageType.ZonesAndSnapshots:
                                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Visualizations;
                                        break;
                                        //---------------------------------
                                        case SurveyExportProjectPageType.Visualizations:
                                            m_AdvancedReport.SaveAllVisualizationSettings();
                                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.ViewOptions;
                                        break;
                                        //---------------------------------
                                        case SurveyExportProjectPageType.ViewOptions:
                                            ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Titles;
                                        break;
                                        //---------------------------------
                                        case SurveyExportProjectPageType.Titles:
                                            string dirpath;
                                            // The report is written into a new folder under the
                                            // chosen directory, so only a folder is asked for
                                            // here; cancelling the dialog leaves the wizard on the
                                            // Titles page.
                                            if(App.Navigator.FolderDialog(out dirpath))
                                            {
                                                // A new source is made per export and handed to the
                                                // wait view model, so the wait dialog's cancel
                                                // action reaches the token passed to
                                                // DoAdvancedExport.
                                                m_Cts = new CancellationTokenSource();

                                                // The wait view model is stored in the field before
                                                // the wait starts because
                                                // ReportCreator_ReportProgressChanged updates its
                                                // message, description and progress only while this
                                                // field is set.
                                                m_WaitViewModel = new WaitViewModel
                                                (
                                                    caption:     Doc.Caption_AdvancedExport,
                                                    message:     Doc.Text_AdvancedExport,
                                                    description: String.Empty,
                                                    indeterminate: true,
                                                    cts: m_Cts,
                                                    operation:          new Action<Project, string, CancellationToken>(DoAdvancedExport),
                                                    parameters:         new object[]
                                                    {
                                                        m_Project.Prototype,
                                                        dirpath,
                                                        m_Cts.Token
                                                    }
                                                );
                                                // The export window closes before the wait dialog is
                                                // shown, so the wait dialog is not layered over the
                                                // wizard.
                                                if(window != null) window.Close();
                                                App.Navigator.Wait(m_WaitViewModel);
                                                // Report creation is counted in analytics for real
                                                // projects only; sample projects are skipped.
                                                if(!m_Project.Prototype.IsSample) App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);

                                                // Clearing the field after the wait returns stops
                                                // later progress events from writing to a finished
                                                // dialog.
                                                m_WaitViewModel = null;
                                                m_Cts = null;
                                            }
                                        break;
                                        //---------------------------------
                                    }
                                break;
                                //-------------------------------------
                                case ProjectExportingType.Quick:
                                    // The quick report covers only the current zone and snapshot
                                    // with the current visualization, and the suggested file name
                                    // is built from those same names.
                                    string defaultName = GetDefaultFileName();
                                    string filepath;
                                    var filterQ = new DgFilter(Doc.FileFilter_PDF, "*.pdf");
                                    if(App.Navigator.SavingFileDialog(defaultName, filterQ, out filepath))
                                    {
                                        m_Cts = new CancellationTokenSource();

                                        if(window != null) window.Close();

                                        // Unlike the advanced path, no wait view model is kept in
                                        // the field, so report progress events leave this wait
                                        // dialog unchanged.
                                        App.Navigator.Wait(Doc.Caption_GeneratingReport, Doc.Text_Wait, String.Empty, true, m_Cts, new Action<Project, string, CancellationToken>(DoQuickExport), m_Project.Prototype, filepath, m_Cts.Token);
                                        if(!m_Project.Prototype.IsSample) App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);

                                        m_Cts = null;
                                    }
                                break;
                                //-------------------------------------
                                case ProjectExportingType.OnlyHeatmap:
                                    defaultName = GetDefaultFileName();
                                    // The checkbox is shown inside the save dialog and starts
                                    // checked; its state after the dialog closes decides whether
                                    // the PNG includes the legend.
                                    DgCheckBox includeLegend = new DgCheckBox(Doc.CheckBox_IncludeLegend, true);
                                    var filterH = new DgFilter(Doc.FileFilter_PNG, "*.png");
                                    if(App.Navigator.SavingFileDialog(defaultName, filterH, out filepath, includeLegend))
                                    {
                                        m_Cts = new CancellationTokenSource();

                                        if(window != null) window.Close();

                                        App.Navigator.Wait(Doc.Caption_GeneratingReport, Doc.Text_Wait, String.Empty, true, m_Cts, new Action<Project, string, bool, CancellationToken>(DoOnlyHeatmapExport), m_Project.Prototype, filepath, includeLegend.IsChecked, m_Cts.Token);
                                        if(!m_Project.Prototype.IsSample) App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);

                                        m_Cts = null;
                                    }
                                break;
                                //-------------------------------------
                                case ProjectExportingType.RawData:
                                    // The folder dialog is shown first and the CSV options dialog
                                    // only if a folder was chosen, because of the short-circuiting
                                    // &&; cancelling either one exports nothing.
                                    var options = new CsvFormatOptionsViewModel(false, true, true);
                                    if(App.Navigator.FolderDialog(out filepath) && App.Navigator.Dialog<CsvFormatOptionsWindow>(options))
                                    {
                                        m_Cts = new CancellationTokenSource();

                                        if(window != null) window.Close();

                                        // The CSV options are read from the options view model at
                                        // the moment the wait starts and passed to DoRawDataExport
                                        // as a separate object.
                                        App.Navigator.Wait(Doc.Caption_GeneratingReport, Doc.Text_Wait, String.Empty, true, m_Cts, new Action<Project, string, CancellationToken, CsvFormatOptions>(DoRawDataExport), m_Project.Prototype, filepath, m_Cts.Token, options.CreateCsvFormatOptions());
                                        if(!m_Project.Prototype.IsSample) App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);

                                        m_Cts = null;
                                    }
                                break;
                                //-------------------------------------
                            }
                        }
                        catch(Exception exception)
                        {
                            // Any exception escaping the steps above is logged as fatal and
                            // reported with a generic report-creation error box; the wizard state
                            // is left as it was.
                            App.Debug.Log(ImportanceType.Fatal, exception, "An error occurred while exporting a survey-project.");
                            App.Navigator.Alert(DgBox.GetCreateReportErrorViewModel());
                        }
                    }
                };

                //Lambda for CanExecute command:
                Condition<Window> canExecute = delegate (Window window)
                {
                    bool canGoForward;
                    if(m_ExportProjectTypeCurrent == ProjectExportingType.Advanced)
                    {
                        // Forward checks exist only for the advanced wizard's selection pages;
                        // every other page, and every non-advanced export type, may always
                        // continue.
                        switch(m_ExportProjectPageTypeCurrent)
                        {
                            //-------------------------------
                            case SurveyExportProjectPageType.ZonesAndSnapshots:
                                canGoForward = false;
                                foreach(SurveyAdvancedReportTreeViewElement treeElement1 in m_AdvancedReport.TreeViewElements)
                                {
                                    // Tree checkboxes are three-state: an explicit false skips the
                                    // element, while true or null (partly checked) counts as a
                                    // selection, so one such zone is enough to continue.
                                    if(treeElement1.IsChecked.HasValue && !treeElement1.IsChecked.Value) continue;
                                    canGoForward = true; break;
                                }
                            break;
                            //-------------------------------
                            case SurveyExportProjectPageType.Visualizations:
                                canGoForward = false;
                                // The Visualizations page needs at least one checked visualization
                                // in any group; the outer loop stops as soon as one is found.
                                foreach(SurveyAdvancedReportVisualizationGroup group in m_AdvancedReport.VisualizationGroups)
                                {
                                    foreach(SurveyAdvancedReportVisualizationElement value in group.VisualizationElements)
                                    {
                                        if(value.IsChecked) { canGoForward = true; break; }
                                    }
                                    if(canGoForward) break;
                                }
                            break;
                            //-------------------------------
                            case SurveyExportProjectPageType.Titles:
                                // The Titles page leads to the export itself, so it waits until
                                // the report's project name passes the report's own validity
                                // check.
                                canGoForward = m_AdvancedReport.IsProjectNameValid;
                            break;
                            //-------------------------------
                            default:
                                canGoForward = true;
                            break;
                            //-------------------------------
                        }
                    }
                    else canGoForward = true;

                    // A missing window disables the command whatever the page state, matching the
                    // back command's condition.
                    return window != null && canGoForward;
                };

                //Create command:
                return Create
                (
                    execute, canExecute
                );
            }
        }

        /// <summary>
        /// Gets the name of 'Go next' command button.
        /// </summary>
        public string GoNextCommandName
        {
            get
            {
                // The last advanced page shows Export because going forward from it runs the
                // export; every other listed state shows Next.
                switch(m_ExportProjectTypeCurrent)
                {
                    //-----------------------------
                    case ProjectExportingType.Advanced:
                        switch(m_ExportProjectPageTypeCurrent)
                        {
                            //------------------------------
                            case SurveyExportProjectPageType.Main:
                                return Doc.Button_Next;
                            //------------------------------
                            case SurveyExportProjectPageType.ZonesAndSnapshots:
                                return Doc.Button_Next;
                            //------------------------------
                            case SurveyExportProjectPageType.Visualizations:
                                return Doc.Button_Next;
                            //------------------------------
                            case SurveyExportProjectPageType.ViewOptions:
                                return Doc.Button_Next;
                            //------------------------------
                            case SurveyExportProjectPageType.Titles:
                                return Doc.Button_Export;
                            //------------------------------
                        }
                    break;
                    //-----------------------------
                    case ProjectExportingType.Quick:
                        return Doc.Button_Next;
                    //-----------------------------
                    case ProjectExportingType.OnlyHeatmap:
                        return Doc.Button_Next;
                    //-----------------------------
                    case ProjectExportingType.RawData:
                        return Doc.Button_Next;
                    //-----------------------------
                }

                // Reached for any type and page combination not listed above, which yields an
                // empty caption.
                return String.Empty;
            }
        }

        /// <summary>
        /// Creates instance.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="displaySettings"></param>
        public SurveyProjectExporter(ProjectViewModel project, ISurveyDisplaySettings displaySettings)
        {
            // Both arguments are required because the constructor reads project.Prototype and
            // every export method reads the display settings.
            if(project == null) throw new ParameterException("project", project);
            if(displaySettings == null) throw new ParameterException("displaySettings", displaySettings);

            m_Project = project;
            m_DisplaySettings = displaySettings;

            // A new exporter always starts in the advanced wizard on its first page.
            m_ExportProjectTypeCurrent = ProjectExportingType.Advanced;
            // The advanced report model is built once from the project's prototype, so its zone
            // and snapshot tree reflects the project as it was at construction.
            m_AdvancedReport = new SurveyAdvancedReport(project.Prototype);
            m_ExportProjectPageTypeCurrent = SurveyExportProjectPageType.Main;
            m_WaitViewModel = null;
            m_Cts = null;

            m_TimeEvaluator = new LorlaTo.Core.RemainingTimeEvaluator();

            // Both event sources outlive this object, so these subscriptions keep it reachable
            // until Dispose removes them.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            App.ReportCreator.ReportProgressChanged += ReportCreator_ReportProgressChanged;
        }

        /// <summary>
        /// Disposes all allocated resources.
        /// </summary>
        public void Dispose()
        {
            // The flag makes repeated calls harmless; event handlers are removed exactly once.
            if(!m_IsDisposed)
            {
                App.ReportCreator.ReportProgressChanged -= ReportCreator_ReportProgressChanged;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        private string GetDefaultFileName()
        {
            // The name joins project, current zone, current snapshot and formatted visualization
            // type in brackets, lowercases it, then passes it through Utils.GetSafeFileName; for
            // example project Office, zone Floor 1 and snapshot Morning give a string starting
            // with [office][floor 1][morning].
            return Utils.GetSafeFileName($"[{m_Project.Prototype.Name}][{m_Project.Prototype.ZoneCurrent.Name}][{m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name}][{VisualizationTypeUtils.Format(m_DisplaySettings.SurveyVisualizationTypeCurrent)}]".ToLower());
        }

        /// <summary>
        /// Uses the visualization type currently chosen in the display settings and also hands it
        /// back to the caller, so the caller's images and labels use the same type as the returned
        /// descriptions.
        /// </summary>
        private List<AccessPointDescription> GetAccessPointDescriptionsForCurrentVisualization(Snapshot snapshot, out VisualizationType type)
        {
            type = m_DisplaySettings.SurveyVisualizationTypeCurrent;
            return Painter.GetAccessPointDescriptionsForVisualization(snapshot, type);
        }
        /// <summary>
        /// Runs any pending visualization calculation for every checked snapshot under a checked
        /// zone, so DoAdvancedExport reads calculated data afterwards; unchecked zones and
        /// snapshots are left as they are.
        /// </summary>
        private void EnsureSelectedSnapshotsCalculated(CancellationToken token)
        {
            SnapshotViewModel snapshotViewModel = null;

            foreach(SurveyAdvancedReportTreeViewElement zoneElement in m_AdvancedReport.TreeViewElements)
            {
                if(zoneElement.IsChecked.HasValue && !zoneElement.IsChecked.Value) continue;
                foreach(SurveyAdvancedReportTreeViewElement element in zoneElement.Elements)
                {
                    if(element.IsChecked.HasValue && !element.IsChecked.Value) continue;
                    // Only snapshot elements whose Tag is a Snapshot with a pending calculation
                    // are processed; everything else is passed over.
                    if(element.Tag is Snapshot snapshot && snapshot.HasPendingVisualizationCalculation)
                    {
                        snapshotViewModel = null;

                        // Finds the view model wrapping this snapshot by comparing prototypes by
                        // reference; the null checks keep the first match, and the loops keep
                        // walking the remaining items without changing it.
                        foreach(ZoneViewModel zoneViewModel in m_Project.Zones)
                        {
                            if(snapshotViewModel == null) foreach(SnapshotViewModel snap in zoneViewModel.Snapshots)
                            {
                                if(snapshotViewModel == null) if(snap.Prototype == snapshot) snapshotViewModel = snap;
                            }
                        }
                        // When a view model exists, its visualizing view model does the
                        // calculation; otherwise the data points are updated on the model
                        // directly; the token is passed to both.
                        if(snapshotViewModel != null) snapshotViewModel.VisualizingViewModel.EnsureVisualizationCalculated(token);
                        else snapshot.UpdateDataPointProperties(true, token);
                    }
                }
            }
        }

        private void DoAdvancedExport(Project project, string dirpath, CancellationToken token)
        {
            // The report gets its own folder named after the project inside the chosen directory;
            // the combined path is passed through Utils.GetRevisedDirectoryName before use, and
            // every output path below is built from the result.
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));
            // Heatmap and per-access-point images are written below this Images folder, in zone,
            // snapshot and visualization subfolders.
            string imgdirpath = Path.Combine(dirpath, "Images");

            //Получаем параметры (будут использованы далее).
            var heatmapLength = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
            // Heatmap options start from the current display settings and are then overridden by
            // the report's own marker and route choices.
            Painter.HeatmapOptions heatmapOptions = Painter.CreateHeatmapOptions(m_DisplaySettings);
                           heatmapOptions.IsDataRouteVisible = m_AdvancedReport.IsDataRouteVisible;
                           heatmapOptions.DataPointMarkerTypeCurrent = m_AdvancedReport.DataPointMarkerTypeCurrent;
                           // When access points are not to be shown, the marker type is forced to
                           // None regardless of the chosen marker.
                           heatmapOptions.AccessPointMarkerTypeCurrent = m_AdvancedReport.AreShownAPs ? m_AdvancedReport.AccessPointMarkerTypeCurrent : AccessPointMarkerType.None;
                           heatmapOptions.IsAccessPointNameVisible = m_AdvancedReport.IsAccessPointMarkerNameVisible;

            // Legend images are drawn once per checked visualization type and shared by every
            // snapshot; a type checked in more than one group is drawn only once because of the
            // ContainsKey test.
            var visLegends = new Dictionary<VisualizationType, ImageData>();
            foreach(SurveyAdvancedReportVisualizationGroup group in m_AdvancedReport.VisualizationGroups)
            {
                foreach(SurveyAdvancedReportVisualizationElement visElement in group.VisualizationElements)
                {
                    if(visElement.IsChecked && !visLegends.ContainsKey(visElement.Type))
                    {
                        BitmapSource      legendImage = BasePainter.DrawLegendImageForReport(visElement.Type);
                        visLegends.Add(visElement.Type, new ImageData(ImageManagement.GetImageBytes(legendImage, ImageFormat.Default, App.Debug), legendImage.PixelWidth, legendImage.PixelHeight));
                    }
                }
            }

            LorlaTo.Models.Reports.Data.Project rproject = new LorlaTo.Models.Reports.Data.Project();
                    rproject.Name             = m_AdvancedReport.ProjectName;
                    rproject.Description      = m_AdvancedReport.Description;
                    // The logo is included only when an image was loaded; otherwise it stays null.
                    rproject.Logo             = m_AdvancedReport.AppImageLoader.Image != null ? new ImageData(ImageManagement.GetImageBytes(m_AdvancedReport.AppImageLoader.Image, ImageFormat.Default, App.Debug), m_AdvancedReport.AppImageLoader.Image.PixelWidth, m_AdvancedReport.AppImageLoader.Image.PixelHeight) : null;
                    rproject.ExecutorName     = m_AdvancedReport.SurveyorName;
                    rproject.ExecutorCompanyName  = m_AdvancedReport.CompanyName;
                    rproject.CustomerName     = m_AdvancedReport.CustomerName;
                    rproject.Location         = m_AdvancedReport.Location;
                    rproject.Date             = m_AdvancedReport.Date;
                    // The application name and version are joined with a space for the report.
                    rproject.AppName          = $"{ Doc.AppName } { App.Version }";
                    rproject.CreationTime     = project.CreationTime;
                    rproject.ChangingTime     = project.ChangingTime;
            // All exported zones are grouped under a single building object marked as pseudo,
            // which is later assigned to the project as its grouped zones.
            Building rzones     = new Building(rproject);
                     rzones.IsPseudo = true;

            // Pending calculations must finish before the loop below reads access point
            // descriptions from the snapshots.
            EnsureSelectedSnapshotsCalculated(token);
            foreach(SurveyAdvancedReportTreeViewElement zoneElement in m_AdvancedReport.TreeViewElements)
            {
                if(zoneElement.IsChecked.HasValue && !zoneElement.IsChecked.Value) continue;

                Zone zone           = (Zone)zoneElement.Tag;
                var  renderingZone  = new LorlaTo.Models.Reports.Data.Zone(rzones); //Ниже перезаписаны несколько свойств и поля heatmap не будут перезаписаны, следовательно, можно обойтись без этого лишнего параметра.
                     renderingZone.Name           = zone.Name;
                     renderingZone.Description    = zone.Description;
                     // Map size in report units is pixel size divided by the map scale, taken as
                     // meters and converted when the app uses feet; for example 2400 pixels at
                     // scale 20 give 120 m, or about 393.7 ft.
                     renderingZone.MapWidth       = LengthTypeHelpers.ConvertLength(zone.Map.Image.PixelWidth / zone.MapScale, LengthType.Meters, heatmapLength);
                     renderingZone.MapHeight      = LengthTypeHelpers.ConvertLength(zone.Map.Image.PixelHeight / zone.MapScale, LengthType.Meters, heatmapLength);
                     renderingZone.MapUnits       = DocHelper.GetLengthTypeTinyName(heatmapLength);
                     renderingZone.CreationTime   = zone.CreationTime;
                     renderingZone.ChangingTime   = zone.ChangingTime;

                // Each checked or partly checked snapshot that is calculable becomes a report
                // snapshot holding one heatmap per checked visualization type, plus optional
                // per-band heatmaps and per-access-point images.
                foreach(SurveyAdvancedReportTreeViewElement snapshotElement in zoneElement.Elements)
                {
                    Snapshot snapshot = (Snapshot)snapshotElement.Tag;

                    if(snapshotElement.IsChecked.HasValue && !snapshotElement.IsChecked.Value) continue;
                    // Snapshots that are not calculable are left out of the report entirely, even
                    // when checked.
                    if(snapshot.IsCalculable)
                    {
                        var renderingSnapshot = new LorlaTo.Models.Reports.Data.Snapshot(renderingZone);
                            renderingSnapshot.Name          = snapshot.Name;
                            renderingSnapshot.Description   = snapshot.Description;
                            renderingSnapshot.BeginTime     = snapshot.BeginTime;
                            renderingSnapshot.EndTime       = snapshot.EndTime;
                            renderingSnapshot.CreationTime   = snapshot.CreationTime;
                            renderingSnapshot.ChangingTime   = snapshot.ChangingTime;
                            // The report's work element count is the snapshot's number of data
                            // points.
                            renderingSnapshot.WorkElementCount = snapshot.DataPointCount;

                        foreach(SurveyAdvancedReportVisualizationGroup group in m_AdvancedReport.VisualizationGroups)
                        {
                            foreach(SurveyAdvancedReportVisualizationElement visElement in group.VisualizationElements)
                            {
                                if(visElement.IsChecked)
                                {
                                    List<AccessPointDescription> descriptions = Painter.GetAccessPointDescriptionsForVisualization(snapshot, visElement.Type);
                                    if(descriptions.Count == 0) continue; //Skip creating headmap when snapshot data are empty.

                                    // The first entry is always the combined heatmap for all
                                    // access points; per-band entries follow only when requested
                                    // and non-empty.
                                    var heatmapGroups = new List<(string, List<AccessPointDescription>)>(4);
                                    heatmapGroups.Add((visElement.Name, descriptions));
                                    // Descriptions are split by band; for example a snapshot with
                                    // networks on 2.4 GHz and 5 GHz only yields three heatmaps:
                                    // the combined one, one for 2.4 GHz and one for 5 GHz. Bands
                                    // outside the three cases appear only in the combined heatmap.
                                    if(visElement.IsPerFrequencyBandRequested)
                                    {
                                        var g_24ghz = new List<AccessPointDescription>();
                                        var g_5ghz  = new List<AccessPointDescription>();
                                        var g_6ghz  = new List<AccessPointDescription>();
                                        foreach(AccessPointDescription description in descriptions)
                                        {
                                            Channel channel = description.Channel;
                                            switch(channel.Band)
                                            {
                                                case BandType.Band24:
                                                    g_24ghz.Add(description);
                                                break;
                                                case BandType.Band5:
                                                    g_5ghz.Add(description);
                                                break;
                                                case BandType.Band6:
                                                    g_6ghz.Add(description);
                                                break;
                                            }
                                        }
                                        if(g_24ghz.Count > 0) heatmapGroups.Add(($"{visElement.Name} ({BandTypeHelpers.Format(BandType.Band24, Doc.GHz)})", g_24ghz));
                                        if(g_5ghz.Count > 0) heatmapGroups.Add(($"{visElement.Name} ({BandTypeHelpers.Format(BandType.Band5, Doc.GHz)})", g_5ghz));
                                        if(g_6ghz.Count > 0) heatmapGroups.Add(($"{visElement.Name} ({BandTypeHelpers.Format(BandType.Band6, Doc.GHz)})", g_6ghz));
                                    }
                                    foreach((string name, var descs) in heatmapGroups)
                                    {
                                        // Each heatmap image is written under
                                        // Images/zone/snapshot/visualization with a file name made
                                        // from the heatmap name, each part passed through the
                                        // safe-name helpers.
                                        string filepath = Path.Combine(imgdirpath, Utils.GetSafeDirName(renderingZone.Name), Utils.GetSafeDirName(renderingSnapshot.Name), Utils.GetSafeDirName(visElement.Name), Utils.GetSafeFileName($"{name}.png"));
                                        var renderingHeatmap = new Heatmap(renderingSnapshot);
                                            renderingHeatmap.Name                 = name;
                                            renderingHeatmap.HasPerAccessPointImages = visElement.IsPerAccessPointRequested;
                                            // This relative path names the same folder that the
                                            // per-access-point images below are written into, so
                                            // the report can point to them.
                                            renderingHeatmap.PerAccessPointImagesPath = $"/Images/{ Utils.GetSafeDirName(renderingZone.Name) }/{ Utils.GetSafeDirName(renderingSnapshot.Name) }/{ Utils.GetSafeDirName(visElement.Name) }";
                                            renderingHeatmap.ParameterType       = VisualizationTypeHelpers.GetParameterType(visElement.Type);

                                        // The image is not drawn here: the operation wraps
                                        // CreateVisualizationImage with its arguments, a 1200 by
                                        // 800 fit and the target file, and is stored on the
                                        // heatmap as its render operation.
                                        var op1 = new RenderOperation(new Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, HeatmapBase, ImageData>(CreateVisualizationImage), snapshot, descs, visElement.Type, heatmapOptions, new Size(1200, 800), filepath, renderingHeatmap);
                                        renderingHeatmap.MapRenderOperation = op1;

                                        // For types with a fixed scale the pre-drawn legend and
                                        // its properties are attached now; for types using the
                                        // actual data scale both are left empty, so
                                        // CreateVisualizationImage finds no properties and draws a
                                        // legend matching the data range.
                                        if(!BasePainter.GetIsActualDataScaleActive(visElement.Type))
                                        {
                                            // Every type reaching this line was checked, so its
                                            // legend was added to the dictionary in the loop
                                            // above.
                                            renderingHeatmap.MapLegend = visLegends[visElement.Type];

                                            IEnumerable<Property> props = ProjectExporter.GetPropertiesFor(visElement.Type, null);
                                            foreach(Property prop in props) renderingHeatmap.Add(prop);
                                        }

                                        foreach(AccessPointDescription ap in descs)
                                        {
                                            // The maximum value is taken for the heatmap's
                                            // parameter type; NaN marks a missing value and is
                                            // shown as the no-value text.
                                            double maxvalue = ap.MaxValues[renderingHeatmap.ParameterType];

                                            string ssid       = ap.IsHidden ? Doc.HiddenSsid : ap.Ssid;
                                            // The alias comes from the project's default alias
                                            // storage, keyed by BSSID; when none is stored the
                                            // field is an empty string.
                                            string alias      = (project.AliasStorageDefault.Get(ap.Bssid)) ?? String.Empty;
                                            var network = new LorlaTo.Models.Reports.Data.AccessPoint(renderingHeatmap);
                                                network.Ssid     = ssid;
                                                network.Alias    = alias;
                                                network.Bssid    = ap.Bssid.ToString();
                                                network.Channel  = ap.Channel.GetChannelAndBandFormatted(Doc.GHz);
                                                network.Phy      = PhyTypeHelpers.Format(ap.PhyTypes, Doc.NoValue);
                                                network.Security = SecurityTypeHelpers.Format(ap.SecurityTypes, Doc.NoValue);
                                                network.Vendor   = ap.Bssid.VendorName ?? Doc.NoValue;
                                                // Values are rounded to two decimals before
                                                // formatting, so for example -67.456 becomes -67.46.
                                                network.MaxValue = Double.IsNaN(maxvalue) ? Doc.NoValue : AccessPointParameters.GetFormattedParameterValue(renderingHeatmap.ParameterType, Round(maxvalue, 2), true, 2);
                                            renderingHeatmap.Add(network, false);
                                        }

                                        renderingSnapshot.Add(renderingHeatmap); //После формирования карты.
                                    }

                                    //Including per access point heatmaps:
                                    if(visElement.IsPerAccessPointRequested)
                                    {
                                        // Per-access-point images use all of the visualization's
                                        // descriptions, not the per-band groups, one image per
                                        // access point named after the visualization and BSSID.
                                        foreach(AccessPointDescription ap in descriptions)
                                        {
                                            var networkSingleGroup = new List<AccessPointDescription>(1) { ap };
                                            string filepath = Path.Combine(imgdirpath, Utils.GetSafeDirName(renderingZone.Name), Utils.GetSafeDirName(renderingSnapshot.Name), Utils.GetSafeDirName(visElement.Name), Utils.GetSafeFileName(string.Format("{0} - {1}.png", visElement.Name, ap.Bssid)));
                                            // No fit size and no heatmap are passed, so the image
                                            // keeps its natural size, gets no legend and is
                                            // attached to the snapshot as a bare render operation.
                                            var op1 = new RenderOperation(new Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, HeatmapBase, ImageData>(CreateVisualizationImage), snapshot, networkSingleGroup, visElement.Type, heatmapOptions, null, filepath, null);
                                            renderingSnapshot.Add(op1);
                                        }
                                    }
                                }
                            }
                        }
                        renderingZone.Add(renderingSnapshot); //После всех снэпшотов.
                    }
                }

                // Zones in which no snapshot was added are disposed instead of being included, so
                // empty zones never appear in the report.
                if(renderingZone.SnapshotCount > 0) rzones.Add(renderingZone); //После всех зон.
                else renderingZone.Dispose();
            }
            rproject.OtherZonesGrouped = rzones; //Correct (Should be assigned after all zones).

            //Составляем настройки и создаём отчёт.
            var options = new AdvancedReportOptions(ReportType.Survey);
                    // Page inclusion flags are copied from the advanced report choices made on the
                    // wizard pages.
                    options.IsTitlePageIncluded = m_AdvancedReport.IsTitlePageIncluded;
                    options.IsTocPageIncluded = m_AdvancedReport.IsContentsPageIncluded;
                    options.IsGeneralInfoIncluded = m_AdvancedReport.IsGeneralInformationPageIncluded;
                    options.IsNetworkTableVisible = m_AdvancedReport.IsAccessPointListPageIncluded;
                    // The app reference is shown for every license type except Free and Unknown.
                    options.IsAppReferenceVisible = !(LorlaTo.App.KeyActivator.License.CurrentLicenseType == LicenseType.Free || LorlaTo.App.KeyActivator.License.CurrentLicenseType == LicenseType.Unknown);

            try
            {
                // The time evaluator measures this report creation, so its progress events can be
                // turned into remaining-time estimates.
                m_TimeEvaluator.Start();
                Directory.CreateDirectory(dirpath); //Директория не должны быть пустой если ничего не было сделано.

                // The deferred render operations are presumably run while the report is created,
                // writing their images to disk; the token lets report creation stop early.
                byte[] reportBytes = LorlaTo.App.ReportCreator.CreateAdvancedReport(rproject, options, token);
                string filepath = Path.Combine(dirpath, Utils.GetSafeFileName($"{project.Name}.pdf"));
                File.WriteAllBytes(filepath, reportBytes);

                // The finished PDF is opened only when the user asked for it and the export was
                // not cancelled.
                if(AppSettings.Default.IsOpeningReportRequested && !token.IsCancellationRequested) App.Navigator.RunFile(filepath);
            }
            catch(OperationCanceledException exception)
            {
                App.Debug.Log(ImportanceType.Info, exception, "Operation was cancelled.");
                // On cancellation the whole report folder is removed recursively, including images
                // already written; creating the folder above guarantees it exists for this delete.
                Directory.Delete(dirpath, true);
            }
            finally
            {
                // The evaluator is stopped and the report data disposed whether the export
                // finished, was cancelled or failed.
                m_TimeEvaluator.Stop();
                rproject.Dispose();
            }
        }

        private void DoQuickExport(Project project, string filepath, CancellationToken token)
        {
            // Only the current zone's current snapshot is exported, using the visualization type
            // from the display settings.
            Snapshot workingSnapshot = project.ZoneCurrent.SnapshotCurrent;
            List<AccessPointDescription> descriptions = GetAccessPointDescriptionsForCurrentVisualization(workingSnapshot, out VisualizationType type);
            Painter.HeatmapOptions heatmapOptions = Painter.CreateHeatmapOptions(m_DisplaySettings);

            var rReport = new SingleHeatmap();
                rReport.ProjectName  = project.Name;
                rReport.ZoneName     = project.ZoneCurrent.Name;
                rReport.SnapshotName = project.ZoneCurrent.SnapshotCurrent.Name;
                rReport.Name        = VisualizationTypeUtils.Format(type);
                rReport.ParameterType  = VisualizationTypeHelpers.GetParameterType(type);

            // The map is rendered through the same deferred operation as the advanced report, at a
            // 1200 by 800 fit and with no file path, so the image is only embedded in the PDF.
            var op1 = new RenderOperation(new Func<Snapshot, List<AccessPointDescription>, VisualizationType, Painter.HeatmapOptions, Size?, string, HeatmapBase, ImageData>(CreateVisualizationImage), workingSnapshot, descriptions, type, heatmapOptions, new Size(1200, 800), null, rReport);
                rReport.MapRenderOperation = op1;

            // As in the advanced report, a fixed-scale legend and its properties are attached
            // here; actual-data-scale legends are left to CreateVisualizationImage, which finds no
            // properties and draws them.
            if(!BasePainter.GetIsActualDataScaleActive(type))
            {
                BitmapSource legendImage = BasePainter.DrawLegendImageForReport(type);
                rReport.MapLegend = new ImageData(ImageManagement.GetImageBytes(legendImage, ImageFormat.Default, App.Debug), legendImage.PixelWidth, legendImage.PixelHeight);
                IEnumerable<Property> props = ProjectExporter.GetPropertiesFor(type, null);
                foreach(Property prop in props) rReport.Add(prop);
            }

            foreach(AccessPointDescription ap in descriptions)
            {
                double maxvalue = ap.MaxValues[rReport.ParameterType];

                string ssid  = ap.IsHidden ? Doc.HiddenSsid : ap.Ssid;
                string alias = project.AliasStorageDefault.Get(ap.Bssid) ?? String.Empty;
                var network = new LorlaTo.Models.Reports.Data.AccessPoint(rReport);
                    network.Ssid     = ssid;
                    network.Alias    = alias;
                    network.Bssid    = ap.Bssid.ToString();
                    network.Channel  = ap.Channel.GetChannelAndBandFormatted(Doc.GHz);
                    network.Phy      = PhyTypeHelpers.Format(ap.PhyTypes, Doc.NoValue);
                    network.Security = SecurityTypeHelpers.Format(ap.SecurityTypes, Doc.NoValue);
                    network.Vendor   = ap.Bssid.VendorName ?? Doc.NoValue;
                    network.MaxValue = Double.IsNaN(maxvalue) ? Doc.NoValue : AccessPointParameters.GetFormattedParameterValue(rReport.ParameterType, Round(maxvalue, 2), true, 2);
                rReport.Add(network, false);
            }

            //Составляем настройки и создаём отчёт.
            var options = new QuickReportOptions(ReportType.Survey);
                // The quick report always shows the network table.
                options.IsNetworkTableVisible = true;
                options.IsAppReferenceVisible = !(LorlaTo.App.KeyActivator.License.CurrentLicenseType == LicenseType.Free || LorlaTo.App.KeyActivator.License.CurrentLicenseType == LicenseType.Unknown);

            try
            {
                // A cancelled report creation is logged at info level and nothing is written; the
                // report data is disposed in every case.
                byte[] reportBytes = LorlaTo.App.ReportCreator.CreateQuickReport(rReport, options, token);
                File.WriteAllBytes(filepath, reportBytes);

                if(AppSettings.Default.IsOpeningReportRequested && !token.IsCancellationRequested) App.Navigator.RunFile(filepath);
            }
            catch(OperationCanceledException exception) { App.Debug.Log(ImportanceType.Info, exception, "Operation was cancelled."); }
            finally { rReport.Dispose(); }
        }

        /// <summary>
        /// Draws one visualization image of the current snapshot, optionally with its legend, and
        /// writes it as a PNG; no report is created.
        /// </summary>
        private void DoOnlyHeatmapExport(Project project, string filepath, bool isLegendIncluded, CancellationToken token)
        {
            //Извлекаем из проекта информацию и получаем параметры.
            Snapshot workingSnapshot = project.ZoneCurrent.SnapshotCurrent;
            List<AccessPointDescription> descriptions = GetAccessPointDescriptionsForCurrentVisualization(workingSnapshot, out VisualizationType type);
            Painter.HeatmapOptions options = Painter.CreateHeatmapOptions(m_DisplaySettings);

            //Создаём изображение карты с легендой.
            (double, double)? overrideActualLegendRange = BasePainter.GetIsActualDataScaleActive(type) ? Painter.ApplyActualDataScale(options, type, workingSnapshot.Weights, descriptions.Select(o => o.Bssid)) : ((double, double)?)null;
            BitmapSource image = isLegendIncluded ?
                Painter.GetVisualizationWithLegendImage(workingSnapshot, descriptions, type, options, null, overrideActualLegendRange) :
                Painter.GetVisualizationImage(workingSnapshot, descriptions, type, options);

            // The drawing calls take no token, so cancellation is only checked afterwards, and a
            // cancelled export writes no file.
            if(!token.IsCancellationRequested) //Если операция ещё не была отменена:
            {
                File.WriteAllBytes(filepath, ImageManagement.GetImageBytes(image, ImageFormat.Default, App.Debug));
                if(AppSettings.Default.IsOpeningReportRequested && !token.IsCancellationRequested) App.Navigator.RunFile(filepath);
            }
        }

        /// <summary>
        /// Writes one CSV file per checked access point of the current snapshot into a new folder
        /// named after the project, placed in the chosen directory.
        /// </summary>
        private void DoRawDataExport(Project project, string dirpath, CancellationToken token, CsvFormatOptions options)
        {
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));
            Directory.CreateDirectory(dirpath);

            Snapshot workingSnapshot = project.ZoneCurrent.SnapshotCurrent;
            double    mapScale = project.ZoneCurrent.MapScale;
            // Only access points whose BSSID is in the snapshot's checked set produce a file; the
            // rest are passed over.
            foreach(AccessPointDescription description in workingSnapshot.AccessPointDescriptions.Values)
            {
                if(workingSnapshot.CheckedBssids.Contains(description.Bssid))
                {
                    // One header row plus one row per data point, 14 columns each; for example 25
                    // data points give a 26 by 14 matrix.
                    string[,] matrix = new string[workingSnapshot.DataPoints.Count+1, 14];
                    int i = 0;
                    matrix[i, 0] = "Point #";
                    matrix[i, 1] = AppSettings.Default.IsMetric ? "Point X (m)"     : "Point X (ft)";
                    matrix[i, 2] = AppSettings.Default.IsMetric ? "Point Y (m)"     : "Point Y (ft)";
                    matrix[i, 3] = "Signal (dBm)";
                    matrix[i, 4] = "Noise (dBm)";
                    matrix[i, 5] = "Channel";
                    matrix[i, 6] = "PHY modes";
                    matrix[i, 7] = "Security modes";
                    matrix[i, 8] = "Download speed (Mbps)";
                    matrix[i, 9] = "Upload speed (Mbps)";
                    matrix[i,10] = "Iperf3 TCP download speed (Mbps)";
                    matrix[i,11] = "Iperf3 TCP upload speed (Mbps)";
                    matrix[i,12] = "Iperf3 UDP download speed (Mbps)";
                    matrix[i,13] = "Iperf3 UDP upload speed (Mbps)";

                    foreach(DataPoint workingDataPoint in workingSnapshot.DataPoints)
                    {
                        // A data point where this access point was not seen leaves the scan result
                        // null, so every measured column of that row is an empty string.
                        workingDataPoint.ScanResult.Registry.TryGetValue(description.Bssid, out AccessPointScanResult networkScanResult);
                        i++;
                        // Rows are numbered from 0, because i is increased before use and the row
                        // number is i-1.
                        matrix[i, 0] = (i-1).ToString();
                        // Positions are map pixels divided by the map scale, taken as meters, and
                        // converted to feet when not metric; for example 500 pixels at scale 20
                        // give 25 m, or 82.02 ft after formatting to two decimals.
                        matrix[i, 1] = LengthTypeHelpers.ConvertLength(workingDataPoint.Position.X / mapScale, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet).ToString("#0.##");
                        matrix[i, 2] = LengthTypeHelpers.ConvertLength(workingDataPoint.Position.Y / mapScale, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet).ToString("#0.##");
                        matrix[i, 3] = (networkScanResult) == null ? string.Empty : networkScanResult.Rssi.ToString("#0.##");
                        matrix[i, 4] = (networkScanResult) == null ? string.Empty : networkScanResult.Noise.ToString("#0.##");
                        matrix[i, 5] = (networkScanResult) == null ? string.Empty : networkScanResult.Channel.GetChannelFormatted(null);
                        matrix[i, 6] = (networkScanResult) == null ? string.Empty : PhyTypeHelpers.Format(networkScanResult.PhyTypes, null);
                        matrix[i, 7] = (networkScanResult) == null ? string.Empty : SecurityTypeHelpers.Format(networkScanResult.SecurityTypes, null);
                        matrix[i, 8] = (networkScanResult) == null ? string.Empty : networkScanResult.HttpDownload.ToString("#0.##");
                        matrix[i, 9] = (networkScanResult) == null ? string.Empty : networkScanResult.HttpUpload.ToString("#0.##");
                        matrix[i,10] = (networkScanResult) == null ? string.Empty : networkScanResult.IperfTcpDownload.ToString("#0.##");
                        matrix[i,11] = (networkScanResult) == null ? string.Empty : networkScanResult.IperfTcpUpload.ToString("#0.##");
                        matrix[i,12] = (networkScanResult) == null ? string.Empty : networkScanResult.IperfUdpDownload.ToString("#0.##");
                        matrix[i,13] = (networkScanResult) == null ? string.Empty : networkScanResult.IperfUdpUpload.ToString("#0.##");
                    }
                    // Each file is named from the SSID and BSSID and passed through
                    // Utils.GetSafeFileName; it is written as UTF-8.
                    string         filename = Utils.GetSafeFileName($"{description.Ssid} ({description.Bssid}).csv");
                    string           output = CsvFormatter.Format(matrix, options);
                    File.WriteAllText(Path.Combine(dirpath, filename), output, Encoding.UTF8);
                }
                // Cancellation is checked after each access point, so the file being written
                // always completes before the loop stops.
                if(token.IsCancellationRequested) break;
            }

            // For raw data the output folder is opened instead of a file, again only when
            // requested and not cancelled.
            if(AppSettings.Default.IsOpeningReportRequested && !token.IsCancellationRequested) App.Navigator.ExploreDirectory(dirpath);
        }

        /// <summary>
        /// Draws one visualization image, optionally writes it to disk and returns its bytes and
        /// size for embedding in a report; it runs whenever a render operation built in the export
        /// methods is executed.
        /// </summary>
        private ImageData CreateVisualizationImage(Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, Painter.HeatmapOptions options, Size? fit, string filepath, HeatmapBase heatmap = null)
        {
            //Создаём изображение карты с легендой.
            (double, double)? overrideActualLegendRange = BasePainter.GetIsActualDataScaleActive(type) ? Painter.ApplyActualDataScale(options, type, snapshot.Weights, descriptions.Select(o => o.Bssid)) : ((double, double)?)null;
            // A heatmap with no properties yet has the actual-data-scale case pending, so its
            // legend and properties are built here from the range just computed; heatmaps already
            // filled with fixed-scale properties are left unchanged.
            if(heatmap != null && heatmap.PropertyCount == 0)
            {
                BitmapSource legendImage = BasePainter.DrawLegendImageForReport(type, overrideActualLegendRange);
                heatmap.MapLegend = new ImageData(ImageManagement.GetImageBytes(legendImage, ImageFormat.Default, App.Debug), legendImage.PixelWidth, legendImage.PixelHeight);
                IEnumerable<Property> props = ProjectExporter.GetPropertiesFor(type, overrideActualLegendRange);
                foreach(Property prop in props) heatmap.Add(prop);
            }

            // The fit is null for per-access-point images and 1200 by 800 for report heatmaps.
            BitmapSource image = Painter.GetVisualizationImage(snapshot, descriptions, type, options, fit); //Создаём изображение карты с.

            //Конвертиуем полученное изображение в PNG:
            var imgData = new ImageData(ImageManagement.GetImageBytes(image, ImageFormat.Default, App.Debug), image.PixelWidth, image.PixelHeight);

            if(filepath != null) //Запись на диск:
            {
                // The target folder may not exist yet for this zone, snapshot and visualization,
                // so it is created before writing.
                Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                File.WriteAllBytes(filepath, imgData.Bytes);
            }

            return imgData;
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Forwards changes of the two settings proxied by this view model, so bound controls
            // refresh when the settings change anywhere in the app.
            if(sender is AppSettings)
            {
                switch(args.PropertyName)
                {
                    case nameof(AppSettings.IsExportingOnlyMeasuredRegionRequested): RaisePropertyChangedEvent(nameof(IsExportingOnlyMeasuredRegionRequested)); break;
                    case nameof(AppSettings.IsOpeningReportRequested):               RaisePropertyChangedEvent(nameof(IsOpeningReportRequested));               break;
                }
            }
        }

        private static void FillSurveyReportAccessPoint(LorlaTo.Models.Reports.Data.AccessPoint network, AccessPointDescription ap, string ssid, double max, AccessPointParameterType parameterType)
        {
            var vendor = ap.Bssid.VendorName;
            network.Ssid        = ssid;
            network.Channel     = ap.Channel.GetChannelAndBandFormatted(Doc.GHz);
            network.Phy         = PhyTypeHelpers.Format(ap.PhyTypes, Doc.NoValue);
            network.Security    = SecurityTypeHelpers.Format(ap.SecurityTypes, Doc.NoValue);
            network.MaxValue    = Double.IsNaN(max) ? Doc.NoValue : AccessPointParameters.GetFormattedParameterValue(parameterType, Round(max, 2), true, 0);
            network.RouterGroupKey = GetSurveyRouterGroupKey(ssid, vendor);
            network.RouterGroupName = FormatSurveyRouterGroupName(vendor);
        }

        private static string GetSurveyRouterGroupKey(string ssid, string vendor)
        {
            return FormatSurveyRouterGroupPart(vendor) + "\0" + (ssid ?? string.Empty);
        }

        private static string FormatSurveyRouterGroupName(string vendor)
        {
            return FormatSurveyRouterGroupPart(vendor);
        }

        private static bool IsSurveyRouterGroupPartUnknown(string value)
        {
            return string.IsNullOrWhiteSpace(value) || value == Doc.NoValue;
        }

        private static string FormatSurveyRouterGroupPart(string value)
        {
            return IsSurveyRouterGroupPartUnknown(value) ? Doc.Unknown : value.Trim();
        }

        #region Data

        private WaitViewModel m_WaitViewModel;
        /// <summary>
        /// Runs on the UI thread: a call from another thread re-invokes the same handler
        /// synchronously through the dispatcher and returns.
        /// </summary>
        private void ReportCreator_ReportProgressChanged(object sender, ReportProgressChangedEventArgs args)
        {
            if(!ReferenceEquals(System.Threading.Thread.CurrentThread, System.Windows.Application.Current.Dispatcher.Thread))
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new ReportProgressChangedEventHandler(ReportCreator_ReportProgressChanged), sender, args);
                return;
            }

            // Updates are applied only while an advanced export has set the wait view model;
            // quick, heatmap and CSV exports do not set it, so their progress events change
            // nothing here.
            if(m_WaitViewModel != null)
            {
                // The event's progress is a fraction scaled by 100; for example 0.37 is passed as
                // 37 to the time evaluator and also shown as 37 percent.
                TimeSpan timeRemaining = m_TimeEvaluator.Continue((int)(100 * args.ProgressPercentage));
                // The largest non-zero unit picks the format: 1 h 5 min 3 s uses the three-part
                // text, 4 min 10 s the two-part text, and 9 s the one-part text.
                string timeString =
                    timeRemaining.Hours   != 0 ? String.Format(Doc.Text_ThreeComponentTimeRemaining, timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds) :
                    timeRemaining.Minutes != 0 ? String.Format(Doc.Text_TwoComponentTimeRemaining,   timeRemaining.Minutes, timeRemaining.Seconds)                       :
                                                 String.Format(Doc.Text_OneComponentTimeRemaining,   timeRemaining.Seconds);

                // The description lists the zone, snapshot and heatmap names that are present,
                // joined by slashes, and is empty when no zone is reported.
                m_WaitViewModel.Description = args.Zone != null ? args.Snapshot != null ? args.Heatmap != null ? $"{ args.Zone.Name } / { args.Snapshot.Name } / { args.Heatmap.Name }" : $"{ args.Zone.Name } / { args.Snapshot.Name }" : args.Zone.Name : String.Empty;
                // A report with exactly one zone uses the single-zone message; otherwise the
                // current zone index and total are shown, and without zone data a general progress
                // message is used.
                m_WaitViewModel.Message     = args.Zone != null ? args.Zone.Total == 1 ? String.Format(Doc.Text_AdvancedExportZoneProgress, timeString) : String.Format(Doc.Text_AdvancedExportZonesProgress, args.Zone.Current, args.Zone.Total, timeString) : String.Format(Doc.Text_AdvancedExportProgress, timeString);
                // The first progress event switches the wait dialog from the indeterminate state
                // set at creation to a percentage bar.
                m_WaitViewModel.IsIndeterminateProgress = false;
                m_WaitViewModel.ProgressPercentage = 100 * args.ProgressPercentage;
            }
        }

        /// <summary>
        /// Created fresh for each export and passed to the wait dialog and export method; it is
        /// cleared once the wait returns.
        /// </summary>
        private CancellationTokenSource m_Cts;

        #endregion
    }
}
