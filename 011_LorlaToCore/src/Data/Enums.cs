using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    /// <summary>
    /// Provides methods related to data enums.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Converts access point type to string representation.
        /// </summary>
        /// <param name="type">Access point type.</param>
        /// <returns>String representation, corresponding to access point type.</returns>
        /// <exception cref="ParameterException">Unknown standard, can't convert to string.</exception>
        public static string Format(AccessPointType type)
        {
            switch (type)
            {
                case AccessPointType.Any:           return "any";
                case AccessPointType.Infrastructure:
                    return "managed";

                case AccessPointType.AdHoc:         return "ad-hoc";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Converts physical type to string representation.
        /// </summary>
        /// <param name="type">Phiysical type.</param>
        /// <returns>String representation, corresponding to physical type.</returns>
        /// <exception cref="ParameterException">Unknown standard, can't convert to string.</exception>
        public static string Format(PhyType type)
        {
            switch (type)
            {
                case PhyType.Unknown:           return "?";
                case PhyType.Ofdm_Ieee80211a:   return "a";
                case PhyType.HrDsss_Ieee80211b: return "b";
                case PhyType.Erp_Ieee80211g:    return "g";
                case PhyType.Ht_Ieee80211n:     return "n";
                case PhyType.Vht_Ieee80211ac:   return "ac";
                case PhyType.Ofdma_Ieee80211ax: return "ax";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Converts physical bit flags to formatted string representation.
        /// </summary>
        /// <param name="flags">Phiysical type flags.</param>
        /// <param name="unknown">String to use if no flags defined.</param>
        /// <returns>String representation of the physical type bit flags.</returns>
        public static string FormatFlags(PhyType flags, string unknown = null)
        {
            // Values are checked in declaration order, so the joined text follows that order, not
            // the order of the bits in the flags.
            Array values = Enum.GetValues(typeof(PhyType));
            List<string> list = new List<string>(values.Length);
            foreach (PhyType value in values)
            {
                // Unknown is skipped because HasFlag with a zero value is always true.
                if (value != PhyType.Unknown)
                {
                    if (flags.HasFlag(value))
                    {
                        string line = Format(value);
                        list.Add(line);
                    }
                }
            }
            // For example, n and ac flags give "n/ac". A single flag gives its bare letter, and no
            // flags give the unknown text.
            if (2 <= list.Count)
            {
                string joined = string.Join("/", list);
                return joined;
            }
            else
            {
                if (list.Count == 1)
                    return list[0];
                else
                    return unknown ?? "Unknown";
            }
        }
    }
}
