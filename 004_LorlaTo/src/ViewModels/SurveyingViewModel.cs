/*
 * Turns clicks on a map view into survey data points. A left click on a region starts a scan at
 * that position, and a successful result is added through the snapshot's undo history, together
 * with checked BSSIDs and aliases for access points the snapshot had not seen before. Clicks on
 * stored or current points, and right clicks on regions, open a context menu whose element decides
 * which point commands can run: a bare Point, or a (Point, bool) tuple. Relocation takes two
 * steps: a command stores the origin on the tool, and the next region click moves the point there.
 * IsScanning is set for the whole awaited scan and blocks the point, undo and redo commands, while
 * scan manager events are marshalled to the UI thread, filtered by the "Survey" context and
 * answered with dialogs that set the user's decision.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Sounds;
using LorlaTo.Controls.Survey;
using Point = System.Windows.Point;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// View model for creating survey data points on a map view.
    /// </summary>
    public class SurveyingViewModel : ViewModel, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Is Dispose() already called
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Snapshot view model
        /// </summary>
        private readonly SnapshotViewModel m_Parent;

        /// <summary>
        /// Map view tool to display survey elements on
        /// </summary>
        private readonly MapViewSurveyTool m_Tool;

        /// <summary>
        /// Builds the ScanOptions for each scan in CreateDataPoint from the chosen active scan
        /// target and the hidden SSID detection flag. The constructor stores it as given.
        /// </summary>
        private readonly SurveyScanOptionsFactory m_ScanOptionsFactory;

        /// <summary>
        /// Scanning flag
        /// </summary>
        private bool m_IsScanning;

        /// <summary>
        /// Active part of the scanning flag
        /// </summary>
        private bool m_IsActiveScanBegins;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Snapshot view model
        /// </summary>
        public SnapshotViewModel Parent
        {
            // Handlers and commands go three Parent steps up from here to reach
            // MapViewContextMenuElement and ShowMapViewContextMenu.
            get { return m_Parent; }
        }

        /// <summary>
        /// Map view tool to display survey elements on
        /// </summary>
        public MapViewSurveyTool Tool
        {
            get { return m_Tool; }
        }

        /// <summary>
        /// Scanning flag
        /// </summary>
        public bool IsScanning
        {
            get { return m_IsScanning; }
            // The setter raises the change notification only when the value actually changes, so
            // CreateDataPoint can write it freely without causing repeated UI updates.
            private set
            {
                if (m_IsScanning != value)
                {
                    m_IsScanning = value;
                    RaisePropertyChangedEvent(nameof(IsScanning));
                }
            }
        }

        /// <summary>
        /// Active part of the scanning flag
        /// </summary>
        public bool IsActiveScanBegins
        {
            get { return m_IsActiveScanBegins; }
            // Written only by the progress handler on the dispatcher thread and reset at the start
            // of each scan. The handler compares against the field, so the marker flips once per
            // change of stage.
            private set
            {
                if (m_IsActiveScanBegins != value)
                {
                    m_IsActiveScanBegins = value;
                    RaisePropertyChangedEvent(nameof(IsActiveScanBegins));
                }
            }
        }

        #endregion Public properties

        #region Commands

        /// <summary> Create data point ICommand. </summary>
        public ICommand CreateDataPointCommand
        {
            get
            {
                // Do repeats the Can checks itself, so executing it during a scan, or with any
                // element other than a bare Point, does nothing. The element is cleared before the
                // scan starts, so Can reports false afterwards and the same menu cannot start a
                // second scan.
                void Do()
                {
                    if (m_IsScanning == false)
                    {
                        if (m_Parent.Parent.Parent.MapViewContextMenuElement is Point point)
                        {
                            m_Parent.Parent.Parent.MapViewContextMenuElement = null;
                            CreateDataPoint(point);
                        }
                    }
                }

                // A (Point, bool) tuple is not a Point, so this command stays disabled when the
                // menu was opened on a stored or current data point. It is enabled only for a
                // region right click, which stores the bare position.
                bool Can() => m_IsScanning == false && m_Parent.Parent.Parent.MapViewContextMenuElement is Point;

                // Cmd.Create is called on every read of this property, with the local functions
                // capturing this instance.
                return Cmd.Create(Do, Can);
            }
        }

        /// <summary> Cancel scan ICommand. </summary>
        public ICommand CancelScanCommand
        {
            get
            {
                void Do() => App.ScanManagement.Cancel();

                // Enabled only between the start and end of the scan awaited in CreateDataPoint.
                // The other commands are disabled for that span.
                bool Can() => m_IsScanning;

                return Cmd.Create(Do, Can);
            }
        }

        /// <summary> Relocate data point ICommand. </summary>
        public ICommand RelocateDataPointCommand
        {
            get
            {
                void Do()
                {
                    if (m_IsScanning == false)
                    {
                        // The positional pattern matches only a two-item tuple whose second item
                        // is true, which the click handlers store for a click on a stored data
                        // point. The (Point, false) tuple stored for the point under a running
                        // scan does not match.
                        if (m_Parent.Parent.Parent.MapViewContextMenuElement is (Point p, true))
                        {
                            m_Parent.Parent.Parent.MapViewContextMenuElement = null;
                            // Only the origin is stored here. The move itself happens in
                            // EndDataPointRelocation on the next left or right click on a region.
                            BeginDataPointRelocation(p);
                        }
                    }
                }

                bool Can()
                    => m_IsScanning == false && m_Parent.Parent.Parent.MapViewContextMenuElement is (Point, true);

                return Cmd.Create(Do, Can);
            }
        }

        /// <summary> Remove data point ICommand. </summary>
        public ICommand RemoveDataPointCommand
        {
            get
            {
                void Do()
                {
                    if (m_IsScanning == false)
                    {
                        // Same tuple rule as relocation: only a menu opened on a stored data point
                        // can remove it. Clearing the element first makes Can false afterwards.
                        if (m_Parent.Parent.Parent.MapViewContextMenuElement is (Point p, true))
                        {
                            m_Parent.Parent.Parent.MapViewContextMenuElement = null;
                            RemoveDataPoint(p);
                        }
                    }
                }

                bool Can()
                    => m_IsScanning == false && m_Parent.Parent.Parent.MapViewContextMenuElement is (Point, true);

                return Cmd.Create(Do, Can);
            }
        }

        /// <summary> Undo command </summary>
        public ICommand UndoCommand
        {
            get
            {
                // Undo and redo act on the prototype's history, which also receives the creation,
                // relocation and removal entries this class pushes.
                void Do() => m_Parent.Prototype.History.Undo();

                // Disabled during a scan, so the history cannot move between the start of a scan
                // and the moment AddDataPointToSnapshot pushes its result.
                bool Can() => m_IsScanning == false && m_Parent.Prototype.History.CanUndo;

                return Cmd.Create(Do, Can);
            }
        }

        /// <summary> Redo command </summary>
        public ICommand RedoCommand
        {
            get
            {
                void Do() => m_Parent.Prototype.History.Redo();

                bool Can() => m_IsScanning == false && m_Parent.Prototype.History.CanRedo;

                return Cmd.Create(Do, Can);
            }
        }

        #endregion Commands

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyingViewModel" /> class.
        /// </summary>
        /// <param name="parent"> Snapshot view model </param>
        /// <param name="tool"> Map view tool to display survey elements on </param>
        /// <param name="scanOptionsFactory"> Factory of the options of the scan taken at a data point </param>
        /// <exception cref="ParameterException"> Thrown if parent is null </exception>
        /// <exception cref="ParameterException"> Thrown if tool is null </exception>
        public SurveyingViewModel(SnapshotViewModel parent, MapViewSurveyTool tool, SurveyScanOptionsFactory scanOptionsFactory)
        {
            // Every command and handler dereferences parent and tool, so a null one is rejected
            // here instead of failing at first use.
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            if (tool == null)
                throw new ParameterException(nameof(tool), tool);

            m_IsDisposed = false;
            m_Parent = parent;
            m_Tool = tool;
            m_ScanOptionsFactory = scanOptionsFactory;

            // Both flags start false, so cancel starts disabled and the other commands depend only
            // on the menu element and the history.
            m_IsScanning = false;
            m_IsActiveScanBegins = false;

            // These handlers keep this instance referenced by the tool until Dispose removes them.
            // Scan manager handlers are attached only inside CreateDataPoint.
            m_Tool.PosLeftRequested += Tool_PosLeftRequested;
            m_Tool.PosRightRequested += Tool_PosRightRequested;
        }

        #endregion Construction

        #region Public methods

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // The flag turns a second Dispose into a no-op. Scan manager handlers need no removal
            // here because CreateDataPoint detaches them right after each scan.
            if (m_IsDisposed == false)
            {
                m_Tool.PosRightRequested -= Tool_PosRightRequested;
                m_Tool.PosLeftRequested -= Tool_PosLeftRequested;

                m_IsDisposed = true;
            }
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Start creating a new survey point and an active or passive scan at once
        /// </summary>
        /// <param name="position"> position to create data point at </param>
        public async void CreateDataPoint(Point position)
        {
            // The feature gate is asked about the count the snapshot would reach with this point;
            // for example, 5 stored points are passed as 6. A false answer returns before any
            // state changes, so IsScanning stays false and the tool is untouched.
            if (App.Features.DataPointCreation(true, m_Parent.Prototype.Parent.Parent.IsSample, m_Parent.Prototype.DataPointCount + 1) == false)
                return;

            // IsScanning is set before the first await, so from here until the end of the method a
            // left click no longer starts a scan and the create command is refused.
            // IsActiveScanBegins is reset so the progress handler starts from the passive stage.
            IsScanning = true;
            IsActiveScanBegins = false;

            // For the duration of the scan, creation on the tool is switched off and the marker is
            // started at the click position. Both are completed or interrupted after the await,
            // and creation is re-enabled on both outcomes.
            m_Tool.IsDataPointCreationEnabled = false;
            m_Tool.SurveyElement.ScanMarkerElement.Start(position);
            // The route element is optional. When present, it receives the position as its current
            // data point, and that is cleared again if the scan is interrupted.
            if (m_Tool.SurveyElement.DataRouteElement != null)
                m_Tool.SurveyElement.DataRouteElement.CurrentDataPoint = position;

            // The prototype's active scan target is used only when the active scan feature allows
            // it for this project, judged with its sample flag. Otherwise
            // ActiveScanTarget.Disabled is passed.
            ScanOptions options = m_ScanOptionsFactory.Create(
                App.Features.ActiveScan(false, m_Parent.Prototype.Parent.Parent.IsSample)
                    ? m_Parent.Prototype.ActiveScanTargetCurrent
                    : ActiveScanTarget.Disabled,
                App.Features.HiddenSsidDetection(false));

            // The handlers are attached just around this scan and removed right after it, so
            // events from the shared scan manager reach this instance only while its own scan
            // runs.
            App.ScanManagement.ScanProgressChanged += ScanManagement_ScanProgressChanged;
            App.ScanManagement.ScanInterrupted += ScanManagement_ScanInterrupted;
            ScanResult result = await App.ScanManagement.DoScan(options);
            App.ScanManagement.ScanInterrupted -= ScanManagement_ScanInterrupted;
            App.ScanManagement.ScanProgressChanged -= ScanManagement_ScanProgressChanged;
            // A null result takes the interruption branch. Any other result becomes a stored data
            // point.
            if (result != null)
            {
                m_Tool.SurveyElement.ScanMarkerElement.Complete();

                // The new point gets route 0, the click position converted to the heatmap point
                // type, and the UTC time at completion, and then goes through the undo history
                // along with any related changes.
                AddDataPointToSnapshot(new DataPoint(
                                           m_Parent.Prototype,
                                           0,
                                           new Core.Heatmaps.Shapes.Point(position.X, position.Y),
                                           DateTime.UtcNow,
                                           result));

                // Raised only on success, after AddDataPointToSnapshot has pushed the change.
                OnDataPointCreated(EventArgs.Empty);

                // Play sound
                if (AppSettings.Default.IsSoundsEnabled)
                    AppSounds.PlaySurveyScanSuccess();

                // Show context menu if it is shown at the same position when data point received
                if (this.Parent.Parent.Parent.MapViewContextMenuElement is ITuple { Length: 2 } pair
                    && pair[0] is Point menuPosition
                    && pair[1] is bool isDataPoint)
                {
                    // For example, a menu opened on the scanning marker at (120, 80) holds ((120,
                    // 80), false). After success it becomes ((120, 80), true), which enables
                    // relocate and remove for the now stored point. A bare Point from a region
                    // right click is not a two-item tuple and is left alone.
                    if (menuPosition == position && isDataPoint == false)
                    {
                        // Reopen data point options context menu
                        this.Parent.Parent.Parent.MapViewContextMenuElement = (menuPosition, true);
                    }
                }
            }
            else
            {
                // Interrupt
                m_Tool.SurveyElement.ScanMarkerElement.Interrupt();
                // Clears the current point that was set on the route element before the scan, so
                // no position stays marked for a point that was never stored.
                if (m_Tool.SurveyElement.DataRouteElement != null)
                    m_Tool.SurveyElement.DataRouteElement.CurrentDataPoint = null;
            }

            // Reached on both success and interruption. Re-enabling creation and clearing
            // IsScanning reopens left-click scanning and the commands gated on the flag.
            m_Tool.IsDataPointCreationEnabled = true;
            IsScanning = false;

            // Signals that command Can results may have changed, since IsScanning and possibly the
            // menu element were updated in this method.
            Cmd.RaiseCanExecuteChangedEvent();
        }

        /// <summary>
        /// Append new survey data to snapshot
        /// </summary>
        /// <param name="point"> New survey data point </param>
        private void AddDataPointToSnapshot(DataPoint point)
        {
            // Every change caused by one scan is collected here and pushed as a single history
            // entry, so the point and the checked BSSIDs and aliases it introduced are undone
            // together. A null old point marks an addition, just as RemoveDataPoint's null new
            // point marks a removal.
            List<IUndoRedoElement> changes = new()
                                             {
                                                 new ChangeDataPointUndoRedoElement(m_Parent.Prototype, null, point)
                                             };

            // Check if any new access points found in that scan and add them to project database, just once (not for each data point)

            // Find new access points in this point
            List<AccessPointScanResult> newAccessPoints = new();
            // An access point counts as new when the prototype has no description keyed by its
            // BSSID. The SSID plays no part in this test.
            foreach (AccessPointScanResult ap in point.ScanResult.Registry.Values)
            {
                if (this.m_Parent.Prototype.AccessPointDescriptions.ContainsKey(ap.Bssid) == false)
                    newAccessPoints.Add(ap);
            }

            // Receives only new access points whose SSID matches a stored profile. Each such BSSID
            // maps to true.
            Dictionary<Mac, bool> bssidsChecked = new();

            // Check and add to active if it is already known
            List<string> storedProfiles;
            // Any exception while reading profiles is swallowed and treated like a missing adapter
            // manager. A failing WLAN service then only skips the checked-BSSID step, and the scan
            // result is still kept.
            try
            {
                storedProfiles = App.WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles();
            }
            catch (Exception)
            {
                storedProfiles = null;
            }

            if (storedProfiles != null)
            {
                // Starts at the number of BSSIDs already checked and grows with each accepted one,
                // so the feature gate sees a running total. For example, 3 already checked plus
                // two matches asks for 4 and then 5.
                int checksCounter = this.m_Parent.Prototype.CheckedBssids.Count;
                foreach (AccessPointScanResult ap in newAccessPoints)
                {
                    // Both conditions must hold: List.Contains finds the SSID in the stored
                    // profiles as an exact string, and the access point view feature allows one
                    // more checked BSSID. A refusal skips only that access point, and the loop
                    // continues.
                    if (storedProfiles.Contains(ap.Ssid) && App.Features.AccessPointView(
                                                             false,
                                                             this.m_Parent.Prototype.Parent.Parent.IsSample,
                                                             checksCounter + 1))
                    {
                        bssidsChecked.Add(ap.Bssid, true);
                        checksCounter++;
                    }
                }
            }

            // The checked-BSSID change is added only when at least one BSSID qualified, so an
            // empty change never reaches the history.
            if (bssidsChecked.Count > 0)
                changes.Add(new ChangeSnapshotCheckedBssidsUndoRedoElement(
                                m_Parent.Prototype,
                                new ReadOnlyDictionary<Mac, bool>(bssidsChecked)));

            // Set BSSID aliases stored in the default alias storage if any
            Dictionary<Mac, string> bssidAliases = new();
            // Aliases come from the default alias storage and are applied to the project two
            // Parent steps above the prototype, not to the snapshot. Access points without a
            // stored alias are skipped.
            foreach (AccessPointScanResult ap in newAccessPoints)
            {
                if (App.AliasManagement.AliasStorageDefault.TryGet(ap.Bssid, out string alias))
                    bssidAliases.Add(ap.Bssid, alias);
            }

            if (bssidAliases.Count > 0)
                changes.Add(new ChangeProjectAliasesUndoRedoElement(
                                m_Parent.Prototype.Parent.Parent,
                                new ReadOnlyDictionary<Mac, string>(bssidAliases)));

            // A lone change is pushed as it is. Two or three changes are wrapped in one
            // AggregateUndoRedoElement, with the data point change always first.
            m_Parent.Prototype.History.Do(changes.Count == 1 ? changes[0] : new AggregateUndoRedoElement(changes.ToArray()));
        }

        /// <summary>
        /// Start data point relocation
        /// </summary>
        /// <param name="position"> Position to relocate data point from </param>
        private void BeginDataPointRelocation(Point position)
        {
            // While this flag is set, the click handlers send the next region click, left or
            // right, to EndDataPointRelocation and open no data point menus.
            m_Tool.IsDataPointRelocatingEnabled = true;
            m_Tool.DataPointForRelocation = position;
        }

        /// <summary>
        /// Continue data point relocation
        /// </summary>
        /// <param name="position"> Position to relocate data point to </param>
        private void EndDataPointRelocation(Point position)
        {
            // Nothing happens unless an origin was stored by BeginDataPointRelocation. In that
            // case relocation mode is left as it is.
            if (m_Tool.DataPointForRelocation is { } origin)
            {
                Core.Heatmaps.Shapes.Point p = new(origin.X, origin.Y);
                // Stored points are matched by exact position equality. SingleOrDefault yields
                // null when none matches and throws when two points share the origin.
                DataPoint dataPoint = m_Parent.Prototype.DataPoints.SingleOrDefault(x => x.Position == p);
                if (dataPoint != null)
                {
                    // Relocation is recorded as replacing the old point with a copy that keeps its
                    // route, time and scan result and takes only the new position, so undo
                    // restores the original place.
                    m_Parent.Prototype.History.Do(new ChangeDataPointUndoRedoElement(
                                                      m_Parent.Prototype,
                                                      dataPoint,
                                                      new DataPoint(
                                                          m_Parent.Prototype,
                                                          dataPoint.Route,
                                                          new Core.Heatmaps.Shapes.Point(position.X, position.Y),
                                                          dataPoint.Time,
                                                          dataPoint.ScanResult)));
                }

                // Relocation mode ends even when no point was found at the origin, so the tool
                // leaves that mode whichever way the lookup turned out.
                m_Tool.DataPointForRelocation = null;
                m_Tool.IsDataPointRelocatingEnabled = false;
            }
        }

        /// <summary>
        /// Remove data point from the project
        /// </summary>
        /// <param name="position"> Data point position </param>
        private void RemoveDataPoint(Point position)
        {
            // The WPF point is converted to the heatmap point type so it can be compared with
            // stored positions. Removal is recorded with null as the new point, so undo brings the
            // point back.
            Core.Heatmaps.Shapes.Point p = new(position.X, position.Y);
            DataPoint dataPoint = m_Parent.Prototype.DataPoints.SingleOrDefault(x => x.Position == p);
            if (dataPoint != null)
            {
                m_Parent.Prototype.History.Do(new ChangeDataPointUndoRedoElement(m_Parent.Prototype, dataPoint, null));
            }
        }

        #endregion Internal methods

        #region Event processing

        /// <summary>
        /// Occurs when new data point is added
        /// </summary>
        public event EventHandler DataPointCreated;

        /// <summary>
        /// Call DataPointCreated subscribers
        /// </summary>
        /// <param name="args"> Event arguments </param>
        private void OnDataPointCreated(EventArgs args) => DataPointCreated?.Invoke(this, args);

        /// <summary>
        /// Process left mouse click on a map view
        /// </summary>
        /// <param name="sender"> Event source </param>
        /// <param name="args"> Event arguments </param>
        private void Tool_PosLeftRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
        {
            // The property pattern casts the sender and also requires surveying to be enabled on
            // it. Events from a tool with surveying off, or from any other sender, are ignored.
            if (sender is MapViewSurveyTool { IsSurveyingEnabled: true } tool)
            {
                switch (args.Type)
                {
                    // Survey related targets
                    case MapViewSurveyTool.PosType.UnmeasuredRegion:
                    // A left click on any region finishes a pending relocation there. Otherwise it
                    // starts a scan directly, without a menu, unless a scan is already running, in
                    // which case the click is dropped.
                    case MapViewSurveyTool.PosType.MeasuredRegion:
                        // Data point create/relocate operation
                        if (tool.IsDataPointRelocatingEnabled)
                            EndDataPointRelocation(args.Origin);
                        else if (IsScanning == false)
                            CreateDataPoint(args.Origin);
                        break;
                    // A click on a stored point opens its menu with (point, true), enabling
                    // relocate and remove. If the tag is not a Point, the menu gets a null
                    // element, which enables none of the point commands.
                    case MapViewSurveyTool.PosType.DataPoint:
                        if (tool.IsDataPointRelocatingEnabled == false)
                            Parent.Parent.Parent.ShowMapViewContextMenu(
                                args.Target,
                                args.Tag is Point point ? (object)(point, true) : null);
                        break;
                    // The point under a running scan is marked false, so relocate and remove stay
                    // disabled for it. CreateDataPoint switches it to true if the scan succeeds
                    // while this menu is still open.
                    case MapViewSurveyTool.PosType.CurrentDataPoint:
                        if (tool.IsDataPointRelocatingEnabled == false)
                            Parent.Parent.Parent.ShowMapViewContextMenu(
                                args.Target,
                                args.Tag is Point point ? (object)(point, false) : null);
                        break;
                }
            }
        }

        /// <summary>
        /// Process right mouse click on a map view
        /// </summary>
        /// <param name="sender"> Event source </param>
        /// <param name="args"> Event arguments </param>
        private void Tool_PosRightRequested(object sender, MapViewSurveyTool.RequestPosEventArgs args)
        {
            if (sender is MapViewSurveyTool { IsSurveyingEnabled: true } tool)
            {
                switch (args.Type)
                {
                    // Survey related targets
                    case MapViewSurveyTool.PosType.UnmeasuredRegion:
                    case MapViewSurveyTool.PosType.MeasuredRegion:
                        // A right click on a region ends a pending relocation the same way a left
                        // click does. Otherwise it opens a menu with the bare position as its
                        // element, which is what enables CreateDataPointCommand. There is no
                        // IsScanning check here because that command's Can already refuses during
                        // a scan.
                        if (tool.IsDataPointRelocatingEnabled)
                            EndDataPointRelocation(args.Origin);
                        else
                            Parent.Parent.Parent.ShowMapViewContextMenu(args.Target, args.Origin);
                        break;
                    // Stored and current data points are handled exactly as for a left click.
                    case MapViewSurveyTool.PosType.DataPoint:
                        if (tool.IsDataPointRelocatingEnabled == false)
                            Parent.Parent.Parent.ShowMapViewContextMenu(
                                args.Target,
                                args.Tag is Point point ? (object)(point, true) : null);
                        break;
                    case MapViewSurveyTool.PosType.CurrentDataPoint:
                        if (tool.IsDataPointRelocatingEnabled == false)
                            Parent.Parent.Parent.ShowMapViewContextMenu(
                                args.Target,
                                args.Tag is Point point ? (object)(point, false) : null);
                        break;
                }
            }
        }

        /// <summary>
        /// Handle ScanManagement events
        /// </summary>
        /// <param name="sender"> Event source </param>
        /// <param name="args"> Event arguments </param>
        private void ScanManagement_ScanProgressChanged(
            object sender,
            ScenarioProgressChangedEventArgs<ScanProgressChangedDetails> args)
        {
            // Scan manager events may arrive off the UI thread. The handler re-invokes itself
            // synchronously through the dispatcher and returns, so the code below runs only on the
            // dispatcher thread. With no current application, the event is dropped.
            if (Thread.CurrentThread != Application.Current?.Dispatcher.Thread)
            {
                Application.Current?.Dispatcher.Invoke(
                    new ScenarioProgressChangedEventHandler<ScanProgressChangedDetails>(
                        this.ScanManagement_ScanProgressChanged),
                    sender,
                    args);
                return;
            }

            // Events from scans started with another context are ignored.
            if (args.Details.Context is string s && s == "Survey")
            {
                // The marker flips only when the active-scan stage changes, so repeated progress
                // reports with the same value do not toggle it back and forth.
                if (m_IsActiveScanBegins != args.Details.Progress.IsActiveScanBegins)
                {
                    IsActiveScanBegins = args.Details.Progress.IsActiveScanBegins;

                    m_Tool.SurveyElement.ScanMarkerElement.Flip();
                }
            }
        }

        /// <summary>
        /// Handle ScanManagement events
        /// </summary>
        /// <param name="sender"> Event source </param>
        /// <param name="args"> Event arguments </param>
        private void ScanManagement_ScanInterrupted(
            object sender,
            ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails> args)
        {
            // Callback given only to the geolocation dialog: it opens the privacy location
            // settings and returns false.
            bool OpenSettings(object context)
            {
                App.Navigator.SetPrivacyLocation();

                // Stop any callback handling
                return false;
            }

            // Dispatcher.Invoke is synchronous, and args is the same object, so the UserDecision
            // written by the dispatcher-thread call is already set when this call returns to the
            // scan manager.
            if (Thread.CurrentThread != Application.Current?.Dispatcher.Thread)
            {
                Application.Current?.Dispatcher.Invoke(
                    new ScenarioInterruptedEventHandler<UserDecisionType, ScanInterruptedDetails>(this.ScanManagement_ScanInterrupted),
                    sender,
                    args);
                return;
            }

            // The fail sound plays before the error switch, so it sounds for every error type in
            // this context, including None.
            if (args.Details.Context is string s && s == "Survey")
            {
                if (AppSettings.Default.IsSoundsEnabled)
                    AppSounds.PlaySurveyScanFail();

                // Each case maps the dialog button to args.UserDecision. In most of them, Left
                // confirms, MiddleRight aborts and opens a feedback report, and any other button
                // aborts.
                switch (args.Details.Error)
                {
                    // No error: UserDecision keeps whatever value the scan manager gave it.
                    case ScanErrorType.None:
                        break;
                    case ScanErrorType.Unknown:
                        switch (App.Navigator.Alert(DgBox.GetScanUnknownErrorViewModel()))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            // Besides aborting, MiddleRight opens the feedback report built for
                            // the running application version.
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Abort;

                                // Show reporter
                                App.Navigator.Report(
                                    Core.Diagnostics.Report.CreateFeedbackReport(App.Version));

                                break;
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    case ScanErrorType.ServiceDisabled:
                        switch (App.Navigator.Alert(DgBox.GetScanServiceDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Abort;

                                // Show reporter
                                App.Navigator.Report(
                                    Core.Diagnostics.Report.CreateFeedbackReport(App.Version));

                                break;
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    // Here every button other than Middle confirms, including any unlisted one,
                    // which is the reverse of the neighbouring cases where unknown buttons abort.
                    // This dialog alone receives OpenSettings as its callback.
                    case ScanErrorType.GeolocationDisabled:
                        switch (App.Navigator.Alert(
                                    DgBox.GetScanGeolocationDisabledErrorViewModel(OpenSettings, null)))
                        {
                            default:
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.Middle:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    case ScanErrorType.NoAdaptersFound:
                        // Same button mapping as the unknown error case, with a dialog specific to
                        // the missing adapters.
                        switch (App.Navigator.Alert(DgBox.GetScanNoAdaptersFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Abort;

                                // Show reporter
                                App.Navigator.Report(
                                    Core.Diagnostics.Report.CreateFeedbackReport(App.Version));

                                break;
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    case ScanErrorType.AdapterNotFound:
                        switch (App.Navigator.Alert(DgBox.GetScanAdapterNotFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Abort;

                                // Show reporter
                                App.Navigator.Report(
                                    Core.Diagnostics.Report.CreateFeedbackReport(App.Version));

                                break;
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    case ScanErrorType.AdapterDisabled:
                        switch (App.Navigator.Alert(DgBox.GetScanAdapterDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Abort;

                                // Show reporter
                                App.Navigator.Report(
                                    Core.Diagnostics.Report.CreateFeedbackReport(App.Version));

                                break;
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    case ScanErrorType.ConnectionFailed:
                        // The dialog names the SSID being actively scanned. Middle ignores the
                        // failure. MiddleRight also ignores it and removes that network from the
                        // active scan selection, and if no target type remains, an info dialog
                        // reports that active scan is disabled. Any other button leaves
                        // UserDecision unchanged, since this switch has no default.
                        switch (App.Navigator.Alert(
                                    DgBox.GetScanConnectionFailedErrorViewModel(
                                        args.Details.Progress.ActiveScanSsidCurrent)))
                        {
                            case DgBoxButtonResult.Left:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.Middle:
                                args.UserDecision = UserDecisionType.Ignore;
                                break;
                            case DgBoxButtonResult.MiddleRight:
                                args.UserDecision = UserDecisionType.Ignore;
                                this.m_Parent.ActiveScanTypeSelector.ExcludeNetwork(
                                    args.Details.Progress.ActiveScanSsidCurrent);
                                if (this.m_Parent.ActiveScanTypeSelector.ActiveScanTypeCurrent ==
                                    ActiveScanTargetType.Disabled)
                                {
                                    // Notify that active scan is disabled
                                    App.Navigator.Alert(DgBox.GetActiveScanDisabledInfoViewModel());
                                }

                                break;
                        }

                        break;
                    case ScanErrorType.SpeedTestFailed:
                        // The dialog is chosen by the speed test type that failed, and the iperf
                        // variants also pass the error message. In each, Left confirms, Middle
                        // ignores, and Right ignores and sets IsRememberNeeded. A test type that
                        // matches none of the six branches gets no dialog.
                        if (args.Details.Progress.ActiveScanTestTypeCurrent == ActiveScanSpeedTestType.HttpDownload)
                        {
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanHttpDownloadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent)))
                            {
                                // Written first but, as in any switch, taken only when no case
                                // matches. It leaves the handler at once, without setting a
                                // decision.
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    // Right differs from Middle only by setting IsRememberNeeded
                                    // on the args as well.
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }
                        else if (args.Details.Progress.ActiveScanTestTypeCurrent ==
                                 ActiveScanSpeedTestType.HttpUpload)
                        {
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanHttpUploadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent)))
                            {
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }
                        else if (args.Details.Progress.ActiveScanTestTypeCurrent
                              == ActiveScanSpeedTestType.IperfTcpDownload)
                        {
                            // The iperf dialogs receive args.Details.Message along with the SSID,
                            // unlike the two HTTP variants above.
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanIperfTcpDownloadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent,
                                            args.Details.Message)))
                            {
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }
                        else if (args.Details.Progress.ActiveScanTestTypeCurrent
                              == ActiveScanSpeedTestType.IperfTcpUpload)
                        {
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanIperfTcpUploadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent,
                                            args.Details.Message)))
                            {
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }
                        else if (args.Details.Progress.ActiveScanTestTypeCurrent
                              == ActiveScanSpeedTestType.IperfUdpDownload)
                        {
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanIperfUdpDownloadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent,
                                            args.Details.Message)))
                            {
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }
                        else if (args.Details.Progress.ActiveScanTestTypeCurrent
                              == ActiveScanSpeedTestType.IperfUdpUpload)
                        {
                            switch (App.Navigator.Alert(
                                        DgBox.GetScanIperfUdpUploadSpeedTestFailedErrorViewModel(
                                            args.Details.Progress.ActiveScanSsidCurrent,
                                            args.Details.Message)))
                            {
                                default: return;
                                case DgBoxButtonResult.Left:
                                    args.UserDecision = UserDecisionType.Confirm;
                                    break;
                                case DgBoxButtonResult.Middle:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    break;
                                case DgBoxButtonResult.Right:
                                    args.UserDecision = UserDecisionType.Ignore;
                                    args.IsRememberNeeded = true;
                                    break;
                            }
                        }

                        // Reached after any speed test branch that did not return through its
                        // default case.
                        break;
                    // A failure to disconnect after the active scan continues without asking and
                    // without a dialog, though the fail sound has already played.
                    case ScanErrorType.DisconnectionFailed:
                        args.UserDecision = UserDecisionType.Ignore;
                        break;
                }
            }
        }

        #endregion Event processing
    }
}
