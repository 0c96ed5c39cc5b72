/*
 * Keeps one string per object key and forbids two keys from holding equal strings under the
 * StringComparison chosen at construction. IsLegal expresses that rule and Set enforces it through
 * IsLegal. A key may therefore keep or re-set its own string, but it may not take a string already
 * held by another key, and the dictionary constructor applies the same check to every entry. Keys
 * are matched with the dictionary's default equality, while values are matched with the chosen
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class StringScope
    {
        #region Private Members

        private readonly Dictionary<object, string> m_Strings;
        private readonly StringComparison m_StringComparison;

        #endregion

        #region Properties

        public int Count { get { return m_Strings.Count; } }

        #endregion

        #region Constructors/Destructor

        public StringScope(StringComparison comparison = StringComparison.CurrentCulture)
        {
            // Enum.IsDefined rejects integers cast to StringComparison that name no member.
            if (!Enum.IsDefined(typeof(StringComparison), comparison))
                throw new ParameterException("comparison", comparison);

            m_Strings          = new Dictionary<object, string>();
            m_StringComparison = comparison;
        }

        public StringScope(IDictionary<object, string> dictionary,
                           StringComparison comparison = StringComparison.CurrentCulture)
        {
            if (dictionary == null)
                throw new ParameterException("dictionary", dictionary);
            if (!Enum.IsDefined(typeof(StringComparison), comparison))
                throw new ParameterException("comparison", comparison);

            m_Strings = new Dictionary<object, string>();
            m_StringComparison = comparison;

            foreach (var item in dictionary)
            {
                // Rejects a null value, or a value equal under the comparison to any entry already
                // accepted, throwing on the first conflict. Each entry is compared against every
                // accepted one.
                if (item.Value == null || m_Strings.Any(x => string.Equals(x.Value, item.Value, m_StringComparison)))
                    throw new ParameterException("dictionary", dictionary);

                m_Strings.Add(item.Key, item.Value);
            }
        }

        #endregion

        #region Methods

        public bool IsEquals(object instance, string value)
        {
            if(instance == null)
                throw new ParameterException("instance", instance);

            string expected;
            m_Strings.TryGetValue(instance, out expected);

            // An unknown key leaves expected null, so IsEquals for an unknown key and a null value
            // returns true.
            return string.Equals(expected, value, m_StringComparison);
        }

        public bool IsLegal(object instance, string value)
        {
            if (instance == null)
                throw new ParameterException("instance", instance);
            
            // Example with OrdinalIgnoreCase and key A holding "Home": IsLegal(B, "home") is
            // false, while IsLegal(A, "HOME") is true because A's own entry is excluded. A null
            // value is never legal.
            return value != null && 
                   !m_Strings.Where(o => !Equals(o.Key, instance))
                             .Any(o => string.Equals(o.Value, value, this.m_StringComparison));
        }

        public IEnumerable<string> GetIllegalStrings(object instance)
        {
            if (instance == null)
            { throw new ParameterException("instance", instance);}

            // The result is evaluated lazily, so it reflects the dictionary at the time it is
            // enumerated. Changing the scope during that enumeration makes the dictionary
            // enumerator throw.
            return m_Strings.Where(o => !Equals(o.Key, instance))
                            .Select(o => o.Value);
        }
        
        /// <summary>
        /// Returns all strings
        /// </summary>
        public IEnumerable<string> GetAllStrings()
        {
            return m_Strings.Select(o => o.Value);
        }

        
        public string Get(object instance)
        {
            if (instance == null)
                throw new ParameterException("instance", instance);

            string value;
            m_Strings.TryGetValue(instance, out value);

            return value;
        }

        public void Set(object instance, string value)
        {
            if (instance == null)
                throw new ParameterException("instance", instance);
            if (!this.IsLegal(instance, value))
                throw new ParameterException("value", value);

            // Adds or replaces the key's string. Stored values are never null, because both
            // IsLegal and the dictionary constructor reject null.
            m_Strings[instance] = value;
        }

        public bool Remove(object instance)
        {
            if (instance == null)
                throw new ParameterException("instance", instance);

            return m_Strings.Remove(instance);
        }

        #endregion

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: has {1} string(s)", nameof(StringScope), m_Strings.Count);
        }
    }
}
