/*
 * Describes a wall material by id, type codes, name, image bytes, absorption and reflection; only
 * Absorption and Reflection raise change notifications. Id 0 marks a material as custom, and both
 * constructors produce that.
 */
using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data.Predictive
{
	public class WallMaterial : Notifying, IDisposable
	{
		private bool m_IsDisposed;
		private int m_Id;
		private int[] m_Type;
		private string m_Name;
		private byte[] m_Img;
		private float m_Absorption;
		private float m_Reflection;
		private bool m_IsPreset;
		public int Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}
		public int[] Type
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
		public byte[] Img
		{
			get
			{
				return m_Img;
			}
			set
			{
				m_Img = value;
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
		public bool IsCustom
		{
			get
			{
				return m_Id == 0;
			}
		}
		public bool IsPreset
		{
			get => this.m_IsPreset;
			set => this.m_IsPreset = value;
		}

		public WallMaterial()
		{
			m_IsDisposed = false;
						
			m_Id = 0;
			m_Type = new int[0];
			m_Name = "";
			m_Img = null;
			// Absorption and reflection start at -1, not 0.
			m_Absorption = -1;
			m_Reflection = -1;
			this.m_IsPreset = false;
		}
		
		/// <summary>
		/// The Type and Img arrays are shared with the prototype, not duplicated, so editing
		/// elements of one affects the other. Id resets to 0 and IsPreset to false, so a copy is
		/// always custom.
		/// </summary>
		public WallMaterial(WallMaterial prototype)
		{
			if (prototype == null)
			{
				throw new ParameterException(@"prototype", prototype);
			}
			
			m_IsDisposed = false;

			m_Id = 0;
			m_Type = prototype.m_Type;
			m_Name = prototype.m_Name;
			m_Img = prototype.m_Img;
			m_Absorption = prototype.m_Absorption;
			m_Reflection = prototype.m_Reflection;
			this.m_IsPreset = false;			
		}
		
		public void Dispose()
		{
			// Drops only the image reference; no property checks the disposed flag afterwards.
			if (!m_IsDisposed)
			{
				m_Img = null;
				m_IsDisposed = true;
			}
		}
	}
}
