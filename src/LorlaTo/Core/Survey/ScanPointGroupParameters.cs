/*
 * Immutable group of scan-point markers plus a flag for whether they are joined. The markers are
 * copied once, when the group is built.
 */
using System.Collections.Generic;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Survey
{
    internal class ScanPointGroupParameters
    {
        #region Variables

        private readonly List<ScanPointMarkerParameters> m_Markers;
        private readonly bool m_IsMarkersJoined;

        #endregion

        #region Properties

        public IEnumerable<ScanPointMarkerParameters> Markers
        {
            get
            {
                return m_Markers;
            }
        }

        public bool IsMarkersJoined
        {
            get
            {
                return m_IsMarkersJoined;
            }
        }

        #endregion

        #region Init

        public ScanPointGroupParameters(IEnumerable<ScanPointMarkerParameters> markers, bool joined)
        {
            if (markers == null)
            {
                throw new ParameterException(nameof(markers), markers);
            }

            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not affect this group. A lazy sequence is enumerated exactly once, here. Null
            // elements are not checked.
            m_Markers = new List<ScanPointMarkerParameters>(markers);
            m_IsMarkersJoined = joined;
        }

        #endregion
    }
}
