using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// ViewModel to provide data to <see cref="LorlaTo.Controls.ChannelsOptionsSelector"/>.
    /// </summary>
    public class ChannelsViewModel : OptionsViewModel<AccessPointDescription>
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// The snapshot starts as null and must be assigned before any check state is read or
        /// written; the check-state methods use it without a null check.
        /// </summary>
        private LorlaTo.Core.Data.Survey.Snapshot m_Snapshot;

        #endregion

        /// <summary>
        /// A snapshot that contains <see cref="AccessPointDescription"/>s and CheckedBssids collection while checking.
        /// </summary>
        public Snapshot Snapshot { get { return m_Snapshot; } set { m_Snapshot = value; } }

        /// <summary>
        /// Instantiates a new <see cref="ChannelsViewModel"/> with a collection of <see cref="AccessPointDescription"/>s.
        /// </summary>
        /// <param name="collection">Collection of <see cref="AccessPointDescription"/>s that this <see cref="ChannelsViewModel"/> would contain.</param>
        public ChannelsViewModel(IEnumerable<AccessPointDescription> collection)
            : base(collection)
        {
            m_Snapshot = null;
        }

        /// <summary>
        /// Gets an option string that <see cref="OptionsViewModel{TElement}"/> would contain with the <see cref="AccessPointDescription"/> instance passed.
        /// </summary>
        /// <param name="element"><see cref="AccessPointDescription"/> to get an option string for.</param>
        /// <returns><see cref="AccessPointDescription.Channel"/>'s option string.</returns>
        protected override string GetOptionForElement(AccessPointDescription element)
        {
            // A null element has no option, and a null element is never checked.
            if ((Object)element == null)
                return null;
            // Access points are grouped by channel base number, so several access points can share
            // one option.
            return element.Channel.BaseNumber.ToString();
        }

        /// <summary>
        /// Gets a bool value for whether <see cref="LorlaTo.Core.Data.Survey.Snapshot.CheckedBssids"/> contains the <see cref="AccessPointDescription"/> instance passed or not.
        /// </summary>
        /// <param name="element"><see cref="AccessPointDescription"/> to get a check state for.</param>
        /// <returns><c>True</c> if checkedBssids collection contains the bssid of the <see cref="AccessPointDescription"/>, <c>false</c> if not.</returns>
        protected override bool GetCheckStateForElement(AccessPointDescription element)
        {
            return (Object)element == null ? false : m_Snapshot.CheckedBssids.Contains(element.Bssid);
        }

        /// <summary>
        /// Sets a check state for the elements passed.
        /// </summary>
        /// <param name="olds">Currently checked elements that would be unchecked in this operation.</param>
        /// <param name="news">Currently unchecked elements that would be checked in this operation.</param>
        protected override void SetCheckStateForElements(IList<AccessPointDescription> olds, IList<AccessPointDescription> news)
        {
            // Unchecked BSSIDs are removed before checked ones are added, so a BSSID that appears
            // in both lists ends up checked.
            m_Snapshot.CheckedBssids.RemoveRange(olds.Select(o => o.Bssid));
            m_Snapshot.CheckedBssids.AddRange(news.Select(o => o.Bssid));
        }
    }
}
