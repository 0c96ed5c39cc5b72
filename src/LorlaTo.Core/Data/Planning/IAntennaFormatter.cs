/*
 * Declares conversion of Antenna values to and from strings, one at a time or as sequences.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Planning
{
    public interface IAntennaFormatter
    {
        Antenna Decode(string encoded);
        IEnumerable<Antenna> DecodeMany(string encoded);
        string Encode(Antenna antenna);
        string EncodeMany(IEnumerable<Antenna> antennas);
    }
}
