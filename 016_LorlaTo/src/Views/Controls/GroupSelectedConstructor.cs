/*
 * Tracks a rectangular selection as four separate edge coordinates, together with a MoveType that
 * decides which edges an incoming drag vector moves. A caller builds an instance from a Rect, from
 * four edges or from another instance. It then either pushes mouse deltas through the write-only
 * Offset property or assigns edges directly, and either path sets IsOffset so the caller can tell
 * that something changed. Edges may cross, so Width and Height can go negative, while Bounds
 * reports the normalized rectangle. The Proportion captured at construction keeps the starting
 * width-to-height ratio while the edges change.
 */
using System;
using System.Windows;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// A class representing the constructor element group selection.
    /// </summary>
    public class GroupSelectedConstructor
    {
        #region Type definitions

        /// <summary>
        /// Constructor element selection area type count movement
        /// </summary>
        public enum MoveType
        {
            /// <summary>
            /// In the Offset setter, None changes no edge and Select and Move shift the whole area.
            /// Each single-side value shifts one edge, and each corner value shifts one horizontal
            /// and one vertical edge.
            /// </summary>
            None = 0,
            Select = 1,
            Move = 2,
            MoveTop = 3,
            MoveBottom = 4,
            MoveLeft = 5,
            MoveRight = 6,
            MoveTopLeft = 7,
            MoveTopRight = 8,
            MoveBottomLeft = 9,
            MoveBottomRight = 10
        }

        #endregion

        #region Private data

        /// <summary>
        /// Proportionality
        /// </summary>
        private readonly double m_Proportion;

        /// <summary>
        /// Type of selection / movement
        /// </summary>
        private readonly MoveType m_Type;

        /// <summary>
        /// The coordinates of the boundary region. To determine the type of change of the area.
        /// </summary>
        private double m_Top, m_Bottom, m_Right, m_Left;

        /// <summary>
        /// Whether the area has been offset
        /// </summary>
        private bool m_IsOffset;

        /// <summary>
        /// Set once at construction and carried through the copy constructor; zero when the caller
        /// supplies none.
        /// </summary>
        private readonly int m_IdHoveredElement;

        #endregion

        #region Properties

        public MoveType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Min and Max rebuild a normal rectangle even after a drag has pushed one edge past its
        /// opposite; for example, Left 50 and Right 20 give a Rect starting at X 20 with width 30.
        /// </summary>
        public Rect Bounds => new Rect(new Point(Math.Min(m_Left, m_Right), Math.Min(m_Top, m_Bottom)),
                        new Point(Math.Max(m_Left, m_Right), Math.Max(m_Top, m_Bottom)));

        public double Proportion
        {
            get
            {
                return m_Proportion;
            }
        }

        public double Top
        {
            get { return m_Top; }
            set
            {
                // Any direct edge assignment counts as an offset, even when the new value equals
                // the old one.
                m_Top = value;
                m_IsOffset = true;
            }
        }

        public double Bottom
        {
            get { return m_Bottom; }
            set
            {
                m_Bottom = value;
                m_IsOffset = true;
            }
        }

        public double Left
        {
            get { return m_Left; }
            set
            {
                m_Left = value;
                m_IsOffset = true;
            }
        }

        public double Right
        {
            get { return m_Right; }
            set
            {
                m_Right = value;
                m_IsOffset = true;
            }
        }

        public Point TopLeft => new Point(m_Left, m_Top);

        public Point BottomRight => new Point(m_Right, m_Bottom);

        public Point TopRight => new Point(m_Right, m_Top);

        public Point BottomLeft => new Point(m_Left, m_Bottom);

        public double Width
        {
            get
            {
                // Signed, unlike Bounds: with Left 50 and Right 20 after a drag, Width is -30.
                return m_Right - m_Left;
            }
        }

        public double Height
        {
            get
            {
                // Signed the same way as Width, so it is negative when the bottom edge sits above
                // the top.
                return m_Bottom - m_Top;
            }
        }

        public bool IsOffset
        {
            get { return m_IsOffset; }
        }

        public int IdHoveredElement
        {
            get { return m_IdHoveredElement; }
        }

        /// <summary>
        /// Each assignment adds the vector to the edges chosen by the type fixed at construction,
        /// so successive mouse deltas accumulate.
        /// </summary>
        public Vector Offset
        {
            set
            {
                // Define the offset of the area
                if (value != default(Vector))
                {
                    switch (m_Type)
                    {
                        case MoveType.Select:
                        case MoveType.Move:
                            {
                                m_Top += value.Y;
                                m_Bottom += value.Y;
                                m_Left += value.X;
                                m_Right += value.X;
                                break;
                            }
                        // Side handles move along one axis only; with MoveTop, an offset of (5,
                        // -10) lowers Top by 10 and ignores the X component.
                        case MoveType.MoveTop:
                            {
                                m_Top += value.Y;
                                break;
                            }
                        case MoveType.MoveBottom:
                            {
                                m_Bottom += value.Y;
                                break;
                            }
                        case MoveType.MoveLeft:
                            {
                                m_Left += value.X;
                                break;
                            }
                        case MoveType.MoveRight:
                            {
                                m_Right += value.X;
                                break;
                            }
                        // Corner handles move the two edges that meet at that corner, so
                        // MoveBottomRight with (4, 6) grows Right by 4 and Bottom by 6 while Top
                        // and Left stay put.
                        case MoveType.MoveTopLeft:
                            {
                                m_Top += value.Y;
                                m_Left += value.X;
                                break;
                            }
                        case MoveType.MoveTopRight:
                            {
                                m_Top += value.Y;
                                m_Right += value.X;
                                break;
                            }
                        case MoveType.MoveBottomLeft:
                            {
                                m_Bottom += value.Y;
                                m_Left += value.X;
                                break;
                            }
                        case MoveType.MoveBottomRight:
                            {
                                m_Bottom += value.Y;
                                m_Right += value.X;
                                break;
                            }
                        // None lands here and changes no edge, yet the flag below is still set for
                        // any non-zero vector.
                        default:
                            break;
                    }
                    m_IsOffset = true;
                }
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bounds">Coordinates area</param>
        /// <param name="type">Type change</param>
        /// <param name="idHoveredElement">Id element from mouse position</param>
        public GroupSelectedConstructor(Rect bounds, MoveType type = MoveType.None, int idHoveredElement = 0)
        {
            // Rejects integers cast to MoveType that match no named value; the four-edge
            // constructor performs no such check.
            if (!Enum.IsDefined(typeof(MoveType), type))
            {
                throw new ParameterException("type", type);
            }

            m_Top = bounds.Top;
            m_Bottom = bounds.Bottom;
            m_Left = bounds.Left;
            m_Right = bounds.Right;
            m_Type = type;
            // Width over height of the incoming rectangle, so 200 by 100 gives 2. A zero height
            // makes the double division yield infinity, or NaN when the width is zero too.
            m_Proportion = (bounds.Right - bounds.Left) / (bounds.Bottom - bounds.Top);
            m_IsOffset = false;
            m_IdHoveredElement = idHoveredElement;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="left">Left border</param>
        /// <param name="top">Top border</param>
        /// <param name="right">Right border</param>
        /// <param name="bottom">Bottom border</param>
        /// <param name="type">Type change</param>
        /// <param name="idHoveredElement">Id element from mouse position</param>
        /// <param name="proportion">Proportion. If the value was not transmitted, then the proportion of the calculated ratio of "width" to "height"</param>
        public GroupSelectedConstructor(double left, double top, double right, double bottom, MoveType type = MoveType.None, int idHoveredElement = 0, double proportion = double.NaN)
        {
            m_Top = top;
            m_Bottom = bottom;
            m_Left = left;
            m_Right = right;
            m_Type = type;
            // NaN means the caller supplied no ratio, so an explicit ratio is kept even when it
            // differs from the ratio of the given edges.
            m_Proportion = double.IsNaN(proportion) ? ((m_Right - m_Left) / (m_Bottom - m_Top)) : proportion;
            m_IsOffset = false;
            m_IdHoveredElement = idHoveredElement;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="prototype">Prototype object</param>
        public GroupSelectedConstructor(GroupSelectedConstructor prototype)
        {
            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            m_Top = prototype.m_Top;
            m_Bottom = prototype.m_Bottom;
            m_Left = prototype.m_Left;
            m_Right = prototype.m_Right;
            m_Type = prototype.m_Type;
            m_Proportion = prototype.m_Proportion;
            // The copy starts as unchanged: the prototype's edges, type, proportion and hovered id
            // carry over, but its IsOffset does not.
            m_IsOffset = false;
            m_IdHoveredElement = prototype.IdHoveredElement;
        }

        #endregion
    }
}
