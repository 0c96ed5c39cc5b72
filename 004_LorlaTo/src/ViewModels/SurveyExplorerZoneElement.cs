/*
 * Wraps a Zone card for display in an explorer list, exposing its name, formatted change time, map
 * id, preview image and counts as read-only strings and values. The constructor builds one
 * snapshot element for each snapshot of the card. ToCard rebuilds a new Zone from the stored card
 * data plus those elements, so the rebuilt card's snapshots come from the elements rather than
 * from the original card.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class SurveyExplorerZoneElement : ViewModel
    {
        #region Fields

        private readonly Zone                             m_Card;
        private readonly List<SurveyExplorerSnapshotElement> m_Snapshots;

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return m_Card.Name;
            }
        }

        public string ChangingTime
        {
            get
            {
                // Prefixes a localized label to the stored time. The time is converted with
                // ToLocalTime and formatted with the general short "g" pattern of the current
                // culture.
                return Doc.ProjectDetails_Text_ChangingTime + " " + m_Card.ChangingTime.ToLocalTime().ToString("g");
            }
        }

        public System.Guid MapGuid
        {
            get
            {
                return m_Card.MapGuid;
            }
        }

        public ImageSource PreviewImage
        {
            get
            {
                // Yields null when the slot image is not an ImageSource, because the as cast does
                // not throw.
                return m_Card.Slot.Image as ImageSource;
            }
        }

        public IEnumerable<SurveyExplorerSnapshotElement> Snapshots
        {
            get
            {
                // A fresh read-only wrapper is built on each read, so callers cannot add or remove
                // elements, though the elements themselves are the live ones.
                return new ReadOnlyCollection<SurveyExplorerSnapshotElement>(m_Snapshots);
            }
        }

        public string SnapshotCount
        {
            get
            {
                return DocHelper.FormatSnapshotCount(m_Card.SnapshotCount);
            }
        }

        public string DataPointCount
        {
            get
            {
                return DocHelper.FormatDataPointCount(m_Card.DataPointCount);
            }
        }

        #endregion

        #region Constructors & Destructor

        public SurveyExplorerZoneElement(Zone card)
        {
            if (card == null)
            {
                throw new ParameterException("card", card);
            }

            m_Card      = card;
            // The list is copied once here, so later changes to the card's snapshot collection are
            // not reflected in this element.
            m_Snapshots = new List<SurveyExplorerSnapshotElement>(card.Snapshots.Select
            (o => new SurveyExplorerSnapshotElement(o)));
        }

        #endregion

        #region Methods

        public Zone ToCard()
        {
            // Name, description, times, map id and extra parameters come from the wrapped card.
            // The image is put into a new ImageSlot, and the snapshots are re-exported from the
            // elements.
            return new Zone(m_Card.Name, m_Card.Description,
                m_Card.CreationTime, m_Card.ChangingTime,
                m_Card.MapGuid, new ImageSlot(m_Card.Slot.Image),
                m_Snapshots.Select(o => o.ToCard()),
                m_Card.ExtraParameters);
        }

        #endregion
    }
}
