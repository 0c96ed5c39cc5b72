/*
 * Holds the values found for one network entry as plain settable properties with no checks or
 * defaults.
 */
namespace LorlaTo.Core.Scan
{
    using System.Collections.Generic;
    using LorlaTo.Base.Entities;
    using LorlaTo.Base.Enums;

    public class IeDataInfo
    {
        public Mac Bssid { get; set; }
        public string Ssid { get; set; }
        public bool IsHidden { get; set; }
        public Channel Channel { get; set; }
        public PhyType PhyTypes { get; set; }
        public PhyType HighestPhyType { get; set; }
        public SecurityType SecurityTypes { get; set; }
        public bool IsWps { get; set; }
        /// <summary>
        /// Starts null; nothing here fills it or keeps HighestRate in step with it.
        /// </summary>
        public List<int> Rates { get; set; }
        public int HighestRate { get; set; }
    }
}
