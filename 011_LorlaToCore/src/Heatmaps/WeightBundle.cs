using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represents a set of "weighted" Wi-Fi parameter values (https://en.wikipedia.org/wiki/Dot_product).
    /// </summary>
    public class WeightBundle
    {
        /// <summary>
        /// Represents the default <see cref="WeightBundle"/> value in case if no weights are
        /// specified (calculating for all values using the recommended modifiers).
        /// </summary>
        public static readonly WeightBundle Default = new WeightBundle();

        /// <summary>
        /// Holds only the parameters that were supplied; a missing key means "use the type's
        /// default", and the Default instance keeps this empty.
        /// </summary>
        private readonly Dictionary<AccessPointParameterType, double> m_ParameterValues;

        private WeightBundle()
        {
            var enumValues = Enum.GetValues(typeof(AccessPointParameterType));
            m_ParameterValues = new Dictionary<AccessPointParameterType, double>(enumValues.Length);
        }

        /// <summary>
        /// Initializes a new <see cref="WeightBundle"/> instance.
        /// </summary>
        public WeightBundle(IReadOnlyDictionary<AccessPointParameterType, double> values)
        {
            if (values == null)
            {
                throw new ParameterException(nameof(values), values);
            }

            var enumValues = Enum.GetValues(typeof(AccessPointParameterType));
            m_ParameterValues = new Dictionary<AccessPointParameterType, double>(enumValues.Length);

            // Walks the enum rather than the input, so keys outside AccessPointParameterType are
            // silently ignored and only defined parameters are stored.
            foreach (AccessPointParameterType item in enumValues)
            {
                double value;
                if (values.TryGetValue(item, out value))
                {
                    // One invalid value rejects the whole input; no partially filled bundle is
                    // ever built.
                    if (!AccessPointParameters.IsParameterValueValid(item, value))
                    {
                        throw new ParameterException(nameof(values), values);
                    }

                    m_ParameterValues.Add(item, value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is specified.
        /// </summary>
        public bool HasParameterValue(AccessPointParameterType type)
        {
            double value;
            // A stored value equal to the type's default counts as not specified, so passing the
            // default explicitly gives the same answer as omitting it.
            return m_ParameterValues.TryGetValue(type, out value) && value != AccessPointParameters.GetDefaultValue(type);
        }

        /// <summary>
        /// Returns the value for the parameter, or the default value for the parameter type.
        /// </summary>
        public double GetParameterValueOrDefault(AccessPointParameterType type)
        {
            double value;
            // Falls back to the type's default, so callers always get a number even from the empty
            // Default bundle.
            if (!m_ParameterValues.TryGetValue(type, out value))
            {
                value = AccessPointParameters.GetDefaultValue(type);
            }

            return value;
        }

        /// <summary>
        /// Returns a <see cref="string"/> representation of the current <see cref="WeightBundle"/>.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(WeightBundle)}: {m_ParameterValues.Count} value(s)";
        }

        /// <summary>
        /// Create a weighted average for two objects.
        /// </summary>
        /// <param name="origin"> A <see cref="WeightBundle"/>. </param>
        /// <param name="target"> A <see cref="WeightBundle"/>. </param>
        /// <param name="m"> The attenuation coefficient. </param>
        public static WeightBundle Approximate(WeightBundle origin, WeightBundle target, double m)
        {
            if (origin == null)
            {
                throw new ParameterException(nameof(origin), origin);
            }

            if (target == null)
            {
                throw new ParameterException(nameof(target), target);
            }

            // m is not range-checked: values outside 0..1 extrapolate past origin or target, and
            // Normalize is what brings the result back into range.
            if (double.IsNaN(m) || double.IsInfinity(m))
            {
                throw new ParameterException(nameof(m), m);
            }

            var enumValues = Enum.GetValues(typeof(AccessPointParameterType));
            var values = new Dictionary<AccessPointParameterType, double>(enumValues.Length);

            foreach (AccessPointParameterType item in enumValues)
            {
                // Linear blend per parameter: with origin 2, target 6 and m = 0.25, the result is
                // 0.75 * 2 + 0.25 * 6 = 3, before normalization.
                var value = AccessPointParameters.Normalize(item, (1 - m) * origin.GetParameterValueOrDefault(item) + m * target.GetParameterValueOrDefault(item));
                // Every parameter gets a value here, so the resulting bundle is fully populated
                // even when both inputs were Default.
                values.Add(item, value);
            }

            // The constructor re-validates each blended value, so Normalize must return values
            // IsParameterValueValid accepts or this call throws.
            return new WeightBundle(values);
        }

        /// <summary>
        /// Creates a normalized weighted average for bundles.
        /// </summary>
        /// <param name="bundles"> A collection of tuples "<see cref="WeightBundle"/> + Its weight coefficient". The minimum weight value is <c>0</c>. The maximum weight value is <c>1</c>. </param>
        public static WeightBundle GetAverageWeighted(IEnumerable<(WeightBundle bundle, double weight)> bundles)
        {
            if (bundles == null)
            {
                throw new ParameterException(nameof(bundles), bundles);
            }

            // Builds a sum over all parameters first, then divides once by the total weight after
            // every bundle has been read.
            var enumValues = Enum.GetValues(typeof(AccessPointParameterType));
            var values = new Dictionary<AccessPointParameterType, double>(enumValues.Length);
            double totalWeight = 0;

            // Default values
            foreach (AccessPointParameterType item in enumValues)
            {
                // Starts every sum at zero so the += below never misses a key.
                values.Add(item, 0);
            }

            // Averaging
            foreach ((WeightBundle bundle, double weight) in bundles)
            {
                if (bundle == null)
                {
                    throw new ParameterException(nameof(bundles), bundles);
                }

                // Weights are not range-checked here; any finite value, including zero or
                // negative, is accepted.
                if (double.IsNaN(weight) || double.IsInfinity(weight))
                {
                    throw new ParameterException(nameof(bundles), bundles);
                }

                foreach (AccessPointParameterType item in enumValues)
                {
                    // Missing parameters contribute their default scaled by the weight, not zero,
                    // so a sparse bundle still pulls the average toward the defaults.
                    values[item] += bundle.GetParameterValueOrDefault(item) * weight;
                }

                // Example: bundles with value 2 at weight 1 and value 5 at weight 0.5 sum to 4.5
                // over a total weight of 1.5, giving 3.
                totalWeight += weight;
            }

            // Normalization
            foreach (AccessPointParameterType item in enumValues)
            {
                // With an empty sequence or weights summing to zero, this divides by zero and
                // yields NaN or infinity; the outcome then depends on Normalize and on the
                // validation in the constructor.
                values[item] = AccessPointParameters.Normalize(item, values[item] / totalWeight);
            }

            return new WeightBundle(values);
        }
    }
}
