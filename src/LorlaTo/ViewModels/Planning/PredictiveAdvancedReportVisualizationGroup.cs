/*
 * Holds a named, ordered set of visualization elements for one report, built once from the given
 * list of visualization types, with this group as each element's parent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// A view model for the list of visualizations that will be included in a report.
    /// </summary>
    public class PredictiveAdvancedReportVisualizationGroup : ViewModel
    {
        #region Fields

        private readonly PredictiveAdvancedReport m_Parent;
        private readonly string m_Name;
        private readonly ObservableCollection<PredictiveAdvancedReportVisualizationElement> m_VisualizationElements;

        #endregion //Fields

        #region Properties

        public PredictiveAdvancedReport Parent => m_Parent;
        public string Name => m_Name;

        /// <summary>
        /// Each read wraps the same underlying collection in a new read-only view, so callers see
        /// later changes but cannot add or remove elements.
        /// </summary>
        public ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationElement> VisualizationElements =>
            new ReadOnlyObservableCollection<PredictiveAdvancedReportVisualizationElement>(m_VisualizationElements);

        #endregion //Properties

        /// <summary>
        /// All three arguments must be non-null; the list is enumerated once, in order, and an
        /// empty list gives an empty group.
        /// </summary>
        public PredictiveAdvancedReportVisualizationGroup(PredictiveAdvancedReport parent, string name, IEnumerable<VisualizationType> visualizations)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (visualizations == null)
            {
                throw new ParameterException(nameof(visualizations), visualizations);
            }

            m_Parent = parent;
            m_Name = name;

            m_VisualizationElements = new ObservableCollection<PredictiveAdvancedReportVisualizationElement>();

            // A type listed twice gives two elements bound to the same setting keys, and an
            // undefined type makes the element constructor throw.
            foreach (var visualization in visualizations)
            {
                var item = new PredictiveAdvancedReportVisualizationElement(this, visualization);
                m_VisualizationElements.Add(item);
            }
        }
    }
}
