using System;
using System.ComponentModel;
using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;
using PlanningSnapshot = LorlaTo.Core.Data.Planning.Snapshot;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents a view-model for a snapshot's details
    /// </summary>
    public sealed class DetailsSnapshotViewModel : DataErrorInfoViewModel, IDisposable
    {
        /// <summary>
        /// Reference whether the instance is disposed
        /// </summary>
        private bool m_IsDisposed;

        #region Fields

        /// <summary>
        /// Parent information
        /// </summary>
        private readonly DetailsZoneViewModel m_Parent;

        /// <summary>
        /// Reference to the prototype
        /// </summary>
        private readonly SnapshotBase m_Prototype;
        
        /// <summary>
        /// Reference to the value of a name dirty property
        /// </summary>
        private string m_DirtyName;

        /// <summary>
        /// Reference whether the name can be changed (from a user point of view)
        /// </summary>
        private bool m_CanChangeName;

        /// <summary>
        /// Reference to the maximum length of the snapshot's name
        /// </summary>
        private int m_NameMaxLength;

        /// <summary>
        /// Reference to the value of a description dirty property
        /// </summary>
        private string m_DirtyDescription;

        /// <summary>
        /// Reference whether the description can be changed (from a user point of view)
        /// </summary>
        private bool m_CanChangeDescription;

        /// <summary>
        /// Reference to the maximum length of the snapshot description
        /// </summary>
        private int m_DescriptionMaxLength;

        /// <summary>
        /// Reference whether this view model is selected one
        /// </summary>
        private bool m_IsSelected;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets a parent information
        /// </summary>
        public DetailsZoneViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets or sets a value of a name property
        /// </summary>
        public string Name
        {
            get { return m_Prototype.Name; }

            set
            {
                // Disposal is checked before comparing, so a disposed instance throws even when
                // the value is unchanged.
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                // The prototype is written and stamped only on a real change, so re-assigning the
                // same name does not move its changing time.
                if (m_Prototype.Name != value)
                {
                    m_Prototype.Name = value;
                    // The change is stamped in UTC; the *Info properties convert it with
                    // ToLocalTime for display.
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of a name dirty property
        /// </summary>
        public string DirtyName
        {
            get { return m_DirtyName; }
            
            set
            {
                // Null is rejected before the disposal check, so a null value throws
                // PropertyAssignmentException even on a disposed instance.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "DirtyName");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                // Raising only on a real change keeps validation from re-running when the same
                // text is assigned again.
                if (m_DirtyName != value)
                {
                    m_DirtyName = value;
                    RaisePropertyChangedEvent("DirtyName");
                }
            }
        }

        /// <summary>
        ///  Gets or sets whether the name can be changed (from a user point of view)
        /// </summary>
        public bool CanChangeName
        {
            get { return m_CanChangeName; }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_CanChangeName != value)
                {
                    m_CanChangeName = value;
                    RaisePropertyChangedEvent("CanChangeName");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of the maximum length of the snapshot's name
        /// </summary>
        public int NameMaxLength
        {
            get { return m_NameMaxLength; }

            set
            {
                // Zero is allowed; only negative lengths are rejected.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "NameMaxLength");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent("NameMaxLength");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of a description property
        /// </summary>
        public string Description
        {
            get { return m_Prototype.Description; }
            
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_Prototype.Description != value)
                {
                    m_Prototype.Description = value;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of a description dirty property
        /// </summary>
        public string DirtyDescription
        {
            get { return m_DirtyDescription; }
            
            set
            {
                // Dirty values are never null, so validation can call Trim and the constraint
                // checks on them without a null test.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "DirtyDescription");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_DirtyDescription != value)
                {
                    m_DirtyDescription = value;
                    RaisePropertyChangedEvent("DirtyDescription");
                }
            }
        }

        /// <summary>
        ///  Gets or sets whether the description can be changed (from a user point of view)
        /// </summary>
        public bool CanChangeDescription
        {
            get { return m_CanChangeDescription; }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_CanChangeDescription != value)
                {
                    m_CanChangeDescription = value;
                    RaisePropertyChangedEvent("CanChangeDescription");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of the maximum length of the snapshot description
        /// </summary>
        public int DescriptionMaxLength
        {
            get { return m_DescriptionMaxLength; }

            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "DescriptionMaxLength");
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsSnapshotViewModel");
                }
                
                if (m_DescriptionMaxLength != value)
                {
                    m_DescriptionMaxLength = value;
                    RaisePropertyChangedEvent("DescriptionMaxLength");
                }
            }
        }

        /// <summary>
        /// Gets a creation time
        /// </summary>
        public DateTime CreationTime
        {
            get { return m_Prototype.CreationTime; }
        }
        
        /// <summary>
        /// Gets a creation time info
        /// </summary>
        public string CreationTimeInfo
        {
            // "g" is the current culture's short date plus short time; a disposed instance shows
            // an empty string instead.
            get { return !m_IsDisposed ? m_Prototype.CreationTime.ToLocalTime().ToString("g") : String.Empty; }
        }
        
        /// <summary>
        /// Gets a changing time
        /// </summary>
        public DateTime ChangingTime
        {
            get { return m_Prototype.ChangingTime; }
        }
        
        /// <summary>
        /// Gets a changing time info
        /// </summary>
        public string ChangingTimeInfo
        {
            get { return !m_IsDisposed ? m_Prototype.ChangingTime.ToLocalTime().ToString("g") : String.Empty; }
        }
        
        /// <summary>
        /// Gets a begin time of wireless measurements (for survey snapshots)
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                var snapshot = m_Prototype as Snapshot;
                // Planning snapshots have no measurement window and report default(DateTime),
                // which is 0001-01-01.
                return snapshot == null ? new DateTime() : snapshot.BeginTime;
            }
        }
        
        /// <summary>
        /// Gets a begin time info of wireless measurements (for survey snapshots)
        /// </summary>
        public string BeginTimeInfo
        {
            get
            {
                Snapshot snapshot;
                // The assignment inside the condition runs only when not disposed; snapshot is
                // read only after the cast succeeded.
                return (m_IsDisposed || ((snapshot = m_Prototype as Snapshot) == null))
                    ? String.Empty : snapshot.BeginTime.ToLocalTime().ToString("g");
            }
        }
        
        /// <summary>
        /// Gets a end time of wireless measurements (for survey snapshots)
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                var snapshot = m_Prototype as Snapshot;
                return snapshot == null ? new DateTime() : snapshot.EndTime;
            }
        }
        
        /// <summary>
        /// Gets a end time info of wireless measurements (for survey snapshots)
        /// </summary>
        public string EndTimeInfo
        {
            get
            {
                Snapshot snapshot;
                return (m_IsDisposed || ((snapshot = m_Prototype as Snapshot) == null))
                    ? String.Empty : snapshot.EndTime.ToLocalTime().ToString("g");
            }
        }
        
        /// <summary>
        /// Gets a duration of the snapshot
        /// </summary>
        public string DurationInfo
        {
            // The hours are total hours, so whole days count in: a 26‑hour span prints as
            // "26:00:00". Begin 10:00:00 and end 11:30:15 give "01:30:15". Planning snapshots use
            // default times for both ends and print "00:00:00".
            get
            {
                if (m_IsDisposed) return String.Empty;
                var duration = EndTime - BeginTime;
                return ((long)duration.TotalHours).ToString("00") + duration.ToString(@"\:mm\:ss");
            }
        }

        /// <summary>
        /// Gets a count of measured points (for survey snapshots)
        /// </summary>
        public int DataPointCount
        {
            get
            {
                var snapshot = m_Prototype as Snapshot;
                // A count of zero also stands for "not a survey snapshot", so callers that sum
                // counts can include every snapshot kind.
                return snapshot == null ? 0 : snapshot.DataPointCount;
            }
        }

        /// <summary>
        /// Gets a count of measured points (for survey snapshots)
        /// </summary>
        public string DataPointCountInfo
        {
            get
            {
                Snapshot snapshot;
                return (m_IsDisposed || ((snapshot = m_Prototype as Snapshot) == null))
                    ? String.Empty : snapshot.DataPointCount.ToString();
            }
        }

        /// <summary>
        /// Gets a count of planned access points (for planning snapshots)
        /// </summary>
        public int AccessPointCount
        {
            get
            {
                var snapshot = m_Prototype as PlanningSnapshot;
                // The view-model exposes the prototype's RouterCount under the name
                // AccessPointCount.
                return snapshot == null ? 0 : snapshot.RouterCount;
            }
        }
        
        /// <summary>
        /// Gets a count of planned access points (for planning snapshots)
        /// </summary>
        public string AccessPointCountInfo
        {
            get
            {
                PlanningSnapshot snapshot;
                return (m_IsDisposed || ((snapshot = m_Prototype as PlanningSnapshot) == null))
                    ? String.Empty : snapshot.RouterCount.ToString();
            }
        }
        
        /// <summary>
        /// Gets a value whether the snapshot is a result of a merge.
        /// </summary>
        public bool IsMerged
        {
            get { return m_Prototype.IsMerged; }
        }
        
        /// <summary>
        /// Gets or sets whether this view model is selected one
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }

            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("DetailsZoneViewModel");
                }
                
                // Only a real change raises the event and updates the root, which stops the root's
                // selection sweep from looping back here.
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");

                    if (m_IsSelected)
                    {
                        // Selecting pushes this item up through zone, project and details
                        // view-models to the root. The root then clears every other item's
                        // IsSelected flag, so at most one item stays selected.
                        m_Parent.Parent.Parent.DetailsCurrent = this;
                    }
                }
            }
        }
        
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes an instance of the view-model
        /// </summary>
        /// <param name="parent">Parent information</param>
        /// <param name="prototype">Prototype information</param>
        /// <param name="selected">Indicates whether the view-model is selected</param>
        public DetailsSnapshotViewModel(DetailsZoneViewModel parent, SnapshotBase prototype, object selected = null)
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

            m_DirtyName = m_Prototype.Name;
            // Sample projects are shown read-only. The prototype must have a grandparent project,
            // or this line throws.
            m_CanChangeName = !m_Prototype.Parent.Parent.IsSample;
            // Names are capped at 32 characters and descriptions at 256. These are the initial
            // limits offered to the view.
            m_NameMaxLength = 32;

            m_DirtyDescription = m_Prototype.Description;
            m_CanChangeDescription = !m_Prototype.Parent.Parent.IsSample;
            m_DescriptionMaxLength = 256;
            
            // This is a reference comparison with the model object passed in, not with a
            // view-model.
            m_IsSelected = m_Prototype == selected;

            // The prototype holds this handler until Dispose removes it. Without Dispose, the
            // prototype keeps this view-model alive.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;

            // Only the dirty properties are validated; Name and Description are written from them
            // once they pass.
            RegisterDataErrorInfoProperty("DirtyName");
            RegisterDataErrorInfoProperty("DirtyDescription");
        }
        
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Commit pending edits which exist in dirty properties
        /// </summary>
        public void CommitPendingEdits()
        {
            if (!m_IsDisposed)
            {
                // The description is committed on its own, so an illegal name does not block a
                // legal description.
                if (Constraints.IsDescriptionLegal(DirtyDescription))
                {
                    Description = DirtyDescription;
                }

                // A name that is illegal or clashes is dropped silently here; no revision prompt
                // is shown on commit. The trimmed name is checked for scope clashes.
                if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Project)
                    && m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName.Trim()))
                {
                    Name = DirtyName.Trim();
                }
            }
        }

        #endregion Public Methods

        #region IDisposable

        /// <summary>
        /// Free resources
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        #endregion IDisposable

        #region DataErrorInfo

        /// <summary>
        /// Provide any validation regarding the current instance.
        /// </summary>
        /// <param name="name">Name of the property to check</param>
        /// <returns>Some information regarding the instance validity if the property state is invalid, null otherwise</returns>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;

            switch (name)
            {
                case "DirtyName":
                    // Trimming assigns DirtyName, which raises a change and revalidates with the
                    // trimmed text. This pass then returns no error.
                    var trimmed = DirtyName.Trim();
                    // Ignoring case, the two strings differ only when whitespace was trimmed.
                    if (!String.Equals(trimmed, DirtyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DirtyName = trimmed;
                    }
                    else if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Project))
                    {
                        // The name is committed straight away once it is legal and unique in its
                        // scope. The Name change echoes back through Prototype_PropertyChanged
                        // with the same text, so no loop follows.
                        if (m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName))
                        {
                            Name = DirtyName;
                        }
                        else
                        {
                            // On a clash the user is offered a revised name that avoids every
                            // string the scope rejects. Accepting it revalidates and commits that
                            // name; declining restores the committed name.
                            var revised = Constraints.Naming.Revise(
                                DirtyName,
                                m_Prototype.NameScope.GetIllegalStrings(m_Prototype),
                                true);
                            
                            if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revised))
                                == DgBoxButtonResult.Okay)
                            {
                                DirtyName = revised;
                            }
                            else
                            {
                                DirtyName = Name;
                            }
                        }
                    }
                    else
                    {
                        // The message lists the characters the project naming rule forbids.
                        result = String.Format(
                            Doc.Text_IllegalName,
                            Constraints.Naming.GetIllegalCharactersInString(Constraints.Naming.Rule.Project));
                    }
                    break;

                case "DirtyDescription":
                    if (Constraints.IsDescriptionLegal(DirtyDescription))
                    {
                        Description = DirtyDescription;
                    }
                    else
                    {
                        result = Doc.Text_IllegalDescription;
                    }
                    break;
            }
            
            return result;
        }
        
        #endregion DataErrorInfo
        
        #region Model Tracking Events
        
        /// <summary>
        /// Handles the PropertyChanged event of the item prototypes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event parameters</param>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var snapshot = sender as SnapshotBase;
            if (snapshot != null)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                        RaisePropertyChangedEvent("Name");
                        // This keeps the edit box in step with changes made elsewhere in the
                        // model. A pending unsaved edit is overwritten.
                        DirtyName = snapshot.Name;
                        break;

                    case "Description":
                        RaisePropertyChangedEvent("Description");
                        DirtyDescription = snapshot.Description;
                        break;
                    
                    case "CreationTime":
                        RaisePropertyChangedEvent("CreationTime");
                        RaisePropertyChangedEvent("CreationTimeInfo");
                        break;

                    case "ChangingTime":
                        RaisePropertyChangedEvent("ChangingTime");
                        RaisePropertyChangedEvent("ChangingTimeInfo");
                        break;

                    case "BeginTime":
                        RaisePropertyChangedEvent("BeginTime");
                        RaisePropertyChangedEvent("BeginTimeInfo");
                        // The duration depends on both ends, so it is re-raised when either end
                        // time changes.
                        RaisePropertyChangedEvent("DurationInfo");
                        break;
                    
                    case "EndTime":
                        RaisePropertyChangedEvent("EndTime");
                        RaisePropertyChangedEvent("EndTimeInfo");
                        RaisePropertyChangedEvent("DurationInfo");
                        break;
                    
                    case "DataPointCount":
                        RaisePropertyChangedEvent("DataPointCount");
                        RaisePropertyChangedEvent("DataPointCountInfo");
                        break;
                    
                    // The model's RouterCount is mapped to this view-model's access-point names.
                    case "RouterCount":
                        RaisePropertyChangedEvent("AccessPointCount");
                        RaisePropertyChangedEvent("AccessPointCountInfo");
                        break;
                    
                    case "IsMerged":
                        RaisePropertyChangedEvent("IsMerged");
                        break;
                }
            }
        }
        
        #endregion
    }
}
