/*
 * Supplies the planning map's commands for removing wall joints, routers and floor cutouts,
 * unjoining walls, editing a router's settings and adding a new router. Most of them read the
 * shared MapViewContextMenuElement, whose expected shape depends on m_MapPanelType: a
 * walls-and-joint-type tuple in Layout, a router element or band view model in Snapshot and
 * Heatmap, and an area index or index pair in FloorCutouts. Router edits and additions go through
 * a modal dialog and, when it is accepted, into the snapshot history as undoable actions.
 * Afterwards the heatmap is rebuilt in heatmap or preview mode, and the recent-model lists in
 * AppSettings are updated. Each command pairs its operation with a condition delegate that gates
 * it on disposal, the current zone and the panel type.
 */
using System.Linq;
using System.Windows.Input;

using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;

using LorlaTo.Views.Planning;

namespace LorlaTo.ViewModels.Planning
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;

	using LorlaTo.Controls.Planning;
	using LorlaTo.Core.Data.Planning;
	using LorlaTo.Core.Data.Projects;
	using LorlaTo.Core.Heatmaps.Shapes;
	using LorlaTo.Properties;
	using LorlaTo.Views.Planning;

	using Point = System.Windows.Point;


	public partial class ProjectViewModel
	{
		#region Public Properties

		/// <summary>
		/// Removes what the context menu points at, by panel: the selected wall joints in Layout, a
		/// router in Snapshot or Heatmap, or a cutout area in FloorCutouts. Any other panel type,
		/// or an element of the wrong shape, leaves the model unchanged and disables the command.
		/// </summary>
		public ICommand RemoveMenuCommand
		{
			get
			{
				// A new command object is built on each read of the property, pairing the
				// operation below with its enable condition.
				return Cmd.Create(
					new Cmd.Operation(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent == null)
							{
								return;
							}

							if (m_MapPanelType == MapPanelType.Layout)
							{
								// Get selected joints.
								if (MapViewContextMenuElement is Tuple<List<MapViewWallElement>, JointType> == false)
								{
									return;
								}

								// Only the wall list in Item1 is passed on; the joint type in
								// Item2 is not used by this branch.
								var joint = (Tuple<List<MapViewWallElement>, JointType>)MapViewContextMenuElement;
								var walls = joint.Item1;

								// Remove selected joints.
								ZoneCurrent.RemoveJoints(walls);
							}
							else if (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap)
							{
								// Get selected router.
								if (MapViewContextMenuElement is MapViewRouterElement == false)
								{
									return;
								}

								var routerElement = (MapViewRouterElement)MapViewContextMenuElement;
								// Single needs exactly one router view model in the current
								// snapshot with the element's router Id, and throws otherwise. The
								// view model is looked up so that its Data can be handed to the
								// history entry.
								var routerViewModel = ZoneCurrent.SnapshotCurrent.Routers.Single(o => o.Data.Id == routerElement.Router.Id);

								// Remove selected router.
								// Removal goes through history so it can be undone.
								ZoneCurrent.SnapshotCurrent.Prototype.History.Do(UndoRedoElementHelper.RemovingRouter(ZoneCurrent.SnapshotCurrent.Prototype, routerViewModel.Data));
								// After the removal, the two properties are re-raised so bindings
								// read them again, and the heatmap is rebuilt, but only on the
								// Heatmap panel or in preview mode.
								if (m_MapPanelType == MapPanelType.Heatmap || IsInPreviewHeatmapMode)
								{
									RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
									RaisePropertyChangedEvent("IsFastHeatmapVisible");
									BuildHeatmap();
								}
							}
							else if (m_MapPanelType == MapPanelType.FloorCutouts)
							{
								// Get selected area.
								if (m_BuildingOverlapCuttingViewModel == null)
								{
									return;
								}

								int lastLeftIndex;
								int areaIndex;

								// A bare int is an area index with no pair, and lastLeftIndex is
								// then 0. This index is range-checked only by the condition
								// delegate, not in this branch.
								if (MapViewContextMenuElement is int)
								{
									lastLeftIndex = 0;
									areaIndex = (int)MapViewContextMenuElement;
								}
								else if (MapViewContextMenuElement is Tuple<int, int> == false)
								{
									return;
								}
								else
								{
									var mapViewContextMenuElement = (Tuple<int, int>)MapViewContextMenuElement;
									// Both indices of the pair must fall in 0..Areas.Count-1. With
									// 3 areas, (1, 3) is rejected and (1, 2) removes area 2. Item1
									// is kept in lastLeftIndex, but only Item2 is passed to
									// RemoveArea.
									if (mapViewContextMenuElement.Item1 < 0 || m_BuildingOverlapCuttingViewModel.CuttingTool.Areas.Count <= mapViewContextMenuElement.Item1
										|| mapViewContextMenuElement.Item2 < 0 || m_BuildingOverlapCuttingViewModel.CuttingTool.Areas.Count <= mapViewContextMenuElement.Item2)
									{
										return;
									}

									lastLeftIndex = mapViewContextMenuElement.Item1;
									areaIndex = mapViewContextMenuElement.Item2;
								}

								// The cutout is removed through the tool's history; the overlap's
								// cuttings take the change when the floor-cutouts edit is applied.
								m_BuildingOverlapCuttingViewModel.CuttingTool.RemoveArea(areaIndex); // After refreshing the UI, elements can be null and changed. (CuttingTool.Area[index]...)
							}
						}),
					new Cmd.Condition(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent == null)
							{
								return false;
							}

							// In Layout the command is enabled only when the element is a two-item
							// tuple holding a wall list and a joint type, and the list is not
							// empty.
							if (m_MapPanelType == MapPanelType.Layout)
							{
								// Check selected joints.
								if (!(MapViewContextMenuElement is (List<MapViewWallElement> walls, JointType _)))
								{
									return false;
								}

								return walls.Count > 0;
							}
							else if (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap)
							{
								// Check selected router.
								return MapViewContextMenuElement is MapViewRouterElement;
							}
							else if (m_MapPanelType == MapPanelType.FloorCutouts)
							{
								// Check selected area.
								if (m_BuildingOverlapCuttingViewModel == null)
								{
									return false;
								}

								if (MapViewContextMenuElement is int)
								{
									var areaIndex = (int)MapViewContextMenuElement;
									return 0 <= areaIndex && areaIndex < m_BuildingOverlapCuttingViewModel.CuttingTool.Areas.Count;
								}
								else if (MapViewContextMenuElement is (int lastLeftIndex, int _))
								{
									return 0 <= lastLeftIndex && lastLeftIndex < m_BuildingOverlapCuttingViewModel.CuttingTool.Areas.Count;
								}
								else
								{
									return false;
								}
							}

							// Panel types other than the three handled above never enable removal.
							return false;
						}));
			}
		}

		/// <summary>
		/// Breaks wall joints, in the Layout panel only. JointType.None unjoins the whole wall list
		/// at once, while Start or End unjoins one end of a single wall, so those need a list of
		/// exactly one wall. Other joint type values fall through the switch, do nothing, and leave
		/// the command disabled.
		/// </summary>
		public ICommand UnjoinMenuCommand
		{
			get
			{
				return Cmd.Create(
					new Cmd.Operation(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent == null)
							{
								return;
							}

							if (m_MapPanelType != MapPanelType.Layout)
							{
								return;
							}

							// Get selected joints.
							if (!(MapViewContextMenuElement is (List<MapViewWallElement> walls, JointType jointType)))
							{
								return;
							}

							switch (jointType)
							{
								case JointType.None:
								{
									// Unjoin selected joints.
									ZoneCurrent.RemoveJoints(walls);
									break;
								}

								case JointType.Start:
								case JointType.End:
								{
									if (walls.Count != 1)
									{
										return;
									}

									// Unjoin selected joints.
									ZoneCurrent.RemoveJoints(walls.FirstOrDefault(), (int)jointType);

									break;
								}
							}
						}),
					new Cmd.Condition(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent == null)
							{
								return false;
							}

							if (m_MapPanelType != MapPanelType.Layout)
							{
								return false;
							}

							// Check selected joints.
							if (!(MapViewContextMenuElement is (List<MapViewWallElement> walls, JointType jointType)))
							{
								return false;
							}

							if (walls.Count <= 0)
							{
								return false;
							}

							switch (jointType)
							{
								case JointType.None:
								{
									// With None, enabling depends on IsRemovedJoints for the whole
									// wall list.
									return ZoneCurrent.IsRemovedJoints(walls);
								}

								case JointType.Start:
								case JointType.End:
								{
									if (walls.Count != 1)
									{
										return false;
									}

									// Check selected joint.
									return ZoneCurrent.MapViewWallTool.Joints.ContainsJoint(walls.FirstOrDefault(), jointType);
								}
							}

							return false;
						}));
			}
		}

		/// <summary>
		/// Opens the settings dialog for the router under the context menu, reached either through
		/// a router element or through one of its band view models, and gives the dialog a clone of
		/// that router. If the dialog is accepted, each property that differs between the live
		/// router and the clone becomes an undo action. All of these go into one aggregate history
		/// entry, so a single undo reverts the whole edit. The condition only checks the element
		/// type and panel; whether a router view model exists is checked when the command runs.
		/// </summary>
		public ICommand ChangeSettingMenuCommand
		{
			get
			{
				return Cmd.Create(
					new Cmd.Operation(
						delegate()
						{
							// Predictive Router Management View Model.
							PredictiveRouterManagementViewModel predictiveRouterManagementViewModel;

							RouterViewModel routerViewModel = null;
							// -1 marks that no band was picked from the menu; it is replaced later
							// by the remembered or default index.
							var selectedRouterBandIndex = -1;

							var selectedRouter = MapViewContextMenuElement as MapViewRouterElement;
							var selectedRouterBand = MapViewContextMenuElement as RouterBandViewModel;

							if (selectedRouter != null)
							{
								this.TryGetRouterViewModel(selectedRouter, out routerViewModel);
							}
							else
							{
								if (selectedRouterBand != null)
								{
									// A band view model resolves to its parent router, and the
									// band's position in that router's band list becomes the index
									// the dialog opens on.
									this.TryGetRouterViewModel(selectedRouterBand.Data.Parent, out routerViewModel);

									if (routerViewModel != null)
									{
										selectedRouterBandIndex = routerViewModel.Data.Bands.IndexOf(selectedRouterBand.Data);
									}
								}
							}

							// Check data.
							SnapshotViewModel snapshotViewModel = null;
							if (routerViewModel != null)
							{
								snapshotViewModel = this.GetSnapshotViewModel(routerViewModel.Data.Parent);
							}

							// Stops before any selection or dialog when no router view model, or
							// no snapshot view model for its parent, was found.
							if (m_IsDisposed || routerViewModel == null || snapshotViewModel == null)
							{
								return;
							}

							if (ZoneCurrent?.SnapshotCurrent == null)
							{
								return;
							}

							// Selected again for opening settings.
							ZoneCurrent.SnapshotCurrent.SelectRouterAndBand(routerViewModel.Data, routerViewModel.Data.BandCurrent);

							// Create PredictiveRouterManagementViewModel.
							var routerClone = new Router(routerViewModel.Data.Parent, routerViewModel.Data);

							// Get route access point selected index
							if (selectedRouterBandIndex == -1 && !snapshotViewModel.RouterAccessPointSelectedIndices.TryGetValue(routerViewModel.Data.Id, out selectedRouterBandIndex))
							{
								selectedRouterBandIndex = 0;
							}

							// The dialog is given routerClone; once it closes, the live router's
							// values are compared with the clone's to find what was changed.
							predictiveRouterManagementViewModel = new PredictiveRouterManagementViewModel(this.Prototype, routerClone, false, selectedRouterBandIndex);
							predictiveRouterManagementViewModel.ManagementType = PredictiveRouterManagementType.Settings;
							// The settings type last used in either router dialog is restored
							// here, and saved again once the dialog is accepted.
							predictiveRouterManagementViewModel.SettingsViewModel.SettingsType = m_LastPredictiveRouterSettingsType;
							predictiveRouterManagementViewModel.SettingsViewModel.IsDefaultNameChanged = true;

							// Show window for change selected router.
							if (App.Navigator.Dialog<PredictiveRouterManagementWindow>(predictiveRouterManagementViewModel))
							{
								// Remember setting settings.
								var linearTags = predictiveRouterManagementViewModel.SettingsViewModel.AccessPoints.IndexOf(predictiveRouterManagementViewModel.SettingsViewModel.AccessPointCurrent);
								// IndexOf gives -1 when the current access point is not in the
								// list, and that is stored as 0. The key is the Id of the router
								// held by the settings view model.
								snapshotViewModel.RouterAccessPointSelectedIndices[predictiveRouterManagementViewModel.SettingsViewModel.Prototype.Id] = linearTags < 0 ? 0 : linearTags;
								m_LastPredictiveRouterSettingsType = predictiveRouterManagementViewModel.SettingsViewModel.SettingsType;

								// Add non-default antennas to the project.
								var customAntennas = routerClone.Bands.Select(o => o.Antenna).Where(o => o.IsDefault == false);
								// Non-default antennas on the clone's bands are offered to the
								// project through TryAddRevised before the history actions are
								// built.
								foreach (var customAntenna in customAntennas)
								{
									// ReSharper disable once PossibleNullReferenceException
									this.Prototype.TryAddRevised(customAntenna);
								}

								var actions = new List<IUndoRedoElement>();

								// Router-level changes are recorded only while the router can
								// still be found by Id in its snapshot. A model change also
								// records Alias and Height, even when those two are equal, so all
								// three are recorded together.
								if (routerViewModel.Data.Parent.TryGetRouter(routerViewModel.Data.Id, out var originalRouter))
								{
									if (routerViewModel.Data.Model != routerClone.Model)
									{
										actions.Add(UndoRedoElementHelper.ChangingRouterProperty(routerViewModel.Data.Parent, originalRouter, "Model", routerClone.Model));
									}

									if (routerViewModel.Data.Model != routerClone.Model || routerViewModel.Data.Alias != routerClone.Alias)
									{
										actions.Add(UndoRedoElementHelper.ChangingRouterProperty(routerViewModel.Data.Parent, originalRouter, "Alias", routerClone.Alias));
									}

									if (routerViewModel.Data.Model != routerClone.Model || routerViewModel.Data.Height != routerClone.Height)
									{
										actions.Add(UndoRedoElementHelper.ChangingRouterProperty(routerViewModel.Data.Parent, originalRouter, "Height", routerClone.Height));
									}
								}

								// Bands are matched by Id. A band on both routers gets one action
								// for each property that differs, and a band missing from the
								// clone gets a removal. The next loop adds clone bands whose Id is
								// not on the live router. For example, live bands 1 and 2 with
								// clone bands 2 and 3 give changes for 2, removal of 1 and
								// addition of 3.
								foreach (var band in routerViewModel.Data.Bands)
								{
									var modifiedBand = routerClone.Bands.FirstOrDefault(o => o.Id == band.Id);
									if (modifiedBand != null)
									{
										// Property actions also need the band to be found by Id
										// through the snapshot; if it is not, that band's changes
										// are skipped.
										if (routerViewModel.Data.Parent.TryGetBand(band.Id, out var origRouterBand))
										{
											if (band.Is24ChannelSideUpper != modifiedBand.Is24ChannelSideUpper)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Is24ChannelSideUpper", modifiedBand.Is24ChannelSideUpper));
											}

											if (band.IsChecked != modifiedBand.IsChecked)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "IsChecked", modifiedBand.IsChecked));
											}

											if (band.PhyTypes != modifiedBand.PhyTypes)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "PhyTypes", modifiedBand.PhyTypes));
											}

											if (band.Model != modifiedBand.Model)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Model", modifiedBand.Model));
											}

											if (band.Security != modifiedBand.Security)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Security", modifiedBand.Security));
											}

											if (band.Ssid != modifiedBand.Ssid)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Ssid", modifiedBand.Ssid));
											}

											if (band.Vendor != modifiedBand.Vendor)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Vendor", modifiedBand.Vendor));
											}

											if (band.Bssid != modifiedBand.Bssid)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Bssid", modifiedBand.Bssid));
											}

											if (band.Channel != modifiedBand.Channel)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Channel", modifiedBand.Channel));
											}

											if (band.ChannelWidth != modifiedBand.ChannelWidth)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "ChannelWidth", modifiedBand.ChannelWidth));
											}

											if (band.DefaultSsid != modifiedBand.DefaultSsid)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "DefaultSsid", modifiedBand.DefaultSsid));
											}

											if (band.TransmitPower != modifiedBand.TransmitPower)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "TransmitPower", modifiedBand.TransmitPower));
											}

											if (band.Antenna != modifiedBand.Antenna)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "Antenna", modifiedBand.Antenna));
											}

											if (band.VerticalAngle != modifiedBand.VerticalAngle)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "VerticalAngle", modifiedBand.VerticalAngle));
											}

											if (band.HorizontalAngle != modifiedBand.HorizontalAngle)
											{
												actions.Add(UndoRedoElementHelper.ChangingBandProperty(routerViewModel.Data.Parent, origRouterBand, "HorizontalAngle", modifiedBand.HorizontalAngle));
											}
										}
									}
									else
									{
										actions.Add(UndoRedoElementHelper.RemovingBand(routerViewModel.Data, band));
									}
								}

								foreach (var band in routerClone.Bands)
								{
									if (!routerViewModel.Data.Bands.Any(o => o.Id == band.Id))
									{
										// The added band is a new RouterBand, built from the
										// clone's band with the same Id and owned by the live
										// router.
										var modifiedBand = new RouterBand(routerViewModel.Data, band, band.Id);
										actions.Add(UndoRedoElementHelper.AddingBand(routerViewModel.Data, modifiedBand));
									}
								}

								// Analytics service needs to know if designer configured the router
								App.Analytics.AccessPointCreationEnd(
									routerClone.Model,
									routerClone.Bands.Any(o => o.Antenna.IsDefault && o.Antenna.DirectionType == 0),
									routerClone.Bands.Any(o => o.Antenna.IsDefault == false));

								// With no differences nothing is recorded: there is no history
								// entry, no recent-model update, no cache reset and no heatmap
								// rebuild.
								if (0 < actions.Count)
								{
									// Add current model to recently used models list if designer didn't use in wizard window.
									if (routerViewModel.Data.Model != routerClone.Model ||
										(predictiveRouterManagementViewModel.SettingsViewModel.Model.IsCustom && predictiveRouterManagementViewModel.SettingsViewModel.Model.IsPreset &&
										 !predictiveRouterManagementViewModel.SettingsViewModel.IsChangedBandsCount))
									{
										// The model goes to the recent list when it changed, or
										// when it is a custom preset and the band count was not
										// changed in the dialog.
										this.UpdatedRecentRouterModel(predictiveRouterManagementViewModel.SettingsViewModel.Model);
									}

									// Do undoable aggregate action
									snapshotViewModel.Prototype.History.Do(UndoRedoElementHelper.Aggregate(actions));

									// Reset heatmap cache after setting changed
									this.ResetHeatmapCacheForBuilding(((ZoneBase)ZoneCurrent.Prototype).Building);

									// The heatmap cache of the zone's building has just been
									// reset; a rebuild follows only on the Heatmap panel or in
									// preview mode.
									if (m_MapPanelType == MapPanelType.Heatmap || IsInPreviewHeatmapMode)
									{
										BuildHeatmap();
									}
								}
							}

							// Reached after the dialog closes, whether it was accepted or
							// cancelled, but not after the early returns above. It turns router
							// creation back on in the router tool.
							if (ZoneCurrent != null)
							{
								ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
							}
						}),
					new Cmd.Condition(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent?.SnapshotCurrent == null)
							{
								return false;
							}

							// Check selected router.
							return (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap) && (MapViewContextMenuElement is MapViewRouterElement || MapViewContextMenuElement is RouterBandViewModel);
						}));
			}
		}

		/// <summary>
		/// Adds a router at the point where the context menu was opened, on the Snapshot or Heatmap
		/// panel. The point is passed through the router tool's GetPointForCopiedRouter with the
		/// zoom navigator, then divided by the zone's MapScale to get the router center. For
		/// example, (200, 100) with MapScale 20 gives (10, 5).
		/// </summary>
		public ICommand AddedNewRouterMenuCommand
		{
			get
			{
				return Cmd.Create(
					new Cmd.Operation(
						delegate()
						{
							if (m_IsDisposed)
							{
								return;
							}

							if (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap)
							{
								// Get selected pointt.
								if (MapViewContextMenuElement is Point == false)
								{
									return;
								}

								if (ZoneCurrent?.SnapshotCurrent == null)
								{
									return;
								}

								// Creation goes ahead only when App.Features.RouterCreation allows
								// it for this project's sample flag. The begin event goes to
								// analytics only for non-sample projects.
								if (App.Features.RouterCreation(true, ((ProjectBase)this.Prototype).IsSample))
								{
									// Notify analytics about access point creation.
									if (((ProjectBase)this.Prototype).IsSample == false)
									{
										App.Analytics.AccessPointCreationBegin();
									}

									var routerLocation = (Point)MapViewContextMenuElement;
									routerLocation = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, routerLocation);

									var routerCenter = new Core.Heatmaps.Shapes.Point(
										routerLocation.X / ((ZoneBase)ZoneCurrent.Prototype).MapScale,
										routerLocation.Y / ((ZoneBase)ZoneCurrent.Prototype).MapScale);
									this.OpenRouterManagementWindowForAdding(routerCenter);
								}
							}
						}),
					new Cmd.Condition(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent?.SnapshotCurrent == null)
							{
								return false;
							}

							// Check selected point.
							return (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap) && MapViewContextMenuElement is Point;
						}));
			}
		}

		/// <summary>
		/// Adds a router like the menu command above, but without a clicked point: the position
		/// comes from the GetPointForCopiedRouter overload that takes only the navigator. It is
		/// enabled on the Snapshot and Heatmap panels whenever a current snapshot exists.
		/// </summary>
		public ICommand AddedNewRouterCommand
		{
			get
			{
				return Cmd.Create(
					new Cmd.Operation(
						delegate()
						{
							if (m_IsDisposed)
							{
								return;
							}

							if (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap)
							{
								if (ZoneCurrent?.SnapshotCurrent == null)
								{
									return;
								}

								if (App.Features.RouterCreation(true, ((ProjectBase)this.Prototype).IsSample))
								{
									// Notify analytics about access point creation.
									if (((ProjectBase)this.Prototype).IsSample == false)
									{
										App.Analytics.AccessPointCreationBegin();
									}

									// Place the new router at the position offered by the router tool.
									var routerLocation = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator);

									var routerCenter = new Core.Heatmaps.Shapes.Point(
										routerLocation.X / ((ZoneBase)ZoneCurrent.Prototype).MapScale,
										routerLocation.Y / ((ZoneBase)ZoneCurrent.Prototype).MapScale);
									this.OpenRouterManagementWindowForAdding(routerCenter);
								}
							}
						}),
					new Cmd.Condition(
						delegate()
						{
							// Check data.
							if (m_IsDisposed || ZoneCurrent?.SnapshotCurrent == null)
							{
								return false;
							}

							return m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap;
						}));
			}
		}

		/// <summary>
		///  Open router management window for adding new access point.
		/// </summary>
		/// <param name="routerCenter">Router center position.</param>
		private void OpenRouterManagementWindowForAdding(Core.Heatmaps.Shapes.Point routerCenter)
		{
			// Set parameters of new router.
			var snapshot = ZoneCurrent.SnapshotCurrent.Prototype;
			// The new Id is one more than the highest Id in the snapshot, or 1 when the snapshot
			// has no routers. With routers 2 and 5, the new one gets 6, so gaps left by removed
			// routers are not reused.
			var router = new Router(snapshot, snapshot.Routers.Count == 0 ? 1 : snapshot.Routers.Select(o => o.Id).Max() + 1);
			router.Position = routerCenter;
			router.Height = AppSettings.Default.RouterHeight;

			// Get route access point selected index.
			if (!ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices.TryGetValue(router.Id, out var selectedIndex))
			{
				selectedIndex = 0;
			}

			// Unlike the edit dialog, this one opens on the model list with HasChanges set. The
			// index is looked up under the new router's Id and falls back to 0 when none is
			// stored.
			var predictiveRouterManagementViewModel = new PredictiveRouterManagementViewModel(this.Prototype, router, true, selectedIndex);
			predictiveRouterManagementViewModel.ManagementType = PredictiveRouterManagementType.ModelList;
			predictiveRouterManagementViewModel.SettingsViewModel.SettingsType = m_LastPredictiveRouterSettingsType;
			predictiveRouterManagementViewModel.SettingsViewModel.HasChanges = true;

			// Show window for add new router.
			if (App.Navigator.Dialog<PredictiveRouterManagementWindow>(predictiveRouterManagementViewModel))
			{
				// Save selected index.
				var linearTags = predictiveRouterManagementViewModel.SettingsViewModel.AccessPoints.IndexOf(predictiveRouterManagementViewModel.SettingsViewModel.AccessPointCurrent);
				// The remembered index is keyed by the Id of the router the dialog returns, which
				// is the router added below.
				ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices[predictiveRouterManagementViewModel.SettingsViewModel.Prototype.Id] = linearTags < 0 ? 0 : linearTags;
				m_LastPredictiveRouterSettingsType = predictiveRouterManagementViewModel.SettingsViewModel.SettingsType;

				// Add new router.
				router = predictiveRouterManagementViewModel.SettingsViewModel.Prototype;

				// Add non-default antennas to the project.
				var customAntennas = router.Bands.Select(o => o.Antenna).Where(o => o.IsDefault == false);
				foreach (var customAntenna in customAntennas)
				{
					// ReSharper disable once PossibleNullReferenceException
					this.Prototype.TryAddRevised(customAntenna);
				}

				// Do undoable action.
				this.Prototype.ZoneCurrent.SnapshotCurrent.History.Do(UndoRedoElementHelper.AddingRouter(this.Prototype.ZoneCurrent.SnapshotCurrent, router));
				// The router added to history is the dialog's Prototype, not the one built at the
				// start of this method. It is selected with its current band after the history
				// entry is recorded.
				ZoneCurrent.SnapshotCurrent.SelectRouterAndBand(router, router.BandCurrent);
				// The end event goes to analytics only for non-sample projects, matching the begin
				// event sent by the adding commands.
				if (((ProjectBase)this.Prototype).IsSample == false)
				{
					// Analytics service needs to know if designer configured the router
					App.Analytics.AccessPointCreationEnd(
						router.Model,
						router.Bands.Any(o => o.Antenna.IsDefault && o.Antenna.DirectionType == 0),
						router.Bands.Any(o => o.Antenna.IsDefault == false));
				}

				// Add current model to recently used models list if designer didn't use in wizard window.
				if (predictiveRouterManagementViewModel.SettingsViewModel.Model.IsPreset == false || predictiveRouterManagementViewModel.SettingsViewModel.IsChangedBandsCount == false)
				{
					// Here the model is recorded unless it is a preset whose band count was
					// changed in the dialog.
					this.UpdatedRecentRouterModel(predictiveRouterManagementViewModel.SettingsViewModel.Model);
				}

				// As with removal, the two heatmap properties are re-raised and the heatmap is
				// rebuilt on the Heatmap panel or in preview mode.
				if (m_MapPanelType == MapPanelType.Heatmap || IsInPreviewHeatmapMode)
				{
					RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
					RaisePropertyChangedEvent("IsFastHeatmapVisible");
					BuildHeatmap();
				}
			}

			// Router creation is switched back on in the tool whether the dialog was accepted or
			// cancelled.
			if (ZoneCurrent != null)
			{
				ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
			}
		}

		/// <summary>
		/// Keeps two most-recent lists in AppSettings: presets by Name, and other models by Id as a
		/// string. An existing entry is removed and appended again, so the newest entry always ends
		/// up last. When 10 or more entries remain after that removal, the one at index 0 is
		/// dropped first. For example, 10 entries plus a new name drops the first entry and stays
		/// at 10, while 10 entries that already include the name only move it to the end.
		/// </summary>
		private void UpdatedRecentRouterModel(RouterModel model)
		{
			AppSettings.Default.BeginTransaction();
			if (model.IsPreset)
			{
				if (AppSettings.Default.RecentRouterPresets.Contains(model.Name))
				{
					AppSettings.Default.RecentRouterPresets.Remove(model.Name);
				}

				if (10 <= AppSettings.Default.RecentRouterPresets.Count)
				{
					AppSettings.Default.RecentRouterPresets.RemoveAt(0);
				}

				AppSettings.Default.RecentRouterPresets.Add(model.Name);
			}
			else
			{
				if (AppSettings.Default.RecentRouterModels.Contains(model.Id.ToString()))
				{
					AppSettings.Default.RecentRouterModels.Remove(model.Id.ToString());
				}

				if (10 <= AppSettings.Default.RecentRouterModels.Count)
				{
					AppSettings.Default.RecentRouterModels.RemoveAt(0);
				}

				AppSettings.Default.RecentRouterModels.Add(model.Id.ToString());
			}

			AppSettings.Default.Commit();
		}
		#endregion
	}
}
