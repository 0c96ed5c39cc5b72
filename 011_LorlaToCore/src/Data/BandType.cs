using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    /// <summary> Defines the enumeration of all possible wireless bands and band combinations supported. </summary>
    public enum BandType : byte
    {
        /// <summary> The band is undefined or not determined yet. </summary>
        Unknown = 0x00,
        /// <summary> 2.4 GHz wireless band. </summary>
        Band24  = 0x02,
        /// <summary> 5 GHz wireless band. </summary>
        Band5   = 0x05,
        /// <summary> 6 GHz wireless band. </summary>
        Band6   = 0x06,
    }

    /// <summary>
    /// Band labels in GHz without the unit; the two-argument overload appends one after a space,
    /// for example "2.4 GHz".
    /// </summary>
    public static class BandTypeHelpers
    {
        #region Static Methods

        /// <exception cref="ParameterException"> 
        /// Thrown when one or more arguments have unsupported or illegal values.
        /// </exception>
        public static string Format(this BandType type)
        {
            // Any value outside the four defined members, such as one cast from a byte, throws
            // instead of returning a label.
            switch (type)
            {
                case BandType.Unknown:
                    return "?";

                case BandType.Band24:
                    return "2.4";

                case BandType.Band5:
                    return "5";

                case BandType.Band6:
                    return "6";

                default:
                    throw new ParameterException("type", type);
            }
        }

        public static string Format(this BandType type, string units)
        {
            return BandTypeHelpers.Format(type) + " " + units;
        }

        #endregion
    }
}
