/*
 * Presents one RouterBand for display, exposing formatted strings and plain values read straight
 * from the band on every get. The constructor fills in a missing antenna and subscribes to the
 * band's change notifications, and Dispose removes that subscription. Each model change is turned
 * into property notifications for the view properties built from it, and most changes also mark
 * the band's parent's parent as changed with the current UTC time. Getters fall back to empty
 * strings, zero or placeholders when there is no band.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Resources.Strings;
using System;
using System.Globalization;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    public class RouterBandViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly RouterBand m_Data; 

        public BandType BandType => m_Data?.Type ?? default(BandType);
        public RouterBand Data => m_Data;
        /// <summary>
        /// Rounds to two decimals in the current culture before adding the unit, so 17.456 becomes
        /// 17.46 followed by a space and the unit.
        /// </summary>
        public string TransmitPowerStringWithDbm => m_Data != null ? (Math.Round(m_Data.TransmitPower, 2).ToString(CultureInfo.CurrentCulture) + " " + Doc.DecibelM) : "";
        public bool IsChecked => m_Data?.IsChecked ?? false;
        public string Mode => m_Data == null ? string.Empty : PhyTypeHelpers.Format(m_Data.PhyTypes, Doc.NoValue);
        public int Channel => m_Data?.Channel ?? 0;
        public string Ssid => m_Data?.Ssid;
        /// <summary>
        /// Converts the Mac to string only when one is present; otherwise the result is null.
        /// </summary>
        public string Bssid => m_Data?.Bssid is Mac bssid ? (string)bssid : null;
        public string Alias => m_Data?.Parent.Alias;
        public string Vendor => m_Data?.Vendor;
        public string Model => m_Data?.Model;
        /// <summary>
        /// With no band the value formatted is SecurityType.Unknown, with Doc.NoValue as the
        /// fallback text.
        /// </summary>
        public string Security => SecurityTypeHelpers.Format(m_Data == null ? SecurityType.Unknown : m_Data.Security, Doc.NoValue);
        public int ChannelWidth => m_Data?.ChannelWidth ?? 0;

        /// <summary>
        /// Shows a side only for a Band24 band at width 40; a Band24 band at width 20 or any other
        /// band at width 40 shows Doc.NoValue.
        /// </summary>
        public string ChannelSide
        {
            get
            {
                if (m_Data != null && m_Data.Type == BandType.Band24 && m_Data.ChannelWidth == 40)
                {
                    return m_Data.Is24ChannelSideUpper ? Doc.MenuItem_RouterChannelSideUpper : Doc.MenuItem_RouterChannelSideLower;
                }
                return Doc.NoValue;
            }
        }

        /// <summary>
        /// Combines the formatted channel, the band formatted with the GHz unit and the width with
        /// the MHz unit, as channel (band, width MHz).
        /// </summary>
        public string ChannelInfo
        {
            get { if (m_Data != null)
                {
                    return $"{m_Data.ChannelStruct.GetChannelFormatted()} ({BandTypeHelpers.Format(m_Data.Type, Doc.GHz)}, {m_Data.ChannelWidth} {Doc.MHz})";
                }
                return "";
            }
        }

        public string AntennaModelName 
        {
            get { if (m_Data != null)
                {
                    return m_Data.Antenna.FullName;
                }
                return "";
            }
        }

        /// <summary>
        /// A null band throws ParameterException, so the view model always wraps a band.
        /// </summary>
        public RouterBandViewModel(RouterBand band)
        {
            if (band == null)
            {
                throw new ParameterException("band", band);
            }

            m_IsDisposed = false;

            m_Data = band;
            
            // ReSharper disable once UseObjectOrCollectionInitializer
            if(m_Data.Antenna == null) m_Data.Antenna = m_Data.DirectionType == 0 ? App.AntennaProvider.Omnidirectional : App.AntennaProvider.Directional;

            ((Notifying)m_Data).PropertyChanged += Data_PropertyChanged;
        }

        /// <summary>
        /// The band holds this handler until it is removed here, so Dispose must run to stop
        /// updates and release this view model from the band; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                ((Notifying)m_Data).PropertyChanged -= Data_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Ignores senders that are not a RouterBand and null property names; names that are not
        /// listed cause no reaction.
        /// </summary>
        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is RouterBand)
            {
                string propertyName = args.PropertyName;
                if (propertyName != null)
                {
                    switch (propertyName)
                    {
                        case "IsChecked":
                            {
                                // A check change also resets the band's raster heatmap modified
                                // state before marking the change and notifying.
                                m_Data.ResetRasterHeatmapModified();
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("IsChecked");
                                break;
                            }
                        case "PhyTypes":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("Mode");
                                break;
                            }
                        case "Channel":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("Channel");
                                // ChannelInfo contains the channel, so it is raised too.
                                RaisePropertyChangedEvent("ChannelInfo");
                                break;
                            }
                        case "Security":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("Security");
                                break;
                            }
                        case "Ssid":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("Ssid");
                                break;
                            }
                        case "TransmitPower":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("TransmitPowerStringWithDbm");
                                break;
                            }
                        case "ChannelWidth":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("ChannelWidth");
                                // Width feeds ChannelInfo and the width 40 rule in ChannelSide, so
                                // both are raised with ChannelWidth.
                                RaisePropertyChangedEvent("ChannelInfo");
                                RaisePropertyChangedEvent("ChannelSide");
                                break;
                            }
                        case "Is24ChannelSideUpper":
                            {
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                RaisePropertyChangedEvent("ChannelSide");
                                break;
                            }
                        case "Bssid":
                            {
                                // Bssid, Vendor and Model changes only refresh the display and do
                                // not mark anything as changed.
                                RaisePropertyChangedEvent("Bssid");
                                break;
                            }
                        case "Vendor":
                            {
                                RaisePropertyChangedEvent("Vendor");
                                break;
                            }
                        case "Model":
                            {
                                RaisePropertyChangedEvent("Model");
                                break;
                            }
                        case "Antenna":
                        case "VerticalAngle":
                        case "HorizontalAngle":
                            {
                                // Antenna and angle changes mark the data as changed but raise no
                                // property, because no property here shows them.
                                m_Data.Parent.Parent.MarkAsChanged(DateTime.UtcNow);
                                break;
                            }
                    }
                }
            }
        }
    }
}
