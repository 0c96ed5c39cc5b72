using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.Projects;
namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Defines a <see cref="ZoneBase"/> class for Survey purposes.
	/// </summary>
	public class Zone : ZoneBase, IHasParent<Project>
	{
		/// <summary>
		/// Indicates that we've disposed already.
		/// </summary>
		private bool  m_IsDisposed;

		/// <summary>
		/// Value of <see cref="DataPointRadius"/> property.
		/// </summary>
		private double m_DataPointRadius;

		/// <summary>
		/// Reference to parent <see cref="Project"/> object.
		/// </summary>
		public new Project Parent
		{
			// This is null when the base parent is not a Project.
			get { return base.Parent as Project; }
		}

		public new Snapshot SnapshotCurrent
		{
			get { return base.SnapshotCurrent as Snapshot; }
			set { base.SnapshotCurrent = value; }
		}

		/// <summary>
		/// A radius in meters which every DataPoint is using when being rendered.
		/// </summary>
		public double  DataPointRadius
		{
			get { return m_DataPointRadius; }
			set
			{
				// The value is checked before it is stored, so the field never holds a radius that
				// Constraints rejects.
				if (!Constraints.IsDataPointRadiusLegal(value)) throw new PropertyAssignmentException(value, "DataPointRadius");

				// An unchanged value raises no event and leaves the change time untouched.
				if (m_DataPointRadius != value)
				{
					m_DataPointRadius = value;
					RaisePropertyChangedEvent("DataPointRadius");
					MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		/// <summary>
		/// Default ctor. Creates a new Zone object for specified Project.
		/// </summary>
		/// <param name="parent">Project instance.</param>
		public Zone(Project parent) : base(parent)
		{
			m_IsDisposed        = false;
			// The default radius of one meter is assigned without the Constraints check.
			m_DataPointRadius   = 1.0;
		}

		/// <summary>
		/// Copying ctor. Assigns the parent project and copies all data from the prototype instance.
		/// </summary>
		/// <param name="parent">Parent Project.</param>
		/// <param name="prototype">A prototype instance.</param>
		public Zone(Project parent, Zone prototype) : base(parent, prototype)
		{
			m_IsDisposed        = false;
			// The field is copied directly, so the radius is not checked again and no change event
			// is raised. The prototype must not be null.
			m_DataPointRadius   = prototype.m_DataPointRadius;
		}


		/// <summary>
		/// Terminates the zone.
		/// </summary>
		public override void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
			}

			// The base Dispose runs on every call, including repeated ones, because the flag only
			// guards the block above.
			base.Dispose();
		}

		/// <summary>
		/// Creates a new <see cref="Snapshot"/> instance in current <see cref="ZoneBase"/> instance.
		/// </summary>
		/// <returns>New Snapshot instance.</returns>
		/// <remarks>This method could be used when any type of Snapshot is required.</remarks>
		protected override SnapshotBase CtorSnapshot()
		{
			return new Snapshot(this);
		}

		/// <summary>
		/// Creates a new <see cref="Snapshot"/> instance in current <see cref="ZoneBase"/> object by copying a <paramref name="prototype"/>.
		/// </summary>
		/// <param name="prototype">Source instance to copy all values from.</param>
		/// <returns>New Snapshot instance.</returns>
		/// <remarks>This method could be used when any type of Snapshot is required.</remarks>
		protected override SnapshotBase CtorSnapshot(SnapshotBase prototype)
		{
			// The cast throws InvalidCastException when the prototype is not a Snapshot, so only
			// Survey snapshots can be copied into this zone.
			return new Snapshot(this, (Snapshot) prototype);
		}
	}
}
