/*
 * Describes one collection change as a type plus an old and a new NotifyingElementList. The
 * constructors taking one element or one array accept only Add, Remove and Reset. For Add the
 * elements go into NewElements; for Remove and Reset they go into OldElements; the other list is
 * left empty. The constructors taking old and new values accept only Replace and Move and fill
 * both lists. Neither list is ever null, so handlers can read Count without a null check.
 */
using System;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  通知コレクション変更発生引数を表します。
    /// </summary>
    /// <typeparam name="TIndex">インデックスの型名</typeparam>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class NotifyingCollectionChangedEventArgs<TIndex, TElement> : EventArgs
    {
        /// <summary>
        /// Set once in the constructor. It tells handlers which of the two lists carries the data.
        /// </summary>
        private readonly NotifyingCollectionChangeType m_Type;
        private readonly NotifyingElementList<TIndex, TElement> m_OldElements;
        private readonly NotifyingElementList<TIndex, TElement> m_NewElements;

        /// <summary>
        ///  変更種別を取得する。
        /// </summary>
        public NotifyingCollectionChangeType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        ///  変更前要素リストを取得する。
        /// </summary>
        public NotifyingElementList<TIndex, TElement> OldElements
        {
            get { return m_OldElements; }
        }

        /// <summary>
        ///  変更後要素リストを取得する。
        /// </summary>
        public NotifyingElementList<TIndex, TElement> NewElements
        {
            get { return m_NewElements; }
        }
        
        /// <inheritdoc/>
        /// <param name="type">種別</param>
        /// <param name="element">変更要素</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement> element)
        {
            // Validates the type before any field is set. Replace or Move passed here is rejected,
            // because those types need both an old and a new value.
            switch (type)
            {
                case NotifyingCollectionChangeType.Add:
                case NotifyingCollectionChangeType.Remove:
                case NotifyingCollectionChangeType.Reset:
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }
            
            m_Type = type;
            switch (type)
            {
                case NotifyingCollectionChangeType.Add:
                    // The empty list is built from Array.Empty, so a handler sees Count 0 instead
                    // of null.
                    m_OldElements = new NotifyingElementList<TIndex, TElement>(System.Array.Empty<NotifyingElement<TIndex, TElement>>());
                    // The single element is wrapped in a one-element array. Being a struct, it
                    // needs no null check.
                    m_NewElements = new NotifyingElementList<TIndex, TElement>(new[]{ element});
                    break;
                case NotifyingCollectionChangeType.Remove:
                case NotifyingCollectionChangeType.Reset:
                    m_OldElements = new NotifyingElementList<TIndex, TElement>(new[]{ element});
                    m_NewElements = new NotifyingElementList<TIndex, TElement>(System.Array.Empty<NotifyingElement<TIndex, TElement>>());
                    break;
            } 
        }
        /// <inheritdoc/>
        /// <param name="type">種別</param>
        /// <param name="elements">変更要素配列</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement>[] elements)
        {
            switch (type)
            {
                case NotifyingCollectionChangeType.Add:
                case NotifyingCollectionChangeType.Remove:
                case NotifyingCollectionChangeType.Reset:
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }
            // The list constructor copies the array, so changing the caller's array afterwards
            // does not alter these args.
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }
            
            m_Type = type;
            switch (type)
            {
                case NotifyingCollectionChangeType.Add:
                    m_OldElements = new NotifyingElementList<TIndex, TElement>(System.Array.Empty<NotifyingElement<TIndex, TElement>>());
                    m_NewElements = new NotifyingElementList<TIndex, TElement>(elements);
                    break;
                case NotifyingCollectionChangeType.Remove:
                case NotifyingCollectionChangeType.Reset:
                    m_OldElements = new NotifyingElementList<TIndex, TElement>(elements);
                    m_NewElements = new NotifyingElementList<TIndex, TElement>(System.Array.Empty<NotifyingElement<TIndex, TElement>>());
                    break;
            } 
        }
        /// <inheritdoc/>
        /// <param name="type">種別</param>
        /// <param name="oldElement">変更前要素</param>
        /// <param name="newElement">変更後要素</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement> oldElement, NotifyingElement<TIndex, TElement> newElement)
        {
            // Only Replace and Move are accepted here. Add, Remove and Reset must use the
            // constructors that take one element or one array.
            if (type != NotifyingCollectionChangeType.Replace && type != NotifyingCollectionChangeType.Move)
            {
                throw new ParameterException(nameof(type), type);
            }
            
            m_Type = type;
            // Each list holds exactly one entry, so a handler can pair OldElements[0] with
            // NewElements[0].
            m_OldElements = new NotifyingElementList<TIndex, TElement>(new[]{ oldElement});
            m_NewElements = new NotifyingElementList<TIndex, TElement>(new[]{ newElement});
        }
        /// <inheritdoc/>
        /// <param name="type">種別</param>
        /// <param name="oldElements">変更前要素配列</param>
        /// <param name="newElements">変更後要素配列</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement>[] oldElements, NotifyingElement<TIndex, TElement>[] newElements)
        {
            if (type != NotifyingCollectionChangeType.Replace && type != NotifyingCollectionChangeType.Move)
            {
                throw new ParameterException(nameof(type), type);
            }
            if (oldElements is null)
            {
                throw new ParameterException(nameof(oldElements), oldElements);
            }
            if (newElements is null)
            {
                throw new ParameterException(nameof(newElements), newElements);
            }

            m_Type = type;
            // Nothing compares the lengths of the two arrays, so the old and new lists may differ
            // in size.
            m_OldElements = new NotifyingElementList<TIndex, TElement>(oldElements);
            m_NewElements = new NotifyingElementList<TIndex, TElement>(newElements);
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .AndNamed(nameof(Type), Type);
        }
    }
}
