/*
 * Lists access points as options labelled by base channel number, while their check state lives as
 * BSSIDs in an assigned Snapshot. The constructor leaves Snapshot null, so it must be set before
 * any check state is read or written.
 */
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels
{
    public class ChannelsViewModel : OptionsViewModel<AccessPointDescription>
    {
        private Snapshot m_Snapshot;

        public Snapshot Snapshot { get { return m_Snapshot; } set { m_Snapshot = value; } }

        public ChannelsViewModel(IEnumerable<AccessPointDescription> collection)
            : base(collection)
        {
            m_Snapshot = null;
        }

        protected override string GetOptionForElement(AccessPointDescription element)
        {
            // A base number of 6 gives the option "6"; a null element gives a null option.
            return element == null ? null : element.Channel.BaseNumber.ToString();
        }

        protected override bool GetCheckStateForElement(AccessPointDescription element)
        {
            return (element != null && m_Snapshot.CheckedBssids.Contains(element.Bssid));
        }

        protected override void SetCheckStateForElements(IList<AccessPointDescription> olds, IList<AccessPointDescription> news)
        {
            // Removal runs before addition, so a BSSID in both lists is added back after it is
            // removed.
            m_Snapshot.CheckedBssids.RemoveRange(olds.Select(o => o.Bssid));
            m_Snapshot.CheckedBssids.AddRange(news.Select(o => o.Bssid));
        }
    }
}
