/*
 * Backs a property panel for the current wall selection by turning wall and ruler geometry into
 * editable strings and parsing edited strings back. It takes the walls from m_Walls and the map,
 * tool mode and undo history from the parent ZoneViewModel. Each setter follows the same path: it
 * throws once disposed, and on empty or unparsable text it raises PropertyChanged so the field
 * re-reads the current value. Otherwise it converts the text with ConvertSmallerMapUnitsToOrigin,
 * clamps it, collects IUndoRedoElement operations including joint updates of connected walls, and
 * runs them as one aggregated History.Do step. Whenever the flag m_IsSavingIsChangeValue is set,
 * any clamp or rejection also sets m_IsChangingValue, so callers can tell that the entered value
 * was corrected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

using BaseFramework.Modeling.Restoration;

using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.ViewModels.Planning
{
	/// <summary>
	///     <para><see langword="class"/> <b>WallsCollectionViewModel</b>.</para>
	/// </summary>
	public partial class WallsCollectionViewModel : BaseFramework.ViewModels.ViewModel, IDisposable
	{
		#region Constants

		/// <summary>
		/// Min thickness=0.01
		/// </summary>
		public const float MIN_THICKNESS = 0.01f;

		/// <summary>
		/// Max thickness=10
		/// </summary>
		public const float MAX_THICKNESS = 10f;

		/// <summary>
		/// Tolerance for the point-on-segment check of the End joint during overlap detection.
		/// </summary>
		private const double OVERLAP_ENDPOINT_ON_SEGMENT_TOLERANCE = 5.0;

		#endregion Constants

		#region Private Variables

		/// <summary>
		/// Was disposed?
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// The parent of this view model
		/// </summary>
		private ZoneViewModel m_Parent;

		/// <summary>
		/// The wall view model
		/// </summary>
		private readonly List<WallViewModel> m_Walls;

		/// <summary>
		/// Material list
		/// </summary>
		private MaterialListViewModel m_MaterialList;

		/// <summary>
		/// Colors
		/// </summary>
		private readonly List<Color> m_Colors;

		/// <summary>
		/// True - something was changed, false - nothing was changed. When Escape or X are pressed the active form must be closed
		/// </summary>
		private bool m_HasChanges;

		/// <summary>
		/// Indicates if an entered value had to be corrected
		/// </summary>
		private bool m_IsChangingValue;

		/// <summary>
		/// Indicates if value is being saved
		/// </summary>
		private bool m_IsSavingIsChangeValue;

		#endregion Private Variables

		#region Public Properties

		/// <summary>
		/// Gets the walls.
		/// </summary>
		public List<WallViewModel> Walls => m_Walls;

		/// <summary>
		/// True - something was changed, false - nothing was changed. When Escape or X are pressed the active form must be closed
		/// </summary>
		public bool HasChanges
		{
			get
			{
				return m_HasChanges;
			}

			set
			{
				// Notifies only on a real change, so setting HasChanges to true after every edit
				// raises the event just once.
				if (m_HasChanges != value)
				{
					m_HasChanges = value;
					this.RaisePropertyChangedEvent(nameof(this.HasChanges));
				}
			}
		}

		/// <summary>
		/// Indicates if an entered value had to be corrected
		/// </summary>
		public bool IsChangingValue
		{
			get
			{
				return m_IsChangingValue;
			}

			set
			{
				// Stores the flag without raising PropertyChanged; setters read and write the
				// backing field directly.
				m_IsChangingValue = value;
			}
		}

		/// <summary>
		/// Indicates if value is being saved
		/// </summary>
		public bool IsSavingIsChangeValue
		{
			get
			{
				return m_IsSavingIsChangeValue;
			}

			set
			{
				m_IsSavingIsChangeValue = value;
			}
		}


		#endregion Public Properties

		#region Public Properties = PropertyGridLIst View Model

		/// <summary>
		/// Name is constant (for all walls)
		/// </summary>
		public string Name
		{
			get
			{
				// No selection shows a placeholder, one wall shows its own name, and any larger
				// selection shows a shared multiple-selection text.
				switch (m_Walls.Count)
				{
					case 0:
						return LorlaTo.Resources.Strings.Doc.Text_NoSelectedWalls;

					case 1:
						return m_Walls.First().Data.Name;

					default:
						return LorlaTo.Resources.Strings.Doc.Text_MultipleSelectionWalls;
				}
			}
		}

		/// <summary>
		/// Length of wall/multiple walls. If walls has different length, the property is readonly. If m_Walls.Count == 0 the property is readonly
		/// </summary>
		public string Length
		{
			get
			{
				// In ruler mode the length comes from the ruler element instead of the selection:
				// its length is divided by MapScale, then converted for display. Without a ruler
				// element it shows "-".
				if (this.m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Ruler)
				{
					return this.m_Parent?.MapViewRulerTool.RulerElement != null
							   ? (ConvertMapUnitsToSmaller(m_Parent.MapViewRulerTool.RulerElement.Length / this.m_Parent.Prototype.MapScale))
							   .ToString(CultureInfo.CurrentCulture)
							   : @"-";
				}

				// Only a single selected wall has a displayed length; any other count shows "-".
				return this.m_Walls.Count == 1 ? ConvertMapUnitsToSmaller(this.m_Walls.First().MapViewElement.Length / this.m_Parent.Prototype.MapScale).ToString(CultureInfo.CurrentCulture) : @"-";
			}

			set
			{
				#region Initial checking

				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				// Re-raising PropertyChanged makes the bound field read the getter again, so a
				// cleared field snaps back to the current length.
				if (string.IsNullOrEmpty(value))
				{
					this.RaisePropertyChangedEvent(nameof(this.Length));
					return;
				}

				double lengthValue;
				// Only AllowDecimalPoint is allowed, so a leading minus sign fails parsing and
				// negative lengths are rejected the same way as garbage text.
				if (!double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out lengthValue) || (double.IsNaN(lengthValue) || double.IsInfinity(lengthValue)))
				{
					this.RaisePropertyChangedEvent(nameof(this.Length));
					return;
				}

				lengthValue = ConvertSmallerMapUnitsToOrigin(lengthValue);

				#endregion Initial checking

				#region Do

				// IsLength limits editing to one straight wall that belongs to the prototype, so
				// First() below always has an element.
				if (this.IsLength)
				{
					var wall = m_Walls.First();
					var mapViewElement = wall.MapViewElement;
					// Lengths below 0.05 are raised to 0.05; for example an entered length that
					// converts to 0.01 becomes 0.05 and counts as a correction.
					if (lengthValue < 0.05)
					{
						lengthValue = 0.05;
						if(m_IsSavingIsChangeValue) m_IsChangingValue = true;
					}

					// Nothing is recorded when the new length matches the element's current
					// length.
					if (lengthValue / this.m_Parent.Prototype.MapScale != mapViewElement.Length)
					{
						List<IUndoRedoElement> operations = new List<IUndoRedoElement>();
						// The new End keeps the wall's angle and Begin: End = Begin + L·(cos θ,
						// sin θ). For example Begin (2, 3), L = 4 and θ = 0 give End (6, 3).
						double wallAngle = mapViewElement.Angle;

						var c = new Core.Heatmaps.Shapes.Point(
							wall.Data.Begin.X + lengthValue * Math.Cos(wallAngle),
							wall.Data.Begin.Y + lengthValue * Math.Sin(wallAngle));

						// CheckContainsMapPoint receives c by ref and may move it; a false result
						// is treated as a correction of the entered length.
						if (!CheckContainsMapPoint(ref c, wall.Data.Begin) && m_IsSavingIsChangeValue) m_IsChangingValue = true;
						// The End change is queued first so that the joint operations appended by
						// UpdateWallJoints follow it inside the same aggregate.
						operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "End", c));
						// The wall change and all joint changes run as one History step, so a
						// single undo restores them together.
						if (UpdateWallJoints(mapViewElement, JointType.End, c, operations) && 0 < operations.Count)
						{
							this.m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(operations));
							this.HasChanges = true;
						}
						else
						{
							// When the joint update fails, the queued operations are dropped and
							// the field is refreshed to show the unchanged length.
							if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
							this.RaisePropertyChangedEvent(nameof(this.Length));
						}
					}
				}

				#endregion Do
			}
		}


		/// <summary>
		/// Indicates if value for wall length can be entered
		/// </summary>
		public bool IsLength
		{
			get
			{
				// Bent walls of type Wall are excluded, because the setter rebuilds End along a
				// straight line from Begin.
				if (m_Walls.Count == 1)
				{
					var wallData = this.m_Walls.FirstOrDefault();
					if (wallData != null && (this.m_Parent?.Prototype.Walls.Contains(wallData.Data) ?? false))
					{
						return wallData.Data.Type != (int)WallElementType.Wall || wallData.Data.Bend == 0;
					}
				}

				return false;
			}
		}


		/// <summary>
		/// Thickness of wall/multiple walls. If walls has different thickness, the property is readonly. If m_Walls.Count== 0, property returns Default wall width according to wall mode from WallToolModeType . Ruler can't be set
		/// </summary>
		public string Thickness
		{
			get
			{
				double width;
				// With no selection the field shows the default width for the tool's current
				// element type, which is what new walls would get.
				if (m_Walls.Count == 0)
				{
					width = Painter.GetDefaultDrawingElementWidth((int) m_Parent.MapViewWallTool.GetWallElementType());
				}
				else
				{
					width = this.m_Walls.First().Data.Width;
					// Mixed widths collapse to 0, which the return below shows as an empty field.
					if (this.m_Walls.Any(o => o.Data.Width != width))
					{
						width = 0;
					}
				}

				// Ruler mode always shows "-", whatever the selection holds.
				if (this.m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Ruler)
				{
					return @"-";
				}
				else
				{
					return (width == 0 ? string.Empty : ConvertMapUnitsToSmaller(width).ToString(CultureInfo.CurrentCulture));
				}

			}

			set
			{
				#region Initial checking

				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				if (string.IsNullOrEmpty(value))
				{
					this.RaisePropertyChangedEvent(nameof(this.Thickness));
					return;
				}

				double thicknessValue;
				// As in Length, only a decimal point is allowed, so negative thickness text is
				// rejected before clamping.
				if (!double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out thicknessValue) || (double.IsNaN(thicknessValue) || double.IsInfinity(thicknessValue)))
				{
					this.RaisePropertyChangedEvent(nameof(this.Thickness));
					return;
				}

				thicknessValue = ConvertSmallerMapUnitsToOrigin(thicknessValue);

				#endregion Initial checking

				#region Do

				var valueB = thicknessValue;
				// Clamps into [MIN_THICKNESS, MAX_THICKNESS]; for example 25 becomes 10 and 0.001
				// becomes 0.01, and either counts as a correction.
				thicknessValue = Math.Max(MIN_THICKNESS, Math.Min(thicknessValue, MAX_THICKNESS));
				if (m_IsSavingIsChangeValue && valueB != thicknessValue) m_IsChangingValue = true;

				// Without a selection only the tool's default width for the current element type
				// changes.
				if (this.m_Walls.Count == 0)
				{
					this.SetDefaultElementWidth(this.m_Parent.MapViewWallTool.GetWallElementType(), thicknessValue);
				}
				else if (0 < this.m_Walls.Count && (this.m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Wall || this.m_Parent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.WallSquare))
				{
					foreach (var wall in this.m_Walls)
					{
						wall.Data.Width = (float)thicknessValue;
						// When IsCheckedBend returns false for the new thickness, its newBend
						// replaces the wall's bend.
						if (!IsCheckedBend(wall.Data.Bend, wall.Data.Begin, wall.Data.End, thicknessValue, out var newBend))
						{
							wall.Data.Bend = newBend;
						}

						// Each edited wall also updates the default width for its element type, so
						// the next wall of that type is drawn with it.
						this.SetDefaultElementWidth(wall.MapViewElement.Type, thicknessValue);
					}
				}
				else if (0 < this.m_Walls.Count)
				{
					// In every other mode changes go through History, and only walls whose width
					// actually differs produce operations.
					List<IUndoRedoElement> operations = new List<IUndoRedoElement>();
					foreach (var wall in this.m_Walls)
					{
						if (thicknessValue != wall.Data.Width)
						{
							operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Width", (float)thicknessValue));
							if (!IsCheckedBend(wall.Data.Bend, wall.Data.Begin, wall.Data.End, thicknessValue, out var newBend))
							{
								operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Bend", (float)newBend));
							}
						}

						this.SetDefaultElementWidth(wall.MapViewElement.Type, thicknessValue);
					}

					// All width and bend changes become one aggregated undo step; when no wall
					// differed, nothing is recorded.
					if (0 < operations.Count)
					{
						this.m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(operations));
						this.HasChanges = true;
					}
				}

				#endregion Do
			}
		}


		/// <summary>
		/// Indicates if value for wall thickness can be entered. When WallToolModeType == Ruler, it will returns false.
		/// </summary>
		public bool IsThickness
		{
			get
			{
				// Any selection makes thickness editable. Without a selection it is editable only
				// in the drawing modes, where it sets the default width.
				bool res = this.m_Walls.Count > 0;
				if (!res)
				{
					switch (this.m_Parent?.MapViewWallToolModeType)
					{
						case MapViewWallToolModeType.WallSquare:
						case MapViewWallToolModeType.Wall:
							res = true;
							break;
					}
				}

				return res;
			}
		}


		/// <summary>
		/// Horizontal center position of the selected walls in MAP units, or of the ruler when MapViewWallToolModeType is "Ruler".
		/// Returns "-" when there is nothing to measure.
		/// </summary>
		public string PositionX
		{
			get
			{
				double? res;
				// In ruler mode the position is the midpoint of the ruler's start and end points,
				// scaled by MapScale.
				if (this.m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Ruler)
				{
					MapViewRulerElement rulerElement = this.m_Parent.MapViewRulerTool.RulerElement;
					res = rulerElement != null ? (rulerElement.StartPoint.X + rulerElement.EndPoint.X) / 2 / this.m_Parent.Prototype.MapScale : (double?)null;
				}
				else
				{
					// Otherwise the group selection's PositionX is used, so a multi-wall selection
					// shows one shared value.
					res = this.m_Walls.Count == 0 ? (double?)null : this.m_Parent.MapViewWallTool.GroupSelectedElement.PositionX / this.m_Parent.Prototype.MapScale;
				}

				return !res.HasValue ? "-" : ConvertMapUnitsToSmaller(res.Value).ToString(CultureInfo.CurrentCulture);
			}

			set
			{
				#region Initial checking

				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				// Empty or unparsable text skips the move and falls through to the PropertyChanged
				// raise at the end.
				if (!string.IsNullOrEmpty(value))
				{
					double newX;
					if (double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out newX) &&
						!double.IsNaN(newX) && !double.IsInfinity(newX))
					{
						newX = ConvertSmallerMapUnitsToOrigin(newX);
						#endregion Initial checking

						#region Do

						// The group bounds are scaled by 1/MapScale into the same units as wall
						// Data.
						var bounds = this.m_Parent.MapViewWallTool.GroupSelectedElement.Bounds;
						bounds.Scale(1 / this.m_Parent.Prototype.MapScale, 1 / this.m_Parent.Prototype.MapScale);

						// d shifts the bounds' centre to newX. For example Left 2 and Right 6 with
						// newX 10 give d = 6; with MapWidth 8, Right + d = 12 exceeds it, so d
						// becomes 8 − 6 = 2.
						double d = newX - (bounds.Left + bounds.Right) / 2;
						// The shift is clamped so the whole group stays within 0 to MapWidth; the
						// left edge is checked first.
						if (bounds.Left + d < 0)
						{
							d = 0 - bounds.Left;
							if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
						}
						else if (this.m_Parent.Prototype.MapWidth < bounds.Right + d)
						{
							d = this.m_Parent.Prototype.MapWidth - bounds.Right;
							if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
						}

						// A zero shift records nothing, including when the clamp cancelled the
						// move.
						if (d != 0)
						{
							List<IUndoRedoElement> operations = new List<IUndoRedoElement>();
							foreach (var wall in this.m_Walls)
							{
								// Each endpoint is also clamped to the map width on its own.
								var pointX = Math.Min(Math.Max(wall.Data.Begin.X + d, 0), this.m_Parent.Prototype.MapWidth);
								operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Begin", new Core.Heatmaps.Shapes.Point(pointX, wall.Data.Begin.Y)));

								// If a connected joint cannot follow, all operations collected so
								// far, including those for earlier walls, are cleared and the loop
								// stops, so the move is applied to all walls or to none.
								bool isJointUpdated = this.UpdateWallJointPositionX(wall.MapViewElement, JointType.Start, d, operations);
								if (!isJointUpdated)
								{
									operations.Clear();
									if (m_IsSavingIsChangeValue)
									{
										m_IsChangingValue = true;
										break;
									}

									break;
								}

								pointX = Math.Min(Math.Max(wall.Data.End.X + d, 0), this.m_Parent.Prototype.MapWidth);
								operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "End", new Core.Heatmaps.Shapes.Point(pointX, wall.Data.End.Y)));

								isJointUpdated = this.UpdateWallJointPositionX(wall.MapViewElement, JointType.End, d, operations);
								if (!isJointUpdated)
								{
									operations.Clear();
									if (m_IsSavingIsChangeValue)
									{
										m_IsChangingValue = true;
										break;
									}

									break;
								}
							}

							if (0 < operations.Count)
							{
								this.m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(operations));
								this.HasChanges = true;
							}
						}
					}
				}
				#endregion Do

				// The field is always refreshed, after a move, a clamp, or rejected input.
				this.RaisePropertyChangedEvent(nameof(this.PositionX));
			}
		}


		/// <summary>
		/// Vertical center position of the selected walls in MAP units, or of the ruler when MapViewWallToolModeType is "Ruler".
		/// Returns "-" when there is nothing to measure.
		/// </summary>
		public string PositionY
		{
			get
			{
				double? res;
				if (this.m_Parent?.MapViewWallToolModeType == MapViewWallToolModeType.Ruler)
				{
					MapViewRulerElement rulerElement = this.m_Parent.MapViewRulerTool.RulerElement;
					res = rulerElement != null ? (rulerElement.StartPoint.Y + rulerElement.EndPoint.Y) / 2 / this.m_Parent.Prototype.MapScale : (double?)null;
				}
				else
				{
					res = this.m_Walls.Count == 0 ? (double?)null : this.m_Parent.MapViewWallTool.GroupSelectedElement.PositionY / this.m_Parent.Prototype.MapScale;
				}

				return !res.HasValue ? "-" : ConvertMapUnitsToSmaller(res.Value).ToString(CultureInfo.CurrentCulture);
			}

			set
			{
				#region Initial checking

				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				if (!string.IsNullOrEmpty(value))
				{
					double newY;
					if (double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out newY) &&
						!double.IsNaN(newY) && !double.IsInfinity(newY))
					{
						newY = ConvertSmallerMapUnitsToOrigin(newY);
						#endregion Initial checking

						#region Do

						var bounds = m_Parent.MapViewWallTool.GroupSelectedElement.Bounds;
						bounds.Scale(1 / this.m_Parent.Prototype.MapScale, 1 / this.m_Parent.Prototype.MapScale);

						// Same as PositionX but along Y: the centre is (Top + Bottom) / 2 and the
						// clamp uses 0 to MapHeight.
						double d = newY - (bounds.Top + bounds.Bottom) / 2;
						if (bounds.Top + d < 0)
						{
							d = 0 - bounds.Top;
							if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
						}
						else if (m_Parent.Prototype.MapHeight < bounds.Bottom + d)
						{
							d = m_Parent.Prototype.MapHeight - bounds.Bottom;
							if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
						}

						if (d != 0)
						{
							List<IUndoRedoElement> operations = new List<IUndoRedoElement>();
							foreach (var wall in m_Walls)
							{
								var pointY = Math.Min(Math.Max(wall.Data.Begin.Y + d, 0), this.m_Parent.Prototype.MapHeight);
								operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "Begin", new Core.Heatmaps.Shapes.Point(wall.Data.Begin.X, pointY)));

								// A failed joint update clears everything and stops the loop,
								// exactly as in PositionX.
								bool isJointUpdated = this.UpdateWallJointPositionY(wall.MapViewElement, JointType.Start, d, operations);
								if (!isJointUpdated)
								{
									operations.Clear();
									if (m_IsSavingIsChangeValue)
									{
										m_IsChangingValue = true;
										break;
									}

									break;
								}

								pointY = Math.Min(Math.Max(wall.Data.End.Y + d, 0), this.m_Parent.Prototype.MapHeight);
								operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "End", new Core.Heatmaps.Shapes.Point(wall.Data.End.X, pointY)));
								isJointUpdated = UpdateWallJointPositionY(wall.MapViewElement, JointType.End, d, operations);
								if (!isJointUpdated)
								{
									operations.Clear();
									if (m_IsSavingIsChangeValue)
									{
										m_IsChangingValue = true;
										break;
									}

									break;
								}
							}

							if (0 < operations.Count)
							{
								this.m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(operations));
								this.HasChanges = true;
							}
						}
					}
				}
				#endregion Do

				// Always refreshes the field, as PositionX does.
				this.RaisePropertyChangedEvent(nameof(this.PositionY));
			}
		}


		/// <summary>
		/// Indicates if value for position (X and Y) can be entered. When WallToolModeType == Move
		/// </summary>
		public bool IsPosition
		{
			get
			{
				// Position fields are editable only in Move mode; a null parent gives false.
				return this.m_Parent?.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Move;
			}
		}


		/// <summary>
		/// Angle of the wall in degrees when exactly one wall is selected, otherwise "-". Setting it rotates the wall around its beginning.
		/// </summary>
		public string Angle
		{
			get
			{
				// Shows the angle in degrees rounded to two decimals for a single wall; NaN marks
				// any other selection and is shown as "-".
				double res = m_Walls.Count == 1 ? Math.Round(RadiansToDegrees(m_Walls.First().MapViewElement.Angle), 2) : double.NaN;
				return !double.IsNaN(res) ? res.ToString(CultureInfo.CurrentCulture) : @"-";
			}

			set
			{
				#region Initial checking

				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				if (string.IsNullOrEmpty(value))
				{
					this.RaisePropertyChangedEvent(nameof(this.Angle));
					return;
				}

				double angleValue;
				// Unlike length and thickness, a leading sign is allowed, because negative angles
				// are valid.
				if (!double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out angleValue) || (double.IsNaN(angleValue) || double.IsInfinity(angleValue)))
				{
					this.RaisePropertyChangedEvent(nameof(this.Angle));
					return;
				}
				#endregion Initial checking

				#region Do
				WallViewModel wall;
				// The comparison uses the unrounded angle, so entering the displayed rounded value
				// can still produce a small rotation.
				if (m_Walls.Count == 1 && RadiansToDegrees((wall = m_Walls.First()).MapViewElement.Angle) != angleValue)
				{
					var mapViewElement = wall.MapViewElement;
					var angleValueB = angleValue;
					// Normalises into [−180, 180]: 370 becomes 10 and −190 becomes 170, while
					// exactly 180 and −180 are kept.
					for (; 180 < angleValue; angleValue -= 360) { }
					for (; angleValue < -180; angleValue += 360) { }

					if (m_IsSavingIsChangeValue && angleValueB != angleValue) m_IsChangingValue = true;

					List<IUndoRedoElement> operations = new List<IUndoRedoElement>();
					// The current Begin-to-End distance is kept, so the wall rotates around Begin.
					double length = (wall.Data.End - wall.Data.Begin).Length;
					angleValue = DegreesToRadians(angleValue);

					Core.Heatmaps.Shapes.Point newEnd = new Core.Heatmaps.Shapes.Point(wall.Data.Begin.X + length * Math.Cos(angleValue), wall.Data.Begin.Y + length * Math.Sin(angleValue));
					// Its result is ignored here, so a clamped end point does not set the
					// correction flag.
					CheckContainsMapPoint(ref newEnd, wall.Data.Begin);

					operations.Add(UndoRedoElementHelper.ChangingWallProperty(wall.Data, "End", newEnd));
					// If the joints cannot follow, the rotation is abandoned and the field
					// re-reads the unchanged angle.
					if (!UpdateWallJoints(mapViewElement, JointType.End, newEnd, operations))
					{
						if (m_IsSavingIsChangeValue) m_IsChangingValue = true;
						this.RaisePropertyChangedEvent(nameof(this.Angle));
						return;
					}

					if (0 < operations.Count)
					{
						m_Parent.Prototype.History.Do(UndoRedoElementHelper.Aggregate(operations));
						HasChanges = true;
					}
				}
				#endregion Do
			}
		}


		/// <summary>
		/// Indicates if value for wall angle can be entered
		/// </summary>
		public bool IsAngle
		{
			get
			{
				if (m_Walls.Count == 1)
				{
					var wallData = this.m_Walls.FirstOrDefault();
					// Unlike IsLength, bent walls are allowed; the only requirement is that the
					// single wall belongs to the prototype.
					return (this.m_Parent?.Prototype.Walls.Contains(wallData.Data)).GetValueOrDefault();
				}

				return false;
			}
		}


		/// <summary>
		/// Bend of the selected bent walls in degrees; empty when they differ. Without bent walls returns "-" or empty depending on the wall tool mode.
		/// </summary>
		public string Bend
		{
			get
			{
				// Only walls of type Wall carry a bend that is shown here; other types are
				// ignored.
				IEnumerable<WallViewModel> bendWalls = m_Walls.Where(w => w.Data.Type == (int) WallElementType.Wall);

				if (bendWalls.Any())
				{
					double value = bendWalls.First().MapViewElement.Bend;
					// Equal bends are shown as whole degrees via Convert.ToInt32, which rounds
					// halves to even; differing bends give an empty field.
					return bendWalls.All(w => w.MapViewElement.Bend == value) ? Convert.ToInt32(RadiansToDegrees(value)).ToString(CultureInfo.CurrentCulture) : string.Empty;
				}
				else
				{
					// Without bent walls, the wall drawing modes show "-"; every other mode shows
					// an empty field.
					return m_Parent.MapViewWallToolModeType is MapViewWallToolModeType.WallSquare or MapViewWallToolModeType.Wall ? "-" : string.Empty;
				}
			}

			set
			{
				#region Initial checking
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException("Object was disposed.");
				}

				if (string.IsNullOrEmpty(value))
				{
					this.RaisePropertyChangedEvent(nameof(this.Bend));
					return;
				}

				double bendValue;
				if (!double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out bendValue) || (double.IsNaN(bendValue) || double.IsInfinity(bendValue)))
				{
					this.RaisePropertyChangedEvent(nameof(this.Bend));
					return;
				}
				#endregion Initial checking

				#region Do

				if (IsWallBend)
				{
					var bendValueB = bendValue;
					// Clamps to [−180, 180] degrees, for example 200 becomes 180, and hands the
					// result to BendSlider without writing any wall here.
					bendValue = Math.Max(-180, Math.Min(bendValue, 180));
					if (m_IsSavingIsChangeValue && bendValueB != bendValue) m_IsChangingValue = true;

					this.BendSlider = bendValue;
				}
				#endregion Do
			}
		}
		#endregion Public Properties
	}
}
