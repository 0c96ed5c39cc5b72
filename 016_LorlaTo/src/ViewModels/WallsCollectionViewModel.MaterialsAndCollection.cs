/*
 * Manages the set of selected walls and their material choices. Material view models act as a
 * single-choice group: checking one unchecks the others and applies it to every selected wall.
 * Walls in the parent prototype get undoable property-change actions, while other walls are
 * changed directly. The chosen material also becomes the per-type default in AppSettings. AddRange
 * and RemoveRange attach and detach handlers on each wall's data, and those handlers, like the
 * map-tool and settings handlers, raise the aggregate property notifications the panel binds to.
 * m_IsUpdatedMaterial is shared with WallData_PropertyChanged: it holds back material refreshes
 * while a checked material is being applied.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Views.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LorlaTo.ViewModels
{
	public partial class WallsCollectionViewModel : ViewModel, IDisposable
	{
		#region Routed Event Handlers

		private void MaterialViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Only a transition to checked with attached data does anything; the IsChecked = false
			// assignments below re-enter this handler but stop here.
			if (sender is WallMaterialViewModel material && args.PropertyName == "IsChecked")
			{
				if (material.Data != null && material.IsChecked)
				{
					// The checked view model is kept because material may be swapped for a
					// matching built-in entry below. Material is still set to the one the user
					// checked.
					WallMaterialViewModel checkedMaterial = material;

					foreach (ViewModel v in MaterialWalls)
					{
						if (v is WallMaterialViewModel m && m != material && m.IsChecked)
						{
							m.IsChecked = false;
						}
					}

					// The flag is cleared while walls are written, so WallData_PropertyChanged
					// skips UpdatedMaterialCurrent for each Material/Absorption/Reflection change.
					// If the flag is already false on entry, walls and settings are left alone and
					// only Material is set.
					if (m_IsUpdatedMaterial)
					{
						m_IsUpdatedMaterial = false;
						WallElementType type = Type;
						if (material.IsCustom && !material.IsPreset)
						{
							// A custom, non-preset material takes the per-type default absorption
							// and reflection from Painter before being applied.
							material.Data.Absorption = Painter.GetDefaultCustomMaterialAbsorption((int)type);
							material.Data.Reflection = Painter.GetDefaultCustomMaterialReflection((int)type);
						}

						// Walls change only if some are selected and the material belongs to the
						// list for the current Type.
						if (m_Walls.Count > 0 && m_MaterialWallsByType.TryGetValue((int)type, out List<WallMaterialViewModel> walssMaterialList) && walssMaterialList.Contains(material))
						{
							// A custom material whose values equal a non-custom entry is replaced
							// by that entry. For example, custom 0.3/0.5 with a built-in 0.3/0.5
							// gives the walls the built-in's Id.
							if (material.IsCustom && walssMaterialList.Any(o => !o.Data.IsCustom && o.Data.Absorption == material.Data.Absorption && o.Data.Reflection == material.Data.Reflection))
							{
								material = walssMaterialList.FirstOrDefault(o => !o.Data.IsCustom && o.Data.Absorption == material.Data.Absorption && o.Data.Reflection == material.Data.Reflection);
							}

							List<ZoneActionDescription> actions = new List<ZoneActionDescription>();
							foreach (WallViewModel w in m_Walls)
							{
								// Walls outside the prototype are assigned directly with no
								// history. For prototype walls, one change action holding the old
								// and new value is queued for each property that differs.
								if (!m_Parent.Prototype.Walls.Contains(w.Data))
								{
									w.Data.Material = material.Data.Id;
									w.Data.Absorption = material.Data.Absorption;
									w.Data.Reflection = material.Data.Reflection;
								}
								else
								{
									if (w.Data.Material != material.Data.Id)
									{
										ZoneActionChangeProperty property = new ZoneActionChangeProperty(w.Data.Id, "Material", w.Data.Material, material.Data.Id);
										ZoneActionDescription description = new ZoneActionDescription(ZoneActionType.Undefined, property);
										actions.Add(description);
									}

									if (w.Data.Absorption != material.Data.Absorption)
									{
										ZoneActionChangeProperty property = new ZoneActionChangeProperty(w.Data.Id, "Absorption", w.Data.Absorption, material.Data.Absorption);
										ZoneActionDescription description = new ZoneActionDescription(ZoneActionType.Undefined, property);
										actions.Add(description);
									}

									if (w.Data.Reflection != material.Data.Reflection)
									{
										ZoneActionChangeProperty property = new ZoneActionChangeProperty(w.Data.Id, "Reflection", w.Data.Reflection, material.Data.Reflection);
										ZoneActionDescription description = new ZoneActionDescription(ZoneActionType.Undefined, property);
										actions.Add(description);
									}
								}
							}

							// History and HasChanges are touched only when at least one prototype
							// wall actually differed.
							if (actions.Count > 0)
							{
								m_Parent.Prototype.ActionHistory.AddActions(actions);
								HasChanges = true;
							}
						}

						// The default is persisted even when no wall was changed.
						UpdatedDefaultWallMaterial(type, material.Data);
					}

					Material = checkedMaterial;
					m_IsUpdatedMaterial = true;
				}
			}
		}

		/// <summary>
		/// Types other than the four listed leave the stored id unchanged. A custom material also
		/// stores its absorption and reflection as that type's custom defaults.
		/// </summary>
		private void UpdatedDefaultWallMaterial(WallElementType type, WallMaterial material)
		{
			switch (type)
			{
				case WallElementType.Wall:
					AppSettings.Default.WallMaterial = material.Id;
					break;
				case WallElementType.Door:
					AppSettings.Default.DoorMaterial = material.Id;
					break;
				case WallElementType.Window:
					AppSettings.Default.WindowMaterial = material.Id;
					break;
				case WallElementType.Shelf:
					AppSettings.Default.ShelfMaterial = material.Id;
					break;
			}

			if (material.IsCustom)
			{
				UpdatedDefaultAbsorptionAndReflection(type, material.Absorption, material.Reflection);
			}
		}

		/// <summary>
		/// This overload stores only the id and never touches the custom absorption or reflection
		/// values.
		/// </summary>
		private void UpdatedDefaultWallMaterial(WallElementType type, int material)
		{
			switch (type)
			{
				case WallElementType.Wall:
					AppSettings.Default.WallMaterial = material;
					break;
				case WallElementType.Door:
					AppSettings.Default.DoorMaterial = material;
					break;
				case WallElementType.Window:
					AppSettings.Default.WindowMaterial = material;
					break;
				case WallElementType.Shelf:
					AppSettings.Default.ShelfMaterial = material;
					break;
			}
		}

		private void UpdatedDefaultAbsorptionAndReflection(WallElementType type, float absorption, float reflection)
		{
			switch (type)
			{
				case WallElementType.Wall:
					AppSettings.Default.WallCustomMaterialAbsorption = absorption;
					AppSettings.Default.WallCustomMaterialReflection = reflection;
					break;
				case WallElementType.Door:
					AppSettings.Default.DoorCustomMaterialAbsorption = absorption;
					AppSettings.Default.DoorCustomMaterialReflection = reflection;
					break;
				case WallElementType.Window:
					AppSettings.Default.WindowCustomMaterialAbsorption = absorption;
					AppSettings.Default.WindowCustomMaterialReflection = reflection;
					break;
				case WallElementType.Shelf:
					AppSettings.Default.ShelfCustomMaterialAbsorption = absorption;
					AppSettings.Default.ShelfCustomMaterialReflection = reflection;
					break;
			}
		}
		
		/// <summary>
		/// Checks if selected material is avaliable for wall/door/window
		/// </summary>
		/// <param name="type">type to edit, see <see cref="WallElementType"/></param>
		/// <param name="materialId">material id to edit</param>
		/// <returns>true - material exist; false -not exist and return default material</returns>
		public bool CheckMaterialId(int type, ref int materialId)
		{
			// A type with no entry returns true and leaves the id as given. For a known type, a
			// missing id is replaced by the first material's id: ids {1, 2, 5} with materialId 7
			// become 1 and return false.
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Object was disposed.");
			}

			int id = materialId;
			bool isMaterialFound = true;

			if (m_MaterialWallsByType.TryGetValue(type, out List<WallMaterialViewModel> materials))
			{
				if (materials != null && !materials.Any(m => m.Id == id))
				{
					materialId = materials.First().Id;
					isMaterialFound = false;
				}
			}

			return isMaterialFound;
		}

		/// <summary>
		/// Gets material model
		/// </summary>
		/// <param name="type">type to edit, see <see cref="WallElementType"/></param>
		/// <param name="materialId">material id to edit</param>
		/// <param name="material">wall material</param>
		/// <returns>true - material exist; false -not exist and return default material</returns>
		public bool TryGetMaterial(int type, int materialId, out WallMaterial material)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Object was disposed.");
			}

			material = null;
			// An id not in the list still yields the type's first material and returns true; false
			// comes only when the type has no entry or the chosen data is null.
			if (m_MaterialWallsByType.TryGetValue(type, out List<WallMaterialViewModel> materials))
			{
				material = materials.Any(m => m.Id == materialId) ? materials.FirstOrDefault(m => m.Id == materialId).Data : materials.FirstOrDefault().Data;
			}

			return material != null;
		}
		
		/// <summary>
		/// Gets material model
		/// </summary>
		/// <param name="type">type to edit, see <see cref="WallElementType"/></param>
		/// <returns>default material of current type</returns>
		public WallMaterial GetDefaultMaterial(int type)
		{
			// Unlike the other lookups, this does not check for disposal.
			WallMaterial materialValue;

			if (m_MaterialWallsByType.TryGetValue(type, out List<WallMaterialViewModel> materials))
			{
				// The starting id is Painter's per-type default, falling back to the first
				// material in the list when that id is absent.
				int materialId = Painter.GetDefaultDrawingElementMaterial(type);
				materialValue = materials.Any(m => m.Id == materialId) ? materials.FirstOrDefault(m => m.Id == materialId).Data : materials.FirstOrDefault().Data;
				// A custom default is resolved against Painter's default custom values. A
				// non-custom entry with exactly those values is returned instead; otherwise the
				// values are written into the custom material itself.
				if (materialValue.IsCustom)
				{
					float reflection = Painter.GetDefaultCustomMaterialReflection((int)type);
					float absorption = Painter.GetDefaultCustomMaterialAbsorption((int)type);
					if (materials.Any(o => !o.IsCustom && o.Data.Reflection == reflection && o.Data.Absorption == absorption))
					{
						materialValue = materials.FirstOrDefault(o => !o.IsCustom && o.Data.Reflection == reflection && o.Data.Absorption == absorption).Data;
					}
					else
					{
						materialValue.Absorption = absorption;
						materialValue.Reflection = reflection;
					}
				}
			}
			else
			{
				// For an unknown type, the first material of the first list in
				// m_MaterialWallsByType.Values is returned.
				materialValue = m_MaterialWallsByType.Values.FirstOrDefault().FirstOrDefault().Data;
			}

			return materialValue;
		}

		public void RemoveRange(List<WallViewModel> walls)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Object was disposed.");
			}

			if (walls == null)
			{
				throw new ParameterException(nameof(walls), walls, null);
			}

			// Every entry is checked before any removal, so a null entry throws with the
			// collection unchanged.
			foreach (WallViewModel w in walls)
			{
				if (w == null)
				{
					throw new ParameterException(nameof(walls), walls, null);
				}
			}

			foreach (WallViewModel w in walls)
			{
				// Walls not in the collection are skipped; removed walls stop reporting data
				// changes here.
				if (m_Walls.Contains(w))
				{
					m_Walls.Remove(w);
					w.Data.PropertyChanged -= WallData_PropertyChanged;
				}
			}

			// The empty-collection path skips the type and material notifications that
			// UpdateProperties raises.
			if (m_Walls.Count > 0)
			{
				UpdateProperties();
			}
			else
			{
				UpdatePropertiesForEmptyCollection();
			}

			RaisePropertyChangedEvent(nameof(IsVisibleSettingsPanel));
			RaisePropertyChangedEvent(nameof(IsVisibleWallPanel));
		}
		
		/// <summary>
		/// Clears this collection.
		/// </summary>
		public void Clear()
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Object was disposed.");
			}

			// Unlike RemoveRange, this detaches no data handlers and raises no notifications.
			for (int i = m_Walls.Count - 1; 0 <= i; i--)
			{
				m_Walls.RemoveAt(i);
			}
		}

		/// <summary>
		/// Provides an <see cref="EventHandler{TEventArgs}"/> for handling
		/// the <see cref="MapViewWallTool.WallsPointsChanged"/> event.
		/// </summary>
		/// <param name="sender">
		/// The event source.
		/// </param>
		/// <param name="args">
		/// The event arguments.
		/// </param>
		private void MapViewWallTool_WallsPointsChanged(object sender, EventArgs args)
		{
			// A single wall exposes Length and Angle; several walls use WidthString and
			// HeightString instead.
			if (m_Walls.Count == 1)
			{
				RaisePropertyChangedEvent(nameof(Length));
				RaisePropertyChangedEvent(nameof(Angle));
			}
			else
			{
				RaisePropertyChangedEvent(nameof(WidthString));
				RaisePropertyChangedEvent(nameof(HeightString));
			}

			RaisePropertyChangedEvent(nameof(PositionX));
			RaisePropertyChangedEvent(nameof(PositionY));

			RaisePropertyChangedEvent(nameof(Bend));
			RaisePropertyChangedEvent(nameof(BendSlider));
		}

		/// <summary>
		/// Provides an <see cref="EventHandler{TEventArgs}"/> for handling
		/// the <see cref="MapViewRulerTool.RulerChanged"/> event.
		/// </summary>
		/// <param name="sender">
		/// The event source.
		/// </param>
		/// <param name="args">
		/// The event arguments.
		/// </param>
		private void MapViewRulerTool_RulerChanged(object sender, EventArgs args)
		{
			// Refreshes position and length when the ruler tool reports a change.
			RaisePropertyChangedEvent(nameof(PositionX));
			RaisePropertyChangedEvent(nameof(PositionY));
			RaisePropertyChangedEvent(nameof(Length));
		}

		public void AddRange(List<WallViewModel> walls)
		{
			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Object was disposed.");
			}

			if (walls == null)
			{
				throw new ParameterException(nameof(walls), walls, null);
			}

			// All entries are validated first, so a null entry throws before anything is added or
			// subscribed.
			foreach (WallViewModel w in walls)
			{
				if (w == null)
				{
					throw new ParameterException(nameof(walls), walls, null);
				}
			}

			foreach (WallViewModel w in walls)
			{
				// Duplicates are skipped, so each wall is subscribed only once.
				if (!m_Walls.Contains(w))
				{
					m_Walls.Add(w);
					w.Data.PropertyChanged += WallData_PropertyChanged;
				}
			}

			// Adding an empty list to an empty collection takes the empty-collection branch.
			if (m_Walls.Count > 0)
			{
				UpdateProperties();
			}
			else
			{
				UpdatePropertiesForEmptyCollection();
			}

			RaisePropertyChangedEvent(nameof(IsVisibleSettingsPanel));
			RaisePropertyChangedEvent(nameof(IsVisibleWallPanel));
		}

		private void WallData_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			if (sender is Wall)
			{
				// Each wall data change is mapped to the aggregate properties that depend on it.
				// Names not listed raise nothing.
				switch (args.PropertyName)
				{
					case "Bend":
					{
						RaisePropertyChangedEvent(nameof(IsLength));
						RaisePropertyChangedEvent(nameof(Length));
						RaisePropertyChangedEvent(nameof(Bend));
						RaisePropertyChangedEvent(nameof(BendSlider));
						RaisePropertyChangedEvent(nameof(PositionX));
						RaisePropertyChangedEvent(nameof(PositionY));
						// Width and height strings apply only to multiple walls, so they are
						// raised only then.
						if (m_Walls.Count > 1)
						{
							RaisePropertyChangedEvent(nameof(WidthString));
							RaisePropertyChangedEvent(nameof(HeightString));
						}

						break;
					}

					case "Name":
						RaisePropertyChangedEvent(nameof(Name));
						break;
					case "Material":
					case "Absorption":
					case "Reflection":
						// Skipped while a checked material is being applied, so the current
						// material is not recomputed halfway through the wall loop.
						if (m_IsUpdatedMaterial)
						{
							UpdatedMaterialCurrent();
						}

						break;
					// A type change alters which material list applies, so the material list and
					// the current material are refreshed with the type flags.
					case "Type":
						RaisePropertyChangedEvent(nameof(IsDoor));
						RaisePropertyChangedEvent(nameof(IsWall));
						RaisePropertyChangedEvent(nameof(IsWallBend));
						RaisePropertyChangedEvent(nameof(MaterialWalls));
						RaisePropertyChangedEvent(nameof(IsMaterial));
						UpdatedMaterialCurrent();
						break;
					case "Width":
					{
						RaisePropertyChangedEvent(nameof(Thickness));
						break;
					}

					case "Begin":
					{
						if (m_Walls.Count == 1)
						{
							RaisePropertyChangedEvent(nameof(Length));
							RaisePropertyChangedEvent(nameof(Angle));
						}
						else
						{
							RaisePropertyChangedEvent(nameof(WidthString));
							RaisePropertyChangedEvent(nameof(HeightString));
						}

						RaisePropertyChangedEvent(nameof(PositionX));
						RaisePropertyChangedEvent(nameof(PositionY));
						break;
					}

					case "End":
					{
						if (m_Walls.Count == 1)
						{
							RaisePropertyChangedEvent(nameof(Length));
							RaisePropertyChangedEvent(nameof(Angle));
						}
						else
						{
							RaisePropertyChangedEvent(nameof(WidthString));
							RaisePropertyChangedEvent(nameof(HeightString));
						}

						RaisePropertyChangedEvent(nameof(PositionX));
						RaisePropertyChangedEvent(nameof(PositionY));
						break;
					}

					case "Color":
						RaisePropertyChangedEvent(nameof(Color));
						break;
				}
			}
		}

		private void UpdateProperties()
		{
			RaisePropertyChangedEvent(nameof(Name));
			RaisePropertyChangedEvent(nameof(IsWall));
			RaisePropertyChangedEvent(nameof(IsWallBend));
			RaisePropertyChangedEvent(nameof(IsDoor));
			RaisePropertyChangedEvent(nameof(IsShelf));
			RaisePropertyChangedEvent(nameof(IsLength));
			RaisePropertyChangedEvent(nameof(Length));
			RaisePropertyChangedEvent(nameof(IsAngle));
			RaisePropertyChangedEvent(nameof(Angle));
			RaisePropertyChangedEvent(nameof(Thickness));
			RaisePropertyChangedEvent(nameof(IsThickness));
			RaisePropertyChangedEvent(nameof(Bend));
			RaisePropertyChangedEvent(nameof(BendSlider));
			RaisePropertyChangedEvent(nameof(MaterialWalls));
			RaisePropertyChangedEvent(nameof(IsMaterial));
			RaisePropertyChangedEvent(nameof(PositionX));
			RaisePropertyChangedEvent(nameof(PositionY));
			RaisePropertyChangedEvent(nameof(IsPosition));
			RaisePropertyChangedEvent(nameof(IsWidth));
			RaisePropertyChangedEvent(nameof(IsHeight));
			RaisePropertyChangedEvent(nameof(WidthString));
			RaisePropertyChangedEvent(nameof(HeightString));
			RaisePropertyChangedEvent(nameof(Color));
			// The current material is re-evaluated after all notifications have been raised.
			UpdatedMaterialCurrent();
		}

		private void UpdatePropertiesForEmptyCollection()
		{
			RaisePropertyChangedEvent(nameof(Name));
			RaisePropertyChangedEvent(nameof(PositionX));
			RaisePropertyChangedEvent(nameof(PositionY));
			RaisePropertyChangedEvent(nameof(IsWallBend));
			RaisePropertyChangedEvent(nameof(IsPosition));
			RaisePropertyChangedEvent(nameof(Length));
			RaisePropertyChangedEvent(nameof(IsAngle));
			RaisePropertyChangedEvent(nameof(Angle));
			RaisePropertyChangedEvent(nameof(IsLength));
			RaisePropertyChangedEvent(nameof(Thickness));
			RaisePropertyChangedEvent(nameof(IsThickness));
			RaisePropertyChangedEvent(nameof(IsWidth));
			RaisePropertyChangedEvent(nameof(IsHeight));
			RaisePropertyChangedEvent(nameof(WidthString));
			RaisePropertyChangedEvent(nameof(HeightString));
			RaisePropertyChangedEvent(nameof(Color));
		}

		private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is AppSettings settings && args.PropertyName == nameof(AppSettings.IsMetric))
			{
				// The wall and ruler tools get a scale in display units. With MapScale 50, 1/50
				// gives 0.02 meter; as 2 centimeters this inverts to 0.5.
				double wallScale = 1 / LengthTypeHelpers.ConvertLength(1 / ((ZoneBase)m_Parent.Prototype).MapScale, LengthType.Meter, settings.IsMetric ? LengthType.Centimeter : LengthType.Yard);

				m_Parent.MapViewWallTool.Scale = wallScale;
				m_Parent.MapViewRulerTool.Scale = wallScale;

				RaisePropertyChangedEvent(nameof(Thickness));
				RaisePropertyChangedEvent(nameof(PositionLabel));
				RaisePropertyChangedEvent(nameof(DimensionsLabel));
				RaisePropertyChangedEvent(nameof(MaterialAbsorptionUnitLabel));

				// Length and position exist only when walls are selected; width and height strings
				// exist only for more than one wall.
				if (m_Walls.Count > 0)
				{
					RaisePropertyChangedEvent(nameof(Length));
					RaisePropertyChangedEvent(nameof(PositionX));
					RaisePropertyChangedEvent(nameof(PositionY));
				}

				if (m_Walls.Count > 1)
				{
					RaisePropertyChangedEvent(nameof(WidthString));
					RaisePropertyChangedEvent(nameof(HeightString));
				}
			}
		}

		#endregion

		#region Static

		/// <summary>
		/// Determines if given absorption value is acceptable.
		/// </summary>
		public static bool CheckAbsorption(float absorption)
		{
			// Both bounds are inclusive, and a NaN fails both comparisons and returns false.
			return 0 <= absorption && absorption <= MAX_ABSORPTION;
		}

		/// <summary>
		/// Determines if given reflection value is acceptable.
		/// </summary>
		public static bool CheckReflection(float reflection)
		{
			// The range is 0 to 1 inclusive: 1.0 passes, 1.01 and NaN fail.
			return 0 <= reflection && reflection <= 1;
		}

		#endregion
	}
}
