/*
 * Describes which networks an active scan probes. The two shared singletons cover the disabled
 * case and the current-network case, each with an empty SSID list. The selected case is built only
 * through TryCreateForSelected. Instances never change after construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan {
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class ActiveScanTarget {
		public static readonly ActiveScanTarget Disabled = new ActiveScanTarget(ActiveScanTargetType.Disabled, new List<string>());
		public static readonly ActiveScanTarget ForCurrent = new ActiveScanTarget(ActiveScanTargetType.ForCurrent, new List<string>());

		private readonly ActiveScanTargetType m_Type;
		private readonly ReadOnlyCollection<string> m_Ssids;

		public ActiveScanTargetType Type {
			get { return m_Type; }
		}

		public ReadOnlyCollection<string> Ssids {
			get { return m_Ssids; }
		}

		private ActiveScanTarget(ActiveScanTargetType type, List<string> ssids) {
			m_Type = type;
			// Wraps the list without copying it; every caller passes a list held nowhere else, so
			// the view stays fixed.
			m_Ssids = new ReadOnlyCollection<string>(ssids);
		}

		private string GetDebuggerDisplay() {
			return string.Format("{0}: {1} = {2} :: {3} has {4} element(s)", nameof(ActiveScanTarget), nameof(Type), Type, nameof(Ssids), Ssids.Count);
		}

		public static ActiveScanTarget TryCreateForSelected(IEnumerable<string> ssids) {
			if (ssids == null) throw new ParameterException("ssids", ssids);
			// Drops nulls, removes exact duplicates (case-sensitive, current culture) and sorts,
			// so {"x", null, "x"} becomes ["x"].
			var ssids_ = ssids
				.Where(o => o != null)
				.Distinct(StringComparer.CurrentCulture)
				.OrderBy(o => o, AlphaNumericStringComparer.CaseSensitiveComparer)
				.ToList();
			// Empty or all-null input yields Disabled, so a ForSelected target always has at least
			// one SSID.
			if (ssids_.Count == 0) return Disabled;
			return new ActiveScanTarget(ActiveScanTargetType.ForSelected, ssids_);
		}
	}
}
