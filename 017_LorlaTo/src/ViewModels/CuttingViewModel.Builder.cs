/*
 * Lets the user edit a zone's cutting outline on the map and write it back to the zone's
 * prototype. The constructor seeds a MapViewCuttingTool with the prototype's stored points scaled
 * into map coordinates. The command properties forward to the tool's points and history. Apply
 * scales the points back and stores them, while Cancel drops the edits. Both clear the history,
 * detach the target element, turn IsEnabled off and raise their event. InterruptIfEnabled lets
 * other code close an active cutting session before doing something else. The tool's right-click
 * requests are handled here until Dispose unsubscribes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Must be disposed to detach from the cutting tool's right-click event, which the constructor
    /// subscribes to.
    /// </summary>
    public class CuttingViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        private readonly ZoneBaseViewModel m_Parent;
        private readonly MapViewCuttingTool m_CuttingTool;
        private bool m_IsEnabled;

        public event EventHandler Applied;
        public event EventHandler Cancelled;

        public ZoneBaseViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public MapViewCuttingTool CuttingTool
        {
            get
            {
                return m_CuttingTool;
            }
        }

        public Boolean IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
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
        /// The value lives in the cutting tool, not here. Change notification is raised only when
        /// the value is set through this property.
        /// </summary>
        public CuttingToolType CuttingToolTypeCurrent
        {
            get
            {
                return m_CuttingTool.CuttingToolTypeCurrent;
            }
            set
            {
                if (m_CuttingTool.CuttingToolTypeCurrent != value)
                {
                    m_CuttingTool.CuttingToolTypeCurrent = value;
                    RaisePropertyChangedEvent("CuttingToolTypeCurrent");
                }
            }
        }

        /// <summary>
        /// Each read builds a new command from the local action and availability check, and both
        /// delegate to the tool's history.
        /// </summary>
        public ICommand UndoCommand
        {
            get
            {
                return Cmd.Create(Undo, CanUndo);

                void Undo()
                {
                    m_CuttingTool.History.Undo();
                }

                Boolean CanUndo()
                {
                    return m_CuttingTool.History.CanUndo;
                }
            }
        }

        public ICommand RedoCommand
        {
            get
            {
                return Cmd.Create(Redo, CanRedo);

                void Redo()
                {
                    m_CuttingTool.History.Redo();
                }

                Boolean CanRedo()
                {
                    return m_CuttingTool.History.CanRedo;
                }
            }
        }

        public ICommand ApplyCommand
        {
            get
            {
                return Cmd.Create(Apply, CanDo);

                // Tool points are divided by MapScale to get prototype coordinates, which reverses
                // the constructor's multiplication. For example, with MapScale 2 the tool point
                // (100, 40) is stored as (50, 20). The cutting is stored and marked changed before
                // the history is reset and the session is closed, and Applied is raised last.
                void Apply()
                {
                    m_Parent.Prototype.Cutting = new Cutting(m_CuttingTool.Points.Select(o => new LorlaTo.Core.Heatmaps.Point(o.X / m_Parent.Prototype.MapScale, o.Y / m_Parent.Prototype.MapScale)));
                    m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                    m_CuttingTool.History.Reset();
                    m_CuttingTool.TargetElement = null;
                    IsEnabled = false;

                    OnApplied(EventArgs.Empty);
                }

                // Apply is always available, so InterruptIfEnabled's Yes branch always applies.
                Boolean CanDo()
                {
                    return true;
                }
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return Cmd.Create(Reset, CanReset);

                void Reset()
                {
                    m_CuttingTool.ClearPoints();
                }

                Boolean CanReset()
                {
                    return m_CuttingTool.Points.Count > 0;
                }
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return Cmd.Create(Cancel, CanDo);

                // Steps the history Backward before Reset. The stored prototype cutting is never
                // touched here, only the tool's state.
                void Cancel()
                {
                    m_CuttingTool.History.Backward();
                    m_CuttingTool.History.Reset();
                    m_CuttingTool.TargetElement = null;
                    IsEnabled = false;

                    OnCancelled(EventArgs.Empty);
                }

                Boolean CanDo()
                {
                    return true;
                }
            }
        }

        public ICommand RemovePointCommand
        {
            get
            {
                return Cmd.Create<Object>(RemovePoint, CanRemovePoint);

                // The parameter must be a boxed Int32 within 0 to Points.Count - 1. Null, other
                // types and out-of-range indexes do nothing.
                void RemovePoint(Object parameter)
                {
                    if (parameter is Int32 index)
                    {
                        if ((0 <= index) && (index < m_CuttingTool.Points.Count))
                        {
                            m_CuttingTool.RemovePoint(index);
                        }
                    }
                }

                // Uses the same range check as RemovePoint, so the command is disabled for any
                // parameter it would ignore.
                Boolean CanRemovePoint(Object parameter)
                {
                    if (parameter is Int32 index)
                    {
                        if (0 <= index)
                        {
                            return (index < m_CuttingTool.Points.Count);
                        }
                    }
                    return false;
                }
            }
        }

        public CuttingViewModel(ZoneBaseViewModel parent)
        {
            if (parent == null)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            // Points are scaled by MapScale into map coordinates. This is the inverse of the
            // division done in Apply.
            m_CuttingTool = new MapViewCuttingTool(m_Parent.Prototype.Cutting.Points.Select(o => new Point(o.X * m_Parent.Prototype.MapScale, o.Y * m_Parent.Prototype.MapScale)));
            m_IsEnabled = false;

            m_CuttingTool.PosRightRequested += CuttingTool_PosRightRequested;
        }

        /// <summary>
        /// Idempotent: the flag keeps a second call from unsubscribing twice.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_CuttingTool.PosRightRequested -= CuttingTool_PosRightRequested;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns true when cutting is no longer active, or was never active. With undoable edits
        /// the user is asked first: Yes applies and No cancels. Any other dialog result returns
        /// false and leaves cutting enabled. With no undoable edits the session is cancelled
        /// without asking.
        /// </summary>
        public Boolean InterruptIfEnabled()
        {
            Boolean retval;
            if (m_IsEnabled)
            {
                if (m_CuttingTool.History.CanUndo)
                {
                    switch (Root.Default.Router.OpenDgBox(DgBox.GetExitCuttingPromptViewModel()))
                    {
                        case DgBoxButtonResult.Yes:
                            retval = ApplyCommand.CanExecute(null);
                            if (retval)
                            {
                                ApplyCommand.Execute(null);
                            }
                            break;
                        case DgBoxButtonResult.No:
                            retval = CancelCommand.CanExecute(null);
                            if (retval)
                            {
                                CancelCommand.Execute(null);
                            }
                            break;
                        default:
                            retval = false;
                            break;
                    }
                }
                else
                {
                    retval = CancelCommand.CanExecute(null);
                    if (retval)
                    {
                        CancelCommand.Execute(null);
                    }
                }
            }
            else
            {
                retval = true;
            }
            return retval;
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
        /// Ignores senders that are not a MapViewCuttingTool.
        /// </summary>
        private void CuttingTool_PosRightRequested(Object sender, MapViewCuttingTool.RequestPosEventArgs args)
        {
            if (sender is MapViewCuttingTool mapViewCuttingTool)
            {
                switch (mapViewCuttingTool.CuttingToolTypeCurrent)
                {
                    case CuttingToolType.Hand:
                        // An index of -1 opens no menu. Otherwise the grandparent view model gets
                        // the point index and target position and shows its map context menu.
                        if (args.Index != -1)
                        {
                            m_Parent.Parent.MapViewContextMenuElement = args.Index;
                            m_Parent.Parent.MapViewContextMenuPosition = args.Target;
                            m_Parent.Parent.IsMapViewContextMenuVisible = true;
                        }
                        break;
                    case CuttingToolType.Polyline:
                        // Set through the property rather than on the tool so that bindings see
                        // the switch back to Hand mode.
                        CuttingToolTypeCurrent = CuttingToolType.Hand;
                        break;
                    default:
                        // n/a
                        break;
                }
            }
        }
    }
}
