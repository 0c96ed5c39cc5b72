using System.Collections;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Represents a list of <see cref="NotifyingElement{TIndex, TElement}" />.
    /// This class cannot be inherited.
    /// </summary>
    /// <typeparam name="TIndex">The type of indices.</typeparam>
    /// <typeparam name="TElement">The type of elements.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class NotifyingElementList<TIndex, TElement> : IReadOnlyList<NotifyingElement<TIndex, TElement>> {
        private readonly NotifyingElement<TIndex, TElement>[] m_Elements;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingElementList{TIndex, TElement}" /> class
        /// by using the specified objects.
        /// </summary>
        /// <param name="elements">The objects to copy the elements from.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public NotifyingElementList(params NotifyingElement<TIndex, TElement>[] elements) {
            // A params call with no arguments passes an empty array, not null; only an explicit
            // null is rejected.
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            // The input is copied so that later changes to the caller's array do not change this
            // list.
            m_Elements = new NotifyingElement<TIndex, TElement>[elements.Length];
            elements.CopyTo(m_Elements, 0);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The index of the element to get.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="IReadOnlyCollection{T}.Count" />.</exception>
        public NotifyingElement<TIndex, TElement> this[int index] {
            get {
                // Bad indexes raise a ParameterException rather than IndexOutOfRangeException.
                if (index < 0 || m_Elements.Length <= index) {
                    throw new ParameterException(nameof(index), index);
                }
                return m_Elements[index];
            }
        }

        /// <summary>
        /// Gets a value indicating the number of elements contained in the <see cref="NotifyingElementList{TIndex, TElement}" />.
        /// </summary>
        public int Count => m_Elements.Length;

        /// <inheritdoc />
        public IEnumerator<NotifyingElement<TIndex, TElement>> GetEnumerator() {
            foreach (NotifyingElement<TIndex, TElement> element in m_Elements) {
                yield return element;
            }
            yield break;
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator() {
            // The non-generic enumerator comes straight from the array and yields boxed items.
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// Determines whether the <see cref="NotifyingElementList{TIndex, TElement}" />
        /// contains a specific value.
        /// </summary>
        /// <param name="element">The element to locate in the <see cref="NotifyingElementList{TIndex, TElement}" />.</param>
        /// <returns><see langword="true" /> if the <see cref="NotifyingElementList{TIndex, TElement}" /> contains the elements;
        /// otherwise, <see langword="false" />.</returns>
        public bool Contains(TElement element) {
            // Only the Element part is compared; the Index part is ignored.
            bool result = false;
            foreach (NotifyingElement<TIndex, TElement> item in m_Elements) {
                if (object.Equals(item.Element, element)) {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: has {1} element(s)", nameof(NotifyingElementList<TIndex, TElement>), m_Elements.Length);
        }
    }
}
