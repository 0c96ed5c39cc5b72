/*
 * Wraps a project card for the start page explorer. It can wrap a real or sample project, or,
 * through the parent-only constructor, act as an empty placeholder whose setters ignore every
 * change. The card constructor copies the favorite flag, layout seed, two extra parameters and
 * zone wrappers into editable state, and ToCard folds that state back into a new Project. Renaming
 * is driven by the name view model: each name change is cleaned, checked against the other names
 * in the parent's ExplorerElements, and then handed to RenameProject, which rewrites the project
 * file under a wait window. File size is read only once, at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Media;

using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Core.Data.Cards;
using LorlaTo.PredictiveConfiguration;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Explorer item bound by the start page; its IsEmpty flag is what the template selector uses
    /// to choose between the placeholder and file layouts.
    /// </summary>
    public class PredictiveExplorerProjectElement :
        ViewModel,
        INotifyPropertyChanged,
        IExplorerProjectElementViewModel
    {
        #region --- Private fields ---

        /// <summary>
        /// Key in the card's ExtraParameters under which the skipped wall materials version is
        /// stored as text; the card constructor reads it and ToCard writes it back.
        /// </summary>
        public const string SKIPPING_WALL_MATERIALS_VERSION = "SkippingWallMaterialVersion";
        /// <summary>
        /// Key in ExtraParameters for the add-band warning flag; it is also passed as the property
        /// name raised by IsOpenWarningAddingBand, so its text must stay equal to that property's
        /// name.
        /// </summary>
        public const string IS_OPEN_WARNING_ADDING_BAND = "IsOpenWarningAddingBand";

        private readonly PredictiveStartPageViewModel m_Parent;
        private readonly Project m_Card;
        /// <summary>
        /// True only for the placeholder built by the parent-only constructor; every setter checks
        /// it and then leaves the state untouched.
        /// </summary>
        private readonly Boolean m_IsEmpty;
        private readonly Boolean m_IsSample;

        private readonly AppEditableNameViewModel m_NameViewModel;
        /// <summary>
        /// Last accepted name: the fallback when a new name is blank or a duplicate proposal is
        /// declined, and the value compared against to detect a real rename.
        /// </summary>
        private String m_OldName;

        private Boolean m_IsFavorite;
        private UInt32 m_PreviewLayoutTypeSeed;
        private Version m_SkippingWallMaterialsVersion;
        private readonly List<PredictiveExplorerZoneElement> m_Zones;
        /// <summary>
        /// Formatted once at construction, so later changes to the file on disk are not reflected.
        /// </summary>
        private readonly String m_FileSize;
        private Boolean m_IsSelected;
        private Boolean m_IsOpenWarningAddingBand;

        #endregion --- Private fields ---

        #region --- Public properties ---

        public PredictiveStartPageViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public Project Prototype
        {
            get
            {
                return m_Card;
            }
        }

        public Boolean IsEmpty
        {
            get
            {
                return m_IsEmpty;
            }
        }

        public Boolean IsSample
        {
            get
            {
                return m_IsSample;
            }
        }

        public AppEditableNameViewModel NameViewModel
        {
            get
            {
                return m_NameViewModel;
            }
        }

        public String Name
        {
            get
            {
                return m_NameViewModel.Name;
            }
        }

        public String FilePath
        {
            get
            {
                return m_Card.FilePath;
            }
        }

        public String CreationTime
        {
            get
            {
                // Card times are converted to local time and formatted with the current culture's
                // short date and short time pattern.
                return m_Card.CreationTime.ToLocalTime().ToString("g");
            }
        }

        public String ChangingTime
        {
            get
            {
                return m_Card.ChangingTime.ToLocalTime().ToString("g");
            }
        }

        public String LastOpeningTime
        {
            get
            {
                return m_Card.LastOpeningTime.ToLocalTime().ToString("g");
            }
        }

        public Boolean IsFavorite
        {
            get
            {
                return m_IsFavorite;
            }
            set
            {
                // Skips both empty placeholders and unchanged values, so neither case raises a
                // notification.
                if (!m_IsEmpty && (m_IsFavorite != value))
                {
                    m_IsFavorite = value;
                    RaisePropertyChangedEvent(nameof(IsFavorite));
                }
            }
        }

        public UInt32 PreviewLayoutTypeSeed
        {
            get
            {
                return m_PreviewLayoutTypeSeed;
            }
            set
            {
                if (!m_IsEmpty && (m_PreviewLayoutTypeSeed != value))
                {
                    m_PreviewLayoutTypeSeed = value;
                    RaisePropertyChangedEvent(nameof(PreviewLayoutTypeSeed));
                }
            }
        }

        public Version SkippingWallMaterialsVersion
        {
            get
            {
                return m_SkippingWallMaterialsVersion;
            }
            set
            {
                // Version's inequality operator compares by value, so assigning an equal but
                // distinct Version instance raises nothing.
                if (!m_IsEmpty && (m_SkippingWallMaterialsVersion != value))
                {
                    m_SkippingWallMaterialsVersion = value;
                    RaisePropertyChangedEvent(nameof(SkippingWallMaterialsVersion));
                }
            }
        }

        public IEnumerable<PredictiveExplorerZoneElement> Zones
        {
            get
            {
                // Read-only wrapper over the live list, so callers cannot add or remove zones.
                return m_Zones.AsReadOnly();
            }
        }

        public IEnumerable<ImageSource> PreviewImages
        {
            get
            {
                // Builds a fresh list on every read; a zone whose slot image is not an ImageSource
                // contributes a null entry.
                return new List<ImageSource>(m_Zones.Select(o => o.PreviewImage).ToList()).AsReadOnly();
            }
        }

        public String ZoneCount
        {
            get
            {
                return m_Card.ZoneCount.ToString();
            }
        }

        public String SnapshotCount
        {
            get
            {
                return m_Card.SnapshotCount.ToString();
            }
        }

        public String AccessPointCount
        {
            get
            {
                return m_Card.AccessPointCount.ToString();
            }
        }

        public String ToolTipText
        {
            get
            {
                // Returns the name alone when the description is null or empty; otherwise name and
                // description on two lines, e.g. "Office" and "Floor 2" give "Office\r\nFloor 2".
                return !String.IsNullOrEmpty(m_Card.Description) ?
                    m_NameViewModel.Name + "\r\n" + m_Card.Description :
                    m_NameViewModel.Name;
            }
        }

        public String PreviewSummaryText
        {
            get
            {
                // Both sides of the subtraction are local times, so the span is the time since the
                // last change; a change three days ago yields the zone count, a comma, and
                // DocHelper's wording for three days.
                return DocHelper.FormatZoneCount(m_Card.ZoneCount) + ", " +
                    DocHelper.FormatLargeDuration(DateTime.Now - m_Card.ChangingTime.ToLocalTime());
            }
        }

        public String ProjectDetailsSummaryText
        {
            get
            {
                return DocHelper.FormatZoneCount(m_Card.ZoneCount) + ", " +
                    DocHelper.FormatSnapshotCount(m_Card.SnapshotCount) + ", " +
                    DocHelper.FormatRouterCount(m_Card.AccessPointCount) + "\r\n" +
                    Doc.ProjectDetails_Text_ChangingTime + " " +
                    DocHelper.FormatLargeDuration(DateTime.Now - m_Card.ChangingTime.ToLocalTime());
            }
        }

        public String FileSize
        {
            get
            {
                return m_FileSize;
            }
        }

        public Boolean IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                if (!m_IsEmpty && m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent(nameof(IsSelected));
                }
            }
        }

        public Boolean IsOpenWarningAddingBand
        {
            get
            {
                return this.m_IsOpenWarningAddingBand;
            }
            set
            {
                if(!m_IsEmpty && m_IsOpenWarningAddingBand != value)
                {
                    this.m_IsOpenWarningAddingBand = value;
                    // Raised with the key constant, whose text equals this property's name, so
                    // bindings to the property still update.
                    RaisePropertyChangedEvent(IS_OPEN_WARNING_ADDING_BAND);
                }
            }
        }

        #endregion --- Public properties ---

        #region --- Constructors ---

        /// <summary>
        /// Builds the empty placeholder: a blank card with no path, no zones and null extra
        /// parameters, plus the no-value file size text.
        /// </summary>
        public PredictiveExplorerProjectElement(PredictiveStartPageViewModel parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // One captured instant keeps the creation, change and last opening times identical.
            DateTime utcNow = DateTime.UtcNow;

            m_Parent = parent;
            m_Card = new Project(
                String.Empty, // name
                String.Empty, // description
                String.Empty,
                utcNow,
                utcNow,
                utcNow,
                false,
                0,
                Enumerable.Empty<Zone>(),
                null);
            m_IsEmpty = true;
            m_IsSample = false;

            m_NameViewModel = new AppEditableNameViewModel(String.Empty);
            m_OldName = String.Empty;

            m_IsFavorite = false;
            m_PreviewLayoutTypeSeed = 0;
            m_SkippingWallMaterialsVersion = new Version();
            m_Zones = new List<PredictiveExplorerZoneElement>(0);
            m_FileSize = Doc.App_NoValue;

            m_IsSelected = false;
        }

        /// <summary>
        /// Wraps an existing card; a sample project gets a name view model whose CanRename is
        /// false.
        /// </summary>
        public PredictiveExplorerProjectElement(PredictiveStartPageViewModel parent, Project card, Boolean sample = false)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }
            if (card == null)
            {
                throw new ParameterException("card", card);
            }

            m_Parent = parent;
            m_Card = card;
            m_IsEmpty = false;
            m_IsSample = sample;

            m_NameViewModel = new AppEditableNameViewModel(card.Name);
            m_NameViewModel.CanRename = !sample;
            // The 32-character limit matches the length passed to GetValidName and GetRevisedName
            // in the rename handler.
            m_NameViewModel.MaxNameLength = 32;
            m_OldName = card.Name;

            m_IsFavorite = card.IsFavorite;
            m_PreviewLayoutTypeSeed = card.PreviewLayoutTypeSeed;
            // Falls back to an empty Version (0.0) when the key is absent or its text does not
            // parse.
            m_SkippingWallMaterialsVersion = card.ExtraParameters.TryGetValue(SKIPPING_WALL_MATERIALS_VERSION, out string versionString) && Version.TryParse(versionString, out Version version) ? version : new Version();
            bool isOpenWarning;
            // Reuses the out variable from the line above for the flag text; the warning defaults
            // to open (true) when the key is missing or its text is not "True" or "False" in any
            // casing.
            m_IsOpenWarningAddingBand = card.ExtraParameters.TryGetValue(IS_OPEN_WARNING_ADDING_BAND, out versionString) && bool.TryParse(versionString, out isOpenWarning) ? isOpenWarning : true;
            // Each zone card becomes a zone element, which in turn wraps that zone's snapshots.
            m_Zones = new List<PredictiveExplorerZoneElement>(card.Zones.Select(o => new PredictiveExplorerZoneElement(o)));

            // A missing file or an empty path leaves the size as the no-value text.
            if (File.Exists(card.FilePath))
            {
                FileInfo fileInfo = new FileInfo(card.FilePath);
                m_FileSize = Utils.GetFormattedMemorySize(fileInfo.Length);
            }
            else
            {
                m_FileSize = Doc.App_NoValue;
            }

            m_IsSelected = false;

            // Subscribed last, so the name view model setup above cannot trigger the rename
            // handler.
            m_NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;
        }

        #endregion --- Constructors ---

        #region --- Public methods ---

        /// <summary>
        /// Returns a new card built from the current editable state. ExtraParameters are copied and
        /// the two known keys overwritten, so all other entries pass through unchanged. The flag is
        /// written as "True" or "False" and the version through Version.ToString, both of which the
        /// card constructor parses back.
        /// </summary>
        public Project ToCard()
        {
            var dictionaryForSave = new Dictionary<string, string>(
                m_Card.ExtraParameters.ToDictionary(o => o.Key, o => o.Value)) { [SKIPPING_WALL_MATERIALS_VERSION] = m_SkippingWallMaterialsVersion.ToString(), [IS_OPEN_WARNING_ADDING_BAND] = m_IsOpenWarningAddingBand.ToString() };

            // Description, path and the three times come from the wrapped card; name, favorite
            // flag, seed and zones come from this element.
            return new Project(
                m_NameViewModel.Name,
                m_Card.Description,
                m_Card.FilePath,
                m_Card.CreationTime,
                m_Card.ChangingTime,
                m_Card.LastOpeningTime,
                m_IsFavorite,
                m_PreviewLayoutTypeSeed,
                m_Zones.Select(o => o.ToCard()),
                dictionaryForSave);
        }

        #endregion --- Public methods ---

        #region --- Private methods ---

        /// <summary>
        /// Rewrites the project file at its own path under the new name by calling DuplicateProject
        /// with the same path as source and target, inside a cancellable wait window.
        /// </summary>
        private void RenameProject(String name)
        {
            // Runs inside the wait window; any exception is logged as an error and turned into
            // false instead of propagating.
            Func<String, String, System.Threading.CancellationToken, Boolean> func = (filepath, newName, token) =>
            {
                try
                {
                    ProjectManagement.DuplicateProject(filepath, filepath, newName, token);
                    return true;
                }
                catch (Exception exc)
                {
                    Root.Default.Debug.Log(ImportanceType.Error, exc);
                    return false;
                }
            };

            System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
            Root.Default.Router
                .OpenWaitWindow(Doc.Wait_Caption_Default,
                String.Format(Doc.Wait_Text_SavingProjectFormat, name),
                String.Empty,
                true,
                cts,
                func,
                m_Card.FilePath, name, cts.Token);

            // The new name becomes both the fallback and the baseline for later renames, and Name
            // listeners are notified.
            m_OldName = name;

            RaisePropertyChangedEvent(nameof(Name));
        }

        /// <summary>
        /// Validates each edit of the name in order: clean it, reject a blank, resolve a
        /// case-insensitive clash with sibling projects, then rename. Each branch that writes
        /// nameViewModel.Name returns at once, leaving further checks to any notification that the
        /// write raises.
        /// </summary>
        private void NameViewModel_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppEditableNameViewModel nameViewModel && args.PropertyName == nameof(Name))
            {
                // Uses the same 32-character limit as MaxNameLength; a changed result is written
                // back rather than renamed directly.
                String correctName = Core.Data.Helpers.GetValidName(Core.Data.Helpers.EntityType.Another, nameViewModel.Name, 32);
                if (correctName != nameViewModel.Name)
                {
                    nameViewModel.Name = correctName;
                    return;
                }

                // A blank name reverts to the last accepted one.
                if (String.IsNullOrWhiteSpace(correctName))
                {
                    nameViewModel.Name = m_OldName;
                    return;
                }

                if (correctName != m_OldName)
                {
                    // Collects the names of every other explorer element; this element is excluded
                    // by reference so that its own current name is never counted as a clash.
                    List<String> namesList = m_Parent.ExplorerElements
                        .Where(o => !ReferenceEquals(o,this)).Select(o => o.Name).ToList();

                    // The comparison ignores case, so "Office" clashes with "office".
                    if (namesList.Any(o => String.Equals(o, correctName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Proposes a revised name that is not in the list, capped at 32
                        // characters; the dialog's Ok result takes it, and any other result
                        // restores the old name.
                        String validName = Core.Data.Helpers.GetRevisedName(correctName,
                            namesList,
                            true,
                            null,
                            false,
                            32);

                        nameViewModel.Name = Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(validName)) == DgBoxButtonResult.Ok ?
                            validName : m_OldName;
                        return;
                    }

                    // Only a name that is new, non-blank and unique reaches the file rename.
                    RenameProject(correctName);
                }
            }
        }

        #endregion --- Private methods ---
    }
}
