using System.Collections.Generic;
using System.Windows;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	/// Конструктор для множественного выделения элементов
	/// </summary>
	public class MultiSelectConstructor
	{
		/// <summary>
		/// Элементы для выделения
		/// </summary>
		private readonly Dictionary<MapViewWallElement, bool> m_Elements;

		/// <summary>
		/// Элементы для выделения
		/// </summary>
		public Dictionary<MapViewWallElement, bool> Elements
		{
			get { return m_Elements; }
		}

		/// <summary>
		/// Начальная точка квадрата выделения
		/// </summary>
		private readonly Point m_Begin;

		/// <summary>
		/// Начальная точка квадрата выделения
		/// </summary>
		public Point Begin
		{
			get { return m_Begin; }
		}

		/// <summary>
		/// Конечная точка квадрата выделения
		/// </summary>
		private Point m_End;

		/// <summary>
		/// Конечная точка квадрата выделения
		/// </summary>
		public Point End
		{
			get { return m_End; }
			set { m_End = value; }
		}

		/// <summary>
		/// Квадрат выделение
		/// </summary>
		public Rect Bounds
		{
			// Rect built from two corner points normalizes them, so dragging the box up or left
			// from Begin still yields a non-negative size.
			get { return new Rect(m_Begin, m_End); }
		}

		/// <summary>
		/// Выделение содержит квадрат?
		/// </summary>
		/// <param name="rect">Квадрат</param>
		public bool Contains(Rect rect)
		{
			return Bounds.Contains(rect);
		}

		/// <summary>
		/// Выделение содержит точку?
		/// </summary>
		/// <param name="point">Точка</param>
		public bool Contains(Point point)
		{
			return Bounds.Contains(point);
		}

		public MultiSelectConstructor(Point begin, Point end)
		{
			m_Begin = begin;
			m_End = end;
			m_Elements = new Dictionary<MapViewWallElement, bool>();
		}

		/// <summary>
		/// Copies only the box corners; the element map always starts empty and is never shared
		/// with the prototype.
		/// </summary>
		public MultiSelectConstructor(MultiSelectConstructor prototype)
		{
			if (prototype == null)
			{
				throw new ParameterException("prototype", prototype);
			}

			m_Begin = prototype.Begin;
			m_End = prototype.End;
			// A fresh dictionary keeps marks made on this copy from leaking back into the
			// prototype's selection.
			m_Elements = new Dictionary<MapViewWallElement, bool>();
		}
	}
}
