/*
 * Drives the offline activation dialog for one key: it saves an activation request for that key
 * and later loads a server response, leaving both jobs, and the closing of the window, to the
 * injected context.
 */
using LorlaTo.Core.Activation;
using LorlaTo.Resources.Strings;

using System;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using Key = LorlaTo.Core.Activation.Key;


namespace LorlaTo.ViewModels
{
    public class ActivationOfflineViewModel : ViewModel
    {
        private readonly Key m_Key;
        private readonly IActivationOfflineViewModelContext m_Context;


        public ActivationOfflineViewModel(Key key, IActivationOfflineViewModelContext context)
        {
            if(key == default)
                throw new ParameterException(nameof(key), key);
            if(context == null)
                throw new ParameterException(nameof(context), context);

            m_Key = key;
            m_Context = context;
        }


        public String Description => Doc.Text_ActivationOfflineDescription;


        public ICommand CancelCommand => Cmd.Create<Window>(w => m_Context.Close(w, false), w => w != null);


        /// <summary>
        /// Saving a request needs no window and leaves the dialog open, so the user can then load
        /// the response.
        /// </summary>
        public ICommand SaveActivationRequestCommand => Cmd.Create(async () => await m_Context.SaveRequest(m_Key));


        /// <summary>
        /// Waits for the response to be applied and closes the dialog with its success value as the
        /// result.
        /// </summary>
        public ICommand LoadServerResponseCommand => Cmd.Create<Window>(async w =>
        {
            m_Context.Close(w, await m_Context.ActivateUsingResponse());
        }, w => w != null);
    }
}
