/*
 * Backs the wizard page where the user picks how far each measurement point reaches and whether
 * active scanning is on. A radius preset is looked up in the scale's own unit, stored, and
 * multiplied by the scale to give the pixel coverage radius of one sample element, which sits
 * inside an aggregation tool shown on the map. The active scan selector's result decides whether
 * that element shows active scanning, and IsMetric changes in the shared settings only refresh the
 * display-unit properties. The constructor subscribes to AppSettings.Default and to the selector,
 * so Dispose must be called to detach the page.
 */
namespace LorlaTo.ViewModels.Survey
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using BaseFramework.Exceptions;
    using BaseFramework.ViewModels;
    using LorlaTo.Controls;
    using LorlaTo.Controls.Survey;
    using LorlaTo.Resources.Strings;

    /// <summary>
    /// Wizard page for picking the coverage radius of measurement points and switching on active
    /// scanning. The scale is fixed at construction.
    /// </summary>
    public class SurveyDataPointPageViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly MapViewBundle m_Bundle;

        /// <summary>
        /// Never replaced after construction. Its Units decide which unit the stored radius uses,
        /// and its Value turns that radius into pixels.
        /// </summary>
        private readonly MapScale m_MapScale;

        /// <summary>
        /// Passed both to the feature check that guards radius changes and to the active scan
        /// selector.
        /// </summary>
        private readonly bool m_IsSampleProject;

        private readonly MapViewAggregationTool m_AggregationTool;

        /// <summary>
        /// This is the only element added to the aggregation tool. Its CoverageRadius is in image
        /// pixels.
        /// </summary>
        private readonly MapViewDataPointSampleElement m_DataPointSampleElement;

        private readonly MapViewTool m_MapViewToolCurrent;

        private SurveyDataPointRadiusType m_DataPointRadiusTypeCurrent;

        /// <summary>
        /// Held in m_MapScale.Units, not in the display unit, so a metric switch leaves it
        /// unchanged.
        /// </summary>
        private double m_DataPointRadius;

        private readonly ActiveScanTypeSelectorViewModel m_ActiveScanTypeSelector;

        public event EventHandler GoBackRequested;

        public event EventHandler GoNextRequested;

        public MapViewBundle Bundle
            => m_Bundle;

        /// <summary>
        /// Converted on each read. Because there is no setter, the settings handler raises this
        /// name by hand so bindings pick up the new unit.
        /// </summary>
        public MapScale MapScale
            => m_MapScale.GetIn(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);

        public string MapPhysicalUnitName
            => AppSettings.Default.IsMetric
                ? DocHelper.GetLengthTypeTinyName(LengthType.Meters)
                : DocHelper.GetLengthTypeTinyName(LengthType.Feet);

        public MapViewTool MapViewToolCurrent
            => m_MapViewToolCurrent;

        public SurveyDataPointRadiusType DataPointRadiusTypeCurrent
        {
            get => m_DataPointRadiusTypeCurrent;
            set
            {
                if (!Enum.IsDefined(typeof(SurveyDataPointRadiusType), value))
                {
                    throw new PropertyAssignmentException(value, "DataPointRadiusTypeCurrent");
                }

                // The feature check can silently reject the change. The property then keeps its
                // old value and raises no notification.
                if (m_DataPointRadiusTypeCurrent != value
                    && App.Features.DataPointRadiusEdit(true, m_IsSampleProject))
                {
                    m_DataPointRadiusTypeCurrent = value;

                    // The name, header and description are all computed from the type, so each one
                    // must be notified when the type changes.
                    this.RaisePropertyChangedEvent("DataPointRadiusTypeCurrent");
                    this.RaisePropertyChangedEvent("DataPointRadiusTypeCurrentName");
                    this.RaisePropertyChangedEvent("DataPointRadiusTypeHeader");
                    this.RaisePropertyChangedEvent("DataPointRadiusTypeDescription");

                    // Radius is stored in the scale's own units, and CoverageRadius is in pixels.
                    // At 20 px/m, 1.5 m becomes 30 px.
                    DataPointRadius = GetPredefinedRadius(m_DataPointRadiusTypeCurrent, m_MapScale.Units);
                    m_DataPointSampleElement.CoverageRadius = m_DataPointRadius * m_MapScale.Value;
                }
            }
        }

        /// <summary>
        /// Each defined preset maps to a menu label. A value without a case gives an empty string.
        /// </summary>
        public string DataPointRadiusTypeCurrentName
            => m_DataPointRadiusTypeCurrent switch
                {
                    SurveyDataPointRadiusType.Tiny      => Doc.MenuItem_DataPointRadiusTiny,
                    SurveyDataPointRadiusType.Small     => Doc.MenuItem_DataPointRadiusSmall,
                    SurveyDataPointRadiusType.Medium    => Doc.MenuItem_DataPointRadiusMedium,
                    SurveyDataPointRadiusType.Large     => Doc.MenuItem_DataPointRadiusLarge,
                    SurveyDataPointRadiusType.VeryLarge => Doc.MenuItem_DataPointRadiusVeryLarge,
                    SurveyDataPointRadiusType.Extra     => Doc.MenuItem_DataPointRadiusExtra,
                    _                                   => string.Empty
                };

        public string DataPointRadiusTypeHeader
            => m_DataPointRadiusTypeCurrent switch
                {
                    SurveyDataPointRadiusType.Tiny      => Doc.Text_DataPointRadiusTiny,
                    SurveyDataPointRadiusType.Small     => Doc.Text_DataPointRadiusSmall,
                    SurveyDataPointRadiusType.Medium    => Doc.Text_DataPointRadiusMedium,
                    SurveyDataPointRadiusType.Large     => Doc.Text_DataPointRadiusLarge,
                    SurveyDataPointRadiusType.VeryLarge => Doc.Text_DataPointRadiusVeryLarge,
                    SurveyDataPointRadiusType.Extra     => Doc.Text_DataPointRadiusExtra,
                    _                                   => string.Empty
                };

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        public string DataPointRadiusTypeDescription
        {
            get
            {
                // The text uses the display unit, not the stored unit, so it is built fresh after
                // each IsMetric change.
                var mapScale = m_MapScale.GetIn(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);
                // The diameter is twice the preset in the display unit, so Tiny in metres gives 2
                // × 1.5 = 3.
                var diameter = 2 * GetPredefinedRadius(m_DataPointRadiusTypeCurrent, mapScale.Units);

                var mapPhysicalUnitName = DocHelper.GetLengthTypeTinyName(mapScale.Units);

                // Rough point count: a grid of cells one diameter wide over the image. With
                // 1000×600 px at 20 px/m and a 3 m diameter: ceil(16.7) × ceil(10) = 17 × 10 = 170
                // points.
                var pointCount = m_Bundle != null ? (int)(Math.Ceiling(m_Bundle.MapSource.Image.PixelWidth / mapScale.Value / diameter) * Math.Ceiling(m_Bundle.MapSource.Image.PixelHeight / mapScale.Value / diameter)) : 0;

                // The arguments are the diameter twice, then the unit name and the point count.
                // The resource string decides which slots it uses.
                return string.Format(Doc.Text_DataPointRadius, diameter, diameter, mapPhysicalUnitName, pointCount);
            }
        }

        /// <summary>
        /// Only the radius type setter assigns this, and it raises a notification only when the
        /// value actually differs.
        /// </summary>
        public double DataPointRadius
        {
            get => m_DataPointRadius;
            private set
            {
                if (m_DataPointRadius != value)
                {
                    m_DataPointRadius = value;

                    this.RaisePropertyChangedEvent("DataPointRadius");
                }
            }
        }

        public ActiveScanTypeSelectorViewModel ActiveScanTypeSelector
            => m_ActiveScanTypeSelector;

        /// <summary>
        /// Each read builds a new command object that simply raises the event.
        /// </summary>
        public ICommand GoBackCommand
            => Cmd.Create(() => OnGoBackRequested(EventArgs.Empty));

        public ICommand GoNextCommand
            => Cmd.Create(() => OnGoNextRequested(EventArgs.Empty));

        /// <summary>
        /// Tiny with its predefined radius and active scan off is the default state.
        /// </summary>
        public bool IsChangedFromDefault
            => m_DataPointRadiusTypeCurrent != SurveyDataPointRadiusType.Tiny
               || m_DataPointRadius != GetPredefinedRadius(m_DataPointRadiusTypeCurrent, m_MapScale.Units)
               || m_DataPointSampleElement.IsActiveScanEnabled;

        /// <summary>
        /// Fields are set directly rather than through the setters, so the feature check is skipped
        /// and no change events fire during construction.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        public SurveyDataPointPageViewModel(MapViewBundle bundle, MapScale scale, bool isSampleProject)
        {
            if (bundle == null)
            {
                throw new ParameterException("bundle", bundle);
            }

            if (scale == null)
            {
                throw new ParameterException("scale", scale);
            }

            m_IsDisposed = false;

            m_Bundle = bundle;

            m_MapScale = scale;

            m_IsSampleProject = isSampleProject;

            m_AggregationTool = new MapViewAggregationTool();
            m_DataPointSampleElement = new MapViewDataPointSampleElement();

            // The sample element is shown only through the aggregation tool, which becomes the
            // current map tool.
            m_AggregationTool.Elements.Add(m_DataPointSampleElement);

            m_MapViewToolCurrent = m_AggregationTool;

            m_DataPointRadiusTypeCurrent = SurveyDataPointRadiusType.Tiny;
            // Tiny is the starting preset, given in the scale's unit so it matches what the type
            // setter and IsChangedFromDefault use.
            m_DataPointRadius = GetPredefinedRadius(m_DataPointRadiusTypeCurrent, m_MapScale.Units);

            // The selector starts at Disabled. Its result, not this argument, is what
            // UpdateDataPointSampleElement reads.
            m_ActiveScanTypeSelector = new ActiveScanTypeSelectorViewModel(Core.Scan.ActiveScanTarget.Disabled,
                m_IsSampleProject);

            // Radius times pixels per unit gives the pixel radius; at 20 px/m, 1.5 m becomes 30
            // px.
            m_DataPointSampleElement.CoverageRadius = m_DataPointRadius * m_MapScale.Value;
            // This value is replaced at the end of the constructor, once the selector's actual
            // result is read.
            m_DataPointSampleElement.IsActiveScanEnabled = false;

            // Dispose removes both subscriptions. AppSettings.Default outlives the page, and its
            // handler list would otherwise keep the page alive.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            m_ActiveScanTypeSelector.PropertyChanged += ActiveScanTypeSelectorViewModel_PropertyChanged;

            // Runs after the subscription, so the element matches the selector's result both now
            // and after later changes.
            UpdateDataPointSampleElement();
        }

        /// <summary>
        /// The flag makes repeated calls harmless. Only the two subscriptions are undone, and the
        /// tool and element are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_ActiveScanTypeSelector.PropertyChanged -= ActiveScanTypeSelectorViewModel_PropertyChanged;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Radius presets are defined in metres and converted to the target unit. Any type without
        /// a preset gives 0.
        /// </summary>
        public static double GetPredefinedRadius(SurveyDataPointRadiusType type, LengthType target)
        {
            // Both enums are checked first, so the switch below and the unit conversion only see
            // defined values.
            if (!Enum.IsDefined(typeof(SurveyDataPointRadiusType), type))
            {
                throw new ParameterException("type", type);
            }

            if (!Enum.IsDefined(typeof(LengthType), target))
            {
                throw new ParameterException("target", target);
            }

            // Presets are in metres. A defined type without a case here falls to 0.0, which would
            // give a zero coverage radius.
            var value = type switch
                {
                    SurveyDataPointRadiusType.Tiny => 1.5,
                    SurveyDataPointRadiusType.Small => 2.5,
                    SurveyDataPointRadiusType.Medium => 6.0,
                    SurveyDataPointRadiusType.Large => 7.5,
                    SurveyDataPointRadiusType.VeryLarge => 15.0,
                    SurveyDataPointRadiusType.Extra => 30.0,
                    _ => 0.0
                };

            // Converting from metres to metres leaves the preset as it is. For feet, the same
            // physical radius comes back in feet.
            return LengthTypeHelpers.ConvertLength(value, LengthType.Meters, target);
        }

        /// <summary>
        /// Active scan counts as enabled whenever the selector's result type is anything other than
        /// Disabled.
        /// </summary>
        private void UpdateDataPointSampleElement() =>
            m_DataPointSampleElement.IsActiveScanEnabled = m_ActiveScanTypeSelector.ActiveScanTargetResult.Type
                                                           != Base.Enums.ActiveScanTargetType.Disabled;

        private void OnGoBackRequested(EventArgs args) => GoBackRequested?.Invoke(this, args);

        private void OnGoNextRequested(EventArgs args) => GoNextRequested?.Invoke(this, args);

        /// <summary>
        /// Only a change of ActiveScanTargetResult from the selector matters here. Other property
        /// changes are ignored.
        /// </summary>
        private void ActiveScanTypeSelectorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is ActiveScanTypeSelectorViewModel && args.PropertyName == "ActiveScanTargetResult")
            {
                UpdateDataPointSampleElement();
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the display-unit properties are refreshed. The stored scale and the radius do
            // not depend on the setting.
            if (sender is AppSettings && args.PropertyName == "IsMetric")
            {
                this.RaisePropertyChangedEvent("MapScale");
                this.RaisePropertyChangedEvent("MapPhysicalUnitName");
                this.RaisePropertyChangedEvent("DataPointRadiusTypeDescription");
            }
        }
    }
}
