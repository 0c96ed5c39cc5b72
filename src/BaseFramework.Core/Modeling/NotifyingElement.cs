using System;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Represents a single element along with its index to be used in <see cref="INotifyingCollection{TIndex, TElement}" />.
    /// </summary>
    /// <typeparam name="TIndex">The type of index.</typeparam>
    /// <typeparam name="TElement">The type of element.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct NotifyingElement<TIndex, TElement> : IEquatable<NotifyingElement<TIndex, TElement>> {
        /// <summary>
        /// For lists the index is a position; for dictionaries it is the key.
        /// </summary>
        private readonly TIndex m_Index;
        private readonly TElement m_Element;

        /// <summary>
        /// Gets the index at which the element is placed.
        /// </summary>
        public TIndex Index => m_Index;

        /// <summary>
        /// Gets the element that is being placed into the collection.
        /// </summary>
        public TElement Element => m_Element;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingElement{TIndex, TElement}" /> structure.
        /// </summary>
        /// <param name="index">The index at which the element is placed.</param>
        /// <param name="element">The element that is being placed into the collection.</param>
        public NotifyingElement(TIndex index, TElement element) {
            m_Index = index;
            m_Element = element;
        }

        /// <inheritdoc />
        public override bool Equals(object instance) {
            if (instance is NotifyingElement<TIndex, TElement> other) {
                return Equals(other);
            }
            return false;
        }

        /// <inheritdoc />
        public bool Equals(NotifyingElement<TIndex, TElement> instance) {
            // Both parts are compared with object.Equals, so two null parts count as equal.
            return object.Equals(m_Index, instance.m_Index) && object.Equals(m_Element, instance.m_Element);
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            // A null part adds nothing to the hash.
            int hashCode = 17;
            unchecked {
                // The ?? binds looser than + and *, so for a non-null index the sum is hashCode +
                // 23 * hash, and for a null index it is 0. The unchecked block lets overflow wrap
                // instead of throw.
                hashCode += 23 * m_Index?.GetHashCode() ?? 0;
                hashCode += 23 * m_Element?.GetHashCode() ?? 0;
            }
            return hashCode;
        }

        /// <inheritdoc />
        public override string ToString() {
            // Only the element is shown, not the index; a null element gives an empty string.
            return m_Element?.ToString() ?? string.Empty;
        }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: {1} = {2} :: {3} = {4}", nameof(NotifyingElement<TIndex, TElement>), nameof(Index), m_Index, nameof(Element), m_Element);
        }

        /// <summary>
        /// Determines whether both <see cref="NotifyingElement{TIndex, TElement}" /> are the same.
        /// </summary>
        /// <param name="origin">The first <see cref="NotifyingElement{TIndex, TElement}" />.</param>
        /// <param name="target">The second <see cref="NotifyingElement{TIndex, TElement}" />.</param>
        /// <returns><see langword="true" /> if both <see cref="NotifyingElement{TIndex, TElement}" /> are equal; otherwise, <see langword="false" />.</returns>
        public static bool operator ==(NotifyingElement<TIndex, TElement> origin, NotifyingElement<TIndex, TElement> target) {
            return origin.Equals(target);
        }

        /// <summary>
        /// Determines whether both <see cref="NotifyingElement{TIndex, TElement}" /> are the different.
        /// </summary>
        /// <param name="origin">The first <see cref="NotifyingElement{TIndex, TElement}" />.</param>
        /// <param name="target">The second <see cref="NotifyingElement{TIndex, TElement}" />.</param>
        /// <returns><see langword="true" /> if both <see cref="NotifyingElement{TIndex, TElement}" /> are different; otherwise, <see langword="false" />.</returns>
        public static bool operator !=(NotifyingElement<TIndex, TElement> origin, NotifyingElement<TIndex, TElement> target) {
            return !origin.Equals(target);
        }

        /// <summary>
        /// Explicitly extracts the element from <see cref="NotifyingElement{TIndex, TElement}" />.
        /// </summary>
        /// <param name="instance">The object to extract.</param>
        public static explicit operator TElement(NotifyingElement<TIndex, TElement> instance) {
            // The cast drops the index and returns only the element.
            return instance.m_Element;
        }
    }
}
