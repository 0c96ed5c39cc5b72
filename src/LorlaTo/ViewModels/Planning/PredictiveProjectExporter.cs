/*
 * Runs a multi-page export dialog for a planning project and performs one of three exports: an
 * advanced report (a PDF plus a folder of heatmap PNGs), a quick single-heatmap PDF, or a bare PNG
 * heatmap. GoNextCommand moves the advanced flow through Main, ZonesAndSnapshots, Visualizations,
 * ViewOptions and Titles. On the last page, or straight away for the other two types, it asks for
 * a destination, closes the window and runs the matching Do...Export method inside a wait view
 * with a fresh cancellation source. The advanced export builds a report data tree from the user's
 * checked elements and registers lazy RenderOperation objects that call
 * GetVisualizationImageBytes, which reuses a cached background while caching is enabled. Report
 * progress events are moved onto the UI thread and shown as wait-view text, and Dispose detaches
 * the handlers that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Models;
using LorlaTo.Models.Reports;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Models.Reports.Options;
using LorlaTo.Resources.Strings;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Building = LorlaTo.Core.Data.Projects.Building;
using Project = LorlaTo.Core.Data.Planning.Project;
using Snapshot = LorlaTo.Core.Data.Planning.Snapshot;
using Zone = LorlaTo.Core.Data.Planning.Zone;
using DgFilter = LorlaTo.Models.DgFilter;
using DgCheckBox = LorlaTo.Models.DgCheckBox;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// View model behind the export dialog; it holds the chosen export type and page, the user's
    /// advanced-report choices, and the per-export cancellation, wait and background-cache state
    /// shared by the commands and the Do...Export methods.
    /// </summary>
    public class PredictiveProjectExporter : ViewModel, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Guards Dispose, so the event handlers are detached and the advanced report is disposed
        /// at most once.
        /// </summary>
        private bool m_IsDisposed = false;

        private readonly ProjectViewModel m_Project;

        /// <summary>
        /// Selected export type; the constructor starts it at Advanced, and every change also
        /// renames both dialog buttons.
        /// </summary>
        private ProjectExportingType m_ExportProjectTypeCurrent;

        /// <summary>
        /// Created once in the constructor from the project's Prototype; it holds every
        /// advanced-report choice (checked tree, visualizations, view options, titles) and is
        /// disposed in Dispose.
        /// </summary>
        private readonly PredictiveAdvancedReport m_AdvancedReport;

        /// <summary>
        /// Current page of the advanced flow; the commands consult it only when the export type is
        /// Advanced.
        /// </summary>
        private PredictiveExportProjectPageType m_ExportProjectPageTypeCurrent;

        /// <summary>
        /// Non-null only while an advanced export's wait view is showing; the progress handler
        /// updates text only then, so quick and heatmap exports, which pass their wait parameters
        /// inline, get no progress text from this class.
        /// </summary>
        private WaitViewModel m_WaitViewModel = null;

        /// <summary>
        /// Created just before each wait and cleared after Navigator.Wait returns; the Do...Export
        /// methods read its Token and IsCancellationRequested while they run.
        /// </summary>
        private CancellationTokenSource m_Cts = null;

        /// <summary>
        /// Started and stopped around CreateAdvancedReport; the progress handler feeds it integer
        /// percentages through Continue to estimate the remaining time.
        /// </summary>
        private readonly RemainingTimeEvaluator m_TimeEvaluator = new RemainingTimeEvaluator();

        /// <summary>
        /// True only inside DoAdvancedExport's try block; while it is set,
        /// GetVisualizationImageBytes builds or reuses a shared background instead of passing null.
        /// </summary>
        private bool m_IsBackgroundCachingEnabled = false;

        /// <summary>
        /// Map image the cached background was built from; together with the walls, fit and two
        /// visibility flags below, it forms the cache key that GetExportBackground compares.
        /// </summary>
        private BitmapSource m_ExportBackgroundSource = null;

        /// <summary>
        /// The cached composed background; null means nothing is cached and the next
        /// GetExportBackground call rebuilds it.
        /// </summary>
        private BitmapSource m_ExportBackground = null;

        /// <summary>
        /// Walls element of the cached background, kept so that ClearBackgroundCache can detach the
        /// Invalidated handler attached when walls were visible.
        /// </summary>
        private MapViewAggregationElement m_ExportBackgroundWalls = null;

        /// <summary>
        /// Fit size used for the cached background; compared as a nullable, so null and a concrete
        /// size count as different keys.
        /// </summary>
        private Size? m_ExportBackgroundFit = null;

        private bool m_ExportBackgroundIsMapVisible = false;

        private bool m_ExportBackgroundIsWallsVisible = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// Project view model passed to the constructor; also handed to Painter when images are
        /// rendered.
        /// </summary>
        public ProjectViewModel Project => m_Project;

        /// <summary>
        /// Rejects undefined enum values with PropertyAssignmentException, and raises change events
        /// only on a real change, including both button captions because they depend on type and
        /// page together.
        /// </summary>
        public ProjectExportingType ExportProjectTypeCurrent
        {
            get { return m_ExportProjectTypeCurrent; }
            set
            {
                // A value such as (ProjectExportingType)99 compiles through a cast but is not a
                // named member, so it is rejected here before it can reach the switch statements.
                if (!Enum.IsDefined(typeof(ProjectExportingType), value))
                {
                    throw new PropertyAssignmentException(value);
                }

                if (m_ExportProjectTypeCurrent != value)
                {
                    m_ExportProjectTypeCurrent = value;
                    RaisePropertyChangedEvent();
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }

        public PredictiveAdvancedReport AdvancedReport => m_AdvancedReport;

        /// <summary>
        /// Reads and writes the shared application setting rather than a field; change
        /// notifications for the UI come from AppSettings_PropertyChanged, not from this setter.
        /// </summary>
        public bool IsOpeningReportRequested
        {
            get { return AppSettings.Default.IsOpeningReportRequested; }
            set
            { AppSettings.Default.IsOpeningReportRequested = value; }
        }

        /// <summary>
        /// Same validation and notification pattern as ExportProjectTypeCurrent, applied to the
        /// advanced flow's page.
        /// </summary>
        public PredictiveExportProjectPageType ExportProjectPageTypeCurrent
        {
            get { return m_ExportProjectPageTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(PredictiveExportProjectPageType), value))
                {
                    throw new PropertyAssignmentException(value);
                }

                if (m_ExportProjectPageTypeCurrent != value)
                {
                    m_ExportProjectPageTypeCurrent = value;
                    RaisePropertyChangedEvent();
                    RaisePropertyChangedEvent(nameof(GoBackCommandName));
                    RaisePropertyChangedEvent(nameof(GoNextCommandName));
                }
            }
        }

        /// <summary>
        /// The expression body builds a new command on every read. Back closes the window on Main
        /// and ZonesAndSnapshots and for the quick and heatmap types; on later advanced pages it
        /// steps back one page. It can run only when a window is passed.
        /// </summary>
        public ICommand GoBackCommand => Cmd.Create<Window>(window =>
        {
            switch (m_ExportProjectTypeCurrent)
            {
                case ProjectExportingType.Advanced:
                    {
                        switch (m_ExportProjectPageTypeCurrent)
                        {
                            case PredictiveExportProjectPageType.Main:
                                window?.Close();
                                break;

                            case PredictiveExportProjectPageType.ZonesAndSnapshots:
                                window?.Close();
                                break;

                            case PredictiveExportProjectPageType.Visualizations:
                                // Visualization choices are saved whenever this page is left,
                                // backward here and forward in GoNextCommand.
                                m_AdvancedReport.SaveAllVisualizationSettings();
                                ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ZonesAndSnapshots;
                                break;

                            case PredictiveExportProjectPageType.ViewOptions:
                                ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Visualizations;
                                break;

                            case PredictiveExportProjectPageType.Titles:
                                ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ViewOptions;
                                break;
                        }

                        break;
                    }

                case ProjectExportingType.Quick:
                    window?.Close();
                    break;

                case ProjectExportingType.OnlyHeatmap:
                    window?.Close();
                    break;
            }
        }, window => window != null);

        /// <summary>
        /// Cancel where Back closes the window and Back where it changes page; the empty-string
        /// branches cover enum values the property setters already reject.
        /// </summary>
        public string GoBackCommandName => m_ExportProjectTypeCurrent switch
        {
            ProjectExportingType.Advanced => m_ExportProjectPageTypeCurrent switch
            {
                PredictiveExportProjectPageType.Main => Doc.Button_Cancel,
                PredictiveExportProjectPageType.ZonesAndSnapshots => Doc.Button_Cancel,
                PredictiveExportProjectPageType.Visualizations => Doc.Button_Back,
                PredictiveExportProjectPageType.ViewOptions => Doc.Button_Back,
                PredictiveExportProjectPageType.Titles => Doc.Button_Back,
                _ => string.Empty,
            },
            ProjectExportingType.Quick => Doc.Button_Cancel,
            ProjectExportingType.OnlyHeatmap => Doc.Button_Cancel,
            _ => string.Empty,
        };

        /// <summary>
        /// Next either advances the advanced flow one page or, on its final step, collects a
        /// destination and runs the export. Any exception that reaches this handler is logged and
        /// replaced by a generic report-error alert.
        /// </summary>
        public ICommand GoNextCommand => Cmd.Create<Window>(
            window =>
            {
                // security check
                if (App.Features.DataExport(true, AppearanceType.Planning, m_Project.Prototype.IsSample, m_ExportProjectTypeCurrent))
                {
                    // Reached only when the feature check above allows a data export for this
                    // appearance, sample flag and export type; otherwise the command does nothing
                    // and the window stays open.
                    try
                    {
                        switch (m_ExportProjectTypeCurrent)
                        {
                            case ProjectExportingType.Advanced:
                                {
                                    switch (m_ExportProjectPageTypeCurrent)
                                    {
                                        case PredictiveExportProjectPageType.Main:
                                            ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ZonesAndSnapshots;
                                            break;

                                        case PredictiveExportProjectPageType.ZonesAndSnapshots:
                                            ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Visualizations;
                                            break;

                                        case PredictiveExportProjectPageType.Visualizations:
                                            m_AdvancedReport.SaveAllVisualizationSettings();
                                            ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.ViewOptions;
                                            break;

                                        case PredictiveExportProjectPageType.ViewOptions:
                                            ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Titles;
                                            break;

                                        // Final advanced page: if the folder dialog is cancelled,
                                        // nothing changes and the dialog stays open on this page.
                                        case PredictiveExportProjectPageType.Titles:
                                            string dirpath;
                                            if (App.Navigator.FolderDialog(out dirpath, null))
                                            {
                                                // The source must exist before DoAdvancedExport
                                                // runs, because that method reads m_Cts.Token
                                                // without creating one.
                                                m_Cts = new CancellationTokenSource();
                                                // Stored in the field rather than passed inline so
                                                // that ReportCreator_ReportProgressChanged can
                                                // update its message, description and progress bar;
                                                // the wait view calls DoAdvancedExport with the
                                                // prototype and the chosen folder.
                                                m_WaitViewModel = new WaitViewModel(
                                                    caption: Doc.Caption_AdvancedExport,
                                                    message: Doc.Text_AdvancedExport,
                                                    description: string.Empty,
                                                    indeterminate: true,
                                                    cts: m_Cts,
                                                    operation: new Action<Project, string>(DoAdvancedExport),
                                                    parameters: new object[] { m_Project.Prototype, dirpath });
                                                // The dialog is closed before waiting, so only the
                                                // wait view is shown during the export.
                                                window?.Close();
                                                App.Navigator.Wait(m_WaitViewModel);
                                                // Analytics are reported after Wait returns, only
                                                // for non-sample projects, and without checking
                                                // whether the export was cancelled.
                                                if (!m_Project.Prototype.IsSample)
                                                {
                                                    App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                                }

                                                // Clearing both fields stops later progress events
                                                // from touching a finished wait view and makes the
                                                // next export create a fresh cancellation source.
                                                m_WaitViewModel = null;
                                                m_Cts = null;
                                            }

                                            break;
                                    }

                                    break;
                                }

                            case ProjectExportingType.Quick:
                                {
                                    string filepath;
                                    // Default name: for project "Office", zone "Floor 1" and
                                    // snapshot "Plan A" it begins "[office][floor 1][plan a]"
                                    // after ToLower, followed by the bracketed visualization name,
                                    // before GetSafeFileName. It relies on ZoneCurrent and
                                    // SnapshotCurrent both being set.
                                    string filename = "[" + m_Project.Prototype.Name + "][" + m_Project.Prototype.ZoneCurrent.Name + "][" + m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name + "][" + VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent) + "]";
                                    filename = Utils.GetSafeFileName(filename.ToLower());
                                    if (App.Navigator.SavingFileDialog(
                                        name: filename,
                                        dgFilter: new DgFilter(Doc.FileFilter_PDF, "*.pdf"),
                                        filepath: out filepath))
                                    {
                                        m_Cts = new CancellationTokenSource();
                                        window?.Close();
                                        // This Wait overload takes its parameters inline and
                                        // leaves m_WaitViewModel null, so the progress handler
                                        // ignores events during a quick export.
                                        App.Navigator.Wait(Doc.Caption_GeneratingReport, Doc.Text_Wait, string.Empty, true, m_Cts, new Action<Project, string>(DoQuickExport), m_Project.Prototype, filepath);
                                        if (!m_Project.Prototype.IsSample)
                                        {
                                            App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                        }

                                        m_Cts = null;
                                    }

                                    break;
                                }

                            case ProjectExportingType.OnlyHeatmap:
                                {
                                    string filepath;
                                    string filename = "[" + m_Project.Prototype.Name + "][" + m_Project.Prototype.ZoneCurrent.Name + "][" + m_Project.Prototype.ZoneCurrent.SnapshotCurrent.Name + "][" + VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent) + "]";
                                    filename = Utils.GetSafeFileName(filename.ToLower());
                                    // Adds a legend checkbox, checked by default, to the save
                                    // dialog; its IsChecked is read after the dialog closes.
                                    DgCheckBox cb = new DgCheckBox(Doc.CheckBox_IncludeLegend, true);
                                    if (App.Navigator.SavingFileDialog(
                                        name: filename,
                                        dgFilter: new DgFilter(Doc.FileFilter_PNG, "*.png"),
                                        filepath: out filepath,
                                        dgCheckBox: cb))
                                    {
                                        m_Cts = new CancellationTokenSource();
                                        window?.Close();
                                        // The checkbox state becomes DoOnlyHeatmapExport's
                                        // isLegendIncluded argument.
                                        App.Navigator.Wait(Doc.Caption_GeneratingReport, Doc.Text_Wait, string.Empty, true, m_Cts, new Action<Project, string, bool>(DoOnlyHeatmapExport), m_Project.Prototype, filepath, cb.IsChecked);
                                        if (!m_Project.Prototype.IsSample)
                                        {
                                            App.Analytics.ReportCreation(m_ExportProjectTypeCurrent);
                                        }

                                        m_Cts = null;
                                    }

                                    break;
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        // Logged at Info importance; the user sees only the generic create-report
                        // error, and the dialog may already have been closed by this point.
                        App.Debug.Log(ImportanceType.Info, e, "An error occurred while exporting a predictive-project.");
                        App.Navigator.Alert(DgBox.GetCreateReportErrorViewModel());
                    }
                }

                // nothing to do
            },
            window =>
            {
                // CanExecute for Next. ZonesAndSnapshots needs at least one top-level tree element
                // that is not explicitly unchecked, Visualizations needs any checked visualization
                // in any group, and Titles needs a valid project name. Other pages and
                // non-advanced types always pass, and a window is always required.
                bool isValid;
                if (m_ExportProjectTypeCurrent == ProjectExportingType.Advanced)
                {
                    switch (m_ExportProjectPageTypeCurrent)
                    {
                        case PredictiveExportProjectPageType.ZonesAndSnapshots:
                            isValid = false;
                            foreach (var el in m_AdvancedReport.TreeViewElements)
                            {
                                // A null IsChecked counts as selected; the export follows the same
                                // rule and skips only elements whose IsChecked is false.
                                if ((!el.IsChecked.HasValue || el.IsChecked.Value))
                                {
                                    isValid = true;
                                    break;
                                }
                            }

                            break;

                        case PredictiveExportProjectPageType.Visualizations:
                            isValid = false;
                            foreach (var group in m_AdvancedReport.VisualizationGroups)
                            {
                                foreach (var visualization in group.VisualizationElements)
                                {
                                    if (visualization.IsChecked)
                                    {
                                        isValid = true;
                                        break;
                                    }
                                }

                                // The inner break leaves only the element loop, so this check ends
                                // the group loop once a match is found.
                                if (isValid)
                                {
                                    break;
                                }
                            }

                            break;

                        case PredictiveExportProjectPageType.Titles:
                            isValid = m_AdvancedReport.IsProjectNameValid;
                            break;

                        default:
                            isValid = true;
                            break;
                    }
                }
                else
                {
                    isValid = true;
                }

                return window != null && isValid;
            });

        /// <summary>
        /// The caption reads Export only on the Titles page. The quick and heatmap types show Next
        /// because pressing it opens the save dialog rather than exporting at once.
        /// </summary>
        public string GoNextCommandName => m_ExportProjectTypeCurrent switch
        {
            ProjectExportingType.Advanced => m_ExportProjectPageTypeCurrent switch
            {
                PredictiveExportProjectPageType.Main => Doc.Button_Next,
                PredictiveExportProjectPageType.ZonesAndSnapshots => Doc.Button_Next,
                PredictiveExportProjectPageType.Visualizations => Doc.Button_Next,
                PredictiveExportProjectPageType.ViewOptions => Doc.Button_Next,
                PredictiveExportProjectPageType.Titles => Doc.Button_Export,
                _ => string.Empty,
            },
            ProjectExportingType.Quick => Doc.Button_Next,
            ProjectExportingType.OnlyHeatmap => Doc.Button_Next,
            _ => string.Empty,
        };

        #endregion

        #region Constructor

        /// <summary>
        /// Throws ParameterException on a null project and starts on the Advanced type's Main page.
        /// The two handlers attached here keep the instance reachable from AppSettings.Default and
        /// App.ReportCreator until Dispose detaches them.
        /// </summary>
        public PredictiveProjectExporter(ProjectViewModel project)
        {
            if (project == null)
            {
                throw new ParameterException(nameof(project), project);
            }

            m_Project = project;
            m_ExportProjectTypeCurrent = ProjectExportingType.Advanced;
            // The advanced report works on the project's Prototype, the same object the export
            // methods receive.
            m_AdvancedReport = new PredictiveAdvancedReport(project.Prototype);
            m_ExportProjectPageTypeCurrent = PredictiveExportProjectPageType.Main;

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            App.ReportCreator.ReportProgressChanged += ReportCreator_ReportProgressChanged;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Idempotent. It detaches both event handlers, resets the background cache (which also
        /// detaches any walls handler) and disposes the advanced report.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                App.ReportCreator.ReportProgressChanged -= ReportCreator_ReportProgressChanged;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                ResetBackgroundCache();
                m_AdvancedReport?.Dispose();
                m_IsDisposed = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs inside the wait view. It builds legends and a report data tree from the user's
        /// choices, asks the report creator for the PDF bytes, then writes the PDF and every
        /// registered image under a project-named folder. It finally disposes every render
        /// operation and opens the PDF if that was requested.
        /// </summary>
        private void DoAdvancedExport(Project project, string dirpath)
        {
            // The target is a subfolder named after the project inside the chosen folder, passed
            // through GetRevisedDirectoryName; it is created only in the save step, so an export
            // cancelled before then creates no folder.
            dirpath = Utils.GetRevisedDirectoryName(Path.Combine(dirpath, Utils.GetSafeDirName(project.Name)));
            // Image files go under an "Images" subfolder, which matches the "/Images/..." prefix
            // placed in each heatmap's PerAccessPointImagesPath.
            string imagesDir = Path.Combine(dirpath, "Images");
            // Maps a relative image path to the operation that renders it; SetupZone fills it, the
            // save step writes it, and the finally block disposes every entry. The first operation
            // registered for a path wins.
            var images = new Dictionary<string, RenderOperation>();
            string pathToOpen = null;

            // Clearing before enabling ensures a background left over from an earlier export is
            // never reused, while renders in this export share one background per map, walls, fit
            // and visibility combination.
            ResetBackgroundCache();
            m_IsBackgroundCachingEnabled = true;
            try
            {
                // Zone sizes are stored in meters and converted to this unit in SetupZone; the
                // unit's short name is written alongside them.
                LengthType units = (AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);
                // Holds one legend per checked visualization type, drawn once even when the type
                // appears in several groups. SetupZone indexes legends[el.Type] for checked
                // elements whose scale is not actual-data, so every such type must be present
                // here.
                var legends = new Dictionary<VisualizationType, ImageData>();
                foreach (PredictiveAdvancedReportVisualizationGroup group in m_AdvancedReport.VisualizationGroups)
                {
                    foreach (PredictiveAdvancedReportVisualizationElement el in group.VisualizationElements)
                    {
                        if (el.IsChecked && !legends.ContainsKey(el.Type))
                        {
                            var bs = BasePainter.DrawLegendImageForReport(el.Type, null);
                            legends.Add(el.Type, new ImageData(bytes: ImageManagement.GetImageBytes(bs, ImageManagement.ImageFormat.Png, App.Debug), width: bs.PixelWidth, height: bs.PixelHeight));
                        }
                    }
                }

                // The report data tree is disposed when this block ends, after the PDF and all
                // images have been written.
                using (var reportProject = new Models.Reports.Data.Project())
                {
                    reportProject.Name = m_AdvancedReport.ProjectName;

                    reportProject.Description = m_AdvancedReport.Description;

                    // The logo is included only when an image has been loaded, converted to PNG
                    // bytes with its pixel size.
                    reportProject.Logo = m_AdvancedReport.AppImageLoader.Image != null ? new ImageData(bytes: ImageManagement.GetImageBytes(m_AdvancedReport.AppImageLoader.Image, ImageManagement.ImageFormat.Png, App.Debug), width: m_AdvancedReport.AppImageLoader.Image.PixelWidth, height: m_AdvancedReport.AppImageLoader.Image.PixelHeight) : null;

                    reportProject.ExecutorName = m_AdvancedReport.SurveyorName;

                    reportProject.ExecutorCompanyName = m_AdvancedReport.CompanyName;

                    reportProject.CustomerName = m_AdvancedReport.CustomerName;

                    reportProject.Location = m_AdvancedReport.Location;

                    reportProject.Date = m_AdvancedReport.Date;

                    reportProject.AppName = $"{Doc.AppName} {App.Version}";

                    reportProject.CreationTime = project.CreationTime;

                    reportProject.ChangingTime = project.ChangingTime;

                    reportProject.HasBuildings = m_AdvancedReport.HasBuildings;

                    // set buildings
                    if (m_AdvancedReport.HasBuildings)
                    {
                        // True when any selected top-level element is a real building rather than
                        // the other-zones entry. It decides whether image paths start with a
                        // building folder; if only the other-zones entry is selected, paths start
                        // at the zone folder.
                        bool showBuildingName = m_AdvancedReport.TreeViewElements.Any(el => (!el.IsChecked.HasValue || el.IsChecked.Value) && el.Name != Doc.Report_OtherZones);
                        foreach (PredictiveAdvancedReportTreeViewElement te in m_AdvancedReport.TreeViewElements)
                        {
                            // Only explicitly unchecked buildings are skipped; a partly checked
                            // building (null) is kept, and SetupZone filters its zones and
                            // snapshots.
                            if ((te.IsChecked.HasValue && !te.IsChecked.Value))
                            {
                                continue;
                            }

                            Building building = (Building)te.Tag;
                            Models.Reports.Data.Building reportBuilding = new Models.Reports.Data.Building(reportProject);
                            reportBuilding.Name = building.Name;
                            reportBuilding.Description = building.Description;
                            reportBuilding.CreationTime = building.CreationTime;
                            reportBuilding.ChangingTime = building.ChangingTime;
                            // SetupZone adds each included snapshot's checked-router count to this
                            // total; for example, two zones with snapshots holding 3 and 2 checked
                            // routers give 5.
                            int currentMultifloorCount = 0;
                            // The entry named like the other-zones label becomes a pseudo
                            // building, which is exempt from the multifloor router count below.
                            if (reportBuilding.Name == Doc.Report_OtherZones)
                            {
                                reportBuilding.IsPseudo = true;
                            }

                            foreach (PredictiveAdvancedReportTreeViewElement ze in te.Elements)
                            {
                                SetupZone(ze, reportBuilding, showBuildingName, ref currentMultifloorCount);
                            }

                            if (!reportBuilding.IsPseudo)
                            {
                                reportBuilding.SetRouterCountForMultifloor(currentMultifloorCount);
                            }

                            reportProject.Add(reportBuilding);
                        }
                    }

                    // set zones without building
                    else
                    {
                        // Without buildings, one pseudo building collects every top-level element
                        // as a zone, and image paths leave out the building folder.
                        Models.Reports.Data.Building reportBuilding = new Models.Reports.Data.Building(reportProject);
                        reportBuilding.Name = Doc.Report_OtherZones;
                        reportBuilding.IsPseudo = true;
                        int currentMultifloorCount = 0;
                        bool showBuildingName = false;
                        foreach (PredictiveAdvancedReportTreeViewElement el in m_AdvancedReport.TreeViewElements)
                        {
                            SetupZone(el, reportBuilding, showBuildingName, ref currentMultifloorCount);
                        }

                        reportProject.Add(reportBuilding);
                    }

                    // report options
                    AdvancedReportOptions options = new AdvancedReportOptions(ReportType.Planning);
                    // The page-inclusion and access-point-table options are copied from the
                    // advanced report's choices.
                    options.IsTitlePageIncluded = m_AdvancedReport.IsTitlePageIncluded;

                    options.IsTocPageIncluded = m_AdvancedReport.IsContentsPageIncluded;

                    options.IsGeneralInfoIncluded = m_AdvancedReport.IsGeneralInformationPageIncluded;

                    options.IsNetworkTableVisible = m_AdvancedReport.IsAccessPointListPageIncluded;

                    options.IsNetworkTableForThisFloorVisible = m_AdvancedReport.AreShownInReportAPs;

                    options.IsNetworkTableForNotThisFloorVisible = m_AdvancedReport.AreShownInReportOtherFloorAPs;

                    // The app reference appears only for licenses other than Free and Unknown.
                    LicenseType licenseType = App.KeyActivator.License.CurrentLicenseType;
                    options.IsAppReferenceVisible = licenseType != LicenseType.Free
                                                    && licenseType != LicenseType.Unknown;

                    // create report
                    byte[] buffer;
                    // The evaluator runs only while the report creator works, which is when its
                    // progress events arrive.
                    m_TimeEvaluator.Start();
                    try
                    {
                        // Reads m_Cts.Token, which GoNextCommand sets before the wait starts;
                        // progress events raised by App.ReportCreator during this call update the
                        // wait view.
                        buffer = App.ReportCreator.CreateAdvancedReport(reportProject, options, m_Cts.Token);
                    }
                    finally
                    {
                        // Stopped in finally, so an exception or cancellation from report creation
                        // still ends the timing.
                        m_TimeEvaluator.Stop();
                    }

                    // save
                    if (m_Cts != null && !m_Cts.IsCancellationRequested)
                    {
                        // Save step, entered only when not cancelled: the folder is created and
                        // the PDF is named after the project.
                        Directory.CreateDirectory(dirpath);
                        pathToOpen = Path.Combine(dirpath, Utils.GetSafeFileName(project.Name + ".pdf"));
                        File.WriteAllBytes(pathToOpen, buffer);
                        // Images are written one by one and cancellation is checked before each.
                        // Cancelling midway throws OperationCanceledException out of the method,
                        // but the outer finally still disposes all operations.
                        foreach (KeyValuePair<string, RenderOperation> path in images)
                        {
                            m_Cts.Token.ThrowIfCancellationRequested();
                            string img = Path.Combine(imagesDir, path.Key);
                            // Operations with caching enabled that already hold a rendered image
                            // are copied from that cache. The rest, such as per-access-point
                            // images, which never enable caching, are rendered now through
                            // InvokeOperation.
                            if (path.Value.IsImageCached)
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(img));
                                path.Value.CopyCachedImageTo(img);
                            }
                            else
                            {
                                buffer = path.Value.InvokeOperation<ImageData>().Bytes;
                                Directory.CreateDirectory(Path.GetDirectoryName(img));
                                File.WriteAllBytes(img, buffer);
                            }
                        }
                    }
                }

                // Local function that captures units, legends and images. It skips an explicitly
                // unchecked zone, otherwise adds the zone with converted map size, and for each
                // selected snapshot adds a heatmap per checked visualization (all bands, plus each
                // band if requested) and registers the image operations.
                void SetupZone(PredictiveAdvancedReportTreeViewElement ze, Models.Reports.Data.Building reportBuilding, bool showBuildingName, ref int currentMultifloorCount)
                {
                    if ((ze.IsChecked.HasValue && !ze.IsChecked.Value))
                    {
                        return;
                    }

                    Zone z = (Zone)ze.Tag;
                    Models.Reports.Data.Zone zone = new Models.Reports.Data.Zone(reportBuilding);
                    zone.Name = z.Name;
                    zone.Description = z.Description;
                    zone.CreationTime = z.CreationTime;
                    zone.ChangingTime = z.ChangingTime;
                    // Example: a 20 m wide map becomes about 65.6 when units are Feet; with Meters
                    // it stays 20.
                    zone.MapWidth = LengthTypeHelpers.ConvertLength(z.MapWidth, LengthType.Meters, units);
                    zone.MapHeight = LengthTypeHelpers.ConvertLength(z.MapHeight, LengthType.Meters, units);
                    zone.MapUnits = DocHelper.GetLengthTypeTinyName(units);
                    foreach (PredictiveAdvancedReportTreeViewElement se in ze.Elements)
                    {
                        if ((se.IsChecked.HasValue && !se.IsChecked.Value))
                        {
                            continue;
                        }

                        Snapshot s = (Snapshot)se.Tag;
                        Models.Reports.Data.Snapshot snapshot = new Models.Reports.Data.Snapshot(zone);
                        snapshot.Name = s.Name;
                        snapshot.Description = s.Description;
                        snapshot.CreationTime = s.CreationTime;
                        snapshot.ChangingTime = s.ChangingTime;
                        // Begin and end times reuse the snapshot's creation and change times.
                        snapshot.BeginTime = s.CreationTime;
                        snapshot.EndTime = s.ChangingTime;
                        // Only checked routers count, and that count feeds the building's
                        // multifloor total.
                        snapshot.WorkElementCount = s.Routers.Count(r => r.IsChecked);
                        currentMultifloorCount += snapshot.WorkElementCount;
                        // Starts from every checked access point (router band) the painter reports
                        // for the snapshot; inside a building the set is narrowed by
                        // FilterAccessPoints.
                        List<RouterBand> accessPoints = Painter.GetAllCheckedAccessPoints(s);
                        bool isInBuilding = ((Zone)s.Parent).Building != null;
                        if (isInBuilding)
                        {
                            accessPoints = Painter.FilterAccessPoints(s, accessPoints);
                        }

                        // Counts distinct routers whose parent is another snapshot; for example,
                        // bands from router R1 on this snapshot and R2, R3 elsewhere give 2.
                        snapshot.WorkElementCountSeenOnOtherFloors = accessPoints.Select(ap => ap.Parent).Distinct().Where(r => !r.Parent.Equals(s)).Count();
                        // Bands are grouped by type and sorted by key; those keys decide which
                        // per-band heatmaps are offered.
                        Dictionary<BandType, List<RouterBand>> bands = accessPoints
                            .GroupBy(ap => ap.Type, ap => ap)
                            .OrderBy(g => g.Key)
                            .ToDictionary(g => g.Key, g => g.ToList());

                        foreach (PredictiveAdvancedReportVisualizationGroup group in m_AdvancedReport.VisualizationGroups)
                        {
                            foreach (PredictiveAdvancedReportVisualizationElement el in group.VisualizationElements)
                            {
                                if (!el.IsChecked)
                                {
                                    continue;
                                }

                                // The first entry uses the combined 2.4, 5 and 6 flags.
                                // TryGetValue below finds a list for it only if some band's Type
                                // equals that combined value; otherwise keys becomes null for it.
                                var list = new List<(string Name, BandType Band)>(4);
                                list.Add((el.Name, BandType.Band24 | BandType.Band5 | BandType.Band6));
                                if (el.IsPerFrequencyBandRequested)
                                {
                                    foreach (BandType band in bands.Keys)
                                    {
                                        // Each present band adds an entry labelled with the
                                        // element name and the formatted band in parentheses.
                                        list.Add((el.Name + " (" + BandTypeHelpers.Format(band, Doc.GHz) + ")", band));
                                    }
                                }

                                List<RouterBand> keys;
                                RenderOperation operation;
                                string path;
                                foreach ((string name, BandType band) in list)
                                {
                                    // A missing band gives null keys; a found list is narrowed
                                    // again for snapshots inside a building.
                                    if (!bands.TryGetValue(band, out keys))
                                    {
                                        keys = null;
                                    }
                                    else if (isInBuilding)
                                    {
                                        keys = Painter.FilterAccessPoints(s, keys);
                                    }

                                    // Entries whose visualization is unavailable for this snapshot
                                    // and key set produce no heatmap and no image.
                                    if (!Painter.IsVisualizationAvailableForSnapshot(s, keys, el.Type))
                                    {
                                        continue;
                                    }

                                    Models.Reports.Data.Heatmap heatmap = new Models.Reports.Data.Heatmap(snapshot);
                                    // The operation only stores its arguments; rendering happens
                                    // later, when the report creator or the save loop invokes it,
                                    // at a 1200 by 800 fit.
                                    operation = new RenderOperation(GetVisualizationImageBytes, s, keys, el.Type, m_AdvancedReport.AccessPointMarkerTypeCurrent, m_AdvancedReport.AreShownAPs, m_AdvancedReport.AreShownOtherFloorAPs, m_AdvancedReport.IsAccessPointMarkerNameVisible, new Size(1200, 800), heatmap);
                                    heatmap.MapRenderOperation = operation;
                                    heatmap.Name = name;
                                    heatmap.HasPerAccessPointImages = el.IsPerAccessPointRequested;
                                    // Points into the Images folder where this element's
                                    // per-access-point files are written.
                                    heatmap.PerAccessPointImagesPath = "/Images/" + reportBuilding.Name + " - " + zone.Name + " - " + snapshot.Name + "/" + el.Name;
                                    heatmap.ParameterType = VisualizationTypeHelpers.GetParameterType(el.Type);
                                    // Only visualizations without an actual-data scale get the
                                    // fixed legend and property list; the others carry neither.
                                    if (!BasePainter.GetIsActualDataScaleActive(el.Type))
                                    {
                                        heatmap.MapLegend = legends[el.Type];
                                        foreach (Models.Reports.Data.Property prop in ProjectExporter.GetPropertiesFor(type: el.Type, actualRange: null))
                                        {
                                            heatmap.Add(prop);
                                        }
                                    }

                                    snapshot.Add(heatmap);
                                    // Example: building "B1", zone "F1", snapshot "S", element and
                                    // entry "Signal" give B1/F1/S/Signal/Signal.png, or
                                    // F1/S/Signal/Signal.png when building names are hidden.
                                    if (showBuildingName)
                                    {
                                        path = Path.Combine(Utils.GetSafeDirName(reportBuilding.Name), Utils.GetSafeDirName(zone.Name), Utils.GetSafeDirName(snapshot.Name), Utils.GetSafeDirName(el.Name), Utils.GetSafeFileName(name + ".png"));
                                    }
                                    else
                                    {
                                        path = Path.Combine(Utils.GetSafeDirName(zone.Name), Utils.GetSafeDirName(snapshot.Name), Utils.GetSafeDirName(el.Name), Utils.GetSafeFileName(name + ".png"));
                                    }

                                    // For a duplicate path the first operation is kept; caching is
                                    // enabled only on the kept one, so the save step can copy its
                                    // image instead of rendering it again.
                                    if (!images.ContainsKey(path))
                                    {
                                        operation.EnableImageCaching();
                                        images.Add(path, operation);
                                    }
                                }

                                // Per-access-point images: one file for each checked band of each
                                // router with Model above zero, when the visualization is
                                // available for that band.
                                if (el.IsPerAccessPointRequested)
                                {
                                    foreach (Router router in s.Routers)
                                    {
                                        if (router.Model <= 0)
                                        {
                                            continue;
                                        }

                                        foreach (RouterBand ap in router.Bands)
                                        {
                                            if (!ap.IsChecked || !Painter.IsVisualizationAvailableForRouterBand(ap, el.Type))
                                            {
                                                continue;
                                            }

                                            keys = new List<RouterBand> { ap };
                                            if (isInBuilding)
                                            {
                                                keys = Painter.FilterAccessPoints(s, keys);
                                            }

                                            // FilterAccessPoints can remove the single band, in
                                            // which case no image is registered.
                                            if (0 < keys.Count)
                                            {
                                                path = Path.Combine(Utils.GetSafeDirName(reportBuilding.Name + " - " + zone.Name + " - " + snapshot.Name), Utils.GetSafeDirName(el.Name), Utils.GetSafeFileName($"{el.Name} - {ap.Bssid}.png"));
                                                // A null heatmap means this image is not part of the
                                                // PDF; it is written only to the Images folder and
                                                // is rendered at save time.
                                                operation = new RenderOperation(GetVisualizationImageBytes, s, keys, el.Type, m_AdvancedReport.AccessPointMarkerTypeCurrent, m_AdvancedReport.AreShownAPs, m_AdvancedReport.AreShownOtherFloorAPs, m_AdvancedReport.IsAccessPointMarkerNameVisible, new Size(1200, 800), null);
                                                if (!images.ContainsKey(path))
                                                {
                                                    images.Add(path, operation);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        zone.Add(snapshot);
                    }

                    reportBuilding.Add(zone);
                }
            }
            finally
            {
                // Runs on success, failure or cancellation: it turns caching off, detaches the
                // walls handler and disposes every registered operation.
                ResetBackgroundCache();
                // dispose images
                foreach (RenderOperation op in images.Values)
                {
                    op.Dispose();
                }
            }

            // The PDF is opened only if it was written and the setting asks for it, after all
            // cleanup is done.
            if (pathToOpen != null && AppSettings.Default.IsOpeningReportRequested)
            {
                App.Navigator.RunFile(pathToOpen);
            }
        }

        /// <summary>
        /// Exports the current visualization type of the current zone's current snapshot as a
        /// one-heatmap PDF. Markers are shown on this and other floors whenever the marker type is
        /// not None. Caching is off here, so the image is rendered with a null background.
        /// </summary>
        private void DoQuickExport(Project project, string filepath)
        {
            Snapshot s = project.ZoneCurrent.SnapshotCurrent;
            VisualizationType type = AppSettings.Default.PredictiveVisualizationTypeCurrent;

            SingleHeatmap heatmap = new SingleHeatmap();
            heatmap.ProjectName = project.Name;
            heatmap.ZoneName = project.ZoneCurrent.Name;
            heatmap.SnapshotName = project.ZoneCurrent.SnapshotCurrent.Name;
            heatmap.Name = VisualizationTypeUtils.Format(type);
            heatmap.ParameterType = VisualizationTypeHelpers.GetParameterType(type);
            // The operation renders at a 1200 by 800 fit and is invoked by the report creator
            // while it builds the PDF.
            RenderOperation operation = new RenderOperation(GetVisualizationImageBytes, s, null, type, AppSettings.Default.AccessPointMarkerTypeCurrent, AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None, AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None, AppSettings.Default.IsAccessPointMarkerTitleVisible, new Size(1200, 800), heatmap);
            heatmap.MapRenderOperation = operation;

            if (!BasePainter.GetIsActualDataScaleActive(type))
            {
                BitmapSource legendBS = BasePainter.DrawLegendImageForReport(type, null);
                heatmap.MapLegend = new ImageData(bytes: ImageManagement.GetImageBytes(legendBS, ImageManagement.ImageFormat.Png, App.Debug), width: legendBS.PixelWidth, height: legendBS.PixelHeight);
                foreach (Models.Reports.Data.Property prop in ProjectExporter.GetPropertiesFor(type: type, actualRange: null))
                {
                    heatmap.Add(prop);
                }
            }

            var options = new QuickReportOptions(ReportType.Planning);
            options.IsNetworkTableVisible = true;

            LicenseType licenseType = App.KeyActivator.License.CurrentLicenseType;
            options.IsAppReferenceVisible = licenseType != LicenseType.Free
                                            && licenseType != LicenseType.Unknown;

            // Uses m_Cts.Token, set by GoNextCommand before the wait starts; the file is written
            // only if the export was not cancelled.
            byte[] buffer = App.ReportCreator.CreateQuickReport(heatmap, options, m_Cts.Token);
            if (m_Cts != null && !m_Cts.IsCancellationRequested)
            {
                File.WriteAllBytes(filepath, buffer);
                if (AppSettings.Default.IsOpeningReportRequested)
                {
                    App.Navigator.RunFile(filepath);
                }
            }

            // The heatmap is disposed after the bytes have been written.
            heatmap.Dispose();
        }

        /// <summary>
        /// Renders the current snapshot directly through Painter, with or without a legend and with
        /// no fit, and saves the PNG. Cancellation is checked only after rendering finishes, so a
        /// cancel stops the write but not the render.
        /// </summary>
        private void DoOnlyHeatmapExport(Project project, string filepath, bool isLegendIncluded)
        {
            VisualizationType type = AppSettings.Default.PredictiveVisualizationTypeCurrent;
            Snapshot s = project.ZoneCurrent.SnapshotCurrent;
            BitmapSource bitmap = isLegendIncluded
                ? Painter.GetVisualizationWithLegendImage(
                    snapshot: s,
                    projectViewModel: m_Project,
                    type: type,
                    accessPoints: null,
                    markerType: AppSettings.Default.AccessPointMarkerTypeCurrent,
                    showMarkers: AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None,
                    showMarkersOtherFloors: AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None,
                    isNameMarker: AppSettings.Default.IsAccessPointMarkerTitleVisible,
                    fit: null)
                : Painter.GetVisualizationImage(
                    snapshot: s,
                    projectViewModel: m_Project,
                    type: type,
                    accessPoints: null,
                    markerType: AppSettings.Default.AccessPointMarkerTypeCurrent,
                    showMarkers: AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None,
                    showMarkersOtherFloors: AppSettings.Default.AccessPointMarkerTypeCurrent != AccessPointMarkerType.None,
                    isNameMarker: AppSettings.Default.IsAccessPointMarkerTitleVisible,
                    fit: null,
                    heatmap: null,
                    background: null);
            if (m_Cts != null && !m_Cts.IsCancellationRequested)
            {
                File.WriteAllBytes(filepath, ImageManagement.GetImageBytes(image: bitmap, format: ImageManagement.ImageFormat.Png, debug: App.Debug));
                if (AppSettings.Default.IsOpeningReportRequested)
                {
                    App.Navigator.RunFile(filepath);
                }
            }
        }

        /// <summary>
        /// Render callback used by every RenderOperation. With caching enabled it finds the zone
        /// view model whose Prototype is the snapshot's parent and takes the shared background from
        /// it; otherwise the background is null. It returns PNG bytes with the pixel size.
        /// </summary>
        private ImageData GetVisualizationImageBytes(Snapshot snapshot, List<RouterBand> accessPoints, VisualizationType type, AccessPointMarkerType markerType, bool showMarkers, bool showMarkersOtherFloors, bool isNameMarker, Size? fit, HeatmapBase heatmap = null)
        {
            BitmapSource background = null;
            if (m_IsBackgroundCachingEnabled)
            {
                // First throws InvalidOperationException if no zone view model wraps the
                // snapshot's parent zone.
                var zone = m_Project.Zones.First(z => z.Prototype == (Zone)snapshot.Parent);
                background = GetExportBackground(((Zone)snapshot.Parent).Map.Image, zone.MapViewPlanningElement.Walls, AppSettings.Default.IsMapVisible, AppSettings.Default.IsWallsVisible, fit);
            }

            BitmapSource bitmap = Painter.GetVisualizationImage(snapshot, m_Project, type, accessPoints, markerType: markerType, showMarkers, showMarkersOtherFloors, isNameMarker, fit, heatmap, background);
            return new ImageData(bytes: ImageManagement.GetImageBytes(bitmap, ImageManagement.ImageFormat.Png, App.Debug), width: bitmap.PixelWidth, height: bitmap.PixelHeight);
        }

        /// <summary>
        /// Single-entry cache: the background is rebuilt when nothing is cached or any of the six
        /// key parts differ (source and walls compared by reference). Three heatmaps of one map at
        /// the same fit share one background; a different map replaces it.
        /// </summary>
        private BitmapSource GetExportBackground(BitmapSource source, MapViewAggregationElement walls, bool isMapVisible, bool isWallsVisible, Size? fit)
        {
            if (m_ExportBackground == null || source != m_ExportBackgroundSource || walls != m_ExportBackgroundWalls
                || m_ExportBackgroundFit != fit || m_ExportBackgroundIsMapVisible != isMapVisible || m_ExportBackgroundIsWallsVisible != isWallsVisible)
            {
                // Clearing first detaches the handler on the previous walls before the cache is
                // pointed at new ones.
                ClearBackgroundCache();
                m_ExportBackground = Painter.CreateExportBackground(source, walls, isMapVisible, isWallsVisible, fit);
                m_ExportBackgroundSource = source;
                m_ExportBackgroundWalls = walls;
                m_ExportBackgroundFit = fit;
                m_ExportBackgroundIsMapVisible = isMapVisible;
                m_ExportBackgroundIsWallsVisible = isWallsVisible;
                if (isWallsVisible)
                {
                    // Only a background that shows walls depends on them, so only then does a
                    // walls change drop the cache.
                    walls.Invalidated += ExportBackgroundWalls_Invalidated;
                }
            }

            return m_ExportBackground;
        }

        /// <summary>
        /// Turns caching off and empties the cache; used at the start and end of an advanced export
        /// and in Dispose.
        /// </summary>
        private void ResetBackgroundCache()
        {
            m_IsBackgroundCachingEnabled = false;
            ClearBackgroundCache();
        }

        /// <summary>
        /// Empties the cache and detaches the walls handler but leaves the enabled flag alone, so
        /// the next GetExportBackground call rebuilds the background.
        /// </summary>
        private void ClearBackgroundCache()
        {
            if (m_ExportBackgroundWalls != null)
            {
                m_ExportBackgroundWalls.Invalidated -= ExportBackgroundWalls_Invalidated;
            }

            m_ExportBackground = null;
            m_ExportBackgroundSource = null;
            m_ExportBackgroundWalls = null;
            m_ExportBackgroundFit = null;
            m_ExportBackgroundIsMapVisible = false;
            m_ExportBackgroundIsWallsVisible = false;
        }

        private void ExportBackgroundWalls_Invalidated(object sender, EventArgs args)
        {
            // walls changed, forcing the background to be recreated on the next call to GetExportBackground()

            ClearBackgroundCache();
        }

        /// <summary>
        /// Forwards only IsOpeningReportRequested, so a bound checkbox follows the setting when it
        /// is changed elsewhere.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.IsOpeningReportRequested):
                        RaisePropertyChangedEvent(nameof(IsOpeningReportRequested));
                        break;
                }
            }
        }

        /// <summary>
        /// Progress events can come from a worker thread; they are re-sent synchronously through
        /// Dispatcher.Invoke so the wait view is touched only on the UI thread. Events are ignored
        /// unless an advanced export's wait view is active.
        /// </summary>
        private void ReportCreator_ReportProgressChanged(object sender, ReportProgressChangedEventArgs args)
        {
            if (Thread.CurrentThread != App.Current.Dispatcher.Thread)
            {
                App.Current.Dispatcher.Invoke(new ReportProgressChangedEventHandler(ReportCreator_ReportProgressChanged), sender, args);
                return;
            }

            if (m_WaitViewModel != null)
            {
                // ProgressPercentage is a fraction here: 0.375 gives Continue(37) and a bar value
                // of 37.5.
                TimeSpan time = m_TimeEvaluator.Continue((int)(100.0 * args.ProgressPercentage));
                string remain;
                // The remaining time uses as many components as it needs: 1 h 5 min 3 s gives
                // three, 4 min 10 s gives two, and 45 s gives one.
                if (time.Hours != 0)
                {
                    remain = string.Format(Doc.Text_ThreeComponentTimeRemaining, time.Hours, time.Minutes, time.Seconds);
                }
                else if (time.Minutes != 0)
                {
                    remain = string.Format(Doc.Text_TwoComponentTimeRemaining, time.Minutes, time.Seconds);
                }
                else
                {
                    remain = string.Format(Doc.Text_OneComponentTimeRemaining, time.Seconds);
                }

                // The description grows with the available detail: zone, then zone / snapshot,
                // then zone / snapshot / heatmap.
                m_WaitViewModel.Description = args.Zone == null
                    ? string.Empty
                    : args.Snapshot == null
                        ? args.Zone.Name
                        : args.Heatmap == null
                            ? args.Zone.Name + " / " + args.Snapshot.Name
                            : args.Zone.Name + " / " + args.Snapshot.Name + " / " + args.Heatmap.Name;
                // Without a building, the message shows finalizing when there is no zone and no
                // time left, overall progress when there is no zone, single-zone text when Total
                // is 1, and otherwise current of total.
                if (args.Building == null)
                {
                    m_WaitViewModel.Message = args.Zone == null
                        ? time.TotalSeconds <= 0
                            ? Doc.Text_AdvancedExportFinalizing
                            : string.Format(Doc.Text_AdvancedExportProgress, remain)
                        : args.Zone.Total == 1
                            ? string.Format(Doc.Text_AdvancedExportZoneProgress, remain)
                            : string.Format(Doc.Text_AdvancedExportZonesProgress, args.Zone.Current, args.Zone.Total, remain);
                }
                else
                {
                    // The building prefix is skipped when requested, and the other-zones pseudo
                    // building counts zones rather than levels.
                    string buildingProgress = args.HideBuildingPrefix ? string.Empty : string.Format(Doc.Text_AdvancedExportBuildingPrefix, args.Building.Current, args.Building.Total);
                    string floorText = args.Building.Name.Equals(Doc.Report_OtherZones) ? Doc.Text_AdvancedExportZonesInBuildingProgress : Doc.Text_AdvancedExportLevelsProgress;
                    m_WaitViewModel.Message = args.Zone == null
                        ? time.TotalSeconds <= 0
                            ? Doc.Text_AdvancedExportFinalizing
                            : string.Format(Doc.Text_AdvancedExportProgress, remain)
                        : args.Zone.Total == 1
                            ? string.Format(Doc.Text_AdvancedExportZoneProgress, remain)
                            : string.Format(floorText, args.Zone.Current, args.Zone.Total, remain);
                    if (args.Building == null && args.Zone == null && 0 < time.TotalSeconds)
                    {
                        m_WaitViewModel.Message = Doc.Text_AdvancedExportFinalizing;
                    }
                    else
                    {
                        m_WaitViewModel.Message = buildingProgress + m_WaitViewModel.Message;
                    }

                    // The building name is prefixed to the description built above.
                    m_WaitViewModel.Description = args.Building.Name + " / " + m_WaitViewModel.Description;
                }

                // The first progress event switches the wait view from indeterminate to a
                // percentage bar.
                m_WaitViewModel.IsIndeterminateProgress = false;
                m_WaitViewModel.ProgressPercentage = 100.0 * args.ProgressPercentage;
            }
        }

        #endregion
    }
}
