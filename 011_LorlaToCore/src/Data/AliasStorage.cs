using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using LorlaTo.Core.Data.Projects;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    /// <summary>
    /// Storage for a pairs "BSSID" - "Alias name".
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AliasStorage : IEnumerable<KeyValuePair<Mac, string>>
    {
        #region Constants

        private const int DEFAULT_CAPACITY = 100;

        #endregion

        #region Protected Members

        /// <summary>
        /// Maps each hardware address to one alias. Null aliases are never stored through Set(Mac,
        /// string), because passing null removes the entry.
        /// </summary>
        private readonly Dictionary<Mac, string> m_Storage;

        #endregion

        #region Events and Delegates

        public event EventHandler Updated;

        #endregion

        #region Properties

        public int Count { get { return m_Storage.Count; } }

        #endregion

        #region Constructors/Destructor

        /// <remarks> Has no requirements. </remarks>
        public AliasStorage()
        {
            m_Storage = new Dictionary<Mac, string>(DEFAULT_CAPACITY);
        }
        public AliasStorage(int capacity)
        {
            if(capacity < 0)
            { throw new ParameterException("capacity", capacity); }

            this.m_Storage = new Dictionary<Mac, string>(capacity);
        }

        /// <exception cref="ParameterException"> 
        /// Thrown when one or more required arguments are null. 
        /// </exception>
        public AliasStorage(AliasStorage storage)
        {
            if(storage == null)
            { throw new ParameterException("storage", storage); }

            // Reserves 100 extra slots beyond the copied entries for later additions. This
            // constructor raises no Updated event.
            m_Storage = new Dictionary<Mac, string>(storage.Count + DEFAULT_CAPACITY);
            foreach (var kvp in storage)
            {
                m_Storage.Add(kvp.Key, kvp.Value);
            }
        }

        #endregion

        #region Methods

        public bool Has(Mac bssid)
        {
            return m_Storage.ContainsKey(bssid);
        }

        public string Get(Mac bssid)
        {
            string alias;
            m_Storage.TryGetValue(bssid, out alias);
            return alias;
        }

        /// <summary> Tries to retrieve the specified <paramref name="alias"/> from <see cref="AliasStorage"/> as a <see cref="String"/>.  </summary>
        /// <remarks> Has no requirements. </remarks>
        public bool TryGet(Mac bssid, out string alias)
        {
            return m_Storage.TryGetValue(bssid, out alias);
        }

        /// <summary> Sets a <paramref name="alias"/> for the specified <paramref name="bssid"/>, or removes the element when <paramref name="alias"/> is <see langword="null"/>. </summary>
        public void Set(Mac bssid, string alias)
        {
            string current;
            m_Storage.TryGetValue(bssid, out current);
            // Ordinal comparison: an alias that differs only by case is still a change and raises
            // Updated.
            if (alias == current) // ignore if alias is not changed
                return;

            if (alias != null)
                this.m_Storage[bssid] = alias;
            else
                this.m_Storage.Remove(bssid);

            this.RaiseUpdatedEvent();
        }

        /// <summary>
        /// Sets a <paramref name="storage"/> for the current <see cref="AliasStorage"/>.
        /// </summary>
        /// <param name="storage"></param>
        /// <exception cref="ParameterException"> 
        /// Thrown when one or more required arguments are null. 
        /// </exception>
        public void Set(AliasStorage storage)
        {
            if (storage == null)
            {
                throw new ParameterException("storage", storage);
            }

            // Merges the other storage: existing aliases are overwritten, nothing is removed, and
            // Updated is raised at most once for the whole batch.
            const bool IS_SOMETHING_CHANGED = true;
            bool result = false;
            foreach (KeyValuePair<Mac, string> kvp in storage)
            {
                string current;
                this.m_Storage.TryGetValue(kvp.Key, out current);
                // A null value from the source is stored as a null alias rather than removing the
                // entry, unlike Set(Mac, string).
                if (kvp.Value != current)
                {
                    this.m_Storage[kvp.Key] = kvp.Value;
                    result |= IS_SOMETHING_CHANGED;
                }
            }
            if (result)
            {
                this.RaiseUpdatedEvent();
            }
        }

        public bool Forget(Mac bssid)
        {
            bool result = this.m_Storage.Remove(bssid);

            if (result)
            {
                this.RaiseUpdatedEvent();
            }

            return result;
        }

        /// <summary>
        /// Deletes all elements of the specified<paramref name=" storage"/>  from <see cref="AliasStorage"/>
        /// </summary>
        /// <exception cref="ParameterException"> 
        /// Thrown when one or more required arguments are null. 
        /// </exception>
        public bool Forget(AliasStorage storage)
        {
            if (storage == null)
            {
                throw new ParameterException("storage", storage);
            }

            bool result = false;
            foreach (KeyValuePair<Mac, string> kvp in storage)
            {
                // Only the keys matter; an entry is removed whatever its alias in either storage.
                result |= this.m_Storage.Remove(kvp.Key);
            }

            if (result)
            {
                this.RaiseUpdatedEvent();
            }

            return result;
        }

        /// <summary> Clears this alias storage. </summary>
        public void Reset()
        {
            // Clearing an empty storage raises no event.
            if (this.m_Storage.Count != 0)
            {
                this.m_Storage.Clear();
                this.RaiseUpdatedEvent();
            }
        }

        public bool TryGetFreeBssid(out Mac bssid)
        {
            bool result = false;
            bssid = Mac.Default; // To make the compiler happy

            // Scans in Mac.Enumerate order, so the result is the first unused address and repeated
            // calls return the same one until it is set. In the worst case the whole range is
            // walked.
            foreach (var candidate in Mac.Enumerate(Mac.MaxCount))
            {
                if (this.m_Storage.ContainsKey(candidate) == false)
                {
                    result = true;
                    bssid = candidate;
                    break;
                }
            }
            
            return result;
        }

        #endregion

        #region IEnumerable

        public IEnumerator<KeyValuePair<Mac, string>> GetEnumerator()
        {
            return m_Storage.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Storage.GetEnumerator();
        }

        #endregion

        #region Raising events

        /// <summary> Raises the <see cref="Updated"/> event. </summary>
        protected void RaiseUpdatedEvent()
        {
            this.OnUpdated(EventArgs.Empty);
        }
        protected virtual void OnUpdated(EventArgs args)
        {
            if(args == null)
            { throw new ParameterException("args", args); }

            // Copies the delegate to a local first, so a handler unsubscribing on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler handler = this.Updated;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: has {1} alias(es).", nameof(AliasStorage), this.m_Storage.Count);
        }
    }
}
