/*
 * Keeps one Router and its map element in step for the planning view. The constructor checks its
 * inputs, builds a RouterBandViewModel for each band, then listens to band, band-list and router
 * changes and sets the map element's checked state, marker icons and above-floor flag. Band checks
 * and SSID edits add, remove or rename access point elements on the map. Band-list additions and
 * removals create or dispose band view models, reset the parent's heatmap or weighting data and
 * mark the parent changed. Dispose unhooks the handlers, and afterwards Data, MapViewElement and
 * Bands throw ObjectDisposedException.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>Describes a ViewModel, which holds a single <see cref="Router"/> and its <see cref="MapViewRouterElement"/>.</summary>
    public class RouterViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set only by Dispose; the Data, MapViewElement and Bands getters throw once it is true.
        /// </summary>
        private bool m_IsDisposed;

        private Router                                m_Data;
        private MapViewRouterElement                  m_MapViewElement;
        /// <summary>
        /// Starts in the order of m_Data.Bands at construction, and later bands are appended.
        /// AddMapViewAccessPointElement uses this order to find where to insert map elements.
        /// </summary>
        private readonly ObservableCollection<RouterBandViewModel> m_Bands;
        /// <summary>
        /// Used only to check whether this router is the parent's SelectedRouter when the current
        /// band changes.
        /// </summary>
        private readonly SnapshotViewModel m_Parent;

        #region public Router Data

        /// <summary>Gets the actual data instance.</summary>
        /// <returns>The actual data instance of a ViewModel.</returns>
        public Router Data
        {
            get
            {
                if (!m_IsDisposed)
                {
                    return m_Data;
                }
                else
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
            }
        }

        /// <summary>
        /// Unlike the other getters this reads the field with a null check, so after Dispose it
        /// returns null instead of throwing.
        /// </summary>
        public string Alias => m_Data?.Alias;

        #endregion

        #region public MapViewRouterElement MapViewElement

        /// <summary>Gets the UI element.</summary>
        /// <returns>The UI element of the ViewModel.</returns>
        public MapViewRouterElement MapViewElement
        {
            get
            {
                if (!m_IsDisposed)
                {
                    return m_MapViewElement;
                }
                else
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
            }
        }

        #endregion

        #region public ObservableCollection<RouterBandViewModel> Bands

        /// <summary>Gets collection of all Bands of the Router.</summary>
        /// <returns>Collection of ViewModels of all Bands.</returns>
        public ObservableCollection<RouterBandViewModel> Bands
        {
            get
            {
                if (!m_IsDisposed)
                {
                    return m_Bands;
                }
                else
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
            }
        }

        #endregion

        #region public RouterViewModel(SnapshotViewModel parent, Router router, MapViewRouterElement routerElement)

        /// <summary>Initializes a new instance of the <see cref="RouterViewModel"/> class.</summary>
        /// <param name="parent">ViewModel of scan report, where data is placed.</param>
        /// <param name="router">Router that will be described by the ViewModel.</param>
        /// <param name="routerElement">MapViewElement that will be described by <see cref="RouterViewModel"/>.</param>
        /// <exception cref="ParameterException">One of the parameters is null.</exception>
        public RouterViewModel(SnapshotViewModel parent, Router router, MapViewRouterElement routerElement)
        {
            // Every argument is checked before any field is set, so a failed call leaves no
            // subscriptions behind.
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }
            
            if (router == null)
            {
                throw new ParameterException(nameof(router), router);
            }

            if (routerElement == null)
            {
                throw new ParameterException(nameof(routerElement), routerElement);
            }
            
            m_Parent = parent;
            m_IsDisposed  = false;
            m_Data        = router;
            m_MapViewElement = routerElement;
            
            m_Bands = new ObservableCollection<RouterBandViewModel>();
            // Each band view model is subscribed here, but the constructor itself adds no access
            // point elements to the map element.
            foreach (var band in m_Data.Bands)
            {
                var bandViewModel = new RouterBandViewModel(band);
                m_Bands.Add(bandViewModel);
                bandViewModel.PropertyChanged += Band_PropertyChanged;
            }
            
            // Dispose removes this subscription only while m_Data.Model is not 0.
            m_Data.Bands.Changed += Bands_Changed;
                        
            m_MapViewElement.IsChecked       = m_Data.IsChecked;
            m_MapViewElement.RouterMarker = Painter.GetRouterMarkerIcon(m_Data.IsChecked);
            // The router counts as above the floor when the floor's height (Parent.Parent) is
            // lower than the router's. For example, floor 2.5 and router 3.0 give true.
            // Data_PropertyChanged recomputes this when Height changes.
            m_MapViewElement.IsAboveFloorHeight = m_Data.Parent.Parent.Height < m_Data.Height;
            m_MapViewElement.RouterAlertInMapIcon = Painter.GetRouterAlertInMapIcon();
            m_Data.PropertyChanged += Data_PropertyChanged; 
        }

        #endregion

        #region public void Dispose()
        
        /// <summary>
        /// Safe to call more than once: after the first call m_IsDisposed is true and later calls
        /// do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed == false)
            {
                if (m_Data != null)
                {
                    m_Data.PropertyChanged -= Data_PropertyChanged;
                    
                    // Cannot unsubscribe from NotifyingList
                    // List might be already disposed
                    // If disposed 'Model' becomes 0
                    if (m_Data.Model != 0)
                    {
                        m_Data.Bands.Changed -= Bands_Changed;
                    }

                    m_Data = null;
                }

                if (m_MapViewElement != null)
                {
                    m_MapViewElement = null;
                }

                // Each band is unhooked from Band_PropertyChanged before it is disposed, then the
                // collection is emptied.
                foreach (var band in m_Bands)
                {
                    band.PropertyChanged -= Band_PropertyChanged;
                    band.Dispose();
                }
                m_Bands.Clear();

                // Set last, so the getters keep working while the teardown above runs.
                m_IsDisposed = true;
            }
        }

        #endregion

        #region private void Band_PropertyChanged(object sender, PropertyChangedEventArgs args)

        private void Band_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is RouterBandViewModel routerBandViewModel)
            {
                switch (args.PropertyName)
                {
                    case nameof(RouterBandViewModel.IsChecked):
                    {
                        // visible is true when the map already holds an element for this band's
                        // Id. A checked band with no element gets one, and an unchecked band with
                        // an element loses it. Other combinations change nothing.
                        var visible = m_MapViewElement.TryGetAccessPointElement(routerBandViewModel.Data.Id,
                            out var elem);


                        if (routerBandViewModel.IsChecked && !visible)
                        {
                            AddMapViewAccessPointElement(routerBandViewModel);
                        }
                        else if (!routerBandViewModel.IsChecked && visible )
                        {
                            m_MapViewElement.AccessPointElements.Elements.Remove(elem);
                        }

                        // Runs for every IsChecked change, so the router marker follows the band
                        // states even when no element was added or removed.
                        UpdatedIsChecked();
                        break;
                    }
                    case nameof(RouterBandViewModel.Ssid):
                    {
                        // Only bands that have a map element, which means checked bands, are
                        // renamed. Other SSID changes are ignored here.
                        if (m_MapViewElement.TryGetAccessPointElement(routerBandViewModel.Data.Id, out var elem))
                        {
                            elem.Name = routerBandViewModel.Data.Ssid;
                        }

                        break;
                    }
                }
            }
        }

        #endregion

        #region private void Bands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        
        private void Bands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            if (sender is NotifyingList<RouterBand>)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        foreach (RouterBand bandData in args.NewElements)
                        {
                            // Bands are matched by reference, so a band that already has a view
                            // model is not added twice.
                            var bandViewModel = m_Bands.FirstOrDefault(o => o.Data == bandData);
                            if (bandViewModel == null)
                            {
                                bandViewModel = new RouterBandViewModel(bandData);
                                m_Bands.Add(bandViewModel);
                                bandViewModel.PropertyChanged += Band_PropertyChanged;
                                // This comes after m_Bands.Add because
                                // AddMapViewAccessPointElement finds the band's position in
                                // m_Bands. An unchecked band gets no map element.
                                if (bandData.IsChecked)
                                {
                                    AddMapViewAccessPointElement(bandViewModel);
                                }
                            }
                        }
                        // After any addition, the router's checked state is refreshed and the
                        // parent's multifloor raster heatmap values are cleared before the parent
                        // is marked changed.
                        UpdatedIsChecked();
                        m_Data.Parent.ClearRasterHeatmapValuesForMultifloor();
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;

                    case NotifyingCollectionChangeType.Remove:
                        // If the current band is among the removed ones, the router's BandCurrent
                        // is reset to null.
                        if (args.OldElements.Contains(m_Data.BandCurrent))
                        {
                            m_Data.BandCurrent = null;
                        }

                        foreach (RouterBand bandData in args.OldElements)
                        {
                            var bandViewModel = m_Bands.FirstOrDefault(o => o.Data == bandData);
                            if (bandViewModel != null)
                            {
                                m_Bands.Remove(bandViewModel);
                                // The map element is removed only when the band was checked and an
                                // element with its Id exists.
                                if (bandViewModel.IsChecked && m_MapViewElement.TryGetAccessPointElement(bandData.Id, out var elem))
                                {
                                    m_MapViewElement.AccessPointElements.Elements.Remove(elem);
                                }

                                bandViewModel.PropertyChanged -= Band_PropertyChanged;
                                bandViewModel.Dispose();
                            }
                            
                            // Heatmap values are cleared for every removed band, even one that had
                            // no view model.
                            bandData.ClearAllHeatmapValuesForAccessPoint(true);
                        }
                        UpdatedIsChecked();
                        
                        // Removing AP should clear weighting
                        m_Data.Parent.Weights = null;
                        // Besides the weights, the parent's heatmap grids are also reset to null
                        // after a removal.
                        m_Data.Parent.HeatmapDataGrids = null;
                        
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        break;
                }
            }
        }
        #endregion

        #region private void UpdatedIsChecked()

        /// <summary>
        /// Copies the router's checked state to the map element and picks the matching marker icon.
        /// </summary>
        private void UpdatedIsChecked()
        {
            m_MapViewElement.IsChecked = m_Data.IsChecked;
            m_MapViewElement.RouterMarker = Painter.GetRouterMarkerIcon(m_Data.IsChecked);
        }

        #endregion

        #region private void AddMapViewAccessPointElement(RouterBandViewModel band)

        private void AddMapViewAccessPointElement(RouterBandViewModel band)
        {
            // addPos is the band's index among the checked bands, in m_Bands order. For example,
            // with A checked, B unchecked and C checked, adding C gives the list [A, C] and addPos
            // 1. An unchecked band gives -1 and nothing is added.
            var addPos = m_Bands.Where(o=>o.IsChecked).ToList().IndexOf(band);
            if (0 <= addPos)
            {
                // Both icons use the current marker type and the band type and differ only in the
                // last flag, false for the first and true for the second.
                var icons = new MapViewAccessPointElement.IconSet(
                    BasePainter.GetAccessPointMarkerIcon(
                        AppSettings.Default.AccessPointMarkerTypeCurrent,
                        band.Data.Type,
                        false),
                    BasePainter.GetAccessPointMarkerIcon(
                        AppSettings.Default.AccessPointMarkerTypeCurrent,
                        band.Data.Type,
                        true));

                var mapViewAccessPoint = new MapViewAccessPointElement(band.Data.Id, icons, m_MapViewElement)
                {
                    Name = band.Data.Ssid
                };

                // This assumes the elements collection holds exactly the checked bands in m_Bands
                // order. A position equal to the count appends, and a smaller one inserts.
                if (addPos == m_MapViewElement.AccessPointElements.Elements.Count)
                {
                    m_MapViewElement.AccessPointElements.Elements.Add(mapViewAccessPoint);
                }
                else
                {
                    m_MapViewElement.AccessPointElements.Elements.Insert(addPos, mapViewAccessPoint);
                }
            }
        }
        #endregion

        #region private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)

        /// <summary>
        /// Only Position, Alias, BandCurrent and Height are handled. Any other property name
        /// returns without effect.
        /// </summary>
        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Router)
            {
                switch (args.PropertyName)
                {
                    case nameof(Router.Position):
                        m_MapViewElement.InvalidateLooks();
                        break;
                    case nameof(Router.Alias):
                        // A rename marks the parent changed, updates the map label and raises this
                        // view model's own Alias notification.
                        m_Data.Parent.MarkAsChanged(DateTime.UtcNow);
                        m_MapViewElement.Name = m_Data.Alias;
                        RaisePropertyChangedEvent(nameof(Alias));

                        break;
                    case nameof(Router.BandCurrent):
                        // Selection is shown only for the router the parent has selected. Each
                        // checked band's element is selected when there is no current band or it
                        // is the current band. For example, a null BandCurrent selects all of
                        // them.
                        if (m_Parent.SelectedRouter == this)
                        {
                            foreach (var band in m_Data.Bands)
                            {
                                if (band.IsChecked && m_MapViewElement.TryGetAccessPointElement(band.Id, out var item))
                                {
                                    item.IsSelected = m_Data.BandCurrent == null || m_Data.BandCurrent == band;
                                }
                            }
                        }

                        break;
                    case nameof(Router.Height):
                        // Same comparison as in the constructor, recomputed when the router's
                        // height changes.
                        m_MapViewElement.IsAboveFloorHeight = m_Data.Parent.Parent.Height < m_Data.Height;
                        break;
                    default:
                        return;
                }
            }
        }

        #endregion
    }
}
