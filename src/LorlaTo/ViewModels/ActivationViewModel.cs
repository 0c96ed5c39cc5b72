/*
 * Backs the key-entry activation dialog: each edit of KeyText reparses the key and refreshes the
 * valid flag and command states, and ActivateCommand then looks up the key's info and either
 * routes a legacy paid key to the upgrade offer or activates it, closing the window with the
 * outcome. The context performs every lookup, activation and close.
 */
using LorlaTo.Base.Enums;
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
    public class ActivationViewModel : ViewModel
    {
        private readonly License m_License;
        private readonly IActivationViewModelContext m_Context;

        /// <summary>
        /// Holds the latest parse result of KeyText; TryParse overwrites it on every change,
        /// whether the text parses or not.
        /// </summary>
        private Key m_Key;
        private String m_KeyText;
        private Boolean m_IsKeyTextValid;
        /// <summary>
        /// Set while an activation is awaited so a second click cannot start another one.
        /// </summary>
        private Boolean m_IsActivationStarted;


        public ActivationViewModel(License license, IActivationViewModelContext context)
        {
            if(license == null)
                throw new ParameterException(nameof(license), license);
            if(context == null)
                throw new ParameterException(nameof(context), context);

            m_License = license;
            m_Context = context;
            m_Key = default;
            m_KeyText = String.Empty;
            m_IsKeyTextValid = false;
            m_IsActivationStarted = false;
        }


        public String KeyText
        {
            get => m_KeyText;
            set
            {
                if(value == null)
                    throw new PropertyAssignmentException(value, nameof(KeyText));

                if(m_KeyText != value)
                {
                    m_KeyText = value;
                    RaisePropertyChangedEvent(nameof(KeyText));

                    m_IsKeyTextValid = Key.TryParse(m_KeyText, out m_Key);
                    RaisePropertyChangedEvent(nameof(IsKeyTextValid));

                    // Re-evaluates command states so ActivateCommand turns on or off with the new
                    // key.
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }


        public Boolean IsKeyTextValid => m_IsKeyTextValid;


        public ICommand CancelCommand => Cmd.Create<Window>(w => m_Context.Close(w, false), w => w != null);


        public ICommand ActivateCommand => Cmd.Create<Window>(async window =>
        {
            if(window != null)
            {
                if(m_Key != default && m_IsKeyTextValid && !m_IsActivationStarted)
                {
                    m_IsActivationStarted = true;

                    KeyInfo info = await m_Context.GetKeyInfo(m_Key);
                    // A legacy paid key is not activated here: the dialog closes as failed and the
                    // legacy upgrade offer is shown instead.
                    if(m_Context.IsKeyLegacyPaid(info))
                    {
                        m_Context.Close(window, false);
                        m_Context.OpenLegacyUpgrade();
                    }
                    else
                    {
                        m_Context.Close(window, await m_Context.ActivateUsingKey(m_Key));
                    }

                    m_IsActivationStarted = false;
                }
            }
        }, window =>
        {
            // Mirrors the checks of the execute branch, so the button stays disabled with no
            // window, an unparsed key or an activation in progress.
            if(window != null)
            {
                if(m_Key != default && m_IsKeyTextValid)
                {
                    return !m_IsActivationStarted;
                }
            }

            return false;
        });


        public ICommand UpgradeCommand => Cmd.Create(() => m_Context.OpenUpgrade(m_License));


        /// <summary>
        /// Key info lookup is not offered from this dialog; the command is always disabled.
        /// </summary>
        public ICommand GetKeyInfoCommand => Cmd.EmptyDisabled;


        public String UpgradeCommandName => m_License.CurrentLicenseType switch
        {
            LicenseType.Enterprise or LicenseType.EnterpriseTechnician => Doc.Button_VisitSite,
            _ => Doc.Button_Upgrade
        };
    }
}
