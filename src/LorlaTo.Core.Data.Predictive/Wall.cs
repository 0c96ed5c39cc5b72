/*
 * Describes one wall segment inside a Zone: its end points, width, material, bend, orientations,
 * absorption, reflection and colour. Each setter raises a property-changed notification only when
 * the value actually changes. The parent and a positive Id are fixed at construction, either with
 * defaults or by copying every other field from a prototype wall. OpenDirection packs the
 * horizontal and vertical orientations, where -1 counts as off, into a value from 0 to 3.
 */
using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Predictive
{
	public class Wall : Notifying, IHasParent<Zone>, IDisposable
	{
		public const float DEFAULT_THICKNESS_OF_WINDOW_OR_DOOR = 0.05f;
		public const float DEFAULT_THICKNESS_OF_WALL = 0.32f;

		public const double MIN_LENGTH = 0.05;
		
		private bool m_IsDisposed;
		private readonly Zone m_Parent;
		private readonly int m_Id;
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
		
		/// <summary>
		/// Only Parent checks the disposed flag; the other properties stay readable and writable
		/// after Dispose.
		/// </summary>
		public Zone Parent
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_Parent;
			}
		}
		public int Id
		{
			get
			{
				return m_Id;
			}
		}
		public int Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				if (m_Type != value)
				{
					m_Type = value;
					RaisePropertyChangedEvent(@"Type");
				}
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
				if (m_Name != value)
				{
					m_Name = value;
					RaisePropertyChangedEvent(@"Name");
				}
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
				if (m_Description != value)
				{
					m_Description = value;
					RaisePropertyChangedEvent("Description");
				}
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
				if (m_Begin != value)
				{
					m_Begin = value;
					RaisePropertyChangedEvent(@"Begin");
				}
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
				if (m_End != value)
				{
					m_End = value;
					RaisePropertyChangedEvent(@"End");
				}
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
				if (m_Width != value)
				{
					m_Width = value;
					RaisePropertyChangedEvent(@"Width");
				}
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
				if (m_Material != value)
				{
					m_Material = value;
					RaisePropertyChangedEvent(@"Material");
				}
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
				if (m_Bend != value)
				{
					m_Bend = value;
					RaisePropertyChangedEvent(@"Bend");
				}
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
				if (m_VerticalOrientation != value)
				{
					m_VerticalOrientation = value;
					RaisePropertyChangedEvent(@"VerticalOrientation");
				}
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
				if (m_HorizontalOrientation != value)
				{
					m_HorizontalOrientation = value;
					RaisePropertyChangedEvent(@"HorizontalOrientation");
				}
			}
		}
		public int OpenDirection
		{
			get
			{
				// Any orientation other than -1 counts as on: both on gives 3, only vertical gives
				// 2, only horizontal gives 1, and neither gives 0.
				if (m_VerticalOrientation != -1)
				{
					if (m_HorizontalOrientation != -1)
						return 3;
					else
						return 2;
				}
				return (m_HorizontalOrientation != -1) ? 1 : 0;
			}
			set
			{
				// Inverse of the getter, written through the public setters, so the orientation
				// notifications fire but none is raised for OpenDirection. Example: 2 gives
				// horizontal -1 and vertical 1; any value above 2 sets both to 1.
				HorizontalOrientation = value == 0 ? -1 : value == 2 ? -1 : 1;
				VerticalOrientation = (value == 0 || value == 1) ? -1 : 1;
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
				if (m_Absorption != value)
				{
					m_Absorption = value;
					RaisePropertyChangedEvent(@"Absorption");
				}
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
				if (m_Reflection != value)
				{
					m_Reflection = value;
					RaisePropertyChangedEvent(@"Reflection");
				}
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
				if (m_Color != value)
				{
					m_Color = value;
					RaisePropertyChangedEvent(@"Color");
				}
			}
		}

		/// <summary>
		/// Id must be positive. Both orientations start at -1, so OpenDirection reads 0 on a new
		/// wall.
		/// </summary>
		public Wall(Zone parent, int id, string name = "Element")
		{
			if (parent == null)
			{
				throw new ParameterException(@"parent", parent);
			}
			if (id <= 0)
			{
				throw new ParameterException(@"id", id);
			}
			
			m_IsDisposed = false;
			
			m_Parent = parent;
			m_Id = id;
			m_Type = 0;
			m_Name = name;
			m_Begin = Point.Default;
			m_End = Point.Default;
			m_Description = "";
			m_Material = 0;
			m_Bend = 0;
			m_Width = 0;
			m_HorizontalOrientation = -1;
			m_VerticalOrientation = -1;
			m_Absorption = 0;
			m_Reflection = 0;
			m_Color = string.Empty;
		}
		
		/// <summary>
		/// Copies every field from prototype except parent and id, which come from the arguments;
		/// the new wall starts undisposed.
		/// </summary>
		public Wall(Zone parent, Wall prototype, int id)
		{
			if (parent == null)
			{
				throw new ParameterException(@"parent", parent);
			}
			if (prototype == null)
			{
				throw new ParameterException(@"prototype", prototype);
			}
			if (id <= 0)
			{
				throw new ParameterException(@"id", id);
			}
			
			m_IsDisposed = false;
			
			m_Parent = parent;
			m_Id = id;
			m_Type = prototype.m_Type;
			m_Name = prototype.m_Name;
			m_Description = prototype.m_Description;
			m_Begin = prototype.m_Begin;
			m_End = prototype.m_End;
			m_Width = prototype.m_Width;
			m_Material = prototype.m_Material;
			m_Bend = prototype.m_Bend;
			m_HorizontalOrientation = prototype.m_HorizontalOrientation;
			m_VerticalOrientation = prototype.m_VerticalOrientation;
			m_Absorption = prototype.m_Absorption;
			m_Reflection = prototype.m_Reflection;
			m_Color = prototype.m_Color;
		}

		public void Dispose()
		{
			// Only sets the flag; this class releases nothing else.
			if (!m_IsDisposed)
				m_IsDisposed = true;
		}
	}
}
