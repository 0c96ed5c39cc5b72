using System;
using System.Windows;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Represents a selection rectangle for a selected group feature.
    /// </summary>
    public class GroupSelectedConstructor
    {
        /// <summary>
        /// Determines a selection rectangle side to move.
        /// </summary>
        public enum MoveType
        {
            /// <summary>
            /// No side is to be moved.
            /// </summary>
            None = 0,
            /// <summary>
            /// Rectangle is being drawn for multiple routers selection.
            /// </summary>
            Select = 1,
            /// <summary>
            /// Whole rectangle (with all routers) is being moved.
            /// </summary>
            Move = 2,
            /// <summary>
            /// Only top side is to be moved.
            /// </summary>
            MoveTop = 3,
            /// <summary>
            /// Only bottom side is to be moved.
            /// </summary>
            MoveBottom = 4,
            /// <summary>
            /// Only left side is to be moved.
            /// </summary>
            MoveLeft = 5,
            /// <summary>
            /// Only right side is to be moved.
            /// </summary>
            MoveRight = 6,
            /// <summary>
            /// Top and left sides are to be moved.
            /// </summary>
            MoveTopLeft = 7,
            /// <summary>
            /// Right and top sides are to be moved.
            /// </summary>
            MoveTopRight = 8,
            /// <summary>
            /// Left and bottom sides are to be moved.
            /// </summary>
            MoveBottomLeft = 9,
            /// <summary>
            /// Right and bottom sides are to be moved.
            /// </summary>
            MoveBottomRight = 10
        }

        private readonly double m_Proportion;
        private readonly MoveType m_Type;
        private double m_Top;
        private double m_Bottom;
        private double m_Right;
        private double m_Left;
        private bool m_IsOffset;
        private readonly int m_IdHoveredElement;

        /// <summary>
        /// Gets a MoveType value that defines which sides of rectangle are to be moved on next offset.
        /// </summary>
        public MoveType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Gets the rectangle boundaries.
        /// </summary>
        public Rect Bounds
        {
            get
            {
                // Min and max are taken so the rect stays valid even after a drag has carried one
                // side past its opposite, for example left 50 and right 30 gives X 30 and width
                // 20.
                return new Rect(
                    new Point(Math.Min(m_Left, m_Right), Math.Min(m_Top, m_Bottom)),
                    new Point(Math.Max(m_Left, m_Right), Math.Max(m_Top, m_Bottom)));
            }
        }

        /// <summary>
        /// Gets the rectangle proportion (aspect ratio).
        /// </summary>
        public double Proportion
        { //отношение сторон прямоугольника
            get { return m_Proportion; }
        }

        /// <summary>
        /// Gets or sets the top side of boundary rect.
        /// </summary>
        public double Top
        {
            get { return m_Top; }
            set
            {
                m_Top = value;
                m_IsOffset = true;
            }
        }

        /// <summary>
        /// Gets or sets the bottom side of boundary rect.
        /// </summary>
        public double Bottom
        {
            get { return m_Bottom; }
            set
            {
                m_Bottom = value;
                m_IsOffset = true;
            }
        }

        /// <summary>
        /// Gets or sets the left side of boundary rect.
        /// </summary>
        public double Left
        {
            get { return m_Left; }
            set
            {
                m_Left = value;
                m_IsOffset = true;
            }
        }

        /// <summary>
        /// Gets or sets the right side of boundary rect.
        /// </summary>
        public double Right
        {
            get { return m_Right; }
            set
            {
                m_Right = value;
                m_IsOffset = true;
            }
        }

        /// <summary>
        /// Gets the top left corner of rectangle.
        /// </summary>
        public Point TopLeft
        {
            get { return new Point(m_Left, m_Top); }
        }

        /// <summary>
        /// Gets the bottom right corner of rectangle.
        /// </summary>
        public Point BottomRight
        {
            get { return new Point(m_Right, m_Bottom); }
        }

        /// <summary>
        /// Gets the top right corner of rectangle.
        /// </summary>
        public Point TopRight
        {
            get { return new Point(m_Right, m_Top); }
        }

        /// <summary>
        /// Gets the bottom left corner of rectangle.
        /// </summary>
        public Point BottomLeft
        {
            get { return new Point(m_Left, m_Bottom); }
        }

        /// <summary>
        /// Gets a rectangle width.
        /// </summary>
        public double Width
        {
            // Unlike Bounds, this is not normalized and turns negative once the right side has
            // been dragged past the left.
            get { return m_Right - m_Left; }
        }

        /// <summary>
        /// Gets a rectangle height.
        /// </summary>
        public double Height
        {
            // Turns negative once the bottom side has been dragged above the top.
            get { return m_Bottom - m_Top; }
        }

        /// <summary>
        /// Gets a value that shows whether top, bottom, left or right are changed or not.
        /// </summary>
        public bool IsOffset
        {
            get { return m_IsOffset; }
        }

        /// <summary>
        /// Gets route id under mouse cursor.
        /// </summary>
        public int IdHoveredElement
        {
            get { return m_IdHoveredElement; }
        }

        /// <summary>
        /// Sets a vector to move sides of selection rectangle while respecting <see cref="Type"/> property.
        /// </summary>
        public Vector Offset
        {
            set
            {
                // A zero vector leaves the rectangle untouched and does not set IsOffset, so a
                // mouse move without travel is not reported as a change.
                if (value != new Vector())
                {
                    switch (m_Type)
                    {
                        // Drawing a selection and moving the whole rectangle both shift all four
                        // sides, so size and Proportion are unchanged.
                        case MoveType.Select:
                        case MoveType.Move:
                            m_Top += value.Y;
                            m_Bottom += value.Y;
                            m_Left += value.X;
                            m_Right += value.X;
                            break;
                        // Single-side types take only the matching axis; for a top drag of (5, 10)
                        // only the top moves, by 10, and the X part is dropped.
                        case MoveType.MoveTop:
                            m_Top += value.Y;
                            break;
                        case MoveType.MoveBottom:
                            m_Bottom += value.Y;
                            break;
                        case MoveType.MoveLeft:
                            m_Left += value.X;
                            break;
                        case MoveType.MoveRight:
                            m_Right += value.X;
                            break;
                        case MoveType.MoveTopLeft:
                            m_Top += value.Y;
                            m_Left += value.X;
                            break;
                        case MoveType.MoveTopRight:
                            m_Top += value.Y;
                            m_Right += value.X;
                            break;
                        case MoveType.MoveBottomLeft:
                            m_Bottom += value.Y;
                            m_Left += value.X;
                            break;
                        case MoveType.MoveBottomRight:
                            m_Bottom += value.Y;
                            m_Right += value.X;
                            break;
                    }
                    // None falls through the switch without moving anything but still marks the
                    // rectangle as offset.
                    m_IsOffset = true;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of <b>GroupSelectedConstructor</b>.
        /// </summary>
        public GroupSelectedConstructor(Rect bounds, MoveType type = MoveType.None, int idHoveredElement = default)
        {
            // Only this overload checks the type; the side-by-side overload accepts any value, and
            // an undefined one moves nothing on Offset.
            if (!Enum.IsDefined(typeof(MoveType), type))
            {
                throw new BaseFramework.Exceptions.ParameterException("type", type);
            }

            m_Top = bounds.Top;
            m_Bottom = bounds.Bottom;
            m_Left = bounds.Left;
            m_Right = bounds.Right;
            m_Type = type;
            // Width over height, for example 200 by 100 gives 2; a zero-height rect gives
            // infinity, or NaN when the width is zero too.
            m_Proportion = (bounds.Right - bounds.Left) / (bounds.Bottom - bounds.Top);
            m_IsOffset = false;
            m_IdHoveredElement = idHoveredElement;
        }

        /// <summary>
        /// Initializes a new instance of <b>GroupSelectedConstructor</b>.
        /// </summary>
        public GroupSelectedConstructor(double left, double top, double right, double bottom, MoveType type = MoveType.None, int idHoveredElement = default, double proportion = double.NaN)
        {
            m_Top = top;
            m_Bottom = bottom;
            m_Left = left;
            m_Right = right;
            m_Type = type;

            // NaN means no proportion was passed, so it is worked out from the sides; passing one
            // lets a copy keep the original ratio after its sides have changed.
            m_Proportion = double.IsNaN(proportion) ? (m_Right - m_Left) / (m_Bottom - m_Top) : proportion;
            m_IsOffset = false;
            m_IdHoveredElement = idHoveredElement;
        }

        /// <summary>
        /// Initializes a new instance of <b>GroupSelectedConstructor</b>.
        /// </summary>
        public GroupSelectedConstructor(GroupSelectedConstructor prototype)
        {
            if (prototype == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("prototype", prototype);
            }

            m_Top = prototype.m_Top;
            m_Bottom = prototype.m_Bottom;
            m_Left = prototype.m_Left;
            m_Right = prototype.m_Right;
            m_Type = prototype.m_Type;
            m_Proportion = prototype.m_Proportion;
            // The copy starts unchanged even when the prototype was already offset, so IsOffset
            // only reports moves made on the copy.
            m_IsOffset = false;
            m_IdHoveredElement = prototype.IdHoveredElement;
        }
    }
}
