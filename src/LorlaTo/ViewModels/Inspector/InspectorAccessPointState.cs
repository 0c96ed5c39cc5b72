/*
 * Captures an access point's description as an immutable snapshot: the constructor reads each
 * value once from an AccessPointDescription and exposes it through get-only properties, so later
 * changes to the description are not reflected until a new instance is built. The diagram data is
 * reduced to three values: the time diagram's version, the frequency diagram's points and its
 * active flag.
 */
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Inspector;
using System;

namespace LorlaTo.ViewModels.Inspector
{
    internal sealed class InspectorAccessPointState
    {
        public string Ssid { get; }
        public bool IsHidden { get; }
        public AccessPointType Type { get; }
        public Channel Channel { get; }
        public PhyType PhyTypes { get; }
        public SecurityType SecurityTypes { get; }
        public double Rssi { get; }
        public double RssiPercentage { get; }
        public double AverageRssi { get; }
        public double MinRssi { get; }
        public double MaxRssi { get; }
        public DateTime LastPresenceTime { get; }
        public bool IsPresent { get; }
        public bool IsConnected { get; }
        /// <summary>
        /// Only the version number of the time diagram is kept, not the diagram's data.
        /// </summary>
        public long TimeDiagramVersion { get; }
        public FrequencyPoint[] FrequencyPoints { get; }
        public bool IsFrequencyDiagramActive { get; }

        public InspectorAccessPointState(AccessPointDescription description)
        {
            Ssid = description.Ssid;
            IsHidden = description.IsHidden;
            Type = description.Type;
            Channel = description.Channel;
            PhyTypes = description.PhyTypes;
            SecurityTypes = description.SecurityTypes;
            Rssi = description.Rssi;
            RssiPercentage = description.RssiPercentage;
            AverageRssi = description.AverageRssi;
            MinRssi = description.MinRssi;
            MaxRssi = description.MaxRssi;
            LastPresenceTime = description.LastPresenceTime;
            IsPresent = description.IsPresent;
            IsConnected = description.IsConnected;
            TimeDiagramVersion = description.RssiTimeDiagram.Version;
            // Holds the array that the frequency diagram's Points returns; no copy is made here,
            // so its elements are shared with that source.
            FrequencyPoints = description.RssiFrequencyDiagram.Points;
            IsFrequencyDiagramActive = description.RssiFrequencyDiagram.IsActive;
        }
    }
}
