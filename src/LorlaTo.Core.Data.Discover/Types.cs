/*
 * Declares read contracts for time-series and frequency diagrams, enums that tag access point and
 * record fields, and handler signatures for record events.
 */
using System;
using System.Collections.Generic;
using LorlaTo.Core.Base;

namespace LorlaTo.Core.Data.Discover
{
    public interface ITimeDiagram
    {
        int Count { get; }
        TimePoint this[int index] { get; }
        List<TimePoint> GetLastPoints(TimeSpan interval);
    }

    public interface IFrequencyDiagram
    {
        FrequencyPoint[] Points { get; }
        bool IsActive { get; }
    }

    public enum AccessPointDataType
    {
        // Access Point general information
        Unknown = 0,
        Bssid = 1,
        Ssid = 2,
        Alias = 3,
        Vendor = 4,
        Type = 5,

        // Channel information
        Channel = 6,
        Frequency = 7,
        ChannelWidth = 8,
        Band = 9,

        // Network parameters
        PhyTypes = 10,
        Security = 11,

        // Signal information
        Rssi = 12,
        RssiPercentage = 13,
        RssiAverage = 14,
        RssiMin = 15,
        RssiMax = 16,
        Time = 17,
    }

    /// <summary>
    /// These numbers differ from AccessPointDataType, where for example Rssi is 12 rather than 2,
    /// so values cannot be cast between the two enums directly.
    /// </summary>
    public enum RecordDataType
    {
        Unknown = 0,
        Time = 1,

        // Signal information
        Rssi = 2,

        // Channel information
        Channel = 3,
        PhyTypes = 4,
        Security = 5,
    }

    public delegate void RecordAddedEventHandler(object sender, RecordAddedEventArgs args);
    public delegate void RecordEventHandler(object sender, RecordEventArgs args);
}
