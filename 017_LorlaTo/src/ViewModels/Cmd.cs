/*
 * Builds WPF ICommand objects from plain delegates: Create checks the operation and wraps it, with
 * an optional condition, in a private Command or Command<TContext>. Both wrappers hook
 * CanExecuteChanged to CommandManager.RequerySuggested, so bound controls ask CanExecute again
 * whenever WPF requeries, and RaiseCanExecuteChangedEvent forces such a requery on the UI
 * dispatcher. Each wrapper keeps one flag that latches once its condition or operation throws.
 * After that the command reports that it cannot execute and ignores Execute, while the exception
 * itself is still rethrown unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;

namespace BaseFramework.ViewModels
{
    public static class Cmd
    {
        /// <summary>
        /// The parameterless delegates ignore the command parameter that WPF passes, while the
        /// generic ones receive it cast to TContext.
        /// </summary>
        public delegate void Operation();
        public delegate void Operation<TContext>(TContext parameters);
        public delegate bool Condition();
        public delegate bool Condition<TContext>(TContext parameters);

        /// <summary>
        /// This command is always executable and does nothing, because its condition is null and a
        /// null condition makes CanExecute return true.
        /// </summary>
        public static readonly ICommand Empty = Create(() => { });

        /// <summary>
        /// A command that does nothing and can never execute: its control shows disabled.
        /// </summary>
        public static readonly ICommand EmptyDisabled = Create(() => { }, () => false);

        /// <summary>
        /// A null condition means the command is always enabled. A null operation throws
        /// ParameterException before any command is built.
        /// </summary>
        public static ICommand Create(Operation operation, Condition condition = null)
        {
            if (operation == null)
                throw new ParameterException("operation", operation);
            return new Command(operation, condition);
        }

        /// <summary>
        /// The returned command checks the WPF parameter against TContext on every CanExecute and
        /// Execute call, not once here.
        /// </summary>
        public static ICommand Create<TContext>(Operation<TContext> operation, Condition<TContext> condition = null)
        {
            if (operation == null)
                throw new ParameterException("operation", operation);
            return new Command<TContext>(operation, condition);
        }

        /// <summary>
        /// Invoke runs synchronously on the UI thread and makes CommandManager raise
        /// RequerySuggested, which reaches every command created here through its
        /// CanExecuteChanged. When there is no current Application, the call does nothing.
        /// </summary>
        public static void RaiseCanExecuteChangedEvent()
        {
            Application.Current?.Dispatcher.Invoke(CommandManager.InvalidateRequerySuggested);
        }

        private class Command : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public Command(Operation operation, Condition condition = null)
            {
                if (operation == null)
                    throw new ParameterException("operation", operation);
                m_Operation = operation;
                m_Condition = condition;
                m_IsBadCommand = false;
            }

            public bool CanExecute(object parameters)
            {
                var result = false;
                // Once the flag is set, the condition is no longer called and the result stays
                // false, so a bound control stays disabled.
                if (!m_IsBadCommand)
                {
                    try
                    {
                        result = m_Condition == null || m_Condition();
                    }
                    catch (Exception)
                    {
                        // The flag is latched before rethrowing, so a condition that failed once
                        // is never evaluated again, yet the caller still sees the original
                        // exception.
                        m_IsBadCommand = true;
                        throw;
                    }
                }
                return result;
            }

            public void Execute(object parameters)
            {
                // Execute does not consult the condition. It relies on the caller having checked
                // CanExecute, and after a failure it returns without doing anything.
                if (!m_IsBadCommand)
                {
                    try
                    {
                        m_Operation();
                    }
                    catch (Exception)
                    {
                        m_IsBadCommand = true;
                        throw;
                    }
                }
            }

            private readonly Operation m_Operation;
            private readonly Condition m_Condition;
            private bool m_IsBadCommand;
        }

        private class Command<TContext> : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public Command(Operation<TContext> operation, Condition<TContext> condition = null)
            {
                if (operation == null)
                    throw new ParameterException("operation", operation);
                m_Operation = operation;
                m_Condition = condition;
                m_IsBadCommand = false;
            }

            public bool CanExecute(object parameters)
            {
                var result = false;
                if (!m_IsBadCommand)
                {
                    try
                    {
                        if (m_Condition == null)
                        {
                            result = true;
                        }
                        else
                        {
                            // A parameter of the wrong type counts as a failure: its
                            // ParameterException is thrown inside the try, so it also marks the
                            // command bad. For example, with TContext int, a boxed 5 passes 5 and
                            // null passes default 0, but the string "5" throws and latches the
                            // flag.
                            if (parameters is TContext context)
                                result = m_Condition(context);
                            else if (parameters == null)
                                result = m_Condition(default(TContext));
                            else
                                throw new ParameterException("parameters", parameters);
                        }
                    }
                    catch (Exception)
                    {
                        m_IsBadCommand = true;
                        throw;
                    }
                }
                return result;
            }

            public void Execute(object parameters)
            {
                if (!m_IsBadCommand)
                {
                    try
                    {
                        // The same parameter rule as CanExecute applies here, even when no
                        // condition was given.
                        if (parameters is TContext context)
                            m_Operation(context);
                        else if (parameters == null)
                            m_Operation(default(TContext));
                        else
                            throw new ParameterException("parameters", parameters);
                    }
                    catch (Exception)
                    {
                        m_IsBadCommand = true;
                        throw;
                    }
                }
            }

            private readonly Operation<TContext> m_Operation;
            private readonly Condition<TContext> m_Condition;
            private bool m_IsBadCommand;
        }
    }
}
