using System;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using JetBrains.Annotations;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Represents a router.
    /// </summary>
    public class Router : Notifying, IHasParent<Snapshot>, IDisposable
    {
        /// <summary>
        /// Default value of the <see cref="Height"/> property in meters.
        /// </summary>
        public const double HEIGHT_DEFAULT = 1;

        /// <summary>
        /// Contains the current state of disposing (if true then object was disposed).
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Contains a value in according to the <see cref="Parent"/> property.
        /// </summary>
        [NotNull]
        private readonly Snapshot m_Parent;

        /// <summary>
        /// Contains a value in according to the <see cref="IsContained"/> property.
        /// </summary>
        private bool m_IsContained;

        /// <summary>
        /// Contains a value in according to the <see cref="Id"/> property.
        /// </summary>
        private int m_Id;

        /// <summary>
        /// Catalogue model number; 0 until assigned, and copied as-is by the prototype
        /// constructors.
        /// </summary>
        private int m_Model;

        /// <summary>
        /// Contains a value in according to the <see cref="Alias"/> property.
        /// </summary>
        [NotNull]
        private string m_Alias;

        /// <summary>
        /// Contains a value in according to the <see cref="Description"/> property.
        /// </summary>
        [NotNull]
        private string m_Description;

        /// <summary>
        /// Owned bands; the Changed handler keeps each band's IsContained flag and the snapshot's
        /// antenna statistics in step with membership.
        /// </summary>
        private readonly NotifyingList<RouterBand, Router> m_Bands;

        /// <summary>
        /// Mounting height in meters, starting at HEIGHT_DEFAULT rather than zero.
        /// </summary>
        private double m_Height;

        /// <summary>
        /// Location on the floor plan; starts at Point.Default until placed.
        /// </summary>
        private Point m_Position;

        /// <summary>
        /// Contains a current value of the <see cref="BandCurrent"/> property.
        /// </summary>
        private RouterBand m_BandCurrent;

        /// <summary>
        /// Gets an object's collection container.
        /// </summary>
        [NotNull]
        public Snapshot Parent => m_Parent;

        /// <summary>
        /// Gets a value that indicates whether the object is contained in the collection.
        /// </summary>
        public bool IsContained
        {
            get
            {
                return m_IsContained;
            }
            // Only the owning collection should flip this; antenna statistics are forwarded to the
            // snapshot only while it is true.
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
        /// Gets or sets a property value.
        /// </summary>
        public int Id
        {
            get
            {
                return m_Id;
            }
            // No change notification and no range check here, unlike Model; the id constructor
            // rejects values below one, but this setter accepts any value.
            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        public int Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                if (m_Model != value)
                {
                    m_Model = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        /// <exception cref="PropertyAssignmentException">
        /// <para>The value does not comply with the naming rules <see cref="Naming.IsLegal(string,Naming.Rule)"/> (use the default value <see cref="Naming.Rule.Default"/>).</para>
        /// </exception>
        [NotNull]
        public string Alias
        {
            get
            {
                return m_Alias;
            }
            set
            {
                // Validation comes before the equality check, so an illegal value throws even when
                // it equals the current alias.
                if (!Naming.IsLegal(value))
                {
                    throw new PropertyAssignmentException(value, nameof(Alias));
                }

                if (m_Alias != value)
                {
                    m_Alias = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        [NotNull]
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// True when at least one band is checked; false for a router with no bands. Nothing is
        /// raised when a band's flag changes.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_Bands.Any(o => o.IsChecked);
            }
        }

        /// <summary>
        /// Gets or sets a property value.
        /// </summary>
        /// <remarks>
        /// Raises <see cref="INotifyPropertyChanged.PropertyChanged"/> event, if the property value was changed.
        /// </remarks>
        public Point Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                if (m_Position != value)
                {
                    m_Position = value;
                    RaisePropertyChangedEvent();
                }
            }
        }
        public NotifyingList<RouterBand, Router> Bands
        {
            get
            {
                return m_Bands;
            }
        }

        /// <summary>
        /// Compared by reference, so an equal but distinct band still counts as a change and raises
        /// the event.
        /// </summary>
        public RouterBand BandCurrent
        {
            get
            {
                return m_BandCurrent;
            }
            set
            {
                if (!ReferenceEquals(m_BandCurrent, value))
                {
                    m_BandCurrent = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public double Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                if (m_Height != value)
                {
                    m_Height = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// </exception>
        public Router([NotNull] Snapshot parent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_Id = 0;
            m_Model = 0;
            m_Alias = null;
            m_Description = null;
            // The list is created before the handler is attached, and the handler is attached
            // last, so setting up bands raises no antenna updates.
            m_Bands = new NotifyingList<RouterBand, Router>(this);
            m_Height = HEIGHT_DEFAULT;
            m_Position = Point.Default;
            m_BandCurrent = null;
            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Constructs an object instance.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <param name="id">A property value.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="id"/> is less or equal zero.</para>
        /// </exception>
        public Router([NotNull] Snapshot parent, int id)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (id <= 0)
            {
                throw new ParameterException(nameof(id), id);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_Id = id;
            m_Model = 0;
            m_Alias = null;
            m_Description = null;
            m_Bands = new NotifyingList<RouterBand, Router>(this);
            m_Height = HEIGHT_DEFAULT;
            m_Position = Point.Default;
            m_BandCurrent = null;
            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Constructs an object instance using the prototype.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <param name="prototype">An instance of the prototype.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="prototype"/> is null.</para>
        /// </exception>
        public Router([NotNull] Snapshot parent, [NotNull] Router prototype)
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
            // Band ids are copied from the prototype, so the copy shares its band ids with the
            // original.
            m_Id = prototype.Id;
            m_Model = prototype.m_Model;
            m_Alias = prototype.m_Alias;
            m_Description = prototype.m_Description;
            m_Bands = new NotifyingList<RouterBand, Router>(this);
            m_Height = prototype.m_Height;
            m_Position = prototype.m_Position;
            m_BandCurrent = null;
            // Bands are added while no Changed handler is attached yet, so they stay uncontained
            // and the snapshot's antenna statistics are not touched.
            foreach (RouterBand o in prototype.m_Bands)
            {
                RouterBand band = new RouterBand(this, o);
                // Restores the source id, because the band constructor was called with id 0 and so
                // took a new id.
                band.Id = o.Id;
                m_Bands.Add(band);
            }

            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Constructs an object instance using the prototype.
        /// </summary>
        /// <param name="parent">The object's collection container.</param>
        /// <param name="prototype">An instance of the prototype.</param>
        /// <param name="id">A property value.</param>
        /// <exception cref="ParameterException">
        /// <para><paramref name="parent"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="prototype"/> is null.</para>
        /// <para> OR </para>
        /// <para><paramref name="id"/> is less then zero.</para>
        /// </exception>
        public Router([NotNull] Snapshot parent, [NotNull] Router prototype, int id)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            // Zero is accepted here, unlike the two-argument id constructor; with zero every
            // copied band gets a fresh id.
            if (id < 0)
            {
                throw new ParameterException(nameof(id), id);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_Id = id;
            m_Model = prototype.m_Model;
            m_Alias = prototype.m_Alias;
            m_Description = prototype.m_Description;
            m_Bands = new NotifyingList<RouterBand, Router>(this);
            m_Height = prototype.m_Height;
            m_Position = prototype.m_Position;
            m_BandCurrent = null;
            foreach (RouterBand o in prototype.m_Bands)
            {
                RouterBand band = new RouterBand(this, o);
                // With a nonzero id the band keeps the fresh id picked by its constructor; with
                // zero it is forced to 0, which here means unnumbered.
                if (id == 0)
                {
                    band.Id = 0;
                }
                m_Bands.Add(band);
            }

            m_Bands.Changed += Bands_Changed;
        }

        /// <summary>
        /// Performs the clear actions of the object, freeing the unmanaged and managed resources, which were capturing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is detached first, so removing bands below neither changes their
                // IsContained flags nor reports to the snapshot.
                m_Bands.Changed -= Bands_Changed;
                // Goes in reverse so that RemoveAt does not shift indexes that are still to be
                // visited.
                for (int i = m_Bands.Count - 1; 0 <= i; i--)
                {
                    // Each band is disposed while still contained, so its own Dispose can take its
                    // antenna out of the statistics.
                    m_Bands[i].Dispose();
                    m_Bands.RemoveAt(i);
                }
                m_BandCurrent = null;
                m_IsDisposed = true;
            }
        }

        public void UpdateAntennaStats(System.Collections.Generic.IEnumerable<RouterBand> bands, bool contained)
        {
            // Routers not yet in the snapshot leave the statistics alone; they are counted once
            // they join it.
            if (IsContained)
            {
                m_Parent.UpdateAntennaStats(bands, contained);
            }
        }

        private void Bands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            // A Clear event is skipped entirely, so a clear changes neither the bands' IsContained
            // flags nor the statistics.
            if (sender is NotifyingList<RouterBand, Router> && args.Type != NotifyingCollectionChangeType.Clear)
            {
                foreach (var band in args.OldElements)
                {
                    ((RouterBand)band).IsContained = false;
                }

                foreach (var band in args.NewElements)
                {
                    ((RouterBand)band).IsContained = true;
                }

                // Removals are reported before additions, so a replaced band is first subtracted
                // and then added.
                this.UpdateAntennaStats(args.OldElements.Select(o => o.Element), false);
                this.UpdateAntennaStats(args.NewElements.Select(o => o.Element), true);
            }
        }
    }
}
