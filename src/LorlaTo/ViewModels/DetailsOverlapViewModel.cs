/*
 * Edits one Overlap's name, thickness and material for a details panel, and turns the model's
 * change events into property notifications. Name edits go through DirtyName, which is validated
 * in OnDataErrorInfoProperty and written to Name only when it is legal. Thickness is stored in
 * meters and shown in meters or feet, following AppSettings. A material picked in the owned
 * MaterialListViewModel is written back when its id, absorption or rounded reflection differ. Each
 * such write marks the parent as changed and invalidates its heatmap. The constructor subscribes
 * to the prototype, AppSettings and the material list, and Dispose detaches all three and disposes
 * the list.
 */
using System;
using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels.Planning;

namespace LorlaTo.ViewModels
{
	public sealed class DetailsOverlapViewModel : DataErrorInfoViewModel, IDisposable
	{
		private bool m_IsDisposed;
		private readonly DetailsZoneViewModel m_Parent;
		private readonly Overlap m_Prototype;
		private string m_DirtyName;
		private bool m_CanChangeName;
		private bool m_CanChangeParameters;
		private int m_NameMaxLength;
		private bool m_IsSelected;
		private readonly MaterialListViewModel m_MaterialList;

		public DetailsZoneViewModel Parent => m_Parent;

		public string Name
		{
			get => m_Prototype.Name;
			set
			{
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
				// The name is written only when it differs, so an unchanged name does not restamp
				// the parent's change time.
				if (m_Prototype.Name != value)
				{
					m_Prototype.Name = value;
					m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		public string DirtyName
		{
			get => m_DirtyName;
			set
			{
				// Null is rejected here, but empty or illegal text is accepted. It is flagged
				// later by OnDataErrorInfoProperty.
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(DirtyName));
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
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
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
				if (m_CanChangeName != value)
				{
					m_CanChangeName = value;
					RaisePropertyChangedEvent(nameof(CanChangeName));
				}
			}
		}

		public int NameMaxLength
		{
			get => m_NameMaxLength;
			set
			{
				if (value < 0)
					throw new PropertyAssignmentException(value, nameof(NameMaxLength));
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
				if (m_NameMaxLength != value)
				{
					m_NameMaxLength = value;
					RaisePropertyChangedEvent(nameof(NameMaxLength));
				}
			}
		}

		public string ThicknessPropertyHeader => string.Format(Doc.Text_OverlapThicknessProperty, DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));

		public double Thickness
		{
			// The model keeps meters, and the value is converted to the display unit and rounded
			// to two decimals. For example, 0.3 m shows as 0.98 in feet.
			get => Math.Round(LengthTypeHelpers.ConvertLength(m_Prototype.Thickness, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet), 2);
			set
			{
				if (value < 0.0)
					throw new PropertyAssignmentException(value, nameof(Thickness));
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
				// Input is converted to meters and clamped to between 0.1 and 3.0. For example, 20
				// ft (6.096 m) is stored as 3.0, and 0 is stored as 0.1. There is no equality
				// check, so every assignment marks the parent changed and invalidates the heatmap.
				// This setter raises no notification itself; Thickness is raised from
				// Prototype_PropertyChanged.
				m_Prototype.Thickness = Math.Max(0.1, Math.Min(LengthTypeHelpers.ConvertLength(value, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet, LengthType.Meters), 3.0));
				m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
				m_Prototype.Parent.InvalidateHeatmap();
			}
		}

		public bool CanChangeParameters
		{
			get => m_CanChangeParameters;
			set
			{
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsOverlapViewModel));
				if (m_CanChangeParameters != value)
				{
					m_CanChangeParameters = value;
					RaisePropertyChangedEvent(nameof(CanChangeParameters));
				}
			}
		}

		public Material Material => m_Prototype.Material;

		public string MaterialName => Painter.GetMaterialName(Material);

		/// <summary>
		/// Uses the same unit as the thickness header (LengthType has no cubic unit).
		/// </summary>
		public string AbsorptionPropertyHeader => string.Format(Doc.Text_OverlapAbsorptionProperty, DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet));

		public bool IsSelected
		{
			get => m_IsSelected;
			set
			{
				if (m_IsDisposed)
					throw new ObjectDisposedException(nameof(DetailsZoneViewModel));
				if (m_IsSelected != value)
				{
					m_IsSelected = value;
					RaisePropertyChangedEvent(nameof(IsSelected));
					// Only selecting sets DetailsCurrent on the ancestor. Deselecting leaves that
					// ancestor's DetailsCurrent as it was.
					if (m_IsSelected)
						m_Parent.Parent.Parent.DetailsCurrent = this;
				}
			}
		}

		public MaterialListViewModel MaterialList => m_MaterialList;

		public DetailsOverlapViewModel(DetailsZoneViewModel parent, Overlap prototype, object selected = null)
		{
			if (parent == null)
				throw new ParameterException(nameof(parent), parent);
			if (prototype == null)
				throw new ParameterException(nameof(prototype), prototype);
			m_IsDisposed = false;
			m_Parent = parent;
			m_Prototype = prototype;
			m_DirtyName = m_Prototype.Name;
			// Overlaps in sample projects start with their name and parameters locked.
			m_CanChangeName = !m_Prototype.Parent.Parent.IsSample;
			m_CanChangeParameters = !m_Prototype.Parent.Parent.IsSample;
			m_NameMaxLength = 32;
			// This is a reference comparison, so the overlap starts selected only when that same
			// Overlap instance is passed as selected.
			m_IsSelected = m_Prototype == selected;
			m_MaterialList = new MaterialListViewModel(MaterialType.Wall, true);
			m_MaterialList.SetMaterialCurrent(m_Prototype.Material);
			m_Prototype.PropertyChanged += Prototype_PropertyChanged;
			AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
			m_MaterialList.ChangeMaterial += MaterialList_ChangeMaterial;
			m_MaterialList.PropertyChanged += MaterialList_PropertyChanged;
			// Registering DirtyName makes the data-error machinery route it through
			// OnDataErrorInfoProperty.
			RegisterDataErrorInfoProperty(nameof(DirtyName));
		}

		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
				m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
				m_MaterialList.ChangeMaterial -= MaterialList_ChangeMaterial;
				m_MaterialList.PropertyChanged -= MaterialList_PropertyChanged;
				m_MaterialList.Dispose();
				m_IsDisposed = true;
			}
		}

		protected override string OnDataErrorInfoProperty(string name)
		{
			string result = null;
			if (name == nameof(DirtyName))
			{
				// Validation also commits the change: a legal DirtyName is copied into Name right
				// here. An illegal one leaves Name unchanged and returns a message listing the
				// illegal characters.
				if (Constraints.Naming.IsLegal(DirtyName, Constraints.Naming.Rule.Common))
					Name = DirtyName;
				else
					result = string.Format(Doc.Text_IllegalName, Constraints.Naming.GetIllegalCharactersInString(Constraints.Naming.Rule.Common));
			}
			return result;
		}

		private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			if (sender is Overlap source)
			{
				switch (args.PropertyName)
				{
					case nameof(Overlap.Name):
						RaisePropertyChangedEvent(nameof(Name));
						// This keeps the edit box in step with renames made elsewhere.
						DirtyName = source.Name;
						break;
					case nameof(Overlap.Thickness):
						RaisePropertyChangedEvent(nameof(Thickness));
						break;
					case nameof(Overlap.Material):
						// IsUpdatedMaterial is false while MaterialList_PropertyChanged writes the
						// material, so the list is not reset by its own write.
						if (m_MaterialList.IsUpdatedMaterial)
							m_MaterialList.SetMaterialCurrent(m_Prototype.Material);
						RaisePropertyChangedEvent(nameof(Material));
						RaisePropertyChangedEvent(nameof(MaterialName));
						break;
				}
			}
		}

		private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			// Switching units changes both headers and the displayed thickness, so all three are
			// re-raised.
			if (sender is AppSettings && args.PropertyName == nameof(AppSettings.IsMetric))
			{
				RaisePropertyChangedEvent(nameof(ThicknessPropertyHeader));
				RaisePropertyChangedEvent(nameof(Thickness));
				RaisePropertyChangedEvent(nameof(AbsorptionPropertyHeader));
			}
		}

		private void MaterialList_ChangeMaterial(object sender, EventArgs args)
		{
			// Absorption is compared exactly and reflection after rounding to two decimals. For
			// example, 0.504 and 0.496 both round to 0.50, so with equal id and absorption nothing
			// is written.
			if (m_MaterialList.Material is WallMaterialViewModel source && (m_Prototype.Material.Id != source.Data.Id || m_Prototype.Material.Absorption != source.Data.Absorption || Math.Round(m_Prototype.Material.Reflection, 2) != Math.Round(source.Data.Reflection, 2)))
			{
				m_Prototype.Material = source.Data;
				m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
				m_Prototype.Parent.InvalidateHeatmap();
			}
		}

		private void MaterialList_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			// This acts only when IsDirtyValueChanged turns false, that is, once a pending edit in
			// the list is settled.
			if (sender is MaterialListViewModel source && args.PropertyName == nameof(MaterialListViewModel.IsDirtyValueChanged) && !source.IsDirtyValueChanged)
			{
				Material data = m_MaterialList.Material?.Data;
				Material material = m_Prototype.Material;
				if (data != null && (data.Id != material.Id || data.Absorption != material.Absorption || Math.Round(data.Reflection, 2) != Math.Round(material.Reflection, 2)))
				{
					// The flag is cleared around the model write so that the Material notification
					// skips SetMaterialCurrent. The flag is restored after the default wall
					// material is updated and re-checked.
					m_MaterialList.IsUpdatedMaterial = false;
					m_Prototype.Material = data;
					MaterialList.UpdatedDefaultWallMaterial(MaterialType.Wall, data);
					MaterialList.Material.IsChecked = true;
					m_MaterialList.IsUpdatedMaterial = true;
					m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
					m_Prototype.Parent.InvalidateHeatmap();
				}
			}
		}
	}
}
