/*
 * Identifies a wireless adapter by GUID with a display description, and wraps it in event
 * arguments for events that carry an adapter.
 */
using System;

namespace LorlaTo.Core.Data.Scan
{
    public struct AdapterDescription : IEquatable<AdapterDescription>
    {
        public Guid Guid { get { return m_Guid; } }
        /// <summary>
        /// Never null: a default struct holds a null description, which is returned here as the
        /// empty string.
        /// </summary>
        public string Description { get { return m_Description ?? String.Empty; } }

        public AdapterDescription(Guid guid, string description)
        {
            m_Guid = guid;
            m_Description = description;
        }

        public override bool Equals(object instance) { return instance is AdapterDescription && Equals((AdapterDescription)instance); }

        /// <summary>
        /// Equality and hashing use the GUID only, so two values with the same GUID but different
        /// descriptions are equal.
        /// </summary>
        public bool Equals(AdapterDescription instance) { return m_Guid.Equals(instance.m_Guid); }

        public override int GetHashCode() { return 17 + 23 * m_Guid.GetHashCode(); }

        /// <summary>
        /// Reads the raw field, so a null description prints as empty quotes.
        /// </summary>
        public override string ToString() { return $"\"{m_Description}\" ({m_Guid:D})"; }

        public static bool operator ==(AdapterDescription origin, AdapterDescription target) { return origin.Equals(target); }

        public static bool operator !=(AdapterDescription origin, AdapterDescription target) { return !origin.Equals(target); }

        private readonly Guid m_Guid;
        private readonly string m_Description;
    }

    public class AdapterDescriptionEventArgs : EventArgs
    {
        public AdapterDescription AdapterDescription { get { return m_AdapterDescription; } }

        public AdapterDescriptionEventArgs(AdapterDescription description)
        {
            m_AdapterDescription= description;
        }

        public override string ToString() { return $"{nameof(AdapterDescriptionEventArgs)}: {m_AdapterDescription}"; }

        private readonly AdapterDescription m_AdapterDescription;
    }
}
