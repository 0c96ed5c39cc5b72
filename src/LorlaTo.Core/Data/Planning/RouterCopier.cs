using System;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// Copyable settings of a whole placed router: model, identity, antenna height and one entry
	/// per band.
	/// </summary>
	public class RouterCopier
	{
		// Private fields.
		private int m_Model;							// Router model ID.
		private string m_Alias;							// Router unique ID in the settings.
		private string m_Description;					// Router description.

		/// <summary>
		/// Stays null until bands are assigned, so readers must check for null before iterating.
		/// </summary>
		private RouterBandCopier[] m_Bands;				// Router model band configuration.

		private double m_Height;							// Radio antenna height.

		/// <summary>
		/// Router model ID; 0 is the default and 1 matches the custom model in
		/// RouterModel.IsCustom.
		/// </summary>
		public int Model
		{
			get { return m_Model; }
			set { m_Model = value; }
		}

		public string Alias
		{
			get { return m_Alias; }
			set { m_Alias = value; }
		}

		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		public RouterBandCopier[] Bands
		{
			get { return m_Bands; }
			set { m_Bands = value; }
		}

		public double Height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public RouterCopier()
		{
			m_Bands = null;

			m_Model = 0;
			m_Alias = String.Empty;
			m_Description = String.Empty;
			m_Height = 0;
		}
	}
}
