/*
 * Lets the user edit polygon cutting areas on a map through a MapViewCuttingTool, for either the
 * parent zone's heatmap cuttings or its overlap cuttings. The constructor reads the stored
 * cuttings, multiplies them by the map scale into tool coordinates, and subscribes to three tool
 * events, which Dispose unsubscribes. Apply writes the tool's areas back divided by the scale,
 * marks the prototype changed, resets the history, detaches the tool and raises Applied. Cancel
 * does the same detaching after History.Backward and raises Cancelled. Right clicks in hand mode
 * store the clicked area, vertex or position in the grandparent's context-menu state, and the
 * removal commands take that stored element as their parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Controls;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class CuttingViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Selects which cutting list is edited, the caption and the exit prompt. Numbering starts
        /// at 1, so default(CuttingType) is 0 and the constructor rejects it through
        /// Enum.IsDefined.
        /// </summary>
        public enum CuttingType
        {
            Visualization = 1,
            Overlap,
        }

        #region Fields

        private bool m_IsDisposed;
        /// <summary>
        /// Supplies Prototype (cutting lists, map scale, change marking), and through its own
        /// Parent holds the map-view context-menu state this class reads and writes.
        /// </summary>
        private readonly ZoneBaseViewModel m_Parent;
        private readonly MapViewCuttingTool m_CuttingTool;
        /// <summary>
        /// Starts true only for Overlap sessions. Apply and Cancel set it to false, and
        /// InterruptIfEnabled does nothing when it is false.
        /// </summary>
        private bool m_IsEnabled;

        /// <summary>
        /// Fixed at construction. Besides the list, caption and prompt, it decides whether a right
        /// click on empty space opens the context menu.
        /// </summary>
        private readonly CuttingType m_Type;

        #endregion

        #region Events

        public event EventHandler Applied;

        public event EventHandler Cancelled;

        #endregion

        #region Properties

        public ZoneBaseViewModel Parent => m_Parent;

        public MapViewCuttingTool CuttingTool => m_CuttingTool;

        public bool IsEnabled
        {
            get => m_IsEnabled;
            set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    RaisePropertyChangedEvent("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Proxies the tool's current mode. Changes made on the tool side are reported through
        /// CuttingTool_CuttingToolTypeCurrentChanged.
        /// </summary>
        public CuttingToolType CuttingToolTypeCurrent
        {
            get => m_CuttingTool.CuttingToolTypeCurrent;
            set
            {
                if (m_CuttingTool.CuttingToolTypeCurrent != value)
                {
                    m_CuttingTool.CuttingToolTypeCurrent = value;
                    RaisePropertyChangedEvent("CuttingToolTypeCurrent");
                }
            }
        }

        #region View-relevant -- for right click menu

        public bool IsRightClickOverPoint
        {
            get
            {
                // The right-click handler stores a ValueTuple<int, int> of (area, point) when a
                // vertex was hit. ValueTuple implements ITuple, so this pattern matches it.
                return m_Parent.Parent.MapViewContextMenuElement is ITuple tuple && tuple.Length == 2 &&
                       tuple[0] is int && tuple[1] is int;
            }
        }

        /// <summary>
        /// True for a bare area index and also for an (area, point) tuple, so a vertex menu can
        /// offer removing the whole area. Any other element gives false for both properties.
        /// </summary>
        public bool IsRightClickOverObject =>
            m_Parent.Parent.MapViewContextMenuElement is int ||
            m_Parent.Parent.MapViewContextMenuElement is ITuple tuple && tuple.Length == 2 && tuple[0] is int &&
            tuple[1] is int;

        #endregion

        #endregion

        #region Commands


        public string Caption
        {
            get
            {
                switch (m_Type)
                {
                    case CuttingType.Visualization:
                        return Doc.Text_CropHeatmapArea;
                    case CuttingType.Overlap:
                        return Doc.Text_OverlapCutout;
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Apply clears and refills the list returned here in place, so the edit lands directly on
        /// the prototype. An unknown type yields null, and Apply then writes nothing.
        /// </summary>
        private IList<Cutting> Cuttings
        {
            get
            {
                switch (m_Type)
                {
                    case CuttingType.Visualization:
                        return m_Parent.Prototype.Cuttings;
                    case CuttingType.Overlap:
                        return m_Parent.Prototype.Overlap.Cuttings;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        ///     Gets the command that will reverts the last cutting operation.
        /// </summary>
        public ICommand UndoCommand
        {
            get
            {
                // A new command is built on each get. It is disabled while a tool operation runs,
                // and the IsOperationInProgressChanged handler makes WPF query CanExecute again
                // when that changes.
                return Cmd.Create(
                    () => m_CuttingTool.History.Undo(),
                    () => m_CuttingTool.History.CanUndo && !m_CuttingTool.IsOperationInProgress);
            }
        }

        /// <summary>
        ///     Gets the command that will re-apply the last cutting operation that was reverted.
        /// </summary>
        public ICommand RedoCommand
        {
            get
            {
                return Cmd.Create(
                    () => m_CuttingTool.History.Redo(),
                    () => m_CuttingTool.History.CanRedo && !m_CuttingTool.IsOperationInProgress);
            }
        }

        /// <summary>
        ///     Gets the command that will apply the feature cutting mask to the parent zone.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                // Apply is always executable. InterruptIfEnabled therefore always applies when the
                // user picks Yes.
                bool CanDo()
                {
                    return true;
                }

                return Cmd.Create(() =>
                {
                    var p = Cuttings;
                    if (p != null)
                    {
                        // Tool coordinates are map coordinates times MapScale. With scale 2, a
                        // tool point (100, 40) is stored as (50, 20), and the constructor
                        // multiplies it back to (100, 40).
                        var scale = m_Parent.Prototype.MapScale;
                        // Clearing first ensures that areas removed in the tool disappear from
                        // storage. Every remaining tool area is then written, whatever its point
                        // count.
                        p.Clear();
                        foreach (var a in m_CuttingTool.Areas)
                        {
                            p.Add(new Cutting(
                                a.Points.Select(o =>
                                    new Core.Heatmaps.Shapes.Point(o.X / scale, o.Y / scale))));
                        }

                        m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                    }

                    // The history is reset after writing, so the applied state cannot be undone.
                    // Target and layer are cleared before Applied fires, so handlers see an ended
                    // session.
                    m_CuttingTool.History.Reset();
                    m_CuttingTool.TargetElement = null;
                    m_CuttingTool.CuttingLayer = null;
                    IsEnabled = false;
                    OnApplied(EventArgs.Empty);
                }, CanDo);
            }
        }

        /// <summary>
        ///     Gets the command that will resets the current cutting mask.
        /// </summary>
        public ICommand ResetCommand
        {
            // Only the first area is checked: Reset is available when that area has at least one
            // point.
            get { return Cmd.Create(() => m_CuttingTool.ClearPoints(), () => m_CuttingTool.Areas.Count > 0 && m_CuttingTool.Areas.First().Points.Count > 0); }
        }

        /// <summary>
        ///     Gets the command that will cancels the feature cutting.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                bool CanDo()
                {
                    return true;
                }

                return Cmd.Create(() =>
                {
                    // Backward runs before Reset, while the history entries still exist. Reset
                    // then discards them, and the tool is detached exactly as in Apply.
                    m_CuttingTool.History.Backward();
                    m_CuttingTool.History.Reset();
                    m_CuttingTool.TargetElement = null;
                    m_CuttingTool.CuttingLayer = null;
                    IsEnabled = false;
                    OnCancelled(EventArgs.Empty);
                }, CanDo);
            }
        }

        #region View-relevant

        public ICommand RemovePointCommand
        {
            get
            {
                return Cmd.Create<object>(
                    (object parameter) =>
                    {
                        // The area and point indexes must be in range, and the area must have more
                        // than three points. With 4 points, removal leaves 3. With 3, the call is
                        // ignored, so a polygon keeps at least three vertices. The check is
                        // repeated here because Execute can be called without CanExecute.
                        if (parameter is ITuple tuple && tuple.Length == 2 && tuple[0] is int && tuple[1] is int)
                        {
                            int area = (int)tuple[0];
                            int point = (int)tuple[1];
                            if (area >= 0 && area < m_CuttingTool.Areas.Count &&
                                point >= 0 && point < m_CuttingTool.Areas[area].Points.Count &&
                                m_CuttingTool.Areas[area].Points.Count > 3)
                            {
                                m_CuttingTool.RemovePoint(area, point);
                            }
                        }
                    },
                    (object parameter) =>
                    {
                        // Uses the same rule as the execute branch. Any parameter that is not an
                        // (int, int) tuple disables the command.
                        if (parameter is ITuple tuple && tuple.Length == 2 && tuple[0] is int && tuple[1] is int)
                        {
                            int area = (int)tuple[0];
                            int point = (int)tuple[1];
                            return area >= 0 && area < m_CuttingTool.Areas.Count &&
                                   point >= 0 && point < m_CuttingTool.Areas[area].Points.Count &&
                                   m_CuttingTool.Areas[area].Points.Count > 3;
                        }

                        return false;
                    });
            }
        }

        public ICommand RemoveObjectCommand
        {
            get
            {
                return Cmd.Create<object>(ExecuteRemoveObject, CanExecuteRemoveObject);
            }
        }

        #endregion

        #endregion

        #region .Construction

        /// <summary>
        /// Throws ParameterException for a null parent or an undefined type value.
        /// </summary>
        public CuttingViewModel(ZoneBaseViewModel parent, CuttingType type)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (!Enum.IsDefined(typeof(CuttingType), type))
            {
                throw new ParameterException("type", type);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Type = type;

            // Each stored cutting becomes one tool area scaled up by MapScale. Select is deferred,
            // so the scaled points are produced when the tool enumerates each area.
            List<IEnumerable<Point>> areas = new List<IEnumerable<Point>>();
            var cuttings = Cuttings;
            if (cuttings?.Count != 0)
            {
                double scale = m_Parent.Prototype.MapScale;
                foreach (var cutting in cuttings)
                {
                    areas.Add(cutting.Points.Select(o => new Point(o.X * scale, o.Y * scale)));
                }
            }

            m_CuttingTool = new MapViewCuttingTool(areas);
            // Overlap sessions start editable at once. Visualization sessions stay disabled until
            // IsEnabled is set from outside.
            m_IsEnabled = type == CuttingType.Overlap;

            m_CuttingTool.PosRightRequested += CuttingTool_PosRightRequested;
            m_CuttingTool.CuttingToolTypeCurrentChanged += CuttingTool_CuttingToolTypeCurrentChanged;
            m_CuttingTool.IsOperationInProgressChanged += CuttingTool_IsOperationInProgressChanged;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Only removes the three event subscriptions. Later calls are no-ops because of
        /// m_IsDisposed.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_CuttingTool.PosRightRequested -= CuttingTool_PosRightRequested;
                m_CuttingTool.CuttingToolTypeCurrentChanged -= CuttingTool_CuttingToolTypeCurrentChanged;
                m_CuttingTool.IsOperationInProgressChanged -= CuttingTool_IsOperationInProgressChanged;
                m_IsDisposed = true;
            }
        }

        #endregion

        /// <summary>
        ///     Asks the user either to apply cutting changes or to cancel if
        ///     cutting tool has any changes or does nothing if there are no any changes
        ///     and the cutting is currently enabled.
        /// </summary>
        /// <returns>Returns true if the cutting is not enabled or was applied or cancelled, false otherwise.</returns>
        public bool InterruptIfEnabled()
        {
            // History.CanUndo is used as the test for unsaved changes. With changes, the
            // type-specific prompt decides: Yes applies, Cancel cancels, and No returns false so
            // the session stays open. Without changes, the session is cancelled silently. When not
            // enabled, the result is true.
            if (m_IsEnabled)
            {
                if (m_CuttingTool.History.CanUndo)
                {
                    DgBoxButtonResult result;
                    switch (m_Type)
                    {
                        case CuttingType.Visualization:
                            result = App.Navigator.Alert(DgBox.GetExitCuttingPromptViewModel());
                            break;
                        case CuttingType.Overlap:
                            result = App.Navigator.Alert(DgBox.GetPredictiveExitFloorCutoutsViewModel());
                            break;
                        default:
                            // An unknown type is treated like the user choosing No.
                            result = DgBoxButtonResult.No;
                            break;
                    }

                    switch (result)
                    {
                        case DgBoxButtonResult.Yes:
                        {
                            bool canApply = ApplyCommand.CanExecute(null);
                            if (canApply)
                                ApplyCommand.Execute(null);
                            return canApply;
                        }
                        case DgBoxButtonResult.Cancel:
                        {
                            bool canCancel = CancelCommand.CanExecute(null);
                            if (canCancel)
                                CancelCommand.Execute(null);
                            return canCancel;
                        }
                        case DgBoxButtonResult.No:
                        default:
                            // The initial state will be restored when original viewmodel is closed.
                            // We do not have to do it ourselves. That would be redundant.
                            return false;
                    }
                }

                // There are no changes there, we can interrupt w/o asking for acknowledgement.
                bool canInterrupt = CancelCommand.CanExecute(null);
                if (canInterrupt)
                    CancelCommand.Execute(null);
                return canInterrupt;
            }

            return true;
        }

        private void OnApplied(EventArgs args)
        {
            Applied?.Invoke(this, args);
        }

        private void OnCancelled(EventArgs args)
        {
            Cancelled?.Invoke(this, args);
        }

        /// <summary>
        /// Mode changes made on the tool itself, not through the property setter, still reach
        /// bindings.
        /// </summary>
        private void CuttingTool_CuttingToolTypeCurrentChanged(object sender, EventArgs args)
        {
            RaisePropertyChangedEvent("CuttingToolTypeCurrent");
        }

        /// <summary>
        /// The tool's args use -1 for AreaIndex or PointIndex when nothing was hit. In Polyline or
        /// Rect mode, a right click does not open a menu. It switches the tool back to Hand
        /// instead.
        /// </summary>
        private void CuttingTool_PosRightRequested(object sender, MapViewCuttingTool.RequestPosEventArgs args)
        {
            if (sender is not MapViewCuttingTool cutTool)
            {
                // Should not happen.
                return;
            }

            // The following cutting cursor/mouse actions will not allow to process a right click
            // while there are some interactions in progress.
            switch (cutTool.CuttingToolTypeCurrent)
            {
                case CuttingToolType.Hand:
                {
                    if (args.AreaIndex != -1)
                    {
                        // A vertex hit stores an (area, point) tuple, and an area-only hit stores
                        // the area index. Element and position are set before the menu is made
                        // visible, and both view properties are then raised so the menu items
                        // reflect the new element.
                        m_Parent.Parent.MapViewContextMenuElement = args.PointIndex != -1
                            ? new ValueTuple<int, int>(args.AreaIndex, args.PointIndex)
                            : args.AreaIndex;
                        m_Parent.Parent.MapViewContextMenuPosition = args.Target;
                        m_Parent.Parent.IsMapViewContextMenuVisible = true;

                        RaisePropertyChangedEvent("IsRightClickOverPoint");
                        RaisePropertyChangedEvent("IsRightClickOverObject");

                        break;
                    }

                    // A right click on empty space opens the menu only in Overlap sessions. It
                    // stores the tool's Origin as the element, so both IsRightClickOver properties
                    // report false.
                    if (CuttingType.Overlap == m_Type)
                    {
                        m_Parent.Parent.MapViewContextMenuElement = args.Origin;
                        m_Parent.Parent.MapViewContextMenuPosition = args.Target;
                        m_Parent.Parent.IsMapViewContextMenuVisible = true;

                        RaisePropertyChangedEvent("IsRightClickOverPoint");
                        RaisePropertyChangedEvent("IsRightClickOverObject");
                    }

                    break;
                }
                case CuttingToolType.Polyline:
                case CuttingToolType.Rect:
                    CuttingToolTypeCurrent = CuttingToolType.Hand;
                    break;
            }
        }

        private void CuttingTool_IsOperationInProgressChanged(object sender, EventArgs e)
        {
            // Forces WPF to re-evaluate CanExecute, so Undo and Redo become enabled or disabled as
            // soon as an operation starts or ends.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Accepts either an area index or an (area, point) tuple and uses only the area part.
        /// Removing from a vertex's menu therefore deletes the whole area. Unlike point removal,
        /// this has no minimum area count.
        /// </summary>
        private void ExecuteRemoveObject(object parameter)
        {
            int? index = null;
            if (parameter is int ctxArea)
            {
                index = ctxArea;
            }
            else if (parameter is ITuple tuple && tuple.Length == 2 && tuple[0] is int area && tuple[1] is int)
            {
                index = area;
            }

            if (index.HasValue && 0 <= index.Value && index.Value < m_CuttingTool.Areas.Count)
            {
                m_CuttingTool.RemoveArea(index.Value);
            }
        }

        /// <summary>
        /// Mirrors ExecuteRemoveObject's parsing: any int or (int, int) tuple whose area index is
        /// within Areas enables the command.
        /// </summary>
        private bool CanExecuteRemoveObject(object parameter)
        {
            int? index = null;
            if (parameter is int ctxArea)
            {
                index = ctxArea;
            }
            else if (parameter is ITuple tuple && tuple.Length == 2 && tuple[0] is int area && tuple[1] is int)
            {
                index = area;
            }

            return index.HasValue && 0 <= index.Value && index.Value < m_CuttingTool.Areas.Count;
        }
    }
}
