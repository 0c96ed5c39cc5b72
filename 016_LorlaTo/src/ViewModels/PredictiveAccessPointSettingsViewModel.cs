/*
 * Builds and edits the settings of one access point band of a predictive router, holding a
 * RouterBand data object and showing it as bindable properties, list item view models and numeric
 * editors. Each of the three constructors fills m_Data in its own way (new band, existing band, or
 * preset), then builds the power and angle editors, fills the mode, channel, channel width and
 * security lists, and subscribes to their change events. The handlers for those events write the
 * picked values back into m_Data and set the parent's HasChanges flag. The channel, channel width
 * and 2.4 GHz channel side settings depend on each other, so changing one can correct the others.
 * Dispose undoes every subscription and clears the fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Core.Contracts;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Predictive model access point settings view model
	/// </summary>
	public class PredictiveAccessPointSettingsViewModel : ViewModel, IDisposable
	{
		/// <summary>
		/// Limits of the transmit power editor, in dBm; they are passed as both the editor range
		/// and its read-only minimum and maximum values.
		/// </summary>
		private const double MIN_TRANSMIT_POWER = 0.0;
		private const double MAX_TRANSMIT_POWER = 40.0;

		/// <summary>
		/// Channel thresholds for the 2.4 GHz 40 MHz side choice: the upper side is allowed only
		/// for channels 5 and above, the lower side only for channels 7 and below, so channels 5 to
		/// 7 allow both.
		/// </summary>
		private const int MIN_CHANNEL_UPPER_SIDE = 5;
		private const int MAX_CHANNEL_LOWER_SIDE = 7;

		/// <summary>
		/// Vertical antenna angle range in degrees; the editor is clamped to these values.
		/// </summary>
		private const double MIN_VERTICAL_ANTENNA_ANGLE = -90.0;
		private const double MAX_VERTICAL_ANTENNA_ANGLE = 90.0;

		/// <summary>
		/// Horizontal angle range in degrees; 180 also serves as the degrees-per-pi factor when
		/// angles are converted between the degrees in the editors and the radians in m_Data.
		/// </summary>
		private const double MIN_HORIZONTAL_ANTENNA_ANGLE = -179.0;
		private const double MAX_HORIZONTAL_ANTENNA_ANGLE = 180.0;

		/// <summary>
		/// Set by Dispose so that a second call does nothing.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// View model parent
		/// </summary>
		PredictiveRouterSettingsViewModel m_Parent;
		/// <summary>
		/// Data router band
		/// </summary>
		RouterBand m_Data;
		/// <summary>
		/// Transmit power editor
		/// </summary>
		PredictivePowerEditor m_PowerEditor;

		/// <summary>
		/// Item view models bound to the selection menus; each item is subscribed to a matching
		/// handler here, and the lists are replaced whole by the SetList methods.
		/// </summary>
		List<RouterModeViewModel> m_ListMode;
		List<RouterChannelViewModel> m_ListChannel;
		List<RouterChannelWidthViewModel> m_ListChannelWidth;
		List<RouterSecurityViewModel> m_ListSecurity;

		/// <summary>
		/// Vertical antenna angle editor
		/// </summary>
		AppParameterValueEditor m_VerticalEditor;

		/// <summary>
		/// Horizontal antenna angle editor
		/// </summary>
		AppParameterValueEditor m_HorizontalEditor;


		/// <summary>
		/// Data
		/// </summary>
		public RouterBand Data => m_Data;

		/// <summary>
		/// View model of predictive router
		/// </summary>
		public PredictiveRouterSettingsViewModel Parent => m_Parent;

		/// <summary>
		/// Type of band
		/// </summary>
		public BandType BandType => m_Data?.Type ?? BandType.Unknown;

		/// <summary>
		/// Band name
		/// </summary>
		public String NameType
		{
			get
			{
				// With no data, as after Dispose, the label is empty instead of a formatted band
				// name.
				if (m_Data == null)
				{
					return "";
				}
				return String.Format(Doc.Predictive_Label_Band, BandTypeHelpers.Format(m_Data.Type));
			}
		}

		/// <summary>
		/// Shows whether the access point is active
		/// </summary>
		public bool IsChecked
		{
			get => m_Data?.IsChecked ?? false;
			set
			{
				if (m_Data?.IsChecked != value)
				{
					m_Data.IsChecked = value;
					m_Parent.HasChanges = true;
					RaisePropertyChangedEvent(nameof(IsChecked));
				}
			}
		}

		/// <summary>
		/// SSID name
		/// </summary>
		public String Ssid
		{
			get => m_Data?.Ssid;
			set
			{
				// A blank or whitespace-only entry is replaced by the band's default SSID, so
				// clearing the field restores the default.
				var ssid = !String.IsNullOrWhiteSpace(value) ? value : m_Data?.DefaultSsid;
				if (m_Data?.Ssid != ssid)
				{
					m_Data.Ssid = ssid;
					m_Parent.HasChanges = true;
					RaisePropertyChangedEvent(nameof(Ssid));
				}
			}
		}

		/// <summary>Transmit power</summary>
		public AppParameterValueEditor PowerEditor => m_PowerEditor;

		/// <summary>
		/// Mode
		/// </summary>
		public String Mode => m_Data?.Mode;

		/// <summary>
		/// Mode list
		/// </summary>
		public List<RouterModeViewModel> ListMode => m_ListMode;

		/// <summary>
		/// Channel
		/// </summary>
		public Int32 Channel
		{
			get => m_Data?.Channel ?? 0;
			private set
			{
				// The steps run in a set order: the new channel is stored, the width is corrected
				// for it, the 2.4 GHz side is flipped when needed using the corrected width, and
				// finally every width option is enabled or disabled for the new channel.
				if (m_Data?.Channel != value)
				{
					m_Data.Channel = value;
					Int32 channelWidth;
					// When Painter.CheckChannelWidth returns false, its out value is taken as the
					// new width and the width list checks are moved to match.
					if (!Painter.CheckChannelWidth(m_Data.Type, value, m_Data.ChannelWidth, out channelWidth))
					{
						m_Data.ChannelWidth = channelWidth;
						foreach (var cw in m_ListChannelWidth)
						{
							cw.IsChecked = (cw.Value == m_Data.ChannelWidth);
						}
						RaisePropertyChangedEvent(nameof(ChannelWidth));
						if (m_Data.Type == BandType.BandGHz2)
						{
							RaisePropertyChangedEvent(nameof(IsEnabledChannelSide));
						}
					}
					// Side check for 2.4 GHz at 40 MHz; for example channel 3 with the upper side
					// set gives 3 < 5, so the side flips to lower, and channel 11 with the lower
					// side gives 11 > 7, so it flips to upper.
					if (m_Data.Type == BandType.BandGHz2 && m_Data.ChannelWidth == 40 && (m_Data.Is24ChannelSideUpper ? value < MIN_CHANNEL_UPPER_SIDE : value > MAX_CHANNEL_LOWER_SIDE))
					{
						m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
						RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
						RaisePropertyChangedEvent(nameof(ChannelSide));
					}
					// The out value is not used here; only whether each width is valid for the
					// current channel matters.
					foreach (var cw in m_ListChannelWidth)
					{
						cw.IsEnabled = Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, cw.Value, out channelWidth);
					}
					m_Parent.HasChanges = true;
					RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideLower));
					RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideUpper));

					RaisePropertyChangedEvent(nameof(Channel));
				}
				// Runs even when the value did not change, so the list checks are always brought
				// back in line with the stored channel.
				foreach (var ch in m_ListChannel)
				{
					ch.IsChecked = (ch.Value == m_Data.Channel);
				}
			}
		}

		/// <summary>
		/// Channel list
		/// </summary>
		public List<RouterChannelViewModel> ListChannel => m_ListChannel;

		/// <summary>
		/// Channel width
		/// </summary>
		public Int32 ChannelWidth
		{
			get => m_Data?.ChannelWidth ?? 0;
			private set
			{
				// Only reached from ChannelWidthViewModel_PropertyChanged, since the setter is
				// private.
				if (m_Data?.ChannelWidth != value)
				{
					m_Data.ChannelWidth = value;
					if (m_Data.Type == BandType.BandGHz2)
					{
						// At 40 MHz on 2.4 GHz the stored side is corrected with the same channel
						// thresholds used by the Channel setter, then the side availability flags
						// are refreshed.
						if (value == 40)
						{
							if (m_Data.Is24ChannelSideUpper ? m_Data.Channel < MIN_CHANNEL_UPPER_SIDE : m_Data.Channel > MAX_CHANNEL_LOWER_SIDE)
							{
								m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
							}
							RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideUpper));
							RaisePropertyChangedEvent(nameof(IsEnabled24ChannelSideLower));
						}
						RaisePropertyChangedEvent(nameof(IsEnabledChannelSide));
						RaisePropertyChangedEvent(nameof(ChannelSide));
						RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
					}
					m_Parent.HasChanges = true;
					RaisePropertyChangedEvent(nameof(ChannelWidth));
				}
				// Keeps a single checked width option: the one matching the stored width, whether
				// or not it changed.
				foreach (var cw in m_ListChannelWidth)
				{
					cw.IsChecked = (cw.Value == m_Data.ChannelWidth);
				}
			}
		}

		/// <summary>
		/// List channel width
		/// </summary>
		public List<RouterChannelWidthViewModel> ListChannelWidth => m_ListChannelWidth;

		/// <summary>
		/// Channel side at 2,4 GHz
		/// </summary>
		public Boolean Is24ChannelSideUpper
		{
			get => m_Data?.Is24ChannelSideUpper ?? false;
			set
			{
				if (m_Data?.Is24ChannelSideUpper != value)
				{
					m_Data.Is24ChannelSideUpper = value;
					m_Parent.HasChanges = true;
					RaisePropertyChangedEvent(nameof(Is24ChannelSideUpper));
					RaisePropertyChangedEvent(nameof(ChannelSide));
				}
			}
		}
		/// <summary>
		/// Indicates whether the upper channel side at 2,4 GHz is available
		/// </summary>
		public Boolean IsEnabled24ChannelSideUpper => m_Data?.Channel >= MIN_CHANNEL_UPPER_SIDE;
		/// <summary>
		/// Indicates whether the lower channel side at 2,4 GHz is available
		/// </summary>
		public Boolean IsEnabled24ChannelSideLower => m_Data?.Channel <= MAX_CHANNEL_LOWER_SIDE;

		/// <summary>
		/// Channel side at 2,4 GHz
		/// </summary>
		public String ChannelSide
		{
			get
			{
				// A side label is shown only for 2.4 GHz at 40 MHz; any other band or width shows
				// the no-value text.
				if (m_Data != null && m_Data.Type == BandType.BandGHz2 && m_Data.ChannelWidth == 40)
				{
					return m_Data.Is24ChannelSideUpper ? Doc.Predictive_MenuItem_RouterChannelSideUpper : Doc.Predictive_MenuItem_RouterChannelSideLower;
				}
				return Doc.NoValue;
			}
		}

		/// <summary>
		/// Allows to change the channel side at 2,4 GHz
		/// </summary>
		public Boolean IsEnabledChannelSide => m_Data?.Type == BandType.BandGHz2 && m_Data.ChannelWidth == 40;

		/// <summary>
		/// Security
		/// </summary>
		public String Security => (m_Data?.Security ?? default(SecurityType)).Format(Doc.NoValue);

		/// <summary>
		/// Security list
		/// </summary>
		public List<RouterSecurityViewModel> ListSecurity => m_ListSecurity;

		/// <summary>
		/// Antenna
		/// </summary>
		public Antenna AntennaModel
		{
			get => m_Data?.Antenna;
			set
			{
				// A null antenna is ignored, and setting the same antenna again does nothing.
				if (m_Data?.Antenna != value && value != null)
				{
					// The handler is moved from the old antenna to the new one so only the current
					// antenna's name changes reach AntennaName.
					if (m_Data.Antenna != null)
					{
						m_Data.Antenna.PropertyChanged -= AntennaModel_PropertyChanged;
					}
					m_Data.Antenna = value;
					// The power editor is given the new antenna gain.
					m_PowerEditor.Antenna = value.Gain;
					m_Parent.HasChanges = true;
					m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
					RaisePropertyChangedEvent(nameof(AntennaModel));
					RaisePropertyChangedEvent(nameof(AntennaName));
					RaisePropertyChangedEvent(nameof(VerticalAntennaData));
					RaisePropertyChangedEvent(nameof(HorizontalAntennaData));
					RaisePropertyChangedEvent(nameof(MinPolarValue));
					RaisePropertyChangedEvent(nameof(Gain));
				}
			}
		}

		/// <summary>
		/// Antenna name
		/// </summary>
		public String AntennaName => m_Data?.Antenna?.FullName;

		/// <summary>Vertical angle antenna</summary>
		public AppParameterValueEditor VerticalEditor => m_VerticalEditor;

		/// <summary>Horizontal angle antenna</summary>
		public AppParameterValueEditor HorizontalEditor => m_HorizontalEditor;

		/// <summary>
		/// Vertical antenna data
		/// </summary>
		public Double[] VerticalAntennaData => m_Data?.Antenna?.Vertical;

		/// <summary>
		/// Horizontal antenna data
		/// </summary>
		public Double[] HorizontalAntennaData => m_Data?.Antenna?.Horizontal;

		/// <summary>
		/// The maximum of the min values of vertical and horizontal antenna angles
		/// </summary>
		public Double MinPolarValue => m_Data?.Antenna?.MinPolarValue ?? 0.0;

		/// <summary>
		/// Antenna gain
		/// </summary>
		public String Gain
		{
			get
			{
				// A missing antenna gives 0; the gain is rounded to two decimals, so 2.146 shows
				// as 2.15 followed by the dBi unit text.
				var result = m_Data?.Antenna?.Gain ?? 0.0;
				result = Math.Round(result, 2);
				return $"{result} {Doc.Predictive_DBi}";
			}
		}

		/// <summary>
		/// Constructor
		/// Add access point
		/// </summary>
		/// <param name="parent">View model of predictive router</param>
		/// <param name="dataParent">Data model of predictive router</param>
		/// <param name="model">Router model</param>
		public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, Router dataParent, RouterModelBand model)
		{
			// All three arguments are required; a null one raises ParameterException before any
			// field is set.
			if (parent == null)
			{
				throw new ParameterException(nameof(parent), parent);
			}
			if (dataParent == null)
			{
				throw new ParameterException(nameof(dataParent), dataParent);
			}
			if(model == null)
			{
				throw new ParameterException(nameof(model), model);
			}

			m_IsDisposed = false;

			m_Parent = parent;
			// A fresh band for the model's band type; model.Parent is the router model and
			// model.Parent.Parent supplies the BSSID base and the vendor name.
			m_Data = new RouterBand(dataParent, model.Type);
			m_Data.Model = model.Parent.Name;
			m_Data.Bssid = m_Data.GetDefaultBssid(model.Parent.Parent.BSSID, null, null);
			m_Data.Vendor = model.Parent.Parent.Name;
			// For a preset model the default SSID uses the router-level name instead of the model
			// name, followed by the formatted band.
			m_Data.Ssid = GetDefaultSSID(model.Parent.IsPreset ? model.Parent.Parent.Name : model.Parent.Name, model.Type);

			m_Data.DefaultSsid = m_Data.Ssid;
			// A built-in omnidirectional or directional antenna from the shared provider is picked
			// from the band's DirectionType.
			m_Data.Antenna = m_Data.DirectionType == AntennaType.Omnidirectional ? PredictiveConfiguration.AntennaProvider.Omnidirectional : PredictiveConfiguration.AntennaProvider.Directional;
			// The stored transmit power excludes antenna gain: a model power of 20 with a 2 dBi
			// antenna gives 18.
			m_Data.TransmitPower = model.Parent.Power - m_Data.Antenna.Gain;

			m_PowerEditor = new PredictivePowerEditor(
				Doc.Predictive_Label_RouterTransmitPower, Doc.App_DBm, MIN_TRANSMIT_POWER, MAX_TRANSMIT_POWER,
				new AppParameterReadOnlyObservableValue<Double>(MIN_TRANSMIT_POWER), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_TRANSMIT_POWER), true,
				new AppParameterObservableValue<Double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER), 1.0, m_Data.Antenna.Gain);
			// The stored angles are radians and the editors work in whole degrees; for example a
			// stored π/2 opens as 90.
			m_VerticalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaVerticalAngle, "", MIN_VERTICAL_ANTENNA_ANGLE, MAX_VERTICAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(MIN_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE), 1.0);
			// The horizontal editor's minimum and maximum values are Double.MinValue and
			// Double.MaxValue rather than the angle constants; HorizontalEditor_PropertyChanged
			// wraps the entered value into range instead.
			m_HorizontalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaHorizontalAngle, "", MIN_HORIZONTAL_ANTENNA_ANGLE, MAX_HORIZONTAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(Double.MinValue), true,
				new AppParameterReadOnlyObservableValue<Double>(Double.MaxValue), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), Double.MinValue), 1.0);

			// The lists must be filled after m_Data exists, because each SetList method reads and
			// may correct the matching value in m_Data.
			SetListMode(model.Modes);
			SetListChannel(model.Channels);
			SetListChannelWidth();
			SetListSecurity(model.Parent.Security.ToArray());

			// A newly added access point counts as an unsaved change.
			m_Parent.HasChanges = true;

			// Handlers are attached last, so the editors' initial values and the list setup do not
			// run them.
			m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
			m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
			m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
			m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
		}

		/// <summary>
		/// Constructor
		/// Upload a point
		/// </summary>
		/// <param name="parent">View model of predictive router</param>
		/// <param name="data">Data model of predictive router</param>
		/// <param name="model">Router model</param>
		public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, RouterBand data, RouterModelBand model)
		{
			if (parent == null)
			{
				throw new ParameterException(nameof(parent), parent);
			}
			if (data == null)
			{
				throw new ParameterException(nameof(data), data);
			}
			if (model == null)
			{
				throw new ParameterException(nameof(model), model);
			}

			m_IsDisposed = false;

			m_Parent = parent;
			// The given band is used as is, and unlike the other constructors HasChanges is not
			// set here, so merely loading it does not mark the router as changed; the list setup
			// may still correct mode, channel, width or security in it.
			m_Data = data;

			m_PowerEditor = new PredictivePowerEditor(
				Doc.Predictive_Label_RouterTransmitPower, Doc.App_DBm, MIN_TRANSMIT_POWER, MAX_TRANSMIT_POWER,
				new AppParameterReadOnlyObservableValue<Double>(MIN_TRANSMIT_POWER), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_TRANSMIT_POWER), true,
				new AppParameterObservableValue<Double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER), 1.0, m_Data.Antenna?.Gain ?? default(Double));
			m_VerticalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaVerticalAngle, "", MIN_VERTICAL_ANTENNA_ANGLE, MAX_VERTICAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(MIN_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE), 1.0);
			m_HorizontalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaHorizontalAngle, "", MIN_HORIZONTAL_ANTENNA_ANGLE, MAX_HORIZONTAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(Double.MinValue), true,
				new AppParameterReadOnlyObservableValue<Double>(Double.MaxValue), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), Double.MinValue), 1.0);

			SetListMode(model.Modes);
			SetListChannel(model.Channels);
			SetListChannelWidth();
			SetListSecurity(model.Parent.Security.ToArray());

			// Only subscribes when an antenna exists, matching the null check in Dispose.
			if (m_Data.Antenna != null)
			{
				m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
			}
			m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
			m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
			m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
		}

		/// <summary>
		/// Constructor
		/// Add preset
		/// </summary>
		/// <param name="parent">View model of predictive router</param>
		/// <param name="dataParent">Data model of predictive router</param>
		/// <param name="model">Router model preset</param>
		public PredictiveAccessPointSettingsViewModel(PredictiveRouterSettingsViewModel parent, Router dataParent, RouterModelBandPreset model)
		{
			if (parent == null)
			{
				throw new ParameterException(nameof(parent), parent);
			}
			if (dataParent == null)
			{
				throw new ParameterException(nameof(dataParent), dataParent);
			}
			if (model == null)
			{
				throw new ParameterException(nameof(model), model);
			}

			m_IsDisposed = false;

			m_Parent = parent;
			// A preset sits one level deeper than a plain model: model.Parent is the band model,
			// its Parent the router model, and the next Parent supplies the BSSID base and vendor.
			m_Data = new RouterBand(dataParent, model.Type);
			m_Data.Bssid = m_Data.GetDefaultBssid(model.Parent.Parent.Parent.BSSID, null, null);
			m_Data.IsChecked = model.IsChecked;
			m_Data.Model = model.Parent.Parent.Name;
			m_Data.Vendor = model.Parent.Parent.Parent.Name;
			m_Data.Ssid = model.Ssid;
			// The SSID comes from the preset, while the default SSID used for blank entries is
			// rebuilt from the vendor name and band.
			m_Data.DefaultSsid = GetDefaultSSID(model.Parent.Parent.Parent.Name, model.Parent.Type);

			m_Data.TransmitPower = model.Power;
			m_Data.Channel = model.Channel;
			m_Data.ChannelWidth = model.ChannelWidth;
			// The side is taken as upper when the center channel is below the primary channel; for
			// example center 4 with channel 6 gives 4 − 6 = −2, so upper.
			m_Data.Is24ChannelSideUpper = model.ChannelCenter - model.Channel < 0;

			// Preset modes are joined with slashes, the same format SetListMode splits and
			// CreateMode builds.
			m_Data.Mode = String.Join("/", model.Mode);
			m_Data.Security = model.Security;

			m_Data.HorizontalAngle = model.HorizontalAngle;
			m_Data.VerticalAngle = model.VerticalAngle;

			// A decoded antenna goes through the project's TryAddRevised and its result is used;
			// when decoding yields null, a built-in antenna of the preset's antenna type is used.
			var antenna = PredictiveConfiguration.AntennaFormatter.Decode(model.Antenna);
			if (antenna != null)
			{
				antenna = m_Parent.Parent.Project.TryAddRevised(antenna);
			}
			else
			{
				antenna = model.AntennaType == AntennaType.Omnidirectional ? PredictiveConfiguration.AntennaProvider.Omnidirectional : PredictiveConfiguration.AntennaProvider.Directional;
			}
			m_Data.Antenna = antenna;

			m_PowerEditor = new PredictivePowerEditor(
				Doc.Predictive_Label_RouterTransmitPower, Doc.App_DBm, MIN_TRANSMIT_POWER, MAX_TRANSMIT_POWER,
				new AppParameterReadOnlyObservableValue<Double>(MIN_TRANSMIT_POWER), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_TRANSMIT_POWER), true,
				new AppParameterObservableValue<Double>(m_Data.TransmitPower, MIN_TRANSMIT_POWER), 1.0, m_Data.Antenna.Gain);
			m_VerticalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaVerticalAngle, "", MIN_VERTICAL_ANTENNA_ANGLE, MAX_VERTICAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(MIN_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterReadOnlyObservableValue<Double>(MAX_VERTICAL_ANTENNA_ANGLE), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.VerticalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), MIN_VERTICAL_ANTENNA_ANGLE), 1.0);
			m_HorizontalEditor = new AppParameterValueEditor(
				Doc.Predictive_TextBlock_RouterAntennaHorizontalAngle, "", MIN_HORIZONTAL_ANTENNA_ANGLE, MAX_HORIZONTAL_ANTENNA_ANGLE,
				new AppParameterReadOnlyObservableValue<Double>(Double.MinValue), true,
				new AppParameterReadOnlyObservableValue<Double>(Double.MaxValue), true,
				new AppParameterObservableValue<Double>(Math.Round(m_Data.HorizontalAngle * MAX_HORIZONTAL_ANTENNA_ANGLE / Math.PI), Double.MinValue), 1.0);

			// The lists come from the band model above the preset, and the security list from the
			// router model.
			SetListMode(model.Parent.Modes);
			SetListChannel(model.Parent.Channels);
			SetListChannelWidth();
			SetListSecurity(model.Parent.Parent.Security.ToArray());

			m_Parent.HasChanges = true;

			m_Data.Antenna.PropertyChanged += AntennaModel_PropertyChanged;
			m_PowerEditor.PropertyChanged += PowerEditor_PropertyChanged;
			m_VerticalEditor.PropertyChanged += VerticalEditor_PropertyChanged;
			m_HorizontalEditor.PropertyChanged += HorizontalEditor_PropertyChanged;
		}

		/// <summary>
		/// Free resources
		/// </summary>
		public void Dispose()
		{
			// Unsubscribes from everything this object subscribed to and drops its references;
			// after this the property getters fall back to their defaults.
			if (!m_IsDisposed)
			{
				if (m_Data?.Antenna != null)
				{
					m_Data.Antenna.PropertyChanged -= AntennaModel_PropertyChanged;
				}
				// Cleared only after the antenna handler is removed, since that removal needs
				// m_Data.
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
					foreach (var m in m_ListMode)
					{
						m.PropertyChanged -= RouterModeViewModel_PropertyChanged;
					}
					m_ListMode.Clear();
					m_ListMode = null;
				}

				if (m_ListChannel != null)
				{
					foreach (var m in m_ListChannel)
					{
						m.PropertyChanged -= RouterChannelViewModel_PropertyChanged;
					}
					m_ListChannel.Clear();
					m_ListChannel = null;
				}

				if (m_ListChannelWidth != null)
				{
					foreach (var o in m_ListChannelWidth)
					{
						o.PropertyChanged -= ChannelWidthViewModel_PropertyChanged;
					}
					m_ListChannelWidth.Clear();
					m_ListChannelWidth = null;
				}

				if (m_ListSecurity != null)
				{
					foreach (var o in m_ListSecurity)
					{
						o.PropertyChanged -= RouterSecurityViewModel_PropertyChanged;
					}
					m_ListSecurity.Clear();
					m_ListSecurity = null;
				}
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Property Change handler in parameters of the antenna
		/// </summary>
		void AntennaModel_PropertyChanged(Object sender, NotifyingPropertyChangedEventArgs args)
		{
			// Only name and vendor changes on the antenna are passed on, both as AntennaName.
			if (sender is Antenna)
			{
				String propertyName = args.PropertyName;
				switch (propertyName)
				{
				case nameof(Antenna.Name):
				case nameof(Antenna.VendorName):
					RaisePropertyChangedEvent(nameof(AntennaName));
					break;
				}
			}
		}

		/// <summary>
		/// Handler Property Changed in the horizontal antenna angle settings editors
		/// </summary>
		void HorizontalEditor_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			if (sender is AppParameterValueEditor editor && args.PropertyName == nameof(AppParameterValueEditor.Current))
			{
				// Wraps the entry into the range −179 to 180 and rounds it; for example 190
				// becomes −170 and −200 becomes 160.
				var value = editor.Current;
				while (value <= MIN_HORIZONTAL_ANTENNA_ANGLE) value += 360;
				while (MAX_HORIZONTAL_ANTENNA_ANGLE < value) value -= 360;
				value = Math.Round(value);
				// When wrapping or rounding changed the value, it is written back and the method
				// stops; m_Data is only updated when Current already holds a whole-degree value in
				// range.
				if (editor.Current != value)
				{
					editor.Current = value;
					return;
				}

				// Degrees back to radians: 90 becomes π/2. The result is stored as Single.
				value = editor.Current * Math.PI / MAX_HORIZONTAL_ANTENNA_ANGLE;
				if (value != m_Data.HorizontalAngle)
				{
					m_Data.HorizontalAngle = (Single)value;
					m_Parent.HasChanges = true;
				}
			}
		}

		/// <summary>
		/// Handler Property Changed in the vertical antenna angle settings editors
		/// </summary>
		void VerticalEditor_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			if (sender is AppParameterValueEditor editor && args.PropertyName == nameof(AppParameterValueEditor.Current))
			{
				// No wrapping here: the vertical editor is clamped to its range, so only rounding
				// to whole degrees is applied.
				var value = Math.Round(editor.Current);
				if (editor.Current != value)
				{
					editor.Current = value;
					return;
				}

				// Same degree-to-radian conversion as the horizontal handler; m_Data is touched
				// only when the angle really differs.
				value = editor.Current * Math.PI / MAX_HORIZONTAL_ANTENNA_ANGLE;
				if (value != m_Data.VerticalAngle)
				{
					m_Data.VerticalAngle = (Single)value;
					m_Parent.HasChanges = true;
				}
			}
		}

		/// <summary>
		/// Handler Property Changed in the transmit power editor
		/// </summary>
		void PowerEditor_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			// The editor value is stored directly, so it is the power without antenna gain, as in
			// the constructors.
			if (sender is AppParameterValueEditor editor && args.PropertyName == nameof(AppParameterValueEditor.Current) && editor.Current != m_Data.TransmitPower)
			{
				m_Data.TransmitPower = editor.Current;
				m_Parent.HasChanges = true;
			}
		}

		/// <summary>
		/// Property Change processing handler in router mode
		/// </summary>
		void RouterModeViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			if (sender is RouterModeViewModel && args.PropertyName == nameof(RouterModeViewModel.IsChecked))
			{
				// Exactly one checked mode is locked so it cannot be unchecked; with two checked
				// both are unlocked again. Other counts leave the flags as they are.
				var modeList = m_ListMode.Where(m => m.IsChecked).ToList();
				if (modeList.Count == 1)
				{
					modeList[0].IsCheckable = false;
				}
				else if(modeList.Count == 2)
				{
					foreach (var mode in modeList)
					{
						mode.IsCheckable = true;
					}
				}
				// The mode string is rebuilt from the checked items in list order, so the order of
				// m_ListMode, not of clicks, decides the text.
				m_Data.Mode = CreateMode(modeList);
				m_Parent.HasChanges = true;

				RaisePropertyChangedEvent(nameof(Mode));
			}
		}

		/// <summary>
		/// The Property Changed in the antenna channel handler
		/// </summary>
		void RouterChannelViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			// Reacts only to an item becoming checked with a different channel; unchecking is
			// ignored, and the Channel setter then rechecks the list so one item stays checked.
			if (sender is RouterChannelViewModel model && args.PropertyName == nameof(RouterChannelViewModel.IsChecked) && model.IsChecked && m_Data.Channel != model.Value)
			{
				Channel = model.Value;
				RaisePropertyChangedEvent(nameof(Channel));
			}
		}

		/// <summary>
		/// The Property Changed in the antenna channel width handler
		/// </summary>
		void ChannelWidthViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			// Only a newly checked width that differs from the stored one is applied; the
			// ChannelWidth setter then syncs the list checks.
			if (sender is RouterChannelWidthViewModel model && args.PropertyName == nameof(RouterChannelWidthViewModel.IsChecked) && model.IsChecked && model.Value != m_Data.ChannelWidth)
			{
				ChannelWidth = model.Value;
			}
		}

		/// <summary>
		/// Security Property Changed Handler
		/// </summary>
		void RouterSecurityViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
		{
			// Works as a radio group: the picked security is stored and every other item is
			// unchecked.
			if (sender is RouterSecurityViewModel model && args.PropertyName == nameof(RouterSecurityViewModel.IsChecked) && model.IsChecked && m_Data.Security != model.Value)
			{
				m_Data.Security = model.Value;
				foreach (var security in m_ListSecurity)
				{
					if (security != model)
					{
						security.IsChecked = false;
					}
				}
				m_Parent.HasChanges = true;
				RaisePropertyChangedEvent(nameof(Security));
			}
		}

		/// <summary>
		/// Constructs the mode setting string.
		/// </summary>
		/// <param name="modes">Settings</param>
		/// <returns>Mode setting string.</returns>
		String CreateMode(List<RouterModeViewModel> modes)
		{
			// Example: checked modes g and n give "g/n".
			var lst = new List<String>();
			foreach (var md in modes)
			{
				lst.Add(md.Value);
			}
			return String.Join("/", lst);
		}

		/// <summary>
		/// Gets SSID by default
		/// </summary>
		String GetDefaultSSID(String nameModel, BandType type)
		{
			// The model name, a comma and space, then the band formatted with the GHz unit text.
			return nameModel + ", " + type.Format(Doc.App_GHz);
		}
		/// <summary>
		///	Fills in the list of modes
		/// </summary>
		/// <param name="modes">Mode list</param>
		void SetListMode(String[] modes)
		{
			// An empty or null list is rejected, since at least one mode must stay selected.
			if (modes == null || modes.Length == 0)
			{
				throw new ParameterException(nameof(modes), modes);
			}
			// Old items are unsubscribed before the list is replaced so they no longer update this
			// object.
			if (m_ListMode != null && m_ListMode.Count > 0)
			{
				foreach (var m in m_ListMode)
				{
					m.PropertyChanged -= RouterModeViewModel_PropertyChanged;
				}
				m_ListMode = null;
			}
			m_ListMode = new List<RouterModeViewModel>();

			RouterModeViewModel mode;
			foreach (var md in modes)
			{
				mode = new RouterModeViewModel(md);
				m_ListMode.Add(mode);
			}
			List<String> checkedModes;
			// Stored mode tokens not offered by the new model are dropped; for example "b/g/n"
			// with modes g, n and ax becomes "g/n".
			if (!String.IsNullOrEmpty(m_Data.Mode))
			{
				checkedModes = m_Data.Mode.Split('/').ToList();
				foreach (var md in new List<String>(checkedModes))
				{
					if (!modes.Contains(md))
					{
						checkedModes.Remove(md);
					}
				}
			}
			else
			{
				checkedModes = new List<String>();
			}
			// When nothing survives, the last offered mode is selected; stored "b" with modes g, n
			// and ax becomes "ax".
			if (checkedModes.Count() == 0)
			{
				checkedModes.Add(m_ListMode.Last().Value);
			}
			// The filtered selection is written back before the checks are set, so data and list
			// agree.
			m_Data.Mode = String.Join("/", checkedModes);
			SetIsCheckedModeList();

			foreach (var mode1 in m_ListMode)
			{
				mode1.PropertyChanged += RouterModeViewModel_PropertyChanged;
			}
		}

		/// <summary>
		/// Returns the active mode setting in the menu
		/// </summary>
		void SetIsCheckedModeList()
		{
			// Splits the stored slash-joined mode string into the names to check.
			var checkedModes = m_Data.Mode.Split('/');
			SetIsCheckedModeList(checkedModes);
		}

		/// <summary>
		/// Returns the active mode setting in the menu
		/// </summary>
		/// <param name="checkedModes">Mode list</param>
		void SetIsCheckedModeList(String[] checkedModes)
		{
			// Each item is checked when its value is in the given names; the lock rule matches
			// RouterModeViewModel_PropertyChanged.
			foreach (var mm in m_ListMode)
			{
				mm.IsChecked = checkedModes.Contains(mm.Value);
			}

			var tempMode = m_ListMode.Where(m => m.IsChecked).ToList();
			if (tempMode.Count() == 1)
			{
				tempMode[0].IsCheckable = false;
			}
			else if (tempMode.Count == 2)
			{
				foreach (var mode in tempMode)
				{
					mode.IsCheckable = true;
				}
			}
		}

		/// <summary>
		///	Fills in the channel list
		/// </summary>
		/// <param name="channels">Channel list</param>
		void SetListChannel(Int32[] channels)
		{
			// The model must offer at least one channel, since the code below always selects one.
			if (channels == null || channels.Length == 0)
			{
				throw new ParameterException(nameof(channels), channels);
			}

			if (m_ListChannel != null && m_ListChannel.Count > 0)
			{
				foreach (var ch in m_ListChannel)
				{
					ch.PropertyChanged -= RouterChannelViewModel_PropertyChanged;
				}
				m_ListChannel = null;
			}
			m_ListChannel = new List<RouterChannelViewModel>();

			RouterChannelViewModel channel;
			foreach (var ch in channels)
			{
				channel = new RouterChannelViewModel(ch);
				m_ListChannel.Add(channel);
			}

			// A stored channel the model does not offer is moved to the nearest offered one;
			// OrderBy keeps input order on ties, so with 36, 40 and 44 offered, channel 38 becomes
			// 36.
			if (!m_ListChannel.Any(ch => ch.Value == m_Data.Channel))
			{
				m_Data.Channel = m_ListChannel.OrderBy(o => Math.Abs(o.Value - m_Data.Channel)).FirstOrDefault().Value;
			}
			// Exactly one item is checked before the handlers are attached, so this does not run
			// RouterChannelViewModel_PropertyChanged.
			m_ListChannel.Find(c => c.Value == m_Data.Channel).IsChecked = true;

			foreach (var ch in m_ListChannel)
			{
				ch.PropertyChanged += RouterChannelViewModel_PropertyChanged;
			}
		}

		/// <summary>
		/// Fills in the list of channel width
		/// </summary>
		void SetListChannelWidth()
		{
			// Unlike the other lists, the old width items are not unsubscribed here; the method is
			// called only from the constructors.
			m_ListChannelWidth = new List<RouterChannelWidthViewModel>();

			m_ListChannelWidth.Add(new RouterChannelWidthViewModel(20));
			m_ListChannelWidth.Add(new RouterChannelWidthViewModel(40));
			// Widths 20 and 40 are offered on every band; 80 and 160 only on 5 and 6 GHz.
			if ((m_Data.Type == BandType.BandGHz5) || (m_Data.Type == BandType.BandGHz6))
			{
				m_ListChannelWidth.Add(new RouterChannelWidthViewModel(80));
				m_ListChannelWidth.Add(new RouterChannelWidthViewModel(160));
			}

			// The width is first corrected for the current channel by Painter.CheckChannelWidth.
			if (!Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, m_Data.ChannelWidth, out Int32 chanWidth))
			{
				m_Data.ChannelWidth = chanWidth;
			}

			// A width still not offered, such as 80 on 2.4 GHz, falls back to the first option,
			// 20.
			if (!m_ListChannelWidth.Any(o => o.Value == m_Data.ChannelWidth))
			{
				m_Data.ChannelWidth = m_ListChannelWidth.FirstOrDefault().Value;
			}
			m_ListChannelWidth.FirstOrDefault(o => o.Value == m_Data.ChannelWidth).IsChecked = true;

			// Same side correction as the Channel setter, so a loaded 2.4 GHz band never keeps a
			// side its channel does not allow.
			if (m_Data.Type == BandType.BandGHz2 && m_Data.ChannelWidth == 40)
			{
				if (m_Data.Is24ChannelSideUpper ? m_Data.Channel < MIN_CHANNEL_UPPER_SIDE : m_Data.Channel > MAX_CHANNEL_LOWER_SIDE)
				{
					m_Data.Is24ChannelSideUpper = !m_Data.Is24ChannelSideUpper;
				}
			}
			// Each width is enabled only when valid for the current channel; handlers are attached
			// only after the initial checks are set.
			foreach (var cw in m_ListChannelWidth)
			{
				cw.IsEnabled = Painter.CheckChannelWidth(m_Data.Type, m_Data.Channel, cw.Value, out chanWidth);
				cw.PropertyChanged += ChannelWidthViewModel_PropertyChanged;
			}
		}

		/// <summary>
		///	Fills in the security type list
		/// </summary>
		/// <param name="securities">Security list</param>
		void SetListSecurity(SecurityType[] securities)
		{
			// At least one security type is required so one can always be checked.
			if (securities == null || securities.Length == 0)
			{
				throw new ParameterException(nameof(securities), securities);
			}
			if (m_ListSecurity != null && m_ListSecurity.Count > 0)
			{
				foreach (var ch in m_ListSecurity)
				{
					ch.PropertyChanged -= RouterSecurityViewModel_PropertyChanged;
				}
				m_ListSecurity = null;
			}
			m_ListSecurity = new List<RouterSecurityViewModel>();

			RouterSecurityViewModel security;
			foreach (var sc in securities)
			{
				security = new RouterSecurityViewModel(sc);
				m_ListSecurity.Add(security);
			}

			// A stored security type the model does not offer is replaced by the last offered one.
			if (!m_ListSecurity.Any(s => s.Value == m_Data.Security))
			{
				m_Data.Security = m_ListSecurity.LastOrDefault().Value;
			}
			// Checks the matching item before handlers are attached, so the radio-group handler
			// does not run for it.
			m_ListSecurity.Find(s => s.Value == m_Data.Security).IsChecked = true;

			foreach (var sc in m_ListSecurity)
			{
				sc.PropertyChanged += RouterSecurityViewModel_PropertyChanged;
			}
		}

		/// <summary>
		/// Updates the router data after selecting another custom model in the editor "Router Model".
		/// </summary>
		/// <param name="model">Selected model</param>
		public void UpdatedCustomModel(RouterModelBand model)
		{
			// Refreshes the lists and identity fields for a newly picked custom model, keeping the
			// user's values where the new model allows them.
			SetListMode(model.Modes);
			// The channel list is rebuilt only for 5 and 6 GHz; on 2.4 GHz the current list and
			// channel stay as they are.
			switch (model.Type)
			{
			case BandType.BandGHz5:
			case BandType.BandGHz6:
				SetListChannel(model.Channels);
				break;
			}
			SetListSecurity(model.Parent.Security.ToArray());
			m_Data.Bssid = m_Data.GetDefaultBssid(model.Parent.Parent.BSSID, null, null);
			m_Data.Vendor = model.Parent.Parent.Name;
			m_Data.Model = model.Parent.Name;
			// Only the default SSID changes; the SSID the user entered is kept.
			m_Data.DefaultSsid = GetDefaultSSID(model.Parent.Name, m_Data.Type);

			RaisePropertyChangedEvent(nameof(ListMode));
			RaisePropertyChangedEvent(nameof(Mode));
			RaisePropertyChangedEvent(nameof(ListChannel));
			RaisePropertyChangedEvent(nameof(Channel));
			RaisePropertyChangedEvent(nameof(ListSecurity));
			RaisePropertyChangedEvent(nameof(Security));
		}
	}
}
