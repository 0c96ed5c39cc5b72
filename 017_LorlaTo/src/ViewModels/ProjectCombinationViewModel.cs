using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents a model of project combination dialog view.
    /// </summary>
    public class ProjectCombinationViewModel : DataErrorInfoViewModel
    {
        private readonly AppearanceType m_AppearanceTypeCurrent;

        private string                  m_Name;
        private readonly List<string>   m_IllegalNames;
        private readonly ObservableCollection<ProjectCombinationZoneGroupViewModel> m_ZoneGroups;
        private readonly int            m_ProjectCount;
        private readonly bool           m_IsZoneMergingAvailable;
        private bool                    m_IsZoneMergingEnabled;

        #region Properties

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value is <see langword="null"/>.</exception>
        public string Name
        {
            get => m_Name;
            set
            {
                if (value == null) throw new PropertyAssignmentException(value, "Name");
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets the collection of zone group elements.
        /// </summary>
        public ReadOnlyObservableCollection<ProjectCombinationZoneGroupViewModel> ZoneGroups => new ReadOnlyObservableCollection<ProjectCombinationZoneGroupViewModel>(m_ZoneGroups);

        /// <summary>
        /// Gets a value indicating whether zone merging feature is available.
        /// </summary>
        public bool IsZoneMergingAvailable => m_IsZoneMergingAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether zone merging feature is enabled.
        /// </summary>
        public bool IsZoneMergingEnabled
        {
            get => m_IsZoneMergingEnabled;
            set
            {
                if (m_IsZoneMergingEnabled != value)
                {
                    m_IsZoneMergingEnabled = value;
                    RaisePropertyChangedEvent(nameof(IsZoneMergingEnabled));
                    // Toggling merging reshapes the groups, and the new names are then recomputed,
                    // because visibility decides which zones compete for unique names.
                    UpdateZoneGroupElements();
                }
            }
        }

        /// <summary>
        /// Gets the command to merge projects.
        /// </summary>
        public ICommand MergeCommand => Cmd.Create((Window window) =>
        {
            // The checks run in order. Data errors come first, then the name clash dialog, which
            // may rename the project, then the feature check on the count of checked zones. The
            // dialog closes only if all of them pass.
            if (window != null && !HasDataErrors() && IsNameLegal() &&
                Root.Default.Features.ZoneCreation(true,
                    m_AppearanceTypeCurrent, false, m_ZoneGroups.SelectMany(o => o.OriginElements).Count(o => o.IsChecked))) window.DialogResult = true;
        },
        (window) =>
        {
            // Merge is enabled only when at least one zone is checked across all groups.
            return window != null && !HasDataErrors() && 0 < m_ZoneGroups.SelectMany(o => o.OriginElements).Count(o => o.IsChecked);
        });

        /// <summary>
        /// Gets the name of button to merge the projects.
        /// </summary>
        public string MergeCommandName => string.Format(Doc.ProjectCombination_Button_Merge, m_ProjectCount);
        
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ProjectCombinationViewModel class.
        /// </summary>
        /// <param name="appearance">The appearance variant.</param>
        /// <param name="illegalNames">The list of illegal names.</param>
        /// <param name="groups">The list of zone groups.</param>
        /// <param name="count">The number of projects.</param>
        /// <exception cref="ParameterException">The <paramref name="appearance"/> is out of range of the <see cref="AppearanceType"/> values.</exception>
        /// <exception cref="ParameterException">The <paramref name="illegalNames"/> is <see langword="null"/>.</exception>
        /// <exception cref="ParameterException">The <paramref name="groups"/> is <see langword="null"/> or contains at least one <see langword="null"/> element.</exception>
        /// <exception cref="ParameterException">The <paramref name="count"/> is not a positive value.</exception>
        public ProjectCombinationViewModel(AppearanceType appearance, IEnumerable<string> illegalNames, IEnumerable<ProjectCombinationZoneGroupViewModel> groups, int count)
        {
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw new ParameterException("appearance", appearance);
            }
            if (illegalNames == null)
            {
                throw new ParameterException("illegalNames", illegalNames);
            }
            if (groups == null || groups.Any(o => o == null))
            {
                throw new ParameterException("groups", groups);
            }
            if (count <= 0)
            {
                throw new ParameterException("count", count);
            }

            m_AppearanceTypeCurrent = appearance;
            // The default name is made unique against the illegal names before the user sees it.
            m_Name          = Naming.Revise(DocHelper.GetDefaultCombinedProjectName(), illegalNames, true, null, false, Naming.Rule.Project);
            m_IllegalNames  = new List<string>(illegalNames);
            m_ZoneGroups    = new ObservableCollection<ProjectCombinationZoneGroupViewModel>(groups);
            m_ProjectCount  = count;

            // Merging is offered only when some group holds two or more zones that share a name,
            // and it starts switched on whenever it is offered.
            m_IsZoneMergingAvailable    = groups.Any(o => 2 <= o.OriginElements.Count);
            m_IsZoneMergingEnabled      = m_IsZoneMergingAvailable;
            foreach (ProjectCombinationZoneGroupElementViewModel element in m_ZoneGroups.SelectMany(o => o.OriginElements))
            {
                // Each change to a check mark triggers a recompute of the zone names.
                element.PropertyChanged += Element_PropertyChanged;
            }
            UpdateZoneGroupElements();

            RegisterDataErrorInfoProperty(nameof(Name));
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns a string that represents the requested information about property of an interface.
        /// </summary>
        /// <param name="name">The corresponding property name.</param>
        /// <returns>A string that represents the requested information about property of an interface.</returns>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string value = null;
            if (name == nameof(Name) && !Naming.IsLegal(m_Name, Naming.Rule.Project))
            {
                value = string.Format(Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Project));
            }
            return value;
        }

        /// <summary>
        /// Gets the collection of selected projects with zones which selected.
        /// </summary>
        public IEnumerable<(string projectFilePath, IEnumerable<string> zoneNames)> GetSelection()
        {
            Dictionary<string, List<string>> origin = new Dictionary<string, List<string>>();
            foreach (ProjectCombinationZoneGroupElementViewModel element in m_ZoneGroups.SelectMany(o => o.OriginElements))
            {
                if (element.IsChecked)
                {
                    // Selections are grouped by project file path, in the order they first appear.
                    // A project with no checked zone is left out.
                    if (!origin.TryGetValue(element.ProjectFilePath, out List<string> zoneNames))
                    {
                        zoneNames = new List<string>();
                        origin.Add(element.ProjectFilePath, zoneNames);
                    }
                    // The current zone name is returned, not the revised ZoneNewName.
                    zoneNames.Add(element.ZoneCurrentName);
                }
            }
            return origin.Select(o => (o.Key, (IEnumerable<string>)o.Value));
        }

        private bool IsNameLegal()
        {
            bool value = false;
            // The name clash check ignores case. On a clash the user is offered a revised name,
            // and accepting it replaces Name and lets the merge continue.
            if (!m_IllegalNames.Any(o => string.Equals(o, m_Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                value = true;
            }
            else
            {
                string dialogName = Naming.Revise(m_Name, m_IllegalNames, true, null, false, Naming.Rule.Project);
                if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(dialogName)) == DgBoxButtonResult.Left)
                {
                    Name = dialogName;
                    value = true;
                }
            }
            return value;
        }

        #endregion
        #region Handlers

        private void UpdateZoneGroupElements()
        {
            foreach (ProjectCombinationZoneGroupViewModel group in m_ZoneGroups)
            {
                group.UpdateZoneGroupElements(m_IsZoneMergingEnabled);
            }

            // Names are made unique in order. Each visible zone is revised only against the
            // visible zones before it. For example, two visible zones named "Office" keep "Office"
            // for the first, and the second gets the revised form. Hidden zones keep their current
            // names.
            List<ProjectCombinationZoneGroupElementViewModel> results = new List<ProjectCombinationZoneGroupElementViewModel>();
            foreach (ProjectCombinationZoneGroupElementViewModel element in m_ZoneGroups.SelectMany(o => o.OriginElements))
            {
                if (element.IsVisible)
                {
                    element.ZoneNewName = Naming.Revise(element.ZoneCurrentName, results.Select(o => o.ZoneNewName), true, null, false, Naming.Rule.Zone);
                    results.Add(element);
                }
                else
                {
                    element.ZoneNewName = element.ZoneCurrentName;
                }
            }
        }

        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is ProjectCombinationZoneGroupElementViewModel && args.PropertyName == nameof(ProjectCombinationZoneGroupElementViewModel.IsChecked))
            {
                UpdateZoneGroupElements();
            }
        }
        #endregion
    }
}
