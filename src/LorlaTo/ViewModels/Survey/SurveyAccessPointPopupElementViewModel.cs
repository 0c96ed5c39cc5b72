/*
 * Presents one access point of a snapshot in a popup: display strings plus a toggle for manual
 * positioning. The constructor takes the description from the snapshot's AccessPointDescriptions
 * using the given BSSID. That BSSID is also used for alias lookup and custom positions, while the
 * display strings use the description's own Bssid. Toggling manual positioning goes through the
 * snapshot's undo history. Two events ask a listener to start positioning or to reset the
 * position.
 */
using System;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Survey
{
    public class SurveyAccessPointPopupElementViewModel : ViewModel
    {
        private readonly Snapshot m_Snapshot;
        private readonly Base.Entities.Mac m_Bssid;
        private readonly AccessPointDescription m_Prototype;

        public event EventHandler BeginPositioningRequested;
        public event EventHandler ResetPositionRequested;

        public AccessPointDescription Prototype
        {
            get 
            { 
                return m_Prototype; 
            }
        }
        public string Ssid
        {
            get 
            {
                // Hidden networks show a placeholder instead of their SSID.
                return !m_Prototype.IsHidden ? m_Prototype.Ssid : Doc.HiddenSsid;
            }
        }
        public string Bssid
        {
            get 
            { 
                // The default MAC is shown as NoValue rather than being formatted.
                return m_Prototype.Bssid != Base.Entities.Mac.Default ? m_Prototype.Bssid.ToString() : Doc.NoValue; 
            }
        }
        public string Alias
        {
            get
            {
                // The alias comes from the project's default alias storage, and a missing alias
                // shows NoValue.
                return m_Snapshot.Parent.Parent.AliasStorageDefault.Get(m_Bssid) ?? Doc.NoValue;
            }
        }
        public string Vendor
        {
            get 
            { 
                // Vendor, Phy, Security and Channel all show NoValue when the project OS is iOS or
                // the BSSID is the default MAC.
                return m_Snapshot.Parent.Parent.Os != OsType.Ios && m_Prototype.Bssid != Base.Entities.Mac.Default ? m_Prototype.Bssid.VendorName ?? Doc.NoValue : Doc.NoValue; 
            }
        }
        public string Phy
        {
            get 
            { 
                return m_Snapshot.Parent.Parent.Os != OsType.Ios && m_Prototype.Bssid != Base.Entities.Mac.Default ? PhyTypeHelpers.Format(m_Prototype.PhyTypes, Doc.NoValue) : Doc.NoValue; 
            }
        }
        public string Security
        {
            get 
            {
                return m_Snapshot.Parent.Parent.Os != OsType.Ios && m_Prototype.Bssid != Base.Entities.Mac.Default ? SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Doc.NoValue) : Doc.NoValue; 
            }
        }
        public string Channel
        {
            get
            {
                // Shown in the form "channel (band GHz, width MHz)".
                return m_Snapshot.Parent.Parent.Os != OsType.Ios && m_Prototype.Bssid != Base.Entities.Mac.Default
                    ? $"{m_Prototype.Channel.GetChannelFormatted()} ({BandTypeHelpers.Format(m_Prototype.Channel.Band, Doc.GHz)}, {m_Prototype.Channel.GetWidthFormatted()} {Doc.MHz})"
                    : Doc.NoValue;
            }
        }
        public bool CanManuallyPositioning
        {
            get
            {
                // Merged snapshots do not allow manual positioning.
                return !m_Snapshot.IsMerged;
            }
        }
        public bool IsManuallyPositioned
        {
            get 
            { 
                return m_Snapshot.CustomPositions.ContainsKey(m_Bssid); 
            }
            set
            {
                // Acts only when the requested value differs from the current state; the
                // description's position is recorded in the undo element.
                if (m_Snapshot.CustomPositions.ContainsKey(m_Bssid) != value)
                {
                    if (m_Snapshot.CustomPositions.ContainsKey(m_Bssid))
                    {
                        m_Snapshot.History.Do(UndoRedoElementHelper.UnSetRouterAsManuallyPositioned(m_Snapshot, m_Bssid, m_Prototype.Position));
                    }
                    else
                    {
                        m_Snapshot.History.Do(UndoRedoElementHelper.SetRouterAsManuallyPositioned(m_Snapshot, m_Bssid, m_Prototype.Position));
                    }
                    RaisePropertyChangedEvent("IsManuallyPositioned");
                    // BeginPositioningCommand depends on CustomPositions, so command states are
                    // refreshed after the change.
                    Cmd.RaiseCanExecuteChangedEvent();
                    // When manual positioning has just been removed, listeners are asked to reset
                    // the position.
                    if (!m_Snapshot.CustomPositions.ContainsKey(m_Bssid))
                    {
                        OnResetPositionRequested(EventArgs.Empty);
                    }
                }
            }
        }
        public System.Windows.Input.ICommand BeginPositioningCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    OnBeginPositioningRequested(EventArgs.Empty);
                },
                condition: () =>
                {
                    // Positioning can start only while a custom position exists for this BSSID.
                    return m_Snapshot.CustomPositions.ContainsKey(m_Bssid);
                });
            }
        }
        public SurveyAccessPointPopupElementViewModel(Snapshot snapshot, Base.Entities.Mac bssid)
        {
            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }
            m_Snapshot = snapshot;
            m_Bssid = bssid;
            m_Prototype = m_Snapshot.AccessPointDescriptions[m_Bssid];
        }
        private void OnBeginPositioningRequested(EventArgs args)
        {
            // The handler is copied to a local before the null check and the invoke.
            var evt = BeginPositioningRequested;
            evt?.Invoke(this, args);
        }
        private void OnResetPositionRequested(EventArgs args)
        {
            var evt = ResetPositionRequested;
            evt?.Invoke(this, args);
        }
    }
}
