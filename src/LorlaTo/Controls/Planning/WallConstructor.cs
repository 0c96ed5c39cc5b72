/*
 * Holds the endpoints of a wall being transformed. The constructor snapshots begin and end as
 * fixed start points; Begin, End and their Current counterparts stay settable. IsOffset and Offset
 * compare the settable points against that snapshot.
 */
using System;
using System.Windows;
using BaseFramework.Exceptions;
using JetBrains.Annotations;

namespace LorlaTo.Controls.Planning
{
	public class WallConstructor
	{
		#region Private Fields

		private Point m_Begin;

		private readonly Point m_StartBegin;

		private Point m_BeginCurrent;

		private Point m_End;

		private readonly Point m_StartEnd;

		private Point m_EndCurrent;

		private readonly WallTransformType m_Type;

		#endregion
		#region Public Properties

		[PublicAPI]
		public Point Begin
		{
			get
			{
				return m_Begin;
			}

			set
			{
				m_Begin = value;
			}
		}

		[PublicAPI]
		public Point BeginCurrent
		{
			get
			{
				return m_BeginCurrent;
			}

			set
			{
				m_BeginCurrent = value;
			}
		}

		[PublicAPI]
		public Point End
		{
			get
			{
				return m_End;
			}

			set
			{
				m_End = value;
			}
		}

		[PublicAPI]
		public Point EndCurrent
		{
			get
			{
				return m_EndCurrent;
			}

			set
			{
				m_EndCurrent = value;
			}
		}

		[PublicAPI]
		public WallTransformType Type => m_Type;

		/// <summary>
		/// True once either endpoint differs from where it started; the Current points are not
		/// considered.
		/// </summary>
		[PublicAPI]
		public bool IsOffset =>
			m_Begin != m_StartBegin ||
			m_End != m_StartEnd;

		/// <summary>
		/// Measured from Begin only. For example, a begin moved from (0,0) to (3,4) gives (3,4)
		/// whatever End does.
		/// </summary>
		[PublicAPI]
		public Vector Offset => m_Begin - m_StartBegin;

		#endregion
		#region Constructors

		/// <summary>
		/// Rejects values outside WallTransformType, such as a cast integer 9, with
		/// ParameterException; otherwise all six points start equal.
		/// </summary>
		public WallConstructor (Point begin, Point end, WallTransformType type = WallTransformType.None)
		{
			if (!Enum.IsDefined (typeof (WallTransformType), type))
			{
				throw new ParameterException (@"type", type);
			}

			m_Begin = begin;
			m_End = end;
			m_Type = type;
			m_StartBegin = begin;
			m_StartEnd = end;
			m_BeginCurrent = begin;
			m_EndCurrent = end;
		}

		#endregion
	}
}
