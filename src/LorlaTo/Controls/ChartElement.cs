using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls
{
	/// <summary>
	///     Element for drawing within the <see cref="ChartBase" /> control.
	/// </summary>
	public abstract class ChartElement
	{
		/// <summary>
		/// Expected to be sorted by X, because GetHitRate uses a binary search over it. Access goes
		/// through m_SyncRoot.
		/// </summary>
		protected readonly List<Point> m_Points;
		protected readonly PointComparer m_PointComparer;
		protected readonly object m_SyncRoot;

		private Color m_Color;
		private bool m_IsVisible;
		private bool m_IsDashed;
		private double[] m_DashesPattern;
		private object m_Data;

		public event EventHandler Changed;

		protected ChartElement()
		{
			m_Points = new List<Point>();
			m_PointComparer = new PointComparer();
			m_SyncRoot = new object();

			m_Color = Colors.Black;
			m_IsVisible = true;
			m_IsDashed = false;
			m_DashesPattern = null;
			m_Data = null;
		}

		/// <summary>
		///     Color of element.
		/// </summary>
		public Color Color
		{
			get { return m_Color; }
			set
			{
				if (m_Color != value)
				{
					m_Color = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///     Determines if the object is visible.
		/// </summary>
		public bool IsVisible
		{
			get { return m_IsVisible; }
			set
			{
				if (m_IsVisible != value)
				{
					m_IsVisible = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///     Determines if the object is dashed.
		/// </summary>
		public bool IsDashed
		{
			get { return m_IsDashed; }
			set
			{
				if (m_IsDashed != value)
				{
					m_IsDashed = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///     Pattern of dashes.
		/// </summary>
		public double[] DashesPattern
		{
			get { return m_DashesPattern; }
			set
			{
				// Compared by reference, so changing entries inside the same array raises no
				// Changed event.
				if (m_DashesPattern != value)
				{
					m_DashesPattern = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///     Object to associate with the chart element.
		/// </summary>
		public object Data
		{
			get { return m_Data; }
			// Setting Data raises no Changed event because it does not affect drawing.
			set { m_Data = value; }
		}

		/// <summary>
		///     Returns hit rate on the element in specified point.
		/// </summary>
		/// <param name="target">Target to check.</param>
		/// <returns>Hit rate or <see cref="double.NaN" /> if specified point does not affect to element at all.</returns>
		public double GetHitRate(Point target)
		{
			double result = double.NaN;
			int index, leftIndex, rightIndex;

			lock (m_SyncRoot) // For points array
			{
				if (m_Points.Count != 0)
				{
					// The comparer looks only at X. A negative result is the complement of the
					// insertion point, so the neighbours are the points on either side of it.
					index = m_Points.BinarySearch(target, m_PointComparer);
					if (index < 0)
					{
						leftIndex = ~index - 1;
						rightIndex = ~index;
					}
					else
					{
						leftIndex = index;
						rightIndex = index;

						// On an exact X match, the search widens past all points with equal X so
						// that interpolation uses distinct X values on both sides.
						do
						{
							--leftIndex;
						}
						while (0 <= leftIndex && m_PointComparer.Compare(m_Points[leftIndex], target) == 0);

						do
						{
							++rightIndex;
						}
						while (rightIndex < m_Points.Count && m_PointComparer.Compare(m_Points[rightIndex], target) == 0);
					}

					// Targets at or beyond the first or last point have no neighbour on that side
					// and return NaN.
					if (0 <= leftIndex && rightIndex < m_Points.Count)
					{
						Point left = m_Points[leftIndex];
						Point right = m_Points[rightIndex];

						// Distance from the line between the neighbours at target.X; positive
						// means below it in source units. For example, with left (0,10), right
						// (10,30) and target (5,25), the line is at 20 and the result is 5.
						result = target.Y - (left.Y + (right.Y - left.Y) * ((target.X - left.X) / (right.X - left.X)));
					}
				}
			}

			return result;
		}

		/// <summary>
		///     Called when the element is changed.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		/// <exception cref="ParameterException">Thrown if <paramref name="args" /> is <c>null</c>.</exception>
		protected virtual void OnChanged(EventArgs args)
		{
			if (args == null)
				throw new ParameterException(nameof(args), args);

			Changed?.Invoke(this, args);
		}

		#region Nested classes

		protected class PointComparer : IComparer<Point>
		{
			public int Compare(Point origin, Point target)
			{
				return origin.X.CompareTo(target.X);
			}
		}

		#endregion
	}
}
