/*
 * Builds a short label from a combination of PHY flags. Every defined enum value is visited in the
 * order Enum.GetValues returns, those set in the input other than Unknown are mapped to a letter
 * code, and the codes are joined into one string.
 */
using LorlaTo.Base.Enums;
using System;
using System.Collections.Generic;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides a methods to work with <see cref="PhyType"/>.
    /// </summary>
    public static class PhyTypeHelpers
    {
        /// <summary>
        /// Formats the specified <see cref="PhyType"/> to string.
        /// </summary>
        /// <param name="phys">The PHY.</param>
        /// <param name="unknown">Returns if the <see cref="PhyType"/> value is unknown.</param>
        /// <returns>The string format.</returns>
        public static string Format(this PhyType phys, string unknown = null)
        {
            var names = Enum.GetValues(typeof(PhyType));
            var result = new List<string>(names.Length);

            foreach (PhyType item in names)
            {
                // Unknown is skipped here, so its "?" case below is never taken.
                if (item != PhyType.Unknown && phys.HasFlag(item))
                {
                    string node;

                    switch (item)
                    {
                        case PhyType.Unknown:
                            node = "?";
                            break;
                        case PhyType.A_Ofdm:
                            node = "a";
                            break;
                        case PhyType.B_HrDsss:
                            node = "b";
                            break;
                        case PhyType.G_Erp:
                            node = "g";
                            break;
                        case PhyType.N_Ht:
                            node = "n";
                            break;
                        case PhyType.Ac_Vht:
                            node = "ac";
                            break;
                        case PhyType.Ax_He:
                            node = "ax";
                            break;
                        case PhyType.Be_Eht:
                            node = "be";
                            break;
                        // Any other set flag still adds an entry, an empty one.
                        default:
                            node = string.Empty;
                            break;
                    }

                    result.Add(node);
                }
            }

            // No entries give the caller's fallback, or "Unknown" when that is null. One entry is
            // returned as it is. Two or more are joined by a slash and a soft hyphen, so A_Ofdm
            // with N_Ht shows as "a/n" and may wrap after the slash.
            return result.Count < 2 ? result.Count == 1 ? result[0] : unknown ?? "Unknown" : string.Join("/\u00AD", result);
        }
    }
}
