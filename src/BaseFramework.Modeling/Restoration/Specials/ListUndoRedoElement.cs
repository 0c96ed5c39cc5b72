using System;
using System.Collections.Generic;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling.Restoration.Specials
{
    /// <summary>
    ///     Represents an undo - redo element of a list.
    /// </summary>
    /// <typeparam name="TObject">
    ///     Type of elements in the list.
    /// </typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ListUndoRedoElement<TObject> : IUndoRedoElement
    {
        //////// CONSTANTS



        //////// READ-ONLY AND CONSTANT FIELDS ////////



        //////// FIELDS ////////
        private bool m_IsDisposed;
        private readonly IList<TObject> m_List;
        /// <summary>
        /// The two flags pick the operation: remove only deletes, insert only adds, and both
        /// together replace in place. The constructor rejects neither.
        /// </summary>
        private readonly bool m_Remove;
        private readonly bool m_Insert;
        private readonly int m_Index;
        private readonly UndoRedoPair<TObject> m_Pair;



        //////// PROPERTIES



        //////// INDEXERS



        //////// CONSTRUCTORS, INITIALIZERS, FINALIZERS ////////
        /// <summary>
        ///     Initializes an instance of <see cref="ListUndoRedoElement{TObject}"/>.
        /// </summary>
        /// <param name="list">
        ///     List object to be operated.
        /// </param>
        /// <param name="remove">
        ///     The boolean value that indicates whether this operation removes element.
        /// </param>
        /// <param name="insert">
        ///     The boolean value that indicates whether this operation inserts element.
        /// </param>
        /// <param name="index">
        ///     Zero-based index to start operation.
        /// </param>
        /// <param name="element">
        ///     Element to be inserted. Neglected when <paramref name="insert"/> is false.
        /// </param>
        public ListUndoRedoElement(IList<TObject> list, bool remove, bool insert, int index, TObject element = default)
        {
            if (list == null)
            {
                throw new ParameterException(nameof(list), list);
            }
            if (!remove && !insert)
            {
                throw new ParameterException(nameof(insert), insert);
            }
            // Index may equal Count for an insert at the end. A remove or replace also reads
            // m_List[index] below, so it needs index < Count.
            if (index < 0 || list.Count < index)
            {
                throw new ParameterException(nameof(index), index);
            }

            m_IsDisposed = false;
            m_List = list;
            m_Remove = remove;
            m_Insert = insert;
            m_Index = index;
            // The current item is captured at construction as the undo value. Only a remove reads
            // it, and only an insert uses element.
            m_Pair = new UndoRedoPair<TObject>(remove ? m_List[index] : default, insert ? element : default);
        }

        /// <summary>
        ///     Dispose the instance by deleting references.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }



        //////// PRIVATE OR INTERNAL METHODS ////////



        //////// PUBLIC METHODS ////////
        /// <summary>
        ///     Performs an operation.
        /// </summary>
        public void Do()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ListUndoRedoElement<TObject>));
            }

            // With remove unset this is a pure insert. Undo then removes at the same index, which
            // assumes nothing shifted the item in between.
            if (!m_Remove)
            {
                m_List.Insert(m_Index, m_Pair.Redo);
            }
            else if (!m_Insert)
            {
                m_List.RemoveAt(m_Index);
            }
            else
            {
                // A replace writes through the indexer, so the list length never changes.
                m_List[m_Index] = m_Pair.Redo;
            }
        }

        /// <summary>
        ///     Recovers an original state.
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ListUndoRedoElement<TObject>));
            }

            if (!m_Remove)
            {
                m_List.RemoveAt(m_Index);
            }
            else if (!m_Insert)
            {
                m_List.Insert(m_Index, m_Pair.Undo);
            }
            else
            {
                m_List[m_Index] = m_Pair.Undo;
            }
        }



        //////// STATIC METHODS ////////



        //////// STRING METHODS ////////



        //////// EVENT HANDLERS ////////



        //////// OTHERS ////////
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And($"{(m_Remove ? m_Insert ? "Replace" : "Remove" : "Insert")} element at {m_Index}", newLine: true);
        }
    }
}
