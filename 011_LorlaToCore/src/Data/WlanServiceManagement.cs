/*
 * Wraps a WLAN provider, keeps one AdapterServiceManagement for each adapter it has seen, and
 * tracks which one is current. Adapter lists fetched from the provider fill that cache. The
 * current entry is the preferred adapter if it is listed, otherwise the first listed adapter. The
 * choice is recomputed on construction, when a preferred adapter is set, and whenever the provider
 * reports an adapter activated or deactivated, and each change raises a property-changed
 * notification.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public class WlanServiceManagement : ComponentBase
	{
		private readonly IWlanServiceProvider m_Provider;

		private readonly IDebug m_Debug;

		/// <summary>
		/// Keyed by the description's equality. Entries are added but never removed, so an adapter
		/// that comes back reuses its earlier instance.
		/// </summary>
		private readonly Dictionary<AdapterDescription, AdapterServiceManagement> m_AdapterServiceManagements;

		private AdapterServiceManagement m_AdapterServiceManagementCurrent;

		private AdapterDescription m_AdapterDescriptionPreferred;

		/// <summary>
		/// Handlers attach straight to the provider, so the sender they receive is whatever the
		/// provider passes.
		/// </summary>
		public event AdapterDescriptionEventHandler AdapterActivated
		{
			add
			{
				m_Provider.AdapterActivated += value;
			}
			remove
			{
				m_Provider.AdapterActivated -= value;
			}
		}

		public event AdapterDescriptionEventHandler AdapterDeactivated
		{
			add
			{
				m_Provider.AdapterDeactivated += value;
			}
			remove
			{
				m_Provider.AdapterDeactivated -= value;
			}
		}

		public AdapterServiceManagement AdapterServiceManagementCurrent => m_AdapterServiceManagementCurrent;

		public AdapterDescription AdapterDescriptionPreferred
		{
			get
			{
				return m_AdapterDescriptionPreferred;
			}
			set
			{
				// A change is detected by reference, while reselection matches against the list
				// using Equals.
				if (!ReferenceEquals(m_AdapterDescriptionPreferred, value))
				{
					m_AdapterDescriptionPreferred = value;
					RaisePropertyChangedEvent("AdapterDescriptionPreferred");
					// Setting null while an adapter is current keeps that adapter. A non-null
					// value, or null with nothing current, triggers reselection, and if the
					// preferred adapter is not listed, the current adapter becomes null.
					if (m_AdapterDescriptionPreferred != null || m_AdapterServiceManagementCurrent == null)
					{
						UpdateAdapterServiceManagementCurrent();
					}
				}
			}
		}

		public WlanServiceManagement(IWlanServiceProvider provider, IDebug debug = null)
		{
			if (provider == null)
			{
				throw new ParameterException("provider", provider);
			}
			m_Provider = provider;
			m_Debug = debug;
			m_AdapterServiceManagements = new Dictionary<AdapterDescription, AdapterServiceManagement>(20);
			m_AdapterServiceManagementCurrent = null;
			m_AdapterDescriptionPreferred = null;
			// Subscribing before the first selection lets later activations trigger reselection.
			// The initial pass picks the first listed adapter because no preference is set yet.
			m_Provider.AdapterActivated += Provider_AdapterActivated;
			m_Provider.AdapterDeactivated += Provider_AdapterDeactivated;
			UpdateAdapterServiceManagementCurrent();
		}

		public List<AdapterDescription> GetAdapterDescriptions()
		{
			var list = new List<AdapterDescription>(5);
			try
			{
				m_Debug?.Log(ImportanceType.Debug, "Getting the list of available adapters.");
				foreach (var adapterDescription in m_Provider.GetAdapterDescriptions())
				{
					// The per-adapter instance is created only the first time an adapter is seen,
					// so repeated listings reuse the same object.
					if (!m_AdapterServiceManagements.TryGetValue(adapterDescription, out var value))
					{
						value = new AdapterServiceManagement(m_Provider, adapterDescription, true, m_Debug);
						m_AdapterServiceManagements.Add(adapterDescription, value);
					}
					list.Add(adapterDescription);
					m_Debug?.Log(ImportanceType.Debug, $"# \"{adapterDescription.Description}\" ({adapterDescription.Guid:D})");
				}
			}
			catch (Exception ex)
			{
				// Provider errors are logged and swallowed, and the method returns whatever
				// adapters were gathered before the failure, possibly none.
				m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while getting the list of available adapters.");
			}
			return list;
		}

		private void UpdateAdapterServiceManagementCurrent()
		{
			var adapterDescriptions = GetAdapterDescriptions();
			AdapterServiceManagement adapterServiceManagement = null;
			if (m_AdapterDescriptionPreferred != null)
			{
				foreach (var item in adapterDescriptions)
				{
					if (object.Equals(m_AdapterDescriptionPreferred, item))
					{
						adapterServiceManagement = m_AdapterServiceManagements[item];
						break;
					}
				}
			}
			else if (adapterDescriptions.Count > 0)
			{
				adapterServiceManagement = m_AdapterServiceManagements[adapterDescriptions[0]];
			}
			// Notifies only when the selected instance actually changes. No log line is written
			// when the selection becomes null.
			if (!ReferenceEquals(m_AdapterServiceManagementCurrent, adapterServiceManagement))
			{
				if (adapterServiceManagement != null)
				{
					m_Debug?.Log(ImportanceType.Debug, $"Setting {adapterServiceManagement.AdapterDescription.Description} ({adapterServiceManagement.AdapterDescription.Guid:D}) as current.");
				}
				m_AdapterServiceManagementCurrent = adapterServiceManagement;
				RaisePropertyChangedEvent("AdapterServiceManagementCurrent");
			}
		}

		public override string ToString()
		{
			return "WlanServiceManagement: " + m_Provider.Description;
		}

		private void Provider_AdapterActivated(object sender, AdapterDescriptionEventArgs args)
		{
			m_Debug?.Log(ImportanceType.Debug, $"Adapter \"{args.AdapterDescription.Description}\" ({args.AdapterDescription.Guid:D}) is activated.");
			UpdateAdapterServiceManagementCurrent();
		}

		private void Provider_AdapterDeactivated(object sender, AdapterDescriptionEventArgs args)
		{
			m_Debug?.Log(ImportanceType.Debug, $"Adapter \"{args.AdapterDescription.Description}\" ({args.AdapterDescription.Guid:D}) is deactivated.");
			UpdateAdapterServiceManagementCurrent();
		}
	}
}
