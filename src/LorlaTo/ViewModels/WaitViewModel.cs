using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shell;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Encapsulates the result of a time-consuming operation.
    /// </summary>
    /// <remarks>
    /// Instances of this class are created during long-running modal operation completion.
    /// </remarks>
    public class WaitResult
    {
        private readonly Object m_Result;
        private readonly Boolean m_IsOperationCancelled;
        private readonly Boolean m_IsOperationFailed;
        private readonly Exception m_OperationFailureDetails;

        /// <summary>
        /// Gets a result of an operation.
        /// </summary>
        /// <value>
        /// A result object.
        /// </value>
        /// <remarks>
        /// Object can be null if operation has no result, cancelled or unexpected exception occurred.
        /// </remarks>
        public Object Result => m_Result;

        /// <summary>
        /// Gets a is operation cancelled.
        /// </summary>
        /// <value>
        /// A cancellation status.
        /// </value>
        /// <remarks>
        /// True if operation was cancelled by user.
        /// </remarks>
        public Boolean IsOperationCancelled => m_IsOperationCancelled;

        /// <summary>
        /// Gets a is an operation has failed.
        /// </summary>
        /// <value>
        /// A failure status.
        /// </value>
        /// <remarks>
        /// True if an exception occurred during operation perfomance.
        /// </remarks>
        public Boolean IsOperationFailed => m_IsOperationFailed;

        /// <summary>
        /// Gets an operation failure details.
        /// </summary>
        /// <value>
        /// An exception data.
        /// </value>
        /// <remarks>
        /// Instance can be null if no failure occurred during operation perfomance.
        /// </remarks>
        public Exception OperationFailureDetails => m_OperationFailureDetails;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitResult"/> class.
        /// </summary>
        /// <param name="result">An operation result or null if no result is expected.</param>
        /// <param name="cancelled">True if operation was cancelled by user.</param>
        /// <param name="failed">True if an exception occurred during operation perfomance.</param>
        /// <param name="exception">An exception data or null.</param>
        public WaitResult(Object result, Boolean cancelled, Boolean failed, Exception exception = null)
        {
            m_Result = result;
            m_IsOperationCancelled = cancelled;
            m_IsOperationFailed = failed;
            m_OperationFailureDetails = exception;
        }
    }

    /// <summary>
    /// Encapsulates controls and logic for time-consuming modal operations.
    /// </summary>
    /// <remarks>
    /// Instances of this class are created as arguments to <see cref="WaitWindow"/>.
    /// </remarks>
    public class WaitViewModel : ViewModel
    {
        private readonly String m_Caption;
        private String m_Message;
        private String m_Description;
        private Boolean m_IsIndeterminateProgress;
        private Double m_ProgressPercentage;
        private readonly CancellationTokenSource m_Cts;
        private readonly Delegate m_Operation;
        private readonly Func<System.Threading.Tasks.Task> m_AsyncOperation;
        private readonly Object[] m_Arguments;
        private Boolean m_IsOperationStarted;
        private WaitResult m_Result;

        /// <summary>
        /// Gets a wait caption.
        /// </summary>
        /// <value>
        /// A string.
        /// </value>
        public String Caption => m_Caption;

        /// <summary>
        /// Gets or sets a wait message.
        /// </summary>
        /// <value>
        /// A string. The default is "".
        /// </value>
        /// <remarks>
        /// <br/>
        /// Use the <see cref="Message"/> property to establish/access a wait message.
        /// <br/><br/>
        /// Always youse a fast, unsynchronized setter of that property, because setters are called from the operation thread.
        /// </remarks>
        /// <exception cref="PropertyAssignmentException"><i>value</i> is null.</exception>
        public String Message
        {
            get => m_Message;
            set
            {
                // Null is rejected so that HasMessage can compare against an empty string. Empty
                // is the value that hides the message.
                if (value == null)
                    throw new PropertyAssignmentException(value, "Message");
                else if (m_Message != value)
                {
                    // HasMessage is raised together with Message because it is derived from the
                    // same field.
                    m_Message = value;
                    RaisePropertyChangedEvent("Message");
                    RaisePropertyChangedEvent("HasMessage");
                }
            }
        }

        /// <summary>
        /// Gets a has message.
        /// </summary>
        /// <value>
        /// True if message has contents.
        /// </value>
        public Boolean HasMessage => m_Message != String.Empty;

        /// <summary>
        /// Gets or sets a wait description.
        /// </summary>
        /// <value>
        /// A string. The default is "".
        /// </value>
        /// <remarks>
        /// <br/>
        /// Use the <see cref="Description"/> property to establish/access a wait description.
        /// <br/><br/>
        /// Always youse a fast, unsynchronized setter of that property, because setters are called from the operation thread.
        /// </remarks>
        /// <exception cref="PropertyAssignmentException"><i>value</i> is null.</exception>
        public String Description
        {
            get => m_Description;
            set
            {
                // Null is rejected for the same reason as for Message: HasDescription treats only
                // an empty string as no content.
                if (value == null)
                    throw new PropertyAssignmentException(value, "Description");
                else if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                    RaisePropertyChangedEvent("HasDescription");
                }
            }
        }

        /// <summary>
        /// Gets a has description.
        /// </summary>
        /// <value>
        /// True if description has contents.
        /// </value>
        public Boolean HasDescription => m_Description != String.Empty;

        /// <summary>
        /// Gets or sets an is indeterminate progress.
        /// </summary>
        /// <value>
        /// A progress appearance type.
        /// </value>
        /// <remarks>
        /// <br/>
        /// Use the <see cref="IsIndeterminateProgress"/> property to establish/access a progress appearance type.
        /// <br/><br/>
        /// Always youse a fast, unsynchronized setter of that property, because setters are called from the operation thread.
        /// </remarks>
        public Boolean IsIndeterminateProgress
        {
            get => m_IsIndeterminateProgress;
            set
            {
                if (m_IsIndeterminateProgress != value)
                {
                    // ProgressState is derived from this flag, so it is raised as well to keep the
                    // taskbar indicator in step.
                    m_IsIndeterminateProgress = value;
                    RaisePropertyChangedEvent("IsIndeterminateProgress");
                    RaisePropertyChangedEvent("ProgressState");
                }
            }
        }

        /// <summary>
        /// Gets a progress state.
        /// </summary>
        /// <value>
        /// A shell taskbar progress state.
        /// </value>
        public TaskbarItemProgressState ProgressState => m_IsIndeterminateProgress ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.Normal;

        /// <summary>
        /// Gets or sets a progress percentage.
        /// </summary>
        /// <value>
        /// A real number in range [0; 100] inclusively.
        /// </value>
        /// <remarks>
        /// <br/>
        /// Use the <see cref="ProgressPercentage"/> property to establish/access a progress percentage.
        /// <br/><br/>
        /// Always youse a fast, unsynchronized setter of that property, because setters are called from the operation thread.
        /// </remarks>
        /// <exception cref="PropertyAssignmentException">Value is out of range [0; 100] percentage.</exception>
        public Double ProgressPercentage
        {
            get => m_ProgressPercentage;
            set
            {
                // Values below 0 or above 100 are rejected with an exception and are not clamped.
                // The operation must therefore scale its own progress into this range.
                if ((value < 0.0) || (100.0 < value))
                    throw new PropertyAssignmentException(value, "ProgressPercentage");
                else if (m_ProgressPercentage != value)
                {
                    m_ProgressPercentage = value;
                    RaisePropertyChangedEvent("ProgressPercentage");
                }
            }
        }

        /// <summary>
        /// Gets an operation start command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand BeginOperationCommand =>
            Cmd.Create
            (
                async (Window window) =>
                {
                    // A null window is ignored. The window is needed both to set DialogResult and
                    // to check for owned windows.
                    if (window != null)
                    {
                        // This is set before the first await so the CanExecute guard below stops a
                        // second start while the operation runs.
                        m_IsOperationStarted = true;

                        try
                        {
                            if (m_AsyncOperation != null)
                            {
                                // This checks for cancellation once before starting. After that,
                                // the asynchronous operation has to observe the token itself,
                                // because it is not passed in.
                                m_Cts?.Token.ThrowIfCancellationRequested();
                                await m_AsyncOperation();
                                m_Result = new WaitResult(null, false, false);
                            }
                            else
                            {
                                // The synchronous delegate runs on a pool thread. If the token is
                                // already cancelled, StartNew never runs ut and the task ends
                                // cancelled, so the catch below records the cancellation. Once ut
                                // has started, it catches its own exceptions, so only cancellation
                                // can reach this point.
                                await Task.Factory.StartNew(ut, m_Cts != null ? m_Cts.Token : CancellationToken.None);
                            }
                        }
                        catch (OperationCanceledException ex)
                        {
                            App.Debug.Log(ImportanceType.Info, ex, "An operation was cancelled.");
                            m_Result = new WaitResult(null, true, false);
                        }
                        catch (Exception ex) when (m_AsyncOperation != null)
                        {
                            us(ex);
                        }

                        // Before closing, this waits off the UI thread until the wait window owns
                        // no other windows. Setting DialogResult while a child dialog is still
                        // open would close the wait window beneath it.
                        await Task.Factory.StartNew(uu, window);

                        // The dialog result is true only when the operation neither was cancelled
                        // nor failed. By this point m_Result has been set on every path: by ut, by
                        // us, or by one of the branches above.
                        window.DialogResult = (m_Result.IsOperationCancelled == false) && (m_Result.IsOperationFailed == false);
                    }
                },
                (Window window) =>
                {
                    return (window != null) && (m_IsOperationStarted == false);
                }
            );

        /// <summary>
        /// Gets an operation cancellation command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand CancelOperationCommand =>
            Cmd.Create
            (
                () =>
                {
                    m_Cts?.Cancel();
                },
                () =>
                {
                    // Cancelling is allowed only when a token source was supplied and it has not
                    // already been cancelled. With a null source, the operation cannot be
                    // cancelled.
                    return (m_Cts != null) && (m_Cts.IsCancellationRequested == false);
                }
            );

        /// <summary>
        /// Gets a result of a time-consuming operation.
        /// </summary>
        /// <value>
        /// A result object.
        /// </value>
        public WaitResult Result => m_Result;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitViewModel"/> class.
        /// </summary>
        /// <param name="caption">A caption to display.</param>
        /// <param name="message">An initial message to display.</param>
        /// <param name="description">An initial description to display.</param>
        /// <param name="indeterminate">A progress appearance type.</param>
        /// <param name="cts">A cancellation tokens source object or null.</param>
        /// <param name="operation">An operation to perform.</param>
        /// <param name="parameters">Parameters of an operation.</param>
        /// <exception cref="ParameterException"><i>caption</i> is null or empty.</exception>
        /// <exception cref="ParameterException"><i>message</i> is null.</exception>
        /// <exception cref="ParameterException"><i>description</i> is null.</exception>
        /// <exception cref="ParameterException"><i>operation</i> is null.</exception>
        /// <exception cref="ParameterException"><i>parameters</i> is null.</exception>
        public WaitViewModel(String caption, String message, String description, Boolean indeterminate, CancellationTokenSource cts, Delegate operation, params Object[] parameters)
        {
            // An empty caption is rejected as well as null. An empty message or description is
            // allowed; it simply hides that text.
            if (String.IsNullOrEmpty(caption))
                throw new ParameterException("caption", caption);
            if (message == null)
                throw new ParameterException("message", message);
            if (description == null)
                throw new ParameterException("description", description);
            if (operation == null)
                throw new ParameterException("operation", operation);
            if (parameters == null)
                throw new ParameterException("parameters", parameters);

            m_Caption = caption;
            m_Message = message;
            m_Description = description;
            m_IsIndeterminateProgress = indeterminate;
            m_ProgressPercentage = 0.0;

            m_Cts = cts;
            m_Operation = operation;
            // The delegate constructor leaves this null, which selects the DynamicInvoke path in
            // BeginOperationCommand. The Func overload sets it after chaining here.
            m_AsyncOperation = null;
            m_Arguments = parameters;

            m_IsOperationStarted = false;
            m_Result = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitViewModel"/> class.
        /// </summary>
        /// <param name="caption">A caption to display.</param>
        /// <param name="message">An initial message to display.</param>
        /// <param name="description">An initial description to display.</param>
        /// <param name="indeterminate">A progress appearance type.</param>
        /// <param name="cts">A cancellation tokens source object or null.</param>
        /// <param name="operation">An asynchronous operation to perform.</param>
        /// <exception cref="ParameterException"><i>caption</i> is null or empty.</exception>
        /// <exception cref="ParameterException"><i>message</i> is null.</exception>
        /// <exception cref="ParameterException"><i>description</i> is null.</exception>
        /// <exception cref="ParameterException"><i>operation</i> is null.</exception>
        public WaitViewModel(String caption, String message, String description, Boolean indeterminate, CancellationTokenSource cts, Func<System.Threading.Tasks.Task> operation):
            this(caption, message, description, indeterminate, cts, operation, new Object[] { })
        {
            // The same Func was also stored in m_Operation by the chained constructor. It is this
            // field that makes BeginOperationCommand await it directly.
            m_AsyncOperation = operation;
        }

        /// <summary>
        /// Retrieves a string to display in the debugger watch windows.
        /// </summary>
        /// <returns>
        /// A string.
        /// </returns>
        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this).
                AndNamed("Caption", m_Caption, true, true).
                AndNamed("Message", m_Message, true, true).
                AndNamed("Description", m_Description, true, true);
        }

        /// <summary>
        /// This records a failed result and logs the error. It is shared by both the asynchronous
        /// and the delegate-based paths.
        /// </summary>
        private void us(Exception error)
        {
            App.Debug.Log(ImportanceType.Info, error, "An error occurred while performing operation.");
            m_Result = new WaitResult(null, false, true, error);
        }

        private void ut()
        {
            try
            {
                // The delegate's return value, which may be null, becomes the result. Arguments
                // are matched by position to the delegate's parameters.
                var r = m_Operation.DynamicInvoke(m_Arguments);
                m_Result = new WaitResult(r, false, false);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is OperationCanceledException)
            {
                App.Debug.Log(ImportanceType.Info, ex.InnerException, "An operation was cancelled.");
                m_Result = new WaitResult(null, true, false);
            }
            catch (Exception ex)
            {
                us(ex);
            }

        }

        /// <summary>
        /// This runs on a worker thread and asks the dispatcher once per second whether the window
        /// still owns windows. Callers must therefore not run it on the UI thread, or the Invoke
        /// and Sleep calls would block the dispatcher.
        /// </summary>
        internal static void uu(Object window)
        {
            // The owned-window count is read through the dispatcher because window collections can
            // only be accessed from the UI thread.
            while ((Boolean)Application.Current.Dispatcher.Invoke((Func<Window, Boolean>)delegate (Window w)
            {
                var r = w.OwnedWindows.Count > 0;
                return r;
            }, window))
            {
                Thread.Sleep(1000);
            }
        }
    }
}
