using System;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core.Data.Projects;
using static LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;
using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides the details of a single Snapshot of a Zone.
    /// </summary>
    public sealed class SnapshotDetailsViewModel : DataErrorInfoViewModel, IDisposable
    {
        //---------------- Fields ---------------------------
        #region Fields - general

        /// <summary>
        /// Backing field for IsDisposed property.
        /// </summary>
        private bool m_IsDisposed;

        #endregion


        //---------------- Parent ---------------------------
        #region Parent.

        /// <summary>
        /// Backing field for private Parent property.
        /// </summary>
        private ZoneDetailsViewModel m_Parent;

        /// <summary>
        /// Gets associated Snapshot's Parent.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public ZoneDetailsViewModel Parent { get { return m_Parent; } }

        #endregion


        //---------------- Name -----------------------------
        #region Name.

        /// <summary>
        /// Event raised when the remote entity has been requested to change the Name property and
        /// is waiting for the single value that replaced the current one to become available.
        /// </summary>
        public event EventHandler NameChangeRequested;

        /// <summary>
        /// Gets or sets Snapshot's Name.
        /// The setter may raise <see cref="E:PropertyChanged"></see> and <see cref="NameChangeRequested"></see> events.
        /// </summary>
        public string Name
        {
            get
            {
                // Returning null lets bindings read a disposed instance without an exception.
                if (m_IsDisposed) return null;
                // The name is stored per instance in the parent's name scope. After Dispose,
                // m_Parent is null, so the getter returns null instead of reading the scope.
                return m_Parent.SnapshotNameScope.Get(this);
            }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                // Only a real change is stored, announced and relayed. Setting the current value
                // again raises no events, which stops the DirtyName and Name relay from looping.
                if (!m_Parent.SnapshotNameScope.IsEquals(this, value))
                {
                    // The value goes into the scope before PropertyChanged is raised, so listeners
                    // that read Name see the new value.
                    m_Parent.SnapshotNameScope.Set(this, value);
                    RaisePropertyChangedEvent("Name");
                    // Keeps the editor copy in step when Name is set from code rather than through
                    // the editor.
                    DirtyName = value;
                    RaiseNameChangeRequestedEvent();
                }
            }
        }

        /// <summary>
        /// Backing field for DirtyName property.
        /// </summary>
        private string m_DirtyName;

        /// <summary>
        /// Gets or sets this ViewModel's dirty(unaccepted) copy of Name property. The property can be bound
        /// directly to the associated editor, warranting its smooth display during automatic format checks.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string DirtyName
        {
            get { return m_DirtyName; }

            set
            {
                // Null is rejected because validation calls Trim on this value. The null check
                // comes before the disposed check, so null fails the same way before and after
                // Dispose.
                if (value == null) throw new PropertyAssignmentException(value, "DirtyName");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_DirtyName != value)
                {
                    m_DirtyName = value;
                    RaisePropertyChangedEvent("DirtyName");
                }
            }
        }

        /// <summary>
        /// Backing field for CanChangeName property.
        /// </summary>
        private bool m_CanChangeName;

        /// <summary>
        /// Gets or sets whether potential editor of Snapshot’s Name property should allow this property to change.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool CanChangeName
        {
            get { return m_CanChangeName; }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_CanChangeName != value)
                {
                    m_CanChangeName = value;
                    RaisePropertyChangedEvent("CanChangeName");
                }
            }
        }

        /// <summary>
        /// Backing field for NameMaxLength property.
        /// </summary>
        private int m_NameMaxLength;

        /// <summary>
        /// Gets or sets maximum number of characters in a Snapshot’s Name property editor.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public int NameMaxLength
        {
            get { return m_NameMaxLength; }

            set
            {
                // Zero is accepted; only negative limits are rejected.
                if (value < 0) throw new PropertyAssignmentException(value, "NameMaxLength");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent("NameMaxLength");
                }
            }
        }

        #endregion


        //---------------- Description ----------------------
        #region Description.

        /// <summary>
        /// Event raised when the remote entity has been requested to change the Description property and
        /// is waiting for the single value that replaced the current one to become available.
        /// </summary>
        public event EventHandler DescriptionChangeRequested;

        /// <summary>
        /// Backing field for Description property.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Gets or sets Snapshot's Description property.
        /// The setter may raise <see cref="E:PropertyChanged"></see> and <see cref="DescriptionChangeRequested"></see> events.
        /// </summary>
        public string Description
        {
            get { return m_Description; }

            set
            {
                // Description stays non-null. This matches the empty string the constructor sets
                // and the relay from DirtyDescription.
                if (value == null) throw new PropertyAssignmentException(value, "Description");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");
                    // Keeps the editor copy in step when Description is set from code. When the
                    // value comes from DirtyDescription, this assignment is equal and raises
                    // nothing.
                    DirtyDescription = value;
                    RaiseDescriptionChangeRequestedEvent();
                }
            }
        }

        /// <summary>
        /// Backing field for DirtyDescription property.
        /// </summary>
        private string m_DirtyDescription;

        /// <summary>
        /// Gets or sets this ViewModel's dirty(unaccepted) copy of Description property. The property can be bound
        /// directly to the associated editor, warranting its smooth display during automatic format checks.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string DirtyDescription
        {
            get { return m_DirtyDescription; }

            set
            {
                // Null is rejected so the description check and the relay to Description always
                // get a string.
                if (value == null) throw new PropertyAssignmentException(value, "DirtyDescription");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_DirtyDescription != value)
                {
                    m_DirtyDescription = value;
                    RaisePropertyChangedEvent("DirtyDescription");
                }
            }
        }

        /// <summary>
        /// Backing field for CanChangeDescription property.
        /// </summary>
        private bool m_CanChangeDescription;

        /// <summary>
        /// Gets or sets whether potential editor of Snapshot’s Description property should allow this property to change.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool CanChangeDescription
        {
            get { return m_CanChangeDescription; }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_CanChangeDescription != value)
                {
                    m_CanChangeDescription = value;
                    RaisePropertyChangedEvent("CanChangeDescription");
                }
            }
        }

        /// <summary>
        /// Backing field for DescriptionMaxLength property.
        /// </summary>
        private int m_DescriptionMaxLength;

        /// <summary>
        /// Gets or sets maximum number of characters in a Snapshot’s Description property editor.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public int DescriptionMaxLength
        {
            get
            {
                return m_DescriptionMaxLength;
            }

            set
            {
                // Zero is accepted; only negative limits are rejected.
                if (value < 0) throw new PropertyAssignmentException(value, "DescriptionMaxLength");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_DescriptionMaxLength != value)
                {
                    m_DescriptionMaxLength = value;
                    RaisePropertyChangedEvent("DescriptionMaxLength");
                }
            }
        }

        #endregion


        //---------------- CreationTime ---------------------
        #region CreationTime.

        /// <summary>
        /// Backing field for CreationTime property.
        /// </summary>
        private DateTime m_CreationTime;

        /// <summary>
        /// Gets or sets date and Universal Time when the Snapshot was created.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return m_CreationTime;
            }

            set 
            {
                // Only UTC values are accepted, so the Info properties can convert them to local
                // time with ToLocalTime. The Kind check runs before the disposed check, so a
                // non-UTC value always fails with PropertyAssignmentException.
                if (value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, "CreationTime");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_CreationTime != value)
                {
                    m_CreationTime = value;
                    RaisePropertyChangedEvent("CreationTime");
                    // CreationTimeInfo is derived from CreationTime and has to be refreshed with
                    // it.
                    RaisePropertyChangedEvent("CreationTimeInfo");
                }
            }
        }

        /// <summary>
        /// Gets info about date and Local Time when the Snapshot was created.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string CreationTimeInfo
        {
            get
            {
                // Like the other Info properties, this returns an empty string after Dispose
                // rather than throwing.
                if (m_IsDisposed) return string.Empty;
                // Converts to the machine's local zone and formats with the current culture's
                // short date and short time pattern. For example, 14:30 UTC shows as 16:30 on a
                // machine at UTC+2.
                return m_CreationTime.ToLocalTime().ToString("g");
            }
        }

        #endregion
        

        //---------------- ChangingTime ---------------------
        #region ChangingTime.

        /// <summary>
        /// Backing field for ChangingTime property.
        /// </summary>
        private DateTime m_ChangingTime;

        /// <summary>
        /// Gets or sets date and Universal Time when the Snapshot was last changed.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public DateTime ChangingTime
        {
            get
            {
                return m_ChangingTime;
            }

            set
            {
                if (value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, "ChangingTime");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_ChangingTime != value)
                {
                    m_ChangingTime = value;
                    RaisePropertyChangedEvent("ChangingTime");
                    // ChangingTimeInfo is derived from ChangingTime and has to be refreshed with
                    // it.
                    RaisePropertyChangedEvent("ChangingTimeInfo");
                }
            }
        }

        /// <summary>
        /// Gets info about date and Local Time when the Snapshot was last changed.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string ChangingTimeInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                return m_ChangingTime.ToLocalTime().ToString("g");
            }
        }

        #endregion


        //---------------- BeginTime ------------------------
        #region BeginTime.

        /// <summary>
        /// Backing field for BeginTime property.
        /// </summary>
        private DateTime m_BeginTime;

        /// <summary>
        /// Gets or sets date and Universal Time when the Snapshot recording was started.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                return m_BeginTime;
            }

            set
            {
                if (value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, "BeginTime");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_BeginTime != value)
                {
                    m_BeginTime = value;
                    RaisePropertyChangedEvent("BeginTime");
                    RaisePropertyChangedEvent("BeginTimeInfo");
                    // DurationInfo depends on BeginTime, so it is announced here as well as from
                    // EndTime.
                    RaisePropertyChangedEvent("DurationInfo");
                }
            }
        }

        /// <summary>
        /// Gets info about date and Local Time when the Snapshot recording was started.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string BeginTimeInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                return m_BeginTime.ToLocalTime().ToString("g");
            }
        }
        #endregion


        //---------------- EndTime --------------------------
        #region EndTime.

        /// <summary>
        /// Backing field for EndTime property.
        /// </summary>
        private DateTime m_EndTime;

        /// <summary>
        /// Gets or sets date and Universal Time when the Snapshot recording was stopped.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }

            set
            {
                if (value.Kind != DateTimeKind.Utc) throw new PropertyAssignmentException(value, "EndTime");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_EndTime != value)
                {
                    m_EndTime = value;
                    RaisePropertyChangedEvent("EndTime");
                    RaisePropertyChangedEvent("EndTimeInfo");
                    // DurationInfo depends on EndTime, so it is announced here as well as from
                    // BeginTime.
                    RaisePropertyChangedEvent("DurationInfo");
                }
            }
        }

        /// <summary>
        /// Gets info about date and Local Time when the Snapshot recording was stopped.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string EndTimeInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                return m_EndTime.ToLocalTime().ToString("g");
            }
        }

        /// <summary>
        /// Gets info about elapsed time between the begin and the end of the Snapshot recording.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string DurationInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                // The hours are total hours, so whole days count in. A recording of 1 day 2 h
                // 5 min 3 s shows as "26:05:03". No sign is printed, so an end before the begin
                // shows the size of the gap.
                var duration = (m_EndTime - m_BeginTime).Duration();
                return ((long)duration.TotalHours).ToString("00") + duration.ToString(@"\:mm\:ss");
            }
        }

        #endregion


        //---------------- Duplicate command ----------------
        #region Duplicate command.

        /// <summary>
        /// Event raised when the remote entity has been requested to duplicate this Snapshot.
        /// </summary>
        public event EventHandler DuplicateRequested;

        /// <summary>
        /// Gets this Snapshot Details ViewModel's Duplicate command.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event. May raise <see cref="E:DuplicateRequested"></see> event.
        /// </summary>
        public ICommand DuplicateCommand
        {
            get
            {
                // The feature check gets the snapshot count the zone would have after duplicating.
                // For example, a zone with 3 snapshots is checked for 4. If the check fails,
                // DuplicateRequested is not raised.
                var operation = new Operation(() => { if (!m_IsDisposed && m_IsCommandsAvailable &&
                    Root.Default.Features.SnapshotCreation(true, m_Parent.Parent.AppearanceTypeCurrent, m_Parent.Parent.IsSample, m_Parent.SnapshotDetailsViewModels.Count + 1))
                    RaiseDuplicateRequestedEvent(); });
                // CanExecute does not include the feature check, so the button stays enabled. The
                // limit is checked only when the command runs.
                var condition = new Condition(() => { return !m_IsDisposed && m_IsCommandsAvailable; });
                // Each read of this property builds a new command object around the same lambdas.
                return Cmd.Create(operation, condition);
            }
        }

        #endregion


        //---------------- Delete command -------------------
        #region Delete command.

        /// <summary>
        /// Event raised when the remote entity has been requested to permanently delete this Snapshot.
        /// </summary>
        public event EventHandler DeleteRequested;

        /// <summary>
        /// Gets this Snapshot Details ViewModel's Delete command.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event. May raise <see cref="E:DeleteRequested"></see> event.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                var operation = new Operation(
                    () =>
                    {
                        // A zone must keep at least one snapshot, so deleting needs a count of 2
                        // or more. The test repeats the CanExecute condition because the state may
                        // have changed between the query and the execution.
                        if (!m_IsDisposed && m_IsCommandsAvailable && 1 < m_Parent.SnapshotDetailsViewModels.Count)
                        {
                            var answer = Root.Default.Router.OpenDgBox(DgBox.GetDeleteSnapshotPromptViewModel(Name));
                            // Only an explicit Yes raises DeleteRequested. Any other answer leaves
                            // the snapshot as it is.
                            if (answer == DgBoxButtonResult.Yes) RaiseDeleteRequestedEvent();
                        }
                    }
                );
                var condition = new Condition(() => { return !m_IsDisposed && m_IsCommandsAvailable && 1 < m_Parent.SnapshotDetailsViewModels.Count; });
                return Cmd.Create(operation, condition);
            }
        }

        #endregion


        //---------------- IsCommandsAvailable --------------
        #region IsCommandsAvailable.

        /// <summary>
        /// Backing field for IsCommandsAvailable property.
        /// </summary>
        private bool m_IsCommandsAvailable;

        /// <summary>
        /// Gets or sets true to allow display of buttons that execute this ViewModel‘s commands; false to disable.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool IsCommandsAvailable
        {
            get { return m_IsCommandsAvailable; }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_IsCommandsAvailable != value)
                {
                    m_IsCommandsAvailable = value;
                    RaisePropertyChangedEvent("IsCommandsAvailable");
                    // Tells the command infrastructure to query CanExecute again, so Duplicate and
                    // Delete buttons follow the new availability.
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }
        #endregion


        //---------------- DataPointCount--------------------
        #region DataPointCount.
        /// <summary>
        /// Backing field for DataPointCount property.
        /// </summary>
        private int m_DataPointCount;

        /// <summary>
        /// Gets or sets the Snapshot DataPointCount property.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public int DataPointCount
        {
            get
            {
                return m_DataPointCount;
            }

            set
            {
                // Counts cannot be negative, which keeps DataPointCountInfo free of a sign.
                if (value < 0) throw new PropertyAssignmentException(value, "DataPointCount");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_DataPointCount != value)
                {
                    m_DataPointCount = value;
                    RaisePropertyChangedEvent("DataPointCount");
                    // DataPointCountInfo is derived from this count and has to be refreshed with
                    // it.
                    RaisePropertyChangedEvent("DataPointCountInfo");
                }
            }
        }

        /// <summary>
        /// Gets info about the Snapshot DataPointCount property formatted as unsigned decimal string.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string DataPointCountInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                // The setter keeps the value non-negative, so the text is plain digits. For
                // example, 1234 shows as "1234".
                return m_DataPointCount.ToString();
            }
        }
        #endregion


        //---------------- AccessPointCount------------------
        #region AccessPointCount.

        /// <summary>
        /// Backing field for AccessPointCount property.
        /// </summary>
        private int m_AccessPointCount;

        /// <summary>
        /// Gets or sets the Snapshot AccessPointCount property.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public int AccessPointCount
        {
            get
            {
                return m_AccessPointCount;
            }

            set
            {
                // Counts cannot be negative, which keeps AccessPointCountInfo free of a sign.
                if (value < 0) throw new PropertyAssignmentException(value, "AccessPointCount");
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_AccessPointCount != value)
                {
                    m_AccessPointCount = value;
                    RaisePropertyChangedEvent("AccessPointCount");
                    // AccessPointCountInfo is derived from this count and has to be refreshed with
                    // it.
                    RaisePropertyChangedEvent("AccessPointCountInfo");
                }
            }
        }
        /// <summary>
        /// Gets info about the Snapshot AccessPointCount property formatted as unsigned decimal string.
        /// Cannot raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public string AccessPointCountInfo
        {
            get
            {
                if (m_IsDisposed) return string.Empty;
                return m_AccessPointCount.ToString();
            }
        }

        #endregion


        //---------------- IsMerged -------------------------
        #region IsMerged.

        /// <summary>
        /// Backing field for IsMerged property.
        /// </summary>
        private bool m_IsMerged;

        /// <summary>
        /// Gets or sets if the Snapshot is merged.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool IsMerged
        {
            get
            {
                return m_IsMerged;
            }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_IsMerged != value)
                {
                    m_IsMerged = value;
                    RaisePropertyChangedEvent("IsMerged");
                }
            }
        }
        #endregion


        //---------------- IsExpanded -------------------------
        #region IsExpanded.

        /// <summary>
        /// Backing field for IsExpanded property.
        /// </summary>
        private bool m_IsExpanded;

        /// <summary>
        /// Gets or sets if the Snapshot is expanded in UI.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }

        #endregion


        //---------------- IsScrollingRequested -------------------------
        #region IsScrollingRequested.

        /// <summary>
        /// Backing field for IsScrollingRequested property.
        /// </summary>
        private bool m_IsScrollingRequested;

        /// <summary>
        /// Gets or sets if scrolling to this Snapshot is requested.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public bool IsScrollingRequested
        {
            get
            {
                return m_IsScrollingRequested;
            }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                if (m_IsScrollingRequested != value)
                {
                    m_IsScrollingRequested = value;
                    RaisePropertyChangedEvent("IsScrollingRequested");
                }
            }
        }

        #endregion


        //---------------- Tag ------------------------------
        #region Tag.

        /// <summary>
        /// Backing field for Tag property.
        /// </summary>
        private object m_Tag;

        /// <summary>
        /// Gets or sets additional piece of information attached to this Snapshot Details ViewModel
        /// in the form of any single property of any type that this ViewModel does not operate itself.
        /// This property could be used by some other type to support new/obsolete application features.
        /// One example of such feature can be experimental, not-supported-by-default editors support.
        /// The setter may raise <see cref="E:PropertyChanged"></see> event.
        /// </summary>
        public object Tag
        {
            get
            {
                return m_Tag;
            }

            set
            {
                if (m_IsDisposed) throw new ObjectDisposedException("SnapshotDetailsViewModel");
                // This comparison is by reference. Boxed value types with equal values count as
                // different, so assigning 5 twice raises PropertyChanged twice.
                if (m_Tag != value)
                {
                    m_Tag = value;
                    RaisePropertyChangedEvent("Tag");
                }
            }
        }

        #endregion


        //---------------- Constructing & Disposing ---------
        #region Constructing & Disposing.

        /// <summary>
        /// Initializes a new instance of <see cref="SnapshotDetailsViewModel"></see> class.
        /// </summary>
        /// <param name="parent">The ViewModel of the Zone, in which context this Snapshot is created.
        /// Cannot be null.</param>
        public SnapshotDetailsViewModel(ZoneDetailsViewModel parent)
        {
            // Name, naming checks and commands all go through the parent, so an instance cannot
            // exist without one.
            if (parent == null) throw new ParameterException("parent", parent, null);
            //Fields
            m_IsDisposed = false;
            //Parent reference
            m_Parent = parent;
            //Naming.
            m_DirtyName = string.Empty;
            // Fields are set directly here, so construction raises no PropertyChanged events.
            m_CanChangeName = true;
            // Default limit for the name editor. No setter in this class checks Name or DirtyName
            // against it.
            m_NameMaxLength = 32;
            //Description.
            m_Description = string.Empty;
            m_DirtyDescription = string.Empty;
            m_CanChangeDescription = true;
            // Default limit for the description editor. No setter in this class checks Description
            // or DirtyDescription against it.
            m_DescriptionMaxLength = 256;
            //Timestamps.
            m_CreationTime = new DateTime().ToUniversalTime();
            m_ChangingTime = new DateTime().ToUniversalTime();
            m_BeginTime = new DateTime().ToUniversalTime();
            m_EndTime = new DateTime().ToUniversalTime();
            //Commands.
            m_IsCommandsAvailable = true;
            //Statistics
            m_DataPointCount = 0;
            m_AccessPointCount = 0;
            //Merging.
            m_IsMerged = false;
            //Expansion.
            m_IsExpanded = false;
            //Scrolling
            m_IsScrollingRequested = false;
            //Tag
            m_Tag = null;
            //Base initialization.
            RegisterDataErrorInfoProperty("DirtyName");
            RegisterDataErrorInfoProperty("DirtyDescription");
        }

        /// <summary>
        /// Releases any resources acquired by the ViewModel.
        /// </summary>
        public void Dispose()
        {
            // A second call to Dispose does nothing.
            if (!m_IsDisposed)
            {
                // The name lives in the parent's scope rather than in this object, so it has to be
                // removed while m_Parent is still set. Clearing m_Parent first would make this
                // call fail, and the scope would keep the name of a disposed snapshot.
                m_Parent.SnapshotNameScope.Remove(this); m_Tag = null;
                m_Parent = null;
                m_IsDisposed = true;
            }
        }

        #endregion


        //---------------- BaseClass overrides --------------
        #region BaseClass overrides.

        protected override string OnDataErrorInfoProperty(string name)
        {
            switch (name)
            {
                case "DirtyName":
                    //Cleanup beginning and ending whitespaces.
                    var trimmedName = DirtyName.Trim();
                    // Trimming only removes whitespace, so this comparison is false exactly when
                    // something was trimmed. For example, " Lobby " becomes "Lobby" and is written
                    // back. Writing it back raises PropertyChanged for DirtyName, so the trimmed
                    // text is checked on the next error query. Returning null here means this pass
                    // reports no error for the untrimmed text.
                    if (!String.Equals(trimmedName, DirtyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DirtyName = trimmedName;
                        return null;
                    }

                    //Controls that the current DirtyName is valid when compared to other names that might be in use by siblings.
                    if (Naming.IsLegal(DirtyName, Naming.Rule.ConversionsBlackslashL))
                    {
                        if (!m_Parent.SnapshotNameScope.IsLegal(this, DirtyName))
                        {
                            // Builds a name that avoids every string the sibling scope reports as
                            // taken for this snapshot. It uses the same naming rule as the
                            // legality check above.
                            var proposedListName = Naming.Revise(DirtyName, m_Parent.SnapshotNameScope.GetIllegalStrings(this),
                                                                 true, null, false, Naming.Rule.ConversionsBlackslashL);
                            var answerIndex = Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(proposedListName));
                            // Button index 0 accepts the revised name. Any other answer puts back
                            // the current accepted Name. Either assignment changes DirtyName
                            // again, so the new value gets its own validation pass.
                            if (answerIndex == 0) DirtyName = proposedListName; else DirtyName = Name;
                        }
                        else
                        {
                            // The Name setter also assigns DirtyName. Because DirtyName already
                            // holds this value, that assignment raises nothing, so no further
                            // validation pass starts.
                            Name = DirtyName; //Relay back to the Model.
                        }
                        return null;
                    }
                    else
                    {
                        // The message lists the characters the naming rule forbids. DirtyName
                        // keeps the rejected text, and Name keeps its last accepted value.
                        return string.Format(Strings.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.ConversionsBlackslashL));
                    }

                case "DirtyDescription":
                    // Only a legal description is relayed to Description. An illegal one stays in
                    // DirtyDescription and the message is shown as its error.
                    if (Constraints.IsDescriptionLegal(DirtyDescription))
                    {
                        // This raises DescriptionChangeRequested only when the text differs from
                        // the accepted Description.
                        Description = DirtyDescription;//Relay back to the Model.
                        return null;
                    }
                    else
                    {
                        return Strings.Text_IllegalDescription;
                    }

                default:
                    // Properties not registered for error info are always reported as valid.
                    return null;
            }

        }

        #endregion


        //---------------- I/O ------------------------------
        #region I/O.

        #region NameChangeRequested.

        /// <summary>
        /// Call this method to execute the behavior associated with a NameChangeRequested event. 
        /// </summary>
        private void RaiseNameChangeRequestedEvent()
        {
            OnNameChangeRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the NameChangeRequested event.
        /// </summary>
        /// <param name="args">The event data.</param>
        private void OnNameChangeRequested(EventArgs args)
        {
            // Raised with this instance as sender, so one handler can serve several snapshots.
            if (NameChangeRequested != null) NameChangeRequested(this, args);
        }

        #endregion

        #region DescriptionChangeRequested.

        /// <summary>
        /// Call this method to execute the behavior associated with a DescriptionChangeRequested event. 
        /// </summary>
        private void RaiseDescriptionChangeRequestedEvent()
        {
            OnDescriptionChangeRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the DescriptionChangeRequested event.
        /// </summary>
        /// <param name="args">The event data.</param>
        private void OnDescriptionChangeRequested(EventArgs args)
        {
            if (DescriptionChangeRequested != null) DescriptionChangeRequested(this, args);
        }

        #endregion

        #region DuplicateRequested.

        /// <summary>
        /// Call this method to execute the behavior associated with a DuplicateRequested event. 
        /// </summary>
        private void RaiseDuplicateRequestedEvent()
        {
            OnDuplicateRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the DuplicateRequested event.
        /// </summary>
        /// <param name="args">The event data.</param>
        private void OnDuplicateRequested(EventArgs args)
        {
            // Raised only after the feature check for the increased snapshot count has passed.
            if (DuplicateRequested != null) DuplicateRequested(this, args);
        }

        #endregion

        #region DeleteRequested.

        /// <summary>
        /// Call this method to execute the behavior associated with a DeleteRequested event. 
        /// </summary>
        private void RaiseDeleteRequestedEvent()
        {
            OnDeleteRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the DeleteRequested event.
        /// </summary>
        /// <param name="args">The event data.</param>
        private void OnDeleteRequested(EventArgs args)
        {
            // Raised only after the user confirmed with Yes in the delete prompt.
            if (DeleteRequested != null) DeleteRequested(this, args);
        }

        #endregion
        #endregion
    }
}
