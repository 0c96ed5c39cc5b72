using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using System.Collections.ObjectModel;
using Naming = LorlaTo.Core.Data.Projects.Constraints.Naming;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Zone details view model (the <see cref="Zone"/> data class wrapper).
    /// </summary>
    public sealed class ZoneDetailsViewModel : DataErrorInfoViewModel, IDisposable
    {
        private bool m_IsDisposed;

        /// <summary>
        /// The parent owns the zone name scope and the sibling zone list that the commands consult.
        /// It is null after Dispose.
        /// </summary>
        private ProjectDetailsViewModel m_Parent;
        private String m_DirtyName;
        private Boolean m_CanChangeName;
        private Int32 m_NameMaxLength;
        private String m_Description;
        private String m_DirtyDescription;
        private Boolean m_CanChangeDescription;
        private Int32 m_DescriptionMaxLength;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;
        private ImageSource m_MapImagePreview;
        private Size m_MapSize;
        private Boolean m_IsCommandsAvailable;
        private readonly ObservableCollection<SnapshotDetailsViewModel> m_SnapshotDetailsViewModels;
        private readonly StringScope m_SnapshotNameScope;
        private Boolean m_IsExpanded;
        private Boolean m_IsSnapshotsExpanded;
        private Boolean m_IsScrollingRequested;
        private Object m_Tag;

        /// <summary>
        /// Get the parent view model object.
        /// </summary>
        public ProjectDetailsViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Get or set the zone name.
        /// </summary>
        /// <value>
        /// The name. Can be null.
        /// </value>
        public String Name
        {
            get
            {
                // The name lives in the parent's ZoneNameScope, keyed by this view model, not in a
                // field. That scope is what detects clashes between sibling zones. After Dispose
                // the getter returns null.
                return (!m_IsDisposed ? m_Parent.ZoneNameScope.Get(this) : null);
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                // The order matters. The scope is updated first, then the editor text is synced,
                // and the change request is raised last, so handlers see the new name in both
                // places.
                if (!m_Parent.ZoneNameScope.IsEquals(this, value))
                {
                    m_Parent.ZoneNameScope.Set(this, value);
                    RaisePropertyChangedEvent("Name");

                    DirtyName = value;
                    RaiseNameChangeRequestedEvent();
                }
            }
        }

        /// <summary>
        /// Get or set the dirty zone name.
        /// </summary>
        /// <value>
        /// The name. Cannot be null.
        /// </value>
        public String DirtyName
        {
            get
            {
                return m_DirtyName;
            }

            set
            {
                // DirtyName holds the unvalidated editor text and may never be null. An empty
                // string is allowed.
                if (value == null) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_DirtyName != value)
                {
                    m_DirtyName = value;
                    RaisePropertyChangedEvent("DirtyName");
                }
            }
        }

        /// <summary>
        /// Can zone name be changed by user?
        /// </summary>
        public Boolean CanChangeName
        {
            get
            {
                return m_CanChangeName;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_CanChangeName != value)
                {
                    m_CanChangeName = value;
                    RaisePropertyChangedEvent("CanChangeName");
                }
            }
        }

        /// <summary>
        /// Get or set the maximum zone name length.
        /// </summary>
        public Int32 NameMaxLength
        {
            get
            {
                return m_NameMaxLength;
            }

            set
            {
                // Zero is accepted; only negative lengths throw.
                if (value < 0) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent("NameMaxLength");
                }
            }
        }

        /// <summary>
        /// Get or set the zone description.
        /// </summary>
        /// <value>
        /// The description. Cannot be null.
        /// </value>
        public String Description
        {
            get
            {
                return m_Description;
            }

            set
            {
                if (value == null) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");

                    // The editor text is synced before the change request is raised. When
                    // validation set Description, this assignment finds an equal value and does
                    // nothing.
                    DirtyDescription = value;
                    RaiseDescriptionChangeRequestedEvent();
                }
            }
        }

        /// <summary>
        /// Get or set the dirty zone description.
        /// </summary>
        /// <value>
        /// The dirty description.
        /// </value>
        public String DirtyDescription
        {
            get
            {
                return m_DirtyDescription;
            }

            set
            {
                if (value == null) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_DirtyDescription != value)
                {
                    m_DirtyDescription = value;
                    RaisePropertyChangedEvent("DirtyDescription");
                }
            }
        }

        /// <summary>
        /// Can zone description be changed by user?
        /// </summary>
        public Boolean CanChangeDescription
        {
            get
            {
                return m_CanChangeDescription;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_CanChangeDescription != value)
                {
                    m_CanChangeDescription = value;
                    RaisePropertyChangedEvent("CanChangeDescription");
                }
            }
        }

        /// <summary>
        /// Get or set the maximum zone description length.
        /// </summary>
        public Int32 DescriptionMaxLength
        {
            get
            {
                return m_DescriptionMaxLength;
            }

            set
            {
                if (value < 0) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_DescriptionMaxLength != value)
                {
                    m_DescriptionMaxLength = value;
                    RaisePropertyChangedEvent("DescriptionMaxLength");
                }
            }
        }

        /// <summary>
        /// Get or set the creation time.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return m_CreationTime;
            }

            set
            {
                // Times must be UTC, or PropertyAssignmentException is thrown. The info strings
                // convert to local time only for display.
                if (value.Kind != DateTimeKind.Utc) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_CreationTime != value)
                {
                    m_CreationTime = value;
                    RaisePropertyChangedEvent("CreationTime");
                    RaisePropertyChangedEvent("CreationTimeInfo");
                }
            }
        }

        /// <summary>
        /// Get the creation time info string.
        /// </summary>
        /// <value>
        /// The creation time info. Cannot be null.
        /// </value>
        public String CreationTimeInfo
        {
            get
            {
                // "g" is the short date and short time of the current culture, applied after
                // conversion to local time.
                return (!m_IsDisposed ? CreationTime.ToLocalTime().ToString("g") : String.Empty);
            }
        }

        /// <summary>
        /// Get or set the last change time.
        /// </summary>
        public DateTime ChangingTime
        {
            get
            {
                return m_ChangingTime;
            }

            set
            {
                if (value.Kind != DateTimeKind.Utc) { throw new PropertyAssignmentException(value); }
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_ChangingTime != value)
                {
                    m_ChangingTime = value;
                    RaisePropertyChangedEvent("ChangingTime");
                    RaisePropertyChangedEvent("ChangingTimeInfo");
                }
            }
        }

        /// <summary>
        /// Get the last change time info string.
        /// </summary>
        /// <value>
        /// The changing time info. Cannot be null.
        /// </value>
        public String ChangingTimeInfo
        {
            get
            {
                return (!m_IsDisposed ? ChangingTime.ToLocalTime().ToString("g") : String.Empty);
            }
        }

        /// <summary>
        /// Get the begin time.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                // Min over an empty sequence of DateTime throws InvalidOperationException. With no
                // snapshots, BeginTime and the values built on it have no value to show.
                return m_SnapshotDetailsViewModels.Min(o => o.BeginTime);
            }
        }

        /// <summary>
        /// Get the begin time info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String BeginTimeInfo
        {
            get
            {
                return ((!m_IsDisposed && m_SnapshotDetailsViewModels.Count > 0) ? BeginTime.ToLocalTime().ToString("g") : String.Empty);
            }
        }

        /// <summary>
        /// Get the end time.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // Max over an empty sequence throws InvalidOperationException in the same way as
                // BeginTime.
                return m_SnapshotDetailsViewModels.Max(o => o.EndTime);
            }
        }

        /// <summary>
        /// Get the end time info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String EndTimeInfo
        {
            get
            {
                return ((!m_IsDisposed && m_SnapshotDetailsViewModels.Count > 0) ? EndTime.ToLocalTime().ToString("g") : String.Empty);
            }
        }
        
        /// <summary>
        /// Get the duration info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String DurationInfo
        {
            get
            {
                // The hours are the total hours of the TimeSpan, so whole days are included. A
                // span of 1 day 2:30:00 prints as "26:30:00".
                if (m_IsDisposed || m_SnapshotDetailsViewModels.Count == 0) { return String.Empty; }
                TimeSpan duration = EndTime - BeginTime;
                return ((Int64)duration.TotalHours).ToString("00") + duration.ToString(@"\:mm\:ss");
            }
        }
        
        /// <summary>
        /// Get or set the floor map preview.
        /// </summary>
        /// <value>
        /// The map preview. Can be null.
        /// </value>
        public ImageSource MapImagePreview
        {
            get
            {
                return m_MapImagePreview;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_MapImagePreview != value)
                {
                    m_MapImagePreview = value;
                    RaisePropertyChangedEvent("MapImagePreview");
                }
            }
        }
        /// <summary>
        /// Get or set the floor map size in meters.
        /// </summary>
        /// <value>
        /// The size in meters.
        /// </value>
        public Size MapSize
        {
            get
            {
                return m_MapSize;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_MapSize != value)
                {
                    m_MapSize = value;
                    RaisePropertyChangedEvent("MapSize");
                }
            }
        }
        /// <summary>
        /// Get the floor map size info string.
        /// </summary>
        /// <value>
        /// The size info. Cannot be null.
        /// </value>
        public String MapSizeInfo
        {
            get
            {
                // Size.Empty has infinite negative dimensions, so it is shown as empty text rather
                // than formatted. Sizes are stored in meters and converted to feet only when the
                // app is not metric. "#0" rounds to whole units, e.g. a 10 m width shows as 33 in
                // feet.
                return ((!m_IsDisposed && m_MapSize != Size.Empty) ? String.Format("{0:#0} {1} × {2:#0} {3}",
                    LengthTypeHelpers.ConvertLength(m_MapSize.Width, LengthType.Meters, (!AppSettings.Default.IsMetric ? LengthType.Feet : LengthType.Meters)), DocHelper.GetLengthTypeTinyName(!AppSettings.Default.IsMetric ? LengthType.Feet : LengthType.Meters),
                    LengthTypeHelpers.ConvertLength(m_MapSize.Height, LengthType.Meters, (!AppSettings.Default.IsMetric ? LengthType.Feet : LengthType.Meters)), DocHelper.GetLengthTypeTinyName(!AppSettings.Default.IsMetric ? LengthType.Feet : LengthType.Meters)) : String.Empty);
            }
        }

        /// <summary>
        /// Get the duplicate command.
        /// </summary>
        /// <value>
        /// The command object.
        /// </value>
        public ICommand DuplicateCommand
        {
            get
            {
                // A new command object is built on each read. Its condition reads the current
                // state at query time.
                Cmd.Operation operation = (() =>
                {
                    // The operation repeats the condition's checks, so it does nothing if it is
                    // invoked while the view model is disposed or commands are off.
                    if (!m_IsDisposed && m_IsCommandsAvailable)
                    {
                        // The zone count passed is the count after duplication, e.g. 3 existing
                        // zones are checked as 4. DuplicateRequested is raised only when this
                        // check passes.
                        if (Root.Default.Features.ZoneCreation(true, m_Parent.AppearanceTypeCurrent, m_Parent.IsSample, m_Parent.ZoneDetailsViewModels.Count + 1))
                        {
                            RaiseDuplicateRequestedEvent();
                        }
                    }
                });
                Cmd.Condition condition = (() =>
                {
                    return (!m_IsDisposed && m_IsCommandsAvailable);
                });
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Get the delete command.
        /// </summary>
        /// <value>
        /// The command object.
        /// </value>
        public ICommand DeleteCommand
        {
            get
            {
                Cmd.Operation operation = (() =>
                {
                    // Delete needs at least two zones in the project, so this command never
                    // removes the last zone. The condition below repeats this check, so bound
                    // controls disable it as well.
                    if (!m_IsDisposed && m_IsCommandsAvailable && 1 < m_Parent.ZoneDetailsViewModels.Count)
                    {
                        // DeleteRequested is raised only when the prompt returns Ok. The view
                        // model does not remove itself; a handler of that event does.
                        if (Root.Default.Router.OpenDgBox(DgBox.GetDeleteZonePromptViewModel(Name)) == DgBoxButtonResult.Ok)
                        {
                            RaiseDeleteRequestedEvent();
                        }
                    }
                });
                Cmd.Condition condition = (() =>
                {
                    return (!m_IsDisposed && m_IsCommandsAvailable) && 1 < m_Parent.ZoneDetailsViewModels.Count;
                });
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Is zone commands available?
        /// </summary>
        public Boolean IsCommandsAvailable
        {
            get
            {
                return m_IsCommandsAvailable;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_IsCommandsAvailable != value)
                {
                    m_IsCommandsAvailable = value;
                    RaisePropertyChangedEvent("IsCommandsAvailable");
                    // Commands are re-queried so that bound controls refresh their enabled state
                    // when availability changes.
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }

        /// <summary>
        /// Get the snapshot collection.
        /// </summary>
        /// <value>
        /// The snapshot collection. Cannot be null.
        /// </value>
        public ObservableCollection<SnapshotDetailsViewModel> SnapshotDetailsViewModels
        {
            get
            {
                return m_SnapshotDetailsViewModels;
            }
        }

        /// <summary>
        /// Get the snapshot name scope.
        /// </summary>
        /// <value>
        /// The scope. Cannot be null.
        /// </value>
        public StringScope SnapshotNameScope
        {
            get
            {
                return m_SnapshotNameScope;
            }
        }
        
        /// <summary>
        /// Get the snapshot count.
        /// </summary>
        public Int32 SnapshotCount
        {
            get
            {
                return m_SnapshotDetailsViewModels.Count;
            }
        }
        
        /// <summary>
        /// Get the snapshot count info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String SnapshotCountInfo
        {
            get
            {
                return (!m_IsDisposed ? SnapshotCount.ToString() : String.Empty);
            }
        }
        
        /// <summary>
        /// Get the data point count.
        /// </summary>
        public Int32 DataPointCount
        {
            get
            {
                return m_SnapshotDetailsViewModels.Sum(o => o.DataPointCount);
            }
        }
        
        /// <summary>
        /// Get the data point count info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String DataPointCountInfo
        {
            get
            {
                return (!m_IsDisposed ? DataPointCount.ToString() : String.Empty);
            }
        }
        
        /// <summary>
        /// Get the access point count.
        /// </summary>
        public Int32 AccessPointCount
        {
            get
            {
                return m_SnapshotDetailsViewModels.Sum(o => o.AccessPointCount);
            }
        }
        
        /// <summary>
        /// Get the access point count info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String AccessPointCountInfo
        {
            get
            {
                return (!m_IsDisposed ? AccessPointCount.ToString() : String.Empty);
            }
        }
        
        /// <summary>
        /// Get the data info string.
        /// </summary>
        /// <value>
        /// The information. Cannot be null.
        /// </value>
        public String DataInfo
        {
            get
            {
                return (!m_IsDisposed ? "(" + DocHelper.FormatSnapshotCount(SnapshotCount) + ")" : String.Empty);
            }
        }

        /// <summary>
        /// Is item in expanded state?
        /// </summary>
        public Boolean IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Is item snapshots in expanded state?
        /// </summary>
        public Boolean IsSnapshotsExpanded
        {
            get
            {
                return m_IsSnapshotsExpanded;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_IsSnapshotsExpanded != value)
                {
                    m_IsSnapshotsExpanded = value;
                    RaisePropertyChangedEvent("IsSnapshotsExpanded");
                }
            }
        }

        /// <summary>
        /// Should control scroll to item?
        /// </summary>
        public Boolean IsScrollingRequested
        {
            get
            {
                return m_IsScrollingRequested;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_IsScrollingRequested != value)
                {
                    m_IsScrollingRequested = value;
                    RaisePropertyChangedEvent("IsScrollingRequested");
                }
            }
        }

        /// <summary>
        /// Get or set a user data.
        /// </summary>
        /// <value>
        /// The tag. Can be null.
        /// </value>
        public Object Tag
        {
            get
            {
                return m_Tag;
            }

            set
            {
                if (m_IsDisposed) { throw new ObjectDisposedException("ZoneDetailsViewModel"); }

                if (m_Tag != value)
                {
                    m_Tag = value;
                    RaisePropertyChangedEvent("Tag");
                }
            }
        }

        /// <summary>
        /// Name change requested event.
        /// </summary>
        public event EventHandler NameChangeRequested;

        /// <summary>
        /// Raise the NameChangeRequested event.
        /// </summary>
        private void RaiseNameChangeRequestedEvent()
        {
            OnNameChangeRequested(EventArgs.Empty);
        }

        /// <summary>
        /// On the NameChangeRequested.
        /// </summary>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnNameChangeRequested(EventArgs args)
        {
            if (NameChangeRequested != null)
            {
                NameChangeRequested(this, args);
            }
        }

        /// <summary>
        /// Description change requested event.
        /// </summary>
        public event EventHandler DescriptionChangeRequested;

        /// <summary>
        /// Raise the DescriptionChangeRequested event.
        /// </summary>
        private void RaiseDescriptionChangeRequestedEvent()
        {
            OnDescriptionChangeRequested(EventArgs.Empty);
        }

        /// <summary>
        /// On the DescriptionChangeRequested.
        /// </summary>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnDescriptionChangeRequested(EventArgs args)
        {
            if (DescriptionChangeRequested != null)
            {
                DescriptionChangeRequested(this, args);
            }
        }

        /// <summary>
        /// Duplicate requested event.
        /// </summary>
        public event EventHandler DuplicateRequested;

        /// <summary>
        /// Raise the DuplicateRequested event.
        /// </summary>
        private void RaiseDuplicateRequestedEvent()
        {
            OnDuplicateRequested(EventArgs.Empty);
        }

        /// <summary>
        /// On the DuplicateRequested.
        /// </summary>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnDuplicateRequested(EventArgs args)
        {
            if (DuplicateRequested != null)
            {
                DuplicateRequested(this, args);
            }
        }

        /// <summary>
        /// Delete requested event.
        /// </summary>
        public event EventHandler DeleteRequested;

        /// <summary>
        /// Raise the DeleteRequested event.
        /// </summary>
        private void RaiseDeleteRequestedEvent()
        {
            OnDeleteRequested(EventArgs.Empty);
        }

        /// <summary>
        /// On the DeleteRequested.
        /// </summary>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnDeleteRequested(EventArgs args)
        {
            if (DeleteRequested != null)
            {
                DeleteRequested(this, args);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneDetailsViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent object. Cannot be null.</param>
        public ZoneDetailsViewModel(ProjectDetailsViewModel parent)
        {
            if (parent == null) { throw new ParameterException("parent", parent); }

            // MEMO: Don't forget to update the Dispose method !!!

            m_IsDisposed = false;

            m_Parent = parent;
            m_DirtyName = String.Empty;
            m_CanChangeName = true;
            // The default limits are 32 characters for names and 256 for descriptions. Negative
            // limits are rejected by the setters.
            m_NameMaxLength = 32;
            m_Description = String.Empty;
            m_DirtyDescription = String.Empty;
            m_CanChangeDescription = true;
            m_DescriptionMaxLength = 256;
            // default(DateTime) has Kind Unspecified, and ToUniversalTime yields Kind Utc. This
            // gives the fields the same Kind the time setters require.
            m_CreationTime = default(DateTime).ToUniversalTime();
            m_ChangingTime = default(DateTime).ToUniversalTime();
            m_MapImagePreview = null;
            m_MapSize = Size.Empty;
            m_IsCommandsAvailable = true;
            m_SnapshotDetailsViewModels = new ObservableCollection<SnapshotDetailsViewModel>();
            // Snapshot names in this zone are scoped with invariant, case-insensitive comparison.
            m_SnapshotNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_IsExpanded = false;
            m_IsSnapshotsExpanded = false;
            m_IsScrollingRequested = false;
            m_Tag = null;

            // Children added later are hooked through this handler, so their time and count
            // changes reach the zone's totals.
            m_SnapshotDetailsViewModels.CollectionChanged += SnapshotDetailsViewModels_CollectionChanged;

            // These two editor properties are validated through OnDataErrorInfoProperty, which is
            // also where their values are committed.
            RegisterDataErrorInfoProperty("DirtyName");
            RegisterDataErrorInfoProperty("DirtyDescription");
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose runs once; later calls do nothing. Children are unhooked and disposed one by
            // one because Clear raises a Reset whose OldItems is null, so the collection handler
            // could not unhook them. That handler is removed before Clear, so clearing raises no
            // total updates.
            if (!m_IsDisposed)
            {
                // MEMO: Every Dispose should be re-enterable !!!

                foreach (SnapshotDetailsViewModel snapshotDetailsViewModel in m_SnapshotDetailsViewModels)
                {
                    snapshotDetailsViewModel.PropertyChanged -= SnapshotDetailsViewModel_PropertyChanged;
                    snapshotDetailsViewModel.Dispose();
                }
                m_SnapshotDetailsViewModels.CollectionChanged -= SnapshotDetailsViewModels_CollectionChanged;
                m_SnapshotDetailsViewModels.Clear();

                // The zone's entry must leave the parent's scope before m_Parent is nulled,
                // because the scope is reached only through the parent.
                m_Parent.ZoneNameScope.Remove(this);

                m_Tag = null;
                m_Parent = null;

                // The flag is set last. From here on, setters throw ObjectDisposedException and
                // the info strings return empty text.
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Obtains the specified property's error message if it has one. Otherwise returns String.Empty.
        /// </summary>
        /// <param name="name">
        /// The name of the property whose error message to get.
        /// </param>
        /// <returns>
        /// The error message for the property.
        /// </returns>
        protected override String OnDataErrorInfoProperty(String name)
        {
            String error = null;

            switch (name)
            {
                case "DirtyName":
                {
                    // The name is committed here, during validation, not in the DirtyName setter.
                    // If trimming changes the text (e.g. " Lobby " becomes "Lobby"), only the
                    // trimmed text is stored and no error is reported for this pass. The
                    // comparison can ignore case because trimming changes only whitespace.
                    String trimedDirtyName = DirtyName.Trim();
                    if (!String.Equals(trimedDirtyName, DirtyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DirtyName = trimedDirtyName;
                    }
                    else
                    {
                        if (Naming.IsLegal(DirtyName, Naming.Rule.Common))
                        {
                            // A name that is legal and not in use by another zone in the parent's
                            // scope is committed through Name. That setter writes the same text
                            // back to DirtyName, which is then a no-op because the value is equal.
                            if (m_Parent.ZoneNameScope.IsLegal(this, DirtyName))
                            {
                                Name = DirtyName;
                            }
                            else
                            {
                                // A name already held in the scope is not rejected outright. A
                                // revised name is derived that avoids the strings the scope
                                // reports as illegal for this zone, and the user is asked to
                                // accept it.
                                String revisedName = Naming.Revise(DirtyName, m_Parent.ZoneNameScope.GetIllegalStrings(this), true, null, false, Naming.Rule.Common);
                                if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.Ok)
                                {
                                    // Accepting puts the revised name only into DirtyName. It is
                                    // not committed to Name here.
                                    DirtyName = revisedName;
                                }
                                else
                                {
                                    // Declining restores the editor text to the committed name, so
                                    // the zone keeps its previous name.
                                    DirtyName = Name;
                                }
                            }
                        }
                        else
                        {
                            // A name that breaks the common naming rule stays uncommitted. The
                            // error text lists the characters the rule does not allow.
                            error = String.Format(Doc.Text_IllegalName, Naming.GetIllegalCharactersInString(Naming.Rule.Common));
                        }
                    }

                    break;
                }
                case "DirtyDescription":
                {
                    // A legal description is committed through Description. An illegal one stays
                    // only in DirtyDescription, with an error.
                    if (Constraints.IsDescriptionLegal(DirtyDescription))
                    {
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

        /// <summary>
        /// Handles the CollectionChanged event of the snapshot collection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The event data.</param>
        private void SnapshotDetailsViewModels_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only the snapshot collection this handler is attached to is expected as sender. Any
            // other sender is ignored.
            ObservableCollection<SnapshotDetailsViewModel> senderCollection = sender as ObservableCollection<SnapshotDetailsViewModel>;
            if (senderCollection != null)
            {
                // A Replace carries both lists, so the old item is unhooked before the new one is
                // hooked.
                if (args.OldItems != null)
                {
                    foreach (SnapshotDetailsViewModel removedSnapshotDetailsViewModel in args.OldItems)
                    {
                        // Removed snapshots are unhooked so they no longer raise zone property
                        // changes.
                        removedSnapshotDetailsViewModel.PropertyChanged -= SnapshotDetailsViewModel_PropertyChanged;
                    }
                }

                if (args.NewItems != null)
                {
                    foreach (SnapshotDetailsViewModel addedSnapshotDetailsViewModel in args.NewItems)
                    {
                        addedSnapshotDetailsViewModel.PropertyChanged += SnapshotDetailsViewModel_PropertyChanged;
                    }
                }

                // Any add or remove can move the earliest begin time, the latest end time and the
                // sums, so every derived value is announced.
                RaisePropertyChangedEvent("BeginTime");
                RaisePropertyChangedEvent("BeginTimeInfo");
                RaisePropertyChangedEvent("EndTime");
                RaisePropertyChangedEvent("EndTimeInfo");
                RaisePropertyChangedEvent("DurationInfo");

                RaisePropertyChangedEvent("SnapshotCount");
                RaisePropertyChangedEvent("SnapshotCountInfo");
                RaisePropertyChangedEvent("DataInfo");

                RaisePropertyChangedEvent("DataPointCount");
                RaisePropertyChangedEvent("DataPointCountInfo");

                RaisePropertyChangedEvent("AccessPointCount");
                RaisePropertyChangedEvent("AccessPointCountInfo");
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the child SnapshotDetailsViewModel details control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The event data.</param>
        private void SnapshotDetailsViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            SnapshotDetailsViewModel editor = sender as SnapshotDetailsViewModel;
            if (editor != null)
            {
                // Only these child properties feed zone values. A child's BeginTime affects the
                // begin time and duration but not the end time; other properties are ignored.
                switch (args.PropertyName)
                {
                    case "BeginTime":
                    {
                        RaisePropertyChangedEvent("BeginTime");
                        RaisePropertyChangedEvent("BeginTimeInfo");
                        RaisePropertyChangedEvent("DurationInfo");

                        break;
                    }
                    case "EndTime":
                    {
                        RaisePropertyChangedEvent("EndTime");
                        RaisePropertyChangedEvent("EndTimeInfo");
                        RaisePropertyChangedEvent("DurationInfo");

                        break;
                    }
                    case "DataPointCount":
                    {
                        RaisePropertyChangedEvent("DataPointCount");
                        RaisePropertyChangedEvent("DataPointCountInfo");

                        break;
                    }
                    case "AccessPointCount":
                    {
                        RaisePropertyChangedEvent("AccessPointCount");
                        RaisePropertyChangedEvent("AccessPointCountInfo");

                        break;
                    }
                }
            }
        }
    }
}
