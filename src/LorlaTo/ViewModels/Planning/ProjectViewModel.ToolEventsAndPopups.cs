/*
 * Keeps the zone view models in step with the project's zone list and handles the map tools'
 * context-menu, hover and popup events. Zone adds and removes in the model list are mirrored into
 * m_Zones, and moves in the UI collection are mirrored back into Prototype.Zones. Tool events fill
 * the context menu fields, the router height alert and two heatmap popups. Per-position values
 * come from the current snapshot through ray, raster or classic lookups, depending on preview mode
 * and settings. Most handlers read ZoneCurrent and its current snapshot, so they assume a zone is
 * selected.
 */
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.WiFi;
using LorlaTo.Resources.Strings;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

namespace LorlaTo.ViewModels.Planning
{
	/// <summary>
	/// conducts the Project required for the base and serves as the base on which heatmap's are rendered
	/// </summary>
	public partial class ProjectViewModel :
		ProjectBaseViewModel
	{
		/// <summary>
		/// Called when collection of Zones is changed
		/// </summary>
		private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
		{
			// Only events raised by a NotifyingList<ZoneBase> are handled. In each case only the
			// first entry of NewElements or OldElements is read, so a batch change is handled only
			// for its first element.
			if (sender is NotifyingList<ZoneBase>)
			{
				switch (args.Type)
				{
					case NotifyingCollectionChangeType.Add:
						{
							//If the user has clicked too quickly (if the user copies the Floor),
							// then the visualization panel can display the old results for performance purposes.
							if (!m_Zones.Any(o => o.Prototype == args.NewElements[0].Element))
							{
								// Before a new zone is added while the cutting heatmap is shown,
								// the current zone's pending cut is applied if its Apply command
								// can run.
								if (m_MapPanelType == MapPanelType.CuttingHeatmap && ZoneCurrent != null &&
								    ZoneCurrent.CuttingViewModel.ApplyCommand.CanExecute(null))
								{
									ZoneCurrent.CuttingViewModel.ApplyCommand.Execute(null);
								}

								// Marks the project as modified with a UTC timestamp before any
								// view model changes are made.
								Prototype.MarkAsChanged(DateTime.UtcNow);
								// Every band of every router in the added zone's snapshots gets
								// its Bssid reassigned from CheckBssid() before its view model is
								// built. The cast assumes each snapshot is a Snapshot.
								foreach (SnapshotBase snapshot in args.NewElements[0].Element.Snapshots)
								{
									foreach (Router router in ((Snapshot) snapshot).Routers)
									{
										foreach (RouterBand band in router.Bands)
										{
											band.Bssid = band.CheckBssid();
										}
									}
								}

								ZoneViewModel newInstance = new ZoneViewModel(this, args.NewElements[0].Element as Zone);
								// The same handler must be removed wherever the view model is
								// dropped, or the model keeps it alive.
								newInstance.PropertyChanged += ZoneViewModel_PropertyChanged;
								// The index is clamped to the list length so Insert cannot throw.
								// For example, index 5 with 3 view models inserts at position 3,
								// the end.
								m_Zones.Insert(Math.Min(args.NewElements[0].Index, m_Zones.Count), newInstance);

								// The new view model becomes current only when the model already
								// names this zone as its current zone.
								if (args.NewElements[0].Element == Prototype.ZoneCurrent)
								{
									ZoneCurrent = newInstance;
								}

								// Notifies every zone-dependent binding, because the zone count
								// and selector contents have changed.
								RaisePropertyChangedEvent(nameof(IsCreatedProject));
								RaisePropertyChangedEvent(nameof(IsProjectEmpty));
								RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
								RaisePropertyChangedEvent(nameof(BuildingSelectorItems));
								RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
							}
						}
						break;
					// A zone may already be missing from m_Zones, which is why a null lookup
					// result is skipped.
					case NotifyingCollectionChangeType.Remove:
						//If the user has clicked too quickly (if the user changes the Floor)
						//Then the Floor can be null
						ZoneViewModel zone =
							m_Zones.FirstOrDefault(o => o.Prototype == args.OldElements[0].Element);
						if (zone != null)
						{
							// This must be computed before the removal. It is true only when the
							// removed zone is not current but is in the same building as the
							// current zone, so the current floor's other-floor markers and heatmap
							// may show it.
							Boolean updated =
								ZoneCurrent != zone && ZoneCurrent?.Prototype.Building ==
								zone.Prototype.Building;

							Prototype.MarkAsChanged(DateTime.UtcNow);
							m_Zones.Remove(zone);
							// If the current zone was removed, the first remaining zone is
							// selected. If the list becomes empty, ZoneCurrent is cleared.
							if (m_Zones.Count > 0)
							{
								if (ZoneCurrent == zone)
								{
									ZoneCurrent = m_Zones[0];
								}
								else if (updated)
								{
									// The other-floor markers are refreshed whenever this branch
									// runs, but the heatmap is rebuilt only while the plain
									// heatmap panel is shown.
									UpdatedOtherFloorsMarkersElement();
									if (m_MapPanelType == MapPanelType.Heatmap)
									{
										BuildHeatmap();
									}
								}
							}
							else
							{
								ZoneCurrent = null;
							}

							RaisePropertyChangedEvent(nameof(IsCreatedProject));
							RaisePropertyChangedEvent(nameof(IsProjectEmpty));
							RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
							RaisePropertyChangedEvent(nameof(BuildingSelectorItems));
							RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
						}
						break;
				}
			}
		}

		/// <summary>
		/// Called when collection ObserverableCollection of Zones is changed for UI
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="args">NotifyCollection Event Args</param>
		private void UiZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Only Move actions are handled here. The same old and new indices are applied to
			// Prototype.Zones, so the model order matches the order shown in the UI.
			if (sender is ObservableCollection<ZoneViewModel> && args.Action == NotifyCollectionChangedAction.Move)
			{
				Prototype.Zones.Move(args.OldStartingIndex, args.NewStartingIndex);
				Prototype.MarkAsChanged(DateTime.UtcNow);
				RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
				RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
			}
		}

		/// <summary>
		/// Handles the Map View Wall Control's Open System Context Menu event
		/// </summary>
		/// <param name="sender">MapViewWallTool</param>
		/// <param name="args">EventArgs.Empty</param>
		private void MapViewWallTool_OpenContextMenu(object sender, EventArgs args)
		{
			if (sender is MapViewWallTool tool)
			{
				// A menu opens only when the tool has a click origin and a current snapshot
				// exists.
				if (tool != null && tool.OriginPosition.HasValue && ZoneCurrent?.SnapshotCurrent != null)
				{
					// The click position is converted through the navigator, and the menu is shown
					// at the converted coordinates.
					MapViewContextMenuPosition =
						ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(
							tool.OriginPosition.Value);

					// With no wall under the cursor, the menu element is the raw origin point
					// rather than a wall.
					if (tool.HoveredWallElements == null || tool.HoveredWallElements.Count == 0)
					{
						MapViewContextMenuElement = tool.OriginPosition;
					}
					else
					{
						// A joint type is worked out only when exactly one wall is hovered. With
						// two or more walls it stays None.
						JointType jointType = JointType.None;

						if (tool.HoveredWallElements.Count == 1)
						{
							MapViewWallElement wallElement =
								tool.HoveredWallElements.FirstOrDefault();

							// Recomputes the same converted point as MapViewContextMenuPosition,
							// which is used to test the wall's end markers.
							Point target = ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(tool.OriginPosition.Value);

							// Need to determine Start and End Walls (Blue Circles)
							if (wallElement.ContainsStartPoint(target))
							{
								jointType = JointType.Start;
							}
							else if (wallElement.ContainsEndPoint(target))
							{
								jointType = JointType.End;
							}
						}

						// The menu element is a tuple of the hovered walls and the joint type.
						// Consumers must unpack this tuple, which has a different shape from the
						// Point used above.
						MapViewContextMenuElement =
							(tool.HoveredWallElements, jointType);
					}

					IsMapViewContextMenuVisible = true;
					RaisePropertyChangedEvent(nameof(IsHoveredMapViewElement));
					RaisePropertyChangedEvent(nameof(IsUnjoinOnlyOnePointWallElement));
				}
			}
		}

		/// <summary>
		/// Handles the Map View Router Control's Open System Context Menu event
		/// </summary>
		/// <param name="sender">MapViewRouterTool</param>
		/// <param name="args">EventArgs.Empty</param>
		private void MapViewRouterTool_OpenContextMenu(object sender, EventArgs args)
		{
			if (sender is MapViewRouterTool tool)
			{
				// The router and visualization tools share one menu routine, fed with the tool's
				// hovered router and the planning markers.
				HandleMapViewToolContextMenu(tool.OriginPosition, tool.HoveredRouterElement,
					tool.PlanningElement.MarkersElement.Markers);
			}
		}

		/// <summary>
		/// Handles the Map View Router Control's Origin Position Changed event
		/// </summary>
		/// <param name="sender">MapViewRouterTool</param>
		/// <param name="args">EventArgs.Empty</param>
		private void MapViewRouterTool_OriginPositionChanged(object sender, EventArgs args)
		{
			if (sender is MapViewRouterTool tool)
			{
				Point? origin = tool.OriginPosition;
				MapViewVisualizationElement visualization = tool.PlanningElement.VisualizationElement;
				if (visualization != null)
				{
					WgPack parametersForPoint;
					// Hover values are looked up only in preview heatmap mode, when the point lies
					// inside the heatmap region and the snapshot returns ray values. In every
					// other case null is passed on, and the tree then shows NoValue for each
					// checked group.
					if (IsInPreviewHeatmapMode && origin.HasValue &&
					    visualization.HeatmapRegion.FillContains(origin.Value) &&
					    ZoneCurrent.SnapshotCurrent.Prototype.TryGetRaysValuesForPosition(new Core.Heatmaps.Shapes.Point(origin.Value.X, origin.Value.Y),
						    out parametersForPoint))
					{
					}
					else
					{
						parametersForPoint = null;
					}

					UpdateTreeViewValues(parametersForPoint);
					UpdateMapRssiLegendParameters(parametersForPoint);
				}

				// The height alert applies only to a hovered router marked as above floor height
				// that has a router view model in the current snapshot.
				bool isVisible = false;
				if (origin.HasValue)
				{
					MapViewRouterElement routerElement = tool.HoveredRouterElement;
					if (routerElement != null && routerElement.IsAboveFloorHeight &&
					    ZoneCurrent.SnapshotCurrent.TryGetRouterViewModel(routerElement, out RouterViewModel router))
					{
						isVisible = true;
						// Content is rebuilt only while the popup is closed, so an alert that is
						// already open keeps its first values.
						if (!m_PopupRouterHeightAlert.IsOpen)
						{
							m_PopupRouterHeightAlert.ContentViewModel = GetPopupRouterHeightAlertViewModel(ZoneCurrent.Prototype.Height, router.Data.Height);
						}
					}
				}

				// When the origin is null, IsOpen is left as it was, so losing the pointer does
				// not close the alert. With an origin but no qualifying router, the alert is
				// closed.
				if (isVisible || origin.HasValue)
				{
					m_PopupRouterHeightAlert.IsOpen = isVisible;
				}
			}
		}

		/// <summary>
		/// Handles the Map View Visualization Control's Open System Context Menu event
		/// </summary>
		/// <param name="sender">MapViewVisualizationTool</param>
		/// <param name="args">EventArgs.Empty</param>
		private void MapViewVisualizationTool_OpenContextMenu(object sender, EventArgs args)
		{
			if (sender is MapViewVisualizationTool tool)
			{
				HandleMapViewToolContextMenu(tool.OriginPosition, tool.HoveredRouterElement,
					tool.PlanningElement.MarkersElement.Markers);
			}
		}

		/// <summary>
		/// Shared context-menu logic for the router and visualization tools. It resolves the menu
		/// element and whether the click misses every current-floor marker while the floor overlap
		/// panel is active.
		/// </summary>
		private void HandleMapViewToolContextMenu(Point? originPosition, Object hoveredElement, IEnumerable<MapViewElement> elements)
		{
			// Any height alert is closed first so it does not overlap the menu.
			m_PopupRouterHeightAlert.IsOpen = false;
			if (originPosition.HasValue)
			{
				if (ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator != null)
				{
					Point target =
						ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(
							originPosition.Value);

					List<MapViewRouterElement> markersOfOtherFloors = ZoneCurrent.MapViewPlanningElement.MarkersElement.OtherFloorsMarkers;
					// Markers drawn for other floors are not treated as hovered, so the menu falls
					// back to the clicked point.
					if (hoveredElement is MapViewRouterElement routerElement &&
					    markersOfOtherFloors != null && markersOfOtherFloors.Contains(routerElement))
					{
						hoveredElement = null;
					}

					MapViewContextMenuPosition = target;
					MapViewContextMenuElement = hoveredElement ?? originPosition.Value;

					// The hit test differs by panel. In heatmap mode it uses the bounds of each
					// access point element, and otherwise it uses the router element itself.
					// Either way, only elements whose router belongs to the current snapshot count
					// as hits. If there are no elements, All returns true.
					if (m_MapPanelType == MapPanelType.Heatmap)
					{
						IsMapViewOfOverlapAndHoveredNotRouter =
							elements.OfType<MapViewRouterElement>()
								.SelectMany(element => element.AccessPointElements.Elements.OfType<MapViewAccessPointElement>())
								.All(element => !element.Bounds.Contains(target) ||
								                !element.Parent.Router.Parent.Equals(ZoneCurrent.SnapshotCurrent.Prototype)) &&
							BuildingAndZoneListViewModel.InfoPanelTypeCurrent == PredictiveInfoPanelType.FloorOverlapInfo;
					}
					else
					{
						IsMapViewOfOverlapAndHoveredNotRouter = elements.OfType<MapViewRouterElement>()
							.All(element => !element.Contains(target) ||
							                !element.Router.Parent.Equals(
								                ZoneCurrent.SnapshotCurrent.Prototype)) &&
							BuildingAndZoneListViewModel.InfoPanelTypeCurrent == PredictiveInfoPanelType.FloorOverlapInfo;
					}

					IsMapViewContextMenuVisible = true;
					RaisePropertyChangedEvent(nameof(IsHoveredMapViewElement));
				}
			}
		}

		/// <summary>
		/// Only the heatmap and cutting heatmap panels react. If the current snapshot has no
		/// routers left, the view falls back to the snapshot panel; otherwise the hint parameters
		/// are refreshed. ZoneCurrent and its snapshot are read without null checks.
		/// </summary>
		public void UpdateAfterSelectedRouterChange()
		{
			switch (m_MapPanelType)
			{
				case MapPanelType.Heatmap:
				case MapPanelType.CuttingHeatmap:
				{
					if (ZoneCurrent.SnapshotCurrent.Prototype.IsExistsRouters)
					{
						UpdateHintParameters();
					}
					else
					{
						TryChangeMapPanelType(MapPanelType.Snapshot, false);
					}
				}
					break;
			}
		}

		/// <summary>
		/// Applying a cut and cancelling one both return to the plain heatmap panel.
		/// </summary>
		private void CuttingViewModel_Applied(object sender, EventArgs args)
		{
			TryChangeMapPanelType(MapPanelType.Heatmap, false);
		}

		private void CuttingViewModel_Cancelled(object sender,
			EventArgs args)
		{
			TryChangeMapPanelType(MapPanelType.Heatmap, false);
		}

		/// <summary>
		/// Handles the Map Visualization control's Open Popup event
		/// </summary>
		/// <param name="sender">MapViewVisualizationTool</param>
		/// <param name="args">EventArgs.Empty</param>
		private void MapViewVisualizationTool_OpenPopup(object sender, EventArgs args)
		{
			if (sender is MapViewVisualizationTool tool)
			{
				//Something went wrongly and is untraceable. In this case, we need to hide an alert popup.
				m_PopupRouterHeightAlert.IsOpen = false;
				// Hit testing uses the origin that may lie outside the map. The per-position
				// heatmap popup below needs the regular OriginPosition instead.
				if (tool.OriginPositionOutsideMapAllowed.HasValue)
				{
					// Collects every checked band from all router markers under the converted
					// point, in hit-test order.
					List<RouterBandViewModel> bands = new List<RouterBandViewModel>();
					Point target = ZoneCurrent.SnapshotCurrent.Bundle.Navigator.GetTargetCoords(
						tool.OriginPositionOutsideMapAllowed.Value);
					foreach (MapViewRouterElement element in
						ZoneCurrent.MapViewPlanningElement.MarkersElement.HitTest(target))
					{
						if (TryGetRouterViewModel(element, out RouterViewModel routerViewModel))
						{
							foreach (RouterBandViewModel band in routerViewModel.Bands)
							{
								if (band.IsChecked)
								{
									bands.Add(band);
								}
							}
						}
					}

					// If any band was found, the access point popup opens at the point and the
					// first collected band and its router become selected in the snapshot.
					if (0 < bands.Count)
					{
						PredictiveAccessPointPopupViewModel popupContent =
							new PredictiveAccessPointPopupViewModel(bands, ZoneCurrent.SnapshotCurrent);
						m_PopupHeatmapAccessPoints.ContentViewModel = popupContent;
						m_PopupHeatmapAccessPoints.Location = target;
						m_PopupHeatmapAccessPoints.IsOpen = true;

						ZoneCurrent.SnapshotCurrent.SelectRouterAndBand(bands[0].Data.Parent,
							bands[0].Data);
					}
					else if (tool.OriginPosition.HasValue && tool.PlanningElement.VisualizationElement != null)
					{
						// Without hit bands, a click with a regular origin on a visualized map
						// opens the position popup for the visualization type stored in settings.
						OpenPopupHeatmapPosition(tool, AppSettings.Default.PredictiveVisualizationTypeCurrent);
						//Open popup Heatmap
					}
				}
			}
		}

		private void OpenPopupHeatmapPosition(MapViewVisualizationTool tool, VisualizationType type)
		{
			// The snapshot is taken from the model's current zone, while OpenPopup positions the
			// popup through the view model's current zone.
			Snapshot snapshot = this.Prototype.ZoneCurrent.SnapshotCurrent;
			Core.Heatmaps.Shapes.Point point = new Core.Heatmaps.Shapes.Point(tool.OriginPosition.Value.X, tool.OriginPosition.Value.Y);
			AccessPointParameterType param;
			List<PopupHeatmapPositionElementViewModel> list = new List<PopupHeatmapPositionElementViewModel>();

			// When no access point in the building is checked, the popup shows a single
			// no-networks row and no lookup is done.
			if (!snapshot.IsAnyAccessPointInBuildingChecked)
			{
				PopupHeatmapPositionElementViewModel popupHeatmapPositionElement = new PopupHeatmapPositionElementViewModel();
				popupHeatmapPositionElement.Name = Doc.Text_PopupNoNetworks;
				list.Add(popupHeatmapPositionElement);

				this.OpenPopup(tool, list, type);

				return;
			}

			WgPack description;
			// Preview mode uses ray values. Otherwise the raster or classic lookup is chosen by
			// the IsRasterMethodEnabled setting. A failed lookup leaves description null, and then
			// no popup opens.
			if (IsInPreviewHeatmapMode)
			{
				if (!snapshot.TryGetRaysValuesForPosition(point, out description))
				{
					description = null;
				}
			}
			else
			{
				if (AppSettings.Default.IsRasterMethodEnabled)
				{
					if (!snapshot.TryGetRasterValuesForPosition(point, out description))
					{
						description = null;
					}
				}
				else
				{
					if (!snapshot.TryGetClassicValuesForPosition(point, out description))
					{
						description = null;
					}
				}
			}

			if (description != null)
			{
				param = VisualizationTypeHelpers.GetParameterType(type);
				// The legend start, when present, gives the threshold below which rows are greyed
				// out.
				var min = BasePainter.GetPopupThresholdMin(type, this.VisualizationParameters?.Legend?.Begin);

				list.AddRange(this.GetPopupHeatmapPositionElementViewModels(snapshot, description, type, param, min));

				// Rows are also added for every other floor of the building that has a current
				// snapshot. These rows reuse the same value pack, looked up by each band's Bssid.
				if (snapshot.Parent.Building != null)
				{
					foreach (Zone zone in snapshot.Parent.Building.Floors)
					{
						if (zone.SnapshotCurrent != snapshot && zone.SnapshotCurrent != null)
						{
							list.AddRange(this.GetPopupHeatmapPositionElementViewModels(zone.SnapshotCurrent, description, type, param, min));
						}
					}
				}

				this.OpenPopup(tool, list, type);
			}
		}

		private void OpenPopup(MapViewVisualizationTool tool, List<PopupHeatmapPositionElementViewModel> list,
			VisualizationType type)
		{
			var popupContent = new PopupHeatmapPositionViewModel(VisualizationTypeUtils.Format(type), list);

			m_PopupHeatmapPosition.ContentViewModel = popupContent;
			m_PopupHeatmapPosition.Location = ZoneCurrent.SnapshotCurrent.Bundle.Navigator.GetTargetCoords(
				tool.OriginPosition.Value);
			m_PopupHeatmapPosition.IsOpen = true;
		}

		private List<PopupHeatmapPositionElementViewModel> GetPopupHeatmapPositionElementViewModels(Snapshot snapshot, WgPack description,
			VisualizationType type, AccessPointParameterType param, Double min)
		{
			List<PopupHeatmapPositionElementViewModel> list = new List<PopupHeatmapPositionElementViewModel>();

			foreach (var router in snapshot.Routers)
			{
				foreach (var band in router.Bands)
				{
					// A band is skipped if it is unchecked or if the pack has no value of the
					// requested parameter for its Bssid.
					if (band.IsChecked && description[band.Bssid].TryGetParameterValue(param, out double value))
					{
						String stringValue;
						switch (type)
						{
							case VisualizationType.BandCoverage:
								stringValue = $"{BandTypeHelpers.Format(band.Type, Doc.GHz)} ({band.ChannelStruct.GetChannelFormatted()})";
								break;
							case VisualizationType.PhyCoverage:
								stringValue = PhyTypeHelpers.Format(band.PhyTypes, Doc.NoValue);
								break;
							default:
								stringValue = AccessPointParameters.GetFormattedParameterValue(param, value, true);
								break;
						}

						// The sort key depends on the visualization type. Band coverage sorts by
						// the band type's integer value, PHY coverage gives every row 1, and other
						// types sort by the raw value.
						Double orderValue;
						switch (type)
						{
							case VisualizationType.BandCoverage:
								orderValue = (int)band.Type;
								break;
							case VisualizationType.PhyCoverage:
								orderValue = 1;
								break;
							default:
								orderValue = value;
								break;
						}

						PopupHeatmapPositionElementViewModel popupHeatmapPositionElement =
							new PopupHeatmapPositionElementViewModel();
						popupHeatmapPositionElement.Name = band.Ssid;
						popupHeatmapPositionElement.Value = stringValue;
						popupHeatmapPositionElement.Order = orderValue;
						// A row is greyed out when its raw value is below the threshold. For
						// example, with a threshold of -80, a value of -85 is greyed out and -75
						// is not.
						popupHeatmapPositionElement.IsGrayedOut = value < min;
						list.Add(popupHeatmapPositionElement);
					}
				}
			}

			// Sorts in descending order. List.Sort is not stable, so rows with equal keys, such as
			// every PHY coverage row, can appear in any order.
			list.Sort((x, y) => y.Order.CompareTo(x.Order));

			return list;
		}

		private void UpdateTreeViewValues(WgPack weight)
		{
			// The parameter shown in the tree follows the visualization type stored in settings,
			// not the popup's type argument.
			AccessPointParameterType type =
				VisualizationTypeHelpers.GetParameterType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
			foreach (var accessPointGroup in this.AccessPointListViewModel.GetCheckedAccessPointGroupElements())
			{
				if (weight != null)
				{
					// The shown value is rounded with Math.Round before formatting, which rounds
					// halves to even. For example, -67.4 becomes -67 and -66.5 becomes -66.
					accessPointGroup.Value = weight[accessPointGroup.Prototype.Bssid].TryGetParameterValue(type, out double value)
						? AccessPointParameters.GetFormattedParameterValue(type, Math.Round(value), false)
						: Doc.NoValue;
				}
				else
				{
					accessPointGroup.Value = Doc.NoValue;
				}

				// The RSSI class is taken from the RSSI value whatever parameter is displayed;
				// with no pack or no RSSI it is Weak.
				if (weight != null && weight[accessPointGroup.Prototype.Bssid].TryGetParameterValue(
					    AccessPointParameterType.Rssi, out double rssi))
				{
					accessPointGroup.RssiType = RssiTypeHelpers.GetRssiType(rssi);
				}
				else
				{
					accessPointGroup.RssiType = RssiType.Weak;
				}
			}
		}
	}
}
