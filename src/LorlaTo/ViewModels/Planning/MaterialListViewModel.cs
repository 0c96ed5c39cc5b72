using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// The materials a wall element or an overlap can be made of: the library's materials of one
    /// type and a custom one, of which one is checked. Checking another raises ChangeMaterial;
    /// editing the custom material's values raises IsDirtyValueChanged, true while they change and
    /// false once the edited material stands.
    /// </summary>
    public class MaterialListViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        private readonly bool m_IsTypeFixed;

        private MaterialType m_Type;

        private readonly ObservableCollection<WallMaterialViewModel> m_Materials;

        private WallMaterialViewModel m_Material;

        private bool m_IsUpdatedMaterial;

        private bool m_IsDirtyValueChanged;

        // Set while the list checks a material itself, so no ChangeMaterial is raised for it.
        private bool m_IsSelecting;

        /// <summary>
        /// Occurs when the user checks another material.
        /// </summary>
        public event EventHandler ChangeMaterial;

        /// <summary>
        /// Occurs when the materials of the list change (the library changed, or the type).
        /// </summary>
        public event EventHandler UpdateMaterial;

        public MaterialType Type => m_Type;

        public ObservableCollection<WallMaterialViewModel> Materials => m_Materials;

        /// <summary>
        /// Gets the checked material, or null when none is (e.g. walls of different materials).
        /// </summary>
        public WallMaterialViewModel Material
        {
            get { return m_Material; }
            private set
            {
                if (!ReferenceEquals(m_Material, value))
                {
                    m_Material = value;
                    RaisePropertyChangedEvent("Material");
                    RaisePropertyChangedEvent("Absorption");
                    RaisePropertyChangedEvent("Reflection");
                }
            }
        }

        /// <summary>
        /// Gets|sets whether the owner takes its model's material changes into the list; owners
        /// clear it while they write the list's material into the model.
        /// </summary>
        public bool IsUpdatedMaterial
        {
            get { return m_IsUpdatedMaterial; }
            set { m_IsUpdatedMaterial = value; }
        }

        public bool IsDirtyValueChanged
        {
            get { return m_IsDirtyValueChanged; }
            private set
            {
                if (m_IsDirtyValueChanged != value)
                {
                    m_IsDirtyValueChanged = value;
                    RaisePropertyChangedEvent("IsDirtyValueChanged");
                }
            }
        }

        /// <summary>
        /// Gets|sets the checked material's absorption; a new value makes the custom material.
        /// </summary>
        public double Absorption
        {
            get { return m_Material?.Data?.Absorption ?? 0; }
            set
            {
                if (m_Material != null && m_Material.Data.Absorption != value)
                    SetCustomValues(value, m_Material.Data.Reflection);
            }
        }

        /// <summary>
        /// Gets|sets the checked material's reflection; a new value makes the custom material.
        /// </summary>
        public double Reflection
        {
            get { return m_Material?.Data?.Reflection ?? 0; }
            set
            {
                if (m_Material != null && m_Material.Data.Reflection != value)
                    SetCustomValues(m_Material.Data.Absorption, value);
            }
        }

        /// <param name="type">The type of materials listed.</param>
        /// <param name="isTypeFixed">Whether the list keeps its type (overlaps) or follows the
        /// element type of the selection (<see cref="SetMaterialType"/>).</param>
        public MaterialListViewModel(MaterialType type, bool isTypeFixed)
        {
            if (!Enum.IsDefined(typeof(MaterialType), type))
                throw new ParameterException(nameof(type), type);

            m_IsDisposed = false;
            m_IsTypeFixed = isTypeFixed;
            m_Type = type;
            m_Materials = new ObservableCollection<WallMaterialViewModel>();
            m_IsUpdatedMaterial = true;
            m_IsDirtyValueChanged = false;

            Fill();

            App.PlanningMaterialManagement.Materials.Changed += Materials_Changed;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                App.PlanningMaterialManagement.Materials.Changed -= Materials_Changed;
                Clear();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Maps a wall element type to the type of its materials.
        /// </summary>
        public static MaterialType EncodeMaterial(WallElementType type)
        {
            switch (type)
            {
                case WallElementType.Wall:
                    return MaterialType.Wall;
                case WallElementType.Door:
                    return MaterialType.Door;
                case WallElementType.Window:
                    return MaterialType.Window;
                case WallElementType.Shelf:
                    return MaterialType.Shelf;
                default:
                    return MaterialType.None;
            }
        }

        /// <summary>
        /// Lists the materials of the element type given, unless the list's type is fixed.
        /// </summary>
        public void SetMaterialType(WallElementType type)
        {
            var materialType = EncodeMaterial(type);
            if (!m_IsTypeFixed && m_Type != materialType)
            {
                m_Type = materialType;
                Fill();
                OnUpdateMaterial();
            }
        }

        /// <summary>
        /// Checks the entry of the given material: the library's one of its id and values, else the
        /// custom one, which takes its values.
        /// </summary>
        public void SetMaterialCurrent(Material material)
        {
            if (material == null)
                throw new ParameterException(nameof(material), material);

            SetMaterialCurrent(material.Absorption, material.Reflection, material.Id, m_Type);
        }

        /// <summary>
        /// Checks the entry of the material of the given id and values of the given type; an id of
        /// -1 checks none.
        /// </summary>
        public void SetMaterialCurrent(double absorption, double reflection, int materialId, MaterialType materialType)
        {
            if (!m_IsTypeFixed && m_Type != materialType)
            {
                m_Type = materialType;
                Fill();
            }

            WallMaterialViewModel entry = null;
            if (materialId != -1)
            {
                entry = m_Materials.FirstOrDefault(o => !o.IsCustom && o.Id == materialId
                                                        && Math.Round(o.Data.Absorption, 2) == Math.Round(absorption, 2)
                                                        && Math.Round(o.Data.Reflection, 2) == Math.Round(reflection, 2));
                if (entry == null)
                {
                    entry = m_Materials.FirstOrDefault(o => o.IsCustom);
                    if (entry != null)
                        entry.Data = new Material(m_Type, absorption, reflection, Painter.GetDefaultCustomMaterialName(m_Type));
                }
            }

            Check(entry);
        }

        /// <summary>
        /// Gets the material new elements of the type are made of: the default one chosen last, a
        /// custom default matching a library material being that material.
        /// </summary>
        public Material GetDefaultMaterial(WallElementType type)
        {
            return GetDefaultMaterial(EncodeMaterial(type));
        }

        public Material GetDefaultMaterial(MaterialType type)
        {
            var id = Painter.GetDefaultMaterialId(type);
            var custom = Painter.GetDefaultCustomMaterial(type);
            var materials = App.PlanningMaterialManagement.Materials;

            return (id != 0 ? materials.FirstOrDefault(o => o.Id == id && o.Type.HasFlag(type)) : null)
                   ?? App.PlanningMaterialManagement.GetMaterial(type, custom.Absorption, custom.Reflection)
                   ?? custom;
        }

        /// <summary>
        /// Makes the material the default for new elements of the type.
        /// </summary>
        public void UpdatedDefaultWallMaterial(WallElementType type, Material material)
        {
            UpdatedDefaultWallMaterial(EncodeMaterial(type), material);
        }

        public void UpdatedDefaultWallMaterial(MaterialType type, Material material)
        {
            if (material == null)
                throw new ParameterException(nameof(material), material);

            var settings = AppSettings.Default;
            switch (type)
            {
                case MaterialType.Wall:
                    settings.WallMaterial = material.Id;
                    if (material.IsCustom)
                    {
                        settings.WallCustomMaterialAbsorption = material.Absorption;
                        settings.WallCustomMaterialReflection = material.Reflection;
                    }
                    break;
                case MaterialType.Door:
                    settings.DoorMaterial = material.Id;
                    if (material.IsCustom)
                    {
                        settings.DoorCustomMaterialAbsorption = material.Absorption;
                        settings.DoorCustomMaterialReflection = material.Reflection;
                    }
                    break;
                case MaterialType.Window:
                    settings.WindowMaterial = material.Id;
                    if (material.IsCustom)
                    {
                        settings.WindowCustomMaterialAbsorption = material.Absorption;
                        settings.WindowCustomMaterialReflection = material.Reflection;
                    }
                    break;
                case MaterialType.Shelf:
                    settings.ShelfMaterial = material.Id;
                    if (material.IsCustom)
                    {
                        settings.ShelfCustomMaterialAbsorption = material.Absorption;
                        settings.ShelfCustomMaterialReflection = material.Reflection;
                    }
                    break;
                case MaterialType.Overlap:
                    settings.OverlapMaterial = material.Id;
                    if (material.IsCustom)
                    {
                        settings.OverlapCustomMaterialAbsorption = material.Absorption;
                        settings.OverlapCustomMaterialReflection = material.Reflection;
                    }
                    break;
            }
        }

        // Lists the library's materials of the type, then the custom one with its last values.
        private void Fill()
        {
            var checkedId = m_Material?.Id;
            Clear();

            if (m_Type != MaterialType.None)
            {
                foreach (var material in App.PlanningMaterialManagement.Materials.Where(o => o.Type.HasFlag(m_Type) && !o.IsCustom))
                    Add(new WallMaterialViewModel(material));

                Add(new WallMaterialViewModel(Painter.GetDefaultCustomMaterial(m_Type)));
            }

            Check(checkedId.HasValue ? m_Materials.FirstOrDefault(o => o.Id == checkedId.Value) : null);
        }

        private void Add(WallMaterialViewModel entry)
        {
            entry.PropertyChanged += Entry_PropertyChanged;
            entry.Delete += Entry_Delete;
            m_Materials.Add(entry);
        }

        private void Clear()
        {
            foreach (var entry in m_Materials)
            {
                entry.PropertyChanged -= Entry_PropertyChanged;
                entry.Delete -= Entry_Delete;
                entry.Dispose();
            }

            m_Materials.Clear();
            Material = null;
        }

        private void Check(WallMaterialViewModel entry)
        {
            m_IsSelecting = true;
            foreach (var other in m_Materials)
                other.IsChecked = ReferenceEquals(other, entry);
            m_IsSelecting = false;

            Material = entry;
        }

        private void SetCustomValues(double absorption, double reflection)
        {
            var custom = m_Materials.FirstOrDefault(o => o.IsCustom);
            if (custom != null)
            {
                IsDirtyValueChanged = true;
                custom.Data = new Material(m_Type, absorption, reflection, Painter.GetDefaultCustomMaterialName(m_Type));
                Check(custom);
                IsDirtyValueChanged = false;
            }
        }

        private void OnUpdateMaterial()
        {
            UpdateMaterial?.Invoke(this, EventArgs.Empty);
        }

        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A material checked by the user unchecks the others and is announced; unchecking
            // the checked one leaves it checked.
            if (!m_IsSelecting && sender is WallMaterialViewModel entry && args.PropertyName == "IsChecked")
            {
                if (entry.IsChecked)
                {
                    Check(entry);
                    ChangeMaterial?.Invoke(this, EventArgs.Empty);
                }
                else if (ReferenceEquals(entry, m_Material))
                {
                    m_IsSelecting = true;
                    entry.IsChecked = true;
                    m_IsSelecting = false;
                }
            }
        }

        private void Entry_Delete(object sender, EventArgs args)
        {
            if (sender is WallMaterialViewModel entry)
                App.PlanningMaterialManagement.Materials.Remove(entry.Data);
        }

        private void Materials_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Material> args)
        {
            Fill();
            OnUpdateMaterial();
        }
    }
}
