/*
 * Records a wall's two endpoints as they are edited, together with the positions they had at
 * construction. Begin and End are the editable positions, and BeginCurrent and EndCurrent form a
 * second settable pair. The start positions are fixed when the object is built, so IsOffset and
 * Offset compare against them.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Windows;

namespace LorlaTo.Views.Controls
{
    public class WallConstructor
    {
        private Point m_Begin;
        /// <summary>
        /// Begin as given to the constructor; Offset measures from this value.
        /// </summary>
        private readonly Point m_StartBegin;
        private Point m_BeginCurrent;

        private Point m_End;
        private readonly Point m_StartEnd;
        private Point m_EndCurrent;

        private readonly WallTransformType m_Type;

        public Point Begin
        {
            get { return m_Begin; }
            set { m_Begin = value; }
        }

        public Point BeginCurrent {
            get { return m_BeginCurrent; }
            set { m_BeginCurrent = value; }
        }

        public Point End
        {
            get { return m_End; }
            set { m_End = value; }
        }
        
        public Point EndCurrent {
            get { return m_EndCurrent; }
            set { m_EndCurrent = value; }
        }

        public WallTransformType Type
        {
            get { return m_Type; }
        }

        public bool IsOffset
        {
            // True when either endpoint has moved from its start; the Current pair is not
            // considered.
            get { return m_Begin != m_StartBegin || m_End != m_StartEnd; }
        }

        public Vector Offset
        {
            // Only Begin's displacement is returned; for example, a start of (10,10) and a Begin
            // of (15,8) give (5,-2).
            get { return m_Begin - m_StartBegin; }
        }

        public WallConstructor(Point begin, Point end, WallTransformType type = WallTransformType.None)
        {
            // Rejects values that are not named members, such as arbitrary integers cast to the
            // enum.
            if (!Enum.IsDefined(typeof(WallTransformType), type))
            {
                throw new ParameterException("type", type, null);
            }

            m_Begin = begin;
            m_End = end;
            m_Type = type;

            m_StartBegin = begin;
            m_StartEnd = end;

            // The Current pair starts at the given endpoints.
            m_BeginCurrent = begin;
            m_EndCurrent = end;
        }
    }
}
