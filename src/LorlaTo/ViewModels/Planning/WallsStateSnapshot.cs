using System;
using System.Collections.Generic;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///     Captures a snapshot of the state of walls, their geometry and joints.
    /// </summary>
    public sealed class WallsStateSnapshot
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="WallsStateSnapshot" /> class.
        /// </summary>
        public WallsStateSnapshot()
        {
            // The three lists are parallel per wall only by convention; nothing here checks that
            // they stay the same length.
            Walls = new List<Wall>();
            Geometry = new List<WallGeometry>();
            // Each entry maps a joined wall to an int whose meaning comes from Wall; the
            // dictionary key is the Wall object itself.
            Joints = new List<Dictionary<Wall, int>>();
        }

        /// <summary>
        ///     Gets the walls of the snapshot.
        /// </summary>
        /// <value>
        ///     The walls of the snapshot.
        /// </value>
        public List<Wall> Walls { get; }

        /// <summary>
        ///     Gets the walls' geometry of the snapshot.
        /// </summary>
        /// <value>
        ///     The walls' geometry of the snapshot.
        /// </value>
        public List<WallGeometry> Geometry { get; }

        /// <summary>
        ///     Gets the walls' joints of the snapshot.
        /// </summary>
        /// <value>
        ///     The walls' joints of the snapshot.
        /// </value>
        public List<Dictionary<Wall, int>> Joints { get; }
    }

    /// <summary>
    ///     Undoable element which restores the state of walls by unconditionally using <see cref="WallsStateSnapshot" />
    ///     instances.
    /// </summary>
    public sealed class WallsStateSnapshotUndoRedoElement : IUndoRedoElement, IDisposable
    {
        /// <summary>
        /// The zone does all restoring; this element only picks which snapshot to hand it.
        /// </summary>
        private readonly ZoneViewModel m_Zone;
        private readonly WallsStateSnapshot m_BeforeState;
        private readonly WallsStateSnapshot m_AfterState;
        private bool m_IsDisposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WallsStateSnapshotUndoRedoElement" /> class.
        /// </summary>
        /// <param name="zone">
        ///     The zone containing the walls.
        /// </param>
        /// <param name="beforeState">
        ///     The before state of the walls.
        /// </param>
        /// <param name="afterState">
        ///     The after state of the walls.
        /// </param>
        public WallsStateSnapshotUndoRedoElement(ZoneViewModel zone, WallsStateSnapshot beforeState, WallsStateSnapshot afterState)
        {
            m_Zone = zone;
            m_BeforeState = beforeState;
            m_AfterState = afterState;
            m_IsDisposed = false;
        }

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only sets the flag; the snapshots stay referenced until the element itself is
            // released.
            m_IsDisposed = true;
        }

        /// <summary>
        ///     Performs an action for adding the element to the <see cref="UndoRedoManager" />.
        /// </summary>
        public void Do()
        {
            // A disposed element is silently skipped rather than throwing, so an undo stack that
            // still holds it keeps working.
            if (m_IsDisposed == false)
            {
                // Redo applies the whole after snapshot, whatever the current state is, so any
                // edits made since are overwritten.
                m_Zone.RestoreWallsState(m_AfterState);
            }
        }

        /// <summary>
        ///     Performs an action for restoring the element.
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed == false)
            {
                // Undo likewise replaces the walls wholesale with the before snapshot instead of
                // reversing a single change.
                m_Zone.RestoreWallsState(m_BeforeState);
            }
        }
    }
}
