/*
 * Carries a report run's progress to event handlers as an overall fraction plus optional positions
 * for the building, zone, snapshot and heatmap levels. Each position is an immutable Part that
 * checks its own values when built. The outer constructor checks the overall counts before it
 * computes the fraction.
 */
using System;
using BaseFramework.Exceptions;


namespace LorlaTo.Models.Reports
{

    public class ReportProgressChangedEventArgs : EventArgs
    {
        public class Part
        {
            private readonly string m_Name;
            private readonly int m_Current;
            private readonly int m_Total;

            public string Name
            {
                get { return m_Name; }
            }

            public int Current
            {
                get { return m_Current; }
            }

            public int Total
            {
                get { return m_Total; }
            }

            /// <summary>
            /// Current is a one-based position, so zero or a negative value is rejected. Total may
            /// equal current but not be smaller, so (3, 5) is accepted while (0, 5) or (6, 5)
            /// throws.
            /// </summary>
            public Part(string name, int current, int total)
            {
                if (name == null)
                    throw new ParameterException("name", name);
                if (current <= 0)
                    throw new ParameterException("current", current);
                if (total < current)
                    throw new ParameterException("total", total);

                m_Name = name;
                m_Current = current;
                m_Total = total;
            }
        }

        /// <summary>
        /// Stored as a fraction from 0 to 1, not as a value out of 100.
        /// </summary>
        private readonly double m_ProgressPercentage;

        private readonly Part m_Building;
        private readonly Part m_Zone;
        private readonly Part m_Snapshot;
        private readonly Part m_Heatmap;
        private readonly bool m_HideBuildingPrefix;

        public double ProgressPercentage
        {
            get { return m_ProgressPercentage; }
        }

        public bool HideBuildingPrefix
        {
            get { return m_HideBuildingPrefix; }
        }

        public Part Building
        {
            get { return m_Building; }
        }

        public Part Zone
        {
            get { return m_Zone; }
        }

        public Part Snapshot
        {
            get { return m_Snapshot; }
        }

        public Part Heatmap
        {
            get { return m_Heatmap; }
        }

        /// <summary>
        /// Every Part is optional and stored as given, so handlers must expect null for any level
        /// that is not reported.
        /// </summary>
        public ReportProgressChangedEventArgs(int done, int total, Part building = null, bool hideBuildingPrefix = false,
            Part zone = null, Part snapshot = null, Part heatmap = null)
        {
            if (done < 0)
                throw new ParameterException("done", done);
            if (total < done)
                throw new ParameterException("total", total);

            // For done 3 and total 12 this gives 0.25. Done and total both zero pass the checks
            // above and give NaN.
            m_ProgressPercentage = (double)done / (double)total;

            m_Building = building;
            m_Zone = zone;
            m_Snapshot = snapshot;
            m_Heatmap = heatmap;
            m_HideBuildingPrefix = hideBuildingPrefix;
        }
    }

}
