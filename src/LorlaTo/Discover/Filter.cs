/*
 * Filters and ranks networks by a case-insensitive substring pattern matched against both the
 * revised SSID and the BSSID. For each network, TryFilterAndSort counts non-overlapping
 * occurrences, records the ranges to highlight in the network's own marker lists, and flags
 * networks with no match as discarded. A Rating built from the two correlations orders the result:
 * more matches first, then earlier positions, then text. An empty pattern disables the filter and
 * clears flags and markers instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LorlaTo.Core;

namespace LorlaTo.Discover
{
    sealed class Filter
    {
        /// <summary>
        /// Match result for one text: MatchRate counts the occurrences and PosRate sums their start
        /// indexes.
        /// </summary>
        class Correlation
        {
            public string Text { get; set; }

            public string Pattern { get; set; }

            public int MatchRate { get; set; }

            public int PosRate { get; set; }

            public Correlation(string text, string pattern)
            {
                this.Text = text;
                this.Pattern = pattern;
            }
        }

        class Rating : IComparable<Rating>
        {
            public List<Correlation> Correlations { get; } = new List<Correlation>();

            public int MatchRate
            {
                get
                {
                    return Correlations.Sum(o => o.MatchRate);
                }
            }

            public int PosRate
            {
                get
                {
                    return Correlations.Sum(o => o.PosRate);
                }
            }

            public bool NoMatches
            {
                get
                {
                    return Correlations.All(o => o.MatchRate == 0);
                }
            }

            /// <summary>
            /// Sorts by total matches in descending order, then by summed positions in ascending
            /// order, then by the correlation texts in order; it returns 0 only when all of these
            /// agree.
            /// </summary>
            int IComparable<Rating>.CompareTo(Rating o)
            {
                if (MatchRate != o.MatchRate)
                {
                    return (o.MatchRate - MatchRate);
                }

                if (PosRate != o.PosRate)
                {
                    return (PosRate - o.PosRate);
                }

                for (int i = 0; i < Math.Min(Correlations.Count, o.Correlations.Count); ++i)
                {
                    if (Correlations[i].Text != o.Correlations[i].Text)
                    {
                        return Correlations[i].Text.CompareTo(o.Correlations[i].Text);
                    }
                }

                return 0;
            }
        }

        public bool Enabled
        {
            get
            {
                return LastPattern != string.Empty;
            }
        }

        public string LastPattern { get; private set; } = string.Empty;

        /// <summary>
        /// The pattern must be non-empty, which TryFilterAndSort ensures. Starting at minus the
        /// pattern length makes the first search begin at 0, and each later search starts after the
        /// previous match, so matches never overlap. Example: text aaaa with pattern aa matches at
        /// 0 and 2, giving MatchRate 2 and PosRate 2.
        /// </summary>
        void CompareSsid(ref Correlation item, ref List<CharacterRange> markers)
        {
            item.PosRate = item.MatchRate = 0;
            // This is the network's own list, so old highlights never survive a new pattern.
            markers.Clear();

            int length = item.Pattern.Length;
            int start = 0 - length;

            do
            {
                start = item.Text.IndexOf(item.Pattern, start + length);
                if (start >= 0)
                {
                    ++item.MatchRate;
                    item.PosRate += start;
                    markers.Add(new CharacterRange(start, length));
                }
            }
            while (start >= 0);
        }

        void CompareBssid(ref Correlation item, ref List<CharacterRange> markers)
        {
            item.PosRate = item.MatchRate = 0;
            markers.Clear();

            // A pattern without colons is matched against the BSSID with its colons removed, so
            // aabb finds aa:bb.
            bool matchAll = item.Pattern.Contains(':');

            if (matchAll == false)
            {
                // The stripped text also becomes the Text that Rating compares in its tie-break.
                item.Text = item.Text.Replace(":", string.Empty);
            }

            int length = item.Pattern.Length;
            int start = 0 - length;

            do
            {
                start = item.Text.IndexOf(item.Pattern, start + length);
                if (start >= 0)
                {
                    ++item.MatchRate;
                    item.PosRate += start;

                    if (matchAll)
                    {
                        markers.Add(new CharacterRange(start, length));
                    }
                    else
                    {
                        // Maps a range in the colon-free text back to the original, where each
                        // pair of characters is followed by a colon: the start shifts by start/2
                        // and the length grows by the colons crossed. Example: aa:bb:cc becomes
                        // aabbcc, and pattern abb found at 1 gives start 1 and length 4, covering
                        // a:bb.
                        markers.Add(new CharacterRange(start + (start / 2), length + ((length - 1 + (start % 2)) / 2)));
                    }
                }
            }
            while (start >= 0);
        }

        public bool TryFilterAndSort(List<Network> initial, string pattern, out List<Network> ordered, out int discarded)
        {
            // Lowercasing both the pattern and the compared texts makes matching case-insensitive;
            // LastPattern also drives Enabled.
            LastPattern = pattern.ToLower();
            if (LastPattern == string.Empty)
            {
                foreach (Network network in initial)
                {
                    network.IsDiscarded = false;
                    network.SsidMarkers.Clear();
                    network.BssidMarkers.Clear();
                }

                ordered = null;
                discarded = 0;
                return false;
            }
            else
            {
                // SortedList.Add throws ArgumentException when two ratings compare equal, which
                // takes identical counts, positions and texts.
                var sortedNetworks = new SortedList<Rating, Network>();
                discarded = 0;

            foreach (Network n in initial)
            {
                Rating r = new Rating();
                Correlation c = new Correlation(WlanNetwork.GetRevisedSsid(n.Ssid).ToLower(), LastPattern.ToLower());

                List<CharacterRange> m = n.SsidMarkers;
                CompareSsid(ref c, ref m);
                r.Correlations.Add(c);

                c = new Correlation(n.Bssid.ToLower(), LastPattern.ToLower());
                m = n.BssidMarkers;
                CompareBssid(ref c, ref m);
                r.Correlations.Add(c);

                // Unmatched networks stay in the result, flagged and counted, and sort after every
                // match because their MatchRate is 0.
                if (r.NoMatches)
                {
                    n.IsDiscarded = true;
                    ++discarded;
                }
                else
                {
                    n.IsDiscarded = false;
                }

                sortedNetworks.Add(r, n);
            }

                ordered = sortedNetworks.Select(o => o.Value).ToList();
                return true;
            }
        }
    }
}
