/*
 * Models one checkbox node in the zone and snapshot tree of the advanced report options, with
 * child nodes and a three-state check mark. Setting IsChecked on a node pushes the value down to
 * its enabled children. Each node also listens to its children's PropertyChanged and recomputes
 * its own mark as true, false, or null for a mix. m_UpdateDenied suppresses that upward
 * recomputation while the node is pushing a value down, and the single-item flag marks a child
 * that has no siblings.
 */
using System.Linq;

namespace LorlaTo.ViewModels.Survey {
    public class SurveyAdvancedReportTreeViewElement : BaseFramework.ViewModels.ViewModel {
        private readonly string m_Name;
        /// <summary>
        /// Holds whatever object the creator passes; SurveyAdvancedReport passes a Zone or a
        /// Snapshot.
        /// </summary>
        private readonly object m_Tag;
        private readonly bool m_IsEnabled;
        /// <summary>
        /// Null means the enabled children are partly checked. The setter never stores null; only
        /// UpdateProperties does.
        /// </summary>
        private bool? m_IsChecked;
        private readonly System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportTreeViewElement> m_Elements;
        /// <summary>
        /// True only while IsChecked is pushing its value to the children, so their change events
        /// do not recompute this node mid-loop.
        /// </summary>
        private bool m_UpdateDenied;
        private bool m_IsSingleItem;
        public string Name { get => m_Name; }
        public object Tag { get => m_Tag; }
        public bool IsEnabled { get => m_IsEnabled; }
        public bool IsSingleItem {
            get { return m_IsSingleItem; }
            set {
                if (m_IsSingleItem != value) {
                    m_IsSingleItem = value;
                    RaisePropertyChangedEvent("IsSingleItem");
                }
            }
        }
        public bool? IsChecked {
            get { return m_IsChecked; }
            set {
                // Null is refused here; the mixed state is produced only by UpdateProperties from
                // the children.
                if (!value.HasValue) { throw new BaseFramework.Exceptions.PropertyAssignmentException(value, "IsChecked"); }
                if (m_IsChecked != value) {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                    // Without this flag, each child's IsChecked event would make this node recount
                    // a half-updated set of children and raise a spurious intermediate mark.
                    // Disabled children keep their own value.
                    m_UpdateDenied = true;
                    foreach (var element in m_Elements) {
                        if (element.IsEnabled) {
                            element.IsChecked = value;
                        }
                    }
                    m_UpdateDenied = false;
                }
            }
        }
        public System.Windows.Input.ICommand ToggleCheckedCommand {
            get {
                return BaseFramework.ViewModels.Cmd.Create(
                () => {
                    // Null and false both toggle to true, and true toggles to false. The command
                    // can run only when the node is enabled.
                    IsChecked = !(m_IsChecked.HasValue && m_IsChecked.Value);
                },
                    () => { return m_IsEnabled; });
            }
        }
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportTreeViewElement> Elements {
            get { return new System.Collections.ObjectModel.ReadOnlyObservableCollection<SurveyAdvancedReportTreeViewElement>(m_Elements); }
        }
        public bool HasElements { get => 0 != m_Elements.Count; }
        /// <summary>
        /// The node starts checked exactly when it is enabled. Each child is subscribed so that its
        /// IsChecked changes reach UpdateProperties, and a null child throws.
        /// </summary>
        public SurveyAdvancedReportTreeViewElement(string name, object tag, bool enabled, System.Collections.Generic.IEnumerable<SurveyAdvancedReportTreeViewElement>? elements = null) {
            if (name == null) { throw new BaseFramework.Exceptions.ParameterException("name", name, null); }
            m_Name = name;
            m_Tag = tag;
            m_IsEnabled = enabled;
            m_IsChecked = enabled;
            m_Elements = new System.Collections.ObjectModel.ObservableCollection<SurveyAdvancedReportTreeViewElement>();
            m_UpdateDenied = false;
            m_IsSingleItem = false;
            if (elements != null) {
                foreach (var element in elements) {
                    if (element == null) { throw new BaseFramework.Exceptions.ParameterException("name", name, null); }
                    element.PropertyChanged += Element_PropertyChanged;
                    m_Elements.Add(element);
                }
            }
            UpdateSingleItemFlags(m_Elements);
        }
        /// <summary>
        /// With exactly one element, that element is flagged as single. With zero or several
        /// elements, every element is cleared. A null argument does nothing.
        /// </summary>
        public void UpdateSingleItemFlags(System.Collections.Generic.IEnumerable<SurveyAdvancedReportTreeViewElement>? treeElements) {
            if (treeElements != null) {
                var elements = treeElements.ToList();
                if (1 == elements.Count) {
                    elements.First().IsSingleItem = true;
                } else {
                    foreach (var element in elements) {
                        element.IsSingleItem = false;
                    }
                }
            }
        }
        private void UpdateProperties() {
            if (!m_UpdateDenied) {
                // Only enabled children count. anyChecked stays true only if each counted child is
                // checked, and anyUnchecked becomes true if any counted child is checked. Example:
                // true and false gives null; true and true gives true; false and false gives
                // false; no enabled children gives true.
                var anyChecked = true;
                var anyUnchecked = false;
                foreach (var element in m_Elements) {
                    if (element.m_IsEnabled) {
                        anyChecked &= element.m_IsChecked.GetValueOrDefault();
                        anyUnchecked |= element.m_IsChecked.GetValueOrDefault();
                    }
                }

                var isChecked = anyChecked
                    ? (bool?)true
                    : anyUnchecked
                        ? (bool?)null
                        : false;

                // Assigns the field directly instead of using the setter, which would reject null
                // and push the value back down to the children.
                if (m_IsChecked != isChecked) {
                    m_IsChecked = isChecked;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }
        private void Element_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) {
            // Only IsChecked changes from child nodes trigger a recount; IsSingleItem and other
            // notifications are ignored.
            if ((sender is SurveyAdvancedReportTreeViewElement) && ("IsChecked" == args.PropertyName)) {
                UpdateProperties();
            }
        }
    }
}
