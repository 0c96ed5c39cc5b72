using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;

using LorlaTo.Base.Entities;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    /// <summary>A view model representing the model of an element of the project explorer of the start page.</summary>
    public class ExplorerElementViewModel : ViewModel
    {
        /// <summary>
        /// A view model for one project card on the start page, wrapping a Card and renaming it
        /// inline within a name scope.
        /// </summary>
        private readonly StartPageViewModel m_Parent;
        /// <summary>
        /// An empty element is a placeholder card: it can never be renamed and ignores the
        /// favourite and preview seed setters.
        /// </summary>
        private readonly bool m_IsEmpty;
        private bool m_IsSelected;

        private readonly Card m_Prototype;

        private readonly StringScope m_NameScope;
        private readonly RenamableViewModel m_NameViewModel;

        /// <summary>Gets the owner of this object.</summary>
        /// <value>The start page view model that owns this object.</value>
        public StartPageViewModel Parent { get { return m_Parent; } }

        /// <summary>Gets a value indicating whether this object is an empty element.</summary>
        /// <value><c>true</c> when this object is an empty element, otherwise <c>false</c>.</value>
        public bool IsEmpty { get { return m_IsEmpty; } }

        /// <summary>Gets a prototype of this object's model.</summary>
        /// <value>The model view model that serves as a tamplate for this object.</value>
        public Card Prototype { get { return m_Prototype; } }

        /// <summary>Gets a view model of rename feature for this object's name.</summary>
        /// <value>A view model of rename feature for this object's name.</value>
        public RenamableViewModel NameViewModel { get { return m_NameViewModel; } }

        /// <summary>Gets the name of this object.</summary>
        /// <value>The name of this object.</value>
        public string Name { get { return m_Prototype.Name; } }

        /// <summary>Gets the path of this object.</summary>
        /// <value>The path of this object.</value>
        public string FilePath { get { return m_Prototype.FilePath; } }

        /// <summary>Gets the creation time of this project.</summary>
        /// <value>The creation time of this project.</value>
        public string CreationTime
        {
            get
            {
                DateTime dateTime = m_Prototype.CreationTime;
                // All times are stored in UTC and turned to local time for display; "g" gives the
                // short date and short time of the current culture.
                dateTime = dateTime.ToLocalTime();

                return dateTime.ToString("g");
            }
        }

        /// <summary>Gets the changing time of this project.</summary>
        /// <value>The changing time of this project.</value>
        public string ChangingTime
        {
            get
            {
                DateTime dateTime = m_Prototype.ChangingTime;
                dateTime = dateTime.ToLocalTime();

                return dateTime.ToString("g");
            }
        }

        /// <summary>Gets the opening time of this project.</summary>
        /// <value>The opening time of this project.</value>
        public string LastOpeningTime
        {
            get
            {
                DateTime dateTime = m_Prototype.LastOpeningTime;
                dateTime = dateTime.ToLocalTime();

                return dateTime.ToString("g");
            }
        }

        /// <summary>Gets a value indicating whether this object is a sample project.</summary>
        /// <value><c>true</c> when this object is a sample project, otherwise <c>false</c>.</value>
        public bool IsSample { get { return m_Prototype.IsSample; } }

        /// <summary>Gets or sets a value indicating whether this object is a favorite project.</summary>
        /// <value><c>true</c> when this object is a favorite project, otherwise <c>false</c>.</value>
        public bool IsFavorite
        {
            get { return m_Prototype.IsFavorite; }
            // Writes go to the Card itself; this view model raises IsFavorite only when the Card
            // reports the change back.
            set
            {
                if (!m_IsEmpty)
                    m_Prototype.IsFavorite = value;
            }
        }

        /// <summary>Gets or sets the zone preview layout type seed used to dispalay a preview of zones of this project.</summary>
        /// <value>The zone preiview seed</value>
        public uint PreviewLayoutTypeSeed
        {
            get { return m_Prototype.PreviewLayoutTypeSeed; }
            set { if (!m_IsEmpty) m_Prototype.PreviewLayoutTypeSeed = value; }
        }

        /// <summary>Gets a text that describes the preview of zones of this project.</summary>
        /// <value>A text that represents the preview of zones of this project.</value>
        public string PreviewSummaryText => Resources.Strings.DocHelper.FormatZoneCount(m_Prototype.ZonePreviewImages.Count)
                                          + ", " + Resources.Strings.DocHelper.FormatLargeDuration(DateTime.Now - m_Prototype.ChangingTime.ToLocalTime());

        /// <summary>Gets a ToolTip Text for the explorer element.</summary>
        /// <value><c>A string representing the ToolTip text to display on explorer card element.</c> when the card element is with name and description found, otherwise returns path of card element/file</value>
        public string ToolTipText
        {
            get
            {
                // A legacy project that has not been imported shows its file path, because its
                // name and description are not used.
                if (!m_Prototype.IsLegacyNotImported)
                {
                    if (!string.IsNullOrEmpty(m_Prototype.Description))
                    {
                        // The description goes on a second line below the name.
                        return m_Prototype.Name + "\r\n" +
                               m_Prototype.Description;
                    }

                    return m_Prototype.Name;
                }
                return m_Prototype.FilePath;
            }
        }

        /// <summary>Gets the collection of bitmaps representing the preview of zones of this project.</summary>
        /// <value>An eumerable collection of bitmaps representing the preview of zones of this project.</value>
        public IEnumerable<BitmapSource> PreviewImages => m_Prototype.ZonePreviewImages.ToList();

        /// <summary>Gets a value indicating whether there are zones in this project.</summary>
        /// <value><c>true</c> when there are zones in this object, otherwise <c>false</c>.</value>
        public bool HasNoZones => m_Prototype.ZonePreviewImages.Count == 0;

        /// <summary>Gets a value indicating whether this project is not imported Legacy project.</summary>
        /// <value><c>true</c> when not imported legacy project, otherwise <c>false</c>.</value>
        public bool IsLegacyNotImported => m_Prototype.IsLegacyNotImported;

        /// <summary>Gets or sets a value indicating whether this object is selected.</summary>
        /// <value><c>true</c> when this object is selected, otherwise <c>false</c>.</value>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="ExplorerElementViewModel"/> class.</summary>
        /// <param name="parent">The start page view model that owns this object.</param>
        /// <param name="empty">A value indicating whether this object is an empty element.</param>
        /// <param name="prototype">A prototype of this object's model.</param>
        /// <param name="scope">The string's scope whose containing duplicates should be checked for.</param>
        /// <exception cref="ParameterException">When the parameter <paramref name="parent"/> is <c>null</c>.</exception>
        /// <exception cref="ParameterException">When the parameter <paramref name="prototype"/> is <c>null</c>.</exception>
        /// <exception cref="ParameterException">When the parameter <paramref name="scope"/> is <c>null</c>.</exception>
        public ExplorerElementViewModel(StartPageViewModel parent, bool empty, Card prototype, StringScope scope)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (prototype == null)
                throw new ParameterException("prototype", prototype);
            if (scope == null)
                throw new ParameterException("scope", scope);

            m_Parent = parent;
            m_IsEmpty = empty;

            m_Prototype = prototype;

            m_NameScope = scope;
            m_NameViewModel = new RenamableViewModel(m_Prototype.Name);
            m_NameViewModel.CanRename = true;
            // The inline editor is limited to 32 characters, independent of the naming rule used
            // when the name is checked.
            m_NameViewModel.MaxNameLength = 32;

            m_IsSelected = false;

            // These subscriptions are never removed, so the Card keeps this view model alive for
            // as long as the Card lives.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_Prototype.ZonePreviewImages.Changed += ZonePreviewImages_Changed;

            m_NameViewModel.Renamed += NameViewModel_Renamed;

            // Overwrites the CanRename = true set above using the empty, sample and legacy state.
            UpdateCanRename();
        }

        private void UpdateCanRename()
        {
            // Samples and legacy projects that are not imported keep their name; this is
            // recomputed whenever those Card flags change.
            m_NameViewModel.CanRename = !m_IsEmpty && !m_Prototype.IsSample && !m_Prototype.IsLegacyNotImported;
        }

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            Card card = sender as Card;
            if (card != null)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                        // Keeps the editor in step when the Card is renamed elsewhere, including
                        // the rename made by the handler below.
                        NameViewModel.Name = card.Name;
                        RaisePropertyChangedEvent("Name");
                        RaisePropertyChangedEvent("ToolTipText");
                        break;

                    case "Description":
                        RaisePropertyChangedEvent("ToolTipText");
                        break;

                    case "FilePath":
                        RaisePropertyChangedEvent("FilePath");
                        RaisePropertyChangedEvent("ToolTipText");
                        break;

                    case "CreationTime":
                        RaisePropertyChangedEvent("CreationTime");
                        break;

                    case "ChangingTime":
                        RaisePropertyChangedEvent("ChangingTime");
                        // The summary text includes the time since the last change, so it has to
                        // refresh along with it.
                        RaisePropertyChangedEvent("PreviewSummaryText");
                        break;

                    case "LastOpeningTime":
                        RaisePropertyChangedEvent("LastOpeningTime");
                        break;

                    case "IsSample":
                        UpdateCanRename();
                        RaisePropertyChangedEvent("IsSample");
                        break;

                    case "IsFavorite":
                        RaisePropertyChangedEvent("IsFavorite");
                        break;

                    case "PreviewLayoutTypeSeed":
                        RaisePropertyChangedEvent("PreviewLayoutTypeSeed");
                        break;

                    case "IsLegacyNotImported":
                        UpdateCanRename();
                        RaisePropertyChangedEvent("IsLegacyNotImported");
                        RaisePropertyChangedEvent("ToolTipText");
                        break;
                }
            }
        }

        private void ZonePreviewImages_Changed(object sender, NotifyingCollectionChangedEventArgs<int, BitmapSource> args)
        {
            if (sender is NotifyingList<BitmapSource>)
            {
                // Reset changes are ignored, so the preview properties update only on item-level
                // changes.
                if (args.Type != NotifyingCollectionChangeType.Reset)
                {
                    RaisePropertyChangedEvent("PreviewSummaryText");
                    RaisePropertyChangedEvent("PreviewImages");
                    RaisePropertyChangedEvent("HasNoZones");
                }
            }
        }

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            RenamableViewModel renVM = sender as RenamableViewModel;
            if (renVM != null)
            {
                // Each branch writes back to renVM.Name, which may raise Renamed again; the next
                // pass then meets an already legal name.
                string legalName = Base.Helpers.Constraints.Naming.GetLegalFrom(renVM.Name, Base.Helpers.Constraints.Naming.Rule.Project);
                if (legalName != renVM.Name)
                {
                    renVM.Name = legalName;
                }
                else if (string.IsNullOrWhiteSpace(renVM.Name))
                {
                    renVM.Name = m_Prototype.Name; // Revert to the original name.
                }
                else if (renVM.Name != m_Prototype.Name)
                {
                    // Uniqueness is checked within the scope, excluding this card, so keeping
                    // one's own name is not a clash.
                    if (m_NameScope.IsLegal(m_Prototype, renVM.Name))
                    {
                        Projects.Rename(m_Prototype, m_Prototype.Name, renVM.Name);
                    }
                    else
                    {
                        string revisedName = Base.Helpers.Constraints.Naming.Revise(renVM.Name, m_NameScope.GetIllegalStrings(m_Prototype), true, null, false, Base.Helpers.Constraints.Naming.Rule.Project);
                        // Accepting the alert uses the suggested unique name, which comes back
                        // through Renamed and is then saved; declining restores the current name.
                        renVM.Name = App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == BaseFramework.ViewModels.DgBoxButtonResult.First ? revisedName : Prototype.Name; // Revert to the original name.
                    }
                }
            }
        }
    }
}
