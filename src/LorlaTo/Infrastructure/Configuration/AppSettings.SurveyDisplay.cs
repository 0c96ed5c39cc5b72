using BaseFramework.Controls;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using System.ComponentModel;

namespace LorlaTo.Infrastructure.Configuration
{
    /// <summary>
    /// Class that manages the survey display settings of the <see cref="AppSettings"/> class
    /// </summary>
    public sealed class SurveyDisplaySettings : ISurveyDisplaySettings
    {
        /// <summary>
        /// Unlike the delegate-based wrappers, this class is bound directly to AppSettings and
        /// reads and writes its properties by name.
        /// </summary>
        private readonly AppSettings m_Settings;

        #region Members

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            // Handlers are attached to AppSettings itself, so they receive change events for every
            // AppSettings property, not only the display ones shown here.
            add { m_Settings.PropertyChanged += value; }
            remove { m_Settings.PropertyChanged -= value; }
        }

        /// <summary>
        /// Gets or sets the grouping type of access points grouping that is currently in use
        /// </summary>
        public AccessPointGroupingType SurveyAccessPointGroupingType
        {
            // Every property is a pass-through with no local state, so two wrappers over the same
            // AppSettings always agree.
            get { return m_Settings.SurveyAccessPointGroupingType; }
            set { m_Settings.SurveyAccessPointGroupingType = value; }
        }

        /// <summary>
        /// Gets or sets the sorting type of access points sorting that is currently set for the Explorer
        /// </summary>
        public AccessPointSortingType SurveyAccessPointSortingType
        {
            get { return m_Settings.SurveyAccessPointSortingType; }
            set { m_Settings.SurveyAccessPointSortingType = value; }
        }

        /// <summary>
        /// Gets or sets the access point sorting direction that is currently set for the explorer
        /// </summary>
        public SortingDirectionType SurveyAccessPointSortingDirectionType
        {
            get { return m_Settings.SurveyAccessPointSortingDirectionType; }
            set { m_Settings.SurveyAccessPointSortingDirectionType = value; }
        }

        /// <summary>
        /// Gets or sets the currently used visualization type on the Survey
        /// </summary>
        public VisualizationType SurveyVisualizationTypeCurrent
        {
            get { return m_Settings.SurveyVisualizationTypeCurrent; }
            set { m_Settings.SurveyVisualizationTypeCurrent = value; }
        }

        /// <summary>
        /// Gets or sets whether the map should be visible on the survey document
        /// </summary>
        public bool IsMapVisible
        {
            get { return m_Settings.IsMapVisible; }
            set { m_Settings.IsMapVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the path should be visible on the survey document
        /// </summary>
        public bool IsPathVisible
        {
            get { return m_Settings.IsPathVisible; }
            set { m_Settings.IsPathVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the unmeasured region should be visible on the survey document
        /// </summary>
        public bool IsUnmeasuredRegionVisible
        {
            get { return m_Settings.IsUnmeasuredRegionVisible; }
            set { m_Settings.IsUnmeasuredRegionVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether the interpolated region should be visible on the survey document
        /// </summary>
        public bool IsInterpolatedRegionVisible
        {
            get { return m_Settings.IsInterpolatedRegionVisible; }
            set { m_Settings.IsInterpolatedRegionVisible = value; }
        }

        /// <summary>
        /// Gets or sets whether to hide below minimum signal measurement regions
        /// </summary>
        public bool IsHideBelowMinimum
        {
            get { return m_Settings.IsHideBelowMinimum; }
            set { m_Settings.IsHideBelowMinimum = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an SurveyDisplaySettings instance
        /// </summary>
        /// <param name="settings">The instance of the <see cref="AppSettings"/> class</param>
        public SurveyDisplaySettings(AppSettings settings)
        {
            // The null check guarantees that m_Settings is set for every pass-through property.
            if (settings == null)
                throw new ParameterException(nameof(settings), settings);

            m_Settings = settings;
        }

        #endregion
    }
}
