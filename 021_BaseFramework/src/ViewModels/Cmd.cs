using System;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Exceptions;

namespace BaseFramework.ViewModels
{
    /// <summary>
    /// Factory for ICommand instances that wrap plain delegates. A command that throws once from
    /// its condition or operation is marked bad and stays disabled for its lifetime.
    /// </summary>
    public static class Cmd
    {
        public delegate void Operation();
        public delegate void Operation<TContext>(TContext parameters);
        public delegate bool Condition();
        public delegate bool Condition<TContext>(TContext parameters);

        /// <summary>
        /// A command that does nothing and can always execute, for bindings that need a command.
        /// </summary>
        public static readonly ICommand Empty = Create(() => { });

        /// <summary>
        /// A command that does nothing and can never execute: its control shows disabled.
        /// </summary>
        public static readonly ICommand EmptyDisabled = Create(() => { }, () => false);

        /// <summary>
        /// A command whose binding parameter is ignored; with no condition it can always execute.
        /// </summary>
        public static ICommand Create(Operation operation, Condition condition = null)
        {
            if (operation == null)
                throw new ParameterException(nameof(operation), operation);
            return new Command<object>(parameters => operation(),
                condition == null ? (Condition<object>)null : parameters => condition());
        }

        /// <summary>
        /// A command taking a binding parameter of type TContext; a null parameter is passed on as
        /// default(TContext), a parameter of another type throws and disables the command.
        /// </summary>
        public static ICommand Create<TContext>(Operation<TContext> operation, Condition<TContext> condition = null)
        {
            if (operation == null)
                throw new ParameterException(nameof(operation), operation);
            return new Command<TContext>(operation, condition);
        }

        /// <summary>
        /// Makes WPF ask every command again whether it can execute. Marshalled to the UI
        /// dispatcher so worker threads may call it; does nothing with no WPF Application.
        /// </summary>
        public static void RaiseCanExecuteChangedEvent()
        {
            Application.Current?.Dispatcher.Invoke(CommandManager.InvalidateRequerySuggested);
        }

        private class Command<TContext> : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                // CommandManager holds these handlers weakly, so subscribers keep their own
                // reference.
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public Command(Operation<TContext> operation, Condition<TContext> condition)
            {
                m_Operation = operation;
                m_Condition = condition;
            }

            public bool CanExecute(object parameters)
            {
                if (m_IsBadCommand)
                    return false;
                try
                {
                    return m_Condition == null || m_Condition(GetContext(parameters));
                }
                catch (Exception)
                {
                    m_IsBadCommand = true;
                    throw;
                }
            }

            public void Execute(object parameters)
            {
                if (m_IsBadCommand)
                    return;
                try
                {
                    m_Operation(GetContext(parameters));
                }
                catch (Exception)
                {
                    m_IsBadCommand = true;
                    throw;
                }
            }

            private static TContext GetContext(object parameters)
            {
                if (parameters is TContext context)
                    return context;
                if (parameters == null)
                    return default(TContext);
                throw new ParameterException(nameof(parameters), parameters);
            }

            private readonly Operation<TContext> m_Operation;
            private readonly Condition<TContext> m_Condition;
            private bool m_IsBadCommand;
        }
    }
}
