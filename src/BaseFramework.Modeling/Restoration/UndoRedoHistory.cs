using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling.Restoration
{
    /// <summary>
    ///     Represents a history of undo - redo elements.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class UndoRedoHistory : Notifying, IDisposable
    {
        //////// CONSTANTS
        /// <summary>
        ///     The default maximum number of undo - redo elements.
        /// </summary>
        public const int MAX_LENGTH_DEFAULT = 100;
        //////// READ-ONLY AND CONSTANT FIELDS ////////



        //////// FIELDS ////////
        private bool m_IsDisposed;
        /// <summary>
        /// Oldest element at First, newest at Last; trimming past MaxLength drops and disposes from
        /// First, so the oldest history goes first.
        /// </summary>
        private LinkedList<IUndoRedoElement> m_Undo;
        /// <summary>
        /// Cached so the setter raises a property change only when the value actually flips, not on
        /// every push or pop.
        /// </summary>
        private bool m_CanUndo;
        /// <summary>
        /// The element undone most recently sits at First, so Redo takes from First and trimming
        /// drops the oldest undone elements from Last.
        /// </summary>
        private LinkedList<IUndoRedoElement> m_Redo;
        private bool m_CanRedo;
        private int m_MaxLength;
        //////// STATIC FIELDS ////////



        //////// EVENTS ////////



        //////// PROPERTIES ////////
        /// <summary>
        ///     Gets whether the history has undo elements. 
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return m_CanUndo;
            }
            private set
            {
                if (m_CanUndo != value)
                {
                    m_CanUndo = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        ///     Gets whether the history has redo elements. 
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return m_CanRedo;
            }
            private set
            {
                if (m_CanRedo != value)
                {
                    m_CanRedo = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        ///     Gets or sets the maximum number of undo - redo elements. 
        /// </summary>
        public int MaxLength
        {
            get
            {
                return m_MaxLength;
            }
            set
            {
                // Zero or less is rejected because the cut loops below would then empty both lists
                // on every push.
                if (value <= 0)
                {
                    throw new PropertyAssignmentException(value, nameof(MaxLength));
                }
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(UndoRedoHistory));
                }

                if (m_MaxLength != value)
                {
                    m_MaxLength = value;
                    RaisePropertyChangedEvent();
                    // Undo and redo together must fit the new cap, and redo keeps its elements
                    // first. With MaxLength 10 and 4 redo elements, undo is cut to 6. With 12 redo
                    // elements, undo is cut to 0 and redo to 10.
                    CutUndoTo(Math.Max(0, m_MaxLength - m_Redo.Count));
                    CutRedoTo(m_MaxLength);
                }
            }
        }



        //////// INDEXERS ////////




        //////// CONSTRUCTORS, INITIALIZERS, FINALIZERS ////////
        /// <summary> 
        ///     Refer to <inheritdoc cref="UndoRedoHistory"/> class for details.
        /// </summary>
        /// <param name="max">
        ///     <inheritdoc cref="MaxLength" path="/value/node()"/>
        /// </param>
        public UndoRedoHistory(int max = MAX_LENGTH_DEFAULT)
        {
            if (max <= 0)
            {
                throw new ParameterException(nameof(max), max);
            }

            // The flags start false directly, because the setters would raise property changes
            // during construction.
            m_IsDisposed = false;
            m_Undo = new LinkedList<IUndoRedoElement>();
            m_CanUndo = false;
            m_Redo = new LinkedList<IUndoRedoElement>();
            m_CanRedo = false;
            m_MaxLength = max;
        }

        /// <summary>
        ///     Dispose the instance by freeing all references and deleting operation history items.
        /// </summary>
        public void Dispose()
        {
            if(!m_IsDisposed)
            {
                // Cutting to zero disposes every stored element before the lists are dropped. The
                // flag is set last, so a second Dispose call does nothing.
                CutUndoTo(0);
                m_Undo = null;
                CutRedoTo(0);
                m_Redo = null;

                m_IsDisposed = true;
            }
        }



        //////// PRIVATE OR INTERNAL METHODS ////////



        //////// PUBLIC METHODS ////////
        /// <summary>
        ///     Performs an operation and registers an element to the undo - redo history. 
        /// </summary>
        /// <param name="element">
        ///     Element of the undo - redo history.
        /// </param>
        public void Do(IUndoRedoElement element)
        {
            // Null is rejected here, which is why the pop helpers can treat a null result as
            // meaning the history is empty.
            if (element == null)
            {
                throw new ParameterException(nameof(element), element);
            }
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            // Register the operation and then perform it.
            PushToUndo(element);
            // A new operation invalidates the redo branch, and those elements are disposed. This
            // happens before element.Do runs, so if Do throws, the element stays in the undo
            // history and the redo elements are already gone.
            CutRedoTo(0);
            // Failures are wrapped in RuntimeException so callers catch one type. Exceptions that
            // are already RuntimeException pass through unwrapped.
            try
            {
                element.Do();
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuntimeException("An error occurred while performing operation.", ex);
            }
        }

        /// <summary>
        ///     Performs the last undo operation.
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            // Pops the last element away form the history.
            if (TryPopFromUndo(out IUndoRedoElement element))
            {
                // Push the element away to the redo history and then undo it.
                PushToRedo(element);
                // The element is moved to redo before Undo runs, so a failing Undo still leaves it
                // in the redo history.
                try
                {
                    element.Undo();
                }
                catch (RuntimeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new RuntimeException("An error occurred while performing operation.", ex);
                }
            }
        }

        /// <summary>
        ///     Performs all the undo operations.
        /// </summary>
        public void Backward()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            // Ends when the undo list is empty. Undo always removes one element, so the loop
            // cannot spin unless an exception escapes.
            while (CanUndo)
            {
                Undo();
            }
        }

        /// <summary>
        ///     Performs the last redo operation. 
        /// </summary>
        public void Redo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            // Pops the last element away form the history.
            if (TryPopFromRedo(out IUndoRedoElement element))
            {
                // Push the element away to the undo history and then apply it.
                PushToUndo(element);
                // As in Undo, the element is moved back to the undo history before it is
                // re-applied, so a failure leaves it on the undo side.
                try
                {
                    element.Do();
                }
                catch (RuntimeException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new RuntimeException("An error occurred while performing operation.", ex);
                }
            }
        }

        /// <summary>
        ///     Performs all the redo operations.
        /// </summary>
        public void Forward()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            // Stops once redo is empty. Each Redo call moves exactly one element to undo, where it
            // may be trimmed by MaxLength.
            while (CanRedo)
            {
                Redo();
            }
        }

        /// <summary>
        ///     Resets the history by deleting all the undo - redo elements.
        /// </summary>
        public void Reset()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(UndoRedoHistory));
            }

            CutUndoTo(0);
            CutRedoTo(0);
        }

        private void PushToUndo(IUndoRedoElement element)
        {
            // Pushes the element away into the history.
            m_Undo.AddLast(element);
            // Trimming after the add keeps undo within MaxLength. The oldest element is disposed,
            // and the new one is never the one dropped.
            CutUndoTo(m_MaxLength);
        }

        private bool TryPopFromUndo(out IUndoRedoElement element)
        {
            // Pops the element away from the history.
            if (m_CanUndo)
            {
                element = m_Undo.Last.Value;
                m_Undo.RemoveLast();
                // Refreshing the flag here makes CanUndo false as soon as the last element is
                // popped, which ends the Backward loop.
                UpdateCanUndo();
            }
            else
            {
                element = null;
            }
            return element != null;
        }

        private void CutUndoTo(int length)
        {
            // The loop does nothing when the list is already within the length. UpdateCanUndo
            // still runs so the flag matches the count.
            while (length < m_Undo.Count)
            {
                m_Undo.First.Value.Dispose();
                m_Undo.RemoveFirst();
            }
            UpdateCanUndo();
        }

        private void UpdateCanUndo()
        {
            CanUndo = m_Undo.Count != 0;
        }

        private void PushToRedo(IUndoRedoElement element)
        {
            // Pushes the element away into the history.
            m_Redo.AddFirst(element);
            // Redo is capped on its own as well, so repeated Undo calls can hold at most MaxLength
            // redo elements.
            CutRedoTo(m_MaxLength);
        }

        private bool TryPopFromRedo(out IUndoRedoElement element)
        {
            // Pops the element away from the history.
            if (m_CanRedo)
            {
                element = m_Redo.First.Value;
                m_Redo.RemoveFirst();
                UpdateCanRedo();
            }
            else
            {
                element = null;
            }
            return element != null;
        }

        private void CutRedoTo(int length)
        {
            while (length < m_Redo.Count)
            {
                // The far end of redo holds the oldest undone elements, so those are the ones
                // disposed and dropped.
                m_Redo.Last.Value.Dispose();
                m_Redo.RemoveLast();
            }
            UpdateCanRedo();
        }

        private void UpdateCanRedo()
        {
            CanRedo = m_Redo.Count != 0;
        }

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(m_IsDisposed ? "Disposed" : $"{m_Undo.Count} + {m_Redo.Count} action(s).", newLine: true);
        }
    }
}
