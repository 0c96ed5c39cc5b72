/*
 * Models one node of a check-box tree: a name, an attached object, a fixed enabled flag, and a
 * nullable check state where null means partly checked. Checking a node pushes the same state down
 * to its enabled children. A child's IsChecked change makes its parent recompute its own state
 * from those children, so changes flow both down and up the tree. m_UpdateDenied stops that upward
 * recompute while a parent is itself pushing a value down.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <inheritdoc />
    public class SurveyAdvancedReportTreeViewElement : ViewModel
    {
        #region Private fields

        private readonly string m_Name;

        /// <summary>
        /// The object the node stands for. It is stored as given, may be null and is not used by
        /// this class.
        /// </summary>
        private readonly object m_Tag;

        private readonly bool m_IsEnabled;
        /// <summary>
        /// Starts equal to the enabled flag. Null can appear only through UpdateProperties, because
        /// the setter rejects it.
        /// </summary>
        private bool? m_IsChecked;

        private readonly ObservableCollection<SurveyAdvancedReportTreeViewElement> m_Elements;

        /// <summary>
        /// Set while this node assigns its children, so their change events do not trigger a
        /// recompute of this node in the middle of the loop.
        /// </summary>
        private bool m_UpdateDenied;

        #endregion

        #region Public properties

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
        }

        public bool? IsChecked
        {
            get
            {
                return m_IsChecked;
            }

            set
            {
                // Callers may set only true or false. The indeterminate state comes only from the
                // recompute over the children.
                if (null == value)
                {
                    throw new PropertyAssignmentException(value, "IsChecked");
                }
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");

                    m_UpdateDenied = true;
                    // Disabled children keep their state, and UpdateProperties ignores them too,
                    // so they do not affect this node. Example: setting true on a node with three
                    // enabled children raises each child's event, the guard skips each one, and
                    // this node stays true.
                    foreach (SurveyAdvancedReportTreeViewElement element in m_Elements)
                    {
                        if (element.IsEnabled)
                        {
                            element.IsChecked = value;
                        }
                    }
                    m_UpdateDenied = false;
                }
            }
        }

        public ICommand ToggleCheckedCommand
        {
            get
            {
                return Cmd.Create(delegate ()
                {
                    // Indeterminate counts as unchecked, so toggling a partly checked node checks
                    // it and all its enabled children.
                    IsChecked = !(m_IsChecked ?? false);
                },
                delegate ()
                {
                    return m_IsEnabled;
                });
            }
        }

        public ReadOnlyObservableCollection<SurveyAdvancedReportTreeViewElement> Elements
        {
            // A new read-only view is returned on each read. The children are fixed after
            // construction, because nothing in this class adds or removes them.
            get { return new ReadOnlyObservableCollection<SurveyAdvancedReportTreeViewElement>(m_Elements); }
        }

        public bool HasElements
        {
            get
            {
                return 0 != m_Elements.Count;
            }
        }

        #endregion

        #region Constructor

        public SurveyAdvancedReportTreeViewElement(string name, object tag, bool enabled, IEnumerable<SurveyAdvancedReportTreeViewElement> elements = null)
        {
            // Assign the name
            if (null == name)
            {
                throw new ParameterException("name", name);
            }
            m_Name = name;

            // Assign the original object
            m_Tag = tag;

            // Assign the enable state flag
            m_IsEnabled = enabled;

            // Assign the check state of the checkbox
            m_IsChecked = enabled;

            // Initialize inner collection of elements
            m_Elements = new ObservableCollection<SurveyAdvancedReportTreeViewElement>();
            m_UpdateDenied = false;
            // A null argument makes a leaf. Each child is subscribed so this node hears its
            // IsChecked changes. A child's check state is not aligned with this node's own state
            // here.
            if (null != elements)
            {
                foreach (SurveyAdvancedReportTreeViewElement element in elements)
                {
                    if (null == element)
                    {
                        throw new ParameterException("name", name);
                    }
                    element.PropertyChanged += Element_PropertyChanged;
                    m_Elements.Add(element);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Recomputes the state from the enabled children: all checked gives true, some gives null,
        /// none gives false. Example: enabled children true and false give newIsChecked false and
        /// newIsCheckedNotNull true, so the result is null. With no enabled children the result is
        /// true.
        /// </summary>
        private void UpdateProperties()
        {
            if (!m_UpdateDenied)
            {
                bool newIsChecked = true;
                bool newIsCheckedNotNull = false;
                foreach (SurveyAdvancedReportTreeViewElement element in m_Elements)
                {
                    if (element.m_IsEnabled)
                    {
                        newIsChecked = newIsChecked && (element.m_IsChecked ?? false);
                        newIsCheckedNotNull = newIsCheckedNotNull || (element.m_IsChecked ?? false);
                    }
                }

                bool? newIsCheckedNewVar = newIsChecked ? true : newIsCheckedNotNull ? (bool?)null : false;
                if (m_IsChecked != newIsCheckedNewVar)
                {
                    // Writes the field directly instead of using the setter, so nothing is pushed
                    // back down. The raised event lets this node's own parent recompute in turn.
                    m_IsChecked = newIsCheckedNewVar;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        #endregion

        #region Event handlers

        private void Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only IsChecked changes from child nodes matter. Other property changes are ignored.
            if (sender is SurveyAdvancedReportTreeViewElement && args.PropertyName == "IsChecked")
            {
                UpdateProperties();
            }
        }

        #endregion
    }
}
