using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BaseFramework.Diagnostics;
using LorlaTo.Base.Entities;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover
{
    /// <summary>Keeps <see cref="Row"/> objects collection and updates its with provided <see cref="ScanResult"/>.</summary>
    /// <remarks>Should be singleton.</remarks>
    public class Dashboard : IReadOnlyList<Row>
    {
        /// <summary>Gets default <see cref="Dashboard"/> object instance.</summary>
        public static Dashboard Default
        {
            get
            {
                // Double-checked lock: the outer test avoids taking the lock once the instance
                // exists, and the inner test stops two threads that both passed the outer test
                // from creating two instances.
                if (s_Default == null)
                {
                    try
                    {
                        System.Threading.Monitor.Enter(s_InitSyncRoot);

                        if (s_Default == null)
                        {
                            s_Default = new Dashboard();
                        }
                    }
                    catch (Exception thrown)
                    {
                        Program.Debugger.Log(ImportanceType.Error, thrown);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(s_InitSyncRoot);
                    }
                }

                return s_Default;
            }
        }

        /// <summary>Gets or sets row in focus.</summary>
        public Row Current
        {
            get
            {
                return m_Current;
            }
            set
            {
                // Only a row held in this dashboard, or null, may become current. Assigning the
                // same row again raises no event.
                if (value != null && false == m_Rows.Contains(value))
                {
                    throw new PropertyAssignmentException(value, "Current");
                }

                if (ReferenceEquals(m_Current, value) == false)
                {
                    m_Current = value;

                    OnCurrentChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the time the scan was performed.<br/>
        /// UTC time.
        /// </summary>
        public TimeSpan UpdateTimePoint
        {
            get
            {
                return m_UpdateTimePoint;
            }
        }

        /// <summary>Gets amount of elements contained in the <see cref="Dashboard"/>.</summary>
        public int Count
        {
            get
            {
                return m_Rows.Count;
            }
        }

        /// <summary>Gets <see cref="Row"/> object in the <see cref="Dashboard"/> with specified <paramref name="index"/>.</summary>
        public Row this[int index]
        {
            get
            {
                // Out-of-range indexes throw ParameterException rather than the list's own
                // exception.
                if (index < 0 || m_Rows.Count <= index)
                {
                    throw new ParameterException("index", index);
                }

                return m_Rows[index];
            }
        }

        /// <summary>Raised when value of the <see cref="Current"/> property changed.</summary>
        public event EventHandler CurrentChanged;
        /// <summary>Raised when the <see cref="Row.IsChecked"/> property value of the <see cref="Row"/> instance changed.</summary>
        public event RowEventHandler RowIsCheckedChanged;

        /// <summary>Initializes a new instance of the <see cref="Dashboard"/> class.</summary>
        private Dashboard()
        {
            m_Rows = new List<Row>(100);
            m_Current = null;
            m_UpdateTimePoint = TimeSpan.Zero;
        }

        /// <summary>Returns an enumerator that iterates through the <see cref="Row"/> objects collection.</summary>
        /// <returns>An <see cref="IEnumerator{T}"/> object that can be used to iterate through the <see cref="Row"/> objects collection.</returns>
        public IEnumerator<Row> GetEnumerator()
        {
            return m_Rows.GetEnumerator();
        }

        /// <summary>Returns an enumerator that iterates through a collection.</summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Rows.GetEnumerator();
        }

        /// <summary>Returns the zero-based index of the first occurrence of specified <see cref="Row"/> within the entire <see cref="Dashboard"/>.</summary>
        /// <param name="row">The <see cref="Row"/> to locate in the <see cref="Dashboard"/>.</param>
        /// <returns>The zero-based index of the first occurrence of <paramref name="row"/> within the entire <see cref="Dashboard"/>.</returns>
        public int IndexOf(Row row)
        {
            if (row == null)
            {
                throw new ParameterException("row", row);
            }

            return m_Rows.IndexOf(row);
        }

        /// <summary>Updates the <see cref="Dashboard"/> base on provided scan result.</summary>
        /// <param name="result">
        /// The result of carried out scan.<br/>
        /// If <see langword="null"/> is specified marks all the discovered networks as paused.
        /// </param>
        public void Update(WlanScanResult result = null)
        {
            if (result != null)
            {
                Program.Debugger.Log(ImportanceType.Debug, "Dashboard updating with scan result.");

                m_UpdateTimePoint = Clock.FromUtcDateTime(result.Time);

                // Keys must be unique. Add throws if one scan reports the same BSSID twice.
                var snapshots = new Dictionary<Mac, AccessPointSnapshot>(result.Networks.Count);

                foreach (var network in result.Networks)
                {
                    Program.Debugger.Log(ImportanceType.Debug, string.Format("# {0} :: {1} :: {2} :: {3} :: {4}", network.Bssid, network.Ssid, network.Channel.Band, network.PhyTypeMax, network.Rssi));

                    snapshots.Add((Mac)network.Bssid, network);
                }

                // updating rows

                foreach (var row in m_Rows)
                {
                    if (snapshots.TryGetValue(row.Network.Bssid, out AccessPointSnapshot snapshot) == true)
                    {
                        row.Network.Update(snapshot, m_UpdateTimePoint);

                        // Removing matched entries leaves only BSSIDs with no existing row, and
                        // the loop below turns those into new rows.
                        snapshots.Remove(row.Network.Bssid);
                    }
                    else
                    {
                        // Rows are never removed. A network missing from this scan keeps its row
                        // and only records an absent point.
                        row.Network.UpdateAsAbsent(m_UpdateTimePoint);
                    }
                }

                // creating new rows

                foreach (var snapshot in snapshots.Values)
                {
                    // The colour comes from the list length before Add, so each new row gets the
                    // next index in arrival order.
                    var row = new Row(new Network(snapshot, m_UpdateTimePoint), Network.ColorForIndex(m_Rows.Count));

                    Program.Debugger.Log(ImportanceType.Debug, string.Format("Creating row for: {0}", snapshot.Bssid));

                    m_Rows.Add(row);

                    // The handler is attached only to rows created here, and it forwards each
                    // row's IsCheckedChanged as the Dashboard's RowIsCheckedChanged.
                    row.IsCheckedChanged += Row_IsCheckedChanged;
                }
            }
            else
            {
                // A null result records a pause on every network and leaves UpdateTimePoint
                // unchanged.
                foreach (var row in m_Rows)
                {
                    row.Network.SetPause();
                }
            }
        }

        /// <summary>Sorts the elements in the entire <see cref="Dashboard"/> using the specified <see cref="IComparer{T}"/>.</summary>
        /// <param name="comparer">The <see cref="IComparer{T}"/> implementation to use when comparing elements.</param>
        public void Sort(IComparer<Row> comparer)
        {
            if (comparer == null)
            {
                throw new ParameterException("comparer", comparer);
            }

            m_Rows.Sort(comparer);
        }

        /// <summary>Filters <see cref="Row"/> collection with specified criterion.</summary>
        /// <param name="token">The search token.</param>
        /// <param name="comparer">The <see cref="IComparer{T}"/> implementation to use when comparing elements.</param>
        public void ApplyFilter(string token, IComparer<Row> comparer)
        {
            // token must not be null. ToLower runs before the empty check, so a null token throws
            // here rather than clearing the filter.
            token = token.ToLower();

            if (string.IsNullOrEmpty(token) == false)
            {
                // Every row is rated, including rows with no match. This keeps the rebuilt list
                // the same length as m_Rows, so the index copy below replaces every slot.
                // Non-matching rows are only flagged as discarded and move to the end.
                var rows = new List<Row.Rate>(m_Rows.Count);

                foreach (var row in m_Rows)
                {
                    var rate = Row.GetRowRate(row, token);

                    rows.Add(rate);

                    row.IsDiscarded = (rate.MatchRate == 0); // discard if no matches
                    row.SsidMarkers = rate.SsidMarkers;
                    row.BssidMarkers = rate.BssidMarkers;
                }

                // The sort runs on the separate Rate list because m_Rows is written back by index
                // afterwards. Sorting m_Rows in place would lose the rating order.
                rows.Sort(new Row.RateComparer(comparer));

                for (int index = 0, amount = rows.Count; index < amount; ++index)
                {
                    m_Rows[index] = rows[index].Prototype;
                }
            }
            else
            {
                // An empty token clears every flag and marker and restores the plain comparer
                // order.
                foreach (var row in m_Rows)
                {
                    row.IsDiscarded = false;
                    row.SsidMarkers = null;
                    row.BssidMarkers = null;
                }

                m_Rows.Sort(comparer);
            }
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return String.Format("{0} :: {1} row(s)", "Dashboard", m_Rows.Count);
        }

        /// <summary>Raises the <see cref="CurrentChanged"/> event.</summary>
        /// <param name="args">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnCurrentChanged(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException("args", args);
            }

            CurrentChanged?.Invoke(this, args);
        }

        /// <summary>Raises the <see cref="RowIsCheckedChanged"/> event.</summary>
        /// <param name="args">A <see cref="RowEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowIsCheckedChanged(RowEventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException("args", args);
            }

            RowIsCheckedChanged?.Invoke(this, args);
        }

        private void Row_IsCheckedChanged(object sender, EventArgs args)
        {
            // Senders that are not Row are ignored.
            if ((sender as Row) is Row row)
            {
                var messanger = new RowEventArgs(row);

                OnRowIsCheckedChanged(messanger);
            }
        }


        private static readonly object s_InitSyncRoot = new object();
        private static Dashboard s_Default;

        private readonly List<Row> m_Rows;

        private Row m_Current;
        private TimeSpan m_UpdateTimePoint;
    }

    /// <summary>Represents a single entity in the <see cref="Dashboard"/> <see cref="List{T}"/>.</summary>
    public class Row : IComparable<Row>, IEquatable<Row>
    {
        public Network Network => m_Network;

        /// <summary>Gets or sets row color.</summary>
        public System.Drawing.Color Tone
        {
            get
            {
                return m_Tone;
            }
            set
            {
                m_Tone = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the record is marked (for further exporting).</summary>
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;

                    OnIsCheckedChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>Gets or sets a value indicating whether the record is discarded (used at filtration process).</summary>
        public bool IsDiscarded
        {
            get
            {
                return m_IsDiscarded;
            }
            set
            {
                m_IsDiscarded = value;
            }
        }
        /// <summary>Gets or sets matched by search text SSID ranges that should be marked.</summary>
        public ICollection<System.Drawing.CharacterRange> SsidMarkers
        {
            get
            {
                return m_SsidMarkers;
            }
            set
            {
                m_SsidMarkers = value;
            }
        }
        /// <summary>Gets or sets matched by search text BSSID ranges that should be marked.</summary>
        public ICollection<System.Drawing.CharacterRange> BssidMarkers
        {
            get
            {
                return m_BssidMarkers;
            }
            set
            {
                m_BssidMarkers = value;
            }
        }

        /// <summary>Raised when the <see cref="IsChecked"/> property value was changed.</summary>
        public event EventHandler IsCheckedChanged;

        /// <summary>Initializes a new instance of the <see cref="Row"/> class.</summary>
        /// <param name="network">The <see cref="P:LorlaTo.Discover.Row.Network" /> property value.</param>
        /// <param name="tone">The <see cref="P:LorlaTo.Discover.Row.Tone" /> property value.</param>
        public Row(Network network, System.Drawing.Color tone)
        {
            if (network == null)
            {
                throw new ParameterException("network", network);
            }

            m_Network = network;
            m_Tone = tone;

            m_IsChecked = false;
            m_IsDiscarded = false;
            m_SsidMarkers = null;
            m_BssidMarkers = null;
        }

        /// <summary>Estimate specified row for conformity with specified search text criterion.</summary>
        /// <param name="row">The <see cref="Row"/> instance which to get rate of.</param>
        /// <param name="token">The search token.</param>
        /// <returns>Instance of the <see cref="Rate"/> class associated with specified <see cref="Row"/>.</returns>
        public static Rate GetRowRate(Row row, string token)
        {
            var ssid = GetRangesInText((AccessPointSnapshot.GetRevisedSsid(row.Network.Ssid)).ToLower(), token);
            var bssid = GetRangesInBssidFormatText(row.Network.Bssid.ToString().ToLower(), token);

            // MatchRate counts matches in both fields. PositionRate sums match start indices, so
            // earlier matches give a smaller value. For example, SSID matches at 0 and 5 plus a
            // BSSID match at 3 give rate 3 and position 8.
            return new Rate(row, ssid.Count + bssid.Count, ssid.Sum(o => o.First) + bssid.Sum(o => o.First), ssid, bssid);
        }

        /// <summary>Searches for all the occurrences of the string <paramref name="token"/> in <paramref name="text"/> and returns founded character ranges as list of this one.</summary>
        /// <param name="text">In which text occurrences are searched.</param>
        /// <param name="token">The string which should be searched in <paramref name="text"/> for all occurrences.</param>
        /// <returns>List of character ranges of match in <paramref name="text"/> collection or empty collection, if <paramref name="text"/> is not matched by <paramref name="token"/>.</returns>
        public static List<System.Drawing.CharacterRange> GetRangesInText(string text, string token)
        {
            var ranges = new List<System.Drawing.CharacterRange>();

            // Starting at -token.Length makes the first search begin at index 0. Each later search
            // starts just past the previous match, so matches never overlap: "aa" in "aaaa" yields
            // 0 and 2.
            int first = -token.Length;

            for (System.Drawing.CharacterRange range; ;)
            {
                // An empty token would be found at every index and this loop would never end. The
                // caller only passes a non-empty token.
                first = text.IndexOf(token, first + token.Length);

                if (first >= 0)
                {
                    range = new System.Drawing.CharacterRange(first, token.Length);

                    ranges.Add(range);
                }
                else
                {
                    break; // no more occurrences in <text>
                }
            }

            return ranges;
        }

        /// <summary>Gets ranges in Bssid format text.</summary>
        /// <param name="text">In which text occurrences are searched.</param>
        /// <param name="token">The string which should be searched in <paramref name="text"/> for all occurrences.</param>
        /// <returns>Returns ranges of marks.</returns>
        public static List<System.Drawing.CharacterRange> GetRangesInBssidFormatText(string text, string token)
        {
            var ranges = new List<System.Drawing.CharacterRange>();

            int first = -token.Length;

            // A token that contains a colon is matched against the colon form of the BSSID. Any
            // other token is matched against the bare hex digits, so a token such as "a1b2" can
            // match across separators.
            bool includeColon = token.Contains(":");

            if (!includeColon)
            {
                text = text.Replace(":", string.Empty);
            }

            for (System.Drawing.CharacterRange range; ;)
            {
                first = text.IndexOf(token, first + token.Length);

                if (first >= 0)
                {
                    if (includeColon)
                    {
                        range = new System.Drawing.CharacterRange(first, token.Length);
                    }
                    else
                    {
                        // With colons stripped, each removed colon sits after every two hex
                        // digits, so a match at stripped index first maps back to first + first/2
                        // in the colon text, and the span grows by the colons it crosses. For
                        // example, "a1b2" found at stripped index 1 maps to index 2 and length 4 +
                        // (3 + 1)/2 = 6, which covers "1:b2:a" in "xa:1b:2a".
                        range = new System.Drawing.CharacterRange(first + (first / 2), token.Length + ((token.Length - 1 + (first % 2)) / 2));
                    }

                    ranges.Add(range);
                }
                else
                {
                    break; // no more occurrences in <text>
                }
            }

            return ranges;
        }

        /// <summary>Provides the current object with a method for sorting instances.</summary>
        /// <param name="row">Another object to compare to the current object.</param>
        /// <returns>A signed integer that indicates the relative values of the current object and the parameter. The return values mean.</returns>
        public int CompareTo(Row row)
        {
            // Any row ranks after null. The order uses Ssid's own CompareTo.
            return (row != null) ? m_Network.Ssid.CompareTo(row.m_Network.Ssid) : 1;
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <param name="instance">The specified object to compare to the current object.</param>
        /// <returns>A value of <see langword="true" /> if the specified object is equal to the current object; otherwise <see langword="false" />.</returns>
        public override bool Equals(object instance)
        {
            return (instance is Row row) ? Equals(row) : false;
        }

        /// <summary>Determines whether the specified <see cref="Row"/> is equal to the current <see cref="Row"/>.</summary>
        /// <param name="row">Another <see cref="Row"/> to compare to the current <see cref="Row"/>.</param>
        /// <returns>A value of <see langword="true" /> if the specified <see cref="Row"/> is equal to the current <see cref="Row"/>; otherwise <see langword="false" />.</returns>
        public bool Equals(Row row)
        {
            // Equality is identity of the wrapped Network, so two rows over the same network are
            // equal. GetHashCode agrees because it hashes that same Network.
            return (row != null) ? (ReferenceEquals(m_Network, row.m_Network)) : false;
        }

        /// <summary>Returns hash code for the current object.</summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return m_Network.GetHashCode();
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return String.Format("Row: {0}", m_Network);
        }

        /// <summary>Raises the <see cref="IsCheckedChanged"/> event.</summary>
        /// <param name="args">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnIsCheckedChanged(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException("args", args);
            }

            IsCheckedChanged?.Invoke(this, args);
        }


        private readonly Network m_Network;

        private System.Drawing.Color m_Tone;

        private bool m_IsChecked;
        private bool m_IsDiscarded;
        private ICollection<System.Drawing.CharacterRange> m_SsidMarkers;
        private ICollection<System.Drawing.CharacterRange> m_BssidMarkers;


        /// <summary>Combines <see cref="Dashboard"/> <see cref="Row"/> instance and rate of conformity with specified search text criterion.</summary>
        public class Rate
        {
            public Row Prototype
            {
                get
                {
                    return m_Prototype;
                }
            }
            public int MatchRate
            {
                get
                {
                    return m_MatchRate;
                }
            }
            public int PositionRate
            {
                get
                {
                    return m_PositionRate;
                }
            }
            public ICollection<System.Drawing.CharacterRange> SsidMarkers
            {
                get
                {
                    return m_SsidMarkers;
                }
            }
            public ICollection<System.Drawing.CharacterRange> BssidMarkers
            {
                get
                {
                    return m_BssidMarkers;
                }
            }

            public Rate(Row prototype, int match, int position, ICollection<System.Drawing.CharacterRange> ssid, ICollection<System.Drawing.CharacterRange> bssid)
            {
                if (prototype == null)
                {
                    throw new ParameterException("prototype", prototype);
                }

                m_Prototype = prototype;
                m_MatchRate = match;
                m_PositionRate = position;
                m_SsidMarkers = ssid;
                m_BssidMarkers = bssid;
            }

            private readonly Row m_Prototype;
            private readonly int m_MatchRate;
            private readonly int m_PositionRate;
            private ICollection<System.Drawing.CharacterRange> m_SsidMarkers;
            private ICollection<System.Drawing.CharacterRange> m_BssidMarkers;
        }
        /// <summary>Provides a method for matched rows sorting.</summary>
        public class RateComparer : IComparer<Rate>
        {
            /// <summary>Initializes a new instance of the <see cref="RateComparer"/> class.</summary>
            /// <param name="comparer">The <see cref="IComparer{T}"/> object to use for the first sorting parameters.</param>
            public RateComparer(IComparer<Row> comparer)
            {
                if (comparer == null)
                {
                    throw new ParameterException("comparer", comparer);
                }

                m_RowComparer = comparer;
            }

            /// <summary>Compares two <see cref="Rate"/> objects and returns a value indicating whether one is less than, equal to, or greater than the other.</summary>
            /// <param name="origin">The first object to compare.</param>
            /// <param name="target">The second object to compare.</param>
            /// <returns>A signed integer that indicates the relative values of the origin and target objects.</returns>
            public int Compare(Rate origin, Rate target)
            {
                int result;

                if (origin != null && target != null)
                {
                    // Operands are swapped so that a higher MatchRate sorts first. Ties then go to
                    // the lower PositionRate, and only then to the caller's row order.
                    result = target.MatchRate.CompareTo(origin.MatchRate);

                    if (result == 0)
                    {
                        result = origin.PositionRate.CompareTo(target.PositionRate);

                        if (result == 0)
                        {
                            result = m_RowComparer.Compare(origin.Prototype, target.Prototype);
                        }
                    }
                }
                else
                {
                    // Null handling: two nulls give 0, a null origin gives -1 and a null target
                    // gives 1, so nulls sort first.
                    result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
                }

                return result;
            }


            private readonly IComparer<Row> m_RowComparer;
        }
    }
}
