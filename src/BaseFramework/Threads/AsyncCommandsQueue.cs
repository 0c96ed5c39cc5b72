/*
 * Runs delegates one at a time, in the order they were enqueued, on a single background thread.
 * Enqueue adds a command under m_SyncRoot and pulses; Run dequeues a command and releases the lock
 * while it runs. When the queue is empty, Run clears m_IsBusy and pulses all waiters, so Wait
 * returns once the queue is empty and the worker is idle. Exceptions from commands are reported
 * through UnhandledExceptionCaught. Dispose interrupts the worker, which drops pending commands
 * and wakes any waiters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Threads
{
	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class AsyncCommandsQueue : IDisposable
	{
		private bool m_IsDisposed;
		private Thread m_Thread;

		private readonly Queue<Command> m_Commands;
		private readonly object m_SyncRoot;
		private bool m_IsBusy;

		public int Count
		{
			get
			{
				try
				{
					Monitor.Enter(m_SyncRoot);

					return (m_Commands.Count);
				}
				finally
				{
					Monitor.Exit(m_SyncRoot);
				}
			}
		}

		public event UnhandledExceptionEventHandler UnhandledExceptionCaught;

		#region Constructor

		public AsyncCommandsQueue(string name = "AsyncCommandsQueue")
		{
			if (name == null)
				throw new ParameterException(nameof(name), name);

			m_IsDisposed = false;

			m_Thread = new Thread(Run)
			{
				Name = name,
				IsBackground = true,
			};

			m_Commands = new Queue<Command>(5);
			m_SyncRoot = new object();
			// Wait blocks until the worker has started and reached its idle state at least once.
			m_IsBusy = true;

			m_Thread.Start();
		}
		#endregion

		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				// The interrupt raises ThreadInterruptedException in the worker when it next
				// blocks, which ends Run.
				m_Thread.Interrupt();
				m_Thread = null;

				m_IsDisposed = true;
			}
		}

		public void Enqueue(Delegate operation, params object[] args)
		{
			if (operation == null)
				throw new ParameterException(nameof(operation), operation);

			if (args == null)
				throw new ParameterException(nameof(args), args);

			if (m_IsDisposed)
				throw new ObjectDisposedException("AsyncCommandsQueue");

			try
			{
				Monitor.Enter(m_SyncRoot);

				m_Commands.Enqueue(new Command(operation, args));

				// If the worker is running a command, the pulse has no effect, but the loop sees
				// the new item at its next Count check.
				Monitor.Pulse(m_SyncRoot);
			}
			finally
			{
				Monitor.Exit(m_SyncRoot);
			}
		}

		public void Wait()
		{
			if (m_IsDisposed)
				throw new ObjectDisposedException("AsyncCommandsQueue");

			try
			{
				Monitor.Enter(m_SyncRoot);

				// Checked again after every wake-up, because unrelated pulses also wake this
				// thread.
				while (m_Commands.Count != 0 || m_IsBusy)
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

				for (; ; )
				{
					if (m_Commands.Count == 0)
					{
						m_IsBusy = false;

						Monitor.PulseAll(m_SyncRoot);
						// Monitor.Wait releases the lock while the worker is idle, which lets
						// Enqueue and Wait proceed.
						Monitor.Wait(m_SyncRoot);

						m_IsBusy = true;
					}
					else
					{
						var command = m_Commands.Dequeue();

						// The lock is released while the command runs, so Enqueue, Count and Wait
						// are not held up by a slow command.
						Monitor.Exit(m_SyncRoot);

						try
						{
							// DynamicInvoke wraps an exception thrown by the delegate in
							// TargetInvocationException, so the catch checks InnerException.
							command.Run();
						}
						catch (Exception ex)
						{
							// Dispose's interrupt landing inside the command ends the worker too.
							if (ex.InnerException is ThreadInterruptedException)
								throw ex.InnerException;

							// The worker keeps running after it reports the exception.
							OnUnhandledExceptionCaught(new UnhandledExceptionEventArgs(ex));
						}

						Monitor.Enter(m_SyncRoot);
					}
				}
			}
			catch (ThreadInterruptedException)
			{
				// The interrupt can arrive while the lock is released during a command, and the
				// finally's Exit needs the lock held.
				if (!Monitor.IsEntered(m_SyncRoot))
					Monitor.Enter(m_SyncRoot);

				m_Commands.Clear();
				// Clearing the queue and m_IsBusy lets every blocked Wait caller return.
				m_IsBusy = false;

				Monitor.PulseAll(m_SyncRoot);
			}
			finally
			{
				Monitor.Exit(m_SyncRoot);
			}
		}

		private void OnUnhandledExceptionCaught(UnhandledExceptionEventArgs args)
		{
			try
			{
				// Handlers run on the worker thread; exceptions they throw are swallowed so the
				// worker survives.
				UnhandledExceptionCaught?.Invoke(this, args);
			}
			catch (Exception)
			{
			}
		}

		private string GetDebuggerDisplay()
		{
			return (this.GetDebugName());
		}

		[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
		private sealed class Command
		{
			private readonly Delegate m_Operation;
			private readonly object[] m_Args;

			public Command(Delegate operation, object[] args)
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
				// If the arguments do not match the delegate's parameters, DynamicInvoke throws
				// and the exception is reported as unhandled.
				m_Operation.DynamicInvoke(m_Args);
			}

			private string GetDebuggerDisplay()
			{
				// Example: "[Command: has 2 argument(s)]".
				return (this.GetDebugName()
					.And(String.Format("has {0} argument(s)", m_Args.Length), assert: true));
			}
		}
	}

	[System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class UnhandledExceptionEventArgs : EventArgs
	{
		private readonly Exception m_UnhandledException;

		public Exception UnhandledException
		{
			get { return (m_UnhandledException); }
		}

		public UnhandledExceptionEventArgs(Exception exception)
		{
			if (exception == null)
				throw new ParameterException(nameof(exception), exception);

			m_UnhandledException = exception;
		}

		private string GetDebuggerDisplay()
		{
			// Example: "[UnhandledExceptionEventArgs: UnhandledException =
			// InvalidOperationException]".
			return (this.GetDebugName()
				.AndNamed("UnhandledException", UnhandledException.GetType().Name, assert: true));
		}
	}
	#region Delegates

	public delegate void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs args);
	#endregion
}
