/*
 * Builds one view model per vendor from the predictive parameters provider and exposes the vendors
 * and their models as filtered, sorted lists for a router model picker. Three values shape both
 * lists: the text filter, the model type (list or custom) and the sort mode (direction plus
 * recents-first). The current vendor and current model are kept in step: choosing a vendor selects
 * its first visible model, and choosing a model from another vendor switches the vendor. The sort
 * mode and model type are read from and written back to a single integer project setting. The
 * constructor loads that setting before it builds the lists. Handlers attached to vendor view
 * models in the constructor are detached in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data.Predictive;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// ViewModel handling <see cref="RouterVendor"/> and <see cref="RouterModel"/> collections.
    /// </summary>
    public class PredictiveRouterModelListViewModel : BaseFramework.ViewModels.ViewModel, IDisposable
    {
        /// <summary>
        /// <see langword="True"/>, if object was disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Filter
        /// </summary>
        private string m_Filter;

        /// <summary>
        /// List of <see cref="RouterVendor"/>
        /// </summary>
        private readonly List<RouterVendorViewModel> m_Vendors;

        /// <summary>
        /// Current vendor
        /// </summary>
        private RouterVendorViewModel m_VendorCurrent;

        /// <summary>
        /// Current model
        /// </summary>
        private RouterModelViewModel m_ModelCurrent;

        /// <summary>
        /// Model type
        /// </summary>
        private PredictiveRouterModelType m_ModelType;

        /// <summary>
        /// List sorting type
        /// </summary>
        private BaseFramework.Controls.SortingDirectionType m_SortType;

        /// <summary>
        /// Sorting type: recent first (<see langword="true"/>), otherwise - alphabetically
        /// </summary>
        private bool m_IsRecents;

        /// <summary>
        /// Filter
        /// </summary>
        public string Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                if (m_Filter != value)
                {
                    m_Filter = value;

                    RaisePropertyChangedEvent(nameof(Filter));

                    // Assigning VendorCurrent through its setter also moves ModelCurrent to that
                    // vendor's first filtered model. When no vendor matches, VendorCurrent becomes
                    // null and ModelCurrent is left alone by that setter.
                    VendorCurrent = MyFilteredVendors.FirstOrDefault();
                    // This is set again because the vendor may be unchanged, and then its setter
                    // does nothing. With a null current vendor MyFilteredModels is null, so the
                    // null-conditional call makes ModelCurrent null.
                    ModelCurrent = MyFilteredModels?.FirstOrDefault();

                    RaisePropertyChangedEvent(nameof(MyFilteredModels));
                    RaisePropertyChangedEvent(nameof(MyFilteredVendors));
                    RaisePropertyChangedEvent(nameof(EmptyText));
                    RaisePropertyChangedEvent(nameof(IsEmpty));
                }
            }
        }

        /// <summary>
        /// Current list of filtered <see cref="RouterModelViewModelObject"/> items.<br/>
        /// <note type="note">Filtered vendors will be with the current filter <see cref="Filter"/></note>
        /// </summary>
        public IEnumerable<RouterModelViewModel> MyFilteredModels
        {
            // Returns null when there is no current vendor. The result is a deferred LINQ query,
            // so it runs again on each enumeration with the field values current at that time.
            get
            {
                IEnumerable<RouterModelViewModel> vendors;

                // The constructor starts the filter as an empty string, not null. So the filtering
                // branch normally runs, and an empty filter keeps every model because Contains("")
                // is true.
                if (m_Filter == null)
                {
                    switch (m_ModelType)
                    {
                        case PredictiveRouterModelType.Custom:
                            vendors = m_VendorCurrent?.Models;
                            break;
                        default:
                            vendors = m_VendorCurrent?.Models;
                            break;
                    }
                }
                else
                {
                    switch (m_ModelType)
                    {
                        case PredictiveRouterModelType.FromList:
                            // Matches against "VENDOR MODEL" in upper case. For example, vendor AB
                            // with model C1 gives "AB C1", which the filter "b c" matches across
                            // the space.
                            vendors = m_VendorCurrent?.Models?.Where(x =>
                                (x.Data.Parent.Name.ToUpper() + " " + x.Data.Name.ToUpper()).Contains(Filter.ToUpper()));
                            break;
                        case PredictiveRouterModelType.Custom:
                            // Custom models are matched on their own name only, without the vendor
                            // name.
                            vendors = m_VendorCurrent?.Models?.Where(x =>
                                x.Data.Name.ToUpper().Contains(Filter.ToUpper()));
                            break;
                        default:
                            vendors = m_VendorCurrent?.Models;
                            break;
                    }
                }

                switch (m_SortType)
                {
                    case BaseFramework.Controls.SortingDirectionType.Ascending:
                        // OrderBy on IsPreset puts non-preset models (false) before presets.
                        // Favorites come next, then higher RecentNumber values when recents-first
                        // is on. The direction only reverses the final name key.
                        vendors = m_IsRecents
                            ? vendors?.OrderBy(r => r.IsPreset)
                                .ThenByDescending(r => r.IsFavorite)
                                .ThenByDescending(r => r.RecentNumber)
                                .ThenBy(r => r.Name)
                            : vendors?.OrderBy(r => r.IsPreset).ThenByDescending(r => r.IsFavorite).ThenBy(r => r.Name);
                        break;
                    case BaseFramework.Controls.SortingDirectionType.Descending:
                        vendors = m_IsRecents
                            ? vendors?.OrderBy(r => r.IsPreset)
                                .ThenByDescending(r => r.IsFavorite)
                                .ThenByDescending(r => r.RecentNumber)
                                .ThenByDescending(r => r.Name)
                            : vendors?.OrderBy(r => r.IsPreset)
                                .ThenByDescending(r => r.IsFavorite)
                                .ThenByDescending(r => r.Name);
                        break;
                    // Any other sort type leaves the models in their source order.
                    default:
                        break;
                }

                return vendors;
            }
        }

        /// <summary>
        /// Current list of filtered <see cref="VendorViewModelObject"/> items.<br/>
        /// <note type="note">Filtered vendors will be with the current filter <see cref="Filter"/></note>
        /// </summary>
        public IEnumerable<RouterVendorViewModel> MyFilteredVendors
        {
            get
            {
                IEnumerable<RouterVendorViewModel> vendors;

                switch (m_ModelType)
                {
                    case PredictiveRouterModelType.FromList:
                        // FromList keeps only non-custom vendors and Custom keeps only custom
                        // ones. Any other model type shows every vendor.
                        vendors = m_Vendors?.Where(x => !x.IsCustom);
                        break;
                    case PredictiveRouterModelType.Custom:
                        vendors = m_Vendors?.Where(x => x.IsCustom);
                        break;
                    default:
                        vendors = m_Vendors;
                        break;
                }

                // A vendor is kept if any of its models matches the combined "VENDOR MODEL"
                // string. This combined key is used in both model types.
                vendors = m_Filter == null
                    ? vendors
                    : vendors?.Where(x =>
                        x.Models.Any(o => (o.Data.Parent.Name.ToUpper() + " " + o.Data.Name.ToUpper()).Contains(Filter.ToUpper())));
                switch (m_SortType)
                {
                    case BaseFramework.Controls.SortingDirectionType.Ascending:
                        // Favorite vendors come first, then those whose MaxRecentNumber is higher
                        // when recents-first is on. The direction only reverses the name key.
                        vendors = m_IsRecents
                            ? vendors?.OrderByDescending(r => r.IsFavorite)
                                .ThenByDescending(r => r.MaxRecentNumber)
                                .ThenBy(r => r.Name)
                            : vendors?.OrderByDescending(r => r.IsFavorite).ThenBy(r => r.Name);
                        break;
                    case BaseFramework.Controls.SortingDirectionType.Descending:
                        vendors = m_IsRecents
                            ? vendors?.OrderByDescending(r => r.IsFavorite)
                                .ThenByDescending(r => r.MaxRecentNumber)
                                .ThenByDescending(r => r.Name)
                            : vendors?.OrderByDescending(r => r.IsFavorite).ThenByDescending(r => r.Name);
                        break;
                    default:
                        break;
                }

                return vendors;
            }
        }

        /// <summary>
        /// Whether the current list is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True when there is no current vendor, because MyFilteredModels is then null.
                if (MyFilteredModels == null)
                {
                    return true;
                }

                // Count() enumerates the deferred query again, running the filter and sort a
                // second time.
                int count = MyFilteredModels.Count();
                return count == 0 ? true : false;
            }
        }

        /// <summary>
        /// Text displayed when empty
        /// </summary>
        public string EmptyText
        {
            get
            {
                // The current filter text is inserted into a resource format string, so the
                // message can name what was searched for.
                return string.Format(LorlaTo.Resources.Strings.Doc.Predictive_TextBlock_NotFoundRouterModel, m_Filter);
            }
        }

        /// <summary>
        /// Current model
        /// </summary>
        public RouterModelViewModel ModelCurrent
        {
            get
            {
                return m_ModelCurrent;
            }
            set
            {
                // Only a different instance is handled, which stops the recursion caused when
                // VendorCurrent calls back into this setter.
                if (!ReferenceEquals(m_ModelCurrent, value))
                {
                    m_ModelCurrent = value;

                    if (value != null)
                    {
                        // Switches the vendor only if the model's parent differs from the current
                        // vendor's data and some vendor in the list wraps that parent.
                        if (!ReferenceEquals(m_VendorCurrent?.Data, m_ModelCurrent?.Data.Parent) &&
                            m_Vendors.Any((o => o.Data == m_ModelCurrent.Data.Parent)))
                        {
                            // The VendorCurrent setter replaces m_ModelCurrent with that vendor's
                            // first filtered model. Say vendor A is current and model M of vendor
                            // B is chosen. m_ModelCurrent becomes M, switching to B sets it to B's
                            // first model N, and the next line puts M back.
                            VendorCurrent = m_Vendors.FirstOrDefault(o => o.Data == m_ModelCurrent.Data.Parent);
                            m_ModelCurrent = value;
                        }
                    }

                    // A null value only clears the model. The current vendor is kept.
                    RaisePropertyChangedEvent(nameof(ModelCurrent));
                }
            }
        }

        /// <summary>
        /// Current vendor
        /// </summary>
        public RouterVendorViewModel VendorCurrent
        {
            get
            {
                return m_VendorCurrent;
            }
            set
            {
                if (!ReferenceEquals(m_VendorCurrent, value))
                {
                    // The field is written before ModelCurrent is chosen because MyFilteredModels
                    // reads m_VendorCurrent. It also makes the nested ModelCurrent setter see the
                    // parents as matching, so it does not switch vendors again.
                    m_VendorCurrent = value;

                    if (value != null)
                    {
                        // A null vendor leaves the previous ModelCurrent in place.
                        ModelCurrent = MyFilteredModels.FirstOrDefault();
                    }

                    RaisePropertyChangedEvent(nameof(VendorCurrent));
                    RaisePropertyChangedEvent(nameof(MyFilteredModels));
                }
            }
        }

        /// <summary>
        /// List of vendors
        /// </summary>
        public List<RouterVendorViewModel> Vendors
        {
            get
            {
                // Returns the live list that the handlers and Dispose work on, not a copy.
                return m_Vendors;
            }
        }

        /// <summary>
        /// List of available presets
        /// </summary>
        public IEnumerable<RouterModel> ModelPresets
        {
            get
            {
                // If there are no presets
                if (!m_Vendors.Any(o => o.Models.Any(m => m.IsPreset)))
                {
                    IEnumerable<RouterModel> items = new List<RouterModel>();
                    return items;
                }

                // Only the first vendor holding a preset is used. Presets held by later vendors
                // are not returned.
                RouterVendorViewModel preset = m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.IsPreset));

                // The presence check uses the model view models, but the items returned come from
                // the vendor's Data.Models filtered on RouterModel.IsPreset.
                return preset?.Data.Models.Where(m => m.IsPreset);
            }
        }

        /// <summary>
        /// List of custom models
        /// </summary>
        public IEnumerable<RouterModel> CustomModels
        {
            get
            {
                // If there are no custom models
                if (!m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)))
                {
                    IEnumerable<RouterModel> items = new List<RouterModel>();
                    return items;
                }

                // Only the first vendor with a custom model contributes its models.
                RouterVendorViewModel models = m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom));

                return models?.Data.Models.Where(m => m.IsCustom);
            }
        }

        /// <summary>
        /// Current custom vendor
        /// </summary>
        public RouterVendorViewModel CustomVendor
        {
            get
            {
                // With no custom model anywhere, this falls back to the first vendor, or null if
                // the list is empty.
                if (!m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)))
                {
                    return m_Vendors.FirstOrDefault();
                }

                return m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom));
            }
        }

        /// <summary>
        /// Current custom model
        /// </summary>
        public RouterModel CustomModel
        {
            get
            {
                if (!m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)))
                {
                    // Fallback: the data of the first model of the first vendor, or null if there
                    // are no vendors or that vendor has no models.
                    return m_Vendors.FirstOrDefault()?.Models.FirstOrDefault()?.Data;
                }

                // The earlier check guarantees that a vendor with a custom model exists, so this
                // FirstOrDefault is not null here.
                return m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom)).Models
                    .FirstOrDefault(m => m.Data.IsCustom)?.Data ;
            }
        }

        /// <summary>
        /// Model type
        /// </summary>
        public PredictiveRouterModelType ModelType
        {
            get
            {
                return m_ModelType;
            }
            set
            {
                if (m_ModelType != value)
                {
                    m_ModelType = value;

                    // Changing the type changes which vendors are visible, so the first vendor of
                    // the new list is selected. That also moves ModelCurrent and raises
                    // MyFilteredModels through the VendorCurrent setter.
                    switch (value)
                    {
                        case PredictiveRouterModelType.FromList:
                            VendorCurrent = MyFilteredVendors.FirstOrDefault();
                            break;
                        case PredictiveRouterModelType.Custom:
                            VendorCurrent = MyFilteredVendors.FirstOrDefault();
                            break;
                        default:
                            break;
                    }

                    // The new type is saved together with the current direction and recents flag
                    // as one setting value.
                    SavedSortType();

                    RaisePropertyChangedEvent(nameof(ModelType));
                    RaisePropertyChangedEvent(nameof(IsEmpty));
                    RaisePropertyChangedEvent(nameof(EmptyText));
                    RaisePropertyChangedEvent(nameof(MyFilteredVendors));
                }
            }
        }

        /// <summary>
        /// List sorting type
        /// </summary>
        public BaseFramework.Controls.SortingDirectionType SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                if (m_SortType != value)
                {
                    // The selection is kept. Only the order of the two lists changes, and the new
                    // combination is saved.
                    m_SortType = value;

                    SavedSortType();

                    RaisePropertyChangedEvent(nameof(SortType));
                    RaisePropertyChangedEvent(nameof(MyFilteredVendors));
                    RaisePropertyChangedEvent(nameof(MyFilteredModels));
                }
            }
        }

        /// <summary>
        /// Sorting type: recent first (<see langword="true"/>), otherwise - alphabetically
        /// </summary>
        public bool IsRecents
        {
            get
            {
                return m_IsRecents;
            }
            set
            {
                if (m_IsRecents != value)
                {
                    // Switches the secondary key between recent use and name only, keeps the
                    // selection and saves the combination.
                    m_IsRecents = value;

                    SavedSortType();

                    RaisePropertyChangedEvent(nameof(IsRecents));
                    RaisePropertyChangedEvent(nameof(MyFilteredVendors));
                    RaisePropertyChangedEvent(nameof(MyFilteredModels));
                }
            }
        }

        /// <summary>
        /// Creates an instance of the object
        /// </summary>
        public PredictiveRouterModelListViewModel()
        {
            m_IsDisposed = false;

            // Starts the filter as empty instead of null, which selects the filtering branch with
            // a pattern that matches everything.
            m_Filter = string.Empty;
            m_Vendors = new List<RouterVendorViewModel>();
            // This must run before the lists are built, because MyFilteredVendors depends on
            // m_ModelType.
            UpdatedSortType();

            // Each of these four application setting collections is created empty if it is null,
            // so later code that uses them gets a collection instead of null.
            if (AppSettings.Default.PinnedRouterModels == null)
            {
                AppSettings.Default.PinnedRouterModels = new System.Collections.Specialized.StringCollection();
            }
            if (AppSettings.Default.PinnedRouterPresets == null)
            {
                AppSettings.Default.PinnedRouterPresets = new System.Collections.Specialized.StringCollection();
            }
            if (AppSettings.Default.RecentRouterModels == null)
            {
                AppSettings.Default.RecentRouterModels = new System.Collections.Specialized.StringCollection();
            }
            if (AppSettings.Default.RecentRouterPresets == null)
            {
                AppSettings.Default.RecentRouterPresets = new System.Collections.Specialized.StringCollection();
            }

            foreach (Vendor item in PredictiveConfiguration.ParametersProvider.Vendors)
            {
                RouterVendorViewModel viewModel = new RouterVendorViewModel(item);
                m_Vendors.Add(viewModel);
                // The handler passes favorite changes on as list refreshes. Dispose detaches it.
                viewModel.PropertyChanged += VendorViewModel_PropertyChanged;

                // Only custom vendors have their Models collection watched, so adds and removes
                // under other vendors do not refresh the model list.
                if (viewModel.IsCustom)
                {
                    viewModel.Models.CollectionChanged += Models_CollectionChanged;
                }
            }

            // The fields are set directly, bypassing the setters, so no change events or selection
            // cascade run during construction.
            m_VendorCurrent = MyFilteredVendors.FirstOrDefault();
            m_ModelCurrent = MyFilteredModels?.FirstOrDefault();
        }

        /// <summary>
        /// It cleans notifications and frees up memory(clears <see cref="Vendors"/> and set <see cref="VendorCurrent"/> with <see langword="null"/>.)
        /// </summary>
        public void Dispose()
        {
            // The flag makes a second call do nothing.
            if (!m_IsDisposed)
            {
                foreach (RouterVendorViewModel item in m_Vendors)
                {
                    if (item.IsCustom)
                    {
                        // Detaches the handlers in the same way they were attached, then disposes
                        // each vendor view model.
                        item.Models.CollectionChanged -= Models_CollectionChanged;
                    }

                    item.PropertyChanged -= VendorViewModel_PropertyChanged;
                    item.Dispose();
                }

                // After this, the list members work on an empty list, and GetRouterModel throws.
                m_Vendors.Clear();
                m_VendorCurrent = null;
                m_ModelCurrent = null;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Updated sort type
        /// </summary>
        private void UpdatedSortType()
        {
            // Decodes the stored value: 1 to 4 mean FromList and 5 to 8 mean Custom. Odd values
            // are ascending and even values descending, and the first two of each group of four
            // sort recents first. For example, 6 gives Custom, descending, recents first.
            switch (PredictiveConfiguration.ProjectManagement.RouterModelsListSortType)
            {
                case 1:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
                case 2:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Descending;
                    m_IsRecents = true;
                    break;
                case 3:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Ascending;
                    m_IsRecents = false;
                    break;
                case 4:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Descending;
                    m_IsRecents = false;
                    break;
                case 5:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
                case 6:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Descending;
                    m_IsRecents = true;
                    break;
                case 7:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Ascending;
                    m_IsRecents = false;
                    break;
                case 8:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Descending;
                    m_IsRecents = false;
                    break;
                // Any value outside 1 to 8 is treated the same as 1: FromList, ascending, recents
                // first.
                default:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = BaseFramework.Controls.SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
            }
        }

        /// <summary>
        /// Save sort type
        /// </summary>
        private void SavedSortType()
        {
            // Encodes the three values into the integer that UpdatedSortType reads. For example,
            // FromList with descending order by name only gives 4. Any model type or direction not
            // listed here leaves the stored value as it was.
            switch (m_ModelType)
            {
                case PredictiveRouterModelType.FromList:
                    switch (m_SortType)
                    {
                        case BaseFramework.Controls.SortingDirectionType.Ascending:
                            PredictiveConfiguration.ProjectManagement.RouterModelsListSortType = m_IsRecents ? 1 : 3;
                            break;
                        case BaseFramework.Controls.SortingDirectionType.Descending:
                            PredictiveConfiguration.ProjectManagement.RouterModelsListSortType = m_IsRecents ? 2 : 4;
                            break;
                        default:
                            break;
                    }
                    break;
                case PredictiveRouterModelType.Custom:
                    switch (m_SortType)
                    {
                        case BaseFramework.Controls.SortingDirectionType.Ascending:
                            PredictiveConfiguration.ProjectManagement.RouterModelsListSortType = m_IsRecents ? 5 : 7;
                            break;
                        case BaseFramework.Controls.SortingDirectionType.Descending:
                            PredictiveConfiguration.ProjectManagement.RouterModelsListSortType = m_IsRecents ? 6 : 8;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles <see cref="RouterVendor.Models"/> collection changes.
        /// </summary>
        private void Models_CollectionChanged(
            object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // Only the model list is refreshed. MyFilteredVendors and IsEmpty are not notified
            // here.
            RaisePropertyChangedEvent(nameof(MyFilteredModels));
        }

        /// <summary>
        /// Handles model view modes (e.g. IsFavorite changes) to properly invoke <see cref="MyFilteredModels"/> and <see cref="MyFilteredVendors"/> modifications.
        /// </summary>
        private void VendorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only IsFavorite changes matter because favorites are the only vendor-level sort key
            // shown here that changes at run time. Models move too, since both lists sort on
            // favorites.
            if (sender is RouterVendorViewModel && args.PropertyName == nameof(RouterVendorViewModel.IsFavorite))
            {
                RaisePropertyChangedEvent(nameof(MyFilteredModels));
                RaisePropertyChangedEvent(nameof(MyFilteredVendors));
            }
        }

        /// <summary>
        /// Finds view model to object link
        /// </summary>
        /// <param name="data">Router vendor model</param>
        /// <param name="viewModel">>Router vendor view model</param>
        /// <returns><see langword="True"/>, if view model found, otherwise - <see langword="false"/></returns>
        public bool TryGetRouterVendorViewModel(Vendor data, out RouterVendorViewModel viewModel)
        {
            // The out value stays null when nothing matches, and the method returns false.
            viewModel = null;

            foreach (RouterVendorViewModel item in m_Vendors)
            {
                // Matches on the same instance, not on equal values. The first vendor that wraps
                // this object wins.
                if (ReferenceEquals(item.Data, data))
                {
                    viewModel = item;
                    break;
                }
            }

            return viewModel != null;
        }

        /// <summary>
        /// Returns <see cref="RouterModelViewModel"/> associated with given <paramref name="id"/>.
        /// </summary>
        public RouterModelViewModel GetRouterModel(int id)
        {
            // Throws after Dispose instead of silently returning the fallback from an empty list.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            RouterModelViewModel needed = null;

            foreach (RouterVendorViewModel vendor in m_Vendors)
            {
                // Every model of every vendor is scanned without stopping. If several models share
                // the id, the last one found is returned.
                foreach (RouterModelViewModel model in vendor.Models)
                {
                    if (model.Id == id)
                    {
                        needed = model;
                    }
                }
            }

            if (needed == null)
            {
                // When no model has the id, the first model of the first vendor is returned
                // instead. The result is null only if there are no vendors or that vendor has no
                // models.
                needed = m_Vendors.FirstOrDefault()?.Models.FirstOrDefault();
            }

            return needed;
        }
    }
}
