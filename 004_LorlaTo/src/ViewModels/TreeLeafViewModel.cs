using System;
using System.Windows;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for a single node list. This is a necessary object to manage the following functionality:
    ///  - View and change the current Access Point's alias
    ///  - Toggle the related Access Point
    ///  - Copy the Access Point's details in the clipboard
    /// </summary>
    public class TreeLeafViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly TreeViewModel m_Parent;
        private readonly Mac m_Bssid;
        private readonly AccessPointDescription m_Prototype;
        private readonly string m_OriginName;
        private readonly RenamableViewModel m_NameViewModel;
        private bool m_IsChecked;
        private bool m_IsExpanded;
        private bool m_IsEnabled;
        private bool m_IsCurrent;
        private string m_Value;

        /// <summary>
        /// Gets the parent view model
        /// </summary>
        public TreeViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets the appropriate node.
        /// </summary>
        public AccessPointDescription Prototype
        {
            get { return m_Prototype; }
        }

        /// <summary>
        /// Gets access point name container
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Gets a value indicating whether this item is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            private set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item is expanded or not.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item is enabled or not.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            private set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    RaisePropertyChangedEvent("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item is the current one or not.
        /// </summary>
        public bool IsCurrent
        {
            get { return m_IsCurrent; }
            set
            {
                if (m_IsCurrent != value)
                {
                    m_IsCurrent = value;
                    RaisePropertyChangedEvent("IsCurrent");
                }
            }
        }

        /// <summary>
        /// Gets the command to invert the IsChecked property.
        /// </summary>
        public System.Windows.Input.ICommand ToggleCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Checks or unchecks the point and then makes it the parent's current item,
                    // even if the check was refused.
                    SetIsChecked(!m_IsChecked);
                    m_Parent.Current = this;
                }, null);
            }
        }

        /// <summary>
        /// Gets the command to copy the appropriate node details in the clipboard.
        /// </summary>
        public System.Windows.Input.ICommand CopySsidBssidCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            try
                            {
                                // The second argument is false, so the copied text is not kept on
                                // the clipboard after the application exits. The clipboard can
                                // fail while another process holds it, so errors are logged as
                                // warnings rather than thrown.
                                Clipboard.SetDataObject(string.Format("{0} / {1}", m_Prototype.Ssid, m_Prototype.Bssid), false);
                            }
                            catch (Exception e)
                            {
                                Root.Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Warning, e, "Clipboard error.");
                            }
                        }
                    },
                    () =>
                    {
                        return m_IsDisposed == false;
                    });
            }
        }

        /// <summary>
        /// Gets the command to remove access point AliasStorage.
        /// </summary>
        public System.Windows.Input.ICommand RemoveAliasCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // Runs only when an alias is shown. Setting Name to the original raises
                        // Renamed, and that handler forgets the stored alias.
                        if ((m_IsDisposed == false) && (m_NameViewModel.Name != m_OriginName))
                        {
                            m_NameViewModel.Name = m_OriginName;
                        }
                    },
                    () => (m_IsDisposed == false) && (m_NameViewModel.Name != m_OriginName));
            }
        }

        /// <summary>
        /// Gets the command to move an Access Point to a specific group.
        /// </summary>
        public System.Windows.Input.ICommand MoveToGroupCommand
        {
            get
            {
                return Cmd.Create<string>(
                    (target) =>
                    {
                        if (m_IsDisposed == false)
                        {
                            // The tree root is rebuilt after the move so the leaf shows under its
                            // new group. This leaf may be disposed as part of that rebuild.
                            m_Parent.MoveToGroup(m_Bssid, target);
                            m_Parent.UpdateRootElement();
                        }
                    },
                    target => m_IsDisposed == false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this SSID is secured.
        /// </summary>
        public bool IsSecured
        {
            get { return m_Prototype.SecurityTypes != SecurityType.Open; }
        }

        /// <summary>
        /// Gets or sets the column value.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    RaisePropertyChangedEvent("Value");
                }
            }
        }

        /// <summary>
        /// Gets a certain access point ssid.
        /// </summary>
        public string Ssid
        {
            // Hidden networks show a placeholder instead of their raw SSID.
            get { return m_Prototype.IsHidden ? Doc.HiddenSsid : m_Prototype.Ssid; }
        }

        /// <summary>
        /// Gets a certain access point bssid.
        /// </summary>
        public string Bssid
        {
            // A default MAC means there is no hardware address, and "no value" is shown instead.
            get { return m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.ToString(); }
        }

        /// <summary>
        /// Gets a certain access point alias.
        /// </summary>
        public string Alias
        {
            get { return m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Bssid) ?? Doc.NoValue; }
        }

        /// <summary>
        /// Gets a certain access point vendor name.
        /// </summary>
        public string Vendor
        {
            get
            {
                // Vendor, PHY, security and channel are shown as "no value" for iOS projects and
                // for points with no hardware address. The same rule is repeated in
                // GetTextForToolTip and must be kept in step with it.
                return m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default
                    ? Doc.NoValue
                    : m_Prototype.Bssid.VendorName;
            }
        }

        /// <summary>
        /// Gets a certain access point PHY.
        /// </summary>
        public string PhyTypes
        {
            get
            {
                return m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default
                    ? Doc.NoValue
                    : PhyTypeHelpers.Format(m_Prototype.PhyTypes, Doc.NoValue);
            }
        }

        /// <summary>
        /// Gets a certain access point security type.
        /// </summary>
        public string SecurityTypes
        {
            get
            {
                return m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default
                    ? Doc.NoValue
                    : SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Doc.NoValue);
            }
        }

        /// <summary>
        /// Gets a certain access point channel info.
        /// </summary>
        public string ChannelInfo
        {
            get
            {
                return m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default
                    ? Doc.NoValue
                    : m_Prototype.Channel.GetChannelFormatted(null) + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Doc.App_GHz) + ", " +
                      m_Prototype.Channel.GetWidthFormatted() + " " + Doc.App_MHz + ")";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeLeafViewModel" /> class.
        /// </summary>
        /// <param name="parent">Parent TreeView object.</param>
        /// <param name="bssid">A MAC object which represents the current access point's BSSID</param>
        /// <param name="name">A string which represents the current access point's name which will be shown in the list.</param>
        public TreeLeafViewModel(TreeViewModel parent, Mac bssid, string name)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent, null);
            }

            if (name == null)
            {
                throw new ParameterException("name", name, null);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Bssid = bssid;
            // The indexer must find this BSSID in the parent prototype's descriptions. Everything
            // else reads from m_Prototype.
            m_Prototype = m_Parent.Parent.Prototype.AccessPointDescriptions[m_Bssid];
            // The scanned name is kept so that clearing or reverting an alias can restore it.
            m_OriginName = name;
            m_NameViewModel = new RenamableViewModel(name);

            {
                // Names longer than 32 characters are not accepted.
                m_NameViewModel.MaxNameLength = 32;
                m_NameViewModel.CanRename = true;
                // Evaluated each time a rename is attempted, so the sample-project check sees the
                // current project.
                m_NameViewModel.CanRenamePostDelegate = () =>
                    Root.Default.Features.AliasCreation(true, AppearanceType.List, m_Parent.Parent.Prototype.Parent.Parent.IsSample);
                m_NameViewModel.ToolTipText = GetTextForToolTip();
            }
            // Initial state is read straight from the shared set, bypassing SetIsChecked and its
            // feature limit.
            m_IsChecked = m_Parent.Parent.Prototype.CheckedBssids.Contains(m_Bssid);
            m_IsExpanded = true;
            m_IsEnabled = true;
            m_IsCurrent = false;
            m_Value = Doc.NoValue;
            string alias;
            // A stored alias replaces the scanned name and is shown in bold. This is done before
            // subscribing to Renamed, so it is not stored again.
            if (m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
            {
                m_NameViewModel.Name = alias;
                m_NameViewModel.IsBold = true;
            }

            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        /// <summary>
        /// Releases the event subscriptions of this object.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed == false)
            {
                // Only the Renamed subscription is released. Commands check m_IsDisposed, because
                // WPF may still invoke them afterwards.
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Sets a value indicating whether this Access Point is checked to be shown on the map.
        /// </summary>
        /// <param name="state">A value indicating whether this Access Point is checked to be shown on the map.</param>
        public void SetIsChecked(bool state)
        {
            if (m_IsChecked != state)
            {
                if (state)
                {
                    // The count passed is the total after this point would be added. For example,
                    // with 4 already checked the check is asked about 5.
                    if (Root.Default.Features.AccessPointView(true, m_Parent.Parent.Prototype.Parent.Parent.IsSample,
                            m_Parent.Parent.Prototype.CheckedBssids.Count + 1))
                    {
                        // Only the shared CheckedBssids set is changed here, and IsChecked itself
                        // is not set. The displayed state is expected to follow through
                        // UpdateIsChecked.
                        m_Parent.Parent.Prototype.CheckedBssids.Add(m_Bssid);
                    }
                    else
                    {
                        // The feature check refused the extra checked point, so m_IsChecked stays
                        // false. Raising the event anyway makes a bound check box that already
                        // flipped itself read the unchanged value and untick.
                        RaisePropertyChangedEvent("IsChecked");
                    }
                }
                else
                {
                    m_Parent.Parent.Prototype.CheckedBssids.Remove(m_Bssid);
                }
            }
        }

        /// <summary>
        /// Updates IsChecked property without sending any commands
        /// </summary>
        /// <param name="state">True if the AP is checked and false otherwise.</param>
        public void UpdateIsChecked(bool state)
        {
            // Sets the property and raises the change event without touching CheckedBssids or the
            // feature limit.
            IsChecked = state;
        }

        public void UpdateIsEnabled(VisualizationType type)
        {
            // The point is disabled when the painter cannot draw the chosen visualization for it.
            IsEnabled = Painter.IsVisualizationAvailableForAccessPointDescription(m_Parent.Parent.Prototype, m_Bssid, type);
        }

        /// <summary>
        /// Updates a certain node in the survey tree.
        /// </summary>
        public void UpdateAlias()
        {
            // Unhooked while the name is pushed back from the alias store, so setting Name here is
            // not taken as a user rename that would write the alias back or forget it. It is
            // hooked again only after the tooltip is rebuilt.
            m_NameViewModel.Renamed -= NameViewModel_Renamed;

            string alias;
            if (m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
            {
                m_NameViewModel.Name = alias;
                m_NameViewModel.IsBold = true;
            }
            else
            {
                // With no alias stored, the original name is restored only if a different name is
                // showing, to avoid a needless change notification.
                if (m_NameViewModel.Name != m_OriginName)
                {
                    m_NameViewModel.Name = m_OriginName;
                    m_NameViewModel.IsBold = false;
                }
            }

            RaisePropertyChangedEvent("Alias");
            m_NameViewModel.ToolTipText = GetTextForToolTip();
            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        /// <summary>
        /// Updates a certain node in the survey tree.
        /// </summary>
        /// <param name="description">WgPack object which is necessary to get description parameters (DHCP, FrameCount, etc)</param>
        /// <param name="param">Parameter which will be shown</param>
        public void UpdateValue(LorlaTo.Core.Heatmaps.WgPack description, AccessPointParameterType param)
        {
            double value;
            // A null pack or a missing parameter shows "no value". The reading is rounded to a
            // whole number before formatting, so -67.6 is shown as -68.
            Value = (description != null) && description[m_Prototype.Bssid].TryGetParameterValue(param, out value) ? AccessPointParameters.GetFormattedParameterValue(param, Math.Round(value), false) : Doc.NoValue;
        }

        private string GetTextForToolTip()
        {
            // The tooltip is built from the same values as the public column properties, with the
            // raw alias, which may be null.
            string ssid = m_Prototype.IsHidden ? Doc.HiddenSsid : m_Prototype.Ssid,
                   bssid = m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.ToString(),
                   vendor = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.VendorName,
                   phy = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : PhyTypeHelpers.Format(m_Prototype.PhyTypes, Doc.NoValue),
                   security = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Doc.NoValue),
                   channelInfo = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.iOS || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Channel.GetChannelFormatted(null) + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Doc.App_GHz) + ", " + m_Prototype.Channel.GetWidthFormatted() + " " + Doc.App_MHz + ")",
                   alias = m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Prototype.Bssid);

            return Utils.GetTextForAccessPointToolTip(ssid, bssid, vendor, phy, security, channelInfo, alias);
        }

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var model = sender as RenamableViewModel;
            if (model != null)
            {
                // An empty, blank or original name clears the alias. The box is reset to the
                // scanned name and the entry is dropped from the store, so renaming back to the
                // original never leaves a stored alias equal to the original name.
                if (string.IsNullOrWhiteSpace(model.Name) || (model.Name == m_OriginName))
                {
                    model.Name = m_OriginName;
                    model.IsBold = false;
                    m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Forget(m_Bssid);
                }
                else
                {
                    // Stores only when the name differs from the stored alias, so an unchanged
                    // rename makes no write to the store.
                    if (model.Name != m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Bssid))
                    {
                        model.IsBold = true;
                        m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Set(m_Bssid, model.Name);
                    }
                }

                RaisePropertyChangedEvent("Alias");
                m_NameViewModel.ToolTipText = GetTextForToolTip();
            }
        }
    }
}
