/*
 * Wraps a zone card for the explorer, exposing its name, change time, map id, preview image and
 * counts as display values. It also holds one snapshot element for each snapshot in the card. The
 * project element creates one of these per zone and, inside its own ToCard, calls ToCard here.
 * That call rebuilds the zone from the wrapped card's values together with the cards that the
 * snapshot elements produce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Core.Data.Cards;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class PredictiveExplorerZoneElement : ViewModel
    {
        #region --- Private fields ---

        private readonly Zone m_Card;
        private readonly List<PredictiveExplorerSnapshotElement> m_Snapshots;

        #endregion --- Private fields ---

        #region --- Public properties ---

        public String Name
        {
            get
            {
                return m_Card.Name;
            }
        }

        public String ChangingTime
        {
            get
            {
                // Prefixed with the localized change-time label, unlike the project and snapshot
                // elements, which return the bare time.
                return Doc.ProjectDetails_Text_ChangingTime + " " + m_Card.ChangingTime.ToLocalTime().ToString("g");
            }
        }

        public Guid MapGuid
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
                // Null when the slot's image is not an ImageSource.
                return m_Card.Slot.Image as ImageSource;
            }
        }

        public IEnumerable<PredictiveExplorerSnapshotElement> Snapshots
        {
            get
            {
                return m_Snapshots.AsReadOnly();
            }
        }

        public String SnapshotCount
        {
            get
            {
                // Goes through DocHelper's count wording, whereas the project element's
                // SnapshotCount is the bare number.
                return DocHelper.FormatSnapshotCount(m_Card.SnapshotCount);
            }
        }

        public String AccessPointCount
        {
            get
            {
                return DocHelper.FormatRouterCount(m_Card.AccessPointCount);
            }
        }

        #endregion --- Public properties ---

        #region --- Constructors ---

        public PredictiveExplorerZoneElement(Zone card)
        {
            if (card == null)
            {
                throw new ParameterException("card", card);
            }

            m_Card = card;
            // Built once here; both Snapshots and ToCard read this same list.
            m_Snapshots = new List<PredictiveExplorerSnapshotElement>(card.Snapshots
                .Select(o => new PredictiveExplorerSnapshotElement(o)));
        }

        #endregion --- Constructors ---

        #region --- Public methods ---

        public Zone ToCard()
        {
            // A new ImageSlot is created around the same image object instead of reusing the
            // existing slot.
            return new Zone(
                m_Card.Name,
                m_Card.Description,
                m_Card.CreationTime,
                m_Card.ChangingTime,
                m_Card.MapGuid,
                new ImageSlot(m_Card.Slot.Image),
                m_Snapshots.Select(o => o.ToCard()),
                m_Card.ExtraParameters);
        }

        #endregion --- Public methods ---
    }
}
