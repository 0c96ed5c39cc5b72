/*
 * Holds a license key in a checked form: five groups of five letters or digits joined by hyphens.
 * Construction rejects anything else, TryParse turns that rejection into a false result, and
 * equality ignores letter case. A default Key holds no value and prints a zero-filled placeholder
 * in the same layout.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace LorlaTo.Core.Activation
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public struct Key : IEquatable<Key>
    {
        /// <summary>
        /// Set by the static constructor to a Key with no value, the same as default(Key).
        /// </summary>
        public static readonly Key Default;

        private readonly string m_Value;

        static Key()
        {
            Default = new Key();
        }

        public Key(string value)
        {
            if (!IsLegal(value))
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("value", value);
            }

            m_Value = value;
        }

        public override bool Equals(object instance)
        {
            return (instance is Key) && Equals((Key) instance);
        }

        public bool Equals(Key instance)
        {
            return string.Equals(m_Value, instance.m_Value, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return 17 + 23 * (m_Value?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return m_Value ?? "00000-00000-00000-00000-00000";
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        /// <summary>
        /// Any exception from the constructor, not only a failed format check, yields false and a
        /// default Key.
        /// </summary>
        public static bool TryParse(string value, out Key instance)
        {
            try
            {
                instance = new Key(value);
                return true;
            }
            catch (Exception)
            {
                instance = default(Key);
                return false;
            }
        }

        /// <summary>
        /// The \A and \z anchors make the whole string match, so a trailing newline or an extra
        /// group fails; null returns false.
        /// </summary>
        public static bool IsLegal(string value)
        {
            return (value != null) && Regex.IsMatch(value, @"\A[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}-[A-Za-z0-9]{5}\z");
        }

        #region operators

        public static bool operator ==(Key origin, Key target)
        {
            return origin.Equals(target);
        }

        public static bool operator !=(Key origin, Key target)
        {
            return !origin.Equals(target);
        }

        /// <summary>
        /// A default Key converts to the placeholder string, not to null.
        /// </summary>
        public static implicit operator string(Key instance)
        {
            return instance.ToString();
        }

        /// <summary>
        /// Unlike TryParse, this throws ParameterException on a string that fails IsLegal.
        /// </summary>
        public static explicit operator Key(string instance)
        {
            return new Key(instance);
        }

        #endregion
    }
}
