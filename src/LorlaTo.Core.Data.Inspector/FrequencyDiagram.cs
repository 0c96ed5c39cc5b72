/*
 * Builds the polygon outline that shows one access point's channel on a frequency axis.
 * UpdateDiagram reacts only to scan-result records. When the BSSID is present, it stores the
 * channel's primary and secondary segments and uses the subclass's active value. Otherwise it
 * keeps the last stored segments and uses the inactive value. Subclasses supply the value range
 * and both values through the four abstract methods, and Points hands out a copy of the current
 * outline taken under m_SyncRoot.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public abstract class FrequencyDiagram
    {
        private readonly Mac m_Bssid;

        private readonly object m_SyncRoot;
        private readonly List<FrequencyPoint> m_List;

        private bool m_IsActive;
        private double m_PrimaryFrequency;
        private double m_PrimaryWidth;
        private double m_SecondaryFrequency;
        private double m_SecondaryWidth;

        public FrequencyPoint[] Points
        {
            get
            {
                FrequencyPoint[] result;

                lock (m_SyncRoot)
                {
                    result = new FrequencyPoint[m_List.Count];
                    m_List.CopyTo(result, 0);
                }

                return result;
            }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
        }

        protected FrequencyDiagram(Mac bssid)
        {
            m_Bssid = bssid;
            m_SyncRoot = new object();
            // Capacity 8 fits the most the outline ever holds: four corners for each of the two
            // segments.
            m_List = new List<FrequencyPoint>(8);
            m_IsActive = false;
            m_PrimaryFrequency = 0;
            m_PrimaryWidth = 0;
            m_SecondaryFrequency = 0;
            m_SecondaryWidth = 0;
        }

        public void UpdateDiagram(Record record)
        {
            if (record == null)
            {
                throw new ParameterException("record", record);
            }

            AccessPointScanResult result;

            var scanResultRecord = record as ScanResultRecord;
            if (scanResultRecord != null)
            {
                if (scanResultRecord.Result.Registry.TryGetValue(m_Bssid, out result))
                {
                    m_IsActive = true;
                    m_PrimaryFrequency = result.Channel.PrimaryFrequency;
                    m_PrimaryWidth = result.Channel.PrimaryWidth;
                    m_SecondaryFrequency = result.Channel.SecondaryFrequency;
                    m_SecondaryWidth = result.Channel.SecondaryWidth;
                    UpdatePoints(m_PrimaryFrequency, m_PrimaryWidth, m_SecondaryFrequency, m_SecondaryWidth, GetActiveValue(result), GetMinValue(), GetMaxValue());
                }
                else
                {
                    m_IsActive = false;
                    // Before the BSSID has ever been seen, the stored frequencies are still 0, so
                    // this call leaves the outline empty.
                    UpdatePoints(m_PrimaryFrequency, m_PrimaryWidth, m_SecondaryFrequency, m_SecondaryWidth, GetInactiveValue(), GetMinValue(), GetMaxValue());
                }
                
            }
            
            
        }

        private void UpdatePoints(double pc, double pw, double sc, double sw, double current, double min, double max)
        {
            // Maps value linearly from [from, to] onto [8, 0]: from gives 8 and to gives 0.
            double RescaleValue(double value, double from, double to)
            {
                return 8 + -8.0 * (value - from) / (to - from);
            }

            // The list is cleared and refilled under the same lock that Points copies under, so a
            // reader never sees a half-rebuilt outline.
            lock (m_SyncRoot)
            {
                m_List.Clear();

                if (pc != 0 && pw != 0)
                {
                    // Corners of a trapezoid with its base at min and its top at current. With pc
                    // 2437, pw 20, a range of -100 to 0 and current -50, RescaleValue gives 4, so
                    // the base spans 2429–2445 and the top spans 2431–2443. The top is always 8
                    // narrower than pw, and the base narrows toward it as current nears min.
                    m_List.Add(new FrequencyPoint(pc - 0.5 * (pw - RescaleValue(current, min, max)), min));
                    m_List.Add(new FrequencyPoint(pc - 0.5 * (pw - RescaleValue(min, min, max)), current));
                    m_List.Add(new FrequencyPoint(pc + 0.5 * (pw - RescaleValue(min, min, max)), current));
                    m_List.Add(new FrequencyPoint(pc + 0.5 * (pw - RescaleValue(current, min, max)), min));
                }

                // Skipped when the secondary centre or width is 0.
                if (sc != 0 && sw != 0)
                {
                    m_List.Add(new FrequencyPoint(sc - 0.5 * (sw - RescaleValue(current, min, max)), min));
                    m_List.Add(new FrequencyPoint(sc - 0.5 * (sw - RescaleValue(min, min, max)), current));
                    m_List.Add(new FrequencyPoint(sc + 0.5 * (sw - RescaleValue(min, min, max)), current));
                    m_List.Add(new FrequencyPoint(sc + 0.5 * (sw - RescaleValue(current, min, max)), min));
                }
            }
        }

        protected abstract double GetMinValue();
        protected abstract double GetMaxValue();
        protected abstract double GetActiveValue(AccessPointScanResult snapshot);
        protected abstract double GetInactiveValue();
    }
}
