using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represents a set of "weighted" Wi-Fi parameter values for a number of access points (https://en.wikipedia.org/wiki/Dot_product).
    /// </summary>
    public class WeightDescription
    {
        /// <summary>
        /// Represents the default <see cref="WeightDescription"/> value in case if no weights are
        /// specified (calculating for all access points using the recommended weights).
        /// </summary>
        public static readonly WeightDescription Default = new WeightDescription();

        /// <summary>
        /// Keyed by access point; an absent access point means "use WeightBundle.Default".
        /// </summary>
        private readonly Dictionary<Mac, WeightBundle> m_Bundles;

        private WeightDescription()
        {
            m_Bundles = new Dictionary<Mac, WeightBundle>(0);
        }

        /// <summary>
        /// Initializes a new <see cref="WeightDescription"/> instance.
        /// </summary>
        public WeightDescription(IReadOnlyDictionary<Mac, WeightBundle> bundles)
        {
            if (bundles == null)
            {
                throw new ParameterException(nameof(bundles), bundles);
            }

            m_Bundles = new Dictionary<Mac, WeightBundle>(bundles.Count);

            foreach (var item in bundles)
            {
                // Null bundles are rejected up front so GetBundleOrDefault never returns null.
                if (item.Value == null)
                {
                    throw new ParameterException(nameof(bundles), bundles);
                }

                // Stores the caller's bundle references as given; WeightBundle exposes no way to
                // change its values.
                m_Bundles.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Returns the bundle for the access point, or the default bundle.
        /// </summary>
        public WeightBundle GetBundleOrDefault(Mac bssid)
        {
            WeightBundle value;
            if (!m_Bundles.TryGetValue(bssid, out value))
            {
                value = WeightBundle.Default;
            }

            return value;
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current <see cref="WeightDescription"/>.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(WeightDescription)}: {m_Bundles.Count} bundle(s)";
        }

        /// <summary>
        /// Create a weighted average for two objects.
        /// </summary>
        /// <param name="origin"> A <see cref="WeightDescription"/>. </param>
        /// <param name="target"> A <see cref="WeightDescription"/>. </param>
        /// <param name="m"> The attenuation coefficient. </param>
        public static WeightDescription Approximate(WeightDescription origin, WeightDescription target, double m)
        {
            if (origin == null)
            {
                throw new ParameterException(nameof(origin), origin);
            }

            if (target == null)
            {
                throw new ParameterException(nameof(target), target);
            }

            if (double.IsNaN(m) || double.IsInfinity(m))
            {
                throw new ParameterException(nameof(m), m);
            }

            // Union of access points from both sides, with origin order first; the list avoids
            // duplicate keys in the Add calls below.
            List<Mac> bssids = new List<Mac>(origin.m_Bundles.Keys);
            foreach (Mac otherBssid in target.m_Bundles.Keys)
            {
                if (!bssids.Contains(otherBssid))
                {
                    bssids.Add(otherBssid);
                }
            }

            var bundles = new Dictionary<Mac, WeightBundle>(bssids.Count);
            foreach (Mac bssid in bssids)
            {
                // An access point known on only one side is blended against the Default bundle, so
                // it moves toward default values as m goes toward that side.
                bundles.Add(bssid, WeightBundle.Approximate(origin.GetBundleOrDefault(bssid), target.GetBundleOrDefault(bssid), m));
            }

            return new WeightDescription(bundles);
        }

        /// <summary>
        /// Creates an average based on all <see cref="WeightBundle"/>'s from all measuremets.
        /// </summary>
        /// <param name="weights"> A collection of tuples "<see cref="WeightDescription"/> + Its weight coefficient". The minimum weight value is <c>0</c>. The maximum weight value is <c>1</c>. </param>
        public static WeightDescription GetAverageWeighted(IEnumerable<(WeightDescription description, double weight)> weights)
        {
            // The weights sequence is enumerated once per access point below, so it must produce
            // the same items on every pass.
            if (weights == null)
            {
                throw new ParameterException(nameof(weights), weights);
            }

            List<Mac> bssids = new List<Mac>();

            // Find all bssids
            foreach ((WeightDescription description, double weight) in weights)
            {
                // All entries are checked in this first pass, so the second pass can dereference
                // each description without further checks.
                if (description == null || double.IsNaN(weight) || double.IsInfinity(weight))
                {
                    throw new ParameterException(nameof(weights), weights);
                }

                foreach (Mac bssid in description.m_Bundles.Keys)
                {
                    // List.Contains makes this quadratic in the number of distinct access points.
                    if (!bssids.Contains(bssid))
                    {
                        bssids.Add(bssid);
                    }
                }
            }

            var bundles = new Dictionary<Mac, WeightBundle>(bssids.Count);

            // Get average values for all bssids
            foreach (Mac bssid in bssids)
            {
                var values = new List<(WeightBundle bundle, double weight)>();
                foreach ((WeightDescription description, double weight) in weights)
                {
                    // Descriptions without this access point still take part, with the Default
                    // bundle at their full weight.
                    values.Add((description.GetBundleOrDefault(bssid), weight));
                }

                // If weights is empty, no access points are found and the result is an empty
                // description, so the zero-total division in WeightBundle is not reached.
                bundles.Add(bssid, WeightBundle.GetAverageWeighted(values));
            }

            // Aggregated weights
            return new WeightDescription(bundles);
        }
    }
}
