/*
 * Presents one zone's floor overlap in the planning building and zone list. It lets the user
 * rename it, change its thickness and material, and move it between floors or detach it from its
 * building. Edits are written into the zone's Overlap, the zone's heatmap values are cleared, and
 * the owning list's parent redraws the heatmap. The constructor subscribes to the overlap, the
 * name and material view models and the global AppSettings. Dispose must be called to remove those
 * handlers; otherwise the static AppSettings keeps this instance reachable and its handlers keep
 * firing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels.Planning
{
    public class FloorOverlapExplorerElementViewModel : ViewModel
    {
        /// <summary>
        /// Set only by Dispose; commands, their CanExecute checks and IsAligning test it so a
        /// disposed element does nothing.
        /// </summary>
        private bool m_IsDisposed;
        private readonly BuildingAndZoneListViewModel m_Main;
        private readonly Core.Data.Planning.Zone m_Prototype;

        private readonly RenamableViewModel m_NameViewModel;
        private bool m_IsHighlighted;
        private readonly MaterialListViewModel m_MaterialList;


        public BuildingAndZoneListViewModel Main
        {
            get { return m_Main; }
        }

        public Core.Data.Planning.Zone Prototype
        {
            get { return m_Prototype; }
        }

        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Raises a change only on a real transition, so setting the same value repeatedly is
        /// silent.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                return m_IsHighlighted;
            }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    RaisePropertyChangedEvent("IsHighlighted");
                }
            }
        }

        /// <summary>
        ///     Thickness value depends only on current length units!
        /// </summary>
        public double Thickness
        {
            // The stored thickness is always in meters; the getter converts it to the unit type
            // chosen by IsMetric and rounds to two decimals for display.
            get => Math.Round(LengthTypeHelpers.ConvertLength(m_Prototype.Overlap.Thickness,
                LengthType.Meters, (LengthType)(AppSettings.Default.IsMetric ? 0 : 2)), 2);
            set
            {
                // The incoming value is in display units, so it is converted back to meters before
                // it is clamped and compared.
                value = LengthTypeHelpers.ConvertLength(value,
                    (LengthType)(AppSettings.Default.IsMetric ? 0 : 2), LengthType.Meters);
                // Clamps to 0.1–3 meters; for example, entering 5 in metric mode stores 3, and
                // entering 0.05 stores 0.1.
                value = Math.Max(0.1, Math.Min(value, 3));

                if (m_Prototype.Overlap.Thickness != value)
                {
                    // A changed thickness makes existing heatmap values stale, so they are cleared
                    // and the heatmap is redrawn; the value also becomes the saved default
                    // thickness.
                    m_Prototype.Overlap.Thickness = value;

                    m_Prototype.ClearAllHeatmapValues();
                    m_Main.Parent.UpdateHeatmap();
                    AppSettings.Default.OverlapThickness = value;
                }
                
                // Raised even when nothing changed, so a bound editor showing an out-of-range
                // entry snaps back to the clamped, rounded value.
                RaisePropertyChangedEvent("Thickness");
            }
        }

        public string ThicknessLabel =>
            string.Format(Doc.Text_OverlapThicknessProperty,
                DocHelper.GetLengthTypeTinyName((LengthType)(AppSettings.Default.IsMetric ? 0 : 2)));

        public string MaterialAbsorptionLabel => 
            string.Format(Doc.Text_OverlapAbsorption,
                DocHelper.GetAbsorptionTypeTinyName((LengthType) (AppSettings.Default.IsMetric ? 0 : 3)));

        public MaterialListViewModel MaterialList => m_MaterialList;

        /// <summary>
        /// True only while the map is in AlignLevels mode and this zone is the reference or aligned
        /// zone. The getter reads state held elsewhere, so RefreshAlignState must be called when
        /// that state changes.
        /// </summary>
        public bool IsAligning
        {
            get
            {
                bool result = false;
                if (!m_IsDisposed && m_Prototype.Building != null && 
                    m_Main.Parent.MapPanelType == MapPanelType.AlignLevels)
                {
                    BuildingAlignLevelsViewModel b;
                    if ((b = m_Main.Parent.BuildingAlignLevelsViewModel) != null)
                    {
                        result = 
                            b.ReferenceZone?.Prototype == m_Prototype ||
                            b.AlignedZone?.Prototype == m_Prototype;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Each Cmd.Create pairs an action with a CanExecute predicate; the action repeats the
        /// checks because Execute can be invoked without consulting CanExecute.
        /// </summary>
        public ICommand GetInfoCommand => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed)
                {
                    App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(
                        AppearanceType.Planning, m_Prototype.Parent, m_Prototype.Overlap));
                }
            },
            () => !m_IsDisposed);

        public ICommand DownFloorCommand => Cmd.Create(
            () =>
            {
                // Floors are numbered from 1, so floor 1 cannot move down.
                if (!m_IsDisposed && m_Prototype.Floor > 1)
                {
                    // Floor changes are ignored while levels are being aligned or cutouts are
                    // being edited, matching the CanExecute predicate.
                    switch (m_Main.Parent.MapPanelType)
                    {
                        case MapPanelType.AlignLevels:
                        case MapPanelType.FloorCutouts:
                            break;
                        default:
                            m_Main.ChangeFloor(m_Prototype, -1);
                            break;
                    }
                }
            },
            () => !m_IsDisposed && m_Prototype.Floor > 1 &&
                  m_Main.Parent.MapPanelType != MapPanelType.AlignLevels &&
                  m_Main.Parent.MapPanelType != MapPanelType.FloorCutouts);

        public ICommand UpFloorCommand => Cmd.Create(
            () =>
            {
                // If the zone has no building, Floors.Count is null and the lifted comparison is
                // false, so the command stays disabled.
                if (!m_IsDisposed && m_Prototype.Floor <
                    m_Prototype.Building?.Floors.Count)
                {
                    switch (m_Main.Parent.MapPanelType)
                    {
                        case MapPanelType.AlignLevels:
                        case MapPanelType.FloorCutouts:
                            break;
                        default:
                            m_Main.ChangeFloor(m_Prototype, 1);
                            break;
                    }
                }
            },
            () => !m_IsDisposed && m_Prototype.Floor < m_Prototype.Building?.Floors.Count &&
                  m_Main.Parent.MapPanelType != MapPanelType.AlignLevels &&
                  m_Main.Parent.MapPanelType != MapPanelType.FloorCutouts);

        public ICommand DetachLevelCommand => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed)
                {
                    switch (m_Main.Parent.MapPanelType)
                    {
                        case MapPanelType.AlignLevels:
                        case MapPanelType.FloorCutouts:
                            break;
                        default:
                            // Detaching is blocked in the same two modes as the floor moves.
                            m_Main.MoveZoneFromBuilding(m_Prototype);
                            break;
                    }
                }
            },
            () => !m_IsDisposed &&
                m_Main.Parent.MapPanelType != MapPanelType.AlignLevels &&
                m_Main.Parent.MapPanelType != MapPanelType.FloorCutouts);

        public ICommand FloorCutoutsCommand => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed)
                {
                    MapPanelType mpt = m_Main.Parent.MapPanelType;
                    if (mpt != MapPanelType.FloorCutouts && mpt != MapPanelType.AlignLevels)
                    {
                        // Highlights this element first so the list's FloorCutoutsCommand runs
                        // with this zone as the highlighted element.
                        m_Main.HighlightedElement = this;
                        m_Main.FloorCutoutsCommand.Execute(EventArgs.Empty);
                    }
                }
            },
            () => !m_IsDisposed &&
                m_Main.Parent.MapPanelType != MapPanelType.FloorCutouts &&
                m_Main.Parent.MapPanelType != MapPanelType.AlignLevels &&
                m_Main.Parent.MapPanelType != MapPanelType.CuttingHeatmap);
            
        public ICommand ShowPanelInfo => Cmd.Create(
            () =>
            {
                if (!m_IsDisposed)
                {
                    // Highlights this zone and turns on the zone info panel through the global
                    // setting.
                    m_Main.HighlightedElement = this;
                    AppSettings.Default.IsZoneInfoPanelVisible = true;
                }
            },
            () => !m_IsDisposed);
            
        /// <summary>
        /// Both arguments are required; a null throws ParameterException before any subscription is
        /// made.
        /// </summary>
        public FloorOverlapExplorerElementViewModel(BuildingAndZoneListViewModel main,
            Core.Data.Planning.Zone prototype)
        {
            if (main == null)
            {
                throw new ParameterException(nameof(main), main);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Main = main;

            m_Prototype = prototype;

            m_NameViewModel = new RenamableViewModel(m_Prototype.Overlap.Name)
                { CanRename = true, HasToolTip = false, MaxNameLength = 32 };

            m_IsHighlighted = false;

            // Passes the overlap's material through the planning material manager's check and
            // stores the result without change notification, before the material list selects it
            // as current.
            m_Prototype.Overlap.SetMaterialQuietly(
                App.PlanningMaterialManagement.CheckMaterial(
                    m_Prototype.Overlap.Material, MaterialType.Overlap));

            m_MaterialList = new MaterialListViewModel(MaterialType.Overlap, true);
            m_MaterialList.SetMaterialCurrent(m_Prototype.Overlap.Material);

            // These five subscriptions are undone in Dispose in the same set.
            m_Prototype.Overlap.PropertyChanged += Overlap_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
            m_MaterialList.ChangeMaterial += MaterialList_ChangeMaterial;
            m_MaterialList.PropertyChanged += MaterialList_PropertyChanged;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }
            
        /// <summary>
        /// Idempotent: a second call finds m_IsDisposed set and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Prototype.Overlap.PropertyChanged -= Overlap_PropertyChanged;
                m_MaterialList.ChangeMaterial -= MaterialList_ChangeMaterial;
                m_MaterialList.PropertyChanged -= MaterialList_PropertyChanged;
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_MaterialList.Dispose();
                m_IsDisposed = true;
            }
        }

        public void RefreshAlignState()
        {
            RaisePropertyChangedEvent("IsAligning");
        }
        
        /// <summary>
        /// Keeps the view model in step with edits made to the overlap from anywhere else.
        /// </summary>
        private void Overlap_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Overlap overlap)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                        NameViewModel.Name = overlap.Name;
                        break;
                    case "Thickness":
                        RaisePropertyChangedEvent("Thickness");
                        break;
                    case "Material":
                        // IsUpdatedMaterial is false while MaterialList_PropertyChanged writes the
                        // material, so that echo does not reset the list's current selection.
                        if (m_MaterialList.IsUpdatedMaterial)
                        {
                            m_MaterialList.SetMaterialCurrent(
                                m_Prototype.Overlap.Material);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Validation runs in stages. A name that Naming would alter is replaced by its legal form
        /// in the editor. A blank name reverts to the stored one. Otherwise the overlap is renamed
        /// only when the revised name differs from the stored name.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            string legal;
            if (sender is RenamableViewModel vm && m_Prototype != null)
            {
                legal = Naming.GetLegalFrom(vm.Name);
                if (!Naming.IsEquals(vm.Name, legal)) 
                {
                    vm.Name = legal;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(vm.Name))
                    {
                        vm.Name = m_Prototype.Overlap.Name;
                    }
                    else
                    {
                        // Revises against an empty set of names, so there are no other names to
                        // avoid.
                        legal = Naming.Revise(vm.Name, Enumerable.Empty<string>());
                        if (!Naming.IsEquals(m_Prototype.Overlap.Name, legal))
                        {
                            m_Prototype.Overlap.Name = vm.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the list's selected material only if it differs in id, absorption, or reflection
        /// rounded to two decimals. For example, reflections 0.304 and 0.296 both round to 0.30 and
        /// count as equal.
        /// </summary>
        private void MaterialList_ChangeMaterial(object sender, EventArgs args)
        {
            WallMaterialViewModel vm = m_MaterialList.Material;
            if (vm != null)
            {
                if (m_Prototype.Overlap.Material.Id != vm.Data.Id ||
                    m_Prototype.Overlap.Material.Absorption != vm.Data.Absorption ||
                    Math.Round(m_Prototype.Overlap.Material.Reflection, 2) !=
                    Math.Round(vm.Data.Reflection, 2))
                {
                    m_Prototype.Overlap.Material = vm.Data;
                    m_Prototype.ClearAllHeatmapValues();
                    m_Main.Parent.UpdateHeatmap();
                }
            }
        }

        private void MaterialList_PropertyChanged(object sender,
            PropertyChangedEventArgs args)
        {
            if (sender is MaterialListViewModel vm)
            {
                // Commits the chosen material once the list's dirty flag drops back to false.
                if (args.PropertyName == "IsDirtyValueChanged")
                {
                    if (!vm.IsDirtyValueChanged)
                    {
                        Material chosen = m_MaterialList.Material?.Data;
                        Material current = m_Prototype.Overlap.Material;
                        if (chosen != null)
                        {
                            if (chosen.Id != current.Id ||
                                chosen.Absorption != current.Absorption ||
                                Math.Round(chosen.Reflection, 2) !=
                                Math.Round(current.Reflection, 2))
                            {
                                // The flag is lowered around the write so Overlap_PropertyChanged
                                // does not push the material back into the list. The chosen
                                // material also becomes the default overlap material and is marked
                                // checked.
                                m_MaterialList.IsUpdatedMaterial = false;
                                m_Prototype.Overlap.Material = chosen;
                                MaterialList.UpdatedDefaultWallMaterial(MaterialType.Overlap, chosen);
                                MaterialList.Material.IsChecked = true;
                                m_MaterialList.IsUpdatedMaterial = true;
                                m_Prototype.ClearAllHeatmapValues();
                                m_Main.Parent.UpdateHeatmap();
                            }
                        }
                    }
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the unit system matters here; every property whose text or value depends on
            // IsMetric is re-raised.
            if (sender is AppSettings && args.PropertyName == "IsMetric")
            {
                RaisePropertyChangedEvent("Thickness");
                RaisePropertyChangedEvent("ThicknessLabel");
                RaisePropertyChangedEvent("MaterialAbsorptionLabel");
                RaisePropertyChangedEvent("MaterialList");
            }
        }
    }
}
