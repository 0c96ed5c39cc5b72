/*
 * Wraps an action and an optional predicate as a WPF ICommand. Whether it is enabled is re-checked
 * through CommandManager's global RequerySuggested event, which InvalidateCommands raises on
 * demand.
 */
using System;
using System.Windows.Input;

namespace LorlaTo.Deployment.ViewModels
{
    public class Command : ICommand
    {
        private readonly Action<object> Action;

        private readonly Predicate<object> Condition;

        public Command(Action<object> action, Predicate<object> condition = null)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action), "The value of the parameter is null.");
            }

            Action = action;
            Condition = condition;
        }

        public bool CanExecute(object parameter)
        {
            try
            {
                // A null condition means the command is always enabled; otherwise the predicate
                // decides.
                return Condition?.Invoke(parameter) ?? true;
            }
            catch (Exception)
            {}

            // Reached only when the predicate throws, which disables the command.
            return false;
        }
        
        public void Execute(object parameter)
        {
            try
            {
                // Exceptions thrown by the action are caught and discarded, so Execute returns
                // normally.
                Action(parameter);
            }
            catch (Exception)
            {}
        }

        public static void InvalidateCommands()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Handlers go to CommandManager rather than being stored here, so any requery notifies the
        /// subscribers of every Command.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
