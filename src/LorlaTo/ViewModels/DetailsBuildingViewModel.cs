/*
 * Wraps one Building for the project details tree, keeping edited name and description text apart
 * from the model and building one child view model per floor whose counts it sums. Edits reach the
 * model in two ways: the validation callback writes legal values at once and prompts when a name
 * is taken, and CommitPendingEdits writes whatever is still pending. Model PropertyChanged events
 * are forwarded as this view model's own notifications and copied back into the edit text. After
 * Dispose the model subscription and the children are released, every setter throws
 * ObjectDisposedException, and the Info strings read empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Base.Helpers;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Details of a building for the project details view: it keeps uncommitted name and
    /// description text apart from the model, and it sums the survey counts over its floors.
    /// </summary>
    public sealed class DetailsBuildingViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Set once in Dispose and never cleared; every property setter checks it before doing
        /// anything else except argument checks.
        /// </summary>
        private bool m_IsDisposed;
        private readonly DetailsProjectViewModel m_Parent;
        private readonly Building m_Prototype;
        /// <summary>
        /// Starts as the model name and is overwritten from the model whenever the model raises a
        /// Name change.
        /// </summary>
        private string m_DirtyName;
        private bool m_CanChangeName;
        /// <summary>
        /// Exposed to the view as the allowed input length; the constructor sets it to 32.
        /// </summary>
        private int m_NameMaxLength;
        private string m_DirtyDescription;
        private bool m_CanChangeDescription;
        private int m_DescriptionMaxLength;
        /// <summary>
        /// One child per floor, filled only in the constructor and emptied in Dispose, so floors
        /// added to the model later do not appear here.
        /// </summary>
        private readonly List<DetailsZoneViewModel> m_Zones;
        private bool m_IsSelected;
        private bool m_IsExpanded;

        #region Properties

        public DetailsProjectViewModel Parent => m_Parent;

        /// <summary>
        /// Writes straight to the model and stamps the change time; UI edits go through DirtyName
        /// and are validated first.
        /// </summary>
        public string Name
        {
            get => m_Prototype.Name;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                // Comparing first means that assigning the same text does not mark the model
                // changed.
                if (m_Prototype.Name != value)
                {
                    // No PropertyChanged for Name is raised here; that notification comes from
                    // Prototype_PropertyChanged when the model reports the change.
                    m_Prototype.Name = value;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Holds edited name text until it is validated; null is rejected so that Trim calls in
        /// validation cannot throw.
        /// </summary>
        public string DirtyName
        {
            get => m_DirtyName;
            set
            {
                // The null check runs before the disposed check, so null is reported as a
                // PropertyAssignmentException even after Dispose.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "DirtyName");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_DirtyName != value)
                {
                    m_DirtyName = value;
                    RaisePropertyChangedEvent("DirtyName");
                }
            }
        }

        public bool CanChangeName
        {
            get => m_CanChangeName;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_CanChangeName != value)
                {
                    m_CanChangeName = value;
                    RaisePropertyChangedEvent("CanChangeName");
                }
            }
        }

        public int NameMaxLength
        {
            get => m_NameMaxLength;
            set
            {
                // A negative limit is rejected before the disposed check, so it throws
                // PropertyAssignmentException even on a disposed instance.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "NameMaxLength");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent("NameMaxLength");
                }
            }
        }

        public string Description
        {
            get => m_Prototype.Description;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                // Same rule as Name: an unchanged description leaves the model's change state
                // alone.
                if (m_Prototype.Description != value)
                {
                    m_Prototype.Description = value;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        public string DirtyDescription
        {
            get => m_DirtyDescription;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "DirtyDescription");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_DirtyDescription != value)
                {
                    m_DirtyDescription = value;
                    RaisePropertyChangedEvent("DirtyDescription");
                }
            }
        }

        public bool CanChangeDescription
        {
            get => m_CanChangeDescription;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_CanChangeDescription != value)
                {
                    m_CanChangeDescription = value;
                    RaisePropertyChangedEvent("CanChangeDescription");
                }
            }
        }

        public int DescriptionMaxLength
        {
            get => m_DescriptionMaxLength;
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "DescriptionMaxLength");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_DescriptionMaxLength != value)
                {
                    m_DescriptionMaxLength = value;
                    RaisePropertyChangedEvent("DescriptionMaxLength");
                }
            }
        }

        public DateTime CreationTime => m_Prototype.CreationTime;

        /// <summary>
        /// Once disposed, the info strings are empty so that bindings still being read show
        /// nothing.
        /// </summary>
        public string CreationTimeInfo => !m_IsDisposed ? this.CreationTime.ToLocalTime().ToString("g") : String.Empty;

        public DateTime ChangingTime => m_Prototype.ChangingTime;

        /// <summary>
        /// The "g" format gives the short date and short time of the current culture, after
        /// conversion to local time.
        /// </summary>
        public string ChangingTimeInfo => !m_IsDisposed ? this.ChangingTime.ToLocalTime().ToString("g") : String.Empty;

        public IEnumerable<DetailsZoneViewModel> Zones => m_Zones;

        /// <summary>
        /// New wrappers are built on every read, so bindings get fresh instances each time this is
        /// evaluated.
        /// </summary>
        public IEnumerable<ViewModel> Items =>
            m_Zones.Select(o => new DetailsLevelViewModel(o, o.Overlap));

        /// <summary>
        /// Reads 0 after Dispose, because the zone list is cleared there.
        /// </summary>
        public int ZoneCount => m_Zones.Count;

        public string ZoneCountInfo => !m_IsDisposed ? this.ZoneCount.ToString() : string.Empty;

        /// <summary>
        /// Sums the children's counts; for example, floors with 3 and 5 snapshots give 8, and a
        /// building with no floors gives 0. This class raises no change event for these sums.
        /// </summary>
        public int SnapshotCount => m_Zones.Sum(o => o.SnapshotCount);

        public string SnapshotCountInfo =>
            !m_IsDisposed ? this.SnapshotCount.ToString() : String.Empty;

        public int DataPointCount => m_Zones.Sum(o => o.DataPointCount);

        public string DataPointCountInfo =>
            !m_IsDisposed ? this.DataPointCount.ToString() : String.Empty;

        public int AccessPointCount => m_Zones.Sum(o => o.AccessPointCount);

        public string AccessPointCountInfo =>
            !m_IsDisposed ? this.AccessPointCount.ToString() : string.Empty;

        public bool IsSelected
        {
            get => m_IsSelected;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");
                    // Only selecting updates DetailsCurrent; setting false leaves the
                    // grandparent's current item as it was.
                    if (m_IsSelected)
                    {
                        // Selecting this building also makes it the current details item of the
                        // grandparent.
                        m_Parent.Parent.DetailsCurrent = this;
                    }
                }
            }
        }

        public bool IsExpanded
        {
            get => m_IsExpanded;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsBuildingViewModel");
                }

                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }
        #endregion

        /// <summary>
        /// The selected object is passed down to every floor, so one reference can select or expand
        /// the matching item anywhere in this subtree.
        /// </summary>
        public DetailsBuildingViewModel(DetailsProjectViewModel parent, Building prototype, object selected = null)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Prototype = prototype;
            // The edit text begins equal to the model, so validating an untouched field finds
            // nothing new to write.
            m_DirtyName = m_Prototype.Name;
            // Sample projects are read-only, so both name and description are locked there.
            m_CanChangeName = !m_Prototype.Parent.IsSample;
            m_NameMaxLength = 32;
            m_DirtyDescription = m_Prototype.Description;
            m_CanChangeDescription = !m_Prototype.Parent.IsSample;
            m_DescriptionMaxLength = 256;
            m_Zones = new List<DetailsZoneViewModel>();
            // Matching is by reference; another Building instance with the same values is not
            // selected.
            m_IsSelected = ReferenceEquals(m_Prototype, selected);

            // Floors are listed in reverse order of the model collection.
            foreach (var o in m_Prototype.Floors.Reverse())
            {
                // Each floor receives the project view model as its parent, not this building.
                m_Zones.Add(new DetailsZoneViewModel(parent, o, selected));
            }

            // Expanded when there is no selection at all, or when the selection is this building
            // or anything under it.
            m_IsExpanded =
                selected == null || m_IsSelected || m_Zones.Any(z =>
                    z.IsSelected || z.Overlap.IsSelected || z.Snapshots.Any(s => s.IsSelected));
            // Until Dispose removes this handler, the model holds a reference to this instance.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;

            // These two names are the only ones registered, and OnDataErrorInfoProperty handles
            // exactly these two.
            RegisterDataErrorInfoProperty(nameof(DirtyName));
            RegisterDataErrorInfoProperty(nameof(DirtyDescription));
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is detached before the children are disposed, so a model event
                // during teardown cannot write to a half-disposed instance.
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                foreach (var o in m_Zones)
                {
                    o.Dispose();
                }

                m_Zones.Clear();
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Commits only values that pass the same rules as validation; an illegal name or
        /// description is silently left uncommitted.
        /// </summary>
        public void CommitPendingEdits()
        {
            if (!m_IsDisposed)
            {
                // An illegal description is skipped; the model keeps its old text and
                // DirtyDescription stays as typed.
                if (Constraints.IsDescriptionLegal(DirtyDescription))
                {
                    Description = DirtyDescription;
                }

                // The name must also be unique within its scope, compared after trimming.
                if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Building) &&
                    m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName.Trim()))
                {
                    // For example, a pending name of "  Main  " is stored as "Main".
                    Name = DirtyName.Trim();
                }

                // Floors are committed even when this building's own name or description was
                // rejected.
                foreach (var a in m_Zones)
                {
                    a.CommitPendingEdits();
                }
            }
        }

        protected override string OnDataErrorInfoProperty(string name)
        {
            string error = null;
            switch (name)
            {
                case "DirtyName":
                {
                    // Trimming removes only whitespace, so if the case-insensitive comparison
                    // below finds the texts equal, no trimming happened and the text is unchanged.
                    var trimmedDirtyName = DirtyName.Trim();
                    // When trimming changes the text, only the trimmed value is written back;
                    // setting it raises validation again, which then checks the trimmed name.
                    if (!string.Equals(trimmedDirtyName, DirtyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // For example, " Lab " becomes "Lab"; this pass reports no error, and the
                        // pass raised by the new value checks "Lab".
                        DirtyName = trimmedDirtyName;
                    }
                    else if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Building))
                    {
                        // In this branch DirtyName has no outer whitespace, so this check matches
                        // the trimmed check in CommitPendingEdits.
                        if (m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName))
                        {
                            // A legal, unique name reaches the model during validation, without
                            // waiting for CommitPendingEdits.
                            Name = DirtyName;
                        }
                        else
                        {
                            // For a name that is already taken, a revised unique name is offered.
                            // OK accepts it, and anything else reverts to the current model name.
                            var revised = Constraints.Naming.Revise(DirtyName,
                                m_Prototype.NameScope.GetIllegalStrings(m_Prototype), true, null, false,
                                Constraints.Naming.Rule.Building);
                            // The prompt runs inside validation, so the binding that raised
                            // validation waits until the user answers.
                            var result = App.Navigator.Alert(
                                DgBox.GetNameAlreadyExistsErrorViewModel(revised));
                            if (result == DgBoxButtonResult.OK)
                            {
                                DirtyName = revised;
                            }
                            else
                            {
                                // Reverting to the model name means this pass returns no error for
                                // the rejected text.
                                DirtyName = Name;
                            }
                        }
                    }
                    else
                    {
                        // The message lists every character that the building naming rule forbids.
                        error = String.Format(Doc.Text_IllegalName,
                            Constraints.Naming.GetIllegalCharactersInString(Constraints.Naming.Rule
                                .Building));
                    }

                    break;
                }
                case "DirtyDescription":
                {
                    if (Constraints.IsDescriptionLegal(DirtyDescription))
                    {
                        // A legal description is written to the model at once, just as a legal
                        // name is.
                        Description = DirtyDescription;
                    }
                    else
                    {
                        error = Doc.Text_IllegalDescription;
                    }

                    break;
                }
            }

            return error;
        }

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Events from a sender that is not a Building are ignored.
            if (sender is Building prototype)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                    {
                        // The model-facing property is notified before the edit text is resynced.
                        RaisePropertyChangedEvent("Name");
                        // Keeps the edit text in step when the model changes from elsewhere.
                        // Setting it to the same value raises no event, so there is no loop.
                        DirtyName = prototype.Name;
                        break;
                    }
                    case "Description":
                    {
                        RaisePropertyChangedEvent("Description");
                        DirtyDescription = prototype.Description;
                        break;
                    }
                    case "CreationTime":
                    {
                        // Both the raw time and its formatted text are notified, since the Info
                        // property derives from the raw one.
                        RaisePropertyChangedEvent("CreationTime");
                        RaisePropertyChangedEvent("CreationTimeInfo");
                        break;
                    }
                    case "ChangingTime":
                    {
                        RaisePropertyChangedEvent("ChangingTime");
                        RaisePropertyChangedEvent("ChangingTimeInfo");
                        break;
                    }
                }
            }
        }
    }
}
