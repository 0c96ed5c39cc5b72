/*
 * Presents one surveyed access point as a tree leaf, exposing display strings, commands and check,
 * enable, expand and current flags for binding. Its data comes from the access point description
 * found by BSSID in the survey prototype, which is reached through the parent tree; aliases live
 * in the alias storage two Parent steps above that prototype. Checking a leaf edits the survey's
 * shared CheckedBssids list rather than the leaf's own flag, and that flag changes only through
 * UpdateIsChecked. Renames flow from the name viewmodel's Renamed event into alias storage.
 * UpdateAlias pulls stored aliases back, with the handler detached while it does so.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Represents single leaf (access point's data) in the treeview.
    /// </summary>
    public class TreeLeafViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once by Dispose; the clipboard, alias and group commands check it and stop acting
        /// after disposal.
        /// </summary>
        private bool m_IsDisposed;
        private readonly TreeViewModel m_Parent;
        /// <summary>
        /// Key for this leaf in the survey's description dictionary, its checked list and the alias
        /// storage.
        /// </summary>
        private readonly Mac m_Bssid;
        private readonly AccessPointDescription m_Prototype;
        /// <summary>
        /// Name given to the constructor; showing it again means the leaf has no alias.
        /// </summary>
        private readonly string m_OriginName;
        private readonly RenamableViewModel m_NameViewModel;
        /// <summary>
        /// Copied from the shared CheckedBssids list at construction; after that it changes only
        /// through UpdateIsChecked.
        /// </summary>
        private bool m_IsChecked;
        private bool m_IsExpanded;
        private bool m_IsEnabled;
        private bool m_IsCurrent;
        private string m_Value;

        #region Public properties

        /// <summary>
        /// Gets parent viewmodel.
        /// </summary>
        public TreeViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets prototype of this viewmodel (access point's data).
        /// </summary>
        public AccessPointDescription Prototype
        {
            get { return m_Prototype; }
        }

        /// <summary>
        /// Gets viewmodel for access point's name.
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }

            // Only UpdateIsChecked writes here; SetIsChecked changes the shared list instead.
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
        /// Gets or sets a value indicating whether the item is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }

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
        /// Gets or sets a value indicating whether the item is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }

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
        /// Gets or sets a value indicating whether the item is current.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return m_IsCurrent;
            }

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
        /// Gets toggle command.
        /// </summary>
        public ICommand ToggleCommand
        {
            get
            {
                // A new command is built on each read. It toggles against the displayed state and
                // makes this leaf the tree's current item even when the check is refused.
                return Cmd.Create(() =>
                {
                    SetIsChecked(!m_IsChecked);
                    m_Parent.Current = this;
                });
            }
        }

        /// <summary>
        /// Gets copy clipboard command.
        /// </summary>
        public ICommand CopySsidBssidCommand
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
                                // Copies the raw stored SSID even for hidden networks, joined to
                                // the BSSID as "ssid / bssid". False means the data is not kept on
                                // the clipboard after the application exits. Clipboard failures
                                // are logged at verbose level and swallowed.
                                Clipboard.SetDataObject(string.Format("{0} / {1}", m_Prototype.Ssid, m_Prototype.Bssid), false);
                            }
                            catch (Exception e)
                            {
                                App.Debug.Log(ImportanceType.Verbose, e, "Clipboard error.");
                            }
                        }
                    },
                    () =>
                    {
                        return !m_IsDisposed;
                    });
            }
        }

        /// <summary>
        /// Gets command for the removing item alias.
        /// </summary>
        public ICommand RemoveAliasCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // Only changes the displayed name; alias storage is updated by
                        // NameViewModel_Renamed if the name viewmodel raises Renamed.
                        if (!m_IsDisposed && m_NameViewModel.Name != m_OriginName)
                        {
                            m_NameViewModel.Name = m_OriginName;
                        }
                    },
                    () =>
                    {
                        // Enabled only while a name other than the original is shown.
                        return !m_IsDisposed && m_NameViewModel.Name != m_OriginName;
                    });
            }
        }

        /// <summary>
        /// Gets command for the moving item into specified group.
        /// </summary>
        public ICommand MoveToGroupCommand
        {
            get
            {
                return Cmd.Create<string>((string target) =>
                {
                    if (!m_IsDisposed)
                    {
                        // The root element is updated right after each move so it matches the new
                        // grouping.
                        m_Parent.MoveToGroup(m_Bssid, target);
                        m_Parent.UpdateRootElement();
                    }
                },
                (string target) =>
                {
                    return !m_IsDisposed;
                });
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item is secured with password.
        /// </summary>
        public bool IsSecured
        {
            get
            {
                // Any value other than exactly SecurityType.Open counts as secured.
                return !(m_Prototype.SecurityTypes == SecurityType.Open);
            }
        }

        /// <summary>
        /// Gets or sets item value.
        /// </summary>
        public string Value
        {
            get
            {
                return m_Value;
            }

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
        /// Gets SSID of the access point.
        /// </summary>
        public string Ssid
        {
            get
            {
                // Hidden networks show the placeholder text instead of their stored SSID.
                return m_Prototype.IsHidden ? Doc.HiddenSsid : m_Prototype.Ssid;
            }
        }

        /// <summary>
        /// Gets BSSID of the access point.
        /// </summary>
        public string Bssid
        {
            get
            {
                // Mac.Default is treated as an unknown BSSID and shown as NoValue.
                return m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.ToString();
            }
        }

        /// <summary>
        /// Gets alias of the access point.
        /// </summary> 
        public string Alias
        {
            get
            {
                // Get yields null when no alias is stored, which is shown as NoValue.
                return m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Bssid) ?? Doc.NoValue;
            }
        }

        /// <summary>
        /// Gets Vendor of the access point.
        /// </summary>
        public string Vendor
        {
            get
            {
                // NoValue on Android projects, for a default BSSID, or when the vendor name is
                // null or empty.
                return m_Parent.Parent.Prototype.Parent.Parent.Os != OsType.Android && m_Prototype.Bssid != Mac.Default ? (!string.IsNullOrEmpty(m_Prototype.Bssid.VendorName) ? m_Prototype.Bssid.VendorName : Doc.NoValue) : Doc.NoValue;
            }
        }

        /// <summary>
        /// Gets PhyType of the access point.
        /// </summary>
        public string PhyTypes
        {
            get
            {
                // Uses the same Android and default-BSSID gate as Vendor; the helper receives
                // NoValue to use for empty flags.
                return m_Parent.Parent.Prototype.Parent.Parent.Os != OsType.Android && m_Prototype.Bssid != Mac.Default ? PhyTypeHelpers.Format(m_Prototype.PhyTypes, Doc.NoValue) : Doc.NoValue;
            }
        }

        /// <summary>
        /// Gets security type of the access point.
        /// </summary>
        public string SecurityTypes
        {
            get
            {
                return m_Parent.Parent.Prototype.Parent.Parent.Os != OsType.Android && m_Prototype.Bssid != Mac.Default ? SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Doc.NoValue) : Doc.NoValue;
            }
        }

        /// <summary>
        /// Gets channel info of the access point.
        /// </summary>
        public string ChannelInfo
        {
            get
            {
                // Builds the channel text followed by the band and the width in MHz in
                // parentheses, under the same gate as Vendor.
                return m_Parent.Parent.Prototype.Parent.Parent.Os != OsType.Android && m_Prototype.Bssid != Mac.Default
                    ? m_Prototype.Channel.GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Doc.GHz) + ", " + m_Prototype.Channel.GetWidthFormatted() + " " + Doc.MHz + ")"
                    : Doc.NoValue;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the TreeLeafViewModel class.
        /// </summary>
        /// <param name="parent">Parent viewmodel.</param>
        /// <param name="bssid">Access point BSSID.</param>
        /// <param name="name">Item name.</param>
        public TreeLeafViewModel(TreeViewModel parent, Mac bssid, string name)
        {
            // bssid is not checked here, but it must be a key in the survey's
            // AccessPointDescriptions because the lookup below depends on it.
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Bssid = bssid;
            m_Prototype = m_Parent.Parent.Prototype.AccessPointDescriptions[m_Bssid];
            m_OriginName = name;
            m_NameViewModel = new RenamableViewModel(name);
            m_NameViewModel.MaxNameLength = 32;
            m_NameViewModel.CanRename = true;
            // Rename permission is asked of the feature checks each time the delegate runs, and it
            // depends on whether the project is a sample.
            m_NameViewModel.CanRenamePostDelegate = delegate
                {
                    return App.Features.AliasCreation(true, AppearanceType.Survey, m_Parent.Parent.Prototype.Parent.Parent.IsSample);
                };
            // The tooltip reads the alias straight from storage, so it can be built before the
            // stored alias is applied to Name.
            m_NameViewModel.ToolTipText = GetTextForToolTip();
            // The initial state is read directly from the shared list, so no change event is
            // raised during construction.
            m_IsChecked = m_Parent.Parent.Prototype.CheckedBssids.Contains(m_Bssid);
            m_IsExpanded = true;
            m_IsEnabled = true;
            m_IsCurrent = false;
            m_Value = Doc.NoValue;

            string alias;

            // The alias is applied before Renamed is subscribed, so this assignment is never
            // handled as a user rename.
            if (m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
            {
                m_NameViewModel.Name = alias;
                m_NameViewModel.IsBold = true;
            }

            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        #region IDisposable implementation

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            // A second call does nothing. Unhooking the event stops later name changes from
            // touching alias storage.
            if (!m_IsDisposed)
            {
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_IsDisposed = true;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates checked state and triggers updates in the parent's state.
        /// </summary>
        /// <param name="state">New checked state of the item.</param>
        public void SetIsChecked(bool state)
        {
            // No-op when state already matches the displayed value. The flag itself is not set
            // here; only CheckedBssids changes.
            if (m_IsChecked != state)
            {
                if (state)
                {
                    // Asks for the count the list would have after the add; for example, 4 checked
                    // BSSIDs asks to allow 5.
                    if (App.Features.AccessPointView(true, m_Parent.Parent.Prototype.Parent.Parent.IsSample, m_Parent.Parent.Prototype.CheckedBssids.Count + 1))
                    {
                        m_Parent.Parent.Prototype.CheckedBssids.Add(m_Bssid);
                    }
                    else
                    {
                        // Refused: the event is raised with no change so the bound checkbox reads
                        // false again and undoes the click.
                        RaisePropertyChangedEvent("IsChecked");
                    }
                }
                else
                {
                    // Unchecking is not gated by any feature check.
                    m_Parent.Parent.Prototype.CheckedBssids.Remove(m_Bssid);
                }
            }
        }

        /// <summary>
        /// Updates checked state of the item.
        /// </summary>
        /// <param name="state">New checked state of the item.</param>
        public void UpdateIsChecked(bool state)
        {
            // After construction, this is the only path that changes the displayed check state.
            IsChecked = state;
        }

        /// <summary>
        /// Updates selectability state of the item.
        /// </summary>
        /// <param name="type">Visualization type.</param>
        public void UpdateIsEnabled(VisualizationType type)
        {
            // While a visualization calculation is pending, the leaf stays enabled whatever the
            // availability check would say.
            IsEnabled = m_Parent.Parent.Prototype.HasPendingVisualizationCalculation || Painter.IsVisualizationAvailableForAccessPointDescription(m_Parent.Parent.Prototype, m_Bssid, type);
        }

        /// <summary>
        /// Updates alias text in the UI.
        /// </summary>
        public void UpdateAlias()
        {
            // Detached so names written from storage here are not treated as user renames and
            // written back.
            m_NameViewModel.Renamed -= NameViewModel_Renamed;
            string alias;

            if (m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
            {
                m_NameViewModel.Name = alias;
                m_NameViewModel.IsBold = true;
            }
            else
            {
                // With no alias stored and the original name already shown, IsBold is left
                // untouched.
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
        /// Updates value.
        /// </summary>
        /// <param name="description">WgPack.</param>
        /// <param name="param">Type of access point parameter.</param>
        public void UpdateValue(Core.Heatmaps.WgPack description, AccessPointParameterType param)
        {
            double sourceParameterValue;
            // A null description or a missing parameter gives NoValue. Math.Round rounds halves to
            // even: -67.5 becomes -68, -66.5 becomes -66, -67.4 becomes -67.
            Value = description != null && description[m_Prototype.Bssid].TryGetParameterValue(param, out sourceParameterValue)
                ? AccessPointParameters.GetFormattedParameterValue(param, Math.Round(sourceParameterValue), false, 0)
                : Doc.NoValue;
        }

        #endregion

        private string GetTextForToolTip()
        {
            // Mirrors the display properties, except that an empty vendor name is passed through
            // unchanged and the alias may be null.
            string ssid = m_Prototype.IsHidden ? Doc.HiddenSsid : m_Prototype.Ssid;
            string bssid = m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.ToString();
            string vendor = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.Android || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : m_Prototype.Bssid.VendorName;
            string phyTypes = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.Android || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : PhyTypeHelpers.Format(m_Prototype.PhyTypes, Doc.NoValue);
            string securityTypes = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.Android || m_Prototype.Bssid == Mac.Default ? Doc.NoValue : SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Doc.NoValue);
            string channel = m_Parent.Parent.Prototype.Parent.Parent.Os == OsType.Android || m_Prototype.Bssid == Mac.Default 
                ? Doc.NoValue : m_Prototype.Channel.GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Doc.GHz) + ", " + m_Prototype.Channel.GetWidthFormatted() + " " + Doc.MHz + ")";
            string alias = m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Prototype.Bssid);

            return global::LorlaTo.ViewModels.Utils.GetTextForAccessPointToolTip(ssid, bssid, vendor, phyTypes, securityTypes, channel, alias);
        }

        #region Event handlers

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var viewModel = sender as RenamableViewModel;

            if (viewModel != null)
            {
                // A blank or original name clears the alias. For example, with original "Office",
                // typing "  " shows "Office" again, unbolded, and forgets the stored alias.
                if (string.IsNullOrWhiteSpace(viewModel.Name) || viewModel.Name == m_OriginName)
                {
                    viewModel.Name = m_OriginName;
                    viewModel.IsBold = false;
                    m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Forget(m_Bssid);
                }
                else if (viewModel.Name != m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Get(m_Bssid))
                {
                    // Reached only when the name differs from the stored alias. Typing "Lab"
                    // stores it and bolds the name; re-entering the current alias writes nothing.
                    viewModel.IsBold = true;
                    m_Parent.Parent.Prototype.Parent.Parent.AliasStorageDefault.Set(m_Bssid, viewModel.Name);
                }

                // The Alias binding and the tooltip are refreshed on every handled rename,
                // including reverts.
                RaisePropertyChangedEvent("Alias");
                m_NameViewModel.ToolTipText = GetTextForToolTip();
            }
        }

        #endregion
    }
}
