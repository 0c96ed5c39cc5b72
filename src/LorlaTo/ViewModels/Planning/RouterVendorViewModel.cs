/*
 * Wraps one Vendor for the planning views by building a RouterModelViewModel for each of its
 * models and exposing vendor-level flags derived from them. A change to any model's IsFavorite is
 * re-raised as the vendor's own IsFavorite change. When the vendor holds a model with Id 1 at
 * construction, it also listens to the vendor's Models list and adds or removes model view models
 * to match. Dispose unhooks these handlers, disposes each model view model and empties the list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    public class RouterVendorViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        /// <summary>
        /// Set to null by Dispose. Name and IsCustom then return null and false.
        /// </summary>
        private Vendor m_Data;
        private readonly ObservableCollection<RouterModelViewModel> m_Models;

        public Vendor Data
        {
            get 
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Data;
            }
        }
        
        public string Name
        {
            get { return m_Data?.Name; }
        }

        public ObservableCollection<RouterModelViewModel> Models
        {
            get 
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("Object was disposed.");
                return m_Models;
            }
        }

        public bool IsCustom
        {
            get { return m_Data?.Models.Any(o => o.IsCustom) ?? false; }
        }

        /// <summary>
        /// Computed on each read from the model view models. After Dispose the list is empty, so
        /// this returns false.
        /// </summary>
        public bool IsFavorite
        {
            get { return m_Models?.Any(o => o.IsFavorite) ?? false; }
        }

        public int MaxRecentNumber
        {
            // The highest recent index among the models, or -1 when none is recent. A vendor with
            // no models also yields -1.
            get { return m_Models?.Select(o => o.RecentNumber).DefaultIfEmpty(-1).Max() ?? -1; }
        }

        public RouterVendorViewModel(Vendor vendor)
        {
            if (vendor == null)
                throw new ParameterException("vendor", vendor);

            m_IsDisposed = false;
            m_Data = vendor;
            // Built once and only changed in place, so bindings to Models stay attached to the
            // same collection.
            m_Models = new ObservableCollection<RouterModelViewModel>();
            RouterModelViewModel model;
            foreach (var o in vendor.Models)
            {
                model = new RouterModelViewModel(o);
                m_Models.Add(model);
                model.PropertyChanged += ModelViewModel_PropertyChanged;
            }
            // Subscribes only when a model with Id 1 is present now. Otherwise later additions and
            // removals in vendor.Models are not mirrored.
            if (vendor.Models.Any(o => o.Id == 1))
                m_Data.Models.Changed += DataModels_Changed;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Unsubscribes under the same Id 1 test the constructor used, evaluated on the
                // list as it is now.
                if (m_Data?.Models.Any(o => o.Id == 1) ?? false)
                    m_Data.Models.Changed -= DataModels_Changed;

                // Each child is unhooked and disposed before the list is cleared.
                foreach (var o in m_Models)
                {
                    o.PropertyChanged -= ModelViewModel_PropertyChanged;
                    o.Dispose();
                }
                m_Models.Clear();
                m_Data = null;
                m_IsDisposed = true;
            }
        }

        private void ModelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only IsFavorite is forwarded. Other property changes of a model stay local.
            if ((sender is RouterModelViewModel) && (args.PropertyName == "IsFavorite"))
                RaisePropertyChangedEvent("IsFavorite");
        }

        private void DataModels_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterModel> args)
        {
            if (!(sender is NotifyingList<RouterModel>))
                return;
            RouterModelViewModel model;
            // Only Add and Remove are handled. Any other change type leaves the list as it is.
            switch (args.Type)
            {
                case NotifyingCollectionChangeType.Add:
                    foreach (RouterModel o in args.NewElements)
                    {
                        // Models already wrapped, matched by reference against Data, are skipped
                        // so that no element is shown twice.
                        if (!m_Models.Any(mo => mo.Data == o))
                        {
                            model = new RouterModelViewModel(o);
                            m_Models.Add(model);
                            model.PropertyChanged += ModelViewModel_PropertyChanged;
                        }
                    }
                    break;
                case NotifyingCollectionChangeType.Remove:
                    foreach (RouterModel o in args.OldElements)
                    {
                        model = m_Models.FirstOrDefault(mo => mo.Data == o);
                        if (model != null)
                        {
                            // The removed view model is also unhooked from the favorite
                            // forwarding.
                            m_Models.Remove(model);
                            model.PropertyChanged -= ModelViewModel_PropertyChanged;
                        }
                    }
                    break;
            }
        }
    }
}
