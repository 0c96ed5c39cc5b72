/*
 * Lists the PHY standards set in a PhyType flag value as short letters, such as "b/g/n", skipping
 * Unknown.
 */
using System.Collections.Generic;
using System.Linq;

namespace LorlaTo.Core.Data
{
	public static class PhyTypeHelpers
	{
		public static string Format(PhyType phys, string unknown = null)
		{
			var values = System.Enum.GetValues(typeof(PhyType));
			var l = new List<string>(values.Length);

			foreach (PhyType value in values) {
				if (PhyType.Unknown != value && phys.HasFlag(value)) {
					var letter =
						value == PhyType.Unknown ? "?" :
						value == PhyType.Ofdm_Ieee80211a ? "a" :
						value == PhyType.HrDsss_Ieee80211b ? "b" :
						value == PhyType.Erp_Ieee80211g ? "g" :
						value == PhyType.Ht_Ieee80211n ? "n" :
						value == PhyType.Vht_Ieee80211ac ? "ac" :
						value == PhyType.He_Ieee80211ax ? "ax" :
						value == PhyType.Eht_Ieee80211be ? "be" :
						string.Empty;

					l.Add(letter);
				}
			}

			// No flags gives unknown, or "Unknown" if that is null; one flag gives its letter
			// alone.
			if (l.Count < 2)
				return l.Count == 1 ? l[0] : unknown ?? "Unknown";

			// A soft hyphen follows each slash so the text can wrap there.
			return string.Join("/\u00AD", l);
		}
	}
}
