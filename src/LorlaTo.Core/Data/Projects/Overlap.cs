using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Represents an area where specific types of the material are stacked on one another.
    /// </summary>
    [PublicAPI]
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Overlap : Notifying
    {
        private readonly ZoneBase m_Parent;
        private string m_Name;
        private double m_Thickness;
        private Material m_Material;
        private readonly NotifyingList<Cutting> m_Cuttings;

        /// <summary>
        /// Gets the zone to wich the current overlap is bound.
        /// </summary>
        public ZoneBase Parent => m_Parent;

        /// <summary>
        /// Gets or sets the name of the overlap.
        /// </summary>
        [PublicAPI]
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the thickness of the overlap measured in meters.
        /// </summary>
        [PublicAPI]
        public double Thickness
        {
            get
            {
                return m_Thickness;
            }
            set
            {
                if (m_Thickness != value)
                {
                    m_Thickness = value;
                    RaisePropertyChangedEvent(nameof(Thickness));
                }
            }
        }

        /// <summary>
        /// Gets or sets the material of the overlap
        /// </summary>
        [PublicAPI]
        public Material Material
        {
            get
            {
                return m_Material;
            }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(Material));
                }

                if (!ReferenceEquals(m_Material, value))
                {
                    m_Material = value;
                    RaisePropertyChangedEvent(nameof(Material));
                }
            }
        }

        /// <summary>
        /// Gets a list of all cuttings of the current overlap.
        /// </summary>
        [PublicAPI]
        public NotifyingList<Cutting> Cuttings => m_Cuttings;


        #region Constructors

        /// <summary>
        /// Creates new overlap bound to the provided parent zone.
        /// </summary>
        [PublicAPI]
        public Overlap(ZoneBase parent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }
            m_Parent = parent;
            // New overlaps start at 0.2 m thick with a default typeless material.
            m_Name = "_DEFAULT_OVERLAP_NAME_";
            m_Thickness = LorlaTo.Base.Helpers.Constraints.OVERLAP_THICKNESS_DEFAULT;
            m_Material = new Material();
            m_Cuttings = new NotifyingList<Cutting>();
            PropertyChanged += Overlap_PropertyChanged;
        }

        /// <summary>
        /// Creates clone of the provided overlap bound to the given parent.
        /// </summary>
        [PublicAPI]
        public Overlap(ZoneBase parent, Overlap prototype)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }
            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }
            m_Parent = parent;
            m_Name = prototype.m_Name;
            m_Thickness = prototype.m_Thickness;
            // The material is shared by reference with the prototype, not copied.
            m_Material = prototype.m_Material;
            // A new list, so adding or removing cuttings on the clone leaves the prototype
            // unchanged; the Cutting objects themselves are shared.
            m_Cuttings = new NotifyingList<Cutting>(prototype.m_Cuttings);
            PropertyChanged += Overlap_PropertyChanged;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Sets the material without triggering cascade recalculation
        /// </summary>
        [PublicAPI]
        public void SetMaterialQuietly(Material newMaterial)
        {
            // Material still rejects null through the setter, and its PropertyChanged event is
            // still raised for other listeners; only this overlap's own handler is skipped.
            if (!ReferenceEquals(m_Material, newMaterial))
            {
                // Detaching the handler means the building is not marked as changed for this
                // assignment.
                PropertyChanged -= Overlap_PropertyChanged;
                try
                {
                    Material = newMaterial;
                }
                finally
                {
                    // Restored in finally so a throwing setter does not leave the overlap
                    // permanently silent.
                    PropertyChanged += Overlap_PropertyChanged;
                }
            }
        }

        #endregion
        

        #region Event handling

        private void Overlap_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Edits made while the parent zone is still incomplete do not mark the building as
            // changed.
            if (m_Parent.IsCompleted)
            {
                m_Parent.Building?.MarkAsChanged(DateTime.UtcNow);
            }
        }

        #endregion


        #region Debugger

        private string GetDebuggerDisplay()
        {
            return (string)this.GetDebugName()
                .AndNamed("Name", m_Name)
                .AndNamed("Thickness", m_Thickness);
        }

        #endregion
    }
}
