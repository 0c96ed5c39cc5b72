/*
 * Plain mutable record of one network's BSSID, SSID, hidden flag, channel, PHY and security types,
 * WPS flag and rates.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Scan
{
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
        /// Starts null, because nothing here creates the list.
        /// </summary>
        public List<int> Rates { get; set; }
        public int HighestRate { get; set; }
    }
}
