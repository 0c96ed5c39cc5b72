using JetBrains.Annotations;
using System;
using BaseFramework.Exceptions;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Defines a two-dimensional rectangular zone within the project with its own scale, containing tools for defining and managing snapshots of Wi-Fi networks within.
    /// </summary>
    public class Zone : ZoneBase, IDisposable
    {
        private bool m_IsDisposed;
        private double m_DataPointRadius;

        /// <summary>
        /// Gets the project the zone belongs to.
        /// </summary>
        [NotNull]
        [PublicAPI]
        public new Project Parent => base.Parent as Project;

        /// <summary>
        /// Gets or sets the snapshot which is current within the zone.
        /// </summary>
        [CanBeNull]
        [PublicAPI]
        public new Snapshot SnapshotCurrent
        {
            get => base.SnapshotCurrent as Snapshot;
            set => base.SnapshotCurrent = value;
        }

        /// <summary>
        /// Gets or sets a value indicating the radius of data points on the measurement heatmaps within the zone.
        /// </summary>
        [PublicAPI]
        public double DataPointRadius
        {
            get => m_DataPointRadius;
            set
            {
                // Illegal values throw before any state changes; equal values are ignored so no
                // change event or timestamp is raised.
                if (Constraints.IsDataPointRadiusLegal(value))
                {
                    if (m_DataPointRadius != value)
                    {
                        m_DataPointRadius = value;
                        RaisePropertyChangedEvent();
                        // The notification is raised first and the change time is stamped
                        // afterwards.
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
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <param name="parent">Project the zone is created for.</param>
        /// <param name="name">Initial zone name.</param>
        public Zone([NotNull] Project parent, string name)
            : base(parent, name)
        {
            m_IsDisposed = false;
            // New zones start with a data point radius of 1.
            m_DataPointRadius = 1d;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class by cloning a prototype.
        /// </summary>
        /// <param name="parent">Project the cloned zone will be created for.</param>
        /// <param name="prototype">Prototype zone which state will be copied in a created instance.</param>
        /// <param name="ending">String that should be attached to prototype's name to form a name for new one.</param>
        public Zone([NotNull] Project parent, [NotNull] Zone prototype, [CanBeNull] string ending = null)
            : base(parent, prototype, ending)
        {
            m_IsDisposed = false;
            // Reads the prototype's field directly, so the radius is copied without going through
            // validation or change notification.
            m_DataPointRadius = prototype.m_DataPointRadius;
        }

        /// <summary>
        /// Disposes the zone after all actions are done.
        /// </summary>
        public override void Dispose()
        {
            // The flag only guards this class's part of disposal; base disposal runs on every
            // call.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <inheritdoc />
        public override Projects.SnapshotBase CreateSnapshot(string name)
        {
            return new Snapshot(this, name);
        }

        /// <inheritdoc />
        public override Projects.SnapshotBase CreateSnapshot(Projects.SnapshotBase prototype, string ending = null)
        {
            // The cast throws InvalidCastException if the prototype is not a Snapshot.
            return new Snapshot(this, (Snapshot)prototype, ending);
        }
    }
}
