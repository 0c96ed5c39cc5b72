/*
 * Carries a set of wall attributes in plain get/set properties that raise no change notifications.
 * Unlike Wall, it stores the material as an int, adds Absorption and Reflection values, and has no
 * id, parent or validation.
 */
using System;
using BaseFramework.Modeling;
using System.ComponentModel;

namespace LorlaTo.Core.Data.Planning {
	public class WallCopier {

		private int		      m_Type;
		private string		  m_Name;
		private string		  m_Description;
        private LorlaTo.Core.Heatmaps.Shapes.Point      m_Begin;
        private LorlaTo.Core.Heatmaps.Shapes.Point      m_End;
		private float		  m_Width;
		/// <summary>
		/// Material is an int here rather than a Material object, so moving values to or from a
		/// Wall needs a mapping that this class does not provide.
		/// </summary>
		private int		      m_Material;
		private double		  m_Bend;
		private int		      m_VerticalOrientation;
		private int		      m_HorizontalOrientation;
		private double		  m_Absorption;
		private double		  m_Reflection;
		private string	      m_Color;

		public int		    Type {
			get { return m_Type; }
			set { m_Type = value; }
		}
		public string	    Name {
			get { return m_Name; }
			set { m_Name = value; }
		}
		public	string	    Description {
			get { return m_Description; }
			set { m_Description = value; }
		}
        public	LorlaTo.Core.Heatmaps.Shapes.Point      Begin {
			get { return m_Begin; }
			set { m_Begin = value; }
		}
        public	LorlaTo.Core.Heatmaps.Shapes.Point      End {
			get { return m_End; }
			set { m_End = value; }
		}
		public	float	    Width {
			get { return m_Width; }
			set { m_Width = value; }
		}
		public	int		    Material {
			get { return m_Material; }
			set { m_Material = value; }
		}
		public	double	    Bend {
			get { return m_Bend; }
			set { m_Bend = value; }
		}
		public	int		    VerticalOrientation {
			get { return m_VerticalOrientation; }
			set { m_VerticalOrientation = value; }
		}
		public	int		    HorizontalOrientation {
			get { return m_HorizontalOrientation; }
			set { m_HorizontalOrientation = value; }
		}
		public	double	    Absorption {
			get { return m_Absorption; }
			set { m_Absorption = value; }
		}
		public	double	    Reflection {
			get { return m_Reflection; }
			set { m_Reflection = value; }
		}
		public	string	    Color {
			get { return m_Color; }
			set { m_Color = value; }
		}
		
		/// <summary>
		/// These defaults differ from a new Wall. Both orientations start at 1 rather than -1,
		/// which corresponds to OpenDirection 3 instead of 0. Color starts as null rather than
		/// empty, so readers must allow for a null color.
		/// </summary>
		public WallCopier() {
			m_Type = 0;
			m_Name = "";
            m_Begin = Heatmaps.Shapes.Point.Default;
            m_End = Heatmaps.Shapes.Point.Default;
			m_Description = "";
			m_Material = 0;
			m_Bend = 0.0;
			m_Width = 0.0f;
			m_HorizontalOrientation = 1;
			m_VerticalOrientation = 1;
			m_Absorption = 0.0;
			m_Reflection = 0.0;
			m_Color = null;
		}
		

	}
}
