using System;
using System.Linq;
using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// IE Data Parser
    /// </summary>
    public interface IIeDataParser
    {
        /// <summary>
        /// Parses prepared IE Data from binary format
        /// </summary>
        /// <param name="ieData">IE Data as a binary</param>
        /// <param name="bssid">BSSID</param>
        /// <param name="freqMHz">Frequency in MHz</param>
        /// <returns>IeDataInfo</returns>
        IeDataInfo Parse(Byte[] ieData, Byte[] bssid, Int32 freqMHz);
    }
}
