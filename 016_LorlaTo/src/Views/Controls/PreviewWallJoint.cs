namespace LorlaTo.Views.Controls
{
	/// <summary>
	/// Класс для хранение соединения стен
	/// </summary>
	public class PreviewWallJoint
	{
		/// <summary>
		/// Основная стена
		/// </summary>
		private MapViewWallElement m_Main;

		/// <summary>
		/// Основная стена
		/// </summary>
		public MapViewWallElement Main
		{
			get { return m_Main; }
			set { m_Main = value; }
		}

		/// <summary>
		/// Присоединяемая стена
		/// </summary>
		private readonly MapViewWallElement m_Joint;

		/// <summary>
		/// Присоединяемая стена
		/// </summary>
		public MapViewWallElement Joint
		{
			get { return m_Joint; }
		}

		/// <summary>
		/// Способ соединения стен
		/// </summary>
		private readonly JointType m_Type;

		/// <summary>
		/// Способ соединения стен
		/// </summary>
		public JointType Type
		{
			get { return m_Type; }
		}

		/// <summary>
		/// Main is optional and settable later, while the attached wall and joint type are fixed at
		/// construction.
		/// </summary>
		public PreviewWallJoint(MapViewWallElement joint, JointType type, MapViewWallElement main = null)
		{
			m_Main = main;
			m_Joint = joint;
			m_Type = type;
		}
	}
}
