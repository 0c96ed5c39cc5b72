using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Base.Entities
{
	/// <summary>
	/// Alias storage.
	/// </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class AliasStorage : IEnumerable<KeyValuePair<Mac, string>>
	{
		private const int DEFAULT_CAPACITY = 100;

		private readonly Dictionary<Mac, string> m_Storage;

		/// <summary>
		/// Occurs when this storage has been updated.
		/// </summary>
		public event EventHandler Updated;

		/// <summary>
		/// Gets a number of items.
		/// </summary>
		public int Count => m_Storage.Count;

		/// <summary>
		/// Initializes a new instance of the <see cref="AliasStorage"/> class.
		/// </summary>
		public AliasStorage()
		{
			m_Storage = new Dictionary<Mac, string>(DEFAULT_CAPACITY);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AliasStorage"/> class.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>
		/// <exception cref="ParameterException">If <paramref name="capacity"/> is negative.</exception>
		public AliasStorage(int capacity)
		{
			if (capacity < 0)
			{
				throw new ParameterException(nameof(capacity), capacity);
			}

			m_Storage = new Dictionary<Mac, string>(capacity);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AliasStorage"/> class.
		/// </summary>
		/// <param name="storage">Another alias storage to copy items from.</param>
		/// <exception cref="ParameterException">If <paramref name="storage"/> is not initialized.</exception>
		public AliasStorage(AliasStorage storage)
		{
			if (storage == null)
			{
				throw new ParameterException(nameof(storage), storage);
			}

			// Extra room is reserved beyond the copied count so that later additions do not resize
			// the dictionary straight away.
			m_Storage = new Dictionary<Mac, string>(storage.Count + DEFAULT_CAPACITY);
			foreach (var pair in storage)
			{
				// Add cannot throw here, because the source's keys are unique and the new
				// dictionary starts empty.
				m_Storage.Add(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Get an enumerator instance.
		/// </summary>
		/// <returns>Enumerator instance.</returns>
		public IEnumerator<KeyValuePair<Mac, string>> GetEnumerator()
		{
			return m_Storage.GetEnumerator();
		}

		/// <summary>
		/// Get an enumerator instance.
		/// </summary>
		/// <returns>Enumerator instance.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Storage.GetEnumerator();
		}

		/// <summary>
		/// Checks if given BSSID exists in storage or not.
		/// </summary>
		/// <param name="bssid">The BSSID address.</param>
		/// <returns><c>true</c> if <paramref name="bssid"/> exists in storage; <c>false</c> otherwise.</returns>
		public bool Has(Mac bssid)
		{
			return m_Storage.ContainsKey(bssid);
		}

		/// <summary>
		/// Gets an alias of network specified by its BSSID.
		/// </summary>
		/// <param name="bssid">The BSSID of network to get its alias.</param>
		/// <returns>Network alias.</returns>
		public string Get(Mac bssid)
		{
			m_Storage.TryGetValue(bssid, out var @alias);
			return @alias;
		}

		/// <summary>
		/// Tries to get an alias of network specified by its BSSID.
		/// </summary>
		/// <param name="bssid">The BSSID of network to get its alias.</param>
		/// <param name="alias">Network alias. If result is <c>false</c> value will be <c>null</c>.</param>
		/// <returns><c>true</c> if this storage contains the alias; <c>false</c> otherwise.</returns>
		public bool TryGet(Mac bssid, out string alias)
		{
			return m_Storage.TryGetValue(bssid, out alias);
		}

		/// <summary>
		/// Sets an alias for network specified by its BSSID.
		/// </summary>
		/// <param name="bssid">The network BSSID.</param>
		/// <param name="alias">Network alias. The value can be set to <c>null</c> in order to remove network existing alias.</param>
		public void Set(Mac bssid, string alias)
		{
			// A missing key gives null for prev, so setting null on an absent key is a no-op and
			// raises no event.
			m_Storage.TryGetValue(bssid, out var prev);

			if (alias != prev)
			{
				if (alias != null)
				{
					// Storing a null alias is never allowed; null means removal, so every stored
					// value is non-null.
					m_Storage[bssid] = alias;
				}
				else
				{
					m_Storage.Remove(bssid);
				}
				// The event fires once per actual change, never for an unchanged value.
				RaiseUpdatedEvent();
			}
		}

		/// <summary>
		/// Sets a bunch of network aliases for networks specified by its BSSIDs.
		/// </summary>
		/// <param name="storage">Another alias storage to copy items from.</param>
		/// <exception cref="ParameterException">If <paramref name="storage"/> is not initialized.</exception>
		public void Set(AliasStorage storage)
		{
			if (storage == null)
			{
				throw new ParameterException(nameof(storage), storage);
			}

			var changed = false;

			// Unlike Set(Mac, string), this only adds or overwrites entries and never removes any.
			// The event fires at most once for the whole batch.
			foreach (var pair in storage)
			{
				m_Storage.TryGetValue(pair.Key, out var prev);

				if (pair.Value != prev)
				{
					m_Storage[pair.Key] = pair.Value;
					changed = true;
				}
			}

			if (changed)
			{
				RaiseUpdatedEvent();
			}
		}

		/// <summary>
		/// Forgets the network by its BSSID.
		/// </summary>
		/// <param name="bssid">Network BSSID.</param>
		/// <returns><c>true</c> if item has been removed successfully; <c>false</c> otherwise.</returns>
		public bool Forget(Mac bssid)
		{
			var result = m_Storage.Remove(bssid);

			if (result)
			{
				RaiseUpdatedEvent();
			}

			return result;
		}

		/// <summary>
		/// Bulk forgets items from storage.
		/// </summary>
		/// <param name="storage">Storage to forget items from.</param>
		/// <returns><c>true</c> if items has been removed successfully; <c>false</c> otherwise.</returns>
		/// <exception cref="ParameterException">If storage is not initialized.</exception>
		public bool Forget(AliasStorage storage)
		{
			if (storage == null)
			{
				throw new ParameterException(nameof(storage), storage);
			}

			var result = false;
			foreach (var pair in storage)
			{
				// Logical OR is used so that every key is still removed after the first success; a
				// short-circuit OR would stop the removals.
				result |= m_Storage.Remove(pair.Key);
			}

			if (result)
			{
				RaiseUpdatedEvent();
			}

			return result;
		}

		/// <summary>
		/// Forgets all existing aliases.
		/// </summary>
		public void Reset()
		{
			// Clearing an empty storage raises no event.
			if (m_Storage.Count != 0)
			{
				m_Storage.Clear();
				RaiseUpdatedEvent();
			}
		}

		/// <summary>
		/// Tries to choose a BSSID which does not exist in storage.
		/// </summary>
		/// <param name="bssid">A BSSID which does not exist in storage if result is <c>true</c>; otherwise it is undefined.</param>
		/// <returns><c>true</c> if it has found a free BSSID successfully; <c>false</c> otherwise.</returns>
		public bool TryGetFreeBssid(out Mac bssid)
		{
			bool result = false;

			bssid = Mac.Default;
			// This returns the first address from Mac.Enumerate that has no alias. If all
			// Mac.MaxCount candidates are taken, it returns false and bssid stays Mac.Default.
			foreach (var macAddress in Mac.Enumerate(Mac.MaxCount))
			{
				if (!m_Storage.ContainsKey(macAddress))
				{
					result = true;
					bssid = macAddress;

					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		protected void RaiseUpdatedEvent()
		{
			OnUpdated(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		/// <param name="args">The <see cref="EventArgs"/> object that contains the event data.</param>
		/// <exception cref="ParameterException">If <paramref name="args"/> is <c>null</c>.</exception>
		protected virtual void OnUpdated(EventArgs args)
		{
			if (args is null)
			{
				throw new ParameterException(nameof(args), args);
			}

			// Handlers run synchronously on the thread that made the change, after the dictionary
			// has already been updated.
			Updated?.Invoke(this, args);
		}

		private string GetDebuggerDisplay()
		{
			return this.GetDebugName()
				.And($"has {m_Storage.Count} alias(es).");
		}
	}
}
