/*
 * Holds the data shared by report heatmaps: a name, an optional render operation and legend image
 * bytes, the access points placed on the map, the measured parameter type and a list of extra
 * properties. Both lists are owned here and exposed only through read-only wrappers, so callers
 * add items through the two Add overloads. Dispose disposes every access point and empties both
 * lists, once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Reports {

    public abstract class HeatmapBase : IDisposable {

        private bool m_IsDisposed;

        #region Backing fields

        private string m_Name;
        private RenderOperation m_MapRenderOperation;
        private byte[] m_MapLegend;
        private readonly List<AccessPoint> m_AccessPoints;
        private AccessPointParameterType m_ParameterType;
        private readonly List<Property> m_Properties;

        #endregion

        #region Properties

        /// <summary>
        /// Null is rejected, but an empty name is allowed and is the default.
        /// </summary>
        public string Name {
            get { return m_Name; }
            set {
                if (value == null) {
                    throw new PropertyAssignmentException(value, "Name");
                }
                m_Name = value;
            }
        }

        public RenderOperation MapRenderOperation {
            get { return m_MapRenderOperation; }
            set { m_MapRenderOperation = value; }
        }

        public byte[] MapLegend {
            get { return m_MapLegend; }
            set { m_MapLegend = value; }
        }

        /// <summary>
        /// ReadOnlyCollection wraps the live list rather than copying it. A caller holding this
        /// view sees later Add calls, and sees it emptied by Dispose.
        /// </summary>
        public IEnumerable<AccessPoint> AccessPoints {
            get {
                return new ReadOnlyCollection<AccessPoint>(m_AccessPoints);
            }
        }

        public int AccessPointCount {
            get {
                return m_AccessPoints.Count;
            }
        }

        /// <summary>
        /// Only values defined in AccessPointParameterType are accepted. The constructor sets 0
        /// directly, without this check.
        /// </summary>
        public AccessPointParameterType ParameterType {
            get {
                return m_ParameterType;
            }
            set {
                if (!Enum.IsDefined(typeof(AccessPointParameterType), value)) {
                    throw new PropertyAssignmentException(value, "ParameterType");
                }
                m_ParameterType = value;
            }
        }

        public IEnumerable<Property> Properties {
            get {
                return new ReadOnlyCollection<Property>(m_Properties);
            }
        }

        public int PropertyCount {
            get {
                return m_Properties.Count;
            }
        }

        #endregion

        protected HeatmapBase() {
            m_IsDisposed = false;
            m_Name = string.Empty;
            m_MapRenderOperation = null;
            m_MapLegend = null;
            m_AccessPoints = new List<AccessPoint>();
            m_ParameterType = 0;
            m_Properties = new List<Property>();
        }

        #region IDisposable implementation

        /// <summary>
        /// Access points are disposed because this object owns them, while properties are only
        /// removed from the list. The flag makes a second call do nothing, and afterwards both
        /// counts read 0.
        /// </summary>
        public virtual void Dispose() {
            if (!m_IsDisposed) {
                m_IsDisposed = true;
                foreach (var ap in m_AccessPoints) {
                    ap.Dispose();
                }
                m_AccessPoints.Clear();
                m_Properties.Clear();
            }
        }

        #endregion

        /// <summary>
        /// The access point must already report this heatmap as its Parent, so it cannot be added
        /// to a different heatmap. No duplicate check is made, so the same instance can be added
        /// twice.
        /// </summary>
        public void Add(AccessPoint ap) {
            if (ap == null || ap.Parent != this) {
                throw new ParameterException("ap", ap);
            }
            m_AccessPoints.Add(ap);
        }

        public void Add(Property property) {
            if (property == null) {
                throw new ParameterException("property", property);
            }
            m_Properties.Add(property);
        }

        public override string ToString() {
            return string.Format("{0}: {1} :: {2} access point(s)", "HeatmapBase", m_Name, m_AccessPoints.Count);
        }

    }

}
