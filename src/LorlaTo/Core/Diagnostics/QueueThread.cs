/*
 * Runs queued delegates one at a time, in arrival order, on a single background thread. Enqueue
 * adds a command under m_SyncRoot and pulses. The worker loop takes one command, releases the lock
 * while running it, then locks again. The queue and m_IsBusy are shared under that lock, so Wait
 * can block until the queue is empty and the worker idle. Dispose interrupts the worker, which
 * drops pending work and releases waiters.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
	public sealed class QueueThread : IDisposable
	{
		#region Fields
		private bool m_IsDisposed;
		private Thread m_Thread;
		private readonly Queue<Cmd> m_Cmds;
		private readonly object m_SyncRoot;
		private bool m_IsBusy;
		#endregion Fields

		#region Properties
		public int Count
		{
			get
			{
				try
				{
					Monitor.Enter(m_SyncRoot);
					return m_Cmds.Count;
				}
				finally
				{
					Monitor.Exit(m_SyncRoot);
				}
			}
		}
		#endregion Properties

		#region Construction
		public QueueThread(string name = "QueueThread")
		{
			if (name == null)
				throw new ParameterException(nameof(name), name);

			m_IsDisposed = false;
			m_Thread = new Thread(new ThreadStart(Run));
			m_Thread.Name = name;
			m_Thread.IsBackground = true;
			m_Cmds = new Queue<Cmd>(5);
			m_SyncRoot = new object();
			// Starting as busy keeps a Wait issued before the worker first goes idle from
			// returning early.
			m_IsBusy = true;

			m_Thread.Start();
		}
		#endregion Construction

		#region IDisposable
		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				// Dispose only interrupts the worker; it returns without waiting for the thread to
				// finish.
				m_Thread.Interrupt();
				m_Thread = null;
				m_IsDisposed = true;
			}
		}
		#endregion IDisposable

		#region Invocation
		public void Enqueue(Delegate operation, params object[] args)
		{
			if (operation == null)
				throw new ParameterException(nameof(operation), operation);
			if (args == null)
				throw new ParameterException(nameof(args), args);

			try
			{
				Monitor.Enter(m_SyncRoot);

				Cmd cmd = new Cmd(operation, args);
				m_Cmds.Enqueue(cmd);
				Monitor.Pulse(m_SyncRoot);
			}
			finally
			{
				Monitor.Exit(m_SyncRoot);
			}
		}

		public void Wait()
		{
			try
			{
				Monitor.Enter(m_SyncRoot);

				// Loops because a wakeup alone does not mean the work is done. It returns only
				// once the queue is empty and the worker has marked itself idle.
				while (m_Cmds.Count > 0 || m_IsBusy)
					Monitor.Wait(m_SyncRoot);
			}
			finally
			{
				Monitor.Exit(m_SyncRoot);
			}
		}

		private void Run()
		{
			try
			{
				Monitor.Enter(m_SyncRoot);

				while (true)
				{
					if (m_Cmds.Count <= 0)
					{
						// Marks the worker idle and wakes every Wait caller before sleeping;
						// Monitor.Wait releases the lock while it sleeps.
						m_IsBusy = false;
						Monitor.PulseAll(m_SyncRoot);
						Monitor.Wait(m_SyncRoot);
						m_IsBusy = true;
						continue;
					}

					Cmd cmd = m_Cmds.Dequeue();
					// The lock is released during the command, so Enqueue, Count and Wait are not
					// blocked by a long operation.
					Monitor.Exit(m_SyncRoot);
					try
					{
						cmd.Run();
					}
					catch (Exception ex)
					{
						// Dispose's interrupt landing inside the command ends the worker too.
						if (ex.InnerException is ThreadInterruptedException)
							throw ex.InnerException;
					}
					finally
					{
						Monitor.Enter(m_SyncRoot);
					}
				}
			}
			catch (ThreadInterruptedException)
			{
				// Interrupt from Dispose ends the thread, whether it lands in a command, in the wait
				// or on the lock. Callers of Wait are released, as nothing more will run.
				if (!Monitor.IsEntered(m_SyncRoot))
					Monitor.Enter(m_SyncRoot);
				// Dropping pending commands and clearing the busy flag makes Wait's loop condition
				// false for every waiter.
				m_Cmds.Clear();
				m_IsBusy = false;
				Monitor.PulseAll(m_SyncRoot);
				return;
			}
			finally
			{
				// The lock may not be held here, depending on where the interrupt landed, so it is
				// released only if owned.
				if (Monitor.IsEntered(m_SyncRoot))
					Monitor.Exit(m_SyncRoot);
			}
		}
		#endregion Invocation

		#region Nested types
		/// <summary>
		/// Pairs a delegate with its argument array. DynamicInvoke checks at run time that the
		/// arguments match the delegate's parameters.
		/// </summary>
		private sealed class Cmd
		{
			private readonly Delegate m_Operation;
			private readonly object[] m_Args;

			public Cmd(Delegate operation, object[] args)
			{
				if (operation == null)
					throw new ParameterException(nameof(operation), operation);
				if (args == null)
					throw new ParameterException(nameof(args), args);

				m_Operation = operation;
				m_Args = args;
			}

			public void Run()
			{
				m_Operation.DynamicInvoke(m_Args);
			}
		}
		#endregion Nested types
	}
}
