/*
 * Keeps two sets of access point BSSIDs, checked and pinned, as string collections in a store that
 * is reached only through six delegates. One constructor binds the delegates to properties and
 * transaction calls of an AppSettings instance, and the other takes them directly. IsChecked,
 * IsPinned and Save call Contains on whatever the getters return, so they need non-null
 * collections, which Initialize provides. Save edits both collections in place between the begin
 * and commit calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Configuration;

namespace LorlaTo.Infrastructure.Configuration
{
    /// <summary>
    /// Manages checked and pinned state for AP Inspector list.
    /// </summary>
    public sealed class InspectorAccessPointSelectionSettings : IInspectorAccessPointSelectionSettings
    {
        /// <summary>
        /// Every read and write goes through these delegates, so each call fetches the collection
        /// the store currently holds rather than a cached copy.
        /// </summary>
        private readonly Func<StringCollection> m_GetCheckedAccessPoints;
        private readonly Action<StringCollection> m_SetCheckedAccessPoints;
        private readonly Func<StringCollection> m_GetPinnedAccessPoints;
        private readonly Action<StringCollection> m_SetPinnedAccessPoints;
        private readonly Action m_BeginTransaction;
        private readonly Action m_Commit;

        /// <summary>
        /// Creates selection settings using application settings as a storage.
        /// </summary>
        public InspectorAccessPointSelectionSettings(AppSettings settings)
        {
            if (settings == null)
            {
                throw new ParameterException("settings", settings);
            }

            // The lambdas capture settings and read the property at call time, so a collection
            // replaced in settings later is still seen.
            m_GetCheckedAccessPoints = () => settings.CheckedNetworks;
            m_SetCheckedAccessPoints = value => settings.CheckedNetworks = value;
            m_GetPinnedAccessPoints = () => settings.PinnedNetworks;
            m_SetPinnedAccessPoints = value => settings.PinnedNetworks = value;
            // Method groups bind to this settings instance, so Save's transaction runs on the same
            // object the getters read.
            m_BeginTransaction = settings.BeginTransaction;
            m_Commit = settings.Commit;
        }

        /// <summary>
        /// Creates selection settings for tests and non UI usage.
        /// </summary>
        public InspectorAccessPointSelectionSettings(
            Func<StringCollection> getCheckedAccessPoints,
            Action<StringCollection> setCheckedAccessPoints,
            Func<StringCollection> getPinnedAccessPoints,
            Action<StringCollection> setPinnedAccessPoints,
            Action beginTransaction,
            Action commit)
        {
            if (getCheckedAccessPoints == null)
            {
                throw new ParameterException("getCheckedAccessPoints", getCheckedAccessPoints);
            }

            if (setCheckedAccessPoints == null)
            {
                throw new ParameterException("setCheckedAccessPoints", setCheckedAccessPoints);
            }

            if (getPinnedAccessPoints == null)
            {
                throw new ParameterException("getPinnedAccessPoints", getPinnedAccessPoints);
            }

            if (setPinnedAccessPoints == null)
            {
                throw new ParameterException("setPinnedAccessPoints", setPinnedAccessPoints);
            }

            if (beginTransaction == null)
            {
                throw new ParameterException("beginTransaction", beginTransaction);
            }

            if (commit == null)
            {
                throw new ParameterException("commit", commit);
            }

            m_GetCheckedAccessPoints = getCheckedAccessPoints;
            m_SetCheckedAccessPoints = setCheckedAccessPoints;
            m_GetPinnedAccessPoints = getPinnedAccessPoints;
            m_SetPinnedAccessPoints = setPinnedAccessPoints;
            m_BeginTransaction = beginTransaction;
            m_Commit = commit;
        }

        /// <summary>
        /// Initializes storage lists in case older settings files are missing the values.
        /// </summary>
        public void Initialize()
        {
            // Only a null collection is replaced, so existing entries, and an existing empty
            // collection, are left as they are.
            if (m_GetCheckedAccessPoints() == null)
            {
                m_SetCheckedAccessPoints(new StringCollection());
            }

            if (m_GetPinnedAccessPoints() == null)
            {
                m_SetPinnedAccessPoints(new StringCollection());
            }
        }

        /// <summary>
        /// Checks whether the Access Point is checked in the list.
        /// </summary>
        public bool IsChecked(Mac bssid)
        {
            // Matching is an exact string comparison on the Mac's string form, so stored entries
            // must use the same format to be found.
            return m_GetCheckedAccessPoints().Contains(bssid.ToString());
        }

        /// <summary>
        /// Checks whether the Access Point is pinned in the list.
        /// </summary>
        public bool IsPinned(Mac bssid)
        {
            return m_GetPinnedAccessPoints().Contains(bssid.ToString());
        }

        /// <summary>
        /// Saves checked and pinned state for the Access Points in a single transaction.
        /// </summary>
        public void Save(IReadOnlyList<(Mac AccessPointBssid, bool IsChecked, bool IsPinned)> accessPoints)
        {
            if (accessPoints == null)
            {
                throw new ParameterException("accessPoints", accessPoints);
            }

            // Both passes below run after this call and before the commit, so checked and pinned
            // changes belong to one transaction.
            m_BeginTransaction();

            // The collection returned by the getter is edited in place, and the setter is not
            // called here.
            foreach ((Mac bssid, bool accessPointIsChecked, _) in accessPoints)
            {
                UpdateSelection(m_GetCheckedAccessPoints(), bssid.ToString(), accessPointIsChecked);
            }

            // Each pass handles the whole list, so a BSSID listed twice ends with its later
            // entry's flag. For example, (A, pinned) then (A, not pinned) adds A and then removes
            // it.
            foreach ((Mac bssid, _, bool accessPointIsPinned) in accessPoints)
            {
                UpdateSelection(m_GetPinnedAccessPoints(), bssid.ToString(), accessPointIsPinned);
            }

            m_Commit();
        }

        /// <summary>
        /// Makes the key present exactly when value is true, without adding duplicates. For
        /// example, with value true and the key already present, nothing changes. With value false
        /// and the key absent, nothing changes either.
        /// </summary>
        private static void UpdateSelection(StringCollection collection, string key, bool value)
        {
            bool contains = collection.Contains(key);

            if (value)
            {
                if (!contains)
                {
                    collection.Add(key);
                }
            }
            else if (contains)
            {
                collection.Remove(key);
            }
        }
    }
}
