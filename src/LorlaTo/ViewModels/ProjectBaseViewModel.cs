/*
 * Base view model for a project, wrapping a core project object and keeping it in step with what
 * the interface shows. The name flows both ways: a Name change on the project is pushed into the
 * rename view model, and a user rename is made legal, checked for clashes and only then written
 * back and marked as changed. Setting the current zone is gated by the outgoing zone's cutting
 * view model, and the choice is mirrored into the project between two overridable hooks. Dispose
 * detaches both event handlers the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace LorlaTo.ViewModels
{
    public abstract class ProjectBaseViewModel : BaseFramework.ViewModels.ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        /// <summary>
        /// Owned by the caller, not by this view model, so Dispose only unsubscribes from it.
        /// </summary>
        private readonly Core.Data.Projects.ProjectBase m_Prototype;
        private readonly RenamableViewModel m_NameViewModel;
        /// <summary>
        /// Null until a zone is first assigned, and set back to null by Dispose.
        /// </summary>
        private ZoneBaseViewModel m_ZoneCurrent;
        private bool m_IsMapViewContextMenuVisible;
        private Point m_MapViewContextMenuPosition;
        private object m_MapViewContextMenuElement;

        public Core.Data.Projects.ProjectBase Prototype
        {
            get { return m_Prototype; }
        }

        /// <summary>
        /// Provides an interface allowing the name of the project to be edited directly by the user via the graphical interface.
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Provides a view model for the zone that is current to the same degree as the project.
        /// </summary>
        public ZoneBaseViewModel ZoneCurrent
        {
            get { return m_ZoneCurrent; }
            set
            {
                // While a zone is current, InterruptIfEnabled runs on every assignment, even one
                // that repeats the same zone. If it returns false, the change is refused, and
                // raising PropertyChanged with the old value makes a bound selector snap back.
                if (m_ZoneCurrent != null && !m_ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
                {
                    RaisePropertyChangedEvent(nameof(ZoneCurrent));
                }
                else if (m_ZoneCurrent != value)
                {
                    // The preamble sees the outgoing zone and the postscript the incoming one.
                    // Assigning null clears the project's current zone as well.
                    ChangingZoneCurrentPreamble(m_ZoneCurrent);
                    m_ZoneCurrent = value;
                    m_Prototype.ZoneCurrent = m_ZoneCurrent?.Prototype;
                    ChangingZoneCurrentPostscript(m_ZoneCurrent);
                    RaisePropertyChangedEvent(nameof(ZoneCurrent));
                }
            }
        }

        /// <summary>
        /// Provides a project appearance type in the application selector.
        /// </summary>
        public abstract Base.Enums.AppearanceType AppearanceTypeCurrent { get; }

        /// <summary>
        /// Provides it allow to show context menu (e.g. due to configuration like Panning)
        /// </summary>
        public bool IsMapViewContextMenuVisible
        {
            get { return m_IsMapViewContextMenuVisible; }
            set
            {
                if (m_IsMapViewContextMenuVisible != value)
                {
                    m_IsMapViewContextMenuVisible = value;
                    RaisePropertyChangedEvent(nameof(IsMapViewContextMenuVisible));
                }
            }
        }

        /// <summary>
        /// Provides position where user clicked right mouse button.
        /// </summary>
        public Point MapViewContextMenuPosition
        {
            get { return m_MapViewContextMenuPosition; }
            set
            {
                // Point compares by value, so reassigning the same coordinates raises no event.
                if (m_MapViewContextMenuPosition != value)
                {
                    m_MapViewContextMenuPosition = value;
                    RaisePropertyChangedEvent(nameof(MapViewContextMenuPosition));
                }
            }
        }

        /// <summary>
        /// Provides hit-test data for right click point
        /// </summary>
        public object MapViewContextMenuElement
        {
            get { return m_MapViewContextMenuElement; }
            set
            {
                // This comparison uses reference equality, so an equal but different hit-test
                // object still raises the event.
                if (m_MapViewContextMenuElement != value)
                {
                    m_MapViewContextMenuElement = value;
                    RaisePropertyChangedEvent(nameof(MapViewContextMenuElement));
                }
            }
        }

        public abstract IEnumerable<BaseFramework.ViewModels.ViewModel> BuildingSelectorItems { get; }

        public abstract IEnumerable<BaseFramework.ViewModels.ViewModel> ZoneSelectorItems { get; }

        protected ProjectBaseViewModel(Core.Data.Projects.ProjectBase prototype)
        {
            if (prototype == null) throw new BaseFramework.Exceptions.ParameterException(nameof(prototype), prototype, null);
            m_IsDisposed = false;
            m_Prototype = prototype;
            // The editable name starts from the project name and is limited to 32 characters.
            m_NameViewModel = new RenamableViewModel(prototype.Name);
            m_NameViewModel.CanRename = true;
            m_NameViewModel.MaxNameLength = 32;
            m_ZoneCurrent = null;
            m_IsMapViewContextMenuVisible = false;
            m_MapViewContextMenuPosition = default(Point);
            m_MapViewContextMenuElement = null;

            // Both subscriptions are removed in Dispose; without that, the project would keep this
            // view model alive.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        /// <summary>
        /// Repeated calls do nothing. An override has to call this base method, or the handlers
        /// stay attached.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                m_ZoneCurrent = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Empty by default; called just before the current zone changes, with the zone being
        /// replaced, which may be null.
        /// </summary>
        public virtual void ChangingZoneCurrentPreamble(ZoneBaseViewModel instance)
        {
        }

        public virtual void ChangingZoneCurrentPostscript(ZoneBaseViewModel instance)
        {
        }

        /// <summary>
        /// Only Name is mirrored; every other project property change is ignored here.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            var project = sender as Core.Data.Projects.ProjectBase;
            if (project != null)
            {
                switch (args.PropertyName)
                {
                    case nameof(Core.Data.Projects.ProjectBase.Name):
                        NameViewModel.Name = project.Name;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs a rename through several stages, and each stage that alters the name returns early
        /// without touching the project. First an illegal name is replaced by its legal form. Next
        /// a blank name reverts to the project name. Then the name is revised against the strings
        /// the project's name scope reports as illegal for its card. Only a name that survives all
        /// three stages is stored.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var viewModel = sender as RenamableViewModel;
            if (viewModel != null)
            {
                string legalName = Base.Helpers.Constraints.Naming.GetLegalFrom(viewModel.Name, Base.Helpers.Constraints.Naming.Rule.Project);
                if (!Base.Helpers.Constraints.Naming.IsEquals(viewModel.Name, legalName))
                {
                    viewModel.Name = legalName;
                    return;
                }

                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    viewModel.Name = m_Prototype.Name;
                    return;
                }

                string reviseName = Base.Helpers.Constraints.Naming.Revise(viewModel.Name, m_Prototype.NameScope.GetIllegalStrings(m_Prototype.Card), true, null, false, Base.Helpers.Constraints.Naming.Rule.Project);
                if (!Base.Helpers.Constraints.Naming.IsEquals(viewModel.Name, reviseName))
                {
                    // On a clash the user is offered the revised name. OK accepts it, and any
                    // other answer reverts to the current project name.
                    var viewModelAlert = DgBox.GetNameAlreadyExistsErrorViewModel(reviseName);
                    var alert = App.Navigator.Alert(viewModelAlert);

                    switch (alert)
                    {
                        case BaseFramework.ViewModels.DgBoxButtonResult.OK: viewModel.Name = reviseName; break;
                        default: viewModel.Name = m_Prototype.Name; break;
                    }
                    return;
                }

                // Only a real change is stored, and the project is then stamped as changed with
                // the current UTC time.
                if (!Base.Helpers.Constraints.Naming.IsEquals(m_Prototype.Name, reviseName))
                {
                    m_Prototype.Name = reviseName;
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
    }
}
