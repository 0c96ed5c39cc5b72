using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Encapsulates controls and logic for zone things.
    /// </summary>
    /// <remarks>
    /// Instances of this class are created as children of <see cref="ProjectBaseViewModel"/> instances.
    /// </remarks>
    public abstract class ZoneBaseViewModel : ViewModel, IDisposable
    {
        private Boolean m_IsDisposed;
        private readonly ProjectBaseViewModel m_Parent;
        private readonly ZoneBase m_Prototype;
        private readonly RenamableViewModel m_NameViewModel;
        private Icon m_Icon;
        private SnapshotBaseViewModel m_SnapshotCurrent;
        private readonly CuttingViewModel m_CuttingViewModel;

        /// <summary>
        /// Gets an appearance type.
        /// </summary>
        /// <value>
        /// An apperance type.
        /// </value>
        public abstract AppearanceType AppearanceTypeCurrent { get; }

        /// <summary>
        /// Gets an edit command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public abstract ICommand EditCommand { get; }

        /// <summary>
        /// Gets an open details command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public abstract ICommand OpenDetailsCommand { get; }

        /// <summary>
        /// Gets view models of each item model in a drawing snapshot collection.
        /// </summary>
        /// <value>
        /// An <see cref="System.Collections.Generic.IEnumerable{T}"/> of <see cref="ViewModel"/> objects.
        /// </value>
        public abstract System.Collections.Generic.IEnumerable<ViewModel> SnapshotSelectorItems { get; }

        /// <summary>
        /// Gets an edit cutting command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public abstract ICommand EditCuttingCommand { get; }

        /// <summary>
        /// Gets a parent view model.
        /// </summary>
        /// <value>
        /// An object being parent.
        /// </value>
        public ProjectBaseViewModel Parent => m_Parent;

        /// <summary>
        /// Gets a prototype model.
        /// </summary>
        /// <value>
        /// A model for whom this is view model.
        /// </value>
        public ZoneBase Prototype => m_Prototype;

        /// <summary>
        /// Gets a name view model object.
        /// </summary>
        /// <value>
        /// A view model object.
        /// </value>
        public RenamableViewModel NameViewModel => m_NameViewModel;

        /// <summary>
        /// Gets a formatted name with a floor number.
        /// </summary>
        /// <value>
        /// A string.
        /// </value>
        public String FormattedName => (m_Prototype.Building != null) ? String.Format(Resources.Strings.Doc.MenuItem_ZoneHeaderFormat, m_Prototype.Floor, m_NameViewModel.Name) : m_NameViewModel.Name;

        /// <summary>
        /// Gets or sets an icon.
        /// </summary>
        /// <value>
        /// A constant.
        /// </value>
        /// <remarks>
        /// Use this property to access an icon.
        /// </remarks>
        public Icon Icon
        {
            get => m_Icon;
            set
            {
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChangedEvent("Icon");
                }
            }
        }

        /// <summary>
        /// Gets an is zone current.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public Boolean IsZoneCurrent => m_Prototype.IsCurrent;

        /// <summary>
        /// Gets an is aligned.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public Boolean IsAligned => Prototype.IsAligned;

        /// <summary>
        /// Gets an ommand to set <see cref="m_Prototype"/> as current.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand SetZoneCurrentCommand =>
            Cmd.Create
            (
                () =>
                {
                    // A disposed view model must not become current. The inner check avoids a
                    // redundant assignment.
                    if (m_IsDisposed == false)
                        if (m_Parent.ZoneCurrent != this)
                            m_Parent.ZoneCurrent = this;
                },
                () =>
                {
                    return (m_IsDisposed == false) && !(m_Parent.ZoneCurrent == this);
                }
            );

        /// <summary>
        /// Gets an  command to rename a zone.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand RenameCommand =>
            Cmd.Create
            (
                () =>
                {
                    if (m_IsDisposed == false)
                    {
                        var environment = new EditNameViewModel(Resources.Strings.Doc.Caption_Default, Resources.Strings.Doc.Text_NameProperty, Resources.Strings.Doc.TextBox_ZoneName, m_Prototype.Name, LorlaTo.Base.Helpers.Constraints.Naming.Rule.Zone) { Message = Resources.Strings.Doc.Caption_RenameZone };

                        // The name view model is updated only when the dialog returns true.
                        // NameViewModel_Renamed then validates the name and writes it back to the
                        // model.
                        if (App.Navigator.Dialog<Views.EditNameWindow>(environment))
                            NameViewModel.Name = environment.Value;
                    }
                },
                () =>
                {
                    return m_IsDisposed == false;
                }
            );

        /// <summary>
        /// Gets a duplicate command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand DuplicateCommand =>
            Cmd.Create
            (
                () =>
                {
                    if (m_IsDisposed == false)
                    {
                        // The new zone is counted as Zones.Count + 1 so the feature check judges
                        // the project as it would be after duplication. Cutting is interrupted
                        // first, and nothing is created if that is refused.
                        if (m_CuttingViewModel.InterruptIfEnabled() && App.Features.ZoneCreation(usage: true, AppearanceTypeCurrent, sample: m_Prototype.Parent.IsSample, count: m_Prototype.Parent.Zones.Count + 1))
                        {
                            var zone = m_Prototype.Parent.CreateZone(m_Prototype, Resources.Strings.DocHelper.GetDuplicationPostfix());
                            if (m_Prototype.Building != null)
                            {
                                // In a building, the duplicate goes on a new floor one above the
                                // current highest floor.
                                zone.Floor = m_Prototype.Building.GetMaxFloorNumber() + 1;
                            }
                            zone.MarkAsCompleted();
                            m_Prototype.Parent.Zones.Add(zone);
                            // The new zone becomes current only after it is added, so the project
                            // makes an existing member current.
                            m_Prototype.Parent.ZoneCurrent = zone;
                        }
                    }
                },
                () =>
                {
                    return m_IsDisposed == false;
                }
            );

        /// <summary>
        /// Gets a delete command.
        /// </summary>
        /// <value>
        /// A command object.
        /// </value>
        public ICommand DeleteCommand =>
            Cmd.Create
            (
                () =>
                {
                    if (m_IsDisposed == false)
                        if ((1 < m_Prototype.Parent.Zones.Count) && m_CuttingViewModel.InterruptIfEnabled() && (App.Navigator.Alert(DgBox.GetDeleteZonePromptViewModel(m_Prototype.Name)) == DgBoxButtonResult.Yes))
                        {
                            // The zone is removed from the project before either object is
                            // disposed. The view model is disposed before its model, so the event
                            // handlers are detached before the model is torn down.
                            m_Prototype.Parent.Zones.Remove(m_Prototype);
                            Dispose();
                            m_Prototype.Dispose();
                        }
                },
                () =>
                {
                    return (m_IsDisposed == false) && (1 < m_Prototype.Parent.Zones.Count);
                }
            );

        /// <summary>
        /// Gets or sets a drawing snapshot to appear as a listbox item selection.
        /// </summary>
        /// <value>
        /// An object being a drawing snapshot.
        /// </value>
        public SnapshotBaseViewModel SnapshotCurrent
        {
            get => m_SnapshotCurrent;
            set
            {
                // When the cutting mode refuses to be interrupted, the change is dropped. The
                // event is raised anyway so that a bound selector snaps back to the unchanged
                // value.
                if (m_CuttingViewModel.InterruptIfEnabled() == false)
                    RaisePropertyChangedEvent("SnapshotCurrent");
                else
                    if (m_SnapshotCurrent != value)
                {
                    // The preamble receives the outgoing snapshot, not the new one, and runs
                    // before the model is updated. The postscript receives the incoming snapshot
                    // after the model is updated.
                    ChangingSnapshotCurrentPreamble(m_SnapshotCurrent);
                    m_SnapshotCurrent = value;
                    // A null view model clears the snapshot on the model.
                    m_Prototype.SnapshotCurrent = m_SnapshotCurrent?.Prototype;
                    ChangingSnapshotCurrentPostscript(m_SnapshotCurrent);
                    RaisePropertyChangedEvent("SnapshotCurrent");
                }
            }
        }

        /// <summary>
        /// Gets a scale in current units.
        /// </summary>
        /// <value>
        /// A real number.
        /// </value>
        public Double Scale => 1.0 / LengthTypeHelpers.ConvertLength(1.0 / m_Prototype.MapScale, LengthType.Meters, (AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));

        /// <summary>
        /// Gets an unit name in current units.
        /// </summary>
        /// <value>
        /// A string.
        /// </value>
        public String UnitName => Resources.Strings.DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);

        /// <summary>
        /// Gets an cutting view model.
        /// </summary>
        /// <value>
        /// An object being cutting view model.
        /// </value>
        public CuttingViewModel CuttingViewModel => m_CuttingViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneBaseViewModel"/> class.
        /// </summary>
        /// <param name="parent">An object being parent.</param>
        /// <param name="prototype">An object being prototype.</param>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"><i>parent</i> is null.</exception>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"><i>prototype</i> is null.</exception>
        protected ZoneBaseViewModel(ProjectBaseViewModel parent, ZoneBase prototype)
        {
            if (parent == null)
                throw new BaseFramework.Exceptions.ParameterException("parent", parent);
            if (prototype == null)
                throw new BaseFramework.Exceptions.ParameterException("prototype", prototype);

            m_IsDisposed = false;
            m_Parent = parent;
            m_Prototype = prototype;
            // The name view model starts from the model's name. From then on,
            // Prototype_PropertyChanged and NameViewModel_Renamed keep the two in step in both
            // directions.
            m_NameViewModel = new RenamableViewModel(prototype.Name);
            m_NameViewModel.CanRename = true;
            m_NameViewModel.MaxNameLength = 32;
            m_Icon = null;
            m_SnapshotCurrent = null;

            m_CuttingViewModel = new CuttingViewModel(this, CuttingViewModel.CuttingType.Visualization);

            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
            // AppSettings.Default outlives this view model. Dispose must detach this handler, or
            // the settings object would keep the view model alive.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose is idempotent. Handlers are removed before the cutting view model is
            // disposed, so no event reaches a half-disposed instance.
            if (m_IsDisposed == false)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;

                m_SnapshotCurrent = null;

                m_CuttingViewModel.Dispose();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        ///  enables inheritors to take an action before <see cref="SnapshotCurrent"/> is changed.
        /// </summary>
        /// <param name="instance">An instance of a new current snapshot.</param>
        public virtual void ChangingSnapshotCurrentPreamble(SnapshotBaseViewModel instance)
        {
        }

        /// <summary>
        /// enables inheritors to take an action after <see cref="SnapshotCurrent"/> was changed.
        /// </summary>
        /// <param name="instance">An instance of a new current snapshot.</param>
        public virtual void ChangingSnapshotCurrentPostscript(SnapshotBaseViewModel instance)
        {
        }

        private void Prototype_PropertyChanged(Object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            if (sender is ZoneBase b)
                switch (args.PropertyName)
                {
                    case "IsCurrent": { RaisePropertyChangedEvent("IsZoneCurrent"); break; }
                    // This assignment can fire Renamed again, and the handler then re-validates
                    // the name. When it equals the model name, no further write occurs.
                    case "Name": { NameViewModel.Name = b.Name; break; }
                    case "Floor":
                    case "Building": { RaisePropertyChangedEvent("FormattedName"); break; }
                    case "MapScale": { RaisePropertyChangedEvent("Scale"); break; }
                    case "IsAligned": { RaisePropertyChangedEvent("IsAligned"); break; }
                }
        }

        private void NameViewModel_Renamed(Object sender, EventArgs args)
        {
            if (sender is RenamableViewModel model)
            {
                // First the name is forced into a legal form. If it changed, the new value is
                // written back, which is expected to raise Renamed again for the next stage.
                var n = LorlaTo.Base.Helpers.Constraints.Naming.GetLegalFrom(model.Name, LorlaTo.Base.Helpers.Constraints.Naming.Rule.Zone);
                if (LorlaTo.Base.Helpers.Constraints.Naming.IsEquals(model.Name, n) == false)
                    model.Name = n;
                else
                    if (String.IsNullOrWhiteSpace(model.Name))
                    model.Name = m_Prototype.Name;
                else
                {
                    // Here the name is checked for clashes with the other names in the zone's
                    // scope. If it clashes, the user may accept the revised name or keep the old
                    // one.
                    n = LorlaTo.Base.Helpers.Constraints.Naming.Revise(model.Name, m_Prototype.NameScope.GetIllegalStrings(m_Prototype), true, null, false, LorlaTo.Base.Helpers.Constraints.Naming.Rule.Zone);
                    if (LorlaTo.Base.Helpers.Constraints.Naming.IsEquals(model.Name, n) == false)
                    {
                        if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(n)) == DgBoxButtonResult.Yes)
                            model.Name = n;
                        else
                            model.Name = m_Prototype.Name;
                    }
                    else
                    {
                        // The model is updated and marked changed only when the name actually
                        // differs, so repeated Renamed events do not touch the modification time.
                        if (LorlaTo.Base.Helpers.Constraints.Naming.IsEquals(m_Prototype.Name, n) == false)
                        {
                            m_Prototype.Name = n;
                            m_Prototype.MarkAsChanged(DateTime.UtcNow);
                        }
                    }
                }
                RaisePropertyChangedEvent("FormattedName");
            }
        }

        private void AppSettings_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            if ((sender is AppSettings) && (args.PropertyName == "IsMetric"))
            {
                RaisePropertyChangedEvent("Scale");
                RaisePropertyChangedEvent("UnitName");
            }
        }
    }

    /// <summary>
    /// Encapsulates parameters of creating a new zone in a building.
    /// </summary>
    public sealed class ZoneBuildingCreationOptions
    {
        /// <summary>
        /// Gets an appearance.
        /// </summary>
        /// <value>
        /// A constant.
        /// </value>
        public AppearanceType Appearance { get; }

        /// <summary>
        /// Gets a boolean value indicating whether level number of the building to be created should include floor number.
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public Boolean IncludeLevel { get; }

        /// <summary>
        /// Gets a level number of the building should be created.
        /// </summary>
        /// <value>
        /// An integer value.
        /// </value>
        public Int32 LevelNumber { get; }

        /// <summary>
        /// Gets a collection of strings to be treated as illegal level names.
        /// </summary>
        /// <value>
        /// An object implementing <see cref="System.Collections.Generic.IReadOnlyList{T}"/> contract.
        /// </value>
        public System.Collections.Generic.IReadOnlyList<String> IllegalLevelNames { get; }

        /// <summary>
        /// Gets a boolean value indicating whether a newly added zone is additional zone to the building already containing zone(s).
        /// </summary>
        /// <value>
        /// A boolean value.
        /// </value>
        public Boolean IsAdditionalZoneInBuilding { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoneBuildingCreationOptions"/> class.
        /// </summary>
        /// <param name="appearance">An appearance type.</param>
        /// <param name="includeLevel">A boolean value indicating whether level number of the building to be created should include floor number.</param>
        /// <param name="levelNumber">A level number of the building should be created.</param>
        /// <param name="illegalLevelNames">A collection of strings to be treated as illegal level names.</param>
        /// <param name="isAdditionalZoneInBuilding">A boolean value indicating whether a newly added zone is additional zone to the building already containing zone(s).</param>
        public ZoneBuildingCreationOptions(AppearanceType appearance, Boolean includeLevel, Int32 levelNumber, System.Collections.Generic.IEnumerable<String> illegalLevelNames, Boolean isAdditionalZoneInBuilding)
        {
            Appearance = appearance;
            IncludeLevel = includeLevel;
            LevelNumber = levelNumber;
            IsAdditionalZoneInBuilding = isAdditionalZoneInBuilding;
            // The given names are copied into a new list, so later changes to the source do not
            // affect these options. A null source becomes an empty list.
            System.Collections.Generic.IReadOnlyList<String> c;
            if (illegalLevelNames != null)
            {
                var a = new System.Collections.Generic.List<String>(illegalLevelNames);
                c = a;
            }
            else
            {
                var a = new String[] { };
                c = a;
            }
            IllegalLevelNames = c;
        }
    }
}
