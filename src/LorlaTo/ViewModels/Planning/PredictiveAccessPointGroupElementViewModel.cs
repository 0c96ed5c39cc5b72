/*
 * Shows one planned access point band as a node in the planning tree, and keeps that node and the
 * band in step in both directions. The constructor reads the band, its router (`Parent`) and the
 * snapshot above it (`Parent.Parent`), then subscribes to changes on the band, the router and the
 * app settings. Band changes become property notifications and a rebuilt tooltip. Check state and
 * SSID edits are written back to the model: the SSID edit goes through the snapshot's undo
 * history. Commands send highlighting and group moves to the owning list view model. Every command
 * does nothing once `Dispose` has set the disposed flag.
 */
using BaseFramework.Diagnostics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using LorlaTo;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveAccessPointGroupElementViewModel : TreeElementViewModel
    {
        /// <summary>
        /// Set only by `Dispose`. Every command's execute and can-execute check it, so a node that
        /// the tree still holds but has disposed stays inert.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Owning list. It takes the highlight, does the group moves, answers which bands are
        /// checked and rebuilds the root after a move.
        /// </summary>
        private readonly PredictiveAccessPointListViewModel m_Main;
        private readonly RouterBand m_Prototype;
        /// <summary>
        /// Taken once from the band's grandparent in the constructor, so group commands always act
        /// on that snapshot.
        /// </summary>
        private readonly Snapshot m_Snapshot;
        /// <summary>
        /// Starts as the localized no-value text and changes only through the setter. Unchanged
        /// values raise no notification.
        /// </summary>
        private string m_Value;
        /// <summary>
        /// Starts at -1, which is not a defined `RssiType`, so `RssiTypeColor` uses its faint
        /// fallback until a real type is assigned.
        /// </summary>
        private LorlaTo.Base.Enums.RssiType m_RssiType;

        public PredictiveAccessPointListViewModel Main { get { return m_Main; } }

        public RouterBand Prototype { get { return m_Prototype; } }

        public Snapshot Snapshot { get { return m_Snapshot; } }

        /// <summary>
        /// Each get builds a new command object. The command makes this node the list's highlighted
        /// element.
        /// </summary>
        public ICommand SetHighlightStateCommand
        {
            get
            {
                return BaseFramework.ViewModels.Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                            m_Main.HighlightedElement = this;
                    },
                    () => { return !m_IsDisposed; });
            }
        }

        public ICommand ToggleAndHighlightCommand
        {
            get
            {
                return BaseFramework.ViewModels.Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // The toggle runs before the highlight, so the highlighted node
                            // already shows its new check state.
                            ToggleCommand.Execute(null);
                            SetHighlightStateCommand.Execute(null);
                        }
                    },
                    () => { return !m_IsDisposed; });
            }
        }

        /// <summary>
        /// Any security type other than `Open` counts as secured.
        /// </summary>
        public bool IsSecured { get { return m_Prototype.Security != SecurityType.Open; } }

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

        public RssiType RssiType
        {
            get { return m_RssiType; }
            set
            {
                if (m_RssiType != value)
                {
                    m_RssiType = value;

                    RaisePropertyChangedEvent("RssiType");
                    // The color is derived from the RSSI type, so both notifications are needed
                    // for the swatch to update.
                    RaisePropertyChangedEvent("RssiTypeColor");
                }
            }
        }

        public Color RssiTypeColor
        {
            get
            {
                // A defined type is used as an index into the color picker for the current heatmap
                // gradient. Anything else, such as the initial -1, gives black at alpha 16 of 255,
                // which is almost transparent.
                if (Enum.IsDefined(typeof (RssiType), m_RssiType))
                    return
                        BasePainter.GetFastRssiColorPicker(AppSettings.Default.HeatmapPreviewGradientTypeCurrent).
                            GetColorForIndex((int) m_RssiType);
                return Color.FromArgb(16, 0, 0, 0);
            }
        }

        public IEnumerable<string> TargetCustomGroupNames
        {
            get
            {
                // The snapshot's custom group names, with the localized Ungrouped entry added last
                // as a target for leaving every group.
                return
                    m_Snapshot.AccessPointGroups.Select(o => o.Name).Append(LorlaTo.Resources.Strings.Doc.Ungrouped);
            }
        }

        public ICommand MoveAccessPointToCustomGroupCommand
        {
            get
            {
                return BaseFramework.ViewModels.Cmd.Create(
                    (string target) =>
                    {
                        if (!m_IsDisposed)
                        {
                            m_Main.MoveToGroup(m_Snapshot, m_Prototype.Bssid, target);
                            // The root is rebuilt after the move so the tree reflects the new
                            // grouping.
                            m_Main.UpdateRootElement();
                        }
                    },
                    (string target) => ! m_IsDisposed && m_Snapshot.AccessPointGroups.FirstOrDefault(o => o.Bssids.Contains(m_Prototype.Bssid))?.Name != target);
            }
        }

        /// <summary>
        /// Moves every checked BSSID in this snapshot, not only this node. It is enabled only while
        /// at least one is checked.
        /// </summary>
        public ICommand MoveCheckedAccessPointsToCustomGroupCommand
        {
            get
            {
                return BaseFramework.ViewModels.Cmd.Create(
                    (string target) =>
                    {
                        IEnumerable<Mac> bssids;
                        // If the checked lookup fails, nothing is moved and the tree is not
                        // rebuilt.
                        if (!m_IsDisposed && m_Main.TryGetCheckedInSnapshot(m_Snapshot, out bssids))
                        {
                            m_Main.MoveToGroup(m_Snapshot, bssids, target);
                            m_Main.UpdateRootElement();
                        }
                    },
                    (string target) => !m_IsDisposed && m_Main.IsAnyCheckedInSnapshot(m_Snapshot));
            }
        }

        public ICommand CopySsidBssidCommand
        {
            get
            {
                return BaseFramework.ViewModels.Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Clipboard access can throw. The error is logged as a warning and not
                            // rethrown. `false` means the copied text is not kept on the clipboard
                            // after the application exits.
                            try
                            {
                                Clipboard.SetDataObject(GetFullDisplayName(), false);
                            }
                            catch (Exception ex)
                            {
                                App.Debug.Log(ImportanceType.Warning, ex, "Clipboard error.");
                            }
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        public string Ssid { get { return m_Prototype.Ssid; } }

        /// <summary>
        /// Explicit conversion of the `Mac` value to text.
        /// </summary>
        public string Bssid { get { return (string)m_Prototype.Bssid; } }

        public string Alias { get { return m_Prototype.Parent.Alias; } }

        public string Vendor { get { return m_Prototype.Vendor; } }

        public string Model { get { return m_Prototype.Model; } }

        public string PhyTypes { get { return Base.Helpers.PhyTypeHelpers.Format(m_Prototype.PhyTypes, LorlaTo.Resources.Strings.Doc.NoValue); } }

        public string Security { get { return Base.Helpers.SecurityTypeHelpers.Format(m_Prototype.Security, LorlaTo.Resources.Strings.Doc.NoValue); } }

        /// <summary>
        /// Pattern: formatted channel, then band text and width in MHz in parentheses. The same
        /// layout is built for the tooltip in `GetTextForToolTip`.
        /// </summary>
        public string ChannelInfo
        {
            get
            {
                return String.Format(
                    "{0} ({1}, {2} {3})",
                    m_Prototype.ChannelStruct.GetChannelFormatted(null),
                    Base.Helpers.BandTypeHelpers.Format(m_Prototype.Type, LorlaTo.Resources.Strings.Doc.GHz),
                    m_Prototype.ChannelWidth,
                    LorlaTo.Resources.Strings.Doc.MHz);
            }
        }

        public string TransmitPower { get
        {
            // Rounded to two decimals, so 17.456 shows as 17.46. The tooltip uses the unrounded
            // value.
            return string.Format("{0} {1}", Math.Round(m_Prototype.TransmitPower, 2), LorlaTo.Resources.Strings.Doc.DecibelM);
        } }

        public string AntennaModelName { get { return m_Prototype.Antenna.FullName; } }

        /// <summary>
        /// The base name is "SSID / BSSID", the same text as `GetFullDisplayName`. Throws
        /// `ParameterException` for a null `main` or `prototype`.
        /// </summary>
        public PredictiveAccessPointGroupElementViewModel(
            PredictiveAccessPointListViewModel main,
            RouterBand prototype,
            bool isEnabled = true)
            : base(prototype.Ssid + " / " + prototype.Bssid, isEnabled, false)
        {
            if (main == null)
                throw new BaseFramework.Exceptions.ParameterException("main", main);
            if (prototype == null)
                throw new BaseFramework.Exceptions.ParameterException("prototype", prototype);

            m_IsDisposed = false;
            m_Main = main;
            m_Prototype = prototype;
            m_Snapshot = prototype.Parent.Parent;

            m_Value = LorlaTo.Resources.Strings.Doc.NoValue;
            m_RssiType = (RssiType)(-1);

            // Evaluated each time rename is attempted. The feature check receives `IsSample` from
            // the object four parent levels above the band.
            NameViewModel.CanRenamePostDelegate = ()
                => App.Features.AliasCreation(true, AppearanceType.Planning, m_Prototype.Parent.Parent.Parent.Parent.IsSample);
            NameViewModel.ToolTipText = GetTextForToolTip();
            // 52 characters for the combined display name. While renaming, the limit drops to 32
            // (see `NameViewModel_PropertyChanged`).
            NameViewModel.MaxNameLength = 52;
            NameViewModel.Renamed += NameViewModel_Renamed;
            NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;

            // The router raises `Alias`, and the band raises its own properties. Both these
            // handlers and the settings handler are removed in `Dispose`.
            m_Prototype.Parent.PropertyChanged += ParentPrototype_PropertyChanged;
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;

            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // Copies the band's initial check state onto the node.
            SetCheckState(prototype.IsChecked);
        }

        public override void Dispose()
        {
            // The guard removes the handlers only once. `base.Dispose` still runs on every call.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                m_Prototype.Parent.PropertyChanged -= ParentPrototype_PropertyChanged;

                NameViewModel.Renamed -= NameViewModel_Renamed;

                m_IsDisposed = true;
            }

            base.Dispose();
        }

        /// <summary>
        /// Builds the tooltip from the band's current values. It is called again after each change
        /// that affects a shown field.
        /// </summary>
        private string GetTextForToolTip()
        {
            string ssid = m_Prototype.Ssid;
            string bssid = m_Prototype.Bssid.ToString();
            string vendor = m_Prototype.Vendor;
            string phyTypes = Base.Helpers.PhyTypeHelpers.Format(m_Prototype.PhyTypes, LorlaTo.Resources.Strings.Doc.NoValue);
            string securityType = Base.Helpers.SecurityTypeHelpers.Format(m_Prototype.Security, LorlaTo.Resources.Strings.Doc.NoValue);
            string channelInfo = string.Format("{0} ({1}, {2} {3})",
                m_Prototype.ChannelStruct.GetChannelFormatted(null),
                Base.Helpers.BandTypeHelpers.Format(m_Prototype.Type, LorlaTo.Resources.Strings.Doc.GHz),
                m_Prototype.ChannelWidth,
                LorlaTo.Resources.Strings.Doc.MHz);
            string alias = m_Prototype.Parent.Alias;
            string model = m_Prototype.Model;
            // Unlike `TransmitPower`, no rounding is applied here.
            string transmitPower = string.Format("{0} {1}", m_Prototype.TransmitPower, LorlaTo.Resources.Strings.Doc.DecibelM);

            return Utils.GetTextForAccessPointToolTip(alias, ssid, bssid, vendor, model, phyTypes, securityType, channelInfo, transmitPower);
        }

        private string GetFullDisplayName()
        {
            return string.Format("{0} / {1}", m_Prototype.Ssid, m_Prototype.Bssid);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            switch (args.PropertyName)
            {
                case "IsChecked":
                    // Pushes the node's check state to the band. An indeterminate (null) state
                    // counts as unchecked. The equality guard skips the write when the values
                    // already match, so the band's `IsChecked` notification, which calls
                    // `SetCheckState`, does not start another round.
                    if (m_Prototype.IsChecked != (IsChecked.HasValue && IsChecked.Value))
                        m_Prototype.IsChecked = IsChecked.HasValue && IsChecked.Value;
                    break;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                // A gradient change alters the color for the same RSSI type, so `RssiTypeColor` is
                // re-announced.
                case "HeatmapPreviewGradientTypeCurrent":
                    RaisePropertyChangedEvent("RssiTypeColor");
                    break;
            }
        }

        private void Prototype_PropertyChanged(object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            // Maps band property names to the properties of this node. Every handled case except
            // `IsChecked` also rebuilds the tooltip. Unhandled names are ignored.
            RouterBand prototype = sender as RouterBand;
            if (prototype != null)
            {
                switch (args.PropertyName)
                {
                    case "IsChecked":
                        SetCheckState(prototype.IsChecked);
                        break;
                    case "PhyTypes":
                        RaisePropertyChangedEvent("PhyTypes");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Channel":
                    case "ChannelWidth":
                    // All three inputs feed the `ChannelInfo` text.
                    case "Is24ChannelSideUpper":
                        RaisePropertyChangedEvent("ChannelInfo");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Ssid":
                        // The combined name is replaced only when no edit is in progress, so the
                        // user's partly typed SSID is not overwritten.
                        if (!NameViewModel.IsRenameEnabled)
                            NameViewModel.Name = GetFullDisplayName();
                        RaisePropertyChangedEvent("Ssid");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Security":
                        RaisePropertyChangedEvent("Security");
                        RaisePropertyChangedEvent("IsSecured");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Bssid":
                        if (!NameViewModel.IsRenameEnabled)
                            NameViewModel.Name = GetFullDisplayName();
                        RaisePropertyChangedEvent("Bssid");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Vendor":
                        RaisePropertyChangedEvent("Vendor");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Model":
                        RaisePropertyChangedEvent("Model");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "TransmitPower":
                        RaisePropertyChangedEvent("TransmitPower");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                    case "Antenna":
                        RaisePropertyChangedEvent("AntennaModelName");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                }
            }
        }

        private void ParentPrototype_PropertyChanged(object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            // Only an alias change coming from a `Router` matters. The router's other properties
            // are ignored.
            if (sender is Router && args.PropertyName == "Alias")
            {
                RaisePropertyChangedEvent("Alias");
                NameViewModel.ToolTipText = GetTextForToolTip();
            }
        }

        /// <summary>
        /// Commits an SSID edit. A blank or whitespace name falls back to the band's `DefaultSsid`.
        /// The band is looked up by Id in the snapshot, and the change is recorded in the
        /// snapshot's `History` so it can be undone. If the lookup fails, the SSID is not changed,
        /// but `Ssid` and the tooltip are still refreshed.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var nameEditingViewModel = sender as RenamableViewModel;
            if (nameEditingViewModel != null && nameEditingViewModel.IsRenameEnabled)
            {
                string newSsid = string.IsNullOrWhiteSpace(nameEditingViewModel.Name) ? m_Prototype.DefaultSsid : nameEditingViewModel.Name;
                if (newSsid != m_Prototype.Ssid)
                {
                    RouterBand band;
                    if (m_Prototype.Parent.Parent.TryGetBand(m_Prototype.Id, out band))
                        m_Prototype.Parent.Parent.History.Do(UndoRedoElementHelper.ChangingBandProperty(m_Prototype.Parent.Parent, band, "Ssid", newSsid));

                    RaisePropertyChangedEvent("Ssid");
                    NameViewModel.ToolTipText = GetTextForToolTip();
                }
            }
        }

        /// <summary>
        /// Entering edit mode shows the bare SSID with a 32-character limit. Leaving it restores
        /// the "SSID / BSSID" name with a 52-character limit.
        /// </summary>
        private void NameViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsRenameEnabled")
            {
                if (NameViewModel.IsRenameEnabled)
                {
                    NameViewModel.MaxNameLength = 32;
                    NameViewModel.Name = m_Prototype.Ssid;
                }
                else
                {
                    NameViewModel.MaxNameLength = 52;
                    NameViewModel.Name = GetFullDisplayName();
                }
            }
        }
    }
}
