using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Heatmaps.Shapes;

#pragma warning disable CA1001

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Defines a virtual building which consists of floors contained within a project.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Building : Notifying, IDisposable
    {
        private readonly ProjectBase m_Parent;
        private bool m_IsDisposed;
        private bool m_IsContained;
        private string m_Description;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;
        private bool m_IsCompleted;

        /// <summary>
        /// Gets a project the building belongs to.
        /// </summary>
        public ProjectBase Parent => m_Parent;

        /// <summary>
        /// Gets a value indicating whether the building is contained by the project it belongs to.
        /// </summary>
        public bool IsContained
        {
            get => m_IsContained;
            internal set
            {
                if (m_IsContained != value)
                {
                    m_IsContained = value;
                    RaisePropertyChangedEvent();
                }
            }
        }
        
        /// <summary>
        /// Gets a scope containing building names used within the project.
        /// </summary>
        public LorlaTo.Base.Entities.StringScope NameScope => m_Parent.BuildingNameScope;

        /// <summary>
        /// Gets or sets a building's name value.
        /// </summary>
        public string Name
        {
            // The name lives in the parent's scope, so it stays unique across the project's
            // buildings until Dispose releases it.
            get => m_Parent.BuildingNameScope.Get(this);
            set
            {
                if (Naming.IsLegal(value, Naming.Rule.Building))
                {
                    if (!m_Parent.BuildingNameScope.IsEquals(this, value))
                    {
                        m_Parent.BuildingNameScope.Set(this, value);
                        RaisePropertyChangedEvent();
                        MarkAsChanged(DateTime.UtcNow);
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets an arbitrary string describing the building.
        /// </summary>
        public string Description
        {
            get => m_Description;
            set
            {
                if (Constraints.IsDescriptionLegal(value))
                {
                    if (m_Description != value)
                    {
                        m_Description = value;
                        RaisePropertyChangedEvent();
                        MarkAsChanged(DateTime.UtcNow);
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a time when the building was created.
        /// </summary>
        public DateTime CreationTime
        {
            get => m_CreationTime;
            set
            {
                if (Constraints.IsTimeLegal(value))
                {
                    if (m_CreationTime != value)
                    {
                        m_CreationTime = value;
                        RaisePropertyChangedEvent();
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a time when the building's state was changed the last time,
        /// i.e. the date and time of the last modification.
        /// </summary>
        public DateTime ChangingTime
        {
            get => m_ChangingTime;
            set
            {
                if (Constraints.IsTimeLegal(value))
                {
                    if (m_ChangingTime != value)
                    {
                        m_ChangingTime = value;
                        RaisePropertyChangedEvent();
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value);
                }
            }
        }

        /// <summary>
        /// Gets a list of building's floors.
        /// </summary>
        public IList<ZoneBase> Floors
        {
            // This is computed on each access and returns a new sorted copy. Adding to or removing
            // from this list does not change the building; use Insert and Remove instead.
            get { return m_Parent.Zones.Where(o => o.Building == this).OrderBy(o => o.Floor).ToList(); }
        }

        /// <summary>
        /// Gets a value indicating whether or not all the floors within the building are aligned.
        /// </summary>
        public bool IsAligned
        {
            // The lowest floor is the reference for alignment, so it is skipped. A building with
            // zero or one floor counts as aligned.
            get { return Floors.Skip(1).All(o => o.IsAligned); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Building"/> class.
        /// </summary>
        /// <param name="parent">Project the building is created for.</param>
        /// <param name="name">Initial building name.</param>
        public Building(ProjectBase parent, string name)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            var now = DateTime.UtcNow;

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            // Naming.Revise adjusts the requested name against the names already taken in the
            // scope, so two buildings never share a name.
            m_Parent.BuildingNameScope.Set(this, Naming.Revise(name, m_Parent.BuildingNameScope.GetIllegalStrings(this), true, null, false, Naming.Rule.Building));
            m_Description = string.Empty;
            m_CreationTime = now;
            // Creation and change times start equal and come from the same UTC instant.
            m_ChangingTime = now;
            m_IsCompleted = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Building"/> class by cloning a prototype.
        /// </summary>
        /// <param name="parent">Project the cloned building will be created for.</param>
        /// <param name="prototype">Prototype building which state will be copied in a created instance.</param>
        /// <param name="ending">String that should be attached to prototype's name to form a name for new one.</param>
        public Building(ProjectBase parent, Building prototype, string ending = null)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            // The ending is appended only when one is supplied, to tell the copy apart from its
            // prototype.
            m_Parent.BuildingNameScope.Set(this, Naming.Revise(prototype.Name, m_Parent.BuildingNameScope.GetIllegalStrings(this), true, ending, ending != null, Naming.Rule.Building));
            m_Description = prototype.m_Description;
            // Times are copied from the prototype, so a clone keeps the original history rather
            // than the clone time.
            m_CreationTime = prototype.m_CreationTime;
            m_ChangingTime = prototype.m_ChangingTime;
            m_IsCompleted = false;
        }

        /// <summary>
        /// Disposes the building after all actions are done.
        /// It releases the building's name within the project.
        /// Any other action with the building will fail.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Frees the name so a later building can reuse it.
                m_Parent.BuildingNameScope.Remove(this);
                m_IsDisposed = true;
            }
        }
        
        /// <summary>
        /// Marks a moment when building creation is completed.
        /// After the call to this method, it signals the building about its state being changed and entitles it to take measures against that.
        /// </summary>
        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }

        /// <summary>
        /// Marks the building as changed changed at the specified time.
        /// Calling this signal the building about its state being changed and entitles it to take measures against that.
        /// </summary>
        public void MarkAsChanged(DateTime time)
        {
            // Before completion, changes do not update ChangingTime. When not contained, the
            // change is also not reported to the project.
            if (m_IsCompleted)
            {
                ChangingTime = time;
                if (m_IsContained)
                {
                    m_Parent.MarkAsChanged(time);
                }
            }
        }

        /// <summary>
        /// Gets a maximum possible number from the list of building's floors.
        /// </summary>
        /// <returns>The maximum possible floor number.</returns>
        public int GetMaxFloorNumber()
        {
            // Starts at 0, so a building with no floors, or with only negative floor numbers,
            // returns 0.
            var maxFloor = 0;
            foreach (var floor in Floors)
            {
                if (maxFloor < floor.Floor)
                {
                    maxFloor = floor.Floor;
                }
            }

            return maxFloor;
        }

        /// <summary>
        /// Inserts specified floor within building at the specified index, moving all the floors above a level upwards.
        /// </summary>
        /// <param name="index">Index at which the floor should be inserted.</param>
        /// <param name="zone">Zone that should be inserted.</param>
        public void Insert(int index, ZoneBase zone)
        {
            // The accepted range is 0 to Count + 1. For example, with 3 floors an index up to 4 is
            // allowed, which can leave a gap in the floor numbers.
            if ((index < 0) || (Floors.Count + 1 < index))
            {
                throw new ParameterException(nameof(index), index);
            }

            if ((zone == null) || (zone.Parent != m_Parent))
            {
                throw new ParameterException(nameof(zone), zone);
            }

            // Floors at or above the index are shifted up first, so the index becomes free for the
            // new zone. With floors 0, 1, 2 and index 1, they become 0, 2, 3.
            foreach (var floor in Floors)
            {
                if (index <= floor.Floor)
                {
                    floor.Floor++;
                }
            }

            zone.Floor = index;
            zone.Building = this;
            // The inserted floor and the floor now above it lose their alignment, because each
            // floor's alignment is relative to its neighbour.
            zone.IsAligned = false;
            zone.AlignOffset = new Point(0.0, 0.0);

            // This runs after Building and Floor are set, so the upper floor is found in the new
            // layout.
            var upper = zone.GetUpperOrDefault();
            if (upper != null)
            {
                upper.IsAligned = false;
                upper.AlignOffset = new Point(0.0, 0.0);
            }
        }

        /// <summary>
        /// Removes specified floor from the building and moves all the floors above the floor one level downwards.
        /// </summary>
        /// <param name="zone">Layer that should be removed.</param>
        public void Remove(ZoneBase zone)
        {
            if ((zone == null) || (zone.Parent != m_Parent))
            {
                throw new ParameterException(nameof(zone), zone);
            }

            // A zone that does not belong to this building is ignored without error.
            var index = Floors.IndexOf(zone);
            if (index != -1)
            {
                // The upper neighbour is found before the zone is detached, so it is the floor
                // that was above the removed one.
                var upper = zone.GetUpperOrDefault();
                if (upper != null)
                {
                    upper.IsAligned = false;
                    upper.AlignOffset = new Point(0.0, 0.0);
                }

                zone.IsAligned = false;
                zone.AlignOffset = new Point(0.0, 0.0);

                zone.Building = null;
                zone.Floor = 0;

                // Floors is re-read after detaching the zone, so only the remaining floors at or
                // above the freed index move down by one.
                foreach (var floor in Floors)
                {
                    if (index <= floor.Floor)
                    {
                        floor.Floor--;
                    }
                }
            }
        }

        /// <summary>
        /// Clears all heatmaps saved within floor snapshots.
        /// </summary>
        public void ClearAllHeatmapValues()
        {
            // All three heatmap types (classic, raster and rays) are cleared for every snapshot on
            // every floor.
            foreach (var floor in Floors)
            {
                foreach (var snapshot in floor.Snapshots)
                {
                    snapshot.ClearClassicHeatmapValues();
                    snapshot.ClearRasterHeatmapValues();
                    snapshot.ClearRaysHeatmapValues();
                }
            }
        }

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).AndNamed("Name", Name);
        }
    }
}
