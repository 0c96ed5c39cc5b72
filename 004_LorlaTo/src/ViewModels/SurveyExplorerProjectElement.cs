/*
 * Presents one project card as an explorer tile on the survey start page. It turns the card's
 * times, counts, zone previews and file size into display strings, and lets the user mark the
 * project as a favorite, change its preview seed, select it and rename it. One constructor builds
 * a placeholder from a blank card; its setters ignore writes and it has no rename wiring. The
 * other wraps a real card and listens to the name view model. A name edit is checked against the
 * parent's other elements before RenameProject rewrites the project file through a wait window.
 * ToCard builds a new card from the edited state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Resources.Strings;
using LorlaTo.Root;
using LorlaTo.SurveyConfiguration;

namespace LorlaTo.ViewModels
{
    public class SurveyExplorerProjectElement : ViewModel, IExplorerProjectElementViewModel
    {
        private readonly SurveyStartPageViewModel m_Parent;
        private readonly Project m_Card;
        private readonly bool m_IsEmpty;
        private readonly bool m_IsSample;
        private readonly bool m_IsLegacyNotImported;

        private readonly AppEditableNameViewModel m_NameViewModel;
        /// <summary>
        /// Last accepted name. Invalid or declined edits fall back to it, and a name differing from
        /// it triggers a rename; it changes only in RenameProject.
        /// </summary>
        private string m_OldName;

        public SurveyStartPageViewModel Parent
        {
            get { return m_Parent; }
        }

        public Project Prototype
        {
            get { return m_Card; }
        }

        public bool IsEmpty
        {
            get { return m_IsEmpty; }
        }

        public bool IsSample
        {
            get { return m_IsSample; }
        }

        public bool IsLegacyNotImported
        {
            get { return m_IsLegacyNotImported; }
        }

        public AppEditableNameViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        public string Name
        {
            get { return m_NameViewModel.Name; }
        }

        public string FilePath
        {
            get { return m_Card.FilePath; }
        }

        public string CreationTime
        {
            // The stored time is converted to local time and formatted with "g", the culture's
            // short date plus short time.
            get { return m_Card.CreationTime.ToLocalTime().ToString("g"); }
        }

        public string ChangingTime
        {
            get { return m_Card.ChangingTime.ToLocalTime().ToString("g"); }
        }

        public string LastOpeningTime
        {
            get { return m_Card.LastOpeningTime.ToLocalTime().ToString("g"); }
        }

        private bool m_IsFavorite;

        public bool IsFavorite
        {
            get { return m_IsFavorite; }
            set
            {
                // Placeholder elements drop every write, so they can never become favorites.
                if (m_IsEmpty) return;

                if (m_IsFavorite != value)
                {
                    m_IsFavorite = value;

                    RaisePropertyChangedEvent("IsFavorite");
                }
            }
        }

        private uint m_PreviewLayoutTypeSeed;

        public uint PreviewLayoutTypeSeed
        {
            get { return m_PreviewLayoutTypeSeed; }
            set
            {
                // Placeholder elements keep a seed of 0.
                if (m_IsEmpty) return;

                if (m_PreviewLayoutTypeSeed != value)
                {
                    m_PreviewLayoutTypeSeed = value;

                    RaisePropertyChangedEvent("PreviewLayoutTypeSeed");
                }
            }
        }

        private readonly List<SurveyExplorerZoneElement> m_Zones;

        public IEnumerable<SurveyExplorerZoneElement> Zones
        {
            // AsReadOnly wraps the list, so callers cannot cast the result back to List and add or
            // remove zones.
            get { return (m_Zones).AsReadOnly(); }
        }

        public IEnumerable<System.Windows.Media.ImageSource> PreviewImages
        {
            // A new list is built on each read, with one image per zone in zone order.
            get { return (from o in m_Zones select o.PreviewImage).ToList().AsReadOnly(); }
        }

        public string ZoneCount
        {
            get { return m_Card.ZoneCount.ToString(); }
        }

        public string SnapshotCount
        {
            get { return m_Card.SnapshotCount.ToString(); }
        }

        public string DataPointCount
        {
            get { return m_Card.DataPointCount.ToString(); }
        }

        public string ToolTipText
        {
            get
            {
                // Legacy projects that were not imported show their file path. Other projects show
                // their name, plus the description on a second line when it is non-empty.
                return m_IsLegacyNotImported
                    ? m_Card.FilePath
                    : !string.IsNullOrEmpty(m_Card.Description)
                        ? m_NameViewModel.Name + "\r\n" + m_Card.Description
                            : m_NameViewModel.Name;
            }
        }

        public string PreviewSummaryText
        {
            // The age is the current local time minus the last change time converted to local
            // time, so both sides use the same clock.
            get { return DocHelper.FormatZoneCount(m_Card.ZoneCount) + ", " + DocHelper.FormatLargeDuration(DateTime.Now - m_Card.ChangingTime.ToLocalTime()); }
        }

        public string ProjectDetailsSummaryText
        {
            get { return DocHelper.FormatZoneCount(m_Card.ZoneCount) + ", " + DocHelper.FormatSnapshotCount(m_Card.SnapshotCount) + ", " + DocHelper.FormatDataPointCount(m_Card.DataPointCount) + "\r\n" + Doc.ProjectDetails_Text_ChangingTime + " " + DocHelper.FormatLargeDuration(DateTime.Now - m_Card.ChangingTime.ToLocalTime()); }
        }

        /// <summary>
        /// Set once in the constructor and not refreshed if the file changes later.
        /// </summary>
        private readonly string m_FileSize;

        public string FileSize
        {
            get { return m_FileSize; }
        }

        private bool m_IsSelected;

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // A placeholder can never be selected.
                if (m_IsEmpty) return;

                if (m_IsSelected != value)
                {
                    m_IsSelected = value;

                    RaisePropertyChangedEvent("IsSelected");
                }
            }
        }

        /// <summary>
        /// Placeholder constructor. The blank card gets the current UTC time for all three
        /// timestamps and has no zones. The name view model keeps its default settings and is not
        /// subscribed to, so editing the name here never starts a rename.
        /// </summary>
        public SurveyExplorerProjectElement(SurveyStartPageViewModel parent)
        {
            if (parent == null)
            {
                throw new Core.Exceptions.ParameterException("parent", parent);
            }
            var creationTime = DateTime.UtcNow;
            m_Parent = parent;
            m_Card = new Project(string.Empty, string.Empty, string.Empty, creationTime, creationTime,
                creationTime, false, 0, Enumerable.Empty<Zone>());
            m_IsEmpty = true;
            m_IsSample = false;
            m_IsLegacyNotImported = false;
            m_NameViewModel = new AppEditableNameViewModel(string.Empty);
            m_OldName = string.Empty;
            m_IsFavorite = false;
            m_PreviewLayoutTypeSeed = 0;
            m_Zones = new List<SurveyExplorerZoneElement>(0);
            m_FileSize = Doc.App_NoValue;
            m_IsSelected = false;
        }

        public SurveyExplorerProjectElement(SurveyStartPageViewModel parent, Project card, bool sample = false)
        {
            if (parent == null)
            {
                throw new Core.Exceptions.ParameterException("parent", parent);
            }
            if (card == null)
            {
                throw new Core.Exceptions.ParameterException("card", card);
            }
            m_Parent = parent;
            m_Card = card;
            m_IsEmpty = false;
            m_IsSample = sample;
            // The flag is read from the card's ExtraParameters, and a missing key gives false.
            // bool.Parse accepts only "true" or "false", ignoring case, and throws FormatException
            // on any other stored text.
            m_IsLegacyNotImported = m_Card.ExtraParameters.TryGetValue("IsLegacyNotImported", out string isLegacyNotImportedStr)
                && bool.Parse(isLegacyNotImportedStr);
            // Sample and legacy projects cannot be renamed. The limit of 32 matches the length
            // passed to GetValidName in the change handler.
            m_NameViewModel = new AppEditableNameViewModel(card.Name)
            {
                CanRename = !m_IsSample && !m_IsLegacyNotImported,
                MaxNameLength = 32
            };
            m_OldName = card.Name;
            m_IsFavorite = card.IsFavorite;
            m_PreviewLayoutTypeSeed = card.PreviewLayoutTypeSeed;
            // One zone element is created for each zone of the card, in the card's order.
            m_Zones = new List<SurveyExplorerZoneElement>(from o in card.Zones select new SurveyExplorerZoneElement(o));
            // If there is no file at the path, the size shows the no-value text instead of
            // throwing.
            if (System.IO.File.Exists(card.FilePath))
            {
                var fi = new System.IO.FileInfo(card.FilePath);
                m_FileSize = Utils.GetFormattedMemorySize(fi.Length);
            }
            else m_FileSize = Doc.App_NoValue;
            m_IsSelected = false;

            // Subscribed only after every field is set, so the handler always sees a complete
            // element.
            m_NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;
        }

        /// <summary>
        /// The name, favorite flag, seed and zones come from the current element state. The
        /// description, path, timestamps and extra parameters are copied from the original card.
        /// </summary>
        public Project ToCard()
        {
            return new Project(m_NameViewModel.Name, m_Card.Description, m_Card.FilePath, m_Card.CreationTime,
                m_Card.ChangingTime, m_Card.LastOpeningTime, m_IsFavorite, m_PreviewLayoutTypeSeed, from o in m_Zones select o.ToCard(), m_Card.ExtraParameters);
        }

        /// <summary>
        /// Rewrites the project file with the new name by calling DuplicateProject with the same
        /// path as both source and target. The call runs inside a cancellable wait window. After
        /// OpenWaitWindow returns, m_OldName takes the new name and the Name change is raised.
        /// </summary>
        private void RenameProject(string name)
        {
            // The lambda's three parameters line up with the three trailing arguments given to
            // OpenWaitWindow: file path, new name and token. An exception is logged as a warning
            // and reported as false.
            Func<string, string, System.Threading.CancellationToken, bool> func = (string filepath, string m, System.Threading.CancellationToken token) =>
            {
                try
                {
                    ProjectManagement.DuplicateProject(filepath, filepath, m, null);
                    return true;
                }
                catch (Exception e)
                {
                    Debug.Log(Core.ImportanceType.Warning, e);
                    return false;
                }
            };
            var cts = new System.Threading.CancellationTokenSource();
            Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, name),
                                  string.Empty, true, cts, func, m_Card.FilePath, name, cts.Token);
            m_OldName = name;
            RaisePropertyChangedEvent("Name");
        }

        /// <summary>
        /// Runs on every change notification from the name view model. Each check that assigns
        /// o.Name returns straight away, leaving later checks to any notification that assignment
        /// causes. For example, typing "Survey" while another element is named "survey" is a
        /// case-insensitive clash. The dialog then offers the revised name: Yes assigns it, and a
        /// later pass renames the file; any other answer restores m_OldName, which then matches and
        /// does nothing.
        /// </summary>
        private void NameViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var o = sender as AppEditableNameViewModel;
            if (o != null)
            {
                if (args.PropertyName == "Name")
                {
                    // The edited name is normalized for a project with a limit of 32. If the
                    // result differs, it is written back instead of being used.
                    string validName = Helpers.GetValidName(Helpers.EntityType.Project, o.Name, 32);
                    if (validName != o.Name)
                    {
                        o.Name = validName;
                        return;
                    }

                    // An empty or whitespace-only result restores the last accepted name.
                    if (string.IsNullOrWhiteSpace(validName))
                    {
                        o.Name = m_OldName;
                        return;
                    }

                    // Reassigning the current name, such as a revert, ends here without touching
                    // the file.
                    if (validName != m_OldName)
                    {
                        // Other elements are excluded by reference, so the element's own name
                        // never counts as a clash.
                        var existedNames = (from o1 in m_Parent.ExplorerElements where o1 != this select o1.Name).ToList();
                        bool nameExists = existedNames.Any(o1 => string.Equals(o1, validName, StringComparison.InvariantCultureIgnoreCase));
                        if (nameExists)
                        {
                            string revisedName = Helpers.GetRevisedName(validName, existedNames, true);
                            o.Name = Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) ==
                                     DgBoxButtonResult.Yes
                                ? revisedName
                                : m_OldName;
                        }
                        else RenameProject(validName);
                    }
                }
            }
        }
    }
}
