/*
 * Builds a time series of one access point's value from a stream of inspector records, drawn as a
 * line that falls to a minimum whenever the access point is missing. Each added point also gets a
 * rising version number, kept in a parallel list, so readers can fetch only the points added
 * between two versions they already know. UpdateDiagram appends points, GetPointsCopy and
 * GetLastPoints copy ranges, and RemoveThrough trims old points from the front; each of these
 * takes the same lock.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Exceptions;
using System.Linq;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public abstract class TimeDiagram
    {
        private readonly Mac m_Bssid;
        private readonly object m_SyncRoot;
        private readonly List<TimePoint> m_Points;
        /// <summary>
        /// Holds the version of the point at the same index; versions strictly increase, which
        /// keeps BinarySearch over this list valid after front trimming.
        /// </summary>
        private readonly List<long> m_PointVersions;
        /// <summary>
        /// Version of the newest point; it only grows, even when RemoveThrough drops points.
        /// </summary>
        private long m_Version;
        /// <summary>
        /// True when the next sighting of the access point must first add a point at the minimum;
        /// set at the start, after an absence and after a ResumedRecord.
        /// </summary>
        private bool m_IsDeferred;

        protected abstract double GetMinValue();
        protected abstract double GetValue(AccessPointScanResult scanResult);

        public long Version
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Version;
                }
            }
        }

        public int Count
        {
            get
            {
                return m_Points.Count;
            }
        }

        public TimePoint this[int index]
        {
            get
            {
                if (0 > index || m_Points.Count <= index)
                {
                    throw new ParameterException("index", index);
                }
                return m_Points[index];
            }
        }

        protected TimeDiagram(Mac bssid)
        {
            m_Bssid = bssid;
            m_SyncRoot = new object();
            m_Points = new List<TimePoint>(500);
            m_PointVersions = new List<long>();
            m_IsDeferred = true;
        }

        public void UpdateDiagram(Record record)
        {
            if (null == record)
            {
                throw new ParameterException("record", record);
            }
            var time = record.Time;
            var value = 0.0;
            var minimum = GetMinValue();
            lock (m_SyncRoot)
            {
                TimePoint point;
                AccessPointScanResult accessPoint;
                switch (record)
                {
                    case ScanResultRecord result:
                        if (result.Result.Registry.TryGetValue(m_Bssid, out accessPoint))
                        {
                            value = GetValue(accessPoint);
                            // Example with minimum m: after an absence, a sighting at time t with
                            // value v adds (t, m) and then (t, v), so the line rises vertically
                            // instead of sloping up from the last floor point.
                            if (m_IsDeferred)
                            {
                                m_IsDeferred = false;
                                if (value != minimum)
                                {
                                    point = new TimePoint(time, minimum);
                                    AddPoint(point);
                                }
                            }
                            point = new TimePoint(time, value);
                            AddPoint(point);
                            return;
                        }
                        // The access point is missing, so a point at the minimum is added at the
                        // previous point's time; the line drops straight down before running flat
                        // to this record's time.
                        if (0 != m_Points.Count)
                        {
                            var latest = m_Points[m_Points.Count - 1];
                            if (latest.Value != minimum)
                            {
                                point = new TimePoint(latest.Time, minimum);
                                AddPoint(point);
                            }
                        }
                        point = new TimePoint(time, minimum);
                        AddPoint(point);
                        m_IsDeferred = true;
                        break;
                    case ScanErrorRecord _:
                    case PausedRecord _:
                        // Errors and pauses floor the line the same way but leave the deferred
                        // flag unchanged.
                        if (0 != m_Points.Count)
                        {
                            var latest = m_Points[m_Points.Count - 1];
                            if (latest.Value != minimum)
                            {
                                point = new TimePoint(latest.Time, minimum);
                                AddPoint(point);
                            }
                        }
                        point = new TimePoint(time, minimum);
                        AddPoint(point);
                        break;
                    case ResumedRecord _:
                        m_IsDeferred = true;
                        break;
                }
            }
        }

        public List<TimePoint> GetPointsCopy()
        {
            return GetPointsCopy(0, long.MaxValue);
        }

        public List<TimePoint> GetPointsCopy(long afterVersion, long throughVersion)
        {
            int begin, end;
            List<TimePoint> points;
            lock (m_SyncRoot)
            {
                // Both ends come from GetVersionEndIndex, so the copy holds the points whose
                // versions are above afterVersion and at most throughVersion.
                begin = GetVersionEndIndex(afterVersion);
                end = GetVersionEndIndex(throughVersion);
                points = m_Points.GetRange(begin, Math.Max(0, end - begin));
            }
            return points;
        }

        public List<TimePoint> GetLastPoints(TimeSpan interval)
        {
            return GetLastPoints(interval, long.MaxValue);
        }

        public List<TimePoint> GetLastPoints(TimeSpan interval, long throughVersion)
        {
            if (TimeSpan.Zero >= interval)
            {
                throw new ParameterException("interval", interval);
            }
            int begin, end;
            List<TimePoint> points;
            lock (m_SyncRoot)
            {
                end = GetVersionEndIndex(throughVersion);
                if (0 != end)
                {
                    var key = new TimePoint(m_Points[end - 1].Time - interval, 0);
                    // Example: for times 0, 10, 20, 30 and interval 15, the key 15 is not found.
                    // ~begin is 2, so begin becomes 1 and the point at 10 is kept to draw the line
                    // in from the window's left edge.
                    begin = m_Points.BinarySearch(0, end, key, null);
                    if (0 <= begin)
                    {
                        // On an exact match, this walks back to the first point with the key time.
                        for (; 0 < begin && m_Points[begin - 1].Time == key.Time; --begin) ;
                    }
                    else
                    {
                        begin = Math.Max(0, ~begin - 1);
                    }
                    points = m_Points.GetRange(begin, end - begin);
                }
                else
                {
                    points = new List<TimePoint>();
                }
            }
            return points;
        }

        public int RemoveThrough(DateTime time)
        {
            int count;
            lock (m_SyncRoot)
            {
                count = 0;
                // Finds how many leading points have a time at or before the given time; for times
                // 1, 2, 3, 5 and time 3 the count is 3.
                for (int o = m_Points.Count; count < o;)
                {
                    var i = count + (o - count) / 2;
                    if (m_Points[i].Time <= time)
                    {
                        count = i + 1;
                    }
                    else
                    {
                        o = i;
                    }
                }
                if (0 != count)
                {
                    m_Points.RemoveRange(0, count);
                    // Both lists are trimmed by the same count to keep each point aligned with its
                    // version.
                    m_PointVersions.RemoveRange(0, count);
                }
            }
            return count;
        }

        private void AddPoint(TimePoint point)
        {
            m_Points.Add(point);
            m_PointVersions.Add(++m_Version);
        }

        private int GetVersionEndIndex(long version)
        {
            // Returns how many points have a version at or below the given one; for versions 3, 4,
            // 5, version 4 gives 2, version 2 gives 0 and version 10 gives 3.
            var index = m_PointVersions.BinarySearch(version);
            if (0 <= index)
            {
                return index + 1;
            }
            return ~index;
        }
    }
}
