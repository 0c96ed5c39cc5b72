/*
 * Records one range edit on a list so it can be applied and reverted. The constructor snapshots
 * the elements currently in the range as the undo set and copies the new elements as the redo set.
 * Do then swaps the undo set for the redo set, and Undo swaps them back. Because the snapshot is
 * read from the list at construction, the element must be built before the list is edited and Do
 * called to make the edit, as UndoRedoHistory.Do does.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling.Restoration.Specials
{
    /// <summary>
    ///     Represents an undo - redo element that replaces part of elements of a list.
    /// </summary>
    /// <typeparam name="TObject">
    ///     Type of elements in the list.
    /// </typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ListRangeUndoRedoElement<TObject> : IUndoRedoElement
    {
        //////// CONSTANTS



        //////// READ-ONLY AND CONSTANT FIELDS ////////



        //////// FIEDLS ////////
        private bool m_IsDisposed;
        /// <summary>
        /// List edited by Do and Undo; both address it by position only, so its contents at the
        /// index must match the state recorded here.
        /// </summary>
        private readonly IList<TObject> m_List;
        /// <summary>
        /// Start of the range in both directions, since the removed and the inserted elements begin
        /// at the same slot.
        /// </summary>
        private readonly int m_Index;
        /// <summary>
        /// Undo holds the elements taken out of the range and Redo the elements put in their place;
        /// either may be empty, but the constructor checks keep them from both being empty.
        /// </summary>
        private readonly UndoRedoPair<List<TObject>> m_Pair;



        //////// PROPERTIES ////////



        //////// INDEXERS ////////



        //////// CONSTRUCTORS, INITIALIZERS, FINALIZERS ////////
        /// <summary>
        ///     Initializes an instance of <see cref="ListRangeUndoRedoElement{TObject}"/>.
        /// </summary>
        /// <param name="list">
        ///     List object to be operated.
        /// </param>
        /// <param name="index">
        ///     Zero-based index to start operation.
        /// </param>
        /// <param name="count">
        ///     The number of elements to be deleted.
        /// </param>
        public ListRangeUndoRedoElement(IList<TObject> list, int index, int count, IEnumerable<TObject> elements = null)
        {
            if (list == null)
            {
                throw new ParameterException(nameof(list), list);
            }
            // The index may equal list.Count, which allows an append at the end when count is 0.
            if (index < 0 || list.Count < index)
            {
                throw new ParameterException(nameof(index), index);
            }
            // The range must lie inside the list: for a list of 4 at index 1, count may be 0 to 3.
            if (count < 0 || list.Count < index + count)
            {
                throw new ParameterException(nameof(count), count);
            }
            // Rejects an edit that removes nothing and inserts nothing, so every instance changes
            // the list.
            if (count == 0 && (elements == null || elements.Any() == false))
            {
                throw new ParameterException(nameof(elements), elements);
            }

            m_IsDisposed = false;
            m_List = list;
            m_Index = index;
            // Snapshot of the range before the edit; for list [a,b,c,d] at index 1 with count 2,
            // this is [b,c].
            List<TObject> undo = m_List.Skip(index).Take(count).ToList();
            // Copies the new elements into a separate list, so later changes to the source
            // sequence do not alter what Do inserts; null means a pure removal and becomes an
            // empty list.
            List<TObject> redo = elements?.ToList();
            if (redo == null)
            {
                redo = new List<TObject>();
            }
            m_Pair = new UndoRedoPair<List<TObject>>(undo, redo);
        }

        /// <summary>
        ///     Dispose the instance by deleting references.
        /// </summary>
        public void Dispose()
        {
            // Only marks the instance; after this, Do and Undo throw ObjectDisposedException.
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
                throw new ObjectDisposedException(nameof(ListRangeUndoRedoElement<TObject>));
            }

            // All three paths give the same result: List<T> and NotifyingList<T> use their range
            // methods, and any other IList falls back to single-element calls.
            if (m_List is List<TObject> l)
            {
                if (m_Pair.Undo.Count == 0)
                {
                    l.InsertRange(m_Index, m_Pair.Redo);
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    l.RemoveRange(m_Index, m_Pair.Undo.Count);
                }
                else
                {
                    // Continuing the example with redo [x]: removing 2 elements at index 1 gives
                    // [a,d], and inserting gives [a,x,d].
                    l.RemoveRange(m_Index, m_Pair.Undo.Count);
                    l.InsertRange(m_Index, m_Pair.Redo);
                }
            }
            else if (m_List is NotifyingList<TObject> nl)
            {
                if (m_Pair.Undo.Count == 0)
                {
                    nl.InsertRange(m_Index, m_Pair.Redo);
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    nl.RemoveRange(m_Index, m_Pair.Undo.Count);
                }
                else
                {
                    nl.ReplaceRange(m_Index, m_Pair.Undo.Count, m_Pair.Redo);
                }
            }
            else
            {
                if (m_Pair.Undo.Count == 0)
                {
                    for (int i = 0; i < m_Pair.Redo.Count; i++)
                    {
                        // Inserting at m_Index + i in ascending order keeps the redo elements in
                        // their given order.
                        m_List.Insert(m_Index + i, m_Pair.Redo[i]);
                    }
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    // Removes from the end of the range toward its start, so each RemoveAt index
                    // still points inside the range.
                    for (int i = m_Pair.Undo.Count - 1; 0 <= i; i--)
                    {
                        m_List.RemoveAt(m_Index + i);
                    }
                }
                else
                {
                    for (int i = m_Pair.Undo.Count - 1; 0 <= i; i--)
                    {
                        m_List.RemoveAt(m_Index + i);
                    }
                    for (int i = 0; i < m_Pair.Redo.Count; i++)
                    {
                        m_List.Insert(m_Index + i, m_Pair.Redo[i]);
                    }
                }
            }
        }

        /// <summary>
        ///     Recovers an original state.
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ListRangeUndoRedoElement<TObject>));
            }

            if (m_List is List<TObject> l)
            {
                if (m_Pair.Undo.Count == 0)
                {
                    l.RemoveRange(m_Index, m_Pair.Redo.Count);
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    l.InsertRange(m_Index, m_Pair.Undo);
                }
                else
                {
                    // Reverses the example: removes the 1 inserted element at index 1 from
                    // [a,x,d], then reinserts [b,c], giving [a,b,c,d].
                    l.RemoveRange(m_Index, m_Pair.Redo.Count);
                    l.InsertRange(m_Index, m_Pair.Undo);
                }
            }
            else if (m_List is NotifyingList<TObject> nl)
            {
                if (m_Pair.Undo.Count == 0)
                {
                    nl.RemoveRange(m_Index, m_Pair.Redo.Count);
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    nl.InsertRange(m_Index, m_Pair.Undo);
                }
                else
                {
                    // Replaces as many elements as Redo holds, since that is what Do left in the
                    // range.
                    nl.ReplaceRange(m_Index, m_Pair.Redo.Count, m_Pair.Undo);
                }
            }
            else
            {
                if (m_Pair.Undo.Count == 0)
                {
                    for (int i = m_Pair.Redo.Count - 1; 0 <= i; i--)
                    {
                        m_List.RemoveAt(m_Index + i);
                    }
                }
                else if (m_Pair.Redo.Count == 0)
                {
                    for (int i = 0; i < m_Pair.Undo.Count; i++)
                    {
                        m_List.Insert(m_Index + i, m_Pair.Undo[i]);
                    }
                }
                else
                {
                    for (int i = m_Pair.Redo.Count - 1; 0 <= i; i--)
                    {
                        m_List.RemoveAt(m_Index + i);
                    }
                    for (int i = 0; i < m_Pair.Undo.Count; i++)
                    {
                        m_List.Insert(m_Index + i, m_Pair.Undo[i]);
                    }
                }
            }
        }



        //////// STATIC METHODS ////////



        //////// STRING METHODS ////////



        //////// EVENT HANDLERS ////////



        //////// OTHERS ////////
        private string GetDebuggerDisplay()
        {
            // Labels the edit: non-empty undo and redo is Replace, undo only is Remove, and an
            // empty undo is Insert.
            return DebuggerDisplayHelper.GetDebugName(this)
                .And($"{(m_Pair.Undo.Count != 0 ? m_Pair.Redo.Count != 0 ? "Replace" : "Remove" : "Insert")} at {m_Index}", newLine: true);
        }
    }
}
