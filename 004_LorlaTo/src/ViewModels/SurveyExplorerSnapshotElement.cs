/*
 * Wraps a snapshot card for display in the explorer, turning its begin and end times, duration and
 * data point count into strings. The card is never changed, and ToCard copies its fields into a
 * new Snapshot.
 */
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class SurveyExplorerSnapshotElement : ViewModel
    {
        private readonly Snapshot m_Card;

        public string Name {
            get { return m_Card.Name; }
        }

        public string BeginTime
        {
            get { return m_Card.BeginTime.ToLocalTime().ToString("g"); }
        }

        public string EndTime
        {
            get { return m_Card.EndTime.ToLocalTime().ToString("g"); }
        }

        /// <summary>
        /// Example: a duration of 1 day, 2 h, 3 min and 4 s gives 26 total hours, so the result is
        /// "26" + ":03:04" = "26:03:04".
        /// </summary>
        public string Duration
        {
            // Custom TimeSpan format with escaped colons; the hours are total hours, so whole
            // days count into them.
            get { return ((long)m_Card.Duration.TotalHours).ToString("00") + m_Card.Duration.ToString("\\:mm\\:ss"); }
        }

        public string DataPointCount
        {
            get { return m_Card.DataPointCount.ToString(); }
        }

        public SurveyExplorerSnapshotElement(Snapshot card)
        {
            if (card == null)
            {
                throw new ParameterException("card", card);
            }
            m_Card = card;
        }

        /// <summary>
        /// Nothing in the element is editable, so the new card has the same values as the wrapped
        /// one.
        /// </summary>
        public Snapshot ToCard()
        {
            return new Snapshot(m_Card.Name, m_Card.Description, m_Card.CreationTime,
                                      m_Card.ChangingTime, m_Card.BeginTime, m_Card.EndTime, m_Card.DataPointCount, m_Card.AccessPointCount, m_Card.ExtraParameters);
        }
    }
}
