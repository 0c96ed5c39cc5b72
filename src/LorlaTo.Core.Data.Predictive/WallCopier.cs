/*
 * Plain holder for the editable fields of a wall, with no parent, id, disposal state or change
 * notifications; setters store values without any check.
 */
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Predictive
{
	public class WallCopier
	{
		private int m_Type;
		private string m_Name;
		private string m_Description;
		private Point m_Begin;
		private Point m_End;
		private float m_Width;
		private int m_Material;
		private double m_Bend;
		private int m_VerticalOrientation;
		private int m_HorizontalOrientation;
		private float m_Absorption;
		private float m_Reflection;
		private string m_Color;
		
		public int Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				m_Type = value;
			}
		}
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}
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
		public float Width
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
		}
		public int Material
		{
			get
			{
				return m_Material;
			}
			set
			{
				m_Material = value;
			}
		}
		public double Bend
		{
			get
			{
				return m_Bend;
			}
			set
			{
				m_Bend = value;
			}
		}
		public int VerticalOrientation
		{
			get
			{
				return m_VerticalOrientation;
			}
			set
			{
				m_VerticalOrientation = value;
			}
		}
		public int HorizontalOrientation
		{
			get
			{
				return m_HorizontalOrientation;
			}
			set
			{
				m_HorizontalOrientation = value;
			}
		}
		public float Absorption
		{
			get
			{
				return m_Absorption;
			}
			set
			{
				m_Absorption = value;
			}
		}
		public float Reflection
		{
			get
			{
				return m_Reflection;
			}
			set
			{
				m_Reflection = value;
			}
		}
		public string Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}

		/// <summary>
		/// Defaults differ from a new Wall: both orientations start at 1 instead of -1, so
		/// OpenDirection would read 3 if copied onto a wall, and Color starts as null instead of an
		/// empty string.
		/// </summary>
		public WallCopier()
		{
			m_Type = 0;
			m_Name = "";
			m_Begin = Point.Default;
			m_End = Point.Default;
			m_Description = "";
			m_Material = 0;
			m_Bend = 0;
			m_Width = 0;
			m_HorizontalOrientation = 1;
			m_VerticalOrientation = 1;
			m_Absorption = 0;
			m_Reflection = 0;
			m_Color = null;
		}
	}
}
