/*
 * Implements the activation dialog's context by forwarding key lookup, the legacy check and
 * activation to injected delegates, and uses the alert and browse callbacks for the two upgrade
 * paths. Every delegate is rejected when null; the dev flag is only stored and exposed.
 */
using LorlaTo.Core.Activation;
using LorlaTo.Resources.Strings;

using System;
using System.Threading.Tasks;
using System.Windows;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;


namespace LorlaTo.ViewModels
{
    public sealed class ActivationViewModelContext : IActivationViewModelContext
    {
        private readonly Boolean m_IsDev;
        private readonly Func<Key, Task<KeyInfo>> m_GetKeyInfo;
        private readonly Func<KeyInfo, Boolean> m_IsKeyLegacyPaid;
        private readonly Func<Key, Task<Boolean>> m_ActivateUsingKey;
        private readonly Func<DgBoxViewModel, DgBoxButtonResult> m_Alert;
        private readonly Action<Uri> m_Browse;


        public ActivationViewModelContext(Boolean isDev, Func<Key, Task<KeyInfo>> getKeyInfo, Func<KeyInfo, Boolean> isKeyLegacyPaid,
            Func<Key, Task<Boolean>> activateUsingKey, Func<DgBoxViewModel, DgBoxButtonResult> alert, Action<Uri> browse)
        {
            if(getKeyInfo == null)
                throw new ParameterException(nameof(getKeyInfo), getKeyInfo);
            if(isKeyLegacyPaid == null)
                throw new ParameterException(nameof(isKeyLegacyPaid), isKeyLegacyPaid);
            if(activateUsingKey == null)
                throw new ParameterException(nameof(activateUsingKey), activateUsingKey);
            if(alert == null)
                throw new ParameterException(nameof(alert), alert);
            if(browse == null)
                throw new ParameterException(nameof(browse), browse);

            m_IsDev = isDev;
            m_GetKeyInfo = getKeyInfo;
            m_IsKeyLegacyPaid = isKeyLegacyPaid;
            m_ActivateUsingKey = activateUsingKey;
            m_Alert = alert;
            m_Browse = browse;
        }


        public Boolean IsDev => m_IsDev;
        public Task<KeyInfo> GetKeyInfo(Key key) => m_GetKeyInfo(key);
        public Boolean IsKeyLegacyPaid(KeyInfo info) => m_IsKeyLegacyPaid(info);
        public Task<Boolean> ActivateUsingKey(Key key) => m_ActivateUsingKey(key);
        /// <summary>
        /// Setting DialogResult closes a dialog shown with ShowDialog and becomes its return value.
        /// </summary>
        public void Close(Window window, Boolean result) => window.DialogResult = result;


        public void OpenLegacyUpgrade()
        {
            // Only the first button of the legacy discount dialog opens the upgrade-from-legacy
            // address; any other choice does nothing.
            if(m_Alert(DgBox.GetActLegacyKeyDiscountInfoViewModel()) == DgBoxButtonResult.Button1)
                m_Browse(new Uri(Refs.UpgradeFromLegacyByKey));
        }


        public void OpenUpgrade(License license)
        {
            // The address is derived from the license by DocHelper before the browse callback
            // opens it.
            Uri uri = DocHelper.GetActivationWindowUpgradeUri(license);
            m_Browse(uri);
        }


        /// <summary>
        /// Shows the given text in an info dialog; which button was pressed is ignored.
        /// </summary>
        public void ShowKeyInfo(String dump) => m_Alert(DgBox.GetActKeyInfoViewModel(dump));
    }
}
