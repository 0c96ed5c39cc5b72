/*
 * Builds and maintains the adapter-choice menu over the application's shared WlanServiceManagement
 * and keeps the chosen adapter in AppSettings. On construction it restores the saved adapter,
 * subscribes to adapter list and preference changes, and fills the menu; a list update rebuilds
 * the menu on the UI thread, and a preference change is written back to settings. Dispose disposes
 * every element and unhooks both handlers, after which Refresh throws.
 */
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;

using System;
using System.Collections.ObjectModel;
using System.Windows;

using BaseFramework.ViewModels;
using BaseFramework.Modeling;


namespace LorlaTo.ViewModels
{
    public class AdapterSelectorViewModel : ViewModel, IDisposable
    {
        private Boolean m_IsDisposed;
        private WlanServiceManagement m_WlanServiceManagement;
        private readonly ObservableCollection<ViewModel> m_Elements;


        public AdapterSelectorViewModel()
        {
            m_IsDisposed = false;
            m_WlanServiceManagement = App.WlanServiceManagement;
            m_Elements = new ObservableCollection<ViewModel>();

            // A saved adapter is restored only when both its GUID and description are present, and
            // it is added to the management before being made preferred. This runs before the
            // PropertyChanged subscription, so restoring does not write the same values back to
            // settings.
            if(AppSettings.Default.AdapterIdentityCurrentGuid != default && AppSettings.Default.AdapterIdentityCurrentDescription != null)
            {
                AdapterDescription description = new AdapterDescription(AppSettings.Default.AdapterIdentityCurrentGuid, AppSettings.Default.AdapterIdentityCurrentDescription);
                m_WlanServiceManagement.AddAdapterServiceManagement(description);
                m_WlanServiceManagement.AdapterDescriptionPreferred = description;
            }

            m_WlanServiceManagement.AdapterServiceManagementsUpdated += WlanServiceManagement_AdapterServiceManagementsUpdated;
            m_WlanServiceManagement.PropertyChanged += WlanServiceManagement_PropertyChanged;

            UpdateElements();
        }


        public void Dispose()
        {
            if(!m_IsDisposed)
            {
                for(Int32 index = m_Elements.Count - 1; 0 <= index; index--)
                {
                    if(m_Elements[index] is AdapterElementViewModel element)
                        element.Dispose();

                    m_Elements.RemoveAt(index);
                }

                m_WlanServiceManagement.PropertyChanged -= WlanServiceManagement_PropertyChanged;
                m_WlanServiceManagement.AdapterServiceManagementsUpdated -= WlanServiceManagement_AdapterServiceManagementsUpdated;

                m_WlanServiceManagement = null;
                m_IsDisposed = true;
            }
        }


        /// <summary>
        /// Each read wraps the same inner collection, so a view holding an older wrapper still sees
        /// later rebuilds.
        /// </summary>
        public ReadOnlyObservableCollection<ViewModel> Elements => new ReadOnlyObservableCollection<ViewModel>(m_Elements);


        public void Refresh()
        {
            if(m_IsDisposed)
                throw new ObjectDisposedException(nameof(AdapterSelectorViewModel));

            try
            {
                // Any failure while updating adapters is swallowed and the menu keeps its current
                // entries; the menu is rebuilt only by the AdapterServiceManagementsUpdated
                // handler.
                m_WlanServiceManagement.UpdateAdapterServiceManagements();
            }
            catch(Exception)
            {
            }
        }


        private void UpdateElements()
        {
            // Old elements are disposed before removal so they stop listening to the shared
            // management.
            for(Int32 index = m_Elements.Count - 1; 0 <= index; index--)
            {
                if(m_Elements[index] is AdapterElementViewModel element)
                    element.Dispose();

                m_Elements.RemoveAt(index);
            }

            // The first entry has a default description, which AdapterElementViewModel shows as
            // the auto-switch item, and is always available; a separator follows it.
            m_Elements.Add(new AdapterElementViewModel(m_WlanServiceManagement, default, true));
            m_Elements.Add(new MenuSeparatorViewModel());

            if(0 < m_WlanServiceManagement.AdapterServiceManagements.Count)
            {
                foreach(AdapterServiceManagement management in m_WlanServiceManagement.AdapterServiceManagements)
                {
                    m_Elements.Add(new AdapterElementViewModel(m_WlanServiceManagement, management.AdapterDescription, management.IsActive));
                }
            }
            else
            {
                // With no adapters a disabled placeholder item takes their place.
                m_Elements.Add(new MenuItemViewModel(Doc.MenuItem_NoAdaptersFound, Cmd.EmptyDisabled, null));
            }
        }


        private void WlanServiceManagement_AdapterServiceManagementsUpdated(Object sender, EventArgs args)
        {
            // Invoke runs the rebuild on the UI thread and waits for it, whichever thread raised
            // the event, since the bound collection must change on the thread that owns it.
            Application.Current.Dispatcher.Invoke(UpdateElements);
        }


        private void WlanServiceManagement_PropertyChanged(Object sender, NotifyingPropertyChangedEventArgs args)
        {
            if(sender is WlanServiceManagement management && args.PropertyName == nameof(WlanServiceManagement.AdapterDescriptionPreferred))
            {
                // GUID and description change inside one transaction and are committed together; a
                // default preference clears both, which the constructor then reads as no saved
                // adapter.
                AppSettings.Default.BeginTransaction();

                if(management.AdapterDescriptionPreferred == default)
                {
                    AppSettings.Default.AdapterIdentityCurrentGuid = default;
                    AppSettings.Default.AdapterIdentityCurrentDescription = null;
                }
                else
                {
                    AppSettings.Default.AdapterIdentityCurrentGuid = management.AdapterDescriptionPreferred.Guid;
                    AppSettings.Default.AdapterIdentityCurrentDescription = management.AdapterDescriptionPreferred.Description;
                }

                AppSettings.Default.Commit();
            }
        }
    }
}
