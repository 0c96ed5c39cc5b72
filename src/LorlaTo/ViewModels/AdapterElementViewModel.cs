/*
 * Represents one menu entry for choosing a wireless adapter: a real adapter, or, with a default
 * description, the auto-switch entry. It reads and sets the preferred adapter on a shared
 * WlanServiceManagement and listens for its changes to refresh its checked state, so when one
 * entry is picked every entry updates. Dispose must be called to unhook that listener.
 */
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;

using System;

using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;


namespace LorlaTo.ViewModels
{
    public class AdapterElementViewModel : ViewModel, IDisposable
    {
        private Boolean m_IsDisposed;
        private WlanServiceManagement m_WlanServiceManagement;
        private readonly AdapterDescription m_AdapterDescription;
        private readonly Boolean m_IsAvailable;


        public AdapterElementViewModel(WlanServiceManagement management,
            AdapterDescription description, Boolean available)
        {
            if(management == null)
                throw new ParameterException(nameof(management), management);

            m_IsDisposed = false;
            m_WlanServiceManagement = management;
            m_AdapterDescription = description;
            m_IsAvailable = available;

            m_WlanServiceManagement.PropertyChanged += WlanServiceManagement_PropertyChanged;
        }


        public void Dispose()
        {
            if(!m_IsDisposed)
            {
                m_WlanServiceManagement.PropertyChanged -= WlanServiceManagement_PropertyChanged;

                m_WlanServiceManagement = null;
                m_IsDisposed = true;
            }
        }


        /// <summary>
        /// A blank adapter description falls back to the generic name and an unavailable adapter
        /// gets the unavailable suffix; an available adapter's text keeps a trailing space.
        /// </summary>
        public String Description => m_AdapterDescription != default ? 
            $"{(String.IsNullOrWhiteSpace(m_AdapterDescription.Description) ? 
            Doc.MenuItem_GenericNetworkAdapter : m_AdapterDescription.Description)} " +
            $"{(m_IsAvailable ? String.Empty : Doc.MenuItem_AdapterUnavailablePostfix)}" :
            Doc.MenuItem_AdaptersAutoSwitch;


        /// <summary>
        /// Checked when this entry's description equals the preferred one; the disposed test comes
        /// first because Dispose clears the management reference.
        /// </summary>
        public Boolean IsChecked => !m_IsDisposed && m_AdapterDescription == m_WlanServiceManagement.AdapterDescriptionPreferred;


        /// <summary>
        /// Unavailable entries are disabled and ignore execution; picking sets the preferred
        /// adapter, whose change notification refreshes IsChecked on every entry.
        /// </summary>
        public System.Windows.Input.ICommand CheckCommand => Cmd.Create(() =>
        {
            if(!m_IsDisposed && m_IsAvailable)
                m_WlanServiceManagement.AdapterDescriptionPreferred = m_AdapterDescription;
        }, () => !m_IsDisposed && m_IsAvailable);


        private void WlanServiceManagement_PropertyChanged(Object sender, NotifyingPropertyChangedEventArgs args)
        {
            if(sender is WlanServiceManagement && args.PropertyName == nameof(LorlaTo.Core.Scan.WlanServiceManagement.AdapterDescriptionPreferred))
                RaisePropertyChangedEvent(nameof(IsChecked));
        }
    }
}
