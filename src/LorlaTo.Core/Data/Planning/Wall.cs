/*
 * Represents one wall element of a zone, with its geometry, material and door or window
 * orientation. Each settable property raises a change notification only when the new value
 * differs. OpenDirection does this through the two orientation properties it sets. The Material
 * setter rejects null. The second constructor copies another wall's state under a new id and
 * parent. Dispose only sets a flag, after which Parent refuses access.
 */
using System;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Data.Planning
{
    public class Wall : Notifying, IDisposable
    {
        public const float DEFAULT_THICKNESS_OF_WINDOW_OR_DOOR = 0.05f;

        public const double MIN_LENGTH = 0.05;

        #region Members

        private bool m_IsDisposed;

        /// <summary>
        /// Set once in a constructor and never null, because both constructors reject a null
        /// parent.
        /// </summary>
        private readonly Zone m_Parent;
        /// <summary>
        /// Always positive, since both constructors reject zero and negative ids. It is the value
        /// that zone lookups such as TryGetWall match on.
        /// </summary>
        private readonly int m_Id;
        private int m_Type;
        private string m_Name;
        private string m_Description;
        private Point m_Begin;
        private Point m_End;
        private float m_Width;
        private Material m_Material;
        private double m_Bend;
        private int m_VerticalOrientation;
        private int m_HorizontalOrientation;
        private string m_Color;

        #endregion

        #region Properties

        public Zone Parent
        {
            get
            {
                // Parent is the only member that checks the disposed flag; every other property
                // stays readable and writable after Dispose.
                if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
                return m_Parent;
            }
        }

        public int Id { get { return m_Id; } }

        public int Type
        {
            get { return m_Type; }
            set
            {
                if (m_Type != value)
                {
                    m_Type = value;
                    RaisePropertyChangedEvent("Type");
                }
            }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                }
            }
        }

        public Point Begin
        {
            get { return m_Begin; }
            set
            {
                if (m_Begin != value)
                {
                    m_Begin = value;
                    RaisePropertyChangedEvent("Begin");
                }
            }
        }

        public Point End
        {
            get { return m_End; }
            set
            {
                if (m_End != value)
                {
                    m_End = value;
                    RaisePropertyChangedEvent("End");
                }
            }
        }

        public float Width
        {
            get { return m_Width; }
            set
            {
                if (m_Width != value)
                {
                    m_Width = value;
                    RaisePropertyChangedEvent("Width");
                }
            }
        }

        public Material Material
        {
            get { return m_Material; }
            set
            {
                // Null is refused with PropertyAssignmentException. A non-null value counts as a
                // change only when it is a different instance, not merely an equal one.
                if (null == value) { throw new PropertyAssignmentException(value, "Material"); }
                if (!ReferenceEquals(m_Material, value))
                {
                    m_Material = value;
                    RaisePropertyChangedEvent("Material");
                }
            }
        }

        public double Bend
        {
            get { return m_Bend; }
            set
            {
                if (m_Bend != value)
                {
                    m_Bend = value;
                    RaisePropertyChangedEvent("Bend");
                }
            }
        }

        public int VerticalOrientation
        {
            get { return m_VerticalOrientation; }
            set
            {
                if (m_VerticalOrientation != value)
                {
                    m_VerticalOrientation = value;
                    RaisePropertyChangedEvent("VerticalOrientation");
                }
            }
        }

        public int HorizontalOrientation
        {
            get { return m_HorizontalOrientation; }
            set
            {
                if (m_HorizontalOrientation != value)
                {
                    m_HorizontalOrientation = value;
                    RaisePropertyChangedEvent("HorizontalOrientation");
                }
            }
        }

        /// <summary>
        /// Packs the two orientations into one code: vertical -1 with horizontal -1 gives 0,
        /// vertical -1 with horizontal 1 gives 1, vertical 1 with horizontal -1 gives 2, and both
        /// at 1 give 3. The getter treats any value other than -1 as positive.
        /// </summary>
        public int OpenDirection
        {
            get
            {
                if (m_VerticalOrientation == -1)
                {
                    return m_HorizontalOrientation == -1 ? 0 : 1;
                }

                return m_HorizontalOrientation == -1 ? 2 : 3;
            }
            set
            {
                // Codes 0 and 2 make horizontal -1, and codes 0 and 1 make vertical -1. Any other
                // value, such as 5, sets both to 1 and reads back as 3. Each assignment goes
                // through a property, so each changed orientation raises its own notification,
                // horizontal first.
                var horizontalNegative = value == 0 || value == 2;
                HorizontalOrientation = horizontalNegative ? -1 : 1;
                var verticalNegative = value == 0 || value == 1;
                VerticalOrientation = verticalNegative ? -1 : 1;
            }
        }

        public string Color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    RaisePropertyChangedEvent("Color");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with both orientations at -1, which reads as OpenDirection 0. Width and bend
        /// start at zero, the Material is new, and both ends are at Point.Default.
        /// </summary>
        public Wall(Zone parent, int id, string name = "Element")
        {
            if (null == parent) { throw new ParameterException("parent", parent); }
            if (id <= 0) { throw new ParameterException("id", id); }
            m_IsDisposed = false;
            m_Parent = parent;
            m_Id = id;
            m_Type = 0;
            m_Name = name;
            m_Begin = Point.Default;
            m_End = Point.Default;
            m_Description = "";
            m_Material = new Material();
            m_Bend = 0.0;
            m_Width = 0.0f;
            m_HorizontalOrientation = -1;
            m_VerticalOrientation = -1;
            m_Color = string.Empty;
        }

        /// <summary>
        /// Copies every field directly from the prototype without raising notifications. The parent
        /// and id come from the arguments, so the copy can belong to a different zone. The Material
        /// value is assigned as is rather than recreated.
        /// </summary>
        public Wall(Zone parent, Wall prototype, int id)
        {
            if (null == parent) { throw new ParameterException("parent", parent); }
            if (null == prototype) { throw new ParameterException("prototype", prototype); }
            if (id <= 0) { throw new ParameterException("id", id); }
            m_IsDisposed = false;
            m_Parent = parent;
            m_Id = id;
            m_Type = prototype.m_Type;
            m_Name = prototype.m_Name;
            m_Description = prototype.m_Description;
            m_Begin = prototype.m_Begin;
            m_End = prototype.m_End;
            m_Width = prototype.m_Width;
            m_Material = prototype.m_Material;
            m_Bend = prototype.m_Bend;
            m_HorizontalOrientation = prototype.m_HorizontalOrientation;
            m_VerticalOrientation = prototype.m_VerticalOrientation;
            m_Color = prototype.m_Color;
        }

        #endregion

        #region Methods

        #region IDisposable Members

        /// <summary>
        /// Only sets the flag, and calling it again does nothing; no resources or event handlers
        /// are released here.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        #endregion

        #endregion
    }
}
