/*
 * Shared content of a heatmap: a name, the map's render operation and legend image, a parameter
 * type, a list of properties and two access-point lists. The first list holds the heatmap's own
 * APs, and the second holds APs brought in from other floors. Add sends each AP to one of the two
 * lists, checks parentage only for own APs, and numbers other-floor APs as they arrive.
 * Collections are exposed as read-only wrappers over the live lists. Dispose disposes the APs in
 * both lists and empties all three lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Data
{
    /// <summary>
    /// This class provide access to heatmap information that should be used for quick report.
    /// </summary>
    public abstract class HeatmapBase : IDisposable
    {
        private bool m_IsDisposed;
        private string m_Name;
        private RenderOperation m_MapRenderOperation;
        private ImageData m_MapLegend;
        /// <summary>
        /// Own APs only. AccessPoint.Mark and AccessPointCount are both based on this list.
        /// </summary>
        private readonly List<AccessPoint> m_AccessPoints;
        /// <summary>
        /// APs from other floors. Their MarkSecondary is their 1-based position in this list.
        /// </summary>
        private readonly List<AccessPoint> m_OtherFloorAccessPoints;
        private AccessPointParameterType m_ParameterType;
        private readonly List<Property> m_Properties;



        public string Name
        {
            get => m_Name;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                m_Name = value;
            }
        }

        public RenderOperation MapRenderOperation
        {
            get => m_MapRenderOperation;
            set => m_MapRenderOperation = value;
        }

        public ImageData MapLegend
        {
            get => m_MapLegend;
            set => m_MapLegend = value;
        }

        public IEnumerable<AccessPoint> AccessPoints
        {
            // ReadOnlyCollection wraps the list without copying it, so APs added later also appear
            // through any wrapper handed out earlier.
            get => new ReadOnlyCollection<AccessPoint>(m_AccessPoints);
        }

        public IEnumerable<AccessPoint> OtherFloorAccessPoints
        {
            get => new ReadOnlyCollection<AccessPoint>(m_OtherFloorAccessPoints);
        }

        /// <summary>
        /// Gets a count of access points within this heatmap (not including other floor APs). It doesn't depend whether some aps have been removed from the report.
        /// </summary>
        public int AccessPointCount
        {
            get => m_AccessPoints.Count;
        }

        public AccessPointParameterType ParameterType
        {
            get => m_ParameterType;
            set
            {
                // Rejects numeric values that are not named members of the enum.
                if (!Enum.IsDefined(typeof(AccessPointParameterType), value))
                {
                    throw new PropertyAssignmentException(value, "ParameterType");
                }

                m_ParameterType = value;
            }
        }

        public IEnumerable<Property> Properties
        {
            get => new ReadOnlyCollection<Property>(m_Properties);
        }

        public int PropertyCount
        {
            get => m_Properties.Count;
        }



        protected HeatmapBase()
        {
            m_IsDisposed = false;
            m_Name = string.Empty;
            m_MapRenderOperation = null;
            m_MapLegend = null;
            m_AccessPoints = new List<AccessPoint>();
            m_OtherFloorAccessPoints = new List<AccessPoint>();
            // Set directly with the enum's default value, bypassing the setter's check.
            m_ParameterType = default;
            m_Properties = new List<Property>();
        }



        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                // Each AP in both lists is disposed, which clears that AP's parent link.
                foreach (var ap in m_AccessPoints)
                {
                    ap.Dispose();
                }

                foreach (var ap in m_OtherFloorAccessPoints)
                {
                    ap.Dispose();
                }

                m_OtherFloorAccessPoints.Clear();
                m_AccessPoints.Clear();
                m_Properties.Clear();
            }
        }



        /// <summary>
        /// In the multifloor case includes information from other floor too.
        /// </summary>
        public void Add(AccessPoint ap, bool fromOtherFloor = false)
        {
            // Other-floor APs skip the parent check because their Parent may be a different
            // heatmap.
            if (ap == null || (!fromOtherFloor && ap.Parent != this))
            {
                throw new ParameterException("ap", ap);
            }

            if (fromOtherFloor)
            {
                m_OtherFloorAccessPoints.Add(ap);
                // Assigned right after the append, so the count equals the new AP's 1-based
                // position. For example, the third other-floor AP gets MarkSecondary 3.
                ap.MarkSecondary = m_OtherFloorAccessPoints.Count; // numbers should start from 1
            }
            else
            {
                m_AccessPoints.Add(ap);
            }
        }

        public void Add(Property property)
        {
            if (property == null)
            {
                throw new ParameterException("property", property);
            }

            m_Properties.Add(property);
        }



        public override string ToString()
        {
            return $"{DebuggerDisplayHelper.GetDebugName(this).And(m_Name).And($"{m_AccessPoints.Count} access point(s)")}";
        }
    }
}
