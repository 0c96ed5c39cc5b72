using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// A single element in a Tree, representing a zone in a survey project.
    /// </summary>
    public class PredictiveAdvancedReportTreeViewElement : ViewModel
    {
        #region Fields

        private readonly string m_Name;
        private readonly string m_Comment;
        private readonly bool m_Radiobutton;

        private bool m_IsEnabled;
        private readonly object m_Tag;
        private bool? m_IsChecked;
        private readonly ObservableCollection<PredictiveAdvancedReportTreeViewElement> m_Elements;
        private bool m_UpdateDenied; // flag to deny property update if children's states are changing now

        private bool m_IsSingleItem;
        private bool m_IsCheckBoxVisible;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Zone or AP name.
        /// </summary>
        public string Name => m_Name;

        /// <summary>
        /// A synonim of Name because most of the time it's used as a header and the class can be used for other items too.
        /// </summary>
        public string Header => m_Name;

        /// <summary>
        /// Zone comment (e.g. the number of APs).
        /// </summary>
        public string Comment => m_Comment != null && !m_Comment.Equals("0") ? string.Format(LorlaTo.Resources.Strings.Doc.Report_APCountInSnapshot, m_Comment) : string.Empty;
        
        /// <summary>
        /// Radio button indicator. Used for single choice selection.
        /// </summary>
        public bool Radiobutton => m_Radiobutton;

        /// <summary>
        /// A tag is used to identify the tree item in code.
        /// </summary>
        public object Tag => m_Tag;
        
        /// <summary>
        /// Enable/disable a tree item.
        /// </summary>
        public bool IsEnabled
        {
            get => m_IsEnabled;
            set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;

                    RaisePropertyChangedEvent(nameof(IsEnabled));
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }

        /// <summary>
        /// Whether the zone is linked to a floor.
        /// </summary>
        private bool IsZoneInBuilding
        {
            // Only a zone with a building gets the relaxed parent rule in UpdateProperties and the
            // single-checked-child rule in Element_PropertyChanged.
            get => Tag is Zone zone && zone.Building != null;
        }
        
        /// <summary>
        /// Tri-state check: true, false, or null when enabled children are mixed. Only
        /// UpdateProperties can store null; assigning null from outside throws.
        /// </summary>
        public bool? IsChecked
        {
            get => m_IsChecked;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(IsChecked));
                }

                if (m_IsChecked != value)
                {
                    m_IsChecked = value;

                    RaisePropertyChangedEvent(nameof(IsChecked));
                    
                    // Blocks UpdateProperties while children are pushed, since each child's change
                    // comes back through Element_PropertyChanged. Without it the parent would
                    // recompute from a half-updated list and overwrite the value just set.
                    m_UpdateDenied = true;
                    foreach (var element in m_Elements)
                    {
                        if (element.Radiobutton)
                        {
                            // Radio children are never checked or unchecked by the parent; they
                            // are only enabled while the parent is checked, so their own choice
                            // survives.
                            element.IsEnabled = m_IsChecked ?? false;
                        }
                        else if (element.IsEnabled)
                        {
                            // Disabled children keep their state. Cascading here recurses through
                            // the child's own setter, so a whole subtree follows.
                            element.IsChecked = value;
                        }
                    }

                    m_UpdateDenied = false;
                }
            }
        }
        
        /// <summary>
        /// Hides CheckBox or RadioButton on UI.
        /// </summary>
        public bool IsCheckBoxVisible
        {
            get => m_IsCheckBoxVisible;
            set
            {
                if (m_IsCheckBoxVisible != value)
                {
                    m_IsCheckBoxVisible = value;
                    RaisePropertyChangedEvent(nameof(IsCheckBoxVisible));
                }
            }
        }

        /// <summary>
        /// Indicates if this item is the only subitem of its parent item.  
        /// </summary>
        public bool IsSingleItem
        {
            get => m_IsSingleItem;
            private set { m_IsSingleItem = value; }
        }

        public ICommand ToggleCheckedCommand => Cmd.Create(
            () =>
            {
                // A checked radio button cannot uncheck itself by being clicked again; only a
                // checkbox, or an unchecked radio button, toggles.
                if (!m_Radiobutton || !m_IsChecked.GetValueOrDefault())
                {
                    IsChecked = !m_IsChecked.GetValueOrDefault();
                }
            },
            () => m_IsEnabled);

        /// <summary>
        /// A new read-only wrapper is built on every get. It still reflects the live list, but
        /// bindings see a different instance each time.
        /// </summary>
        public ReadOnlyObservableCollection<PredictiveAdvancedReportTreeViewElement> Elements => new ReadOnlyObservableCollection<PredictiveAdvancedReportTreeViewElement>(m_Elements);

        public bool HasElements => m_Elements.Count != 0;
        
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAdvancedReportTreeViewElement" /> class.
        /// </summary>
        /// <param name="name">The zone or AP name.</param>
        /// <param name="tag">The tag. Usually a zone or AP.</param>
        /// <param name="enabled">The enabled flag.</param>
        /// <param name="elements">The list of child zones.</param>
        /// <param name="radioButton">The radiobutton flag.</param>
        /// <param name="isCheckedOnStart">The default value of IsChecked property.</param>
        /// <param name="comment">The comment to the object (zone or AP).</param>
        /// <exception cref="ParameterException">
        /// name
        /// or
        /// name
        /// </exception>
        public PredictiveAdvancedReportTreeViewElement(string name, object tag, bool enabled, IEnumerable<PredictiveAdvancedReportTreeViewElement> elements = null, bool radioButton = false, bool isCheckedOnStart = true, string comment = null)
        {
            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            m_Name = name;
            m_Tag = tag;
            m_IsEnabled = enabled;
            // A disabled element always starts unchecked, whatever isCheckedOnStart says.
            m_IsChecked = enabled && isCheckedOnStart;
            m_Elements = new ObservableCollection<PredictiveAdvancedReportTreeViewElement>();
            m_UpdateDenied = false;
            m_Radiobutton = radioButton;
            m_IsCheckBoxVisible = true;

            if (elements != null)
            {
                foreach (var element in elements)
                {
                    if (element == null)
                    {
                        throw new ParameterException(nameof(name), name);
                    }

                    // The parent listens to every child so its own tri-state can follow child
                    // changes. Nothing here ever detaches these handlers.
                    element.PropertyChanged += Element_PropertyChanged;
                    m_Elements.Add(element);
                }
            }

            // This walks the children's own subtrees, not this element's place in its parent. The
            // parent's constructor later sets this element's flag.
            UpdateSingleItemFlags(m_Elements);
            // The comment is read later by the Comment property through Equals; a null value
            // there gives an empty comment when that property is read.
            m_Comment = comment;
        }

        #endregion Constructors
        
        #region Methods

        /// <summary>
        /// Updates the properties.
        /// </summary>
        private void UpdateProperties()
        {
            if (!m_UpdateDenied)
            {
                bool allChecked = true;
                bool anyEnabled = false;

                // Disabled children are ignored. With no enabled children, allChecked stays true
                // and the parent becomes checked.
                foreach (var element in m_Elements.Where(o => o.m_IsEnabled))
                {
                    allChecked &= element.m_IsChecked == true;
                    // Despite the name, this is true when any enabled child is checked or partly
                    // checked.
                    anyEnabled |= element.m_IsChecked != false;
                }

                // Example: enabled children true, false give null; all false give false; all true
                // give true.
                bool? parentIsChecked = !allChecked ? (!anyEnabled ? (bool?)false : null) : true;

                if (IsZoneInBuilding)
                {
                    // this is a hack: all zones should have IsChecked == false if all their APs has IsChecked == false,
                    // but it makes user to check/uncheck every building separately while the predictive analysis
                    // can do it for all the building's floors at once
                    parentIsChecked = anyEnabled ? true : false;
                }

                if (m_IsChecked != parentIsChecked)
                {
                    // The field is written directly, without cascading, so a child change never
                    // pushes state back down to its siblings.
                    m_IsChecked = parentIsChecked;
                    RaisePropertyChangedEvent(nameof(IsChecked));
                }
            }
        }

        /// <summary>
        /// Sets SingleItems flags to all tree items.
        /// </summary>
        /// <param name="treeElements">Collection of treeViewElements.</param>
        public void UpdateSingleItemFlags(IEnumerable<PredictiveAdvancedReportTreeViewElement> treeElements)
        {
            foreach (var item in treeElements)
            {
                if (item.Elements != null && item.Elements.Any())
                {
                    List<PredictiveAdvancedReportTreeViewElement> childItems = item.Elements.ToList();

                    // Only a child with no siblings is flagged single. The flag is set again on
                    // every pass, so it stays correct when this is rerun.
                    if (childItems.Count == 1)
                    {
                        childItems.First().IsSingleItem = true;
                    }
                    else
                    {
                        foreach (var childItem in childItems)
                        {
                            childItem.IsSingleItem = false;
                        }
                    }

                    UpdateSingleItemFlags(item.Elements);
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="INotifyPropertyChanged.PropertyChanged"/> event of a child element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is PredictiveAdvancedReportTreeViewElement element)
            {
                if (args.PropertyName == nameof(IsChecked))
                {
                    // When a building zone gets a newly checked child, all other children are
                    // unchecked. Each of those calls re-enters this handler with false, so the
                    // exclusion does not repeat.
                    if (IsZoneInBuilding && element.IsChecked == true)
                    {
                        // make sure only a single child of a building zone is checked
                        // this is to show the user that child elements won't be be included in the report
                        foreach (var zoneViewModel in m_Elements)
                        {
                            if (!ReferenceEquals(zoneViewModel, element))
                            {
                                zoneViewModel.IsChecked = false;
                            }
                        }
                    }
                    
                    UpdateProperties();
                }
            }
        }
        
        #endregion //Methods
    }
}
