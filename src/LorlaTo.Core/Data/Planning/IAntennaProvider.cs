/*
 * Exposes two fixed Antenna instances and enumerates the available antennas.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Planning
{
    public interface IAntennaProvider
    {
        Antenna Omnidirectional { get; }
        Antenna Directional { get; }

        IEnumerable<Antenna> GetAntennas();
    }
}
