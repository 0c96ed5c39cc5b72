/*
 * Holds the appearance and two legend view models, all built once in the constructor, and exposes
 * data-scale settings for the visualization type that a subclass supplies through
 * DataScaleVisualizationTypeCurrent. Every data-scale property and the apply command forward to
 * VisualizationTypeUtils with that type, so this class keeps no scale state of its own. Dispose
 * releases the legend at most once.
 */
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using System;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    public abstract class VisualizationParametersViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once Dispose has run, so later calls skip the legend disposal instead of repeating
        /// it.
        /// </summary>
        private bool m_IsDisposed;

        private readonly AppearanceType m_Appearance;
        private readonly LegendViewModel m_Legend;
        private readonly RssiLegendViewModel m_RssiLegend;

        public AppearanceType Appearance => m_Appearance;

        public LegendViewModel Legend => m_Legend;

        public RssiLegendViewModel RssiLegend => m_RssiLegend;

        /// <summary>
        /// Subclasses choose which visualization type's settings every property and command below
        /// reads and writes; it is read again on each access, so a changed value redirects them
        /// all.
        /// </summary>
        protected abstract VisualizationType DataScaleVisualizationTypeCurrent { get; }

        public HeatmapDataScaleType DataScaleTypeCurrent
        {
            get
            {
                return VisualizationTypeUtils.GetDataScaleType(DataScaleVisualizationTypeCurrent);
            }

            set
            {
                // Rejects integers cast to the enum that match no named member before they reach
                // the shared settings.
                if (!Enum.IsDefined(typeof(HeatmapDataScaleType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(DataScaleTypeCurrent));
                }

                VisualizationTypeUtils.SetDataScaleType(DataScaleVisualizationTypeCurrent, value);
            }
        }

        public string DataScaleTypeCurrentValue
        {
            get
            {
                return VisualizationTypeUtils.GetDataScaleTypeCurrentValue(DataScaleVisualizationTypeCurrent);
            }
        }

        public bool IsActualDataScaleOptionVisible
        {
            get
            {
                return VisualizationTypeUtils.GetIsActualDataScaleOptionVisible(DataScaleVisualizationTypeCurrent);
            }
        }

        public bool IsActualDescriptionVisible
        {
            get
            {
                return VisualizationTypeUtils.GetIsActualDescriptionVisible(DataScaleVisualizationTypeCurrent);
            }
        }

        /// <summary>
        /// Each read of this property builds a new command that applies the current visualization
        /// type's data scale to all visualizations.
        /// </summary>
        public ICommand ApplyDataScaleTypeToAllVisualizationsCommand
        {
            get
            {
                return Cmd.Create(() => { VisualizationTypeUtils.ApplyDataScaleTypeToAllVisualizations(DataScaleVisualizationTypeCurrent); });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualizationParametersViewModel"/> class.
        /// </summary>
        /// <param name="appearance">The application appearance style.</param>
        /// <param name="actualRangeResolver">Default implementation for the <see cref="LegendViewModel.ActualRangeResolver"/>.</param>
        protected VisualizationParametersViewModel(AppearanceType appearance, Func<VisualizationType, Func<(double From, double To)?>> actualRangeResolver = null)
        {
            // Only the Survey and Planning values are accepted. Any other value, including one cast
            // from an integer, throws before the legends are built.
            if (appearance != AppearanceType.Survey && appearance != AppearanceType.Planning)
            {
                throw new ParameterException(nameof(appearance), appearance);
            }

            m_IsDisposed = false;
            m_Appearance = appearance;

            // The legend receives the range resolver as given, which is null when the caller
            // passes none.
            m_Legend = new LegendViewModel(appearance, actualRangeResolver);
            m_RssiLegend = new RssiLegendViewModel();
        }

        /// <summary>
        /// Virtual so subclasses can extend it; only the legend is released here, and the flag
        /// turns repeat calls into no-ops.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Legend.Dispose();

                m_IsDisposed = true;
            }
        }
    }
}
