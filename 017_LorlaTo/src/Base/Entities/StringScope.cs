/*
 * Keeps one string per object key and refuses to give two different keys strings that are equal
 * under the comparison chosen at construction. Set runs IsLegal and then writes, all under one
 * lock. Lookups also lock, and they return copied lists, so callers can enumerate the results
 * while other threads change the scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Base.Entities
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class StringScope
    {
        /// <summary>
        /// Keys are matched by the key objects' own Equals and GetHashCode. Values are never null,
        /// since Set rejects null.
        /// </summary>
        private readonly Dictionary<object, string> m_Strings;
        private readonly object m_SyncRoot;
        private readonly StringComparison m_StringComparison;

        public int Count
        {
            get { return m_Strings.Count; }
        }

        public StringScope(StringComparison comparison = StringComparison.CurrentCulture)
        {
            // Only named StringComparison values are accepted; an integer cast to the enum but
            // outside it throws.
            if (!Enum.IsDefined(typeof(StringComparison), comparison)) throw new ParameterException("comparison", comparison);
            m_Strings = new Dictionary<object, string>();
            m_StringComparison = comparison;
            m_SyncRoot = new object();
        }
        
        public bool IsEquals(object instance, string value)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            string current;
            lock (m_SyncRoot)
            {
                m_Strings.TryGetValue(instance, out current);
            }
            // A key with no entry reads as null, so IsEquals(unknownKey, null) is true.
            return string.Equals(current, value, m_StringComparison);
        }

        public bool IsLegal(object instance, string value)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            bool result;
            lock (m_SyncRoot)
            {
                // The key's own current string is skipped, so setting the same string again is
                // legal. With OrdinalIgnoreCase, if key A holds "Lab", IsLegal(B, "lab") is false
                // but IsLegal(A, "lab") is true. Null is never legal.
                result = value != null && !m_Strings.Where(o => !Equals(o.Key, instance)).Any(o => string.Equals(o.Value, value, m_StringComparison));
            }
            return result;
        }

        public IEnumerable<string> GetIllegalStrings(object instance)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            List<string> result;
            lock (m_SyncRoot)
            {
                // Returns the strings held by every other key, which are the ones this key may not
                // take.
                result = m_Strings.Where(o => !Equals(o.Key, instance)).Select(o => o.Value).ToList();
            }
            return result;
        }

        public IEnumerable<string> GetAllStrings()
        {
            List<string> result;
            lock (m_SyncRoot)
            {
                result = m_Strings.Select(o => o.Value).ToList();
            }
            return result;
        }

        public string Get(object instance)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            string result;
            lock (m_SyncRoot)
            {
                m_Strings.TryGetValue(instance, out result);
            }
            return result;
        }

        public void Set(object instance, string value)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            // IsLegal below locks m_SyncRoot again; lock is reentrant on the owning thread, so the
            // nested call does not block.
            lock (m_SyncRoot)
            {
                // The check runs under the same lock as the write, so no other thread can set the
                // same string in between.
                if (!IsLegal(instance, value)) throw new ParameterException("value", value);
                m_Strings[instance] = value;
            }
        }

        public bool Remove(object instance)
        {
            if (instance == null) throw new ParameterException("instance", instance);
            bool result;
            lock (m_SyncRoot)
            {
                // Returns false if the key had no entry. Once removed, its string becomes
                // available to other keys.
                result = m_Strings.Remove(instance);
            }
            return result;
        }

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).And(string.Format("has {0} string(s)", m_Strings.Count));
        }
    }
}
