/*
 * Groups related visualization types under one caption in the advanced report options. The
 * constructor rejects null arguments and creates one element per type, in the given order, each
 * pointing back to this group; an empty list gives a group with no elements. The element list is
 * fixed after construction, and each get of VisualizationElements wraps it in a new read-only
 * view.
 */
namespace LorlaTo.ViewModels.Survey {
    public class SurveyAdvancedReportVisualizationGroup : BaseFramework.ViewModels.ViewModel {
        private readonly SurveyAdvancedReport m_Parent;
        private readonly string m_Name;
        private readonly System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportVisualizationElement> m_VisualizationElements;
        public SurveyAdvancedReport Parent { get => m_Parent; }
        public string Name { get => m_Name; }
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationElement> VisualizationElements {
            get { return new System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportVisualizationElement>(m_VisualizationElements); }
        }
        public SurveyAdvancedReportVisualizationGroup(SurveyAdvancedReport parent, string name, System.Collections.Generic.IEnumerable<LorlaTo.Base.Enums.VisualizationType> visualizations) {
            if (parent == null) { throw new BaseFramework.Exceptions.ParameterException("parent", parent, null); }
            if (name == null) { throw new BaseFramework.Exceptions.ParameterException("name", name, null); }
            if (visualizations == null) { throw new BaseFramework.Exceptions.ParameterException("visualizations", visualizations, null); }
            m_Parent = parent;
            m_Name = name;
            m_VisualizationElements = new System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportVisualizationElement>();
            // Each element reads its flags from AppSettings as it is created, so the group's
            // elements start from the stored choices.
            foreach (var visualization in visualizations) {
                var element = new SurveyAdvancedReportVisualizationElement(this, visualization);
                m_VisualizationElements.Add(element);
            }
        }
    }
}
