/*
 * Adapts two async delegates to the offline activation context interface, rejecting either
 * delegate when null, and closes a dialog by setting its WPF DialogResult.
 */
using LorlaTo.Core.Activation;

using System;
using System.Threading.Tasks;
using System.Windows;

using BaseFramework.Exceptions;


namespace LorlaTo.ViewModels
{
    public sealed class ActivationOfflineViewModelContext : IActivationOfflineViewModelContext
    {
        private readonly Func<Key, Task> m_SaveRequest;
        private readonly Func<Task<Boolean>> m_ActivateUsingResponse;


        public ActivationOfflineViewModelContext(Func<Key, Task> saveRequest, Func<Task<Boolean>> activateUsingResponse)
        {
            if(saveRequest == null)
                throw new ParameterException(nameof(saveRequest), saveRequest);
            if(activateUsingResponse == null)
                throw new ParameterException(nameof(activateUsingResponse), activateUsingResponse);

            m_SaveRequest = saveRequest;
            m_ActivateUsingResponse = activateUsingResponse;
        }


        public Task SaveRequest(Key key) => m_SaveRequest(key);
        public Task<Boolean> ActivateUsingResponse() => m_ActivateUsingResponse();
        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog and becomes its return
        /// value; on a window not shown as a dialog it throws.
        /// </summary>
        public void Close(Window window, Boolean result) => window.DialogResult = result;
    }
}
