using System;
using PropertyAssignmentException = BaseFramework.Core.Exceptions.PropertyAssignmentException;

namespace LorlaTo.Core.Data.Reports
{
	/// <summary>
	/// Data class to store information about the single access point for the advanced reports.
	/// </summary>
	public class AccessPoint : IDisposable
	{
		/// <summary>
		/// Parent is cleared on Dispose; the Parent property then throws ObjectDisposedException.
		/// </summary>
		private bool m_IsDisposed;
		private HeatmapBase m_Parent;
		private int m_Mark;
		private string m_Bssid;
		private string m_Ssid;
		private string m_Vendor;
		private string m_Channel;
		private string m_Phy;
		private string m_Security;
		private string m_MaxValue;

		/// <summary>
		/// The parent heatmap.
		/// </summary>
		public HeatmapBase Parent => m_Parent ?? throw new ObjectDisposedException(nameof(AccessPoint));

		/// <summary>
		/// Gets the unique mark of the access point.
		/// </summary>
		public int Mark
		{
			get
			{
				// -1 means not yet computed. The mark is this point's 1-based position in the
				// parent's AccessPoints list, e.g. the third item gets 3, and it is cached after
				// the first lookup.
				if (m_Mark == -1)
				{
					// calculate
					int i = 0;
					// Uses the field rather than Parent, so after Dispose an uncomputed mark
					// throws NullReferenceException instead of ObjectDisposedException.
					foreach (AccessPoint ap in m_Parent.AccessPoints)
					{
						++i;
						// Reference comparison, so an equal but separate instance is never
						// matched; if this point is absent the mark stays -1.
						if ((object)ap == this)
						{
							m_Mark = i;
							break;
						}
					}
				}
				return m_Mark;
			}
		}

		/// <summary>
		/// The access point BSSID (MAC address).
		/// </summary>
		public string Bssid
		{
			get => m_Bssid;
			set
			{
				// Text properties never hold null; an empty string stands for no value.
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Bssid));

				m_Bssid = value;
			}
		}

		/// <summary>
		/// The access point SSID.
		/// </summary>
		public string Ssid
		{
			get => m_Ssid;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Ssid));

				m_Ssid = value;
			}
		}

		/// <summary>
		/// The access point vendor.
		/// </summary>
		public string Vendor
		{
			get => m_Vendor;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Vendor));

				m_Vendor = value;
			}
		}

		/// <summary>
		/// The access point primary channel number.
		/// </summary>
		public string Channel
		{
			get => m_Channel;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Channel));

				m_Channel = value;
			}
		}

		/// <summary>
		/// The access point supported PHY abilities.
		/// </summary>
		public string Phy
		{
			get => m_Phy;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Phy));

				m_Phy = value;
			}
		}

		/// <summary>
		/// The access point security string.
		/// </summary>
		public string Security
		{
			get => m_Security;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(Security));

				m_Security = value;
			}
		}

		/// <summary>
		/// The access point maximum signal strength.
		/// </summary>
		public string MaxValue
		{
			get => m_MaxValue;
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(MaxValue));

				m_MaxValue = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AccessPoint"/> class.
		/// </summary>
		public AccessPoint(HeatmapBase parent)
		{
			if (parent == null)
				throw new BaseFramework.Core.Exceptions.ParameterException(nameof(parent), parent);

			m_IsDisposed = false;
			m_Parent = parent;

			// All text properties start empty so the report can print them without null checks.
			m_Mark = -1;
			m_Bssid = string.Empty;
			m_Ssid = string.Empty;
			m_Vendor = string.Empty;
			m_Channel = string.Empty;
			m_Phy = string.Empty;
			m_Security = string.Empty;
			m_MaxValue = string.Empty;
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			// Repeated Dispose calls are harmless; only the parent link is released.
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;
				m_Parent = null;
			}
		}

		/// <summary>
		/// Returns a string representation of the <see cref="AccessPoint"/> class.
		/// </summary>
		/// <returns>Formatted string.</returns>
		public override string ToString()
		{
			// Prints the cached mark field, which is -1 if Mark was never read.
			return string.Format("{0}: {1} :: {2} :: {3} :: {4} :: {5} :: {6} :: {7} :: {8}",
				nameof(AccessPoint),
				m_Mark,
				m_Bssid,
				m_Ssid,
				m_Vendor,
				m_Channel,
				m_Phy,
				m_Security,
				m_MaxValue);
		}
	}
}
