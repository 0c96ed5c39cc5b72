using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Represents the product key.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public struct Key : IEquatable<Key>
    {
        /// <summary>
        /// Represents "default" instance.
        /// </summary>
        public static readonly Key Default;

        /// <summary>
        /// Null only in the default instance, such as Default or default(Key), because the
        /// constructor rejects null.
        /// </summary>
        private readonly string m_Value;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public Key(string value)
        {
            if (! IsLegal(value))
            {
                throw new ParameterException(nameof(value), value);
            }

            m_Value = value;
        }

        /// <inheritdoc/>
        public override bool Equals(object instance)
        {
            return instance is Key && Equals((Key)instance);
        }

        /// <summary>
        /// Checks if instances are equal by value.
        /// </summary>
        public bool Equals(Key instance)
        {
            // Comparison ignores case. GetHashCode upper-cases the value to match, so both must
            // change together, or keys differing only in case would hash apart.
            return string.Equals(m_Value, instance.m_Value, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc/>
        /// <remarks>Based on <see cref="Key"/>.</remarks>
        public override int GetHashCode()
        {
            return Hashing.Calc(m_Value?.ToUpperInvariant());
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // The default instance prints a fixed placeholder, so ToString and the string
            // conversion never return null.
            return m_Value ?? "00000-00000-00000-00000-00000";
        }

        private string GetDebuggerDisplay() => ToString();

        /// <summary>
        /// Attempts to create an instance. On failure, returns <see langword="false"/>.
        /// </summary>
        public static bool TryParse(string value, out Key instance)
        {
            // Any exception, including ParameterException for illegal text, turns into false with
            // the default instance.
            try
            {
                instance = new Key(value);
                return true;
            }
            catch (Exception)
            {
                instance = default;
                return false;
            }
        }

        /// <summary>
        /// Checks if string is a legal product key.
        /// </summary>
        public static bool IsLegal(string value)
        {
            // Exactly five groups of five ASCII letters or digits joined by hyphens. \A and \z
            // reject surrounding whitespace and a trailing newline. Lower case is accepted.
            return value != null && Regex.IsMatch(value, @"\A[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}\z");
        }


        /// <summary>
        /// Compares two keys by value.
        /// </summary>
        public static bool operator ==(Key origin, Key target)
        {
            return origin.Equals(target);
        }


        /// <summary>
        /// Compares two keys by value.
        /// </summary>
        public static bool operator !=(Key origin, Key target)
        {
            return ! origin.Equals(target);
        }

        /// <summary>
        /// Implicitly converts <see cref="Key"/> to a <see langword="string"/>.
        /// </summary>
        public static implicit operator string(Key instance)
        {
            return instance.ToString();
        }

        /// <summary>
        /// Explicitly converts <see cref="string"/> to a <see cref="Key"/>.
        /// </summary>
        public static explicit operator Key(string instance)
        {
            // Throws ParameterException for null or illegal text.
            return new Key(instance);
        }
    }
}
