using System.Collections.Generic;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Abstract formatter for antennas serialization.
    /// </summary>
    public interface IAntennaFormatter
    {
        /// <summary>
        /// Decodes single antenna from string.
        /// </summary>
        /// <param name="encoded">Encoded antenna.</param>
        /// <returns>Decoded antenna.</returns>
        Antenna Decode(string encoded);

        /// <summary>
        /// Decodes antennas from string.
        /// </summary>
        /// <param name="encoded">Encoded antennas.</param>
        /// <returns>Decoded antennas.</returns>
        IEnumerable<Antenna> DecodeMany(string encoded);

        /// <summary>
        /// Encodes single antenna with current formatter.
        /// </summary>
        /// <param name="antenna">Antenna to encode.</param>
        /// <returns>Encoded string.</returns>
        string Encode(Antenna antenna);

        /// <summary>
        /// Encodes multiple antennas with current formatter.
        /// </summary>
        /// <param name="antennas">Antennas to encode.</param>
        /// <returns>Encoded string.</returns>
        string EncodeMany(IEnumerable<Antenna> antennas);
    }
}
