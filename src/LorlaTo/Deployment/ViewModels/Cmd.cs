/*
 * Wraps an action and an optional predicate as a WPF ICommand. CanExecute runs the predicate, or
 * reports true when there is none, and Execute runs the action. CanExecuteChanged forwards to
 * CommandManager.RequerySuggested, so InvalidateCommands makes WPF query every bound command
 * again.
 */
using System;
using System.Windows.Input;

namespace LorlaTo.Deployment.ViewModels
{
	public class Cmd : ICommand
	{
		#region Ctor(s)

		public Cmd(Action<Object> action, Predicate<Object> predicate = null)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action), "The value of the parameter is null.");
			}

			this.Action = action;
			this.Condition = predicate;
		}

		#endregion

		#region Properties

		private Action<Object> Action;
		private Predicate<Object> Condition;

		#endregion

		#region Methods

		public Boolean CanExecute(Object parameter)
		{
			try
			{
				// A predicate that throws makes the command report false instead of passing the
				// exception on.
				return (Boolean)(this.Condition?.Invoke(parameter) ?? true);
			}

			catch (Exception)
			{
				return false;
			}
		}

		public void Execute(Object parameter)
		{
			try
			{
				this.Action(parameter);
			}

			catch (Exception)
			{
			}
		}

		public static void InvalidateCommands()
		{
			CommandManager.InvalidateRequerySuggested();
		}

		#endregion

		#region ICommand Event(s)

		public event EventHandler CanExecuteChanged
		{
			add
			{
				CommandManager.RequerySuggested += value;
			}

			remove
			{
				CommandManager.RequerySuggested -= value;
			}
		}

		#endregion

	}
}
