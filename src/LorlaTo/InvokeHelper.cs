/*
 * Runs a delegate on the thread that owns a Windows Forms control, by way of Control.Invoke.
 * Invoke blocks the caller until the delegate finishes and then returns its return value. Failures
 * are logged through App.Debug and rethrown as RuntimeException.
 */
using System;
using System.Windows.Forms;
using BaseFramework.Diagnostics;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo {
    /// <summary>
    /// The component that simplifies the ("delegate") operations performed in a UI thread.
    /// </summary>
    public static class InvokeHelper {
        public static object InvokeOperation(this Control control, Delegate operation, params object[] parameters) {
            if (control == null) {
                throw new ParameterException("control", control);
            }

            if (operation == null) {
                throw new ParameterException("operation", operation);
            }

            // Routing through InvokeOperationInternal means the logging and wrapping happen on the
            // control's thread. The parameters array is passed through as a single argument.
            return control.Invoke(new Func<Delegate, object[], object>(InvokeOperationInternal), operation, parameters);
        }

        private static object InvokeOperationInternal(Delegate operation, params object[] parameters) {
            try {
                return operation.DynamicInvoke(parameters);
            } catch (Exception e) {
                // DynamicInvoke wraps exceptions thrown by the target in
                // TargetInvocationException, so that wrapper is what gets logged and wrapped here.
                App.Debug.Log(ImportanceType.Error, e);
                throw new RuntimeException(e);
            }
        }
    }
}
