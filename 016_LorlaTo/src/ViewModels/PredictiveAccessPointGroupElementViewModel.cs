/*
 * Presents one RouterBand from the predictive model as an element of the access point tree,
 * exposing its SSID, BSSID, vendor, channel, security and power as display strings. The band and
 * its parent router are watched through PropertyChanged, and each relevant change is re-raised
 * under this view model's property name and refreshes the name tooltip. User edits flow the other
 * way: check-state changes and SSID renames become SnapshotActionChangeProperty entries in the
 * action history two levels above the band. Highlighting and moving to a custom group are
 * delegated to the owning list view model. Dispose unhooks the handlers and clears both
 * references, after which most members throw ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Resources.Strings;
using RouterBand = LorlaTo.Core.Data.Predictive.RouterBand;

namespace LorlaTo.ViewModels;

/// <summary>
/// The tree label starts as the band's SSID and is kept in step with it by the handlers below.
/// </summary>
public class PredictiveAccessPointGroupElementViewModel : TreeElementViewModel
{
    #region Data

    /// <summary>
    /// Set once by Dispose. Most getters, setters and commands check it before touching the
    /// prototype.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Owning list. It holds the highlighted element and performs group moves. Cleared on Dispose.
    /// </summary>
    private PredictiveAccessPointListViewModel _Main;
    /// <summary>
    /// The band shown by this element, whose events this instance subscribes to. Cleared on
    /// Dispose.
    /// </summary>
    private RouterBand _Prototype;
    private bool _isHighlighted;
    /// <summary>
    /// Starts as Doc.NoValue and is not derived from the prototype.
    /// </summary>
    private string _value;
    #endregion

    #region ViewModel properties

    public PredictiveAccessPointListViewModel Main
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Main;
        }
    }

    public RouterBand Prototype
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Prototype;
        }
    }

    public bool IsHighlighted
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _isHighlighted;
        }
        set
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (_isHighlighted != value)
            {
                _isHighlighted = value;
                RaisePropertyChangedEvent("IsHighlighted");
            }
        }
    }

    /// <summary>
    /// The expression body calls Cmd.Create on every read, so each access yields a new command
    /// object.
    /// </summary>
    public ICommand SetHighlightStateCommand => Cmd.Create(() =>
    {
        if (_isDisposed)
        {
            throw new ObjectDisposedException("Object was disposed.");
        }
        _Main.HighlightedElement = this;
    });

    /// <summary>
    /// Toggles first, then highlights, so the element becomes highlighted whatever check state the
    /// toggle leaves.
    /// </summary>
    public ICommand ToggleAndHighlightCommand => Cmd.Create(() =>
    {
        if (_isDisposed)
        {
            throw new ObjectDisposedException("Object was disposed.");
        }
        ToggleCommand.Execute(null);
        SetHighlightStateCommand.Execute(null);
    });

    public bool IsSecured
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Any security type other than Open counts as secured.
            return _Prototype.Security != SecurityType.Open;
        }
    }

    public string Value
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _value;
        }
        set
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (_value != value)
            {
                _value = value;
                RaisePropertyChangedEvent("Value");
            }
        }
    }

    /// <summary>
    /// The argument is the target group name. The band is moved by its BSSID, and the root element
    /// is then rebuilt so the tree shows the new grouping. Can-execute is always true.
    /// </summary>
    public ICommand MoveAccessPointToCustomGroupCommand => Cmd.Create(
        (string target) =>
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            _Main.MoveToGroup(_Prototype.Bssid, target);
            _Main.UpdateRootElement();
        },
        (string target) => true);

    public ICommand CopySsidBssidCommand => Cmd.Create(() =>
    {
        if (_isDisposed)
        {
            throw new ObjectDisposedException("Object was disposed.");
        }
        // Copies text shaped as "ssid / bssid". A clipboard failure is logged as an error instead
        // of propagating out of the command.
        try
        {
            System.Windows.Clipboard.SetDataObject(string.Format("{0} / {1}", _Prototype.Ssid, _Prototype.Bssid));
        }
        catch (Exception ex)
        {
            Root.Default.Debug.Log(
                ImportanceType.Error,
                ex,
                "Clipboard error.");
        }
    });

    public string Ssid
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Prototype.Ssid;
        }
    }

    public string Bssid
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Prototype.Bssid;
        }
    }

    public string Alias
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // The alias belongs to the parent router, not the band, so its changes arrive through
            // ParentPrototype_PropertyChanged.
            return _Prototype.Parent.Alias;
        }
    }

    public string Vendor
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Prototype.Vendor;
        }
    }

    /// <summary>
    /// Has no disposed guard. The null-conditional yields null once the prototype reference has
    /// been cleared.
    /// </summary>
    public string Model => _Prototype?.Model;

    public string PhyTypes
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return _Prototype.Mode;
        }
    }

    public string Security
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            return SecurityTypeHelpers.Format(_Prototype.Security, Doc.NoValue);
        }
    }

    public string ChannelInfo
    {
        get
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Produces "channel (band, width MHz)". The band text comes from BandTypeHelpers with
            // Doc.App_GHz as its unit.
            return string.Format("{0} ({1}, {2} {3})",
                _Prototype.ChannelStruct.GetChannelFormatted(),
                BandTypeHelpers.Format(_Prototype.Type, Doc.App_GHz),
                _Prototype.ChannelWidth,
                Doc.App_MHz);
        }
    }

    /// <summary>
    /// Rounds to two decimals, e.g. 17.456 becomes 17.46 followed by the dBm label. A null
    /// prototype gives 0.
    /// </summary>
    public string TransmitPower => string.Format("{0} {1}", Math.Round(_Prototype?.TransmitPower ?? 0, 2), Langs.DBM_STR);

    public string AntennaModelName => _Prototype.Antenna.FullName;

    #endregion

    #region ViewModel infrastructure

    /// <summary>
    /// Both arguments must be non-null or a ParameterException is thrown. The constructor wires
    /// renaming, the tooltip, the event subscriptions and the initial check state.
    /// </summary>
    public PredictiveAccessPointGroupElementViewModel(PredictiveAccessPointListViewModel main, RouterBand prototype)
        : base(prototype.Ssid, false)
    {
        if (main == null)
        {
            throw new ParameterException("main", main);
        }
        if (prototype == null)
        {
            throw new ParameterException("prototype", prototype);
        }

        _isDisposed = false;
        _Main = main;
        _Prototype = prototype;
        _isHighlighted = false;
        _value = Doc.NoValue;
        // Evaluated when a rename is attempted, not now. It asks the feature set whether alias
        // creation is allowed, passing the sample flag found four parents above the band.
        NameViewModel.CanRenamePostDelegate = () => Root.Default.Features.AliasCreation(
            true,
            AppearanceType.Predictive,
            _Prototype.Parent.Parent.Parent.Parent.IsSample);
        NameViewModel.ToolTipText = GetTextForToolTip();
        // 32 is the maximum SSID length in 802.11.
        NameViewModel.MaxNameLength = 32;
        _Prototype.PropertyChanged += Prototype_PropertyChanged;
        _Prototype.Parent.PropertyChanged += ParentPrototype_PropertyChanged;
        NameViewModel.Renamed += NameViewModel_Renamed;
        // Copies the model's state into the tree. If this raises an IsChecked change,
        // OnPropertyChanged finds the two values equal and records nothing.
        SetCheckState(prototype.IsChecked);
    }

    /// <summary>
    /// Safe to call more than once. Handlers are removed before _Prototype is cleared because the
    /// router is reached through it.
    /// </summary>
    public void Dispose()
    {
        if (!_isDisposed)
        {
            _Prototype.PropertyChanged -= Prototype_PropertyChanged;
            _Prototype.Parent.PropertyChanged -= ParentPrototype_PropertyChanged;
            NameViewModel.Renamed -= NameViewModel_Renamed;
            _Main = null;
            _Prototype = null;
            _isDisposed = true;
        }
    }

    /// <summary>
    /// Rebuilds the whole tooltip from the current band on every call. Unlike the TransmitPower
    /// property, the power here is not rounded.
    /// </summary>
    private string GetTextForToolTip()
    {
        string ssid = _Prototype.Ssid;
        string bssid = _Prototype.Bssid.ToString();
        string vendor = _Prototype.Vendor;
        string phyModes = _Prototype.Mode;
        string phySecurity = SecurityTypeHelpers.Format(_Prototype.Security, Doc.NoValue);
        string channelInfo = string.Format("{0} ({1}, {2} {3})",
            _Prototype.ChannelStruct.GetChannelFormatted(),
            BandTypeHelpers.Format(_Prototype.Type, Doc.App_GHz),
            _Prototype.ChannelWidth,
            Doc.App_MHz);
        string alias = _Prototype.Parent.Alias;
        string model = _Prototype.Model;
        string power;
        power = string.Format("{0} {1}", _Prototype.TransmitPower, Langs.DBM_STR);

        return Utils.GetTextForAccessPointToolTip(
            alias,
            ssid,
            bssid,
            vendor,
            model,
            phyModes,
            phySecurity,
            channelInfo,
            power);
    }

    /// <summary>
    /// A null IsChecked counts as unchecked. A history entry with old and new values is created
    /// only when the tree's state differs from the band's, so echoes from the model do not record
    /// duplicates.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnPropertyChanged(args);
        if (args.PropertyName == "IsChecked")
        {
            if (_Prototype.IsChecked != (IsChecked.HasValue && IsChecked.Value))
            {
                SnapshotActionChangeProperty actionChangeProperty = new SnapshotActionChangeProperty(
                    _Prototype.Id,
                    "IsChecked",
                    _Prototype.IsChecked,
                    IsChecked.HasValue && IsChecked.Value,
                    SnapshotActionChangeElementType.RouterBand);

                _Prototype.Parent.Parent.ActionHistory.ChangeProperty(actionChangeProperty);
            }
        }
    }

    /// <summary>
    /// Maps band property names to this view model's names, e.g. Mode raises PhyTypes, and Channel,
    /// ChannelWidth or Is24ChannelSideUpper raise ChannelInfo. Security raises both Security and
    /// IsSecured. Every listed case except IsChecked also refreshes the tooltip. Unlisted names are
    /// ignored.
    /// </summary>
    private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (!_isDisposed)
        {
            RouterBand band = sender as RouterBand;
            if (band != null)
            {
                switch (args.PropertyName)
                {
                    case "IsChecked":
                        // Drives the tree checkbox from the model. The resulting IsChecked change
                        // is filtered in OnPropertyChanged.
                        SetCheckState(band.IsChecked);
                        break;

                    case "Mode":
                        RaisePropertyChangedEvent("PhyTypes");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;

                    case "Channel":
                    case "ChannelWidth":
                    case "Is24ChannelSideUpper":
                        RaisePropertyChangedEvent("ChannelInfo");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;

                    case "Ssid":
                        // Keeps the editable tree label in step when the SSID changes outside the
                        // rename flow.
                        NameViewModel.Name = _Prototype.Ssid;
                        RaisePropertyChangedEvent("Ssid");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;

                    case "Security":
                        RaisePropertyChangedEvent("Security");
                        RaisePropertyChangedEvent("IsSecured");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;

                    case "Bssid":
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
    }

    /// <summary>
    /// Only the router's Alias affects this element. Other router properties are ignored.
    /// </summary>
    private void ParentPrototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (!_isDisposed)
        {
            Router router = sender as Router;
            if (router != null)
            {
                switch (args.PropertyName)
                {
                    case "Alias":
                        RaisePropertyChangedEvent("Alias");
                        NameViewModel.ToolTipText = GetTextForToolTip();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A blank or whitespace-only name falls back to DefaultSsid. For example, clearing the name
    /// records a change back to the default SSID if the current SSID differs from it.
    /// </summary>
    private void NameViewModel_Renamed(object sender, EventArgs args)
    {
        RenamableViewModel renamable = sender as RenamableViewModel;
        if (renamable != null)
        {
            string name = string.IsNullOrWhiteSpace(renamable.Name) ? _Prototype.DefaultSsid : renamable.Name;
            if (name != _Prototype.Ssid)
            {
                SnapshotActionChangeProperty actionChangeProperty = new SnapshotActionChangeProperty(
                    _Prototype.Id,
                    "Ssid",
                    _Prototype.Ssid,
                    name,
                    SnapshotActionChangeElementType.RouterBand);

                // The SSID is changed through the action history, which receives the band's id
                // with the old and new values, rather than being assigned here.
                _Prototype.Parent.Parent.ActionHistory.ChangeProperty(actionChangeProperty);
                RaisePropertyChangedEvent("Ssid");
                NameViewModel.ToolTipText = GetTextForToolTip();
            }
            // Written even when nothing changed, so a blank entry is shown as the default SSID in
            // the editor.
            renamable.Name = name;
        }
    }

    #endregion
}
