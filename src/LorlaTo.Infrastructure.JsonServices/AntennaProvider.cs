using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.Infrastructure.JsonServices
{
    /// <summary>
    /// The built-in antennas, read from the AntennaModels.json resource in the antenna file
    /// format. The first two are the default antennas, omnidirectional (direction type 0) and
    /// directional (1): a band with one of them keeps no encoded antenna, only its direction type.
    /// </summary>
    public class AntennaProvider : IAntennaProvider
    {
        private readonly List<Antenna> m_Antennas;

        public Antenna Omnidirectional => m_Antennas[0];

        public Antenna Directional => m_Antennas[1];

        public AntennaProvider(IAntennaFormatter formatter)
        {
            if (formatter == null)
            {
                throw new ParameterException(nameof(formatter), formatter);
            }

            m_Antennas = formatter.DecodeMany(Encoding.UTF8.GetString(JsonFiles.ReadResource("AntennaModels.json"))).ToList();

            for (var i = 0; i < 2; i++)
            {
                m_Antennas[i].DirectionType = i;
                m_Antennas[i].IsDefault = true;
            }
        }

        public IEnumerable<Antenna> GetAntennas()
        {
            return m_Antennas;
        }
    }
}
