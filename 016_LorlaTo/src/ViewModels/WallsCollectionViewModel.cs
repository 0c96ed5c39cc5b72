/*
 * Holds the property-panel logic for the walls selected in a zone: a command that lowers door
 * bend, the shared colour, saving wall material presets to disk, exporting the map image and a
 * help link. The selection lives in m_Walls and the owning zone in m_Parent. Undoable edits become
 * ZoneActionDescription batches that go to m_Parent.Prototype.ActionHistory and then set
 * HasChanges. The constructor subscribes to events on the parent, its tools, its data and
 * AppSettings.Default, so Dispose must be called to detach them. Every command and handler first
 * checks m_IsDisposed.
 */
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.PredictiveConfiguration;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Each read builds a new command. It lowers the Bend of every selected door by one degree,
        /// as long as the new value stays at or above -180 and the map element accepts it.
        /// </summary>
        public ICommand DecreaseBendCmd
        {
            get
            {
                Cmd.Operation Do = new Cmd.Operation(() =>
                 {
                     if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

                     // Nothing happens unless IsWallBend holds. CanDo does not test IsWallBend, so
                     // the command can be enabled while Do does nothing.
                     if (IsWallBend)
                     {
                         // A single selected wall whose Data is not in the zone's Walls collection
                         // is edited in place, with no undo action. The method then returns
                         // whether or not the bend changed.
                         if (m_Walls.Count == 1)
                         {
                             WallViewModel wallUndoBend = m_Walls.FirstOrDefault();
                             if (wallUndoBend != null && !m_Parent.Prototype.Walls.Contains(wallUndoBend.Data))
                             {
                                 // The bend rule has three parts: the wall is a door, Bend - 1 is
                                 // not below -180, and IsCheckBend accepts Bend - 1. For example,
                                 // a bend of -179.5 gives -180.5, so that wall is left alone.
                                 if (wallUndoBend.Data.Type == (int)LorlaTo.Views.Controls.WallElementType.Door && (wallUndoBend.Data.Bend - 1d) >= -180d && wallUndoBend.MapViewElement.IsCheckBend(wallUndoBend.Data.Bend - 1d))
                                 {
                                     wallUndoBend.Data.Bend -= 1d;
                                 }
                                 return;
                             }
                         }

                         // Each qualifying door adds one ChangeProperty action that holds the old
                         // and new Bend. Doors that fail the rule and walls of other types are
                         // skipped silently.
                         List<ZoneActionDescription> wallActions = new List<ZoneActionDescription>();

                         foreach (WallViewModel wall in m_Walls)
                         {
                             if (wall.Data.Type == (int)LorlaTo.Views.Controls.WallElementType.Door && (wall.Data.Bend - 1d) >= -180d && wall.MapViewElement.IsCheckBend(wall.Data.Bend - 1d))
                             {
                                 ZoneActionChangeProperty wallActionData = new ZoneActionChangeProperty(wall.Data.Id, "Bend", wall.Data.Bend, wall.Data.Bend - 1d);
                                 ZoneActionDescription wallAction = new ZoneActionDescription(ZoneActionType.ChangeProperty, wallActionData);
                                 wallActions.Add(wallAction);
                             }
                         }

                         // An empty batch is not recorded, so HasChanges stays as it was when no
                         // door could be changed.
                         if (wallActions.Count > 0)
                         {
                             m_Parent.Prototype.ActionHistory.AddActions(wallActions);
                             HasChanges = true;
                         }
                     }
                 });
                // The command is enabled unless at least one selected door would fail. With an
                // empty selection, or a selection with no doors, the loop finds nothing and the
                // result is true.
                Cmd.Condition CanDo = new Cmd.Condition(() =>
                {
                    if (m_IsDisposed) return false;
                    bool result = true;
                    foreach (WallViewModel wall in m_Walls)
                    {
                        if (wall.Data.Type == (int)LorlaTo.Views.Controls.WallElementType.Door)
                        {
                            // A door blocks the command in three cases. The first is when Bend - 1
                            // is below -180. The second is when IsCheckBend rejects Bend - 1 and
                            // the wall is either in the parent's Walls or its element's Distance
                            // is not zero. The third is when Bend - 1 is not zero and
                            // IsContainsCanvasBentWall rejects it. For example, a bend of 1 gives
                            // 0, so the canvas test is skipped.
                            if ((wall.Data.Bend - 1d) < -180d ||
                              (!wall.MapViewElement.IsCheckBend(wall.Data.Bend - 1d) && (m_Parent.Walls.Contains(wall)
                              || wall.MapViewElement.Distance != 0))
                              || (wall.Data.Bend - 1d != 0d
                              && !IsContainsCanvasBentWall(wall, wall.Data.Bend - 1d)))
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                    return result;
                });
                return Cmd.Create(Do, CanDo);
            }
        }

        /// <summary>
        /// Converts a length in feet to centimetres, rounded to one decimal, or to inches, rounded
        /// to two, depending on the metric setting. For example, 1 ft gives 30.5 cm or 12 in.
        /// </summary>
        private double ConvertMapUnitsToSmaller(double value) => AppSettings.Default.IsMetric ? Math.Round(LengthTypeHelpers.ConvertLength(value, LengthType.Feets, LengthType.Centimeters), 1) : Math.Round(LengthTypeHelpers.ConvertLength(value, LengthType.Feets, LengthType.Inches), 2);

        /// <summary>
        /// This reverses ConvertMapUnitsToSmaller without rounding. A value that goes there and
        /// back can therefore differ slightly from the original by the rounding applied on the way
        /// out.
        /// </summary>
        private double ConvertSmallerMapUnitsToOrigin(double value) => AppSettings.Default.IsMetric ? LengthTypeHelpers.ConvertLength(value, LengthType.Centimeters, LengthType.Feets) : LengthTypeHelpers.ConvertLength(value, LengthType.Inches, LengthType.Feets);

        /// <summary>
        /// Returns the short unit label that matches the unit chosen by ConvertMapUnitsToSmaller.
        /// </summary>
        private string GetShortSmallerMapUnits() => LorlaTo.Resources.Strings.DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Centimeters : LengthType.Inches);

        public List<Color> Colors => m_Colors;

        /// <summary>
        /// With no selection this gives the default colour for the wall tool's current element
        /// type. When all selected walls share one element colour it gives that colour, and for a
        /// mixed selection it gives null.
        /// </summary>
        public Color? Color
        {
            get
            {
                return m_Walls.Count == 0 ? new Color?(Painter.GetDefaultDrawingElementColor((int)m_Parent.MapViewWallTool.GetWallElementType())) : (m_Walls.Count > 0 && m_Walls.All(o => o.MapViewElement.Color == m_Walls.FirstOrDefault().MapViewElement.Color) ? new Color?(m_Walls.FirstOrDefault().MapViewElement.Color) : new Color?());
            }
            set
            {
                // A null value, which the getter produces for a mixed selection, is ignored, so
                // assigning it back changes nothing.
                if (!value.HasValue)
                    return;
                // Colours are stored on wall data as the string form of Color.ToString(), and that
                // string is also what the comparison below uses.
                string newColor = value.Value.ToString();

                // With nothing selected, only the saved default colour for the tool's element type
                // changes.
                if (m_Walls.Count == 0)
                {
                    UpdatedDefaultDrawingElementColor(m_Parent.MapViewWallTool.GetWallElementType(), value.Value);
                }
                else if (m_Walls.Count > 0 && (m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.DrawLine || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.MoveLine || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.RemoveLine || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.RotateLine || m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.MoveSelected))
                {
                    foreach (WallViewModel wallViewModel in m_Walls)
                    {
                        wallViewModel.Data.Color = newColor;
                        UpdatedDefaultDrawingElementColor(wallViewModel.MapViewElement.Type, value.Value);
                    }
                }
                else if (m_Walls.Count > 0)
                {
                    List<ZoneActionDescription> zoneActionDescriptionList = new List<ZoneActionDescription>();
                    foreach (WallViewModel wallViewModel in m_Walls)
                    {
                        if (newColor != wallViewModel.Data.Color)
                        {
                            ZoneActionChangeProperty zoneActionChangeProperty = new ZoneActionChangeProperty(wallViewModel.Data.Id, "Color", wallViewModel.Data.Color, newColor);
                            ZoneActionDescription zoneActionDescription = new ZoneActionDescription(ZoneActionType.ChangeProperty, zoneActionChangeProperty);
                            zoneActionDescriptionList.Add(zoneActionDescription);
                        }
                        UpdatedDefaultDrawingElementColor(wallViewModel.MapViewElement.Type, value.Value);
                    }
                    if (zoneActionDescriptionList.Count <= 0)
                        return;
                    m_Parent.Prototype.ActionHistory.AddActions(zoneActionDescriptionList);
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Saves the colour as the application default for walls, doors, windows or shelves. Any
        /// other element type leaves the settings untouched.
        /// </summary>
        private void UpdatedDefaultDrawingElementColor(LorlaTo.Views.Controls.WallElementType type, Color color)
        {
            switch (type)
            {
                case LorlaTo.Views.Controls.WallElementType.Wall:
                    AppSettings.Default.WallColor = color.ToString();
                    break;
                case LorlaTo.Views.Controls.WallElementType.Door:
                    AppSettings.Default.DoorColor = color.ToString();
                    break;
                case LorlaTo.Views.Controls.WallElementType.Window:
                    AppSettings.Default.WindowColor = color.ToString();
                    break;
                case LorlaTo.Views.Controls.WallElementType.Shelf:
                    AppSettings.Default.ShelfColor = color.ToString();
                    break;
            }
        }

        /// <summary>
        /// Stores the current custom material as a named preset for the current wall type. The
        /// preset is added to the view list and to ParametersProvider, and the presets are then
        /// written to disk.
        /// </summary>
        public ICommand SavePresetCommand
        {
            get
            {
                Cmd.Operation Do = new Cmd.Operation(() =>
                {
                    if (this.m_IsDisposed)
                        throw new ObjectDisposedException("Object was disposed.");
                    // Materials are grouped by the integer value of Type. A type with no list
                    // gives null, and the command then does nothing.
                    int key = (int)this.Type;
                    List<WallMaterialViewModel> materials;
                    if (!this.m_MaterialWallsByType.TryGetValue(key, out materials))
                        materials = null;
                    string value;
                    // IsUniquePreset is checked again here because CanDo may be out of date by the
                    // time Do runs.
                    if (materials != null && this.m_MaterialCurrent != null && this.IsUniquePreset(this.m_MaterialCurrent, materials, out value))
                    {
                        IEnumerable<string> names = materials.Select(o => o.Data.Name);
                        IEnumerable<string> customNames = materials.Where(o => o.Data?.IsPreset ?? false).Select(o => o.Data.Name);
                        // The suggested name is the default preset name, made distinct from the
                        // names already in the list. The dialog also receives the names of
                        // existing presets.
                        string input = Naming.Revise(Doc.Predictive_DefaultNamePresetWallMaterial, names, false, null, false, Naming.Rule.Default);
                        PredictiveNameEditorViewModel outputExportEditor = new PredictiveNameEditorViewModel(Doc.Caption_Default, Doc.DgNameEdit_WallMaterialPresetName_Message, Doc.Text_NameProperty, input, names, customNames, 32);
                        if (Root.Default.Router.OpenDialogWindow<PredictiveNameEditorWindow>(outputExportEditor))
                        {
                            WallMaterialViewModel unwantedMaterial;
                            // Choosing a name that is already taken replaces that material. It is
                            // taken out of the list and its handlers are detached, so it no longer
                            // reports to this view model.
                            if (materials.Any(o => o.Data.Name == outputExportEditor.Value))
                            {
                                unwantedMaterial = materials.FirstOrDefault(o => o.Data.Name == outputExportEditor.Value);
                                materials.Remove(unwantedMaterial);
                                unwantedMaterial.PropertyChanged -= new PropertyChangedEventHandler(this.MaterialViewModel_PropertyChanged);
                                unwantedMaterial.Delete -= new EventHandler(this.MaterialViewModel_Delete);
                            }
                            else
                                unwantedMaterial = null;
                            // The preset goes right after the last custom material. When there is
                            // none, LastOrDefault gives null, IndexOf gives -1, and the preset is
                            // inserted at index 0.
                            int index = materials.IndexOf(materials.LastOrDefault(o => o.Data.IsCustom));
                            // The preset copies the current material's data, is flagged IsPreset,
                            // takes the chosen name, and is tied to this single type key only.
                            WallMaterial material = new WallMaterial(this.m_MaterialCurrent.Data)
                            {
                                IsPreset = true,
                                Name = outputExportEditor.Value,
                                Type = new int[1] { key }
                            };
                            WallMaterialViewModel presetMaterial = new WallMaterialViewModel(material);
                            materials.Insert(index + 1, presetMaterial);
                            presetMaterial.PropertyChanged += new PropertyChangedEventHandler(this.MaterialViewModel_PropertyChanged);
                            presetMaterial.Delete += new EventHandler(this.MaterialViewModel_Delete);
                            List<WallMaterial> collection;
                            // The shared collection is updated, and the presets are written to
                            // disk, only when ParametersProvider already has a list for this key.
                            // Otherwise the preset exists only in this view model's list.
                            if (ParametersProvider.WallMaterialsByType.TryGetValue(key, out collection))
                            {
                                if (unwantedMaterial != null && collection.Contains(unwantedMaterial.Data))
                                    collection.Remove(unwantedMaterial.Data);
                                collection.Add(material);
                                this.SavedWallMaterialPresets();
                            }
                            // The new preset becomes the current material and is checked.
                            // MaterialWalls is then raised so bound views pick up the changed
                            // list.
                            this.Material = presetMaterial;
                            presetMaterial.IsChecked = true;
                            this.RaisePropertyChangedEvent(nameof(MaterialWalls));
                        }
                    }
                });

                // The command is enabled only for a current custom material whose absorption and
                // reflection pair does not match an existing built-in material or preset of this
                // type.
                Cmd.Condition CanDo = new Cmd.Condition(() =>
                {
                    List<WallMaterialViewModel> materials;
                    string name;
                    return !this.m_IsDisposed && this.m_MaterialCurrent != null && (this.m_MaterialCurrent.IsCustom && this.m_MaterialWallsByType.TryGetValue((int)this.Type, out materials)) && this.IsUniquePreset(this.m_MaterialCurrent, materials, out name);
                });
                return Cmd.Create(Do, CanDo);
            }
        }

        public ICommand ExportMapCommand
        {
            get
            {
                // Renders the parent zone through Painter and hands the image, with the
                // prototype's name, to the export helper.
                Cmd.Operation Do = new Cmd.Operation(() =>
                {
                    if (this.m_IsDisposed)
                        return;
                    Utils.ExportMapImage(() => Painter.GetMapImage(this.m_Parent), this.m_Parent.Prototype.Name);
                });
                Cmd.Condition CanDo = new Cmd.Condition(() => !this.m_IsDisposed);
                return Cmd.Create(Do, CanDo);
            }
        }

        /// <summary>
        /// Opens the absorption and reflection help page in the browser. This command has no
        /// condition.
        /// </summary>
        public ICommand HelpAbsorptionReflectionCommand => Cmd.Create(new Cmd.Operation(() =>
        {
            if (this.m_IsDisposed)
                return;
            Root.Default.Router.OpenBrowser(new Uri(Refs.AbsorptionReflectionPage));
        }), null);

        /// <summary>
        /// A null parent is rejected at once. The material lists are built by UpdatedMaterialWalls
        /// before any event is subscribed.
        /// </summary>
        public WallsCollectionViewModel(ZoneViewModel parent)
        {
            if (parent == null)
                throw new ParameterException(nameof(parent), null, null);
            this.m_IsDisposed = false;
            this.m_Parent = parent;
            this.m_Walls = new List<WallViewModel>();
            this.m_MaterialWallsByType = new Dictionary<int, List<WallMaterialViewModel>>();
            this.m_Colors = Painter.GetColorsDrawingElement();
            this.m_HasChanges = false;
            this.m_IsUpdatedMaterial = true;
            this.m_MaterialCurrent = null;
            this.m_MaterialTempParameter = null;
            this.m_IsChangingValue = false;
            this.m_IsSavingIsChangeValue = false;
            this.UpdatedMaterialWalls();
            // These subscriptions keep this instance reachable from the parent and from the static
            // settings object until Dispose removes them.
            this.m_Parent.Prototype.PropertyChanged += new NotifyingPropertyChangedEventHandler(this.Data_PropertyChanged);
            this.m_Parent.Prototype.Walls.Changed += new NotifyingCollectionChangedEventHandler<int, Wall>(this.DataWalls_Changed);
            AppSettings.Default.PropertyChanged += new PropertyChangedEventHandler(this.AppSettings_PropertyChanged);
            this.m_Parent.MapViewWallTool.MoveWallsCompleted += new EventHandler(this.MapViewTool_MoveWallsCompleted);
            this.m_Parent.MapViewWallTool.WallsPointsChanged += new EventHandler(this.MapViewWallTool_WallsPointsChanged);
            this.m_Parent.MapViewWallTool.RemoveJoint += new EventHandler(this.MapViewWallTool_RemoveJoint);
            this.m_Parent.MapViewRulerTool.RulerChanged += new EventHandler(this.MapViewRulerTool_RulerChanged);
            this.m_Parent.PropertyChanged += new PropertyChangedEventHandler(this.Parent_PropertyChanged);
        }

        /// <summary>
        /// A second call does nothing. Handlers are detached before the material view models are
        /// disposed and the lists cleared.
        /// </summary>
        public void Dispose()
        {
            if (this.m_IsDisposed)
                return;
            if (this.m_Parent != null)
            {
                this.m_Parent.Prototype.PropertyChanged -= new NotifyingPropertyChangedEventHandler(this.Data_PropertyChanged);
                this.m_Parent.Prototype.Walls.Changed -= new NotifyingCollectionChangedEventHandler<int, Wall>(this.DataWalls_Changed);
                this.m_Parent.MapViewWallTool.MoveWallsCompleted -= new EventHandler(this.MapViewTool_MoveWallsCompleted);
                this.m_Parent.MapViewWallTool.WallsPointsChanged -= new EventHandler(this.MapViewWallTool_WallsPointsChanged);
                this.m_Parent.MapViewWallTool.RemoveJoint -= new EventHandler(this.MapViewWallTool_RemoveJoint);
                this.m_Parent.MapViewRulerTool.RulerChanged -= new EventHandler(this.MapViewRulerTool_RulerChanged);
                this.m_Parent.PropertyChanged -= new PropertyChangedEventHandler(this.Parent_PropertyChanged);
                this.m_Parent = null;
            }
            AppSettings.Default.PropertyChanged -= new PropertyChangedEventHandler(this.AppSettings_PropertyChanged);
            foreach (List<WallMaterialViewModel> materials in this.m_MaterialWallsByType.Values)
            {
                foreach (WallMaterialViewModel materialViewModel in materials)
                {
                    if (materialViewModel.Data != null)
                    {
                        materialViewModel.PropertyChanged -= new PropertyChangedEventHandler(this.MaterialViewModel_PropertyChanged);
                        // Only presets had a Delete handler attached, in SavePresetCommand, so
                        // only presets have it removed here.
                        if (materialViewModel.Data.IsPreset)
                            materialViewModel.Delete -= new EventHandler(this.MaterialViewModel_Delete);
                    }
                    materialViewModel.Dispose();
                }
                materials.Clear();
            }
            this.m_MaterialWallsByType.Clear();
            this.m_Colors.Clear();
            // Enumerable.Reverse buffers the list before it yields anything, so removing from
            // m_Walls inside this loop does not break the enumeration.
            foreach (WallViewModel wall in this.m_Walls.Reverse<WallViewModel>())
            {
                wall.Data.PropertyChanged -= new NotifyingPropertyChangedEventHandler(this.WallData_PropertyChanged);
                this.m_Walls.Remove(wall);
            }
            // The flag is set last. Commands and conditions read it to refuse work after disposal.
            this.m_IsDisposed = true;
        }

        /// <summary>
        /// Looks for a material with exactly the same Absorption and Reflection values as the given
        /// material. Entries with null Data, and custom entries that are not presets, are ignored.
        /// On a match, name gets the matching entry's name and the result is false. With no match,
        /// name stays null.
        /// </summary>
        private bool IsUniquePreset(
          WallMaterialViewModel material,
          IEnumerable<WallMaterialViewModel> presets,
          out string name)
        {
            name = null;
            bool isUnique = true;
            foreach (WallMaterialViewModel preset in presets)
            {
                if (preset.Data != null)
                {
                    if (!preset.Data.IsCustom || preset.Data.IsPreset)
                    {
                        if (preset.Data.Absorption == material.Data.Absorption && preset.Data.Reflection == material.Data.Reflection)
                        {
                            name = preset.Name;
                            isUnique = false;
                            break;
                        }
                    }
                }
            }
            return isUnique;
        }

        /// <summary>
        /// A fire-and-forget async void wrapper. The save runs on the thread pool, and I/O errors
        /// are caught inside the task.
        /// </summary>
        private async void SavedWallMaterialPresets() => await Task.Factory.StartNew(() => this.SavedWallMaterialPresetsTask());

        /// <summary>
        /// Writes the serialized presets to the presets directory. A null serialization deletes the
        /// file instead. Delete and write failures are logged as warnings rather than thrown, but
        /// the serialization call sits outside the try block.
        /// </summary>
        private void SavedWallMaterialPresetsTask()
        {
            byte[] bytes;
            string path = System.IO.Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Presets), NAME_JSON_WALL_MATERIAL_PRESETS);
            bytes = ParametersProvider.SerializeWallMaterialPresets();
            try
            {
                if (bytes == null)
                {
                    Root.Default.Debug.Log(ImportanceType.Information, "Deleting: WallMaterialPresets.json");
                    File.Delete(path);
                    Root.Default.Debug.Log(ImportanceType.Information, "Success deleting: WallMaterialPresets.json");
                }
                else
                {
                    Root.Default.Debug.Log(ImportanceType.Information, "Writing: WallMaterialPresets.json");
                    File.WriteAllBytes(path, bytes);
                    Root.Default.Debug.Log(ImportanceType.Information, "Success writing: WallMaterialPresets.json");
                }
            }
            catch (Exception ex)
            {
                Root.Default.Debug.Log(ImportanceType.Warning, string.Format("Failed writing: {0}. Reason: {1}", NAME_JSON_WALL_MATERIAL_PRESETS, ex));
            }
        }

        /// <summary>
        /// Acts only when something is hovered and the hovered joint is Begin or End. The first
        /// hovered element and the joint type, as an int, are passed to the parent.
        /// </summary>
        private void MapViewWallTool_RemoveJoint(object sender, EventArgs args)
        {
            LorlaTo.Views.Controls.MapViewWallTool mapViewWallTool = sender as LorlaTo.Views.Controls.MapViewWallTool;
            if (mapViewWallTool == null || mapViewWallTool.HoveredWallElements == null || mapViewWallTool.JointTypeHoveredWallElement != JointType.Begin && mapViewWallTool.JointTypeHoveredWallElement != JointType.End)
                return;
            this.m_Parent.RemoveJoints(mapViewWallTool.HoveredWallElements.FirstOrDefault<MapViewWallElement>(), (int)mapViewWallTool.JointTypeHoveredWallElement);
        }

        /// <summary>
        /// Returns true when checkPoint lies inside the zone rectangle, from 0 to Width and 0 to
        /// Height. When it lies outside, checkPoint is assigned the point where the line towards
        /// otherPoint crosses the border it overshot. For example, with Width 10 and X 12, the
        /// border is x = 10.
        /// </summary>
        private bool CheckContainsMapPoint(LorlaTo.Core.Heatmaps.Point checkPoint, LorlaTo.Core.Heatmaps.Point otherPoint)
        {
            double? borderX;
            if (checkPoint.X < 0.0)
                borderX = 0.0;
            else if (checkPoint.X > this.m_Parent.Prototype.Width)
                borderX = this.m_Parent.Prototype.Width;
            else
                borderX = null;

            double? borderY;
            if (checkPoint.Y < 0.0)
                borderY = 0.0;
            else if (checkPoint.Y > this.m_Parent.Prototype.Height)
                borderY = this.m_Parent.Prototype.Height;
            else
                borderY = null;

            double resultX;
            double resultY;
            // The X border is tried first. The Y border is used only when the X intersection
            // fails. When neither intersection exists, checkPoint is left unchanged.
            if (borderX.HasValue && MathShape.IntersectionTwoLineHaveFirstLinePoint(borderX.Value, 0.0, borderX.Value, this.m_Parent.Prototype.Height, checkPoint.X, checkPoint.Y, otherPoint.X, otherPoint.Y, out resultX, out resultY)
                || borderY.HasValue && MathShape.IntersectionTwoLineHaveFirstLinePoint(0.0, borderY.Value, this.m_Parent.Prototype.Width, borderY.Value, checkPoint.X, checkPoint.Y, otherPoint.X, otherPoint.Y, out resultX, out resultY))
            {
                checkPoint.X = resultX;
                checkPoint.Y = resultY;
            }
            // The result reflects the point's original position, not its position after being
            // moved to the border.
            return !borderX.HasValue && !borderY.HasValue;
        }

        /// <summary>
        /// A change of the wall tool mode can change which properties and panels apply, so
        /// everything is refreshed.
        /// </summary>
        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (!(sender is ZoneViewModel) || !(args.PropertyName == "MapViewWallToolModeType"))
                return;
            this.UpdateProperties();
            this.RaisePropertyChangedEvent(nameof(IsVisibleSettingsPanel));
            this.RaisePropertyChangedEvent(nameof(IsVisibleWallPanel));
        }

        /// <summary>
        /// A change of map scale alters displayed lengths. Thickness is raised in every case, and
        /// length and position are raised only when walls are selected.
        /// </summary>
        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (!(sender is Zone) || !(args.PropertyName == "MapScale"))
                return;
            this.RaisePropertyChangedEvent(nameof(Thickness));
            if (this.m_Walls.Count <= 0)
                return;
            this.RaisePropertyChangedEvent(nameof(Length));
            this.RaisePropertyChangedEvent(nameof(PositionX));
            this.RaisePropertyChangedEvent(nameof(PositionY));
        }
    }
}
