/*
 * Wraps one Project for an explorer list. It reads details such as times, counts, favorite state
 * and zone images from the project, and writes the favorite flag, the preview seed and the name
 * back to it. The name lives in a StringScope keyed by the project. Edits arrive through an owned
 * RenamableViewModel whose Renamed event drives legal-form correction, scope checks and, when
 * needed, a confirmation dialog. Setting Name raises NameChangeRequested. An element flagged empty
 * refuses selection, favorite and preview-seed changes. Empty, sample and legacy-not-imported
 * elements cannot be renamed.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Orm;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ExplorerElementViewModel : ViewModel
    {
        /// <summary>
        /// Key looked up in the project's ExtraParameters by the constructor.
        /// </summary>
        public const string IS_LEGACY_NOT_IMPORTED = "IsLegacyNotImported";
        public const string SKIPPING_WALL_MATERIALS_VERSION = "SkippingWallMaterialVersion";
        public const string IS_OPEN_WARNING_ADDING_BAND = "IsOpenWarningAddingBand";

        private readonly StartPageViewModel m_Parent;
        private readonly bool m_IsEmpty;
        private readonly bool m_IsLegacyNotImported;
        private bool m_IsSelected;
        private readonly Project m_Prototype;
        private readonly bool m_IsSample;
        private readonly StringScope m_NameScope;
        private readonly RenamableViewModel m_NameViewModel;
        private readonly ReadOnlyCollection<ImageSource> m_PreviewImages;

        public event EventHandler NameChangeRequested;

        public StartPageViewModel Parent => m_Parent;

        // Is empty object status flag

        public bool IsEmpty => m_IsEmpty;

        public bool IsLegacyNotImported => m_IsLegacyNotImported;

        // Is selected object status flag

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // An empty element throws StateException rather than change state. The same rule
                // guards IsFavorite and PreviewLayoutTypeSeed.
                if (m_IsEmpty)
                    throw new StateException("Unable to set IsSelected on empty ExplorerElementViewModel object.");
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");
                }
            }
        }

        public Project Prototype => m_Prototype;

        public bool IsSample => m_IsSample;

        public RenamableViewModel NameViewModel => m_NameViewModel;

        /// <summary>
        /// Compares through the scope first, so an equal value raises neither Name nor
        /// NameChangeRequested.
        /// </summary>
        public string Name { get { return m_NameScope.Get(m_Prototype); } set { if (!m_NameScope.IsEquals(m_Prototype, value)) { m_NameScope.Set(m_Prototype, value); RaisePropertyChangedEvent("Name"); RaiseNameChangeRequestedEvent(); } } }

        public string FilePath => m_Prototype.FilePath;

        /// <summary>
        /// The stored time is converted to local, then formatted with "g": short date plus short
        /// time in the current culture.
        /// </summary>
        public string CreationTime => m_Prototype.CreationTime.ToLocalTime().ToString("g");

        public string ChangingTime => m_Prototype.ChangingTime.ToLocalTime().ToString("g");

        public string LastOpeningTime => m_Prototype.LastOpeningTime.ToLocalTime().ToString("g");

        public string ZoneCount => m_Prototype.ZoneCount.ToString();
        public string SnapshotCount => m_Prototype.SnapshotCount.ToString();
        public string DataPointCount => m_Prototype.DataPointCount.ToString();
        public string AccessPointCount => m_Prototype.AccessPointCount.ToString();

        public bool IsFavorite
        {
            get { return m_Prototype.IsFavorite; }
            set
            {
                if (m_IsEmpty)
                    throw new StateException("Unable to set IsFavorite on empty ExplorerElementViewModel object.");
                if (m_Prototype.IsFavorite != value)
                {
                    m_Prototype.IsFavorite = value;
                    RaisePropertyChangedEvent("IsFavorite");
                }
            }
        }

        public uint PreviewLayoutTypeSeed
        {
            get { return m_Prototype.PreviewLayoutTypeSeed; }
            set
            {
                if (m_IsEmpty)
                    throw new StateException("Unable to set PreviewLayoutTypeSeed on empty ExplorerElementViewModel object.");
                if (m_Prototype.PreviewLayoutTypeSeed != value)
                {
                    m_Prototype.PreviewLayoutTypeSeed = value;
                    RaisePropertyChangedEvent("PreviewLayoutTypeSeed");
                }
            }
        }

        /// <summary>
        /// Joins the formatted zone count with the time elapsed since the last change, measured
        /// against the local clock.
        /// </summary>
        public string PreviewSummaryText => DocHelper.FormatZoneCount(m_Prototype.ZoneCount) + ", " + DocHelper.FormatLargeDuration(DateTime.Now - m_Prototype.ChangingTime.ToLocalTime());

        public string ToolTipText
        {
            get
            {
                // A legacy element shows only its file path. Any other element shows its name,
                // followed on a new line by the description when one exists.
                if (!m_IsLegacyNotImported)
                {
                    if (!string.IsNullOrEmpty(m_Prototype.Description)) return m_NameViewModel.Name + "\r\n" + m_Prototype.Description; return m_NameViewModel.Name;
                }
                return m_Prototype.FilePath;
            }
        }

        public ReadOnlyCollection<ImageSource> PreviewImages => m_PreviewImages;

        public ExplorerElementViewModel(StartPageViewModel parent, bool empty, Project prototype, bool sample, StringScope scope)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (prototype == null)
                throw new ParameterException("prototype", prototype);
            if (scope == null)
                throw new ParameterException("scope", scope);
            m_Parent = parent;
            m_IsEmpty = empty;
            // Only a stored value that parses as true marks the project as legacy. A missing key,
            // "false", or unparsable text such as "yes" leaves the flag false.
            m_IsLegacyNotImported = prototype.ExtraParameters.TryGetValue(IS_LEGACY_NOT_IMPORTED, out var value) && bool.TryParse(value, out var result) && result;
            m_IsSelected = false;
            m_Prototype = prototype;
            m_IsSample = sample;
            m_NameScope = scope;
            m_NameViewModel = new RenamableViewModel(m_NameScope.Get(prototype));
            // One entry per zone, in zone order. The `as` cast yields null for a slot image that
            // is not an ImageSource, so entries can be null.
            m_PreviewImages = new ReadOnlyCollection<ImageSource>(prototype.Zones.Select(o => o.Slot.Image as ImageSource).ToList());
            m_NameViewModel.CanRename = !m_IsEmpty && !m_IsSample && !m_IsLegacyNotImported;
            // Names typed in the editor are capped at 32 characters.
            m_NameViewModel.MaxNameLength = 32;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        protected void RaiseNameChangeRequestedEvent()
        {
            OnNameChangeRequested(EventArgs.Empty);
        }

        protected virtual void OnNameChangeRequested(EventArgs args)
        {
            if (args == null)
                throw new ParameterException("args", args);

            NameChangeRequested?.Invoke(this, args);
        }

        private string GetDebuggerDisplay()
        {
            return "ExplorerElementViewModel: Name = " + Name;
        }

        /// <summary>
        /// Handles a finished edit, in this order. A name that Naming.GetLegalFrom alters is
        /// replaced in the editor with its legal form. A blank name reverts to the current Name. An
        /// unchanged name does nothing. A new name that is legal in the scope is committed to Name.
        /// Any other name leads to a revised proposal.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            RenamableViewModel renamableViewModel = sender as RenamableViewModel;

            if (renamableViewModel != null)
            {
                string legalFrom = Naming.GetLegalFrom(renamableViewModel.Name);

                if (legalFrom != renamableViewModel.Name)
                    renamableViewModel.Name = legalFrom;
                else
                if (string.IsNullOrWhiteSpace(renamableViewModel.Name))
                    renamableViewModel.Name = Name;
                else if (renamableViewModel.Name != Name)
                    if (m_NameScope.IsLegal(m_Prototype, renamableViewModel.Name))
                        Name = renamableViewModel.Name;
                    else
                    {
                        // Revise builds an alternative from the strings the scope reports as
                        // illegal for this project. The dialog then decides whether the editor
                        // receives that proposal or reverts to the current Name. This branch
                        // updates only the editor and does not set Name.
                        string result = Naming.Revise(renamableViewModel.Name, m_NameScope.GetIllegalStrings(m_Prototype), true);
                        renamableViewModel.Name = Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(result)) == DgBoxButtonResult.Positive ? result : Name;
                    }
            }
        }
    }
}
