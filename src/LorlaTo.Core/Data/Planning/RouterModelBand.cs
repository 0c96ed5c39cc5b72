using System;

using LorlaTo.Base.Enums;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// Channel availability of one band of a router model. The band type is fixed at construction,
	/// while phy types and channels can change.
	/// </summary>
	public class RouterModelBand
	{
		// Private fields.
		private readonly RouterModel m_Parent;
		private readonly BandType m_Type;
		private PhyType m_PhyTypes;
		private int[] m_Channels;

		/// <summary>
		/// Parent router model info.
		/// </summary>
		public RouterModel Parent
		{
			get { return m_Parent; }
		}

		/// <summary>
		/// Band type.
		/// </summary>
		public BandType Type
		{
			get { return m_Type; }
		}

		/// <summary>
		/// Supported phy types for the router model.
		/// </summary>
		public PhyType PhyTypes
		{
			get { return m_PhyTypes; }
			set { m_PhyTypes = value; }
		}

		/// <summary>
		/// List of supported channels of the router model.
		/// </summary>
		public int[] Channels
		{
			// The array is returned and stored without copying, so callers share it with this
			// band.
			get { return m_Channels; }
			set { m_Channels = value; }
		}

		/// <summary>
		/// Instantiate new channel availability info for the router model.
		/// </summary>
		/// <param name="parent">Parent router model info.</param>
		/// <param name="type">Band type.</param>
		public RouterModelBand (RouterModel parent, BandType type)
		{
			// Check arguments.
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			// Rejects casts of undefined integers to BandType, which would otherwise become
			// dictionary keys.
			if (!Enum.IsDefined(typeof(BandType), type))
			{
				throw new ParameterException("type", type);
			}

			// Store parent and type.
			m_Parent = parent;
			m_Type = type;

			// Instantiate private values.
			m_PhyTypes = PhyType.Unknown;
			// Null means no channel list has been set, which is distinct from an empty array.
			m_Channels = null;
		}

		/// <summary>
		/// Clone a copy of the channels availability info.
		/// </summary>
		/// <param name="parent">Parent router model info.</param>
		/// <param name="prototype">Channels availability info to copy.</param>
		public RouterModelBand(RouterModel parent, RouterModelBand prototype)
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

			// Store parent.
			m_Parent = parent;

			// Copy band type and phy types.
			m_Type = prototype.m_Type;
			m_PhyTypes = prototype.m_PhyTypes;

			// Create channels array and copy values from the prototype.
			if (prototype.m_Channels != null)
			{
				// A separate array, so editing the clone's channels leaves the prototype
				// unchanged.
				m_Channels = new int[prototype.m_Channels.Length];
				Array.Copy(prototype.m_Channels, m_Channels, prototype.m_Channels.Length);
			}
			else
			{
				m_Channels = null;
			}
		}
	}
}
