/*
 * Keeps one AdapterServiceManagement per adapter description seen from an IWlanServiceProvider and
 * picks one active entry as current. UpdateAdapterServiceManagements asks the provider for the
 * present adapters, adds entries for new ones, marks each entry active or inactive, and then
 * reselects the current entry. The provider's activation and deactivation events trigger that same
 * update. List changes raise AdapterServiceManagementsUpdated, and changes of the current entry or
 * the preferred adapter raise property-changed notifications. This code never removes entries.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace LorlaTo.Core.Scan
{
  /// <verification>[Unverified]</verification>
  /// <services>
  /// <service uri="nethelp://LorlaTo/LorlaTo.Core/Scan/WlanServiceManagement#Constructors">Used to initialize the collections of available wireless network adapters.</service>
  /// </services>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class WlanServiceManagement : Notifying
  {
    #region Event handlers

    /// <verification>[Unverified]</verification>
    public event EventHandler AdapterServiceManagementsUpdated;

    #endregion
    #region Fields

    private readonly IWlanServiceProvider m_Provider;
    private readonly IDebug m_Debug;
    /// <summary>
    /// Holds every adapter added so far, active or not, in insertion order. That order decides
    /// which active entry is picked when no preferred adapter is set.
    /// </summary>
    private readonly List<AdapterServiceManagement> m_AdapterServiceManagements;
    private AdapterServiceManagement m_AdapterServiceManagementCurrent;
    /// <summary>
    /// default(AdapterDescription) means no preference; any other value limits the current entry to
    /// that adapter.
    /// </summary>
    private AdapterDescription m_AdapterDescriptionPreferred;

    #endregion
    #region Properties

    /// <verification>[Unverified]</verification>
    /// <services>
    /// <service uri="nethelp://LorlaTo/LorlaTo.Core/Scan/WlanServiceManagement#UpdateAdapterServiceManagements()">Used to get the collection as the result of the update.</service>
    /// </services>
    public ReadOnlyCollection<AdapterServiceManagement> AdapterServiceManagements
    {
      // Each get creates a new read-only wrapper over the live list, not a copy. Enumerating it
      // while an update adds entries fails just as it would for the list.
      get => new ReadOnlyCollection<AdapterServiceManagement>(m_AdapterServiceManagements);
    }
    public AdapterServiceManagement AdapterServiceManagementCurrent
    {
      get => m_AdapterServiceManagementCurrent;
      private set
      {
        // Assigning the entry that is already current does nothing, so no notification is raised.
        if (m_AdapterServiceManagementCurrent != value)
        {
          // Null is not logged but is still stored and notified; this is how the current entry
          // gets cleared.
          if (value != null)
          {
            m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Setting {value.AdapterDescription} as current.");
          }

          m_AdapterServiceManagementCurrent = value;

          RaisePropertyChangedEvent(nameof(AdapterServiceManagementCurrent));
        }
      }
    }
    /// <verification>[Unverified]</verification>
    public AdapterDescription AdapterDescriptionPreferred
    {
      get => m_AdapterDescriptionPreferred;
      set
      {
        if (m_AdapterDescriptionPreferred != value)
        {
          m_AdapterDescriptionPreferred = value;

          RaisePropertyChangedEvent(nameof(AdapterDescriptionPreferred));

          // Reselection runs when a real preference is set, or when the preference is cleared
          // while there is no current entry. Clearing it while an entry is current keeps that
          // entry, even if it is not the first active one.
          if (m_AdapterDescriptionPreferred != default(AdapterDescription) || m_AdapterServiceManagementCurrent == null)
          {
            // Re-set the current adapter with respect to the preferred adapter after the new preferred
            // value is received.

            UpdateAdapterServiceManagementCurrent();
          }
        }
      }
    }

    #endregion
    #region Constructors

    /// <exception cref="ParameterException">
    /// provider is <b>null</b>.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public WlanServiceManagement(IWlanServiceProvider provider, IDebug debug = null)
    {
      if (provider == null)
      {
        throw new ParameterException(nameof(provider), provider);
      }

      m_Provider = provider;
      m_Debug = debug;
      m_AdapterServiceManagements = new List<AdapterServiceManagement>(20);
      m_AdapterServiceManagementCurrent = null;
      m_AdapterDescriptionPreferred = default(AdapterDescription);

      // These handlers are never unsubscribed in this code, so the provider's events keep this
      // instance reachable.
      m_Provider.AdapterActivated += new AdapterDescriptionEventHandler(Provider_AdapterActivated);
      m_Provider.AdapterDeactivated += new AdapterDescriptionEventHandler(Provider_AdapterDeactivated);
    }
    
    #endregion
    #region Public members

    /// <verification>[Unverified]</verification>
    public void AddAdapterServiceManagement(AdapterDescription description)
    {
      // A duplicate description is ignored with no event and no reselection. A hand-added entry
      // keeps whatever IsActive it starts with until the next update, which marks it inactive if
      // the provider does not list it.
      if (!m_AdapterServiceManagements.Exists(o => o.AdapterDescription == description))
      {
        m_AdapterServiceManagements.Add(new AdapterServiceManagement(m_Provider, description));

        m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Adapter {description} added manually.");

        RaiseAdapterServiceManagementsUpdatedEvent();
        
        // Possibly, update the current adapter with respect to the preferred adapter.
        
        UpdateAdapterServiceManagementCurrent();
      }
    }
    /// <exception cref="WlanServiceException"></exception>
    /// <verification>[Unverified]</verification>
    /// <services>
    /// <service uri="nethelp://LorlaTo/LorlaTo.Core/Scan/WlanServiceManagement#AdapterServiceManagements">Used to get the collection as the result of the update.</service>
    /// <service uri="nethelp://LorlaTo/LorlaTo.Core/Scan/WlanServiceManagement#AdapterServiceManagementCurrent">Used to get the collection as the result of the update.</service>
    /// </services>
    public void UpdateAdapterServiceManagements()
    {
      try
      {
        m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Updating the list of available adapters.");
        
        // The provider is asked once and its answer copied, so both loops below work from the same
        // snapshot.
        var availableDescriptions = new List<AdapterDescription>(m_Provider.GetAdapterDescriptions());
        var raiseEvent = false;
        
        foreach (var description in availableDescriptions)
        {
          if (!m_AdapterServiceManagements.Exists(o => o.AdapterDescription == description))
          {
            m_AdapterServiceManagements.Add(new AdapterServiceManagement(m_Provider, description));

            m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Adapter {description} added.");

            raiseEvent = true;
          }
        }

        // This covers all entries, including those just added. An adapter missing from the answer
        // stays listed but becomes inactive, and one that comes back is reactivated rather than
        // added again.
        foreach (var o in m_AdapterServiceManagements)
        {
          var isActive = availableDescriptions.Contains(o.AdapterDescription);

          if (o.IsActive != isActive)
          {
            o.IsActive = isActive;

            raiseEvent = true;
          }
        }

        // One event covers all additions and state changes of this update; none is raised if
        // nothing changed.
        if (raiseEvent)
        {
          RaiseAdapterServiceManagementsUpdatedEvent();
        }

        // Update the current adapter with respect to the preferred adapter.
        
        UpdateAdapterServiceManagementCurrent();
      }
      catch (Exception)
      {
        // The error is logged and rethrown. Additions and state changes made before the failure
        // stay in place, and if the failure comes before reselection, the current entry is left as
        // it was.
        m_Debug?.Log(ImportanceType.Error, $"{nameof(WlanServiceManagement)}: An error occurred while updating the list of available adapters.");

        throw;
      }
    }
    
    #endregion

    private void UpdateAdapterServiceManagementCurrent()
    {
      // Only active entries are candidates, so an inactive adapter is never current, even when it
      // is the preferred one.
      var activeManagements = m_AdapterServiceManagements.Where(o => o.IsActive).ToList();

      AdapterServiceManagement management = null;

      // If a preference is set but no active entry matches, management stays null and the current
      // entry is cleared. For example, preferring B while only A is active leaves no current
      // entry.
      if (m_AdapterDescriptionPreferred != default(AdapterDescription))
      {
        // Find a service with respect to the preferred adapter.

        foreach (var o in activeManagements)
        {
          if (o.AdapterDescription == m_AdapterDescriptionPreferred)
          {
            management = o;
            break;
          }
        }
      }
      else if (activeManagements.Count > 0)
      {
        // Without a preference, the first active entry in list order wins.
        management = activeManagements[0];
      }

      // Set the current service.

      AdapterServiceManagementCurrent = management;
    }

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this).And(m_Provider.Description);
    protected void RaiseAdapterServiceManagementsUpdatedEvent()
    {
      OnAdapterServiceManagementsUpdated(EventArgs.Empty);
    }
    /// <exception cref="ParameterException">
    /// args is <b>null</b>.
    /// </exception>
    /// <verification>[Unverified]</verification>
    protected virtual void OnAdapterServiceManagementsUpdated(EventArgs args)
    {
      // Null is refused; the raise helper always passes EventArgs.Empty.
      if (args == null) throw new ParameterException(nameof(args), args);

      AdapterServiceManagementsUpdated?.Invoke(this, args);
    }
    /// <summary>
    /// Exceptions from the update are dropped so they do not reach the provider's event raising;
    /// UpdateAdapterServiceManagements has already logged them.
    /// </summary>
    private void Provider_AdapterActivated(object sender, AdapterDescriptionEventArgs args)
    {
      try
      {
        m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Adapter {args.AdapterDescription} is activated.");

        UpdateAdapterServiceManagements();
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Deactivation runs the same full refresh as activation. The event argument is only logged;
    /// the list state comes from the provider's current answer.
    /// </summary>
    private void Provider_AdapterDeactivated(object sender, AdapterDescriptionEventArgs args)
    {
      try
      {
        m_Debug?.Log(ImportanceType.Debug, $"{nameof(WlanServiceManagement)}: Adapter {args.AdapterDescription} is deactivated.");

        UpdateAdapterServiceManagements();
      }
      catch (Exception)
      {
      }
    }
  }
}
