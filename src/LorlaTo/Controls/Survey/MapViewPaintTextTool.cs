/*
 * A text-box painting tool for the map view: the user drags out a rectangle, types multi-line text
 * into it, and the text is committed as a MapViewPaintTextElement through the undo/redo history.
 * GetDragCaptureRequestForMousePosition decides from the pointer whether a drag moves, resizes or
 * creates the box, storing that choice in a RectConstructor. DragBegin, DragContinue and DragEnd
 * then rebuild m_Bounds from it in origin coordinates. Key presses edit m_Strings, one entry per
 * line, around a caret given as a line index and a character index. Render previews the pending
 * text, caret and frame. CreateElement commits and resets that state; it is reached from Escape, a
 * right click, a new creation drag and Deactivate.
 */
#nullable disable

using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LorlaTo.Controls.Survey
{
	public class MapViewPaintTextTool : MapViewPaintTool
	{
		// PRIVATE CONSTANTS
		// ****************************************************************

		private const double FRAME = 5.0;
		private const double EDGE_MIN = 50.0;


		// PRIVATE STATIC FIELDS
		// ****************************************************************

		private static readonly Pen s_RectPen;
		private static readonly Pen s_FittedRectPen;
		private static readonly Pen s_PointPen;
		private static readonly Pen s_FittedPointPen;
		private static readonly Brush s_TextBrush;

		/// <summary>
		/// TryFindResource returns null for a missing key, so any of these pens or the brush may be
		/// null if the resource is not defined.
		/// </summary>
		static MapViewPaintTextTool()
		{
			s_RectPen = (Pen)Application.Current.TryFindResource("Pen_64FF0000_1_Dash_2_2");
			s_FittedRectPen = (Pen)Application.Current.TryFindResource("Pen_64000000_1_Dash_2_2");
			s_PointPen = (Pen)Application.Current.TryFindResource("Pen_FFFF0000_1_5");
			s_FittedPointPen = (Pen)Application.Current.TryFindResource("Pen_FF000000_1_5");
			s_TextBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
		}


		// PRIVATE ATTRIBUTES
		// ****************************************************************

		private Rect? m_Bounds;
		private readonly List<String> m_Strings;
		private int m_CaretLinePos;
		/// <summary>
		/// Ranges from 0 to the length of the current line inclusive; the length means the caret
		/// sits after the last character.
		/// </summary>
		private int m_CaretSymbolPos;
		private Boolean m_IsInputEnabled;
		private FontFamily m_FontFamily;
		private FontStyle m_FontStyle;
		private FontWeight m_FontWeight;
		private FontStretch m_FontStretch;
		private Double m_FontSize;
		private TextAlignment m_TextAlignment;
		private Brush m_TextBrush;
		/// <summary>
		/// Snapshot of the box taken when a drag begins; DragEnd resets it to an empty Rect.
		/// </summary>
		private Rect m_OriginalBounds;


		// PUBLIC PROPERTIES
		// ****************************************************************

		public FontFamily FontFamily
		{
			get => m_FontFamily;

			set
			{
				// Null is rejected here, while TextBrush accepts null. The comparison is by
				// reference, so assigning an equal but distinct FontFamily still raises an
				// invalidation.
				if (value == null)
					throw new PropertyAssignmentException(value, "FontFamily");

				if (!ReferenceEquals(m_FontFamily, value))
				{
					m_FontFamily = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontStyle FontStyle
		{
			get => m_FontStyle;

			set
			{
				if (m_FontStyle != value)
				{
					m_FontStyle = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontWeight FontWeight
		{
			get => m_FontWeight;

			set
			{
				if (m_FontWeight != value)
				{
					m_FontWeight = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public FontStretch FontStretch
		{
			get => m_FontStretch;

			set
			{
				if (m_FontStretch != value)
				{
					m_FontStretch = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Double FontSize
		{
			get => m_FontSize;

			set
			{
				// Only positive, finite sizes are accepted; zero, negatives, NaN and infinities
				// throw.
				if (value <= 0.0 || Double.IsNaN(value) || Double.IsInfinity(value))
					throw new PropertyAssignmentException(value, "FontSize");

				if (m_FontSize != value)
				{
					m_FontSize = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public TextAlignment TextAlignment
		{
			get => m_TextAlignment;

			set
			{
				// Enum.IsDefined rejects integers cast to TextAlignment that match no declared
				// member.
				if (!Enum.IsDefined(typeof(TextAlignment), value))
					throw new PropertyAssignmentException(value, "TextAlignment");

				if (m_TextAlignment != value)
				{
					m_TextAlignment = value;
					RaiseInvalidatedEvent();
				}
			}
		}

		public Brush TextBrush
		{
			get => m_TextBrush;

			set
			{
				if (!ReferenceEquals(m_TextBrush, value))
				{
					m_TextBrush = value;
					RaiseInvalidatedEvent();
				}
			}
		}


		// INTERNAL PROPERTIES
		// ****************************************************************

		internal MapViewElement CurrentElement => m_CurrentElement;

		/// <summary>
		/// These setters do no range checks; callers must keep the caret inside m_Strings and
		/// within the current line.
		/// </summary>
		internal int CaretLinePos
		{
			get => m_CaretLinePos;
			set => m_CaretLinePos = value;
		}

		internal int CaretSymbolPos
		{
			get => m_CaretSymbolPos;
			set => m_CaretSymbolPos = value;
		}

		internal Rect? Bounds
		{
			get => m_Bounds;
			set => m_Bounds = value;
		}

		internal Boolean IsInputEnabled
		{
			get => m_IsInputEnabled;
			set => m_IsInputEnabled = value;
		}

		internal void ResetCurrent()
		{
			ResetCurrentElement();
		}


		// INITIALIZATION AND FINALIZATION
		// ****************************************************************

		public MapViewPaintTextTool(MapViewElementCollection collection, UndoRedoHistory history) : base(collection, history)
		{
			// The editor starts with one empty line and the caret at (0,0), the same state
			// CreateElement restores.
			m_Bounds = null;
			m_Strings = [];
			m_Strings.Add(String.Empty);
			m_CaretLinePos = 0;
			m_CaretSymbolPos = 0;
			m_IsInputEnabled = false;

			m_FontFamily = new FontFamily("Segoe UI");
			m_FontStyle = FontStyles.Normal;
			m_FontWeight = FontWeights.Normal;
			m_FontStretch = FontStretches.Normal;
			m_FontSize = 14.0;
			m_TextAlignment = TextAlignment.Left;
			m_TextBrush = s_TextBrush;
			m_OriginalBounds = new Rect();
		}


		// INTERFACE EVENTS
		// ****************************************************************

		public override void Activate(MapView control)
		{
			if (control == null)
				throw new ParameterException(nameof(control), control);

			// Focus changes switch typing on and off (see the handlers below); Deactivate removes
			// the same handlers.
			control.GotKeyboardFocus += Control_GotKeyboardFocus;
			control.LostKeyboardFocus += Control_LostKeyboardFocus;
		}

		public override void Deactivate(MapView control)
		{
			if (control == null)
				throw new ParameterException(nameof(control), control);

			// A pending box is committed before the handlers are detached, so text being typed is
			// kept when the tool is switched.
			if (m_Bounds != null)
			{
				CreateElement();
				RaiseInvalidatedEvent();
			}

			control.GotKeyboardFocus -= Control_GotKeyboardFocus;
			control.LostKeyboardFocus -= Control_LostKeyboardFocus;

			base.Deactivate(control);
		}

		internal void ForceInvalidate()
		{
			RaiseInvalidatedEvent();
		}


		// PRIVATE METHODS
		// ****************************************************************

		private void CreateElement()
		{
			// A commit happens only when a box exists and the joined text has non-whitespace
			// content. For example, lines {"", "  "} join to "\n  ", which trims to empty, so
			// nothing is recorded. The element gets only the family, size and brush; style,
			// weight, stretch and alignment are used for the preview in Render. It is added at
			// index m_Elements.Count, the end of the collection.
			if (m_Bounds != null && !String.Join("\n", m_Strings).Trim().Equals(String.Empty))
			{
				var element = new MapViewPaintTextElement
				{
					Bounds = m_Bounds.Value,
					FontFamily = m_FontFamily,
					FontSize = m_FontSize,
					TextBrush = m_TextBrush,
					Text = String.Join("\n", m_Strings)
				};
				m_History.Do(new ListUndoRedoElement<MapViewElement>(m_Elements, false, true, m_Elements.Count, element));
			}

			// The editing state is reset whether or not anything was committed.
			m_CurrentElement = null;
			m_Strings.Clear();
			m_Strings.Add(String.Empty);
			m_CaretLinePos = 0;
			m_CaretSymbolPos = 0;
			m_Bounds = null;
			m_IsInputEnabled = false;

			RaiseInvalidatedEvent();
		}


		// REQUESTING DRAG CAPTURES
		// ****************************************************************

		public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			// Returns null when there is no position, or when the pointer is neither near the box
			// nor inside the navigator's origin rectangle.
			DragCaptureRequest request = null;
			if (position != null)
			{
				var targetPosition = position.Value;
				var originPosition = navigator.GetOriginCoords(targetPosition);
				if (m_Bounds != null)
				{
					RectConstructor ctor;
					var rect = m_Bounds.Value;
					var targetRect = navigator.GetTargetCoords(rect);
					// Hit testing runs in target coordinates against the box grown by FRAME on
					// each side. The left and right edges are tested first so that corners win
					// over plain edges.
					if (targetRect.Left - FRAME <= targetPosition.X && targetPosition.X <= targetRect.Right + FRAME &&
						targetRect.Top - FRAME <= targetPosition.Y && targetPosition.Y <= targetRect.Bottom + FRAME)
					{
						// In each branch Begin is the fixed anchor and End the grabbed point, and
						// Type limits which axes of End follow the pointer. For example, grabbing
						// the top-left corner anchors BottomRight and moves TopLeft on both axes.
						// Grabbing the middle of the left edge anchors TopRight and moves only the
						// X of BottomLeft.
						if (Math.Abs(targetRect.Left - targetPosition.X) <= FRAME)
						{
							if (Math.Abs(targetRect.Top - targetPosition.Y) <= FRAME)
							{
								ctor = new RectConstructor(rect.BottomRight, rect.TopLeft, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNWSE, ctor);
							}

							else if (Math.Abs(targetRect.Bottom - targetPosition.Y) <= FRAME)
							{
								ctor = new RectConstructor(rect.TopRight, rect.BottomLeft, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNESW, ctor);
							}

							else
							{
								ctor = new RectConstructor(rect.TopRight, rect.BottomLeft, RectTransformType.Width);
								request = CreateDragCaptureRequest(Cursors.SizeWE, ctor);
							}
						}

						else if (Math.Abs(targetRect.Right - targetPosition.X) <= FRAME)
						{
							if (Math.Abs(targetRect.Top - targetPosition.Y) <= FRAME)
							{
								ctor = new RectConstructor(rect.BottomLeft, rect.TopRight, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNESW, ctor);
							}

							else if (Math.Abs(targetRect.Bottom - targetPosition.Y) <= FRAME)
							{
								ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNWSE, ctor);
							}

							else
							{
								ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Width);
								request = CreateDragCaptureRequest(Cursors.SizeWE, ctor);
							}
						}

						else if (Math.Abs(targetRect.Top - targetPosition.Y) <= FRAME)
						{
							ctor = new RectConstructor(rect.BottomLeft, rect.TopRight, RectTransformType.Height);
							request = CreateDragCaptureRequest(Cursors.SizeNS, ctor);
						}

						else if (Math.Abs(targetRect.Bottom - targetPosition.Y) <= FRAME)
						{
							ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Height);
							request = CreateDragCaptureRequest(Cursors.SizeNS, ctor);
						}

						else
						{
							// The pointer is inside the box but away from its edges, so both
							// points move together and the box is dragged whole.
							ctor = new RectConstructor(rect.TopLeft, rect.BottomRight, RectTransformType.Location);
							request = CreateDragCaptureRequest(Cursors.SizeAll, ctor);
						}
					}
				}
				if (request == null)
				{
					// Creation needs the pointer in origin space inside the navigator's origin
					// rectangle. Begin and End start at the same point.
					if (navigator.OriginRectangle.Contains(originPosition))
					{
						var ctor = new RectConstructor(originPosition, originPosition, RectTransformType.Creation);
						request = CreateDragCaptureRequest(Cursors.Cross, ctor);
					}
				}
			}

			return request;
		}


		// PERFORMING DRAG ACTIONS
		// ****************************************************************

		protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			// Only RectConstructor contexts are handled. Zooming stays blocked until DragEnd
			// clears it.
			if (request.Context is RectConstructor ctor)
			{
				IsBlockingZoom = true;

				if (ctor.Type == RectTransformType.Creation)
				{
					// Starting a new box commits the current one first. The new box is an EDGE_MIN
					// square whose top-left corner is at the press point.
					if (m_Bounds != null)
						CreateElement();

					m_Bounds = new Rect(ctor.Begin, new Size(EDGE_MIN, EDGE_MIN));
					m_OriginalBounds = m_Bounds.Value;
				}

				if (m_Bounds != null)
				{
					m_OriginalBounds = m_Bounds.Value;
				}

				RaiseInvalidatedEvent();
			}
		}

		protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			Point p1;
			Point p2;
			var originRect = navigator.OriginRectangle;
			Rect rect;

			if (request.Context is RectConstructor ctor)
			{
				if (ctor.Type == RectTransformType.Location)
				{
					// Offsets arrive in target pixels and are divided by Scale to get origin
					// units. Each offset is added to the points stored in the constructor, so they
					// build up over the drag.
					ctor.Begin = ctor.Begin + offset / navigator.Scale;
					ctor.End = ctor.End + offset / navigator.Scale;
				}
				else
				{
					// For Width the Y part of the offset is zeroed, and for Height the X part, so
					// End moves only along the allowed axis.
					ctor.End = ctor.End + new Vector(ctor.Type == RectTransformType.Height ? 0.0 : offset.X, ctor.Type == RectTransformType.Width ? 0.0 : offset.Y) / navigator.Scale;
				}

				p1 = ctor.Begin;
				p2 = ctor.End;

				// The rectangle is rebuilt from the two points with a minimum edge of EDGE_MIN and
				// kept inside the origin rectangle. For example, Begin (100,100) and End (120,300)
				// give width max(50,20)=50, height 200 and X=100. X is then limited to
				// originRect.Right - 50. Points dragged past the anchor flip the box, because the
				// minimum coordinate is used. The constructor points themselves are not clamped,
				// so a moved box stays against the boundary until the stored points come back
				// inside.
				rect = new Rect();
				rect.Width = Math.Max(EDGE_MIN, Math.Abs(p2.X - p1.X));
				rect.Height = Math.Max(EDGE_MIN, Math.Abs(p2.Y - p1.Y));
				rect.X = Math.Max(originRect.Left, Math.Min(Math.Min(p1.X, p2.X), originRect.Right - rect.Width));
				rect.Y = Math.Max(originRect.Top, Math.Min(Math.Min(p1.Y, p2.Y), originRect.Bottom - rect.Height));

				m_Bounds = rect;
				RaiseInvalidatedEvent();
			}
		}

		protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException(nameof(request), request);
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			if (request.Context is RectConstructor)
			{
				// Any completed box drag, including a creation, enables typing. The zoom block is
				// cleared even for other contexts.
				m_IsInputEnabled = true;
			}
			IsBlockingZoom = false;
			m_OriginalBounds = new Rect();
			RaiseInvalidatedEvent();
		}


		// PERFORMING INPUT ACTIONS
		// ****************************************************************

		public override Boolean DoMouseRightButtonClick(MapViewNavigator navigator, Point position, Boolean isDoubleClick)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			var result = false;
			
			// A single right click while typing commits the box and reports the click as handled;
			// double clicks are ignored.
			if (!isDoubleClick && m_IsInputEnabled)
			{
				CreateElement();
				RaiseInvalidatedEvent();
				result = true;
			}

			return result;
		}

		public override Boolean DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);
			if (!Enum.IsDefined(typeof(Key), key))
				throw new ParameterException(nameof(key), key);

			var result = false;

			// Edits are made on a copy that is written back only when a key was handled. Escape is
			// excluded because CreateElement has already reset m_Strings, and writing the old copy
			// back would restore the text it just committed. Escape itself returns false, though
			// CreateElement has already raised an invalidation.
			if (m_IsInputEnabled)
			{
				var strings = new List<string>(m_Strings);
				switch (key)
				{
				case Key.Escape:
					CreateElement();
					RaiseInvalidatedEvent();
					break;

				case Key.Back:
					// Inside a line the character before the caret is removed. At the start of a
					// line that line is joined onto the previous one. For example, {"ab","cd"}
					// with the caret at (1,0) becomes {"abcd"} with the caret at (0,2).
					if (m_CaretSymbolPos != 0)
					{
						result = true;
						strings[m_CaretLinePos] = strings[m_CaretLinePos].Remove(m_CaretSymbolPos - 1, 1);
						m_CaretSymbolPos--;
					}
					else if (m_CaretLinePos != 0)
					{
						result = true;
						m_CaretSymbolPos = strings[m_CaretLinePos - 1].Length;
						strings[m_CaretLinePos - 1] += strings[m_CaretLinePos];
						strings.RemoveAt(m_CaretLinePos);
						m_CaretLinePos--;
					}
					break;

				case Key.Delete:
					// At the end of a line the next line is pulled up onto it. On the last line
					// with the caret at its end, nothing happens.
					if (m_CaretSymbolPos != m_Strings[m_CaretLinePos].Length)
					{
						result = true;
						strings[m_CaretLinePos] = strings[m_CaretLinePos].Remove(m_CaretSymbolPos, 1);
					}
					else if (m_CaretLinePos != m_Strings.Count - 1)
					{
						result = true;
						strings[m_CaretLinePos] += strings[m_CaretLinePos + 1];
						strings.RemoveAt(m_CaretLinePos + 1);
					}
					break;

				case Key.Return:
					result = true;
					// The line is split at the caret. For example, "hello" with the caret at 2
					// becomes "he" and "llo", and the caret moves to (1,0).
					strings.Insert(m_CaretLinePos + 1, strings[m_CaretLinePos].Substring(m_CaretSymbolPos));
					strings[m_CaretLinePos] = strings[m_CaretLinePos].Substring(0, m_CaretSymbolPos);
					m_CaretLinePos++;
					m_CaretSymbolPos = 0;
					break;

				case Key.Left:
					// At the start of a line, Left wraps to the end of the previous line.
					if (m_CaretSymbolPos != 0)
					{
						m_CaretSymbolPos--;
						result = true;
					}
					else if (m_CaretLinePos != 0)
					{
						m_CaretLinePos--;
						m_CaretSymbolPos = m_Strings[m_CaretLinePos].Length;
						result = true;
					}
					break;

				case Key.Right:
					// At the end of a line, Right wraps to the start of the next line.
					if (m_CaretSymbolPos != m_Strings[m_CaretLinePos].Length)
					{
						m_CaretSymbolPos++;
						result = true;
					}
					else if (m_CaretLinePos != m_Strings.Count - 1)
					{
						m_CaretLinePos++;
						m_CaretSymbolPos = 0;
						result = true;
					}
					break;

				case Key.Up:
					if (m_CaretLinePos != 0)
					{
						m_CaretLinePos--;
						// Moving between lines keeps the column, clamped to the length of the
						// target line.
						m_CaretSymbolPos = Math.Min(m_CaretSymbolPos, m_Strings[m_CaretLinePos].Length);
						result = true;
					}
					break;

				case Key.Down:
					if (m_CaretLinePos != m_Strings.Count - 1)
					{
						m_CaretLinePos++;
						m_CaretSymbolPos = Math.Min(m_CaretSymbolPos, m_Strings[m_CaretLinePos].Length);
						result = true;
					}
					break;

				default:
					// A character is inserted unless Control is held without Alt. Ctrl+Alt, which
					// Windows reports for AltGr, is still allowed, so layouts that produce
					// characters with AltGr keep working.
					if ((modifiers & (ModifierKeys.Control | ModifierKeys.Alt)) != ModifierKeys.Control &&
					    CharHelper.GetCharFromKey(key, out Char ch))
					{
						result = true;
						strings[m_CaretLinePos] = strings[m_CaretLinePos].Insert(m_CaretSymbolPos, ch.ToString());
						m_CaretSymbolPos++;
					}
					break;
				}

				if (result && key != Key.Escape)
				{
					m_Strings.Clear();
					m_Strings.AddRange(strings);
				}
			}

			if (result)
			{
				RaiseInvalidatedEvent();
			}

			return result;
		}


		// RENDERING METHODS
		// ****************************************************************

		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null)
				throw new ParameterException(nameof(renderer), renderer);
			if (navigator == null)
				throw new ParameterException(nameof(navigator), navigator);

			// The committed element being edited, if any, is skipped so it is not drawn twice.
			foreach (var element in m_Elements)
			{
				if (!ReferenceEquals(element, m_CurrentElement))
				{
					element.Render(renderer, navigator);
				}
			}

			if (m_Bounds != null)
			{
				var size = new Point();
				var rect = navigator.GetTargetCoords(m_Bounds.Value);

				// Line height is the font's LineSpacing times the size, rounded up in unscaled
				// units and then scaled. For example, a LineSpacing of 1.33 at size 14 gives
				// 18.62, which rounds to 19; at Scale 2 that is 38 target pixels.
				var lineHeight = Math.Ceiling(m_FontFamily.LineSpacing * m_FontSize) * navigator.Scale;
				var typeface = new Typeface(m_FontFamily, m_FontStyle, m_FontWeight, m_FontStretch);
				// The box counts as fitted when every line fits vertically and, below, every
				// non-empty line fits horizontally. The result selects the frame pens.
				var fitted = m_Strings.Count * lineHeight <= rect.Height;

				// The clip is one pixel larger than the box so that glyphs touching the right or
				// bottom edge are not cut at the frame line.
				var clip = new RectangleGeometry(new Rect(rect.X, rect.Y, rect.Width + 1, rect.Height + 1));
				renderer.Context.PushClip(clip);
				for (var i = 0; i < m_Strings.Count; i++)
				{
					if (!m_Strings[i].Equals(String.Empty))
					{
						// Each line is formatted at the unscaled size, turned into geometry, then
						// scaled by Scale. It is moved to the box origin plus its alignment offset
						// and its line index times lineHeight. A line wider than the box gets a
						// negative right or center offset and is clipped.
						var ft = renderer.GetFormattedText(m_Strings[i], typeface, m_FontSize, m_TextBrush);
						var width = ft.WidthIncludingTrailingWhitespace * navigator.Scale;
						var x = m_TextAlignment switch
						{
							TextAlignment.Right => rect.Width - width,
							TextAlignment.Center => 0.5 * (rect.Width - width),
							_ => 0.0
						};
						fitted &= width <= rect.Width;

						var matrix = new MatrixTransform(navigator.Scale, 0.0, 0.0, navigator.Scale, rect.X + x, rect.Y + i * lineHeight);
						var geometry = Geometry.Combine(ft.BuildGeometry(size), Geometry.Empty, GeometryCombineMode.Union, matrix);

						renderer.Context.DrawGeometry(m_TextBrush, null, geometry);
					}
				}

				if (m_IsInputEnabled)
				{
					Pen pen;

					// The caret line gets the same alignment offset as its text. A trailing space
					// is appended so that the one-character highlight also exists when the caret
					// sits at the end of the line. The left edge of that highlight is the caret's
					// x position; for example, for "ab" with the caret at 2 it is the width of
					// "ab".
					var ft1 = renderer.GetFormattedText(m_Strings[m_CaretLinePos], typeface, m_FontSize, m_TextBrush);
					var width = ft1.WidthIncludingTrailingWhitespace * navigator.Scale;
					var x = m_TextAlignment switch
					{
						TextAlignment.Right => rect.Width - width,
						TextAlignment.Center => 0.5 * (rect.Width - width),
						_ => 0.0
					};

					var ft2 = renderer.GetFormattedText(m_Strings[m_CaretLinePos] + " ", typeface, m_FontSize, m_TextBrush);
					var matrix2 = new MatrixTransform(navigator.Scale, 0.0, 0.0, navigator.Scale, rect.X + x, rect.Y + m_CaretLinePos * lineHeight);
					var geometry2 = Geometry.Combine(ft2.BuildHighlightGeometry(size, m_CaretSymbolPos, 1), Geometry.Empty, GeometryCombineMode.Union, matrix2);

					pen = new Pen(m_TextBrush, 1.0);
					pen.StartLineCap = PenLineCap.Flat;
					pen.EndLineCap = PenLineCap.Flat;
					var bounds2 = geometry2.GetRenderBounds(pen);

					var set2 = new GuidelineSet();
					// The guideline is half a pixel past the line's x, so the 1-pixel caret line
					// falls on a pixel center.
					set2.GuidelinesX.Add(bounds2.X + 1.0 + 0.5);
					renderer.Context.PushGuidelineSet(set2);

					var animation = new PointAnimationUsingKeyFrames();
					animation.KeyFrames.Add(new DiscretePointKeyFrame(new Point(bounds2.X + 1.0, bounds2.Y), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500.0))));
					animation.Duration = new Duration(TimeSpan.FromMilliseconds(1000.0));
					animation.RepeatBehavior = RepeatBehavior.Forever;
					renderer.Context.DrawLine(pen, new Point(bounds2.X + 1.0, bounds2.Y), null, new Point(bounds2.X + 1.0, bounds2.Y + bounds2.Height), animation.CreateClock());
					// This Pop removes the caret guideline set; the following Pop removes the text
					// clip. Pushes and pops must stay paired in this order.
					renderer.Context.Pop();
				}
				renderer.Context.Pop();

				// The frame guidelines sit on half pixels so the 1-pixel frame edges render
				// sharply.
				var set1 = new GuidelineSet();
				set1.GuidelinesX.Add(rect.Left + 0.5);
				set1.GuidelinesX.Add(rect.Right + 0.5);
				set1.GuidelinesY.Add(rect.Top + 0.5);
				set1.GuidelinesY.Add(rect.Bottom + 0.5);
				renderer.Context.PushGuidelineSet(set1);
				{
					var pen = fitted ? s_FittedRectPen : s_RectPen;
					renderer.Context.DrawRectangle(null, pen, rect);

					pen = fitted ? s_FittedPointPen : s_PointPen;
					// Handle marks are one sixth of an edge, capped at 8 pixels. A 30-pixel width
					// gives 5 and a 120-pixel width gives 8. The twelve segments below draw two
					// arms at each corner and one mark at the middle of each edge.
					var x = Math.Max(0.0, Math.Min(8.0, rect.Width / 6.0));
					var y = Math.Max(0.0, Math.Min(8.0, rect.Height / 6.0));

					renderer.Context.DrawLine(pen, new Point(rect.X, rect.Y), new Point(rect.X + x, rect.Y));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width / 2 - x, rect.Y), new Point(rect.X + rect.Width / 2 + x, rect.Y));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width - x, rect.Y), new Point(rect.X + rect.Width, rect.Y));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y + y));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width, rect.Y + rect.Height / 2 - y), new Point(rect.X + rect.Width, rect.Y + rect.Height / 2 + y));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width, rect.Y + rect.Height - y), new Point(rect.X + rect.Width, rect.Y + rect.Height));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width, rect.Y + rect.Height), new Point(rect.X + rect.Width - x, rect.Y + rect.Height));
					renderer.Context.DrawLine(pen, new Point(rect.X + rect.Width / 2 + x, rect.Y + rect.Height), new Point(rect.X + rect.Width / 2 - x, rect.Y + rect.Height));
					renderer.Context.DrawLine(pen, new Point(rect.X + x, rect.Y + rect.Height), new Point(rect.X, rect.Y + rect.Height));
					renderer.Context.DrawLine(pen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X, rect.Y + rect.Height - y));
					renderer.Context.DrawLine(pen, new Point(rect.X, rect.Y + rect.Height / 2 + y), new Point(rect.X, rect.Y + rect.Height / 2 - y));
					renderer.Context.DrawLine(pen, new Point(rect.X, rect.Y + y), new Point(rect.X, rect.Y));
				}
				renderer.Context.Pop();
			}
		}


		// PRIVATE EVENT HANDLING METHODS
		// ****************************************************************

		private void Control_GotKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs args)
		{
			// Focus only toggles typing while a box exists; without one, focus changes do nothing.
			if (m_Bounds != null)
			{
				m_IsInputEnabled = true;
				RaiseInvalidatedEvent();
			}
		}

		private void Control_LostKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs args)
		{
			if (m_Bounds != null)
			{
				m_IsInputEnabled = false;
				RaiseInvalidatedEvent();
			}
		}


		// PRIVATE TYPES
		// ****************************************************************

		private static class CharHelper
		{
			[DllImport("user32.dll")]
			public static extern Boolean GetKeyboardState(Byte[] lpKeyState);

			[DllImport("user32.dll")]
			public static extern UInt32 MapVirtualKey(UInt32 uCode, MapType uMapType);

			[DllImport("user32.dll")]
			public static extern Int32 ToUnicode(UInt32 wVirtKey, UInt32 wScanCode, Byte[] lpKeyState, [Out] [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pwszBuff, Int32 cchBuff, UInt32 wFlags);

			/// <summary>
			/// Turns a WPF key into a character by passing the current keyboard state and layout to
			/// ToUnicode, so Shift and Caps Lock affect the result. Only a single produced
			/// character returns true. A dead key (-1) and no character (0) return false. Two or
			/// more characters store the first one in ch but still return false, so DoKeyDown
			/// inserts nothing.
			/// </summary>
			public static Boolean GetCharFromKey(Key key, out Char ch)
			{
				var result = false;
				ch = ' ';

				var virtualKey = KeyInterop.VirtualKeyFromKey(key);
				var buffer = new Byte[256];
				GetKeyboardState(buffer);
				var scanCode = MapVirtualKey((UInt32)virtualKey, MapType.MapVirtualKeyToVirtualScanCode);
				var stringBuilder = new System.Text.StringBuilder(2);
				var unicodeResult = ToUnicode((UInt32)virtualKey, scanCode, buffer, stringBuilder, stringBuilder.Capacity, 0);
				switch (unicodeResult)
				{
				case 1:
					ch = stringBuilder[0];
					result = true;
					break;

				case -1:
					break;

				case 0:
					break;

				default:
					ch = stringBuilder[0];
					break;
				}

				return result;
			}

			/// <summary>
			/// These are the Win32 MapVirtualKey map types; only the virtual-key-to-scan-code
			/// mapping is used here.
			/// </summary>
			public enum MapType : UInt32
			{
				MapVirtualKeyToVirtualScanCode = 0x0,
				MapVirtualScanCodeToVirtualKey = 0x1,
				MapVirtualKeyToChar = 0x2,
				MapVirtualScanCodeToVirtualKeyEx = 0x3
			}
		}

		/// <summary>
		/// Travels as the drag request's context. Its points are mutable so that DragContinue can
		/// accumulate offsets into them over the drag. Begin is the anchor, except for Location,
		/// where both points move. The type is fixed and checked at construction.
		/// </summary>
		private class RectConstructor
		{
			private Point m_Begin;
			private Point m_End;
			private readonly RectTransformType m_Type;

			public Point Begin
			{
				get => m_Begin;
				set => m_Begin = value;
			}

			public Point End
			{
				get => m_End;
				set => m_End = value;
			}

			public RectTransformType Type => m_Type;

			public RectConstructor(Point begin, Point end, RectTransformType type)
			{
				if (!Enum.IsDefined(typeof(RectTransformType), type))
					throw new ParameterException(nameof(type), type);

				m_Begin = begin;
				m_End = end;
				m_Type = type;
			}
		}

		/// <summary>
		/// Creation draws a new box, Location moves it, Size resizes both axes, and Width or Height
		/// resize one axis.
		/// </summary>
		private enum RectTransformType : Int32
		{
			Creation, Location, Size, Width, Height
		}
	}
}
