namespace LorlaTo.Core.Data.Projects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling;
    using LorlaTo.Base.Enums;

    /// <summary>
    /// Provides information about a measurement session.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Card : Notifying, IDisposable
    {
        /// <summary>
        /// A value that indicates whether the object has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// An object to synchronize access to the object.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// The appearance type.
        /// </summary>
        private readonly AppearanceType m_Type;

        /// <summary>
        /// The name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The description.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// The file path.
        /// </summary>
        private string m_FilePath;

        /// <summary>
        /// The backup file path.
        /// </summary>
        private string m_BackupFilePath;

        /// <summary>
        /// The creation time.
        /// </summary>
        private DateTime m_CreationTime;

        /// <summary>
        /// The last changing time.
        /// </summary>
        private DateTime m_ChangingTime;

        /// <summary>
        /// The last opening time.
        /// </summary>
        private DateTime m_LastOpeningTime;

        /// <summary>
        /// The last zone name.
        /// </summary>
        private string m_LastZoneName;

        /// <summary>
        /// A value indicating whether the file belongs to the sample.
        /// </summary>
        private bool m_IsSample;

        /// <summary>
        /// The value indicating whether the project is a favorite.
        /// </summary>
        private bool m_IsFavorite;

        /// <summary>
        /// Random number generator seed, currently used for DataView preview graph.
        /// </summary>
        private uint m_PreviewLayoutTypeSeed;

        /// <summary>
        /// A collection of zone names.
        /// </summary>
        private readonly NotifyingList<string> m_ZoneNames;

        /// <summary>
        /// A collection of building names.
        /// </summary>
        private readonly NotifyingList<string> m_BuildingNames;

        /// <summary>
        /// A collection of preview Images.
        /// </summary>
        private readonly NotifyingList<BitmapSource> m_ZonePreviewImages;

        /// <summary>
        /// Stored-entry URIs of the zone preview images, parallel to the named zone collections.
        /// </summary>
        private readonly List<string> m_ZonePreviewPartUris;

        /// <summary>
        /// A value indicating whether the zone previews are bound to a zone by name.
        /// </summary>
        private bool m_HasNamedZonePreviews;

        /// <summary>
        /// The last measurement snapshot name per zone name.
        /// </summary>
        private readonly Dictionary<string, string> m_LastZoneSnapshots;

        /// <summary>
        /// A value indicating whether the file is legacy and not imported.
        /// </summary>
        private bool m_IsLegacyNotImported;

        /// <summary>
        /// A version indicating which version of the program has skipped the warning about incorrect materials.
        /// </summary>
        private Version m_SkipMaterialsVersion;

        /// <summary>
        /// A value indicating whether the "Project is opened with warnings about incorrectly configured bands" message is currently on the screen.
        /// </summary>
        private bool m_IsAddingBandWarnningOpened;

        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        /// <param name="type">The appearance type.</param>
        public Card(AppearanceType type)
        {
            // Only named AppearanceType members are accepted; an undefined numeric value cast to
            // the enum is rejected.
            if (!Enum.IsDefined(typeof(AppearanceType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            var currentTime = DateTime.UtcNow;

            this.m_IsDisposed = false;
            this.m_SyncRoot = new object();
            this.m_Type = type;
            this.m_Name = string.Empty;
            this.m_Description = string.Empty;
            this.m_FilePath = string.Empty;
            this.m_BackupFilePath = string.Empty;
            this.m_CreationTime = currentTime;
            this.m_ChangingTime = currentTime;
            this.m_LastOpeningTime = currentTime;
            this.m_LastZoneName = string.Empty;
            this.m_IsSample = false;
            this.m_IsFavorite = false;
            this.m_PreviewLayoutTypeSeed = 0;
            this.m_ZoneNames = new NotifyingList<string>();
            this.m_BuildingNames = new NotifyingList<string>();
            this.m_ZonePreviewImages = new NotifyingList<BitmapSource>();
            this.m_ZonePreviewPartUris = new List<string>();
            this.m_HasNamedZonePreviews = false;
            // Snapshot lookups ignore case and use the invariant culture, so zone names that
            // differ only in letter case share one entry.
            this.m_LastZoneSnapshots = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            this.m_IsLegacyNotImported = false;
            this.m_SkipMaterialsVersion = null;
            this.m_IsAddingBandWarnningOpened = false;
            // The three collections forward their changes to Changed, so editing a list counts as
            // a change to the card.
            this.m_ZoneNames.Changed += this.ZoneNames_Changed;
            this.m_BuildingNames.Changed += this.BuildingNames_Changed;
            this.m_ZonePreviewImages.Changed += this.ZonePreviewImages_Changed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        /// <param name="prototype">The object, whose state will be copied to the created object.</param>
        public Card(Card prototype)
        {
            if (prototype is null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            this.m_IsDisposed = false;
            this.m_SyncRoot = new object();
            this.m_Type = prototype.m_Type;
            this.m_Name = prototype.m_Name;
            this.m_Description = prototype.m_Description;
            this.m_FilePath = prototype.m_FilePath;
            this.m_BackupFilePath = prototype.m_BackupFilePath;
            this.m_CreationTime = prototype.m_CreationTime;
            this.m_ChangingTime = prototype.m_ChangingTime;
            this.m_LastOpeningTime = prototype.m_LastOpeningTime;
            this.m_LastZoneName = prototype.m_LastZoneName;
            this.m_IsSample = prototype.m_IsSample;
            this.m_IsFavorite = prototype.m_IsFavorite;
            this.m_PreviewLayoutTypeSeed = prototype.m_PreviewLayoutTypeSeed;
            this.m_ZoneNames = new NotifyingList<string>();
            this.m_BuildingNames = new NotifyingList<string>();
            this.m_ZonePreviewImages = new NotifyingList<BitmapSource>();
            this.m_ZonePreviewPartUris = new List<string>();
            // The named-preview flag is copied together with the part URIs below, so the copy
            // keeps the same binding between zone names and stored entries.
            this.m_HasNamedZonePreviews = prototype.m_HasNamedZonePreviews;
            // A copy uses the same case-insensitive comparer as the prototype, so the copied keys
            // cannot collide in a way the prototype's keys did not.
            this.m_LastZoneSnapshots = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            this.m_IsLegacyNotImported = prototype.m_IsLegacyNotImported;
            this.m_SkipMaterialsVersion = prototype.m_SkipMaterialsVersion;
            this.m_IsAddingBandWarnningOpened = prototype.m_IsAddingBandWarnningOpened;

            // Zone name copy.
            foreach (var zoneName in prototype.m_ZoneNames)
            {
                this.m_ZoneNames.Add(zoneName);
            }

            foreach (var partUri in prototype.m_ZonePreviewPartUris)
            {
                this.m_ZonePreviewPartUris.Add(partUri);
            }

            // Building names copy.
            foreach (var buildingName in prototype.m_BuildingNames)
            {
                this.m_BuildingNames.Add(buildingName);
            }

            // Zone preview images copy.
            foreach (var zonePreviewImage in prototype.m_ZonePreviewImages)
            {
                // Each non-null preview is redrawn into a new bitmap at the source pixel size, so the copy
                // holds images of its own rather than references to the prototype's bitmaps.
                RenderTargetBitmap previewImage = zonePreviewImage is null ? null : ImageManagement.Render(zonePreviewImage.PixelWidth, zonePreviewImage.PixelHeight, Enumerable.Repeat<(BitmapSource, Rect?)>((zonePreviewImage, null), 1), null);

                this.m_ZonePreviewImages.Add(previewImage);
            }

            // Zone snapshots copy.
            foreach (var zoneSnapshot in prototype.m_LastZoneSnapshots)
            {
                this.m_LastZoneSnapshots[zoneSnapshot.Key] = zoneSnapshot.Value;
            }

            // Handlers are attached only after the collections are filled, so building the copy
            // raises no Changed events.
            this.m_ZoneNames.Changed += this.ZoneNames_Changed;
            this.m_BuildingNames.Changed += this.BuildingNames_Changed;
            this.m_ZonePreviewImages.Changed += this.ZonePreviewImages_Changed;
        }

        /// <summary>
        /// The changed event.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Retrieves an object used to ensure thread safety.
        /// </summary>
        public object SyncRoot => this.m_SyncRoot;

        /// <summary>
        /// Gets the appearance type of the document.
        /// </summary>
        public AppearanceType Type => this.m_Type;

        /// <summary>
        /// Gets or sets the measurement session name.
        /// </summary>
        public string Name
        {
            get => this.m_Name;
            set
            {
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, nameof(this.Name));
                }

                // Assigning an equal value raises no events. Name, Description, FilePath and
                // BackupFilePath are compared ordinally, so only an actual text difference
                // notifies listeners.
                if (this.m_Name != value)
                {
                    this.m_Name = value;
                    this.RaisePropertyChangedEvent(nameof(this.Name));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the measurement session description.
        /// </summary>
        public string Description
        {
            get => this.m_Description;
            set
            {
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, nameof(this.Description));
                }

                if (this.m_Description != value)
                {
                    this.m_Description = value;
                    this.RaisePropertyChangedEvent(nameof(this.Description));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to the file.
        /// </summary>
        public string FilePath
        {
            get => this.m_FilePath;
            set
            {
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, nameof(this.FilePath));
                }

                if (this.m_FilePath != value)
                {
                    this.m_FilePath = value;
                    this.RaisePropertyChangedEvent(nameof(this.FilePath));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to the backup file.
        /// </summary>
        public string BackupFilePath
        {
            get => this.m_BackupFilePath;
            set
            {
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, nameof(this.BackupFilePath));
                }

                if (this.m_BackupFilePath != value)
                {
                    this.m_BackupFilePath = value;
                    this.RaisePropertyChangedEvent(nameof(this.BackupFilePath));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the creation time.
        /// </summary>
        public DateTime CreationTime
        {
            get => this.m_CreationTime;
            set
            {
                // The default DateTime is allowed whatever its kind, so a cleared time can still
                // be assigned. Any other value must be UTC.
                if (value != default && value.Kind != DateTimeKind.Utc)
                {
                    throw new PropertyAssignmentException(value, nameof(this.CreationTime));
                }

                if (this.m_CreationTime != value)
                {
                    this.m_CreationTime = value;
                    this.RaisePropertyChangedEvent(nameof(this.CreationTime));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the last changing time.
        /// </summary>
        public DateTime ChangingTime
        {
            get => this.m_ChangingTime;
            set
            {
                if (value != default && value.Kind != DateTimeKind.Utc)
                {
                    throw new PropertyAssignmentException(value, nameof(this.ChangingTime));
                }

                if (this.m_ChangingTime != value)
                {
                    this.m_ChangingTime = value;
                    this.RaisePropertyChangedEvent(nameof(this.ChangingTime));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the last opening time.
        /// </summary>
        public DateTime LastOpeningTime
        {
            get => this.m_LastOpeningTime;
            set
            {
                if (value != default && value.Kind != DateTimeKind.Utc)
                {
                    throw new PropertyAssignmentException(value, nameof(this.LastOpeningTime));
                }

                if (this.m_LastOpeningTime != value)
                {
                    this.m_LastOpeningTime = value;
                    this.RaisePropertyChangedEvent(nameof(this.LastOpeningTime));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the last visited zone name.
        /// </summary>
        public string LastZoneName
        {
            get => this.m_LastZoneName;
            set
            {
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, nameof(this.LastZoneName));
                }

                if (this.m_LastZoneName != value)
                {
                    this.m_LastZoneName = value;
                    this.RaisePropertyChangedEvent(nameof(this.LastZoneName));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets if the file belongs to the sample.
        /// </summary>
        public bool IsSample
        {
            get => this.m_IsSample;
            set
            {
                if (this.m_IsSample != value)
                {
                    this.m_IsSample = value;
                    this.RaisePropertyChangedEvent(nameof(this.IsSample));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the project is a favorite.
        /// </summary>
        public bool IsFavorite
        {
            get => this.m_IsFavorite;
            set
            {
                if (this.m_IsFavorite != value)
                {
                    this.m_IsFavorite = value;
                    this.RaisePropertyChangedEvent(nameof(this.IsFavorite));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the random number generator seed, currently used for DataView preview graph.
        /// </summary>
        public uint PreviewLayoutTypeSeed
        {
            get => this.m_PreviewLayoutTypeSeed;
            set
            {
                if (this.m_PreviewLayoutTypeSeed != value)
                {
                    this.m_PreviewLayoutTypeSeed = value;
                    this.RaisePropertyChangedEvent(nameof(this.PreviewLayoutTypeSeed));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets a collection of zone names.
        /// </summary>
        public NotifyingList<string> ZoneNames => this.m_ZoneNames;

        /// <summary>
        /// Gets a collection of building names.
        /// </summary>
        public NotifyingList<string> BuildingNames => this.m_BuildingNames;

        /// <summary>
        /// Gets a collection of preview images.
        /// </summary>
        public NotifyingList<BitmapSource> ZonePreviewImages => this.m_ZonePreviewImages;

        /// <summary>
        /// Gets a value indicating whether the zone previews are bound to a zone by name.
        /// </summary>
        public bool HasNamedZonePreviews => this.m_HasNamedZonePreviews && !this.m_IsLegacyNotImported;

        /// <summary>
        /// Gets the stored-entry URIs of the zone preview images.
        /// </summary>
        internal IReadOnlyList<string> ZonePreviewPartUris => this.m_ZonePreviewPartUris;

        /// <summary>
        /// Gets or sets a value indicaing that file is legacy and not imported.
        /// </summary>
        public bool IsLegacyNotImported
        {
            get => this.m_IsLegacyNotImported;
            set
            {
                if (this.m_IsLegacyNotImported != value)
                {
                    this.m_IsLegacyNotImported = value;
                    this.RaisePropertyChangedEvent(nameof(this.IsLegacyNotImported));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the version of the program that has skipped the warning about incorrect materials.
        /// </summary>
        public Version SkipMaterialsVersion
        {
            get => this.m_SkipMaterialsVersion;
            set
            {
                // Version equality compares the components, so assigning an equal Version object
                // raises no events.
                if (this.m_SkipMaterialsVersion != value)
                {
                    this.m_SkipMaterialsVersion = value;
                    this.RaisePropertyChangedEvent(nameof(this.SkipMaterialsVersion));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the "Project is opened with warnings about incorrectly configured bands" message is currently on the screen.
        /// </summary>
        public bool IsAddingBandWarnningOpened
        {
            get => this.m_IsAddingBandWarnningOpened;
            set
            {
                if (this.m_IsAddingBandWarnningOpened != value)
                {
                    this.m_IsAddingBandWarnningOpened = value;
                    this.RaisePropertyChangedEvent(nameof(this.IsAddingBandWarnningOpened));
                    this.RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// Releases all the resources used by the instance of this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose only detaches the collection handlers. Calling it again has no effect, and
            // the card stays readable afterwards.
            if (!this.m_IsDisposed)
            {
                this.m_ZonePreviewImages.Changed -= this.ZonePreviewImages_Changed;
                this.m_BuildingNames.Changed -= this.BuildingNames_Changed;
                this.m_ZoneNames.Changed -= this.ZoneNames_Changed;
                this.m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Marks the zone previews as bound to a zone by name.
        /// </summary>
        public void MarkZonePreviewsBound() => this.m_HasNamedZonePreviews = true;

        /// <summary>
        /// Discards the zone preview bindings until they are re-enumerated.
        /// </summary>
        internal void UnbindZonePreviews()
        {
            // Both the flag and the URIs are reset together, so a stale URI list is never read
            // while previews count as unbound.
            this.m_HasNamedZonePreviews = false;
            this.m_ZonePreviewPartUris.Clear();
        }

        /// <summary>
        /// Tries to get the stored preview image of the specified zone.
        /// </summary>
        /// <param name="zoneName">The zone name.</param>
        /// <param name="image">
        /// The preview image belonging to the specified zone, if found; otherwise, <see langword="null"/>. This parameter is passed un-initialized.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if a preview image is belonging to the specified zone was found; otherwise, <see langword="false"/>.
        /// </returns>
        public bool TryGetZonePreviewImage(string zoneName, out BitmapSource image)
        {
            image = null;

            var find = false;

            // Returns false for every zone while previews are unbound or the card is legacy and
            // not imported, even if images are present.
            if (this.HasNamedZonePreviews && !string.IsNullOrEmpty(zoneName))
            {
                // The zone name list and the image list can differ in length, so only the indices
                // both lists have are searched. For example, with 5 names and 3 images, only the
                // first 3 names can find an image.
                int count = Math.Min(this.m_ZoneNames.Count, this.m_ZonePreviewImages.Count);

                for (int index = 0; index < count; index++)
                {
                    // The zone name match here is ordinal and case-sensitive, while the snapshot
                    // dictionary ignores case. "Floor1" and "floor1" therefore share a snapshot
                    // but not a preview.
                    if (string.Equals(this.m_ZoneNames[index], zoneName, StringComparison.Ordinal))
                    {
                        image = this.m_ZonePreviewImages[index];
                        // A null entry in the image list counts as not found, even though the name
                        // matched.
                        find = image != null;
                        break;
                    }
                }
            }

            return find;
        }

        /// <summary>
        /// Gets a value indicating whether a preview image is stored for the specified zone.
        /// </summary>
        /// <param name="zoneName">The zone name.</param>
        /// <returns><see langword="true"/> if the zone has a stored preview image; otherwise, <see langword="false"/>.</returns>
        public bool HasZonePreviewImage(string zoneName) => this.TryGetZonePreviewImage(zoneName, out _);

        /// <summary>
        /// Clears all last measurement snapshot references.
        /// </summary>
        public void ClearLastZoneSnapshots()
        {
            if (0 < this.m_LastZoneSnapshots.Count)
            {
                this.m_LastZoneSnapshots.Clear();
                this.RaiseChangedEvent();
            }
        }

        /// <summary>
        /// Sets the last measurement snapshot name of the specified zone.
        /// </summary>
        /// <param name="zoneName">The zone name.</param>
        /// <param name="snapshotName">The measurement snapshot name.</param>
        public void SetLastZoneSnapshot(string zoneName, string snapshotName)
        {
            // Empty names are ignored. Changed is raised only when the zone is new or its snapshot
            // name actually differs; that comparison is ordinal, so a change of case alone counts
            // as a change.
            if (!string.IsNullOrEmpty(zoneName) && !string.IsNullOrEmpty(snapshotName) &&
                (!this.m_LastZoneSnapshots.TryGetValue(zoneName, out string current) || !string.Equals(current, snapshotName, StringComparison.Ordinal)))
            {
                this.m_LastZoneSnapshots[zoneName] = snapshotName;
                this.RaiseChangedEvent();
            }
        }

        /// <summary>
        /// Tries to get the last measurement snapshot name of the specified zone.
        /// </summary>
        /// <param name="zoneName">The zone name.</param>
        /// <param name="snapshotName">
        /// The last measurement snapshot name of the specified zone, if found; otherwise, <see langword="null"/>. This parameter is passed un-initialized.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the last measurement snapshot of the specified zone has been found and is not empty; otherwise, <see langword="false"/>.
        /// </returns>
        public bool TryGetLastSnapshotName(string zoneName, out string snapshotName)
        {
            snapshotName = null;

            var pass = false;

            // TryGetValue writes null into snapshotName when the zone is absent, so the out value
            // is null on every false path except a stored empty string, which SetLastZoneSnapshot
            // never stores.
            if (!string.IsNullOrEmpty(zoneName) && this.m_LastZoneSnapshots.TryGetValue(zoneName, out snapshotName))
            {
                pass = !string.IsNullOrEmpty(snapshotName);
            }

            return pass;
        }

        /// <summary>
        /// Parses the zone preview element.
        /// </summary>
        /// <param name="element">The XML-element that needs to be parsed.</param>
        /// <param name="zoneName">The zone name.</param>
        /// <param name="partUri">The stored-entry URI of the preview image.</param>
        /// <returns><see langword="true"/> if the parameters was parsed successfully; otherwise, <see langword="false"/>.</returns>
        private static bool TryParseZonePreview(XmlElement element, out string zoneName, out string partUri)
        {
            zoneName = null;
            partUri = null;

            var pass = false;

            if (element != null)
            {
                zoneName = element.GetAttribute("ZoneName");
                partUri = element.GetAttribute("Part");
                pass = !string.IsNullOrEmpty(zoneName) && !string.IsNullOrEmpty(partUri);
            }

            return pass;
        }

        /// <summary>
        /// Applies zone preview bindings using the map element.
        /// </summary>
        /// <param name="previews">A list of pairs between the zone name and stored-entry URI.</param>
        private void ApplyNamedZonePreviews(List<KeyValuePair<string, string>> previews)
        {
            // Clearing the zone names raises Changed through ZoneNames_Changed, and each Add below
            // raises it again, so listeners see one notification per entry.
            this.m_ZoneNames.Clear();
            this.m_ZonePreviewPartUris.Clear();

            foreach (KeyValuePair<string, string> pair in previews)
            {
                this.m_ZoneNames.Add(pair.Key);
                this.m_ZonePreviewPartUris.Add(pair.Value);
            }

            // The flag is set after both lists are refilled, so ZoneNames[i] and the part URI at
            // index i refer to the same zone. HasNamedZonePreviews still reports false while
            // IsLegacyNotImported is set.
            this.m_HasNamedZonePreviews = true;
        }

        /// <summary>
        /// Parses the last zone snapshot element.
        /// </summary>
        /// <param name="element">The XML-element that needs to be parsed.</param>
        /// <param name="zoneName">The zone name.</param>
        /// <param name="snapshotName">The measurement snapshot name.</param>
        /// <returns><see langword="true"/> if the parameters was parsed successfully; otherwise, <see langword="false"/>.</returns>
        private static bool TryParseLastZoneSnapshot(XmlElement element, out string zoneName, out string snapshotName)
        {
            zoneName = null;
            snapshotName = null;

            var pass = false;

            if (element != null)
            {
                zoneName = element.GetAttribute("ZoneName");
                snapshotName = element.GetAttribute("SnapshotName");
                pass = !string.IsNullOrEmpty(zoneName) && !string.IsNullOrEmpty(snapshotName);
            }

            return pass;
        }

        /// <summary>
        /// Tries to parse the XML-element.
        /// </summary>
        /// <param name="element">The XML-element that needs to be parsed.</param>
        /// <param name="type">The appearance type.</param>
        /// <param name="card">
        /// A <see cref="Card"/> object of <see langword="null"/> if an error occurred while parsing the element. This parameter is passed un-initialized.
        /// </param>
        /// <param name="debug">The object used for debugging purposes or <see langword="null"/>.</param>
        /// <returns>
        /// <see langword="true"/> if the specified XML document is a valid project card and its field values have been parsed; otherwise, <see langword="false"/>.
        /// </returns>
        public static bool TryParse(XmlElement element, AppearanceType type, out Card card, IDebug debug = null)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }

            if (!Enum.IsDefined(typeof(AppearanceType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            card = new Card(type);

            // Each required field sets its own bit in this mask, and the check after the loop
            // tests those bits.
            var cardMask = 0;

            var pairs = new List<KeyValuePair<string, string>>();

            // Any root element other than Project yields no card, and then the method returns
            // false.
            if (element.Name == "Project")
            {
                // Only element children are parsed. Comment and text children are skipped.
                foreach (XmlElement item in element.ChildNodes.OfType<XmlElement>())
                {
                    // Each child element is parsed in its own try block, so a malformed value such
                    // as an unparsable bool or time only loses that field. If the lost field is
                    // one of the six required ones, its mask bit stays unset and the whole card is
                    // rejected below.
                    try
                    {
                        switch (item.Name)
                        {
                            case "Name":
                                card.Name = item.InnerText;
                                cardMask |= 0x00000001;
                                break;

                            case "Description":
                                card.Description = item.InnerText;
                                cardMask |= 0x00000002;
                                break;

                            case "FilePath":
                                card.FilePath = item.InnerText;
                                cardMask |= 0x00000004;
                                break;

                            case "BackupFilePath":
                                card.BackupFilePath = item.InnerText;
                                break;

                            case "CreationTime":
                                // AssumeUniversal together with AdjustToUniversal yields a value
                                // of kind Utc. The CreationTime setter requires this, because it
                                // rejects any non-default time whose kind is not Utc.
                                card.CreationTime = DateTime.Parse(item.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                cardMask |= 0x00000008;
                                break;

                            case "ChangingTime":
                                card.ChangingTime = DateTime.Parse(item.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                cardMask |= 0x00000010;
                                break;

                            case "LastOpeningTime":
                                card.LastOpeningTime = DateTime.Parse(item.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                cardMask |= 0x00000020;
                                break;

                            case "LastZoneName":
                                card.LastZoneName = item.InnerText;
                                break;

                            case "LastZoneSnapshot":
                                // A snapshot element that lacks either attribute, or has one of
                                // them empty, is skipped without setting a mask bit.
                                if (!TryParseLastZoneSnapshot(item, out string zoneName, out string snapshotName))
                                {
                                    break;
                                }

                                card.SetLastZoneSnapshot(zoneName, snapshotName);
                                break;

                            case "IsFavorite":
                                card.IsFavorite = bool.Parse(item.InnerText);
                                break;

                            case "PreviewLayoutTypeSeed":
                                // The seed is parsed with the current culture, while it is written
                                // with the parameterless ToString.
                                card.PreviewLayoutTypeSeed = uint.Parse(item.InnerText);
                                break;

                            case "ZoneName":
                                card.ZoneNames.Add(item.InnerText);
                                break;

                            case "BuildingName":
                                card.BuildingNames.Add(item.InnerText);
                                break;

                            case "ZonePreview":
                                if (!TryParseZonePreview(item, out string zonePreviewName, out string previewPartUri))
                                {
                                    break;
                                }

                                pairs.Add(new KeyValuePair<string, string>(zonePreviewName, previewPartUri));
                                cardMask |= 0x00000040;
                                break;

                            case "IsLegacyNotImported":
                                card.IsLegacyNotImported = bool.Parse(item.InnerText);
                                break;

                            case "SkipMaterialsVersion":
                                card.SkipMaterialsVersion = Version.Parse(item.InnerText);
                                break;

                            case "IsAddingBandWarnningOpened":
                                card.IsAddingBandWarnningOpened = bool.Parse(item.InnerText);
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        if (debug != null)
                        {
                            debug.Log(ImportanceType.Error, exception, "An error occurred while parsing the project card field. Item name: " + item.Name);
                        }
                    }
                }

                // Previews are applied after the loop because ApplyNamedZonePreviews clears
                // ZoneNames and refills it from the preview pairs. Any plain ZoneName elements
                // read above are then replaced by the preview zone names, in preview order.
                if (0 < pairs.Count)
                {
                    card.ApplyNamedZonePreviews(pairs);
                }

                // Only the first six fields are required: Name, Description, FilePath and the
                // three times (0x01 to 0x20, together 0x3F). The ZonePreview bit 0x40 lies outside
                // the mask, so a card without previews still parses, and a card missing any
                // required field is dropped even though some values were read.
                if ((cardMask & 0x0000003F) != 0x0000003F)
                {
                    card = null;
                }
            }
            else
            {
                card = null;
            }

            return card != null;
        }

        /// <summary>
        /// Converts the card to a <see cref="XmlElement"/> object.
        /// The card is stored in element form and can be later combined with other parameters to form a projectdocument.
        /// </summary>
        /// <param name="document">The XML document that will inherit the element.</param>
        /// <param name="zonePreviewPartUris">Stored-entry URIs of the zone preview images, parallel to the named zone collections, or <see langword="null"/>.</param>
        /// <returns><see cref="XmlElement"/> object if successful; otherwise, exception will be thrown.</returns>
        public XmlElement ToXmlElement(XmlDocument document, IList<string> zonePreviewPartUris = null)
        {
            if (document is null)
            {
                throw new ParameterException(nameof(document), document);
            }

            var element = document.CreateElement("Project");

            void Add(XmlDocument z, XmlElement parent, string name, string value)
            {
                if (value != null)
                {
                    XmlElement item = z.CreateElement(name);
                    item.InnerText = value;
                    // An empty string is written as a self-closing element, and it reads back as
                    // an empty InnerText. A null value writes no element at all, which leaves that
                    // field unset on parse.
                    item.IsEmpty = value == string.Empty;
                    parent.AppendChild(item);
                }
            }

            Add(document, element, "Name", this.m_Name);
            Add(document, element, "Description", this.m_Description);
            Add(document, element, "FilePath", this.m_FilePath);
            Add(document, element, "BackupFilePath", this.m_BackupFilePath);
            // The "G" format with the invariant culture writes the date to whole seconds without a
            // time zone marker. TryParse reads it back with AssumeUniversal, so the stored value
            // must be UTC and sub-second precision is lost on a round trip.
            Add(document, element, "CreationTime", this.m_CreationTime.ToString("G", CultureInfo.InvariantCulture));
            Add(document, element, "ChangingTime", this.m_ChangingTime.ToString("G", CultureInfo.InvariantCulture));
            Add(document, element, "LastOpeningTime", this.m_LastOpeningTime.ToString("G", CultureInfo.InvariantCulture));
            // An empty last zone name is written as no element rather than an empty one. On parse,
            // the field then keeps its constructor default, which is the empty string.
            Add(document, element, "LastZoneName", string.IsNullOrEmpty(this.m_LastZoneName) ? null : this.m_LastZoneName);
            Add(document, element, "IsFavorite", this.m_IsFavorite.ToString());
            Add(document, element, "PreviewLayoutTypeSeed", this.m_PreviewLayoutTypeSeed.ToString());

            foreach (var zoneName in this.m_ZoneNames)
            {
                Add(document, element, "ZoneName", zoneName);
            }

            foreach (var buildingName in this.m_BuildingNames)
            {
                Add(document, element, "BuildingName", buildingName);
            }

            if (zonePreviewPartUris != null)
            {
                // One ZonePreview element is written per index present in all three lists. For
                // example, 4 names, 2 images and 3 URIs produce 2 elements. When
                // zonePreviewPartUris is null, no preview elements are written at all.
                int count = Math.Min(this.m_ZoneNames.Count, Math.Min(this.m_ZonePreviewImages.Count, zonePreviewPartUris.Count));

                for (int index = 0; index < count; index++)
                {
                    XmlElement previewElement = document.CreateElement("ZonePreview");
                    previewElement.SetAttribute("ZoneName", this.m_ZoneNames[index]);
                    previewElement.SetAttribute("Part", zonePreviewPartUris[index]);
                    element.AppendChild(previewElement);
                }
            }

            foreach (var zoneSnapshot in this.m_LastZoneSnapshots)
            {
                XmlElement zoneSnapshotElement = document.CreateElement("LastZoneSnapshot");
                zoneSnapshotElement.SetAttribute("ZoneName", zoneSnapshot.Key);
                zoneSnapshotElement.SetAttribute("SnapshotName", zoneSnapshot.Value);
                element.AppendChild(zoneSnapshotElement);
            }

            Add(document, element, "IsLegacyNotImported", this.m_IsLegacyNotImported.ToString());
            // A null version writes no element, so it reads back as null.
            Add(document, element, "SkipMaterialsVersion", this.m_SkipMaterialsVersion?.ToString());
            Add(document, element, "IsAddingBandWarnningOpened", this.m_IsAddingBandWarnningOpened.ToString());

            return element;
        }

        /// <summary>
        /// Gets the debug name.
        /// </summary>
        /// <returns>A string representing the debug name.</returns>
        private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this).
            AndNamed(nameof(this.Name), this.m_Name, true, !string.IsNullOrEmpty(this.m_FilePath)).
            AndNamed(nameof(this.FilePath), this.m_FilePath, true, !string.IsNullOrEmpty(this.m_FilePath)).
            And("Empty", false, string.IsNullOrEmpty(this.m_FilePath));

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        private void RaiseChangedEvent() => this.OnChanged(EventArgs.Empty);

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        private void OnChanged(EventArgs args) => this.Changed?.Invoke(this, args);

        /// <summary>
        /// Called when the zone names are changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void ZoneNames_Changed(object sender, NotifyingCollectionChangedEventArgs<int, string> args) => this.RaiseChangedEvent();

        /// <summary>
        /// Called when the building names are changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void BuildingNames_Changed(object sender, NotifyingCollectionChangedEventArgs<int, string> args) => this.RaiseChangedEvent();

        /// <summary>
        /// Called when the zone preview image list is changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void ZonePreviewImages_Changed(object sender, NotifyingCollectionChangedEventArgs<int, BitmapSource> args) => this.RaiseChangedEvent();
    }
}
