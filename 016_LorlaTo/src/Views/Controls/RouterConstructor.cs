using System.Windows;

namespace LorlaTo.Views.Controls
{
	/// <summary>
	/// Класс для удобной работы с центральной точкой роутера
	/// </summary>
	public class RouterConstructor
	{
		private Point m_PointCenter;

		/// <summary>
		/// Центральная точка
		/// </summary>
		public Point PointCenter
		{
			get { return m_PointCenter; }
			set { m_PointCenter = value; }
		}

		private readonly Point m_StartPointCenter;

		/// <summary>
		/// True once the centre differs from where the drag started; comparison is exact, so any
		/// sub-pixel move counts.
		/// </summary>
		public bool IsOffset
		{
			get { return m_PointCenter != m_StartPointCenter; }
		}

		public RouterConstructor(Point pointCenter)
		{
			m_PointCenter = pointCenter;
			m_StartPointCenter = pointCenter;
		}
	}
}
