using System.Collections.Generic;

using LorlaTo.Base.Enums;
using BaseFramework.Modeling;
using BaseFramework.Exceptions;
using System;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// Router model from a vendor list, with its security types, bands and optional band presets.
	/// </summary>
	public class RouterModel : Notifying
	{
		// Private fields.
		private readonly Vendor m_Parent;						// Parent vendor list.
		private int m_Id;										// Router model id.
		private string m_Name;									// Router model name.
		private double m_Power;									// Power.
		private readonly List<SecurityType> m_Security;			// Set of available security types.
		private readonly Dictionary<BandType, RouterModelBand> m_Bands;		// Router model band list. Key is a band type, value contains channel availability info.
		private List<RouterModelBandPreset> m_BandPresets;		// Preset list of SSIDs for a band.
		private bool m_IsPreset;								// Preset router model is a model with defined bands and channels

		/// <summary>
		/// Parent vendor list.
		/// </summary>
		public Vendor Parent
		{
			get { return m_Parent; }
		}

		/// <summary>
		/// Router model id.
		/// </summary>
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// Router model name.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set
			{
				// The event is raised only on an actual change, so assigning the same name twice
				// notifies once.
				if (m_Name != value)
				{
					m_Name = value;
					RaisePropertyChangedEvent("Name");
				}
			}
		}

		/// <summary>
		/// Router power.
		/// </summary>
		public double Power
		{
			get { return m_Power; }
			set { m_Power = value; }
		}

		/// <summary>
		/// Set of available security types.
		/// </summary>
		public List<SecurityType> Security
		{
			get { return m_Security; }
		}

		/// <summary>
		/// Router model band list. Key is a band type, value contains channel availability info.
		/// </summary>
		public Dictionary<BandType, RouterModelBand> Bands
		{
			get { return m_Bands; }
		}

		/// <summary>
		/// Preset list of SSIDs for a band.
		/// </summary>
		public List<RouterModelBandPreset> BandPresets
		{
			// Null by default and never copied by the cloning constructor, so callers must handle
			// a null list.
			get { return m_BandPresets; }
			set { m_BandPresets = value; }
		}

		/// <summary>
		/// The ID of the custom router model, which routers keep in <see cref="Router.Model"/>.
		/// </summary>
		public const int Custom = 1;

		/// <summary>
		/// Set to true if the router model used as custom router model with unknown bands.
		/// </summary>
		public bool IsCustom
		{
			// Id of the custom router model is always 1.
			get { return m_Id == 1; }
		}

		/// <summary>
		/// Preset router model is a model with defined bands and channels
		/// </summary>
		public bool IsPreset
		{
			get { return m_IsPreset; }
			set { m_IsPreset = value; }
		}

		/// <summary>
		/// Create router model with default settings.
		/// </summary>
		/// <param name="parent">Parent vendor list.</param>
		public RouterModel(Vendor parent)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			m_Parent = parent;

			// Instantiate private fields.
			m_Id = 0;
			m_Name = string.Empty;
			m_Power = 0;
			// The capacities 8 and 3 only presize the collections; they put no limit on their
			// size.
			m_Security = new List<SecurityType>(8);
			m_Bands = new Dictionary<BandType, RouterModelBand>(3);
			m_BandPresets = null;
			m_IsPreset = false;
		}

		/// <summary>
		/// Clone a copy of the router model.
		/// </summary>
		/// <param name="parent">Parent vendor list.</param>
		/// <param name="prototype">Router model to copy.</param>
		public RouterModel(Vendor parent, RouterModel prototype)
		{
			// Check arguments.
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			if (prototype == null)
			{
				throw new ParameterException("prototype", prototype);
			}

			// Store parent vendor list.
			m_Parent = parent;

			// Copy values from the prototype.
			m_Id = prototype.m_Id;
			m_Name = prototype.m_Name;
			m_Power = prototype.m_Power;

			// Copy security types list.
			m_Security = new List<SecurityType>(prototype.m_Security);

			// Instantiate band list.
			m_Bands = new Dictionary<BandType, RouterModelBand>(prototype.m_Bands.Count);
			// Presets and the preset flag are reset, not copied; a clone starts as a non-preset
			// model.
			m_BandPresets = null;
			m_IsPreset = false;

			// Clone band availability information from the prototype.
			foreach (KeyValuePair<BandType, RouterModelBand> band in prototype.m_Bands)
			{
				// Each band is cloned with this model as its parent; sharing the prototype's band
				// objects would leave their Parent pointing at the prototype.
				m_Bands.Add(band.Key, new RouterModelBand(this, band.Value));
			}
		}
	}
}
