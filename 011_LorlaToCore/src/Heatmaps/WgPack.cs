using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Wardriving data pack
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WgPack
    {
        /// <summary>
        /// Shared empty pack; its dictionary is mutable, so adding through Default affects every
        /// holder.
        /// </summary>
        public static readonly WgPack Default = new WgPack();

        /// <summary>
        /// Keyed by BSSID; assigning an existing key replaces its box.
        /// </summary>
        private readonly Dictionary<Mac, WgBox> m_WgBoxes;

        /// <summary>
        /// Gets or sets wardriving data on <paramref name="bssid"/>.
        /// Return default wardriving data if specified data is not available in the pack.
        /// </summary>
        public WgBox this[Mac bssid]
        {
            get
            {
                // Missing BSSIDs yield the shared WgBox.Default rather than null or an exception,
                // so the getter never adds entries.
                if (!m_WgBoxes.TryGetValue(bssid, out WgBox wgBox)) wgBox = WgBox.Default;
                return wgBox;
            }
            set
            {
                m_WgBoxes[bssid] = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Initial capacity</param>
        /// <exception cref="ParameterException"><paramref name="capacity"/> is less than zero</exception>
        public WgPack(Int32 capacity = 10)
        {
            if (capacity < 0) throw new ParameterException(nameof(capacity), capacity);
            m_WgBoxes = new Dictionary<Mac, WgBox>(capacity);
        }

        /// <summary>
        /// Get all bssids in the list
        /// </summary>
        public List<Mac> GetBssids()
        {
            // Returns a snapshot copy; later changes to the pack do not appear in the list.
            return m_WgBoxes.Keys.ToList();
        }

        #region Debugger

        /// <summary>
        /// For debugger
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return $"{nameof(WgPack)}: has {m_WgBoxes.Count} element(s)";
        }

        #endregion Debugger
    }
}
