/*
 * Tracks the Wi-Fi adapters a provider reports and chooses one of them as the current adapter.
 * UpdateAdapterServiceManagements adds a management object for each newly reported adapter and
 * marks every known one active or inactive by whether the provider still lists it. It raises
 * AdapterServiceManagementsUpdated on any change and then reselects the current adapter. When a
 * preferred adapter is set, only it can be chosen; without one, the first active adapter is. The
 * provider's activation and deactivation events trigger the same update, and failures there are
 * logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Diagnostics;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WlanServiceManagement : Notifying
    {
        #region Fields
        private readonly IWlanServiceProvider m_Provider;
        private readonly IDebug m_Debug;
        /// <summary>
        /// Entries are only ever added, never removed; an adapter that disappears stays here with
        /// IsActive false.
        /// </summary>
        private readonly List<AdapterServiceManagement> m_AdapterServiceManagements;
        private AdapterServiceManagement m_AdapterServiceManagementCurrent;
        private AdapterDescription m_AdapterDescriptionPreferred;
        #endregion

        public ReadOnlyCollection<AdapterServiceManagement> AdapterServiceManagements
        {
            get
            {
                // Each read wraps the live list in a new read-only view, so the view reflects
                // later additions.
                return new ReadOnlyCollection<AdapterServiceManagement>(m_AdapterServiceManagements);
            }
        }
        public AdapterServiceManagement AdapterServiceManagementCurrent
        {
            get
            {
                return m_AdapterServiceManagementCurrent;
            }
            private set
            {
                // PropertyChanged is raised only on an actual change; a change to null is not
                // logged.
                if (m_AdapterServiceManagementCurrent != value)
                {
                    if (value != null)
                    {
                        m_Debug?.Log(ImportanceType.Info, string.Format("{0}: Setting {1} as current.", "WlanServiceManagement", value.AdapterDescription));
                    }

                    m_AdapterServiceManagementCurrent = value;
                    RaisePropertyChangedEvent("AdapterServiceManagementCurrent");
                }
            }
        }
        public AdapterDescription AdapterDescriptionPreferred
        {
            get
            {
                return m_AdapterDescriptionPreferred;
            }
            set
            {
                if(m_AdapterDescriptionPreferred != value)
                {
                    m_AdapterDescriptionPreferred = value;
                    RaisePropertyChangedEvent("AdapterDescriptionPreferred");

                    // Reselection runs when a preference is set, or when one is cleared while
                    // nothing is current. Clearing the preference while an adapter is current
                    // keeps that adapter until the next update.
                    if(m_AdapterDescriptionPreferred != default(AdapterDescription) || m_AdapterServiceManagementCurrent == null)
                    {
                        this.UpdateAdapterServiceManagementCurrent();
                    }
                }
            }
        }

        public WlanServiceManagement(IWlanServiceProvider provider, IDebug debug = null)
        {
            if(provider == null)
            {
                throw new ParameterException("provider", provider);
            }

            m_Provider = provider;
            m_Debug = debug;
            // 20 is only the initial capacity; the list grows past it.
            m_AdapterServiceManagements = new List<AdapterServiceManagement>(20);
            m_AdapterServiceManagementCurrent = null;
            m_AdapterDescriptionPreferred = default(AdapterDescription);

            // From here on, the provider's events can trigger updates on this instance.
            m_Provider.AdapterActivated += Provider_AdapterActivated;
            m_Provider.AdapterDeactivated += Provider_AdapterDeactivated;
        }

        public void AddAdapterServiceManagement(AdapterDescription description)
        {
            // A description already present is ignored, and no event is raised. A new entry keeps
            // whatever IsActive value its constructor gives it until the next full update sets it
            // by the provider's list.
            if(!m_AdapterServiceManagements.Exists(o => o.AdapterDescription == description))
            {
                m_AdapterServiceManagements.Add(new AdapterServiceManagement(m_Provider, description));

                m_Debug?.Log(ImportanceType.Info, string.Format("{0}: Adapter {1} added manually.", "WlanServiceManagement", description));

                this.RaiseAdapterServiceManagementsUpdatedEvent();
                this.UpdateAdapterServiceManagementCurrent();
            }
        }
        public void UpdateAdapterServiceManagements()
        {
            try
            {
                m_Debug?.Log(ImportanceType.Info, "WlanServiceManagement: Updating the list of available adapters.");

                // Copied into a list because this sequence is searched once for each known adapter
                // below.
                var currentAdapterDescriptions = new List<AdapterDescription>(m_Provider.GetAdapterDescriptions());

                bool isAdapterServiceManagementListAltered = false;

                foreach (var description in currentAdapterDescriptions)
                {
                    if (!m_AdapterServiceManagements.Exists(o => o.AdapterDescription == description))
                    {
                        m_AdapterServiceManagements.Add(new AdapterServiceManagement(m_Provider, description));

                        m_Debug?.Log(ImportanceType.Info, string.Format("{0}: Adapter {1} added.", "WlanServiceManagement", description));

                        isAdapterServiceManagementListAltered = true;
                    }
                }

                //Update the adapter service obviously regardless of the above, i.e. one adapter might come while another adapter might be gone...
                foreach (var fsAdapterService in m_AdapterServiceManagements)
                {
                    // Example: with known adapters A and B and the provider now listing only A, A
                    // stays active and B becomes inactive, which counts as a change.
                    var newIsActive = currentAdapterDescriptions.Contains(fsAdapterService.AdapterDescription);

                    if (fsAdapterService.IsActive != newIsActive)
                    {
                        fsAdapterService.IsActive = newIsActive;
                        isAdapterServiceManagementListAltered = true;
                    }
                }

                if (isAdapterServiceManagementListAltered)
                {
                    this.RaiseAdapterServiceManagementsUpdatedEvent();
                }

                // Reselection runs even when nothing changed, since the preference may have been
                // set before its adapter appeared.
                this.UpdateAdapterServiceManagementCurrent();
            }
            catch (Exception)
            {
                m_Debug?.Log(ImportanceType.Fail, "WlanServiceManagement: An error occurred while updating the list of available adapters.");
                // Rethrows after logging, so direct callers still see the failure.
                throw;
            }
        }
        private void UpdateAdapterServiceManagementCurrent()
        {
            //Obtain the active adaptors only
            var actives = m_AdapterServiceManagements.Where(o => o.IsActive).ToList();

            //Now let's try and see whether the preferred adapter is now available
            //If yes, we select it
            AdapterServiceManagement newAdapterServiceManagementPreferred = null;

            // With a preference set, only that adapter can become current. If it is not active,
            // the result is null even when other adapters are active: active A and B with
            // preferred C gives no current adapter.
            if (m_AdapterDescriptionPreferred != default(AdapterDescription))
            {
                foreach (var fsAdapterService in actives)
                {
                    if (fsAdapterService.AdapterDescription == m_AdapterDescriptionPreferred)
                    {
                        newAdapterServiceManagementPreferred = fsAdapterService;
                        break;
                    }
                }
            }
            //If no adapter is preferred, we try to select the first available adapter
            else if (actives.Count != 0)
            {
                // Without a preference, list order decides, so the earliest added active adapter
                // wins.
                newAdapterServiceManagementPreferred = actives[0];
            }

            this.AdapterServiceManagementCurrent = newAdapterServiceManagementPreferred;
        }
        private string GetDebuggerDisplay()
        {
            return "WlanServiceManagement: " + m_Provider.Description;
        }

        #region Events
        public event EventHandler AdapterServiceManagementsUpdated;
        protected void RaiseAdapterServiceManagementsUpdatedEvent()
        {
            OnAdapterServiceManagementsUpdated(EventArgs.Empty);
        }
        protected virtual void OnAdapterServiceManagementsUpdated(EventArgs args)
        {
            // Null throws here; the raise method always passes EventArgs.Empty.
            if (args == null)
            {
                throw new ParameterException("args", args);
            }

            AdapterServiceManagementsUpdated?.Invoke(this, args);
        }

        private void Provider_AdapterActivated(object sender, AdapterDescriptionEventArgs args)
        {
            try
            {
                m_Debug?.Log(ImportanceType.Info, string.Format("{0}: Adapter {1} is activated.", "WlanServiceManagement", args.AdapterDescription));

                // Any exception is swallowed because this runs inside the provider's event raise;
                // UpdateAdapterServiceManagements has already logged it.
                this.UpdateAdapterServiceManagements();
            }
            catch (Exception) { }
        }
        private void Provider_AdapterDeactivated(object sender, AdapterDescriptionEventArgs args)
        {
            try
            {
                m_Debug?.Log(ImportanceType.Info, string.Format("{0}: Adapter {1} is deactivated.", "WlanServiceManagement", args.AdapterDescription));

                // Swallowed in the same way as in the activation handler, so a failed update does
                // not propagate into the provider.
                this.UpdateAdapterServiceManagements();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
