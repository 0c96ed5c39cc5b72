/*
 * Read-only view model over a snapshot card that supplies the project details view with the name,
 * local creation and change times, and access point count as display strings. Zone elements create
 * one of these for each snapshot in their card. When a zone rebuilds its own card, it calls ToCard
 * here to obtain the snapshot back as a new Snapshot carrying the same values.
 */
using System;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Core.Data.Cards;

namespace LorlaTo.ViewModels
{
    public class PredictiveExplorerSnapshotElement : ViewModel
    {
        #region --- Private fields ---

        private readonly Snapshot m_Card;

        #endregion --- Private fields ---

        #region --- Public properties ---

        public String Name
        {
            get
            {
                return m_Card.Name;
            }
        }

        public String CreationTime
        {
            get
            {
                return m_Card.CreationTime.ToLocalTime().ToString("g");
            }
        }

        public String ChangingTime
        {
            get
            {
                return m_Card.ChangingTime.ToLocalTime().ToString("g");
            }
        }

        public String AccessPointCount
        {
            get
            {
                return m_Card.AccessPointCount.ToString();
            }
        }

        #endregion --- Public properties ---

        #region --- Constructors ---

        public PredictiveExplorerSnapshotElement(Snapshot card)
        {
            if (card == null)
            {
                throw new ParameterException("card", card);
            }

            m_Card = card;
        }

        #endregion --- Constructors ---

        #region --- Public methods ---

        /// <summary>
        /// Passes every value of the wrapped card, including the same ExtraParameters object, to a
        /// new Snapshot; nothing here is editable, so the result carries the original card's
        /// values.
        /// </summary>
        public Snapshot ToCard()
        {
            return new Snapshot(
                m_Card.Name,
                m_Card.Description,
                m_Card.CreationTime,
                m_Card.ChangingTime,
                m_Card.BeginTime,
                m_Card.EndTime,
                m_Card.DataPointCount,
                m_Card.AccessPointCount,
                m_Card.ExtraParameters);
        }

        #endregion --- Public methods ---
    }
}
