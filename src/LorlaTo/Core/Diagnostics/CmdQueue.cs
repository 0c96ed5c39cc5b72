/*
 * Runs queued actions one at a time, in the order they were added, on a single background thread.
 * Enqueue wraps an action, adds it to the queue and signals the shared monitor. Run, the thread
 * body, takes each action off the queue and releases the lock while it executes. When the queue is
 * empty, Run marks itself idle and sleeps on the monitor. Wait blocks the caller until the queue
 * is empty and the performer is idle. Dispose interrupts the thread, which drops any pending
 * actions and releases waiting callers.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorlaTo.Core.Diagnostics
{
    sealed class CmdQueue : IDisposable
    {
        private bool m_IsDisposed;

        private Thread m_Performer;
        /// <summary>
        /// Guarded by m_SyncRoot: every access in this class takes that lock first.
        /// </summary>
        private Queue<ICmd> m_Cmds;
        private object m_SyncRoot;

        /// <summary>
        /// True while the performer is running an action or has not yet found the queue empty. Wait
        /// relies on it so it does not return while the last dequeued action is still executing.
        /// </summary>
        private bool m_IsBusy;

        /// <summary>
        /// The value is read under the lock but is only a snapshot, and it may change as soon as
        /// the lock is released.
        /// </summary>
        public int Count
        {
            get
            {
                try
                {
                    Monitor.Enter(this.m_SyncRoot);
                    return m_Cmds.Count;
                }
                finally
                {
                    Monitor.Exit(this.m_SyncRoot);
                }
            }
        }

        public CmdQueue()
        {
            m_IsDisposed = false;

            m_Performer = new Thread(this.Run);
            m_Performer.Name = "CmdQueuePerformer";
            m_Performer.IsBackground = true;

            // The value is an initial capacity only, and the queue grows as more actions are
            // added.
            m_Cmds = new Queue<ICmd>(5);
            m_SyncRoot = new object();

            // Set before the thread starts, so a Wait called right after construction blocks until
            // the performer reaches the empty queue instead of seeing a false default.
            m_IsBusy = true;
            m_Performer.Start();
        }

        /// <summary>
        /// Only interrupts the thread and does not join it, so an action may still be running when
        /// Dispose returns. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The performer gets a ThreadInterruptedException when it is blocked on the
                // monitor, or the next time it blocks, which ends Run.
                m_Performer.Interrupt();
                m_Performer = null;

                m_IsDisposed = true;
            }
        }

        public void Enqueue(Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action", "The parameter value is null.");

            try
            {
                Monitor.Enter(this.m_SyncRoot);

                // Wrapping the action lets both Enqueue overloads share one queue of ICmd.
                ICmd cmd = new Cmd(action);
                m_Cmds.Enqueue(cmd);

                Monitor.Pulse(this.m_SyncRoot);
            }
            finally
            {
                Monitor.Exit(this.m_SyncRoot);
            }
        }

        public void Enqueue<T>(Action<T> action, T argument)
        {
            if (action == null)
                throw new ArgumentNullException("action", "The parameter value is null.");

            try
            {
                Monitor.Enter(this.m_SyncRoot);

                // The argument is stored now, so the action later receives the value passed at
                // enqueue time, not any later value of the caller's variable.
                ICmd cmd = new Cmd<T>(action, argument);
                m_Cmds.Enqueue(cmd);

                Monitor.Pulse(this.m_SyncRoot);
            }
            finally
            {
                Monitor.Exit(this.m_SyncRoot);
            }
        }

        public void Wait()
        {
            try
            {
                Monitor.Enter(this.m_SyncRoot);

                // Both conditions are needed because the queue can be empty while the last
                // dequeued action is still running. For example, with three actions queued, Wait
                // returns only after the third has finished and Run has cleared m_IsBusy and
                // pulsed.
                while (0 < m_Cmds.Count || m_IsBusy)
                {
                    Monitor.Wait(this.m_SyncRoot);
                }
            }
            finally
            {
                Monitor.Exit(this.m_SyncRoot);
            }
        }

        private void Run()
        {
            try
            {
                Monitor.Enter(this.m_SyncRoot);

                for (;;)
                {
                    // On an empty queue, mark idle and wake every Wait caller with PulseAll, then
                    // release the lock and sleep until signalled. On waking, the performer counts
                    // as busy again.
                    if (m_Cmds.Count == 0)
                    {
                        m_IsBusy = false;
                        Monitor.PulseAll(this.m_SyncRoot);

                        Monitor.Wait(this.m_SyncRoot);

                        m_IsBusy = true;
                    }
                    else
                    {
                        ICmd cmd = m_Cmds.Dequeue();

                        // The lock is released while the action runs, so Enqueue, Count and Wait
                        // are not held up by long actions.
                        Monitor.Exit(this.m_SyncRoot);

                        // An interrupt must escape so the loop ends. Any other exception from an
                        // action is discarded, so one failing action does not stop the queue.
                        try
                        {
                            cmd.Do();
                        }
                        catch (ThreadInterruptedException)
                        {
                            throw;
                        }
                        catch
                        {
                        }

                        // Retaken before the loop checks the queue again.
                        Monitor.Enter(this.m_SyncRoot);
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                // The lock is taken back if the interrupt came while waiting for it; callers of
                // Wait are released, as nothing more will run.
                if (!Monitor.IsEntered(this.m_SyncRoot))
                    Monitor.Enter(this.m_SyncRoot);
                m_Cmds.Clear();
                m_IsBusy = false;
                Monitor.PulseAll(this.m_SyncRoot);
                return;
            }
            finally
            {
                Monitor.Exit(this.m_SyncRoot);
            }
        }

        private interface ICmd
        {
            void Do();
        }

        /// <summary>
        /// Wraps a parameterless action. The constructor rejects null, so Do never invokes a null
        /// delegate.
        /// </summary>
        private class Cmd : ICmd
        {
            private Action m_Action;

            public Cmd(Action action)
            {
                if (action == null)
                    throw new ArgumentNullException("action", "The parameter value is null.");

                m_Action = action;
            }

            public void Do()
            {
                m_Action.Invoke();
            }
        }

        private class Cmd<T> : ICmd
        {
            private Action<T> m_Action;
            private T m_Argument;

            public Cmd(Action<T> action, T argument)
            {
                if (action == null)
                    throw new ArgumentNullException("action", "The parameter value is null.");

                m_Action = action;
                m_Argument = argument;
            }

            public void Do()
            {
                m_Action.Invoke(m_Argument);
            }
        }
    }
}
