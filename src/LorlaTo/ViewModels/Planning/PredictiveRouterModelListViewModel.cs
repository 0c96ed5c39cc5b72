/*
 * Holds the vendor and model lists for picking a predictive router model, narrowed by search text
 * and by whether list or custom models are shown, and sorted by preset, favorite, recent use and
 * name. The constructor wraps each vendor from App.ParametersProvider in a RouterVendorViewModel,
 * subscribes to their change events and restores the saved sort mode. Dispose removes those
 * subscriptions. MyFilteredVendors and MyFilteredModels are rebuilt on every read from m_Vendors
 * and the filter, type and sort fields, so setters raise change events for them instead of storing
 * results. Setting Filter, ModelType or VendorCurrent reselects the first matching vendor and
 * model, and setting ModelCurrent can move the vendor to the model's parent; the type, direction
 * and recents flag are saved together as one code in
 * App.PlanningProjectManagement.RouterModelsListSortType.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using BaseFramework.ViewModels;
using BaseFramework.Controls;

using LorlaTo.Core.Data.Planning;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// The predictive router model selector
    /// </summary>
    public class PredictiveRouterModelListViewModel : ViewModel, IDisposable
    {
        #region Private members

        /// <summary>
        /// Indicates whether the object has been disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Search filter
        /// </summary>
        private string m_Filter;

        /// <summary>
        /// The router vendors (the source collection)
        /// </summary>
        private readonly List<RouterVendorViewModel> m_Vendors;

        /// <summary>
        /// The selected router vendor
        /// </summary>
        private RouterVendorViewModel m_VendorCurrent;

        /// <summary>
        /// The selected router 
        /// </summary>
        private RouterModelViewModel m_ModelCurrent;

        /// <summary>
        /// The current model type
        /// </summary>
        private PredictiveRouterModelType m_ModelType;

        /// <summary>
        /// The current type of sorting
        /// </summary>
        private SortingDirectionType m_SortType;

        /// <summary>
        /// If sorting type is Latest, Latest first if true, Latest last if false
        /// </summary>
        private bool m_IsRecents;

        #endregion

        #region Public properties

        /// <summary>
        /// The search filter
        /// </summary>
        public string Filter
        {
            get { return m_Filter; }
            set
            {
                if (m_Filter != value)
                {
                    m_Filter = value;
                    RaisePropertyChangedEvent("Filter");
                    // The vendor is reselected first because MyFilteredModels reads
                    // m_VendorCurrent. If the first vendor is the same one as before, the
                    // VendorCurrent setter does nothing, so the next line is still needed to pick
                    // the first model that matches the new filter. If no vendor matches,
                    // MyFilteredModels is null and ModelCurrent becomes null.
                    VendorCurrent = MyFilteredVendors.FirstOrDefault();
                    ModelCurrent = MyFilteredModels?.FirstOrDefault();
                    RaisePropertyChangedEvent("MyFilteredModels");
                    RaisePropertyChangedEvent("MyFilteredVendors");
                    RaisePropertyChangedEvent("EmptyText");
                    RaisePropertyChangedEvent("IsEmpty");
                }
            }
        }

        /// <summary>
        /// The filtered router models
        /// </summary>
        public IEnumerable<RouterModelViewModel> MyFilteredModels
        {
            get
            {
                // The list is null when no vendor is selected. Matching ignores case. In FromList
                // mode the vendor and model names are joined with a space, so the filter "me 5"
                // matches vendor "Acme" with model "500" through "ACME 500". In Custom mode only
                // the model name is searched. An empty filter, which is the starting value,
                // matches every model.
                var result = (m_Filter == null)
                    ? m_VendorCurrent?.Models
                    : m_ModelType switch
                    {
                        PredictiveRouterModelType.FromList =>
                            m_VendorCurrent?.Models?.Where(x => (x.Data.Parent.Name.ToUpper() + " " + x.Data.Name.ToUpper()).Contains(Filter.ToUpper())),
                        PredictiveRouterModelType.Custom =>
                            m_VendorCurrent?.Models?.Where(x => x.Data.Name.ToUpper().Contains(Filter.ToUpper())),
                        _ =>
                            m_VendorCurrent?.Models
                    };

                // Non-preset models come first because false sorts before true in OrderBy.
                // Favorites follow, then higher RecentNumber when recents is on, then name. In
                // Descending mode only the name order is reversed, and recent models still come
                // first. Any other SortType value leaves the order as it is.
                return result == null ? null : m_SortType switch
                {
                    SortingDirectionType.Ascending =>
                        m_IsRecents
                            ? result.OrderBy(r => r.IsPreset).ThenByDescending(r => r.IsFavorite).ThenByDescending(r => r.RecentNumber).ThenBy(r => r.Name)
                            : result.OrderBy(r => r.IsPreset).ThenByDescending(r => r.IsFavorite).ThenBy(r => r.Name),
                    SortingDirectionType.Descending =>
                        m_IsRecents
                            ? result.OrderBy(r => r.IsPreset).ThenByDescending(r => r.IsFavorite).ThenByDescending(r => r.RecentNumber).ThenByDescending(r => r.Name)
                            : result.OrderBy(r => r.IsPreset).ThenByDescending(r => r.IsFavorite).ThenByDescending(r => r.Name),
                    _ =>
                        result
                };
            }
        }

        /// <summary>
        /// The filtered router vendors
        /// </summary>
        public IEnumerable<RouterVendorViewModel> MyFilteredVendors
        {
            get
            {
                // m_Vendors is assigned once and is never null, so result is null here only in
                // theory. An empty vendor list gives an empty sequence.
                IEnumerable<RouterVendorViewModel> result;
                switch (m_ModelType)
                {
                    case PredictiveRouterModelType.FromList:
                        result = m_Vendors?.Where(x => !x.IsCustom);
                        break;

                    case PredictiveRouterModelType.Custom:
                        result = m_Vendors?.Where(x => x.IsCustom);
                        break;

                    default:
                        result = m_Vendors;
                        break;
                }

                // A vendor is kept if any of its models matches "VENDOR MODEL" in upper case. This
                // test is used in both modes, while MyFilteredModels compares only the model name
                // in Custom mode.
                result = m_Filter == null
                    ? result
                    : result?.Where(x => x.Models.Any(o => (o.Data.Parent.Name.ToUpper() + " " + o.Data.Name.ToUpper()).Contains(Filter.ToUpper())));

                // Favorite vendors come first, then, when recents is on, the vendor whose most
                // recent model has the highest MaxRecentNumber, then the vendor name.
                return result == null ? null : m_SortType switch
                {
                    SortingDirectionType.Ascending =>
                        m_IsRecents
                            ? result.OrderByDescending(r => r.IsFavorite).ThenByDescending(r => r.MaxRecentNumber).ThenBy(r => r.Name)
                            : result.OrderByDescending(r => r.IsFavorite).ThenBy(r => r.Name),
                    SortingDirectionType.Descending =>
                        m_IsRecents
                            ? result.OrderByDescending(r => r.IsFavorite).ThenByDescending(r => r.MaxRecentNumber).ThenByDescending(r => r.Name)
                            : result.OrderByDescending(r => r.IsFavorite).ThenByDescending(r => r.Name),
                    _ =>
                        result
                };
            }
        }

        /// <summary>
        /// Whether the filtered router models collection is empty
        /// </summary>
        public bool IsEmpty => MyFilteredModels == null || MyFilteredModels.Count() == 0;

        /// <summary>
        /// The text indicating whether the filtered router models collection is empty
        /// </summary>
        public string EmptyText => String.Format(Doc.Text_RouterModelsNotFound, m_Filter);

        /// <summary>
        /// The selected router model
        /// </summary>
        public RouterModelViewModel ModelCurrent
        {
            get { return m_ModelCurrent; }
            set
            {
                if (m_ModelCurrent != value)
                {
                    m_ModelCurrent = value;

                    // A null model leaves the vendor as it is. A non-null model moves the
                    // selection to its parent's vendor only when that vendor is in m_Vendors. The
                    // nested VendorCurrent setter then re-selects the first filtered model of that
                    // vendor, so the value just assigned is restored afterwards.
                    if (value != null)
                    {
                        // Data references are compared, not names. A model whose parent vendor is
                        // not wrapped in m_Vendors leaves the vendor selection unchanged.
                        if ((m_VendorCurrent?.Data != m_ModelCurrent?.Data.Parent) && m_Vendors.Any(o => o.Data == m_ModelCurrent.Data.Parent))
                        {
                            VendorCurrent = m_Vendors.FirstOrDefault(o => o.Data == m_ModelCurrent.Data.Parent);
                            // Traced through: the nested setter raises "ModelCurrent" for the
                            // first model of the new vendor. That model's parent already matches,
                            // so there is no further nesting. This line then puts back the
                            // requested model without raising an event, and the event below
                            // reports the final value.
                            m_ModelCurrent = value;
                        }
                    }

                    RaisePropertyChangedEvent("ModelCurrent");
                }
            }
        }

        /// <summary>
        /// The selected router vendor
        /// </summary>
        public RouterVendorViewModel VendorCurrent
        {
            get { return m_VendorCurrent; }
            set
            {
                // Values are compared by reference. Setting the same vendor again therefore does
                // not reselect a model.
                if (m_VendorCurrent != value)
                {
                    m_VendorCurrent = value;
                    // Clearing the vendor keeps m_ModelCurrent as it was, even though
                    // MyFilteredModels then reads as null.
                    if (value != null)
                    {
                        ModelCurrent = MyFilteredModels?.FirstOrDefault();
                    }
                    RaisePropertyChangedEvent("VendorCurrent");
                    // Raised because the model list depends on which vendor is selected.
                    RaisePropertyChangedEvent("MyFilteredModels");
                }
            }
        }

        /// <summary>
        /// The vendors
        /// </summary>
        public List<RouterVendorViewModel> Vendors => m_Vendors;

        /// <summary>
        /// The preset models of the first vendor that has any
        /// </summary>
        public IEnumerable<RouterModel> ModelPresets
        {
            get
            {
                // With no preset model in any vendor, an empty list is returned rather than null.
                // Otherwise the result is the preset RouterModel data of the first vendor that has
                // any, which is not filtered or sorted.
                if (!m_Vendors.Any(o => o.Models.Any(m => m.IsPreset)))
                {
                    IEnumerable<RouterModel> enumerable = new List<RouterModel>();
                    return enumerable;
                }

                RouterVendorViewModel modelVendor = m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.IsPreset));
                return modelVendor?.Data.Models.Where(m => m.IsPreset);
            }
        }

        /// <summary>
        /// The custom models
        /// </summary>
        public IEnumerable<RouterModel> CustomModels
        {
            get
            {
                // The check runs on model view models, but the result is taken from the vendor's
                // Data.Models and uses the RouterModel IsCustom flag. Only the first vendor
                // holding a custom model is used.
                if (!m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)))
                {
                    IEnumerable<RouterModel> enumerable = new List<RouterModel>();
                    return enumerable;
                }

                RouterVendorViewModel modelVendor = m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom));
                return modelVendor?.Data.Models.Where(m => m.IsCustom);
            }
        }

        /// <summary>
        /// The vendor of the custom model
        /// </summary>
        public RouterVendorViewModel CustomVendor
        {
            get
            {
                // Without any custom model this falls back to the first vendor, which is null when
                // m_Vendors is empty.
                return !m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)) ? m_Vendors.FirstOrDefault() : m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom));
            }
        }

        /// <summary>
        /// The custom model
        /// </summary>
        public RouterModel CustomModel
        {
            get
            {
                // When no custom model exists, this falls back to the first model of the first
                // vendor. That gives null if that vendor has no models.
                return !m_Vendors.Any(o => o.Models.Any(m => m.Data.IsCustom)) ? m_Vendors.FirstOrDefault()?.Models.FirstOrDefault()?.Data : m_Vendors.FirstOrDefault(o => o.Models.Any(m => m.Data.IsCustom))?.Models.FirstOrDefault(m => m.Data.IsCustom).Data;
            }
        }

        /// <summary>
        /// The current model type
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
                    // The field is assigned before MyFilteredVendors is read below, because that
                    // getter filters on m_ModelType.
                    m_ModelType = value;

                    // Both named types choose the first vendor of the newly filtered list, and
                    // through the VendorCurrent setter its first model. Any other value keeps the
                    // current selection.
                    switch (value)
                    {
                        case PredictiveRouterModelType.FromList:
                            VendorCurrent = MyFilteredVendors.FirstOrDefault();
                            break;

                        case PredictiveRouterModelType.Custom:
                            VendorCurrent = MyFilteredVendors.FirstOrDefault();
                            break;
                    }

                    // Saving happens after the switch, so the stored code matches the new type.
                    SavedSortType();

                    RaisePropertyChangedEvent("ModelType");
                    RaisePropertyChangedEvent("IsEmpty");
                    RaisePropertyChangedEvent("EmptyText");
                    RaisePropertyChangedEvent("MyFilteredVendors");
                }
            }
        }

        /// <summary>
        /// The current type of sorting
        /// </summary>
        public SortingDirectionType SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                if (m_SortType != value)
                {
                    // Changing direction only reorders the lists and saves the code. The selected
                    // vendor and model are kept.
                    m_SortType = value;

                    SavedSortType();

                    RaisePropertyChangedEvent("SortType");
                    RaisePropertyChangedEvent("MyFilteredVendors");
                    RaisePropertyChangedEvent("MyFilteredModels");
                }
            }
        }

        /// <summary>
        /// If sorting type is Latest, Latest first if true, Latest last if false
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
                    // As with SortType, only the order and the saved code change.
                    m_IsRecents = value;

                    SavedSortType();

                    RaisePropertyChangedEvent("IsRecents");
                    RaisePropertyChangedEvent("MyFilteredVendors");
                    RaisePropertyChangedEvent("MyFilteredModels");
                }
            }
        }

        #endregion

        #region ViewModel impl

        /// <summary>
        /// Constructor
        /// </summary>
        public PredictiveRouterModelListViewModel()
        {
            m_IsDisposed = false;

            // The filter starts as an empty string, not null, so the filtering branches run from
            // the start and match everything.
            m_Filter = string.Empty;
            m_Vendors = new List<RouterVendorViewModel>();

            // The saved code is read before any list is built, because the initial selection at
            // the end of the constructor depends on m_ModelType and the sort fields.
            UpdatedSortType();

            // Each of the four pinned and recent setting collections is created when missing,
            // before the vendor view models are built, so later readers find an empty collection
            // rather than null.
            if (AppSettings.Default.PinnedRouterModels == null)
            {
                AppSettings.Default.PinnedRouterModels = new StringCollection();
            }

            if (AppSettings.Default.PinnedRouterPresets == null)
            {
                AppSettings.Default.PinnedRouterPresets = new StringCollection();
            }

            if (AppSettings.Default.RecentRouterModels == null)
            {
                AppSettings.Default.RecentRouterModels = new StringCollection();
            }

            if (AppSettings.Default.RecentRouterPresets == null)
            {
                AppSettings.Default.RecentRouterPresets = new StringCollection();
            }

            foreach (Vendor vendor in App.ParametersProvider.Vendors)
            {
                var viewModel = new RouterVendorViewModel(vendor);
                m_Vendors.Add(viewModel);
                viewModel.PropertyChanged += VendorViewModel_PropertyChanged;
                // Only custom vendors have their Models collection watched, so adding or removing
                // custom models refreshes the model list.
                if (viewModel.IsCustom)
                {
                    viewModel.Models.CollectionChanged += Models_CollectionChanged;
                }
            }

            // The fields are assigned directly rather than through the setters, so construction
            // raises no change events and causes no reselection nesting.
            m_VendorCurrent = MyFilteredVendors?.FirstOrDefault();
            m_ModelCurrent = MyFilteredModels?.FirstOrDefault();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Because of the flag, a second call does nothing. The handlers removed here are the
            // same ones subscribed in the constructor, with the same IsCustom check.
            if (!m_IsDisposed)
            {
                foreach (var o in m_Vendors)
                {
                    if (o.IsCustom)
                    {
                        o.Models.CollectionChanged -= Models_CollectionChanged;
                    }
                    o.PropertyChanged -= VendorViewModel_PropertyChanged;
                    o.Dispose();
                }
                // After clearing, the lists and lookups see no vendors, and GetRouterModel throws.
                m_Vendors.Clear();
                m_VendorCurrent = null;
                m_ModelCurrent = null;
                m_IsDisposed = true;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Turns the stored code into the three sort fields. Codes 1 to 4 mean FromList and 5 to 8
        /// mean Custom. Odd codes are Ascending and even codes Descending. In each group of four
        /// the first two turn recents on. For example, 6 gives Custom, Descending, recents on. Any
        /// other code, including 0, is treated like 1.
        /// </summary>
        private void UpdatedSortType()
        {
            switch (App.PlanningProjectManagement.RouterModelsListSortType)
            {
                case 1:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
                case 2:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = true;
                    break;
                case 3:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = false;
                    break;
                case 4:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = false;
                    break;
                case 5:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
                case 6:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = true;
                    break;
                case 7:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = false;
                    break;
                case 8:
                    m_ModelType = PredictiveRouterModelType.Custom;
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = false;
                    break;
                default:
                    m_ModelType = PredictiveRouterModelType.FromList;
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
            }
        }

        /// <summary>
        /// Reverses the mapping in UpdatedSortType: FromList, Descending, recents off is stored as
        /// 4. If the type or direction is not one of the named values, nothing is written and the
        /// earlier code stays.
        /// </summary>
        private void SavedSortType()
        {
            var modelType = m_ModelType;
            switch (modelType)
            {
                case PredictiveRouterModelType.FromList:
                    switch (m_SortType)
                    {
                        case SortingDirectionType.Ascending:
                            App.PlanningProjectManagement.RouterModelsListSortType = m_IsRecents ? 1 : 3;
                            break;
                        case SortingDirectionType.Descending:
                            App.PlanningProjectManagement.RouterModelsListSortType = m_IsRecents ? 2 : 4;
                            break;
                    }
                    break;
                case PredictiveRouterModelType.Custom:
                    switch (m_SortType)
                    {
                        case SortingDirectionType.Ascending:
                            App.PlanningProjectManagement.RouterModelsListSortType = m_IsRecents ? 5 : 7;
                            break;
                        case SortingDirectionType.Descending:
                            App.PlanningProjectManagement.RouterModelsListSortType = m_IsRecents ? 6 : 8;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Routers models source collection changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The event</param>
        private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only a change event is raised here. The current model is not reselected, even if it
            // was removed.
            RaisePropertyChangedEvent("MyFilteredModels");
        }

        /// <summary>
        /// Vendor view model property changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="args">The event</param>
        private void VendorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only IsFavorite changes are handled, since favorites decide the top of both sorted
            // lists. Other vendor property changes are ignored.
            if (sender is RouterVendorViewModel && (args.PropertyName == "IsFavorite"))
            {
                RaisePropertyChangedEvent("MyFilteredModels");
                RaisePropertyChangedEvent("MyFilteredVendors");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Vendors are matched by Data reference and the first match wins. When none matches, the
        /// method returns false and viewModel stays null.
        /// </summary>
        public bool TryGetRouterVendorViewModel(Vendor data, out RouterVendorViewModel viewModel)
        {
            viewModel = null;
            foreach (var vendorViewModel in m_Vendors)
            {
                if (vendorViewModel.Data == data)
                {
                    viewModel = vendorViewModel;
                    break;
                }
            }
            return viewModel != null;
        }
        
        /// <summary>
        /// All vendors are searched, whatever the current filter or model type.
        /// </summary>
        public RouterModelViewModel GetRouterModel(int id)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            RouterModelViewModel result = null;

            foreach (var vendor in m_Vendors)
            {
                // The loop does not stop at a match, so if two models share an Id, the last one
                // found is returned.
                foreach (var model in vendor.Models)
                {
                    if (model.Id == id)
                    {
                        result = model;
                    }
                }
            }

            // An unknown Id falls back to the first model of the first vendor. That is null if
            // there are no vendors or the first vendor has no models.
            if (result == null)
            {
                result = m_Vendors.FirstOrDefault()?.Models.FirstOrDefault();
            }

            return result;
        }

        #endregion
    }
}
