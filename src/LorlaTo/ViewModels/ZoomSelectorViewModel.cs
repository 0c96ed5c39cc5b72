using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Controls;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides data to <see cref="LorlaTo.Controls.ZoomSelector"/> control.
    /// </summary>
    public class ZoomSelectorViewModel : ViewModel
    {
        #region PRIVATE FIELDS

        private readonly MapViewNavigator m_Navigator;
        private ZoomType m_ZoomTypeCurrent;
        private double m_ZoomCustom;
        private bool m_IsFitMeasuredRegionToViewAvailable;
        private Rect? m_MeasuredRegionRect;
        private PlacementMode m_SelectorMenuPlacement;

        #endregion

        /// <summary>
        /// Gets current map navigator passed to constructor.
        /// </summary>
        public MapViewNavigator Navigator { get { return m_Navigator; } }

        /// <summary>
        /// Gets or sets type of zoom <see cref="ZoomType"/> to set on a view of a map.
        /// </summary>
        public ZoomType ZoomTypeCurrent
        {
            get { return m_ZoomTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(ZoomType), value))
                    throw new PropertyAssignmentException(value);

                if (m_ZoomTypeCurrent != value)
                {
                    m_ZoomTypeCurrent = value;

                    // Custom keeps the current ZoomCustom value. Each preset pushes its exact
                    // factor, which also drives the navigator through ZoomCustom.
                    if (m_ZoomTypeCurrent != ZoomType.Custom)
                        ZoomCustom = m_ZoomTypeCurrent switch
                        {
                            ZoomType.Percentage25 => (double)0.25,
                            ZoomType.Percentage50 => (double)0.50,
                            ZoomType.Percentage100 => (double)1.00,
                            ZoomType.Percentage150 => (double)1.50,
                            ZoomType.Percentage200 => (double)2.00,
                            _ => throw new PropertyAssignmentException(m_ZoomTypeCurrent)
                        };

                    RaisePropertyChangedEvent(nameof(ZoomTypeCurrent));
                }
            }
        }

        /// <summary>
        /// Gets or sets custom zoom value represented as double number. Raises <see cref="PropertyAssignmentException"/> if value is not positive.
        /// </summary>
        public double ZoomCustom
        {
            get { return m_ZoomCustom; }
            set
            {
                // Zero or a negative scale is rejected before any state changes.
                if (value <= 0)
                    throw new PropertyAssignmentException(value);

                if (m_ZoomCustom != value)
                {
                    m_ZoomCustom = value;
                    // The two setters call each other; recursion ends because ZoomTypeCurrent
                    // returns early when the type is unchanged and, for a preset, writes back the
                    // same value that ZoomCustom already holds. Example: 0.5 maps to Percentage50,
                    // which sets ZoomCustom to 0.50 again, an equal value, so nothing more
                    // happens.
                    ZoomTypeCurrent = m_ZoomCustom switch
                    {
                        0.25 => ZoomType.Percentage25,
                        0.50 => ZoomType.Percentage50,
                        1.00 => ZoomType.Percentage100,
                        1.50 => ZoomType.Percentage150,
                        2.00 => ZoomType.Percentage200,
                        _ => ZoomType.Custom
                    };

                    if (m_Navigator.Scale != m_ZoomCustom)
                    {
                        // The navigator may clamp or round the requested scale. If it keeps a
                        // different value, the view model adopts it so both stay in agreement.
                        // That recursive call returns once the values match.
                        m_Navigator.Scale = m_ZoomCustom;
                        if (m_Navigator.Scale != m_ZoomCustom)
                            ZoomCustom = m_Navigator.Scale;
                    }

                    // These events are raised after any recursive adjustment, so bindings read the
                    // final value.
                    RaisePropertyChangedEvent(nameof(ZoomCustom));
                    RaisePropertyChangedEvent(nameof(ZoomValue));
                }
            }
        }

        /// <summary>
        /// Gets zoom value of the map in percentage. Zoom value is represented as a string with trailing '%'.
        /// </summary>
        public string ZoomValue { get { return string.Format("{0:#0}%", 100 * m_ZoomCustom); } }

        /// <summary>
        /// Gets special command to fit entire map to view.
        /// </summary>
        public ICommand FitMapToViewCommand { get { return Cmd.Create(() => m_Navigator.Fit()); } }

        /// <summary>
        /// Gets or sets bool value defining whether there is non empty measured region on the map.
        /// </summary>
        public bool IsFitMeasuredRegionToViewAvailable
        {
            get { return m_IsFitMeasuredRegionToViewAvailable; }
            set
            {
                if (m_IsFitMeasuredRegionToViewAvailable != value)
                {
                    m_IsFitMeasuredRegionToViewAvailable = value;
                    RaisePropertyChangedEvent(nameof(IsFitMeasuredRegionToViewAvailable));
                }
            }
        }

        /// <summary>
        /// Gets special command to fit measured area to view.
        /// </summary>
        public ICommand FitMeasuredRegionToViewCommand
        {
            get
            {
                Cmd.Operation operation = () =>
                {
                    if (m_MeasuredRegionRect.HasValue)
                        m_Navigator.Fit(this.m_MeasuredRegionRect.Value);
                };
                // The command is enabled only while a region rectangle is set. The operation
                // checks again because the rectangle can be cleared between the check and the
                // call.
                Cmd.Condition condition = () => this.m_MeasuredRegionRect.HasValue;
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets or sets measured region <see cref="Rect"/> on the map.
        /// </summary>
        public Rect? MeasuredRegionRect
        {
            get { return m_MeasuredRegionRect; }
            set
            {
                if (m_MeasuredRegionRect != value)
                {
                    m_MeasuredRegionRect = value;
                    RaisePropertyChangedEvent(nameof(MeasuredRegionRect));
                    // Re-query the command states so the fit-region command enables or disables
                    // with the rectangle.
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets placement of drop-down menu (defined by <see cref="LorlaTo.Controls.ZoomSelector"/>).
        /// </summary>
        public PlacementMode SelectorMenuPlacement
        {
            get { return this.m_SelectorMenuPlacement; }
            set
            {
                if (m_SelectorMenuPlacement != value)
                {
                    m_SelectorMenuPlacement = value;
                    RaisePropertyChangedEvent(nameof(SelectorMenuPlacement));
                }
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="ZoomSelectorViewModel"/> with passed parameters.
        /// </summary>
        /// <param name="navigator">Map navigator.</param>
        public ZoomSelectorViewModel(MapViewNavigator? navigator = null)
        {
            // Without a navigator passed in, the view model owns a private one, so zooming still
            // works but is not tied to any external view.
            m_Navigator = navigator ?? new MapViewNavigator();
            m_ZoomTypeCurrent = ZoomType.Percentage100;
            m_ZoomCustom = 1.0;
            m_IsFitMeasuredRegionToViewAvailable = false;
            m_MeasuredRegionRect = null;
            m_SelectorMenuPlacement = PlacementMode.Top;

            m_Navigator.Navigated += Navigator_Navigated;
        }

        /// <summary>
        /// A scale change made elsewhere, such as by a fit or a wheel zoom, is mirrored here. When
        /// the scale equals ZoomCustom, the setter does nothing, so a change that started here does
        /// not loop back.
        /// </summary>
        private void Navigator_Navigated(object? sender, EventArgs args)
        {
            if (sender is MapViewNavigator navigator)
                this.ZoomCustom = navigator.Scale;
        }
    }
}
