using System.Collections.Generic;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Abstract antenna provider.
    /// </summary>
    public interface IAntennaProvider
    {
        /// <summary>
        /// Gets default omnidirectional antenna.
        /// </summary>
        Antenna Omnidirectional { get; }

        /// <summary>
        /// Gets default directional antenna.
        /// </summary>
        Antenna Directional { get; }

        /// <summary>
        /// Returns the antennas this provider offers.
        /// </summary>
        IEnumerable<Antenna> GetAntennas();
    }
}
