/*
 * Edits one radio band of a planned access point and keeps a RouterBand in step with what the user
 * chooses. One of three constructors builds or wraps the band, then fills three numeric editors
 * and four option lists, and only after that subscribes to their PropertyChanged events. Edits to
 * SSID, power, mode flags, channel, channel width, Band24 channel side, security and antenna
 * angles flow through setters and private handlers back into the band. Almost every accepted
 * change calls the parent's EvaluateChanges, and GetCurrentStateHash folds the edited values into
 * one number. Dispose removes every subscription and drops all state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Implements IDisposable because it subscribes to the antenna, three editors and every option
    /// view model. Each subscription keeps this object reachable from its publisher until Dispose
    /// removes it.
    /// </summary>
    public class PredictiveAccessPointSettingsViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Transmit power limits for the power editor. The constructors pass them both as the
        /// editor's range and as its confirmed bounds.
        /// </summary>
        private const double MIN_TRANSMIT_POWER = 0;
        private const double MAX_TRANSMIT_POWER = 40;

        /// <summary>
        /// Band24 channel-side limits at width 40. The upper side needs channel 5 or higher and the
        /// lower side needs channel 7 or lower, so only channels 5 to 7 allow either side. For
        /// example, channel 3 forces the lower side and channel 9 forces the upper side.
        /// </summary>
        private const int MIN_CHANNEL_UPPER_SIDE = 5;
        private const int MAX_CHANNEL_LOWER_SIDE = 7;

        /// <summary>
        /// Vertical angle range in degrees. VerticalEditor_PropertyChanged only rounds, so unlike
        /// the horizontal angle this value is never wrapped.
        /// </summary>
        private const double MIN_VERTICAL_ANTENNA_ANGLE = -90;
        private const double MAX_VERTICAL_ANTENNA_ANGLE = 90;

        /// <summary>
        /// Horizontal angle range in degrees. MAX_HORIZONTAL_ANTENNA_ANGLE also serves as the 180
        /// in every degree-to-radian conversion in this class, including the vertical ones.
        /// </summary>
        private const double MIN_HORIZONTAL_ANTENNA_ANGLE = -179;
        private const double MAX_HORIZONTAL_ANTENNA_ANGLE = 180;

        /// <summary>
        /// Key for the SSID validation entry. It is registered by each constructor, raised by the
        /// Ssid setter and matched in OnDataErrorInfoProperty, and it equals the property name.
        /// </summary>
        private const string SSID = "Ssid";
        /// <summary>
        /// Makes Dispose run its cleanup only once, so later calls do nothing.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Receives EvaluateChanges after each accepted edit. The two constructors that create a
        /// new band also set its HasChanges.
        /// </summary>
        private readonly PredictiveRouterSettingsViewModel m_Parent;

        /// <summary>
        /// Band edited in place. The wrapping constructor takes a caller's object, so edits land
        /// directly in it. Dispose sets this to null, after which the null-conditional getters
        /// return defaults.
        /// </summary>
        private RouterBand m_Data;
        /// <summary>
        /// SSID text exactly as typed, which may be blank or illegal. Data.Ssid keeps the last
        /// value that passed validation.
        /// </summary>
        private string m_DirtySsid;

        /// <summary>
        /// Created as PredictivePowerEditor, which also takes the antenna gain, but exposed and
        /// handled through the AppParameterValueEditor base type.
        /// </summary>
        private PredictivePowerEditor m_PowerEditor;

        /// <summary>
        /// Option lists rebuilt by the SetList methods. Every entry is subscribed to one handler of
        /// this class, and Dispose unsubscribes them.
        /// </summary>
        private List<RouterModeViewModel> m_ListMode;
        private List<RouterChannelViewModel> m_ListChannel;
        private List<RouterChannelWidthViewModel> m_ListChannelWidth;
        private List<RouterSecurityViewModel> m_ListSecurity;

        /// <summary>
        /// Both angle editors work in degrees, while Data stores VerticalAngle and HorizontalAngle
        /// in radians.
        /// </summary>
        private AppParameterValueEditor m_VerticalEditor;
        private AppParameterValueEditor m_HorizontalEditor;

        #region Properties

        public RouterBand Data
        {
            get
            {
                return m_Data;
            }
        }

        public PredictiveRouterSettingsViewModel Parent
        {
            get { return m_Parent; }
        }

        public BandType BandType
        {
            // Falls back to the enum default when there is no band, for example after Dispose.
            get { return m_Data?.Type ?? default(BandType); }
        }

        public string NameType
        {
            get
            {
                // Empty text when there is no band, so bindings still get a string.
                if (m_Data == null)
                {
                    return "";
                }

                return string.Format(Doc.Text_FormattedBand, BandTypeHelpers.Format(m_Data.Type));
            }
        }

        public bool IsChecked
        {
            get { return m_Data?.IsChecked ?? false; }
            set
            {
                // Writes straight into the band, asks the parent to re-evaluate changes, then
                // notifies bindings, in that order.
                if ((m_Data == null) || (m_Data.IsChecked != value))
                {
                    m_Data.IsChecked = value;
                    m_Parent.EvaluateChanges();
                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        
        /// <summary>
        /// Bindings see the typed text, not Data.Ssid, so an invalid entry stays visible while the
        /// error is shown.
        /// </summary>
        public string Ssid
        {
            get
            {
                return m_DirtySsid;
            }
            set
            {
                // A null assignment is stored as an empty string, so validation and the state hash
                // never see null.
                m_DirtySsid = value ?? string.Empty;
                RaisePropertyChangedEvent(SSID);
                Cmd.RaiseCanExecuteChangedEvent();

                if (m_Data != null)
                {
                    // Only non-blank text that Naming.IsLegal accepts under the Common rule
                    // reaches the band and triggers EvaluateChanges. Rejected text stays only in
                    // m_DirtySsid and is flagged by OnDataErrorInfoProperty.
                    if (!string.IsNullOrWhiteSpace(m_DirtySsid) && Naming.IsLegal(m_DirtySsid, Naming.Rule.Common))
                    {
                        m_Data.Ssid = m_DirtySsid;
                        m_Parent.EvaluateChanges();
                    }
                }
            }
        }

        public AppParameterValueEditor PowerEditor
        {
            get { return m_PowerEditor; }
        }

        public string Mode
        {
            get
            {
                if (m_Data == null)
                {
                    return string.Empty;
                }
                return PhyTypeHelpers.Format(m_Data.PhyTypes, Doc.NoValue);
            }
        }

        public List<RouterModeViewModel> ListMode
        {
            get { return m_ListMode; }
        }

        public int Channel
        {
            get { return m_Data?.Channel ?? 0; }
            // Private setter, assigned only by RouterChannelViewModel_PropertyChanged when a
            // channel entry becomes checked.
            private set
            {
                if (m_Data?.Channel != value)
                {
                    // Data is written before the list loops below. Setting IsChecked on list
                    // entries re-enters the list handlers, and they stop because they then find
                    // the new value already stored.
                    m_Data.Channel = value;

                    int maxWidth;
                    // When Painter.CheckChannelWidth rejects the current width for the new
                    // channel, the width becomes the maxWidth it returns through out, and the
                    // width checkmarks are synced to it.
                    if (!Painter.CheckChannelWidth(m_Data.Type, value, m_Data.ChannelWidth, out maxWidth))
                    {
                        m_Data.ChannelWidth = maxWidth;
                        
                        foreach (RouterChannelWidthViewModel viewModel in m_ListChannelWidth)
                        {
                            viewModel.IsChecked = viewModel.Value == m_Data.ChannelWidth;
                        }

                        RaisePropertyChangedEvent(nameof(ChannelWidth));
                        // On Band24, IsEnabledChannelSide depends on the width being 40, so a
                        // forced width change can change it.
                        if (m_Data.Type == BandType.Band24)
                        {
                            RaisePropertyChangedEvent(nameof(IsEnabledChannelSide));
                        }
                    }

                    // At width 40 on Band24 the side is flipped when the new channel cannot use
                    // it. With the upper side and channel 2, 2 < 5, so the side becomes lower.
                    // With the lower side and channel 10, 10 > 7, so it becomes upper.
                    if (m_Data.Type == BandType.Band24 && m_Data.ChannelWidth == 40 &&
                        (m_Data.Is24ChannelSideUpper ? value < MIN_CHANNEL_UPPER_SIDE : value > MAX_CHANNEL_LOWER_SIDE))
                    {
                        m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
                        RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
                        RaisePropertyChangedEvent(nameof(ChannelSide));
                    }

                    // Each width entry is enabled only if Painter.CheckChannelWidth accepts that
                    // width for this band and the new channel. The out value is not used here.
                    foreach (RouterChannelWidthViewModel viewModel in m_ListChannelWidth)
                    {
                        int maxChannelWidth;
                        viewModel.IsEnabled = Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, viewModel.Value, out maxChannelWidth);
                    }

                    m_Parent.EvaluateChanges();
                    RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideLower));
                    RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideUpper));
                    RaisePropertyChangedEvent(nameof(Channel));
                }

                // Runs even when the channel did not change, leaving checked only the entries
                // whose Value equals Data.Channel. Rechecking the matching entry re-enters the
                // handler, which stops because the channel is equal.
                foreach (RouterChannelViewModel viewModel in m_ListChannel)
                {
                    viewModel.IsChecked = viewModel.Value == m_Data.Channel;
                }
            }
        }

        public List<RouterChannelViewModel> ListChannel
        {
            get { return m_ListChannel; }
        }

        public int ChannelWidth
        {
            get { return m_Data?.ChannelWidth ?? 0; }
            // Private setter, assigned only by ChannelWidthViewModel_PropertyChanged when a width
            // entry becomes checked.
            private set
            {
                if (m_Data?.ChannelWidth != value)
                {
                    m_Data.ChannelWidth = value;

                    if (m_Data.Type == BandType.Band24)
                    {
                        // Moving to width 40 on Band24 applies the same side rule as the Channel
                        // setter. For example, channel 11 with the lower side becomes upper
                        // because 11 > 7.
                        if (value == 40)
                        {
                            if ((m_Data.Is24ChannelSideUpper && m_Data.Channel < MIN_CHANNEL_UPPER_SIDE) ||
                                (!m_Data.Is24ChannelSideUpper && m_Data.Channel > MAX_CHANNEL_LOWER_SIDE))
                            {
                                m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
                            }
                            RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideUpper));
                            RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideLower));
                        }

                        // These are raised for every width change on Band24, not just for 40,
                        // because the side text and its enabled state depend on whether the width
                        // is 40.
                        RaisePropertyChangedEvent(nameof(IsEnabledChannelSide));
                        RaisePropertyChangedEvent(nameof(ChannelSide));
                        RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
                    }

                    m_Parent.EvaluateChanges();
                    RaisePropertyChangedEvent(nameof(ChannelWidth));
                }

                // Syncs the checkmarks to Data.ChannelWidth. Entries that get checked re-enter the
                // handler, which stops because the value is equal.
                foreach (RouterChannelWidthViewModel viewModel in m_ListChannelWidth)
                {
                    viewModel.IsChecked = viewModel.Value == m_Data.ChannelWidth;
                }
            }
        }

        public List<RouterChannelWidthViewModel> ListChannelWidth
        {
            get { return m_ListChannelWidth; }
        }

        public bool Is24ChannelSideUpper
        {
            get { return m_Data?.Is24ChannelSideUpper ?? false; }
            // Applies any value without checking the channel. Bindings are expected to gate the
            // choice through IsEnabled24ChannelSideUpper and IsEnabled24ChannelSideLower.
            set
            {
                if (m_Data?.Is24ChannelSideUpper != value)
                {
                    m_Data.Is24ChannelSideUpper = value;
                    m_Parent.EvaluateChanges();
                    RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
                    RaisePropertyChangedEvent(nameof(ChannelSide));
                }
            }
        }

        public bool IsEnabled24ChannelSideUpper
        {
            // The comparison is lifted to nullable int, so a missing band compares as false and
            // the option is disabled. Channel 5 gives true.
            get { return m_Data?.Channel >= MIN_CHANNEL_UPPER_SIDE; }
        }

        public bool IsEnabled24ChannelSideLower
        {
            // Channel 7 gives true and channel 8 gives false. A missing band gives false.
            get { return m_Data?.Channel <= MAX_CHANNEL_LOWER_SIDE; }
        }

        public string ChannelSide
        {
            get
            {
                // A side is shown only for Band24 at width 40. Every other case, including no
                // band, shows Doc.NoValue.
                if (m_Data != null && m_Data.Type == BandType.Band24 && m_Data.ChannelWidth == 40)
                {
                    return m_Data.Is24ChannelSideUpper ? Doc.MenuItem_RouterChannelSideUpper : Doc.MenuItem_RouterChannelSideLower;
                }
                return Doc.NoValue;
            }
        }

        public bool IsEnabledChannelSide
        {
            get { return m_Data?.Type == BandType.Band24 && m_Data.ChannelWidth == 40; }
        }

        public string Security
        {
            // With no band, Unknown is formatted, and that format call is also given Doc.NoValue.
            get { return SecurityTypeHelpers.Format(m_Data?.Security ?? SecurityType.Unknown, Doc.NoValue); }
        }

        public List<RouterSecurityViewModel> ListSecurity
        {
            get { return m_ListSecurity; }
        }

        public Antenna AntennaModel
        {
            get { return m_Data?.Antenna; }
            set
            {
                // A null antenna is ignored, and assigning the current instance again does
                // nothing.
                if (m_Data?.Antenna != value && value != null)
                {
                    if (m_Data.Antenna != null)
                    {
                        // The subscription moves from the old antenna to the new one, so renames
                        // of the discarded antenna no longer refresh AntennaName.
                        m_Data.Antenna.PropertyChanged -= AntennaModel_PropertyChanged;
                    }

                    m_Data.Antenna = value;
                    // The power editor is given the new antenna's gain. The stored TransmitPower
                    // is not changed here.
                    m_PowerEditor.Antenna = value.Gain;

                    m_Parent.EvaluateChanges();
                    m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;

                    // The name, both pattern arrays, the polar minimum and the gain text all come
                    // from the antenna, so each is re-raised.
                    RaisePropertyChangedEvent(nameof(AntennaModel));
                    RaisePropertyChangedEvent(nameof(AntennaName));
                    RaisePropertyChangedEvent(nameof(VerticalAntennaData));
                    RaisePropertyChangedEvent(nameof(HorizontalAntennaData));
                    RaisePropertyChangedEvent(nameof(MinPolarValue));
                    RaisePropertyChangedEvent(nameof(Gain));
                }
            }
        }

        public string AntennaName
        {
            // FullName is refreshed in the view when AntennaModel_PropertyChanged sees Name or
            // VendorName change.
            get { return m_Data?.Antenna?.FullName; }
        }

        public AppParameterValueEditor VerticalEditor
        {
            get { return m_VerticalEditor; }
        }

        public AppParameterValueEditor HorizontalEditor
        {
            get { return m_HorizontalEditor; }
        }

        public double[] VerticalAntennaData
        {
            get { return m_Data?.Antenna?.Vertical; }
        }

        public double[] HorizontalAntennaData
        {
            get { return m_Data?.Antenna?.Horizontal; }
        }

        public double MinPolarValue
        {
            get { return m_Data?.Antenna?.MinPolarValue ?? default(double); }
        }

        public string Gain
        {
            get
            {
                // The gain is rounded to two decimals before formatting with the decibel unit, so
                // 2.146 is shown as 2.15 followed by Doc.DecibelI. With no antenna it shows 0.
                double preRoundedGain = m_Data?.Antenna?.Gain ?? default(double);
                double gain = Math.Round(preRoundedGain, 2);
                return string.Format("{0} {1}", gain, Doc.DecibelI);
            }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Builds a new band from a model band. Null arguments throw ParameterException before any
        /// state is set.
        /// </summary>
        public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, Router dataParent, RouterModelBand model)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent, null);
            }

            if (dataParent == null)
            {
                throw new ParameterException(nameof(dataParent), dataParent, null);
            }

            if (model == null)
            {
                throw new ParameterException(nameof(model), model, null);
            }

            m_IsDisposed = false;
            m_Parent = parent;

            m_Data = new RouterBand(dataParent, model.Type, 0);
            m_Data.Model = model.Parent.Name;
            m_Data.Bssid = m_Data.GetDefaultBssid(bssidVendor: model.Parent.Parent.Bssid);

            m_Data.Vendor = model.Parent.Parent.Name;
            // A preset model takes its default SSID from its parent's name, and any other model
            // from its own name. Either way the name is followed by ", " and the band formatted
            // with Doc.GHz.
            m_Data.Ssid = model.Parent.IsPreset ? GetDefaultSSID(model.Parent.Parent.Name, model.Type) : GetDefaultSSID(model.Parent.Name, model.Type);
            // DefaultSsid starts equal to the generated SSID, and the typed text starts from the
            // same value.
            m_Data.DefaultSsid = m_Data.Ssid;
            m_DirtySsid = m_Data.Ssid;

            // The antenna comes from App.AntennaProvider: Omnidirectional when DirectionType is 0,
            // Directional otherwise.
            m_Data.Antenna = (m_Data.DirectionType == 0) ? App.AntennaProvider.Omnidirectional : App.AntennaProvider.Directional;

            // The stored transmit power is the model power minus the antenna gain. For example, a
            // power of 20 with a gain of 3 stores 17.
            m_Data.TransmitPower = model.Parent.Power - m_Data.Antenna.Gain;
            m_PowerEditor = new PredictivePowerEditor(
                title: Doc.Text_RouterTransmitPower, 
                format: Doc.DecibelM, 
                unit: "", 
                min: MIN_TRANSMIT_POWER, 
                max: MAX_TRANSMIT_POWER, 
                confirmedMin: new AppParameterReadOnlyObservableValue<double>(MIN_TRANSMIT_POWER), 
                isConfirmedMinEnabled:
                    true, 
                confirmedMax: new AppParameterReadOnlyObservableValue<double>(MAX_TRANSMIT_POWER), 
                isConfirmedMaxEnabled: 
                    true,
                value: new AppParameterObservableValue<double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER),
                step: 1,
                antenna: m_Data.Antenna.Gain
            );

            // The editor starts at the stored radians converted to whole degrees. For example,
            // 0.7854 times 180 divided by π is about 45, which rounds to 45.
            m_VerticalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaVerticalAngle, 
                "", 
                "", 
                MIN_VERTICAL_ANTENNA_ANGLE, 
                MAX_VERTICAL_ANTENNA_ANGLE, 
                new AppParameterReadOnlyObservableValue<double>(MIN_VERTICAL_ANTENNA_ANGLE), 
                true, 
                new AppParameterReadOnlyObservableValue<double>(MAX_VERTICAL_ANTENNA_ANGLE), 
                true, 
                new AppParameterObservableValue<double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE), 
                1
            );
            
            // The confirmed bounds are set to the full double range. Keeping the angle within -179
            // to 180 is left to the wrap in HorizontalEditor_PropertyChanged.
            m_HorizontalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaHorizontalAngle, 
                "", 
                "", 
                MIN_HORIZONTAL_ANTENNA_ANGLE, 
                MAX_HORIZONTAL_ANTENNA_ANGLE, 
                new AppParameterReadOnlyObservableValue<double>(double.MinValue), 
                true, 
                new AppParameterReadOnlyObservableValue<double>(double.MaxValue), 
                true, 
                new AppParameterObservableValue<double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), double.MinValue), 
                1
            );

            // The lists are built after the band is filled because each SetList method reads the
            // band's values and may correct them. Examples are dropping unsupported modes, moving
            // to the nearest allowed channel, capping the width and picking a security.
            SetListMode(model.PhyTypes);
            SetListChannel(model.Channels);
            SetListChannelWidth();
            SetListSecurity(model.Parent.Security.ToArray());

            // Both constructors that create a band mark the parent as changed. The constructor
            // that wraps an existing band does not.
            m_Parent.HasChanges = true;

            RegisterDataErrorInfoProperty(SSID);

            // Subscriptions come last, so the values set during construction do not trigger
            // handlers or EvaluateChanges.
            m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
            m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
            m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
            m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
        }

        /// <summary>
        /// Wraps an existing band without copying values into it. The SetList methods may still
        /// correct its PhyTypes, Channel, ChannelWidth, Security and channel side.
        /// </summary>
        public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, RouterBand data, RouterModelBand model)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent, null);
            }

            if (data == null)
            {
                throw new ParameterException(nameof(data), data, null);
            }

            if (model == null)
            {
                throw new ParameterException(nameof(model), model, null);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Data = data;

            // A null stored SSID becomes empty text here, but Data.Ssid itself is left as it is.
            m_DirtySsid = m_Data.Ssid ?? string.Empty;

            // The band may have no antenna, in which case the editor gets a gain of 0. This
            // constructor also leaves TransmitPower unchanged.
            m_PowerEditor = new PredictivePowerEditor(
                title: Doc.Text_RouterTransmitPower, 
                format: "", 
                unit: Doc.DecibelM, 
                min: MIN_TRANSMIT_POWER, 
                max: MAX_TRANSMIT_POWER, 
                confirmedMin: new AppParameterReadOnlyObservableValue<double>(MIN_TRANSMIT_POWER), 
                isConfirmedMinEnabled:
                    true, 
                confirmedMax: new AppParameterReadOnlyObservableValue<double>(MAX_TRANSMIT_POWER), 
                isConfirmedMaxEnabled: 
                    true, 
                value: new AppParameterObservableValue<double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER), 
                step: 1,
                antenna: m_Data.Antenna?.Gain ?? default(double)
            );

            m_VerticalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaVerticalAngle,
                "",
                "",
                MIN_VERTICAL_ANTENNA_ANGLE,
                MAX_VERTICAL_ANTENNA_ANGLE,
                new AppParameterReadOnlyObservableValue<double>(MIN_VERTICAL_ANTENNA_ANGLE),
                true,
                new AppParameterReadOnlyObservableValue<double>(MAX_VERTICAL_ANTENNA_ANGLE),
                true,
                new AppParameterObservableValue<double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE),
                1
            );

            m_HorizontalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaHorizontalAngle,
                "",
                "",
                MIN_HORIZONTAL_ANTENNA_ANGLE,
                MAX_HORIZONTAL_ANTENNA_ANGLE,
                new AppParameterReadOnlyObservableValue<double>(double.MinValue),
                true,
                new AppParameterReadOnlyObservableValue<double>(double.MaxValue),
                true,
                new AppParameterObservableValue<double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), double.MinValue),
                1
            );

            SetListMode(model.PhyTypes);
            SetListChannel(model.Channels);
            SetListChannelWidth();
            SetListSecurity(model.Parent.Security.ToArray());

            // The antenna subscription is made only when an antenna exists. A later AntennaModel
            // assignment subscribes the new one.
            if (m_Data.Antenna != null)
            {
                m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
            }

            RegisterDataErrorInfoProperty(SSID);

            m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
            m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
            m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
        }

        /// <summary>
        /// Builds a new band from a preset entry, taking SSID, power, channel, width, modes,
        /// security, angles and antenna from the preset.
        /// </summary>
        public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, Router dataParent, RouterModelBandPreset model)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent, null);
            }

            if (dataParent == null)
            {
                throw new ParameterException(nameof(dataParent), dataParent, null);
            }

            if (model == null)
            {
                throw new ParameterException(nameof(model), model, null);
            }

            m_IsDisposed = false;
            m_Parent = parent;

            m_Data = new RouterBand(dataParent, model.Type, 0);
            m_Data.Bssid = m_Data.GetDefaultBssid(bssidVendor: model.Parent.Parent.Parent.Bssid);
            m_Data.IsChecked = model.IsChecked;
            m_Data.Model = model.Parent.Parent.Name;
            m_Data.Vendor = model.Parent.Parent.Parent.Name;
            m_Data.Ssid = model.Ssid;
            // Data.Ssid comes from the preset, while DefaultSsid is always generated from the
            // vendor name and the parent band type.
            m_Data.DefaultSsid = GetDefaultSSID(model.Parent.Parent.Parent.Name, model.Parent.Type);

            m_DirtySsid = m_Data.Ssid ?? string.Empty;
            m_Data.TransmitPower = model.Power;
            m_Data.Channel = model.Channel;
            m_Data.ChannelWidth = model.ChannelWidth;
            // The side is upper when the preset's center channel lies below its channel. For
            // example, channel 6 with center 4 gives 4 - 6 = -2 < 0, so the side is upper.
            m_Data.Is24ChannelSideUpper = model.ChannelCenter - model.Channel < 0;

            m_Data.PhyTypes = model.PhyTypes;
            m_Data.Security = model.Security;

            m_Data.HorizontalAngle = model.HorizontalAngle;
            m_Data.VerticalAngle = model.VerticalAngle;

            // When the preset's antenna decodes, the instance returned by the project's
            // TryAddRevised is used. When decoding yields null, the provider antenna is chosen by
            // AntennaType, with 0 meaning omnidirectional.
            var antenna = App.AntennaFormatter.Decode(model.Antenna);
            if (antenna == null)
            {
                antenna = (model.AntennaType == 0) ? App.AntennaProvider.Omnidirectional : App.AntennaProvider.Directional;
            }
            else
            {
                antenna = m_Parent.Parent.Project.TryAddRevised(antenna);
            }

            m_Data.Antenna = antenna;
            
            m_PowerEditor = new PredictivePowerEditor(
                title: Doc.Text_RouterTransmitPower,
                format: "",
                unit: Doc.DecibelM,
                min: MIN_TRANSMIT_POWER,
                max: MAX_TRANSMIT_POWER,
                confirmedMin: new AppParameterReadOnlyObservableValue<double>(MIN_TRANSMIT_POWER),
                isConfirmedMinEnabled:
                    true,
                confirmedMax: new AppParameterReadOnlyObservableValue<double>(MAX_TRANSMIT_POWER),
                isConfirmedMaxEnabled:
                    true,
                value: new AppParameterObservableValue<double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER),
                step: 1,
                antenna: m_Data.Antenna.Gain
            );

            m_VerticalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaVerticalAngle, 
                "", 
                "", 
                MIN_VERTICAL_ANTENNA_ANGLE, 
                MAX_VERTICAL_ANTENNA_ANGLE, 
                new AppParameterReadOnlyObservableValue<double>(MIN_VERTICAL_ANTENNA_ANGLE), 
                true, 
                new AppParameterReadOnlyObservableValue<double>(MAX_VERTICAL_ANTENNA_ANGLE), 
                true, 
                new AppParameterObservableValue<double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE), 
                1
            );

            m_HorizontalEditor = new AppParameterValueEditor(
                Doc.Text_RouterAntennaHorizontalAngle, 
                "", 
                "", 
                MIN_HORIZONTAL_ANTENNA_ANGLE, 
                MAX_HORIZONTAL_ANTENNA_ANGLE, 
                new AppParameterReadOnlyObservableValue<double>(double.MinValue), 
                true, 
                new AppParameterReadOnlyObservableValue<double>(double.MaxValue), 
                true, 
                new AppParameterObservableValue<double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), double.MinValue), 
                1
            );

            // Preset options come from the preset's parent model band, and security options come
            // from one level higher.
            SetListMode(model.Parent.PhyTypes);
            SetListChannel(model.Parent.Channels);
            SetListChannelWidth();
            SetListSecurity(model.Parent.Parent.Security.ToArray());

            m_Parent.HasChanges = true;

            RegisterDataErrorInfoProperty(SSID);

            m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
            m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
            m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
            m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
        }

        /// <summary>
        /// Unsubscribes from the antenna, the editors and every option entry, then sets everything
        /// to null. The public getters then return their null or default values.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                if (m_Data?.Antenna != null)
                {
                    m_Data.Antenna.PropertyChanged -= AntennaModel_PropertyChanged;
                }
                m_Data = null;

                if (m_PowerEditor != null)
                {
                    m_PowerEditor.PropertyChanged -= PowerEditor_PropertyChanged;
                    m_PowerEditor = null;
                }

                if (m_HorizontalEditor != null)
                {
                    m_HorizontalEditor.PropertyChanged -= HorizontalEditor_PropertyChanged;
                    m_HorizontalEditor = null;
                }

                if (m_VerticalEditor != null)
                {
                    m_VerticalEditor.PropertyChanged -= VerticalEditor_PropertyChanged;
                    m_VerticalEditor = null;
                }

                if (m_ListMode != null)
                {
                    foreach (var viewModel in m_ListMode)
                    {
                        viewModel.PropertyChanged -= RouterModeViewModel_PropertyChanged;
                    }
                    // Each list is cleared before it is dropped, so any other holder of the same
                    // list object sees it empty.
                    m_ListMode.Clear();
                    m_ListMode = null;
                }

                if (m_ListChannel != null)
                {
                    foreach (var viewModel in m_ListChannel)
                    {
                        viewModel.PropertyChanged -= RouterChannelViewModel_PropertyChanged;
                    }
                    m_ListChannel.Clear();
                    m_ListChannel = null;
                }

                if (m_ListChannelWidth != null)
                {
                    foreach (var viewModel in m_ListChannelWidth)
                    {
                        viewModel.PropertyChanged -= ChannelWidthViewModel_PropertyChanged;
                    }
                    m_ListChannelWidth.Clear();
                    m_ListChannelWidth = null;
                }

                if (m_ListSecurity != null)
                {
                    foreach (var viewModel in m_ListSecurity)
                    {
                        viewModel.PropertyChanged -= RouterSecurityViewModel_PropertyChanged;
                    }
                    m_ListSecurity.Clear();
                    m_ListSecurity = null;
                }

                m_IsDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Only the SSID key is validated. Blank or illegal typed text returns a non-null single
        /// space, and every other case returns null.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;

            if (name == SSID)
            {
                if (string.IsNullOrWhiteSpace(m_DirtySsid) || !Naming.IsLegal(m_DirtySsid, Naming.Rule.Common))
                {
                    result = " ";
                }
            }

            return result;
        }

        #region Event handlers

        /// <summary>
        /// Only Name and VendorName changes matter, because together they drive AntennaName and the
        /// state hash through FullName.
        /// </summary>
        private void AntennaModel_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Antenna antenna)
            {
                switch (args.PropertyName)
                {
                    // nameof only produces the member name text and does not evaluate m_Data, so
                    // these labels work even when m_Data is null.
                    case nameof(m_Data.Antenna.Name):
                    case nameof(m_Data.Antenna.VendorName):
                        RaisePropertyChangedEvent(nameof(AntennaName));
                        m_Parent.EvaluateChanges();
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps, rounds and stores the horizontal angle, and forwards dirty-state changes to the
        /// parent.
        /// </summary>
        private void HorizontalEditor_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppParameterValueEditor editor)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppParameterValueEditor.Current):
                        {
                            double val = editor.Current;

                            // Adds or subtracts 360 until the value lies above -179 and at most
                            // 180. For example, 270 becomes -90, -200 becomes 160, and -179 goes
                            // to 181 and then back to -179.
                            while (val <= MIN_HORIZONTAL_ANTENNA_ANGLE)
                            {
                                val += 360;
                            }
                            while (MAX_HORIZONTAL_ANTENNA_ANGLE < val)
                            {
                                val -= 360;
                            }
                            val = Math.Round(val);

                            // If wrapping or rounding changed the value, it is written back to the
                            // editor. That raises Current again and re-enters this handler, which
                            // then finds the value unchanged and stores it, so the band only ever
                            // receives normalized angles.
                            if (editor.Current != val)
                            {
                                editor.Current = val;
                            }
                            else
                            {
                                // Degrees are converted to radians before storing. For example, 90
                                // becomes 90 × π / 180 ≈ 1.5708, and EvaluateChanges runs only if
                                // the stored value differs.
                                val = editor.Current * Math.PI / MAX_HORIZONTAL_ANTENNA_ANGLE;
                                if (m_Data.HorizontalAngle != val)
                                {
                                    m_Data.HorizontalAngle = val;
                                    m_Parent.EvaluateChanges();
                                }
                            }
                        }
                        break;

                    case nameof(AppParameterValueEditor.IsDirtyValueChanged):
                        {
                            // While the editor reports IsDirtyValueChanged as true, the parent is
                            // asked to re-evaluate even though Current has not been stored.
                            if (editor.IsDirtyValueChanged)
                            {
                                m_Parent.EvaluateChanges();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same pattern as the horizontal handler, except that the value is only rounded and never
        /// wrapped, so it stays within whatever range the editor enforces.
        /// </summary>
        private void VerticalEditor_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppParameterValueEditor editor)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppParameterValueEditor.Current):
                        {
                            // For example, 12.4 is rounded to 12 and written back, and the
                            // re-entered call then stores 12 × π / 180 ≈ 0.2094 radians.
                            double val = Math.Round(editor.Current);

                            if (editor.Current != val)
                            {
                                editor.Current = val;
                            }
                            else
                            {
                                val = editor.Current * Math.PI / MAX_HORIZONTAL_ANTENNA_ANGLE;
                                if (m_Data.VerticalAngle != val)
                                {
                                    m_Data.VerticalAngle = val;
                                    m_Parent.EvaluateChanges();
                                }
                            }
                        }
                        break;

                    case nameof(AppParameterValueEditor.IsDirtyValueChanged):
                        {
                            if (editor.IsDirtyValueChanged)
                            {
                                m_Parent.EvaluateChanges();
                            }
                        }
                        break;
                }
            }
        }

        private void PowerEditor_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // PredictivePowerEditor derives from AppParameterValueEditor, so this pattern match
            // succeeds for the power editor.
            if (sender is AppParameterValueEditor editor)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppParameterValueEditor.Current):
                        {
                            // The editor value is stored as TransmitPower directly, with no gain
                            // adjustment here.
                            if (editor.Current != m_Data.TransmitPower)
                            {
                                m_Data.TransmitPower = editor.Current;
                                m_Parent.EvaluateChanges();
                            }
                        }
                        break;

                    case nameof(AppParameterValueEditor.IsDirtyValueChanged):
                        {
                            if (editor.IsDirtyValueChanged)
                            {
                                m_Parent.EvaluateChanges();
                            }
                        }
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Folds the editable band values into one int with the usual multiply-by-23-and-add
        /// pattern, starting from 17. It reads m_Data directly, so it requires a band to be
        /// present.
        /// </summary>
        public int GetCurrentStateHash()
        {
            int hash = 17;
            hash = hash * 23 + m_Data.IsChecked.GetHashCode();
            // Uses the typed SSID rather than Data.Ssid, so invalid text that never reached the
            // band still changes the hash.
            hash = hash * 23 + (m_DirtySsid?.GetHashCode() ?? 0);
            hash = hash * 23 + m_Data.TransmitPower.GetHashCode();
            hash = hash * 23 + m_Data.Channel.GetHashCode();
            hash = hash * 23 + m_Data.ChannelWidth.GetHashCode();
            hash = hash * 23 + m_Data.Is24ChannelSideUpper.GetHashCode();
            hash = hash * 23 + m_Data.Security.GetHashCode();
            hash = hash * 23 + m_Data.PhyTypes.GetHashCode();
            hash = hash * 23 + m_Data.VerticalAngle.GetHashCode();
            hash = hash * 23 + m_Data.HorizontalAngle.GetHashCode();
            // The antenna is represented by its FullName, so a renamed antenna gives a new hash,
            // while another instance with the same name gives the same one.
            hash = hash * 23 + (m_Data.Antenna?.FullName?.GetHashCode() ?? 0);
            return hash;
        }

        /// <summary>
        /// Keeps at least one mode checked and rebuilds the band's PhyTypes from every checked
        /// entry.
        /// </summary>
        private void RouterModeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is RouterModeViewModel && args.PropertyName == nameof(RouterModeViewModel.IsChecked))
            {
                var mod = m_ListMode.Where(m => m.IsChecked).ToList();
                // When only one mode remains checked it cannot be unchecked. When the count is
                // back at two, both become checkable again. Counts of three or more leave
                // IsCheckable as it is.
                if (mod.Count == 1)
                {
                    mod[0].IsCheckable = false;
                }
                else if (mod.Count == 2)
                {
                    foreach (var viewModel in mod)
                    {
                        viewModel.IsCheckable = true;
                    }
                }
                m_Data.PhyTypes = CreateMode(mod);
                m_Parent.EvaluateChanges();
                RaisePropertyChangedEvent(nameof(Mode));
            }
        }

        private void RouterChannelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only reacts to an entry becoming checked. Unchecking events, such as those from the
            // Channel setter's sync loop, are ignored.
            if (sender is RouterChannelViewModel viewModel && args.PropertyName == nameof(RouterChannelViewModel.IsChecked) && viewModel.IsChecked)
            {
                if (m_Data.Channel != viewModel.Value)
                {
                    // The private Channel setter does the width and side corrections and syncs the
                    // checkmarks of both lists.
                    Channel = viewModel.Value;
                    RaisePropertyChangedEvent(nameof(Channel));
                }
            }
        }

        private void ChannelWidthViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Like the channel handler, only a newly checked width with a different value is
            // applied, through the private ChannelWidth setter.
            if (sender is RouterChannelWidthViewModel viewModel && args.PropertyName == nameof(RouterChannelWidthViewModel.IsChecked) && viewModel.IsChecked)
            {
                if (viewModel.Value != m_Data.ChannelWidth)
                {
                    ChannelWidth = viewModel.Value;
                }
            }
        }

        private void RouterSecurityViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is RouterSecurityViewModel viewModel && args.PropertyName == nameof(RouterSecurityViewModel.IsChecked) && viewModel.IsChecked)
            {
                if (m_Data.Security != viewModel.Value)
                {
                    // The band is updated first, then the other entries are unchecked. Those
                    // uncheck events re-enter this handler, but they are ignored because IsChecked
                    // is false, which keeps the list exclusive.
                    m_Data.Security = viewModel.Value;
                    foreach (RouterSecurityViewModel securityViewModel in m_ListSecurity)
                    {
                        if (securityViewModel != viewModel)
                        {
                            securityViewModel.IsChecked = false;
                        }
                    }
                    m_Parent.EvaluateChanges();
                    RaisePropertyChangedEvent(nameof(Security));
                }
            }
        }

        private PhyType CreateMode(List<RouterModeViewModel> modes)
        {
            // ORs together the flags of the given entries, starting from Unknown. An empty list
            // returns Unknown, and two entries with flags A and B give A | B.
            PhyType result = PhyType.Unknown;

            foreach (RouterModeViewModel modeViewModel in modes)
            {
                result |= modeViewModel.Type;
            }

            return result;
        }

        private string GetDefaultSSID(string nameModel, BandType type)
        {
            // The band is formatted with the Doc.GHz unit and joined to the name with a comma and
            // a space.
            return nameModel + ", " + BandTypeHelpers.Format(type, Doc.GHz);
        }

        private void SetListMode(PhyType modes)
        {
            // Old entries are unsubscribed before the list is replaced, so discarded entries can
            // no longer write into the band.
            if (m_ListMode != null && m_ListMode.Count > 0)
            {
                foreach (RouterModeViewModel viewModel in m_ListMode)
                {
                    viewModel.PropertyChanged -= RouterModeViewModel_PropertyChanged;
                }
                m_ListMode = null;
            }

            m_ListMode = new List<RouterModeViewModel>();
            // Creates one entry for each enum value, other than Unknown, that is set in the
            // supported flags, in enum declaration order.
            foreach (PhyType phy in Enum.GetValues(typeof(PhyType)))
            {
                if (phy != PhyType.Unknown && modes.HasFlag(phy))
                {
                    m_ListMode.Add(new RouterModeViewModel(phy, false));
                }
            }

            // Clears the band's checked flags that the model does not support. For example,
            // checked A | B with supported B | C leaves B.
            PhyType checkedModes = m_Data.PhyTypes;
            if (checkedModes != PhyType.Unknown)
            {
                foreach (PhyType mode in Enum.GetValues(typeof(PhyType)))
                {
                    if (checkedModes.HasFlag(mode) && !modes.HasFlag(mode))
                    {
                        checkedModes ^= mode;
                    }
                }
            }

            // If nothing supported remains checked, the last supported mode is chosen. This
            // requires the supported flags to contain at least one value other than Unknown,
            // otherwise Last throws.
            if (checkedModes == PhyType.Unknown)
            {
                checkedModes = m_ListMode.Last().Type;
            }
            m_Data.PhyTypes = checkedModes;

            // Checkmarks are set before subscribing, so building the list does not call
            // RouterModeViewModel_PropertyChanged or EvaluateChanges.
            foreach (RouterModeViewModel viewModel in m_ListMode)
            {
                viewModel.IsChecked = m_Data.PhyTypes.HasFlag(viewModel.Type);
            }

            // Applies the same lock rule as the mode handler, so a single initially checked mode
            // cannot be unchecked.
            List<RouterModeViewModel> mod = m_ListMode.Where(m => m.IsChecked).ToList();
            if (mod.Count() == 1)
            {
                mod[0].IsCheckable = false;
            }
            else if (mod.Count == 2)
            {
                foreach (RouterModeViewModel viewModel in mod)
                {
                    viewModel.IsCheckable = true;
                }
            }

            foreach (RouterModeViewModel viewModel in m_ListMode)
            {
                viewModel.PropertyChanged += RouterModeViewModel_PropertyChanged;
            }
        }

        private void SetListChannel(int[] channels)
        {
            // A null or empty channel array throws ParameterException, because the band must
            // always be able to select a channel.
            if (channels == null || channels.Length == 0)
            {
                throw new ParameterException(nameof(channels), channels, null);
            }

            if (m_ListChannel != null && m_ListChannel.Count > 0)
            {
                foreach (RouterChannelViewModel viewModel in m_ListChannel)
                {
                    viewModel.PropertyChanged -= RouterChannelViewModel_PropertyChanged;
                }
                m_ListChannel = null;
            }

            m_ListChannel = new List<RouterChannelViewModel>();

            foreach (int channel in channels)
            {
                var viewModel = new RouterChannelViewModel(channel, false);
                m_ListChannel.Add(viewModel);
            }

            if (!m_ListChannel.Any(ch => ch.Value == m_Data.Channel))
            {
                // An unlisted channel moves to the nearest listed one. Stable ordering sends ties
                // to the earlier entry, so with channels 36 and 44 a current channel of 40 becomes
                // 36, and a new band on 0 takes the lowest-distance channel.
                m_Data.Channel = m_ListChannel.OrderBy(o => Math.Abs(o.Value - m_Data.Channel)).FirstOrDefault().Value;
            }

            // Find always succeeds here, because the step above guarantees an entry with this
            // value. It runs before subscribing, so no handler fires.
            m_ListChannel.Find(c => c.Value == m_Data.Channel).IsChecked = true;

            foreach (RouterChannelViewModel viewModel in m_ListChannel)
            {
                viewModel.PropertyChanged += RouterChannelViewModel_PropertyChanged;
            }
        }

        private void SetListChannelWidth()
        {
            // Every band offers 20 and 40. Band5 and Band6 also offer 80 and 160. This list is
            // rebuilt only by the constructors.
            m_ListChannelWidth = new List<RouterChannelWidthViewModel>();
            m_ListChannelWidth.Add(new RouterChannelWidthViewModel(20, false));
            m_ListChannelWidth.Add(new RouterChannelWidthViewModel(40, false));

            if (m_Data.Type == BandType.Band5 || m_Data.Type == BandType.Band6)
            {
                m_ListChannelWidth.Add(new RouterChannelWidthViewModel(80, false));
                m_ListChannelWidth.Add(new RouterChannelWidthViewModel(160, false));
            }

            int maxWidth;
            // First caps the width to whatever Painter.CheckChannelWidth reports as allowed for
            // this band and channel.
            if (!Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, m_Data.ChannelWidth, out maxWidth))
            {
                m_Data.ChannelWidth = maxWidth;
            }

            // If the width is still not offered, it falls back to the first entry, 20.
            if (!m_ListChannelWidth.Any(o => o.Value == m_Data.ChannelWidth))
            {
                m_Data.ChannelWidth = m_ListChannelWidth.FirstOrDefault().Value;
            }

            m_ListChannelWidth.FirstOrDefault(o => o.Value == m_Data.ChannelWidth).IsChecked = true;

            // Same Band24 side rule as the Channel and ChannelWidth setters, applied silently
            // during setup.
            if (m_Data.Type == BandType.Band24 && m_Data.ChannelWidth == 40)
            {
                if ((m_Data.Is24ChannelSideUpper && m_Data.Channel < MIN_CHANNEL_UPPER_SIDE) ||
                    (!m_Data.Is24ChannelSideUpper && m_Data.Channel > MAX_CHANNEL_LOWER_SIDE))
                {
                    m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
                }
            }

            foreach (RouterChannelWidthViewModel viewModel in m_ListChannelWidth)
            {
                int maxChannelWidth;
                // Each width entry is enabled only if it is allowed for the current channel, and
                // it is subscribed after its enabled state is set.
                viewModel.IsEnabled = Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, viewModel.Value, out maxChannelWidth);
                viewModel.PropertyChanged += ChannelWidthViewModel_PropertyChanged;
            }
        }

        private void SetListSecurity(SecurityType[] securities)
        {
            // A null or empty security array throws ParameterException, because one option must
            // always be selectable.
            if (securities == null || securities.Length == 0)
            {
                throw new ParameterException(nameof(securities), securities , null);
            }

            if (m_ListSecurity != null && m_ListSecurity.Count > 0)
            {
                foreach (RouterSecurityViewModel viewModel in m_ListSecurity)
                {
                    viewModel.PropertyChanged -= RouterSecurityViewModel_PropertyChanged;
                }
                m_ListSecurity = null;
            }

            m_ListSecurity = new List<RouterSecurityViewModel>();

            foreach (SecurityType security in securities)
            {
                var viewModel = new RouterSecurityViewModel(security);
                m_ListSecurity.Add(viewModel);
            }

            if (!m_ListSecurity.Any(s => s.Value == m_Data.Security))
            {
                // A security the model does not offer is replaced by the last offered option.
                m_Data.Security = m_ListSecurity.LastOrDefault().Value;
            }

            // Find always succeeds after the fallback above. Checking happens before subscribing,
            // so no handler fires.
            m_ListSecurity.Find(s => s.Value == m_Data.Security).IsChecked = true;

            foreach (RouterSecurityViewModel viewModel in m_ListSecurity)
            {
                viewModel.PropertyChanged += RouterSecurityViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Re-applies an edited custom model to an existing band: it rebuilds the mode and security
        /// options and refreshes the BSSID, vendor, model name and DefaultSsid.
        /// </summary>
        public void UpdatedCustomModel(RouterModelBand model)
        {
            SetListMode(model.PhyTypes);
            // The channel list is rebuilt only for Band5 and Band6. The width list is never
            // rebuilt here, so width entries keep their enabled states from construction.
            if (model.Type == BandType.Band5 || model.Type == BandType.Band6)
            {
                SetListChannel(model.Channels);
            }
            SetListSecurity(model.Parent.Security.ToArray());

            m_Data.Bssid = m_Data.GetDefaultBssid(bssidVendor: model.Parent.Parent.Bssid);
            m_Data.Vendor = model.Parent.Parent.Name;
            m_Data.Model = model.Parent.Name;
            // Only DefaultSsid is regenerated, from the model name. The band's current Ssid and
            // the typed text stay as they are.
            m_Data.DefaultSsid = GetDefaultSSID(model.Parent.Name, m_Data.Type);

            // The lists were replaced by new instances, so bindings are told to read both the
            // lists and their summary texts again.
            RaisePropertyChangedEvent(nameof(ListMode));
            RaisePropertyChangedEvent(nameof(Mode));
            RaisePropertyChangedEvent(nameof(ListChannel));
            RaisePropertyChangedEvent(nameof(Channel));
            RaisePropertyChangedEvent(nameof(ListSecurity));
            RaisePropertyChangedEvent(nameof(Security));
        }
    }
}
