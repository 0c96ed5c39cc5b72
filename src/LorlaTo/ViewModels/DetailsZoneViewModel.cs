/*
 * Wraps one zone model for the Details page. It exposes the zone's name, description, height,
 * timestamps, map preview and size, plus one overlap view model and one snapshot view model per
 * model snapshot, all built in the constructor. Name and description edits land in the Dirty
 * fields first. Validation in OnDataErrorInfoProperty, or CommitPendingEdits, copies them to the
 * model when legal. Model change events return through Prototype_PropertyChanged, which raises
 * notifications and overwrites the Dirty fields. Dispose removes the zone and settings
 * subscriptions and disposes the children; afterwards setters throw and the Info strings return
 * empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides information about current Zone for the Details page. Zone is a subarea of a Floor.
    /// </summary>
    public sealed class DetailsZoneViewModel : DataErrorInfoViewModel, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Set only by Dispose. Once true, every setter throws ObjectDisposedException and each
        /// Info getter returns an empty string.
        /// </summary>
        private bool m_IsDisposed;
        private readonly DetailsProjectViewModel m_Parent;
        private readonly ZoneBase m_Prototype;
        /// <summary>
        /// Holds the user's unvalidated name text. The model's name changes only through the Name
        /// setter, which validation and CommitPendingEdits call once the text passes the zone
        /// naming rule and the name scope.
        /// </summary>
        private string m_DirtyName;
        private bool m_CanChangeName;
        private int m_NameMaxLength;
        private string m_DirtyDescription;
        private bool m_CanChangeDescription;
        private bool m_CanChangeHeight;
        private int m_DescriptionMaxLength;
        /// <summary>
        /// Fixed at construction: a preview rendered from the map image, otherwise the card's
        /// stored preview, otherwise null.
        /// </summary>
        private readonly ImageSource m_MapImagePreview;
        /// <summary>
        /// Size.Empty when either map dimension is not positive, in which case MapSizeInfo returns
        /// an empty string.
        /// </summary>
        private readonly Size m_MapSize;
        private readonly DetailsOverlapViewModel m_Overlap;
        /// <summary>
        /// Holds one child per model snapshot, in the model's order. Dispose clears it, so the
        /// counts below read zero afterwards.
        /// </summary>
        private readonly List<DetailsSnapshotViewModel> m_Snapshots;
        private bool m_IsSelected;
        private bool m_IsExpanded;

        #endregion // Private fields

        #region Public properties

        public DetailsProjectViewModel Parent => m_Parent;
        public string Name
        {
            get => m_Prototype.Name;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                // Only a real change stamps the change time, so reassigning the same name leaves
                // ChangingTime alone. No notification is raised here; Prototype_PropertyChanged
                // raises Name when the model reports the change.
                if (m_Prototype.Name != value)
                {
                    m_Prototype.Name = value;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
        public string DirtyName
        {
            get => m_DirtyName;
            set
            {
                // Null is rejected because validation and CommitPendingEdits call Trim on this
                // value.
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(DirtyName));
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_DirtyName != value)
                {
                    m_DirtyName = value;
                    RaisePropertyChangedEvent(nameof(DirtyName));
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
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_CanChangeName != value)
                {
                    m_CanChangeName = value;
                    RaisePropertyChangedEvent(nameof(CanChangeName));
                }
            }
        }
        /// <summary>
        /// Starts at 32 from the constructor. It is only stored and announced; nothing in this
        /// class truncates DirtyName to it.
        /// </summary>
        public int NameMaxLength
        {
            get => m_NameMaxLength;
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, nameof(NameMaxLength));
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_NameMaxLength != value)
                {
                    m_NameMaxLength = value;
                    RaisePropertyChangedEvent(nameof(NameMaxLength));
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
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                // Like Name, this writes to the model and stamps the change time only when the
                // text differs. The notification comes back through Prototype_PropertyChanged.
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
                    throw new PropertyAssignmentException(value, nameof(DirtyDescription));
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_DirtyDescription != value)
                {
                    m_DirtyDescription = value;
                    RaisePropertyChangedEvent(nameof(DirtyDescription));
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
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_CanChangeDescription != value)
                {
                    m_CanChangeDescription = value;
                    RaisePropertyChangedEvent(nameof(CanChangeDescription));
                }
            }
        }
        /// <summary>
        /// Starts at 256 from the constructor and is only stored and announced here.
        /// </summary>
        public int DescriptionMaxLength
        {
            get => m_DescriptionMaxLength;
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, nameof(DescriptionMaxLength));
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_DescriptionMaxLength != value)
                {
                    m_DescriptionMaxLength = value;
                    RaisePropertyChangedEvent(nameof(DescriptionMaxLength));
                }
            }
        }
        public DateTime CreationTime => m_Prototype.CreationTime;
        /// <summary>
        /// The stored time is converted to local time, then formatted with the "g" pattern: the
        /// current culture's short date followed by its short time.
        /// </summary>
        public string CreationTimeInfo => !m_IsDisposed ? m_Prototype.CreationTime.ToLocalTime().ToString("g") : string.Empty;
        public DateTime ChangingTime => m_Prototype.ChangingTime;
        public string ChangingTimeInfo => !m_IsDisposed ? m_Prototype.ChangingTime.ToLocalTime().ToString("g") : string.Empty;
        public ImageSource MapImagePreview => m_MapImagePreview;
        public string MapSizeInfo
        {
            get
            {
                // Size.Empty marks an unknown map size, so nothing is shown for it.
                if (!m_IsDisposed && m_MapSize != Size.Empty)
                {
                    var lengthUnit = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
                    var mapWidth = m_MapSize.Width.ConvertLength(LengthType.Meters, lengthUnit);
                    var mapHeight = m_MapSize.Height.ConvertLength(LengthType.Meters, lengthUnit);

                    // The format keeps one decimal. For example, converted values 32.808 and
                    // 16.404 print as "32.8 × 16.4", followed by the unit's short name.
                    return string.Format("{0:0.0} × {1:0.0} {2}", mapWidth, mapHeight, DocHelper.GetLengthTypeTinyName(lengthUnit));
                }

                return string.Empty;
            }
        }
        public int Floor => m_Prototype.Floor;
        /// <summary>
        /// The header's unit follows IsMetric on each read. AppSettings_PropertyChanged re-raises
        /// it when that setting changes.
        /// </summary>
        public string HeightPropertyHeader => string.Format(Doc.Text_ZoneHeightProperty, DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));
        public double Height
        {
            // The model stores meters. The value is converted to the display unit and rounded to
            // two decimals, so a converted 2.456 reads as 2.46.
            get => Math.Round(m_Prototype.Height.ConvertLength(LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet), 2);
            set
            {
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, nameof(Height));
                }

                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                // The value is converted from the display unit back to meters and clamped to the
                // range 1 to 1000. A converted 0.5 becomes 1 and 1500 becomes 1000; zero passes
                // the negative check but is stored as 1.
                m_Prototype.Height = Math.Max(1, Math.Min(value.ConvertLength(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet, LengthType.Meters), 1000));
                // There is no equality check, so every assignment marks the zone's parent (not the
                // zone itself) as changed and invalidates the heatmap. The Height notification
                // comes from Prototype_PropertyChanged.
                m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
                m_Prototype.InvalidateHeatmap();
            }
        }
        public bool CanChangeHeight
        {
            get => m_CanChangeHeight;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_CanChangeHeight != value)
                {
                    m_CanChangeHeight = value;
                    RaisePropertyChangedEvent(nameof(CanChangeHeight));
                }
            }
        }
        public DetailsOverlapViewModel Overlap => m_Overlap;
        public IEnumerable<DetailsSnapshotViewModel> Snapshots => m_Snapshots;
        /// <summary>
        /// Exposes the same snapshot list as Snapshots, typed as ViewModel; the overlap is not part
        /// of it.
        /// </summary>
        public IEnumerable<ViewModel> Items => m_Snapshots;

        #region Items

        public int SnapshotCount => m_Snapshots.Count;

        public string SnapshotCountInfo => !m_IsDisposed ? SnapshotCount.ToString() : string.Empty;

        /// <summary>
        /// Recomputed from the children on every read. This class raises no change notification for
        /// the counts.
        /// </summary>
        public int DataPointCount => m_Snapshots.Sum(o => o.DataPointCount);

        public string DataPointCountInfo => !m_IsDisposed ? DataPointCount.ToString() : string.Empty;

        public int AccessPointCount => m_Snapshots.Sum(o => o.AccessPointCount);

        public string AccessPointCountInfo => !m_IsDisposed ? AccessPointCount.ToString() : string.Empty;

        #endregion // Items

        public bool IsSelected
        {
            get => m_IsSelected;
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent(nameof(IsSelected));

                    // Selecting this zone makes it the current detail of the parent's parent.
                    // Deselecting leaves that reference unchanged.
                    if (m_IsSelected)
                    {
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
                    throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
                }

                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent(nameof(IsExpanded));
                }
            }
        }

        #endregion // Public properties

        #region Ctors and disposing

        /// <summary>
        /// Ctor.
        /// </summary>
        public DetailsZoneViewModel(DetailsProjectViewModel parent, ZoneBase prototype, object selected = null)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;

            m_Parent = parent;
            m_Prototype = prototype;

            m_DirtyName = m_Prototype.Name;
            // Sample projects lock name, description and height editing. All three flags are taken
            // from the same IsSample value.
            m_CanChangeName = !m_Prototype.Parent.IsSample;
            m_NameMaxLength = 32;

            m_DirtyDescription = m_Prototype.Description;
            m_CanChangeDescription = !m_Prototype.Parent.IsSample;
            m_CanChangeHeight = !m_Prototype.Parent.IsSample;
            m_DescriptionMaxLength = 256;

            BitmapSource zonePreviewImage = null;
            // The card is read only when one exists. If it is not read, zonePreviewImage stays
            // null and the check below falls through to null.
            bool zonePreviewImageIsRead = m_Prototype.Parent.Card != null && m_Prototype.Parent.Card.TryGetZonePreviewImage(m_Prototype.Name, out zonePreviewImage);

            if (m_Prototype.Map.Image != null)
            {
                m_MapImagePreview = BasePainter.RenderZonePreviewImage(m_Prototype);
            }
            else if (zonePreviewImageIsRead)
            {
                m_MapImagePreview = zonePreviewImage;
            }
            else
            {
                m_MapImagePreview = null;
            }

            // Both dimensions must be positive. A map that is 10 wide and 0 high counts as having
            // no size.
            if (m_Prototype.MapWidth > 0 && m_Prototype.MapHeight > 0)
            {
                m_MapSize = new Size(m_Prototype.MapWidth, m_Prototype.MapHeight);
            }
            else
            {
                m_MapSize = Size.Empty;
            }

            // Each child receives selected so it can mark itself selected. They must be built
            // before m_IsExpanded, which reads their IsSelected.
            m_Overlap = new DetailsOverlapViewModel(this, m_Prototype.Overlap, selected);
            m_Snapshots = new List<DetailsSnapshotViewModel>();
            m_IsSelected = ReferenceEquals(m_Prototype, selected);

            foreach (SnapshotBase snapshot in m_Prototype.Snapshots)
            {
                m_Snapshots.Add(new DetailsSnapshotViewModel(this, snapshot, selected));
            }

            // The zone starts expanded when nothing is selected, when the building is selected, or
            // when this zone, its overlap or any of its snapshots is selected. A selected snapshot
            // of another zone leaves it collapsed.
            m_IsExpanded = selected == null || ReferenceEquals(selected, m_Prototype.Building) || m_IsSelected || m_Overlap.IsSelected || m_Snapshots.Any(s => s.IsSelected);

            // AppSettings.Default holds a reference to this instance through the handler until
            // Dispose removes it.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // Registers both Dirty properties so that the base class routes their validation to
            // OnDataErrorInfoProperty.
            RegisterDataErrorInfoProperty(nameof(DirtyName));
            RegisterDataErrorInfoProperty(nameof(DirtyDescription));
        }

        /// <summary>
        /// Commits any pending edits. Typically it's called before saving project.
        /// </summary>
        public void CommitPendingEdits()
        {
            // Does nothing after Dispose. The description is committed first, then the trimmed
            // name if it passes both the naming rule and the scope check. An illegal or
            // conflicting name is silently left uncommitted. Every snapshot then commits its own
            // edits.
            if (!m_IsDisposed)
            {
                if (Constraints.IsDescriptionLegal(DirtyDescription))
                {
                    Description = DirtyDescription;
                }

                if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Zone))
                {
                    if (m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName.Trim()))
                    {
                        Name = DirtyName.Trim();
                    }
                }

                foreach (DetailsSnapshotViewModel snapshot in m_Snapshots)
                {
                    snapshot.CommitPendingEdits();
                }
            }
        }

        public void Dispose()
        {
            // The flag makes repeated calls do nothing. Handlers are removed before the children
            // are disposed and the list is cleared.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;

                foreach (DetailsSnapshotViewModel snapshot in m_Snapshots)
                {
                    snapshot.Dispose();
                }

                m_Snapshots.Clear();
                m_Overlap?.Dispose();
                m_IsDisposed = true;
            }
        }

        #endregion // Ctors and disposing

        #region Overrides of DataErrorInfoViewModel

        /// <summary>
        /// Returns null when the edited value is acceptable, or an error message for the UI
        /// otherwise. Legal values are pushed straight into the model as a side effect.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;

            switch (name)
            {
                case nameof(DirtyName):
                {
                    string trimmedName = DirtyName.Trim();

                    // If trimming changed the text, only the trimmed text is stored and nothing is
                    // committed on this pass. For example, " Hall " becomes "Hall".
                    if (!string.Equals(trimmedName, DirtyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DirtyName = trimmedName;
                    }
                    else if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Zone))
                    {
                        // A legal and unique name is committed. The Name setter stamps the change
                        // time only if the name differs.
                        if (m_Prototype.NameScope.IsLegal(m_Prototype, DirtyName))
                        {
                            Name = DirtyName;
                        }
                        else
                        {
                            // On a name clash, a revised name is built that avoids the strings the
                            // scope marks as illegal, and the user is alerted. Left takes the
                            // revision; any other result restores the model's current name.
                            // Neither path returns an error.
                            string revisedName = Constraints.Naming.Revise(DirtyName, m_Prototype.NameScope.GetIllegalStrings(m_Prototype), true, null, false, Constraints.Naming.Rule.Zone);

                            switch (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)))
                            {
                                case DgBoxButtonResult.Left:
                                {
                                    DirtyName = revisedName;
                                    break;
                                }

                                default:
                                {
                                    DirtyName = Name;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The message lists the characters the zone naming rule disallows, so the
                        // user sees why the name failed.
                        result = string.Format(Doc.Text_IllegalName, Constraints.Naming.GetIllegalCharactersInString(Constraints.Naming.Rule.Zone));
                    }

                    break;
                }
                case nameof(DirtyDescription):
                {
                    // A legal description goes straight to the model. An illegal one stays only in
                    // DirtyDescription and returns the error text.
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
            }

            return result;
        }

        #endregion // Overrides of DataErrorInfoViewModel

        #region Subscription handlers

        /// <summary>
        /// Only events whose sender is a ZoneBase are handled. Name and description changes
        /// overwrite the Dirty fields with the model's value, which replaces any edit still pending
        /// there.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is ZoneBase prototype)
            {
                switch (args.PropertyName)
                {
                    case nameof(prototype.Name):
                    {
                        RaisePropertyChangedEvent(nameof(Name));
                        DirtyName = prototype.Name;

                        break;
                    }
                    case nameof(prototype.Description):
                    {
                        RaisePropertyChangedEvent(nameof(Description));
                        DirtyDescription = prototype.Description;

                        break;
                    }
                    case nameof(prototype.Height):
                    {
                        RaisePropertyChangedEvent(nameof(Height));
                        break;
                    }
                    // Each timestamp raises both its raw property and its formatted Info string,
                    // because the Info strings are derived from it on each read.
                    case nameof(prototype.CreationTime):
                    {
                        RaisePropertyChangedEvent(nameof(CreationTime));
                        RaisePropertyChangedEvent(nameof(CreationTimeInfo));

                        break;
                    }
                    case nameof(prototype.ChangingTime):
                    {
                        RaisePropertyChangedEvent(nameof(ChangingTime));
                        RaisePropertyChangedEvent(nameof(ChangingTimeInfo));

                        break;
                    }
                    case nameof(prototype.Floor):
                    {
                        RaisePropertyChangedEvent(nameof(Floor));

                        break;
                    }
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings settings)
            {
                switch (args.PropertyName)
                {
                    // The header and Height both read IsMetric when they are accessed, so
                    // re-raising them makes bindings show the new unit and the converted value.
                    case nameof(settings.IsMetric):
                    {
                        RaisePropertyChangedEvent(nameof(HeightPropertyHeader));
                        RaisePropertyChangedEvent(nameof(Height));

                        break;
                    }
                }
            }
        }

        #endregion // Subscription handlers
    }
}
