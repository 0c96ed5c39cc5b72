/*
 * Drives a wizard-style export dialog for a predictive project, offering an advanced multi-page
 * PDF report, a quick single-heatmap PDF or a PNG heatmap image. Two enum fields, the export type
 * and the current advanced page, decide which back/next step runs and which button captions show,
 * so each setter also raises change notifications for both captions. On the final step
 * GoNextCommand asks for a destination, creates a CancellationTokenSource, closes the dialog and
 * hands one of the Do*Export methods to a wait window together with the project and chosen path.
 * Those methods build report data whose heatmap images are drawn lazily through RenderOperation
 * calls to GetVisualizationImageBytes, and they check m_Cts so nothing is saved after a cancel.
 * Advanced exports feed progress back through ReportProgressChanged, which updates the wait view
 * model on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Reports;
using LorlaTo.Reports.Data;
using LorlaTo.Reports.Options;
using LorlaTo.Reports.Progress;
using LorlaTo.Resources.Strings;
using static LorlaTo.Core.ImageManagement;
using Zone = LorlaTo.Core.Data.Predictive.Zone;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Relies on the ViewModel base for RaisePropertyChangedEvent; one instance serves one project
    /// for its whole life and listens to AppSettings from construction on.
    /// </summary>
    public class PredictiveProjectExporter : ViewModel
    {
        #region - Fields: Private -

        /// <summary>
        /// Project being exported; its Prototype supplies the data handed to every export method
        /// and the IsSample flag that decides whether analytics are sent.
        /// </summary>
        private readonly ProjectViewModel m_Project;

        /// <summary>
        /// Selected export kind; together with the page field it selects every branch of the
        /// back/next commands and of their captions.
        /// </summary>
        private ExportProjectType m_ExportProjectTypeCurrent;
        /// <summary>
        /// Holds the advanced wizard's selections (zone/snapshot tree, visualization groups, marker
        /// options, title fields, page switches); read by the can-execute check and by
        /// DoAdvancedExport.
        /// </summary>
        private readonly PredictiveAdvancedReport m_AdvancedReport;

        /// <summary>
        /// Current advanced wizard page; only consulted while the export type is Advanced.
        /// </summary>
        private PredictiveExportProjectPageType m_ExportProjectPageTypeCurrent;

        /// <summary>
        /// Assigned only in the Advanced branch right before the wait window opens and set back to
        /// null after OpenWaitWindow returns; ReportProgressChanged does nothing while it is null.
        /// </summary>
        private WaitViewModel m_WaitViewModel;
        /// <summary>
        /// One instance per launched export, passed to the wait window; the export methods read its
        /// Token and IsCancellationRequested to decide whether to save results.
        /// </summary>
        private CancellationTokenSource m_Cts;
        /// <summary>
        /// Timed around CreateAdvancedReport and fed percentages in ReportProgressChanged to
        /// estimate the remaining time shown in the wait window.
        /// </summary>
        private readonly RemainingTimeEvaluator m_TimeEvaluator;

        #endregion - /Fields: Private -

        #region - Properties: Public -

        public ProjectViewModel Project => m_Project;

        public ExportProjectType ExportProjectTypeCurrent
        {
            get => m_ExportProjectTypeCurrent;
            set
            {
                // Rejects values outside the enum, such as an arbitrary integer cast, before any
                // state changes.
                if (!Enum.IsDefined(typeof (ExportProjectType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(ExportProjectTypeCurrent));
                }
                // Notifications fire only on a real change; both button captions are re-raised
                // because their text depends on the export type.
                if (m_ExportProjectTypeCurrent != value)
                {
                    m_ExportProjectTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(ExportProjectTypeCurrent));
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }

        public PredictiveAdvancedReport AdvancedReport => m_AdvancedReport;

        /// <summary>
        /// Has no backing field: it reads and writes the shared AppSettings value, and
        /// AppSettings_PropertyChanged relays that setting's change notification to bindings on
        /// this view model.
        /// </summary>
        public bool IsOpeningReportRequested
        {
            get => AppSettings.Default.IsOpeningReportRequested;
            set => AppSettings.Default.IsOpeningReportRequested = value;
        }

        public PredictiveExportProjectPageType ExportProjectPageTypeCurrent
        {
            get => m_ExportProjectPageTypeCurrent;
            set
            {
                // Same validation rule as the export type setter: an undefined page value throws
                // and leaves the current page untouched.
                if (!Enum.IsDefined(typeof (PredictiveExportProjectPageType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(ExportProjectPageTypeCurrent));
                }
                // Captions are re-raised here too, since moving to Titles turns Next into Export
                // and leaving ZonesAndSnapshots turns Cancel into Back.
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
        /// Steps back one advanced page (Titles to ViewOptions to Visualizations to
        /// ZonesAndSnapshots); on Main or ZonesAndSnapshots, and for quick and heatmap-only
        /// exports, it closes the window instead. The second lambda enables the command only when a
        /// window is passed.
        /// </summary>
        public ICommand GoBackCommand =>
            Cmd.Create<Window>(
                window =>
                {
                    switch (m_ExportProjectTypeCurrent)
                    {
                        case ExportProjectType.Advanced:
                            switch (m_ExportProjectPageTypeCurrent)
                            {
                                case PredictiveExportProjectPageType.Main:            window?.Close(); break;
                                case PredictiveExportProjectPageType.ZonesAndSnapshots: window?.Close(); break;
                                case PredictiveExportProjectPageType.Visualizations:  ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ZonesAndSnapshots; break;
                                case PredictiveExportProjectPageType.ViewOptions:     ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Visualizations; break;
                                case PredictiveExportProjectPageType.Titles:          ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ViewOptions; break;
                            }
                            break;
                        case ExportProjectType.Quick:
                            window?.Close();
                            break;
                        case ExportProjectType.OnlyHeatmap:
                            window?.Close();
                            break;
                    }
                },
                window => window != null);

        /// <summary>
        /// Mirrors the GoBackCommand switch: Cancel wherever going back closes the window, Back
        /// wherever it moves to a previous page, and an empty string for an enum value not listed.
        /// </summary>
        public string GoBackCommandName
        {
            get
            {
                switch (m_ExportProjectTypeCurrent)
                {
                    case ExportProjectType.Advanced:
                        switch (m_ExportProjectPageTypeCurrent)
                        {
                            case PredictiveExportProjectPageType.Main:            return Doc.Button_Cancel;
                            case PredictiveExportProjectPageType.ZonesAndSnapshots: return Doc.Button_Cancel;
                            case PredictiveExportProjectPageType.Visualizations:  return Doc.ProjectExport_Button_Back;
                            case PredictiveExportProjectPageType.ViewOptions:     return Doc.ProjectExport_Button_Back;
                            case PredictiveExportProjectPageType.Titles:          return Doc.ProjectExport_Button_Back;
                            default:                                              return string.Empty;
                        }
                    case ExportProjectType.Quick:
                        return Doc.Button_Cancel;
                    case ExportProjectType.OnlyHeatmap:
                        return Doc.Button_Cancel;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Can-execute (second lambda) adds per-page rules for Advanced: ZonesAndSnapshots needs at
        /// least one zone element checked or with a null IsChecked (counted as selected),
        /// Visualizations needs at least one checked visualization element, and Titles needs a
        /// valid project name; every other page and export type only needs a non-null window.
        /// </summary>
        public ICommand GoNextCommand =>
            Cmd.Create<Window>(
                window =>
                {
                    // Feature gate runs first on every press, so when DataExport returns false
                    // nothing happens at all: no page change, no dialog, no export.
                    if (!Root.Default.Features.DataExport(true, AppearanceType.Predictive, m_Project.Prototype.IsSample, m_ExportProjectTypeCurrent))
                    {
                        return;
                    }

                    // Exceptions raised while building file names, showing dialogs or launching
                    // the wait window are logged and shown as a report-creation error box instead
                    // of escaping the command.
                    try
                    {
                        switch (m_ExportProjectTypeCurrent)
                        {
                            case ExportProjectType.Advanced:
                                switch (m_ExportProjectPageTypeCurrent)
                                {
                                    // Advanced pages move forward in the fixed order Main,
                                    // ZonesAndSnapshots, Visualizations, ViewOptions, Titles; only
                                    // the Titles step starts an export.
                                    case PredictiveExportProjectPageType.Main:
                                        ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ZonesAndSnapshots;
                                        break;
                                    case PredictiveExportProjectPageType.ZonesAndSnapshots:
                                        ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Visualizations;
                                        break;
                                    case PredictiveExportProjectPageType.Visualizations:
                                        ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ViewOptions;
                                        break;
                                    case PredictiveExportProjectPageType.ViewOptions:
                                        ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Titles;
                                        break;
                                    // The chosen folder becomes the parent of a new report folder
                                    // created by DoAdvancedExport; cancelling the folder dialog
                                    // leaves the wizard open on Titles with no state changed.
                                    case PredictiveExportProjectPageType.Titles:
                                        // Shows a folder browser dialog:
                                        if (Root.Default.Router.OpenFolderBrowserDialog(out var dirpath, null))
                                        {
                                            // Creates cancellation token source:
                                            m_Cts = new CancellationTokenSource();
                                            // Creates a "wait" window view model:
                                            m_WaitViewModel = new WaitViewModel(Doc.ProjectExportWait_Caption_AdvancedExport,
                                                                                Doc.ProjectExportWait_Text_AdvancedExport, string.Empty,
                                                                                true, m_Cts,
                                                                                new Action<Core.Data.Predictive.Project, string>(DoAdvancedExport), m_Project.Prototype, dirpath);
                                            // Closes the export window:
                                            window?.Close();
                                            // Shows the "wait" window:
                                            Root.Default.Router.OpenWaitWindow(m_WaitViewModel);
                                            // Logs it:
                                            if (!m_Project.Prototype.IsSample)
                                            {
                                                // Sample projects export normally but are not
                                                // reported to analytics; the same rule applies in
                                                // all three branches.
                                                Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                            }
                                            // Nullifies designated for this task fields:
                                            m_WaitViewModel = null;
                                            m_Cts = null;
                                        }
                                        break;
                                }
                                break;
                            case ExportProjectType.Quick:
                                // Suggested name from project, zone, snapshot and the app-wide
                                // visualization type, e.g. project "Office", zone "Floor 1",
                                // snapshot "Draft" and a formatted type "Signal" give
                                // "[Office][Floor 1][Draft][Signal]" before the next step.
                                var filename1 = $"[{m_Project.Prototype.Name}][{m_Project.Prototype.ZoneCurrent.Name}][{m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name}][{VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent)}]";
                                // Lowercased first, then passed through GetSafeFileName, so the
                                // example becomes "[office][floor 1][draft][signal]" with any
                                // characters that helper rejects handled by it.
                                filename1 = Utils.GetSafeFileName(filename1.ToLower());
                                // Shows a file saving dialog:
                                if (Root.Default.Router.OpenFileSavingBrowserDialog(filename1, new DgFilter(Doc.FileFilter_PDF, "*.pdf"), out var filepath1, null))
                                {
                                    // Creates cancellation token source:
                                    m_Cts = new CancellationTokenSource();
                                    // Closes the export window:
                                    window?.Close();
                                    // Shows the "wait" window:
                                    Root.Default.Router.OpenWaitWindow(Doc.ProjectExportWait_Caption_QuickExport,
                                                                       Doc.ProjectExportWait_Text_QuickExport, string.Empty,
                                                                       true, m_Cts,
                                                                       new Action<Core.Data.Predictive.Project, string>(DoQuickExport), m_Project.Prototype, filepath1);
                                    // Logs it:
                                    if (!m_Project.Prototype.IsSample)
                                    {
                                        Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                    }
                                    // Nullifies designated for this task fields:
                                    m_Cts = null;
                                }
                                break;
                            // Same flow as Quick, but the target is a PNG and the save dialog
                            // carries an extra checkbox deciding whether the legend is drawn into
                            // the image.
                            case ExportProjectType.OnlyHeatmap:
                                var filename2 = $"[{m_Project.Prototype.Name}][{m_Project.Prototype.ZoneCurrent.Name}][{m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name}][{VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent)}]";
                                filename2 = Utils.GetSafeFileName(filename2.ToLower());
                                // Checked by default; the object is read after the dialog closes,
                                // so its IsChecked carries the user's choice into
                                // DoOnlyHeatmapExport.
                                var dgcheckbox = new DgCheckBox(Doc.ProjectExport_CommonFileDialogCheckBox_IncludeLegend, true);
                                // Shows a file saving dialog:
                                if (Root.Default.Router.OpenFileSavingBrowserDialog(filename2, new DgFilter(Doc.FileFilter_PNG, "*.png"), out var filepath2, dgcheckbox))
                                {
                                    // Creates cancellation token source:
                                    m_Cts = new CancellationTokenSource();
                                    // Closes the export window:
                                    window?.Close();
                                    // Shows the "wait" window:
                                    Root.Default.Router.OpenWaitWindow(Doc.ProjectExportWait_Caption_OnlyHeatmapExport,
                                                                       Doc.ProjectExportWait_Text_OnlyHeatmapExport, string.Empty,
                                                                       true, m_Cts,
                                                                       new Action<Core.Data.Predictive.Project, string, bool>(DoOnlyHeatmapExport), m_Project.Prototype, filepath2, dgcheckbox.IsChecked);
                                    // Logs it:
                                    if (!m_Project.Prototype.IsSample)
                                    {
                                        Root.Default.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                    }
                                    // Nullifies designated for this task fields:
                                    m_Cts = null;
                                }
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        // The export type is not included in the log entry; the message alone
                        // marks the failure as belonging to predictive export.
                        Root.Default.Debug.Log(ImportanceType.Error, exception, "An error occurred while exporting a predictive-project.");
                        Root.Default.Router.OpenDgBox(DgBox.GetCreateReportErrorViewModel());
                    }
                },
                window =>
                    (m_ExportProjectTypeCurrent != ExportProjectType.Advanced ||
                     m_ExportProjectPageTypeCurrent != PredictiveExportProjectPageType.ZonesAndSnapshots ||
                     m_AdvancedReport.TreeViewElements.Any(element => element.IsChecked.HasValue ? element.IsChecked.Value : true)) &&
                    (m_ExportProjectTypeCurrent != ExportProjectType.Advanced ||
                     m_ExportProjectPageTypeCurrent != PredictiveExportProjectPageType.Visualizations ||
                     m_AdvancedReport.VisualizationGroups.Any(group => group.VisualizationElements.Any(element => element.IsChecked))) &&
                    (m_ExportProjectTypeCurrent != ExportProjectType.Advanced ||
                     m_ExportProjectPageTypeCurrent != PredictiveExportProjectPageType.Titles ||
                     m_AdvancedReport.IsProjectNameValid) &&
                    window != null);

        /// <summary>
        /// Export appears only on the advanced Titles page; quick and heatmap-only show Next
        /// because a file dialog still follows before anything is written.
        /// </summary>
        public string GoNextCommandName
        {
            get
            {
                switch (m_ExportProjectTypeCurrent)
                {
                    case ExportProjectType.Advanced:
                        switch (m_ExportProjectPageTypeCurrent)
                        {
                            case PredictiveExportProjectPageType.Main:            return Doc.ProjectExport_Button_Next;
                            case PredictiveExportProjectPageType.ZonesAndSnapshots: return Doc.ProjectExport_Button_Next;
                            case PredictiveExportProjectPageType.Visualizations:  return Doc.ProjectExport_Button_Next;
                            case PredictiveExportProjectPageType.ViewOptions:     return Doc.ProjectExport_Button_Next;
                            case PredictiveExportProjectPageType.Titles:          return Doc.ProjectExport_Button_Export;
                            default:                                              return string.Empty;
                        }
                    case ExportProjectType.Quick:
                        return Doc.ProjectExport_Button_Next;
                    case ExportProjectType.OnlyHeatmap:
                        return Doc.ProjectExport_Button_Next;
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion - /Properties: Public -

        #region - Ctors -

        /// <summary>
        /// Throws ParameterException for a null project; a new exporter always starts on the
        /// Advanced type at the Main page with no export in progress.
        /// </summary>
        public PredictiveProjectExporter(ProjectViewModel project)
        {
            if (project == null)
            {
                throw new ParameterException(nameof(project), project);
            }

            // Fields -
            m_Project = project;
            m_ExportProjectTypeCurrent = ExportProjectType.Advanced;
            // Built once from the prototype and never replaced, so selections made on the advanced
            // pages survive switching pages or export types back and forth.
            m_AdvancedReport = new PredictiveAdvancedReport(project.Prototype);
            m_ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Main;
            m_WaitViewModel = null;
            m_Cts = null;
            m_TimeEvaluator = new RemainingTimeEvaluator();
            // /Fields -

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        #endregion - /Ctors -

        #region - Methods: Private -

        /// <summary>
        /// Runs inside the wait window: builds a Reports.Data.Project tree from the checked zones,
        /// snapshots and visualizations, generates the PDF bytes and, only when not cancelled,
        /// creates the folder, writes the PDF and then renders and writes each per-access-point
        /// PNG. E.g. parent folder "Out" and project "Site A" give "Out/Site A" (or the name
        /// GetRevisedDirectoryName returns), with images under its "Images" subfolder.
        /// </summary>
        private void DoAdvancedExport(Core.Data.Predictive.Project project, string dirpath)
        {
            // Revised dirpath to avoir overwriting of reports folders:
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));

            // Name for the images subfolder if any:
            var dirpathImagesName = Path.Combine(dirpath, "Images");
            // Units for calculations:
            var unit = AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Foot;
            // Paths and associated operations for per access point maps:
            var accessPointsHeatmapOperations = new Dictionary<string, RenderOperation>();

            // Cache for legend images:
            var legends = new Dictionary<VisualizationType, ImageData>();
            // One legend per distinct checked visualization type, PNG-encoded once; the later
            // lookup legends[element.Type] is only made for checked elements of these same groups,
            // so its key exists.
            foreach (var group in m_AdvancedReport.VisualizationGroups)
            {
                foreach (var element in group.VisualizationElements)
                {
                    if (element.IsChecked && !legends.ContainsKey(element.Type))
                    {
                        var legend = BasePainter.DrawLegendImageForReport(element.Type);
                        legends.Add(element.Type, new ImageData(legend.GetImageBytes(ImageFormat.Png, Root.Default.Debug), legend.PixelWidth, legend.PixelHeight));
                    }
                }
            }

            // Prepares the root data container:
            var reportProject = new Reports.Data.Project();
            // Title fields come from the advanced report's Titles page, not from the core project,
            // so edits there change the report without touching project data.
            reportProject.Name = m_AdvancedReport.ProjectName;
            reportProject.Description = m_AdvancedReport.Description;
            // Logo is null when no image was loaded; otherwise it is PNG-encoded with its pixel
            // size.
            reportProject.Logo = m_AdvancedReport.AppImageLoader.Image != null
                ? new ImageData(m_AdvancedReport.AppImageLoader.Image.GetImageBytes(ImageFormat.Png, Root.Default.Debug),
                                m_AdvancedReport.AppImageLoader.Image.PixelWidth, m_AdvancedReport.AppImageLoader.Image.PixelHeight)
                : null;
            reportProject.ExecutorName = m_AdvancedReport.SurveyorName;
            reportProject.ExecutorCompanyName = m_AdvancedReport.CompanyName;
            reportProject.CustomerName = m_AdvancedReport.CustomerName;
            reportProject.Location = m_AdvancedReport.Location;
            reportProject.Date = m_AdvancedReport.Date;
            reportProject.AppName = $"{Doc.AppName} {Root.Default.AppVersion}";

            // A zone is exported when checked or when its IsChecked is null; Tag carries the core
            // Zone object behind each tree element.
            foreach (var zoneElement in m_AdvancedReport.TreeViewElements)
            {
                if (!zoneElement.IsChecked.HasValue || zoneElement.IsChecked.Value)
                {
                    var zone = (Zone) zoneElement.Tag;
                    var reportZone = new Reports.Data.Zone(reportProject);
                    reportZone.Name = zone.Name;
                    reportZone.Description = zone.Description;
                    // Zone sizes are stored in meters and converted to the chosen unit, e.g. a 10
                    // m width becomes about 32.8 when imperial units are selected.
                    reportZone.MapWidth = (float) LengthTypeHelpers.ConvertLength(zone.Width, LengthType.Meter, unit);
                    reportZone.MapHeight = (float) LengthTypeHelpers.ConvertLength(zone.Height, LengthType.Meter, unit);
                    reportZone.MapUnits = DocHelper.GetLengthTypeTinyName(unit);

                    foreach (var snapshotElement in zoneElement.Elements)
                    {
                        // Same inclusion rule one level down: checked or null snapshot elements
                        // are exported, with Tag holding the core Snapshot.
                        if (!snapshotElement.IsChecked.HasValue || snapshotElement.IsChecked.Value)
                        {
                            var snapshot = (Core.Data.Predictive.Snapshot) snapshotElement.Tag;
                            var reportSnapshot = new Reports.Data.Snapshot(reportZone);
                            reportSnapshot.Name = snapshot.Name;
                            reportSnapshot.Description = snapshot.Description;
                            reportSnapshot.BeginTime = snapshot.CreationTime;
                            reportSnapshot.EndTime = snapshot.ChangingTime;
                            // Counts every router of the snapshot, including custom-model ones
                            // that the band handling below skips.
                            reportSnapshot.WorkElementCount = snapshot.Routers.Count;

                            // RouterBand visualizations preparation...
                            var keysList = new Dictionary<BandType, List<Mac>>();
                            // Groups BSSIDs of checked bands by band type, skipping custom-model
                            // routers; e.g. two routers each with two checked bands of two types
                            // yield two entries holding two BSSIDs each.
                            foreach (var router in snapshot.Routers)
                            {
                                if (router.Model != RouterModel.Custom)
                                {
                                    foreach (var band in router.Bands)
                                    {
                                        if (band.IsChecked)
                                        {
                                            if (!keysList.TryGetValue(band.Type, out var keys))
                                            {
                                                keys = new List<Mac>();
                                                keysList.Add(band.Type, keys);
                                            }
                                            keys.Add(band.Bssid);
                                        }
                                    }
                                }
                            }
                            // Ordering by BandType value:
                            keysList = keysList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);

                            foreach (var group in m_AdvancedReport.VisualizationGroups)
                            {
                                foreach (var element in group.VisualizationElements)
                                {
                                    if (element.IsChecked)
                                    {
                                        // Room for the common entry plus a few per-band entries;
                                        // the list grows if more band types appear.
                                        var valueTuples = new List<(string Caption, BandType Type)>(4);

                                        // Common visualization:
                                        valueTuples.Add((element.Name, BandType.Common));

                                        // Per BandType visualization:
                                        if (element.IsPerFrequencyBandRequested)
                                        {
                                            // One extra heatmap per band type found, e.g. element
                                            // "Signal" with two band types yields three captions:
                                            // "Signal" plus two with the formatted band in
                                            // parentheses.
                                            foreach (var type in keysList.Keys)
                                            {
                                                valueTuples.Add(($"{element.Name} ({type.Format(Doc.App_GHz)})", type));
                                            }
                                        }

                                        foreach (var tuple in valueTuples)
                                        {
                                            var captionItem = tuple.Caption;
                                            var typeItem = tuple.Type;

                                            // Keys (BSSIDs) list for data selection; if null, all will be used:
                                            if (!keysList.TryGetValue(typeItem, out var keys))
                                            {
                                                // No entry for this band type, as for
                                                // BandType.Common unless a band carries that type,
                                                // so keys is null and the heatmap covers all data of
                                                // the snapshot.
                                                keys = null;
                                            }

                                            // Checks if an heatmap is available for the designated data:
                                            if (Painter.IsVisualizationAvailableForSnapshot(snapshot, keys, element.Type))
                                            {
                                                // A heatmap is added only when Painter reports data
                                                // for that snapshot, key list and type, so an
                                                // element can yield fewer heatmaps than captions.
                                                var reportHeatmap = new Reports.Data.Heatmap(reportSnapshot);
                                                // The image is not drawn here: the operation stores
                                                // GetVisualizationImageBytes with its arguments, a
                                                // fixed 1200×800 fit and the heatmap object, for
                                                // later invocation.
                                                var operation = new RenderOperation(new Func<Core.Data.Predictive.Snapshot, List<Mac>, VisualizationType, AccessPointMarkerType, bool, Size?, HeatmapBase, ImageData>(GetVisualizationImageBytes),
                                                    snapshot, keys, element.Type, m_AdvancedReport.AccessPointMarkerTypeCurrent, m_AdvancedReport.IsAccessPointMarkerNameVisible, new Size(1200, 800), reportHeatmap);
                                                reportHeatmap.MapRenderOperation = operation;
                                                reportHeatmap.Name = captionItem;
                                                reportHeatmap.MapLegend = legends[element.Type];
                                                // Flags per-access-point images for the report even
                                                // though those images are saved separately after the
                                                // PDF is written.
                                                reportHeatmap.HasPerAccessPointImages = element.IsPerAccessPointRequested;
                                                // Path text placed in the report uses the raw zone
                                                // and snapshot names, while the saved files use
                                                // GetSafeDirName on the same names.
                                                reportHeatmap.PerAccessPointImagesPath = $"/Images/{reportZone.Name} - {reportSnapshot.Name}";
                                                reportHeatmap.ParameterType = element.Type.GetParameterType();
                                                // Sets of interpretation characteristics:
                                                foreach (var property in ProjectExporter.GetPropertiesFor(element.Type))
                                                {
                                                    reportHeatmap.Add(property);
                                                }
                                                reportSnapshot.Add(reportHeatmap);
                                            }
                                        }

                                        // Per access point visualization:
                                        if (element.IsPerAccessPointRequested)
                                        {
                                            foreach (var router in snapshot.Routers)
                                            {
                                                if (router.Model != RouterModel.Custom)
                                                {
                                                    foreach (var routerBand in router.Bands)
                                                    {
                                                        // Only checked bands of non-custom routers for which
                                                        // Painter has data for this visualization type get
                                                        // their own image.
                                                        if (routerBand.IsChecked && Painter.IsVisualizationAvailableForRouterBand(routerBand, element.Type))
                                                        {
                                                            // !!! A keys (BSSIDs) list of a length of 1: !!!
                                                            var keys = new List<Mac>();
                                                            keys.Add(routerBand.Bssid);

                                                            // Captions:
                                                            var apSubCaption = router.Alias + " (" + routerBand.Type.Format(Doc.App_GHz) + ")";
                                                            // Relative path, e.g. zone "Floor 1", snapshot
                                                            // "Draft", element "Signal" and router alias "AP1"
                                                            // give folder "Floor 1 - Draft" and file "Signal -
                                                            // AP1 (<band>).png", each part passed through the
                                                            // safe-name helpers.
                                                            var apSubFilename = Path.Combine(Utils.GetSafeDirName(zone.Name + " - " + snapshot.Name), Utils.GetSafeFileName(element.Name + " - " + apSubCaption + ".png"));

                                                            // RenderOperation to generate only the image (heatmap == null):
                                                            var operation = new RenderOperation(new Func<Core.Data.Predictive.Snapshot, List<Mac>, VisualizationType, AccessPointMarkerType, bool, Size?, HeatmapBase, ImageData>(GetVisualizationImageBytes),
                                                                snapshot, keys, element.Type, m_AdvancedReport.AccessPointMarkerTypeCurrent, m_AdvancedReport.IsAccessPointMarkerNameVisible, new Size(1200, 800), null);
                                                            // Dictionary.Add throws ArgumentException if two
                                                            // bands produce the same relative path.
                                                            accessPointsHeatmapOperations.Add(apSubFilename, operation);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            reportZone.Add(reportSnapshot);
                        }
                    }
                    // A checked zone is added even when none of its snapshots passed the filter.
                    reportProject.Add(reportZone);
                }
            }

            // Preparation of report options:
            var advancedReportOptions = new AdvancedReportOptions(ReportType.Network);
            // Page switches from the advanced report map one to one onto report options;
            // ReportType.Network is fixed.
            advancedReportOptions.IsTitlePageIncluded = m_AdvancedReport.IsTitlePageIncluded;
            advancedReportOptions.IsTocPageIncluded = m_AdvancedReport.IsContentsPageIncluded;
            advancedReportOptions.IsGeneralInfoIncluded = m_AdvancedReport.IsGeneralInformationPageIncluded;
            advancedReportOptions.IsNetworkTableVisible = m_AdvancedReport.IsAccessPointListPageIncluded;
            // The app reference stays visible for every license type except Enterprise and
            // Donorware; the quick export uses the same rule.
            advancedReportOptions.IsAppReferenceVisible = Root.Default.KeyActivator.License.Type != LicenseType.Enterprise && Root.Default.KeyActivator.License.Type != LicenseType.Donorware;

            // Generates report bytes:
            m_TimeEvaluator.Start();
            // Returns the finished bytes; progress callbacks arrive in ReportProgressChanged while
            // this call runs, and the evaluator brackets exactly this call.
            var bytes = Creator.CreateAdvancedReport(reportProject, advancedReportOptions, ReportProgressChanged, m_Cts.Token);
            m_TimeEvaluator.Stop();

            // Free resources:
            reportProject.Dispose();

            // Preparation of the full file path (dirpath + filepath):
            if (m_Cts != null && !m_Cts.IsCancellationRequested)
            {
                // The folder is created only after generation finished without a cancel, so a
                // cancelled export writes nothing to disk.
                Directory.CreateDirectory(dirpath);
                var filepath = Path.Combine(dirpath, Utils.GetSafeFileName(project.Name + ".pdf"));
                // Saves the generated bytes into the .pdf file:
                File.WriteAllBytes(filepath, bytes);

                // Additionally save per AccessPoint images:
                foreach (var operation in accessPointsHeatmapOperations)
                {
                    // Path and bytes:
                    var imagepath  = Path.Combine(dirpathImagesName, operation.Key);
                    // Per-access-point images are rendered only now, one by one, after the PDF is
                    // saved; this work is not reported through ReportProgressChanged.
                    var imagebytes = operation.Value.InvokeOperation<ImageData>().Bytes;
                    // Saves the generated bytes into the .png file:
                    Directory.CreateDirectory(Path.GetDirectoryName(imagepath));
                    // Creates the nested zone-snapshot folder under Images before each write;
                    // CreateDirectory does nothing when it already exists.
                    File.WriteAllBytes(imagepath, imagebytes);
                }

                // Opens it:
                if (AppSettings.Default.IsOpeningReportRequested)
                {
                    // Opening follows the current setting at the moment the export ends, not at
                    // the moment it started.
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }
        }

        /// <summary>
        /// Builds a single heatmap for the project's current zone and snapshot, using the app-wide
        /// visualization type and marker settings rather than the advanced report's, then writes
        /// the PDF unless cancelled. No progress callback is passed to the creator, and
        /// m_WaitViewModel is null here, so no progress text is produced.
        /// </summary>
        private void DoQuickExport(Core.Data.Predictive.Project project, string filepath)
        {
            var snapshot = project.ZoneCurrent.SnapshotCurrent;

            var visualizationType = AppSettings.Default.PredictiveVisualizationTypeCurrent;

            // Generates the legend image to use below:
            var legremImage = BasePainter.DrawLegendImageForReport(visualizationType);

            // Preparation of the root data container:
            var heatmap = new SingleHeatmap();
            heatmap.ProjectName = project.Name;
            heatmap.ZoneName = project.ZoneCurrent.Name;
            heatmap.SnapshotName = project.ZoneCurrent.SnapshotCurrent.Name;
            heatmap.Name = VisualizationTypeUtils.Format(visualizationType);

            // Preparation of the render operation (bytes don't generate right now):
            var operation = new RenderOperation(new Func<Core.Data.Predictive.Snapshot, List<Mac>, VisualizationType, AccessPointMarkerType, bool, Size?, HeatmapBase, ImageData>(GetVisualizationImageBytes),
                snapshot, null, visualizationType, AppSettings.Default.AccessPointMarkerTypeCurrent, AppSettings.Default.IsAccessPointMarkerTitleVisible, new Size(1200, 800), heatmap);
            // Null keys select all BSSIDs; the operation is invoked later with the same 1200×800
            // fit used for advanced reports.
            heatmap.MapRenderOperation = operation;
            heatmap.MapLegend = new ImageData(legremImage.GetImageBytes(ImageFormat.Png, Root.Default.Debug), legremImage.PixelWidth, legremImage.PixelHeight);
            heatmap.ParameterType = visualizationType.GetParameterType();
            // Sets of interpretation characteristics:
            foreach (var property in ProjectExporter.GetPropertiesFor(visualizationType))
            {
                heatmap.Add(property);
            }

            // Preparation of report options:
            var quickReportOptions = new QuickReportOptions(ReportType.Network);
            // The network table is always shown in quick reports; there is no page to switch it
            // off.
            quickReportOptions.IsNetworkTableVisible = true;
            quickReportOptions.IsAppReferenceVisible = Root.Default.KeyActivator.License.Type != LicenseType.Enterprise && Root.Default.KeyActivator.License.Type != LicenseType.Donorware;

            // The heatmap is disposed below whether or not the export was cancelled; an exception
            // from report creation or the write skips that disposal.
            var bytes = Creator.CreateQuickReport(heatmap, quickReportOptions, m_Cts.Token);
            if (m_Cts != null && !m_Cts.IsCancellationRequested)
            {
                // Saves the generated bytes into the .pdf file:
                File.WriteAllBytes(filepath, bytes);

                // Opens it:
                if (AppSettings.Default.IsOpeningReportRequested)
                {
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }

            // Free resources:
            heatmap.Dispose();
        }

        /// <summary>
        /// Draws the current snapshot with the app-wide visualization and marker settings and
        /// writes a PNG unless cancelled; no report object is built.
        /// </summary>
        private void DoOnlyHeatmapExport(Core.Data.Predictive.Project project, string filepath, bool isLegendIncluded)
        {
            var visualizationType = AppSettings.Default.PredictiveVisualizationTypeCurrent;

            var snapshot = project.ZoneCurrent.SnapshotCurrent;
            // Rendering happens before the cancel check and with null keys (all BSSIDs); the
            // checkbox value selects the variant with the legend drawn in or the bare map.
            var heatmapImage = isLegendIncluded
                                   ? Painter.GetVisualizationWithLegendImage(snapshot, m_Project, visualizationType, null,
                                                                             AppSettings.Default.AccessPointMarkerTypeCurrent, AppSettings.Default.IsAccessPointMarkerTitleVisible)
                                   : Painter.GetVisualizationImage(snapshot, m_Project, visualizationType, null,
                                                                   AppSettings.Default.AccessPointMarkerTypeCurrent, AppSettings.Default.IsAccessPointMarkerTitleVisible);

            // A cancel during drawing discards the finished image instead of saving it.
            if (m_Cts != null && !m_Cts.IsCancellationRequested)
            {
                // Saves the generated bytes into the .png file:
                File.WriteAllBytes(filepath, heatmapImage.GetImageBytes(ImageFormat.Png, Root.Default.Debug));

                // Opens it:
                if (AppSettings.Default.IsOpeningReportRequested)
                {
                    Root.Default.Router.OpenFileInDefaultApplication(filepath);
                }
            }
        }

        // Makes heatmap image bytes
        private ImageData GetVisualizationImageBytes(Core.Data.Predictive.Snapshot snapshot, List<Mac> keys, VisualizationType type, AccessPointMarkerType markerType, bool isNameMarker, Size? fit, HeatmapBase heatmap = null)
        {
            // Adapter for RenderOperation: draws through Painter with this exporter's project view
            // model, passes the heatmap object along (null for per-access-point images) and
            // returns PNG bytes with the pixel size.
            var image = Painter.GetVisualizationImage(snapshot, m_Project, type, keys, markerType, isNameMarker, fit, heatmap);
            return new ImageData(image.GetImageBytes(ImageFormat.Png, Root.Default.Debug), image.PixelWidth, image.PixelHeight);
        }

        // Generating progress report handler:
        private void ReportProgressChanged(ProgressInfo progress)
        {
            // Progress may arrive on a worker thread; Dispatcher.Invoke re-runs this same method
            // synchronously on the UI thread, so the else branch only ever runs there.
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                // Resend message in main thread:
                Application.Current.Dispatcher.Invoke(new ProgressInfoReporter(ReportProgressChanged), progress);
            }
            else
            {
                // Only advanced exports set m_WaitViewModel, so progress from other exports is
                // ignored here.
                if (m_WaitViewModel != null)
                {
                    // Progress is a fraction scaled to a whole percent, e.g. 0.375 becomes 37
                    // after the int cast truncates 37.5.
                    var span = m_TimeEvaluator.Continue((int) (100 * progress.ProgressPercentage));
                    // Picks the shortest format: a span of 0:02:05 has zero hours but two minutes,
                    // so the two-component text gets 2 and 5; a span of 0:00:40 uses the
                    // one-component text with 40.
                    var remainingTime = span.Hours != 0
                                            ? string.Format(Doc.ProjectExportWait_Text_ThreeComponentTimeRemaining, span.Hours, span.Minutes, span.Seconds)
                                            : span.Minutes != 0
                                                ? string.Format(Doc.ProjectExportWait_Text_TwoComponentTimeRemaining, span.Minutes, span.Seconds)
                                                : string.Format(Doc.ProjectExportWait_Text_OneComponentTimeRemaining, span.Seconds);

                    // Path of the item being processed, e.g. zone "Floor 1" and snapshot "Draft"
                    // with no heatmap yet give "Floor 1 / Draft"; no zone gives an empty
                    // description.
                    m_WaitViewModel.Description =
                        progress.Zone != null
                            ? progress.Snapshot != null
                                ? progress.Heatmap != null
                                    ? $"{progress.Zone.Name} / {progress.Snapshot.Name} / {progress.Heatmap.Name}"
                                    : $"{progress.Zone.Name} / {progress.Snapshot.Name}"
                                : progress.Zone.Name
                            : string.Empty;
                    // Single-zone reports omit the counter; with several zones the text carries
                    // Current and Total, e.g. 2 of 3, plus the remaining time.
                    m_WaitViewModel.Message =
                        progress.Zone != null
                            ? progress.Zone.Total == 1
                                  ? string.Format(Doc.ProjectExportWait_Text_AdvancedExportZoneProgress, remainingTime)
                                  : string.Format(Doc.ProjectExportWait_Text_AdvancedExportZonesProgress, progress.Zone.Current, progress.Zone.Total, remainingTime)
                            : string.Format(Doc.ProjectExportWait_Text_AdvancedExportProgress, remainingTime);
                    // Switches the wait window from its indeterminate state to a real bar on the
                    // first progress report.
                    m_WaitViewModel.IsIndeterminateProgress = false;
                    // The bar gets the unrounded percent, e.g. 37.5, while the evaluator received
                    // the truncated 37.
                    m_WaitViewModel.ProgressPercentage = 100 * progress.ProgressPercentage;
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The relayed name works because IsOpeningReportRequested on this view model wraps the
            // AppSettings property of the same name.
            if (sender is AppSettings && args.PropertyName == nameof(IsOpeningReportRequested))
            {
                RaisePropertyChangedEvent(nameof(IsOpeningReportRequested));
            }
        }

        #endregion - /Methods: Private -
    }
}
