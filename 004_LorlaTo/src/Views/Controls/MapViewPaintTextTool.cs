/*
 * Lets the user drag out a text box on the map view, type multi-line text into it with a visible
 * caret, and commit the result as a MapViewPaintTextElement added to the shared element
 * collection. GetDragCaptureRequestForMousePosition hit-tests the pointer against the pending box
 * and returns a request that carries a RectConstructor. DragBegin, DragContinue and DragEnd then
 * create, move or resize the box in origin coordinates, kept inside the navigator's
 * OriginRectangle. While input is enabled, DoKeyDown edits the line list and caret. Escape, a
 * single right click, Deactivate or starting a new box commits the text through CreateElement.
 * Render draws committed elements, then the pending text, caret and a frame that turns red when
 * the text overflows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using LorlaTo.Models.Universal;
using LorlaTo.Models.Universal.ObjectModel.Survey;
using BaseFramework.Core.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Views.Controls
{
	public class MapViewPaintTextTool : MapViewTool
	{
		
		/// <summary>
		/// Selects which corners a drag changes: Creation and Size move End on both axes, Width and
		/// Height move it on one axis only, and Location shifts Begin and End together.
		/// </summary>
		private enum RectTransformType
		{
			Creation,
			Location,
			Size,
			Width,
			Height
		}
		
		/// <summary>
		/// Turns a WPF Key into the character the active keyboard layout produces for the current
		/// modifier and lock state, through user32 calls.
		/// </summary>
		private static class CharHelper
		{
			public enum MapType : uint
			{
				MapVirtualKeyToVirtualScanCode = 0,
				MapVirtualScanCodeToVirtualKey = 1,
				MapVirtualKeyToChar = 2,
				MapVirtualScanCodeToVirtualKeyEx = 3
			}
			
			
			[DllImport("user32.dll")]
			public static extern bool GetKeyboardState(byte[] lpKeyState);
			
			
			[DllImport("user32.dll")]
			public static extern uint MapVirtualKey(uint uCode, MapType uMapType);
			
			
			[DllImport("user32.dll")]
			public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState,
				[Out, MarshalAs(UnmanagedType.LPWStr)]
				StringBuilder pwszBuff, int cchBuff, uint wFlags);
			
			
			/// <summary>
			/// Reads all 256 key states so Shift and lock keys are applied, maps the virtual key to
			/// its scan code, then asks ToUnicode for the text. Returns true only when exactly one
			/// character came back. For 0 or -1 (a dead key) ch stays a space. For several
			/// characters ch holds the first one, but the result is still false, so callers ignore
			/// it.
			/// </summary>
			public static bool GetCharFromKey(Key key, out char ch)
			{
				StringBuilder sb;
				uint nativeScanCode;
				int returnCode;
				byte[] keyboardState;
				bool hasResult = false;
				
				ch = ' ';
				
				var virtualKey = KeyInterop.VirtualKeyFromKey(key);
				keyboardState = new byte[256];
				
				GetKeyboardState(keyboardState);
				
				nativeScanCode = MapVirtualKey((uint)virtualKey, MapType.MapVirtualKeyToVirtualScanCode);
				
				// ToUnicode is given the builder's capacity as the buffer size, so at most that
				// many UTF-16 units are written.
				sb = new StringBuilder(2);
				returnCode = ToUnicode((uint)virtualKey, nativeScanCode, keyboardState, sb, sb.Capacity, 0);
				
				switch (returnCode)
				{
					case 1:
						ch = sb[0];
						hasResult = true;
						break;
					
					case -1:
						break;
					
					case 0:
						break;
					
					default:
						ch = sb[0];
						break;
				}
				
				return hasResult;
			}
		}
		
		
		/// <summary>
		/// Begin is the anchor corner that stays put and End is the corner the drag moves, both in
		/// origin coordinates. DragContinue accumulates pointer movement into End (or into both
		/// points for Location).
		/// </summary>
		private class RectConstructor
		{
			private Point m_Begin;
			private Point m_End;
			private readonly RectTransformType m_Type;
			
			
			public Point Begin
			{
				get { return m_Begin; }
				set { m_Begin = value; }
			}
			
			
			public Point End
			{
				get { return m_End; }
				set { m_End = value; }
			}
			
			
			public RectTransformType Type
			{
				get { return m_Type; }
			}
			
			
			public RectConstructor(Point begin, Point end, RectTransformType type)
			{
				if (!Enum.IsDefined(typeof (RectTransformType), type))
					throw new ParameterException("type", type);
				
				m_Begin = begin;
				m_End = end;
				m_Type = type;
			}
		}
		
		
		/// <summary>
		/// FRAME is a hit tolerance in screen pixels around the box's edges, compared against
		/// target coordinates. EDGE_MIN is the smallest width and height of the box, in origin
		/// units.
		/// </summary>
		private const double FRAME = 5;
		private const double EDGE_MIN = 50;
		
		private readonly MapViewElementCollection m_Elements;
		/// <summary>
		/// Pending text box in origin coordinates, or null when no box is being edited. Most
		/// handlers test this before touching the text.
		/// </summary>
		private Rect? m_Bounds;
		
		/// <summary>
		/// Lines of the pending text, split at Return; it always holds at least one entry, an empty
		/// string after construction or a commit.
		/// </summary>
		private readonly List<string> m_Strings;
		
		/// <summary>
		/// Caret as a line index into m_Strings and a character index within that line. The key
		/// handlers keep the column between 0 and that line's length.
		/// </summary>
		private int m_CaretLinePos;
		private int m_CaretSymbolPos;
		
		/// <summary>
		/// True while key presses edit the text and the caret is drawn. Set by DragEnd and focus
		/// gain; cleared on commit and on focus loss.
		/// </summary>
		private bool m_IsInputEnabled;
		
		private FontFamily m_FontFamily;
		private FontStyle m_FontStyle;
		private FontWeight m_FontWeight;
		private FontStretch m_FontStretch;
		private double m_FontSize;
		private TextAlignment m_TextAlignment;
		private Brush m_TextBrush;
		
		/// <summary>
		/// Each style property below raises invalidation only when the value actually changes. The
		/// values style the pending box in Render and are copied into the element when it is
		/// committed.
		/// </summary>
		public FontFamily FontFamily
		{
			get
			{
				return m_FontFamily;
			}
			set
			{
				if (value == null)
					throw new PropertyAssignmentException(value, nameof(FontFamily));
				
				if (m_FontFamily == value) return;
				
				m_FontFamily = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public FontStyle FontStyle
		{
			get
			{
				return m_FontStyle;
			}
			set
			{
				if (m_FontStyle == value) return;
				
				m_FontStyle = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public FontWeight FontWeight
		{
			get
			{
				return m_FontWeight;
			}
			set
			{
				if (m_FontWeight == value) return;
				
				m_FontWeight = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public FontStretch FontStretch
		{
			get
			{
				return m_FontStretch;
			}
			set
			{
				if (m_FontStretch == value) return;
				
				m_FontStretch = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public double FontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				// Rejects zero, negative, NaN and infinite sizes, since the size scales line
				// height and glyph geometry in Render.
				if (value <= 0 || Double.IsNaN(value) || Double.IsInfinity(value))
					throw new PropertyAssignmentException(value, nameof(FontSize));
				
				if (m_FontSize == value) return;
				
				m_FontSize = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public TextAlignment TextAlignment
		{
			get
			{
				return m_TextAlignment;
			}
			set
			{
				if (!Enum.IsDefined(typeof (TextAlignment), value))
					throw new PropertyAssignmentException(value, nameof(TextAlignment));
				
				if (m_TextAlignment == value) return;
				
				m_TextAlignment = value;
				RaiseInvalidatedEvent();
			}
		}
		
		public Brush TextBrush
		{
			get
			{
				return m_TextBrush;
			}
			set
			{
				if (m_TextBrush == value) return;
				
				m_TextBrush = value;
				RaiseInvalidatedEvent();
			}
		}
		
		
		/// <summary>
		/// Starts with no box, a single empty line, the caret at (0,0), input off and default black
		/// left-aligned 14-unit text.
		/// </summary>
		public MapViewPaintTextTool(MapViewElementCollection collection)
		{
			if (collection == null)
				throw new ParameterException("collection", collection);
			
			m_Elements = collection;
			m_Bounds = null;
			
			m_Strings = new List<string>();
			m_Strings.Add(string.Empty);
			m_CaretLinePos = 0;
			m_CaretSymbolPos = 0;
			
			m_IsInputEnabled = false;
			
			m_FontFamily = new FontFamily("Segoe UI");
			m_FontStyle = FontStyles.Normal;
			m_FontWeight = FontWeights.Normal;
			m_FontStretch = FontStretches.Normal;
			m_FontSize = 14;
			m_TextAlignment = TextAlignment.Left;
			m_TextBrush = Brushes.Black;
		}
		
		
		/// <summary>
		/// Subscribes to focus changes so typing pauses and resumes with keyboard focus. Deactivate
		/// must receive the same control to unsubscribe.
		/// </summary>
		public override void Activate(MapView control)
		{
			if (control == null)
				throw new ParameterException("control", control);
			
			control.GotKeyboardFocus += Control_GotKeyboardFocus;
			control.LostKeyboardFocus += Control_LostKeyboardFocus;
		}
		
		
		public override void Deactivate(MapView control)
		{
			if (control == null)
				throw new ParameterException("control", control);
			
			// Commits any pending box before the tool is switched away, so typed text is not lost.
			if (m_Bounds != null)
			{
				m_IsInputEnabled = false;
				CreateElement();
				m_Bounds = null;
				
				RaiseInvalidatedEvent();
			}
			
			control.GotKeyboardFocus -= Control_GotKeyboardFocus;
			control.LostKeyboardFocus -= Control_LostKeyboardFocus;
		}
		
		
		/// <summary>
		/// Builds an element only when there is more than one line or the single line has
		/// non-whitespace text; several empty lines still produce an element. Lines are joined with
		/// "\n". Reads m_Bounds.Value, so callers only call it while a box exists. The text and
		/// caret are reset in every case.
		/// </summary>
		private void CreateElement()
		{
			if (m_Strings.Count != 1 || !string.IsNullOrWhiteSpace(m_Strings[0]))
			{
				MapViewPaintTextElement element = new MapViewPaintTextElement();
				element.Bounds = m_Bounds.Value;
				element.FontFamily = m_FontFamily;
				element.FontStyle = m_FontStyle;
				element.FontWeight = m_FontWeight;
				element.FontStretch = m_FontStretch;
				element.FontSize = m_FontSize;
				element.TextAlignment = m_TextAlignment;
				element.TextBrush = m_TextBrush;
				element.Text = string.Join("\n", m_Strings);
				m_Elements.Add(element);
			}
			
			m_Strings.Clear();
			m_Strings.Add(string.Empty);
			m_CaretLinePos = 0;
			m_CaretSymbolPos = 0;
		}
		
		
		/// <summary>
		/// Returns null when there is no position or the point is neither on the pending box nor
		/// inside the origin rectangle. The left edge is tested before the right and the top before
		/// the bottom. On a box narrower than 2*FRAME pixels on screen, the left side therefore
		/// wins. Each case puts the grabbed corner or edge in End and its opposite in Begin. For
		/// example, the top-left corner gets Begin=BottomRight and End=TopLeft, so dragging moves
		/// the top-left.
		/// </summary>
		public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
		{
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			DragCaptureRequest request = null;
			
			if (position != null)
			{
				RectConstructor constructor;
				
				// The creation case needs the point in origin units, while the hit test runs in
				// screen pixels on the box mapped by GetTargetCoords.
				Point originPos = navigator.GetOriginCoords(position.Value);
				
				if (m_Bounds != null)
				{
					var o = m_Bounds.Value;
					var t = navigator.GetTargetCoords(o);
					
					Point p = position.Value;
					
					if (t.Left - FRAME <= p.X && p.X <= t.Right + FRAME &&
					    t.Top - FRAME <= p.Y && p.Y <= t.Bottom + FRAME)
					{
						if (Math.Abs(t.Left - p.X) <= FRAME)
						{
							if (Math.Abs(t.Top - p.Y) <= FRAME)
							{
								constructor = new RectConstructor(o.BottomRight, o.TopLeft, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNWSE, constructor);
							}
							else if (Math.Abs(t.Bottom - p.Y) <= FRAME)
							{
								constructor = new RectConstructor(o.TopRight, o.BottomLeft, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNESW, constructor);
							}
							else
							{
								// On the left edge, End is the bottom-left corner, but only its X
								// moves under a Width drag.
								constructor = new RectConstructor(o.TopRight, o.BottomLeft, RectTransformType.Width);
								request = CreateDragCaptureRequest(Cursors.SizeWE, constructor);
							}
						}
						else if (Math.Abs(t.Right - p.X) <= FRAME)
						{
							if (Math.Abs(t.Top - p.Y) <= FRAME)
							{
								constructor = new RectConstructor(o.BottomLeft, o.TopRight, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNESW, constructor);
							}
							else if (Math.Abs(t.Bottom - p.Y) <= FRAME)
							{
								constructor = new RectConstructor(o.TopLeft, o.BottomRight, RectTransformType.Size);
								request = CreateDragCaptureRequest(Cursors.SizeNWSE, constructor);
							}
							else
							{
								constructor = new RectConstructor(o.TopLeft, o.BottomRight, RectTransformType.Width);
								request = CreateDragCaptureRequest(Cursors.SizeWE, constructor);
							}
						}
						else if (Math.Abs(t.Top - p.Y) <= FRAME)
						{
							// On the top edge, End is the top-right corner and only its Y moves
							// under a Height drag.
							constructor = new RectConstructor(o.BottomLeft, o.TopRight, RectTransformType.Height);
							request = CreateDragCaptureRequest(Cursors.SizeNS, constructor);
						}
						else if (Math.Abs(t.Bottom - p.Y) <= FRAME)
						{
							constructor = new RectConstructor(o.TopLeft, o.BottomRight, RectTransformType.Height);
							request = CreateDragCaptureRequest(Cursors.SizeNS, constructor);
						}
						else
						{
							// Inside the box away from every edge, the whole box is moved.
							constructor = new RectConstructor(o.TopLeft, o.BottomRight, RectTransformType.Location);
							request = CreateDragCaptureRequest(Cursors.SizeAll, constructor);
						}
					}
				}
				
				// A new box can only be started when no edge or interior of the existing box was
				// hit and the point lies on the map.
				if (request == null && navigator.OriginRectangle.Contains(originPos))
				{
					constructor = new RectConstructor(originPos, originPos, RectTransformType.Creation);
					request = CreateDragCaptureRequest(Cursors.Cross, constructor);
				}
			}
			
			return request;
		}
		
		
		/// <summary>
		/// Only Creation acts here. It commits the previous box first, then opens an EDGE_MIN
		/// square at the press point, so a click without movement still leaves a usable box.
		/// </summary>
		protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException("request", request);
			
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			RectConstructor constructor = request.Context as RectConstructor;
			
			if (constructor != null && constructor.Type == RectTransformType.Creation)
			{
				if (m_Bounds != null)
				{
					m_IsInputEnabled = false;
					CreateElement();
				}
				
				m_Bounds = new Rect(constructor.Begin, new Size(EDGE_MIN, EDGE_MIN));
				RaiseInvalidatedEvent();
			}
		}
		
		
		/// <summary>
		/// The offset is in screen pixels, so it is divided by Scale to move the corners in origin
		/// units.
		/// </summary>
		protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
		{
			if (request == null)
				throw new ParameterException("request", request);
			
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			Point newBegin;
			Point newEnd;
			Rect originBounds = navigator.OriginRectangle;
			
			Rect newBounds;
			
			RectConstructor constructor = request.Context as RectConstructor;
			
			if (constructor != null)
			{
				switch (constructor.Type)
				{
					case RectTransformType.Location:
						constructor.Begin += offset / navigator.Scale;
						constructor.End += offset / navigator.Scale;
						break;
					
					case RectTransformType.Creation:
					case RectTransformType.Size:
						constructor.End += offset / navigator.Scale;
						break;
					
					case RectTransformType.Width:
						constructor.End = new Point(
							constructor.End.X + offset.X / navigator.Scale,
							constructor.End.Y);
						break;
					
					case RectTransformType.Height:
						constructor.End = new Point(
							constructor.End.X,
							constructor.End.Y + offset.Y / navigator.Scale);
						break;
				}
				
				// Clamps a working copy and never writes it back, so the constructor keeps
				// following the raw pointer. Dragging past the map edge and back resumes where the
				// pointer returns.
				newBegin = constructor.Begin;
				newEnd = constructor.End;
				
				switch (constructor.Type)
				{
					case RectTransformType.Creation:
					case RectTransformType.Size:
						// Math.Sign(2*Math.Sign(d)+1) is +1 for d >= 0 and -1 for d < 0, so End is
						// pushed at least EDGE_MIN from Begin on its own side. For example, with
						// Begin.X=100: End.X=120 gives 150, and End.X=70 gives 50. The result is
						// then clamped to the origin rectangle.
						newEnd.X = Math.Max(originBounds.Left, Math.Min(
							newBegin.X + Math.Sign(2 * Math.Sign(newEnd.X - newBegin.X) + 1) *
							Math.Max(Math.Abs(newEnd.X - newBegin.X), EDGE_MIN), originBounds.Right));
						
						newEnd.Y = Math.Max(originBounds.Top, Math.Min(
							newBegin.Y + Math.Sign(2 * Math.Sign(newEnd.Y - newBegin.Y) + 1) *
							Math.Max(Math.Abs(newEnd.Y - newBegin.Y), EDGE_MIN), originBounds.Bottom));
						break;
					
					case RectTransformType.Width:
						newEnd.X = Math.Max(originBounds.Left, Math.Min(
							newBegin.X + Math.Sign(2 * Math.Sign(newEnd.X - newBegin.X) + 1) *
							Math.Max(Math.Abs(newEnd.X - newBegin.X), EDGE_MIN), originBounds.Right));
						break;
					
					case RectTransformType.Height:
						newEnd.Y = Math.Max(originBounds.Top, Math.Min(
							newBegin.Y + Math.Sign(2 * Math.Sign(newEnd.Y - newBegin.Y) + 1) *
							Math.Max(Math.Abs(newEnd.Y - newBegin.Y), EDGE_MIN), originBounds.Bottom));
						break;
				}
				
				
				// Location skips the step above, but here the size is still at least EDGE_MIN. X
				// and Y are clamped so the whole box stays on the map. With a map from 0 to 1000
				// and a width of 200, a requested X of 900 becomes 800.
				newBounds = new Rect();
				newBounds.Width = Math.Max(EDGE_MIN, Math.Abs(newEnd.X - newBegin.X));
				newBounds.Height = Math.Max(EDGE_MIN, Math.Abs(newEnd.Y - newBegin.Y));
				newBounds.X = Math.Max(originBounds.Left, Math.Min(
					Math.Min(newBegin.X, newEnd.X), originBounds.Right - newBounds.Width));
				newBounds.Y = Math.Max(originBounds.Top, Math.Min(
					Math.Min(newBegin.Y, newEnd.Y), originBounds.Bottom - newBounds.Height));
				
				m_Bounds = newBounds;
				RaiseInvalidatedEvent();
				
				
				// The cursor is rechecked from the raw corners because a Size drag can cross over
				// Begin. When exactly one axis is reversed, the product of the signs is negative
				// and the NESW cursor is shown. A zero difference gives NWSE.
				newBegin = constructor.Begin;
				newEnd = constructor.End;
				if (constructor.Type == RectTransformType.Size)
				{
					request.Cursor = Math.Sign(newEnd.X - newBegin.X) * Math.Sign(newEnd.Y - newBegin.Y) < 0
						? Cursors.SizeNESW
						: Cursors.SizeNWSE;
				}
			}
		}
		
		
		/// <summary>
		/// Any rectangle drag, whether creating, moving or resizing, ends with typing enabled for
		/// the box.
		/// </summary>
		protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
		{
			if (request == null)
				throw new ParameterException("request", request);
			
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			RectConstructor constructor = request.Context as RectConstructor;
			
			if (constructor != null)
			{
				m_IsInputEnabled = true;
				RaiseInvalidatedEvent();
			}
		}
		
		
		/// <summary>
		/// A single right click commits the pending text and removes the box. Double clicks and
		/// clicks while input is off are not handled and return false.
		/// </summary>
		public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
		{
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			bool doInvalidate = false;
			
			if (!isDoubleClick)
			{
				if (m_IsInputEnabled)
				{
					m_IsInputEnabled = false;
					CreateElement();
					m_Bounds = null;
					RaiseInvalidatedEvent();
					doInvalidate = true;
				}
			}
			
			return doInvalidate;
		}
		
		
		/// <summary>
		/// The return value reports whether the key was consumed. Arrow keys that cannot move the
		/// caret still return true. Escape commits and closes the box but returns false.
		/// </summary>
		public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
		{
			if (navigator == null)
				throw new ParameterException("navigator", navigator);
			
			if (!Enum.IsDefined(typeof (Key), key))
				throw new ParameterException("key", key);
			
			bool doInvalidate = false;
			
			if (m_IsInputEnabled)
			{
				switch (key)
				{
					case Key.Escape:
						m_IsInputEnabled = false;
						CreateElement();
						m_Bounds = null;
						RaiseInvalidatedEvent();
						break;
					
					// At the start of a line, Backspace joins it onto the previous line and places
					// the caret at the old end of that line. For example, ["ab","cd"] with the
					// caret at (1,0) becomes ["abcd"] with the caret at (0,2).
					case Key.Back:
						if (m_CaretSymbolPos == 0)
						{
							if (m_CaretLinePos != 0)
							{
								doInvalidate = true;
								m_CaretLinePos--;
								m_CaretSymbolPos = m_Strings[m_CaretLinePos].Length;
								m_Strings[m_CaretLinePos] += m_Strings[m_CaretLinePos + 1];
								m_Strings.RemoveAt(m_CaretLinePos + 1);
								RaiseInvalidatedEvent();
							}
						}
						else
						{
							doInvalidate = true;
							m_CaretSymbolPos--;
							m_Strings[m_CaretLinePos] = m_Strings[m_CaretLinePos].Remove(m_CaretSymbolPos, 1);
							RaiseInvalidatedEvent();
						}
						break;
					
					// At the end of a line, Delete pulls the next line up into it and leaves the
					// caret where it is. On the last line nothing happens.
					case Key.Delete:
						if (m_CaretSymbolPos == m_Strings[m_CaretLinePos].Length)
						{
							if (m_CaretLinePos != m_Strings.Count - 1)
							{
								doInvalidate = true;
								m_Strings[m_CaretLinePos] += m_Strings[m_CaretLinePos + 1];
								m_Strings.RemoveAt(m_CaretLinePos + 1);
								RaiseInvalidatedEvent();
							}
						}
						else
						{
							doInvalidate = true;
							m_Strings[m_CaretLinePos] = m_Strings[m_CaretLinePos].Remove(m_CaretSymbolPos, 1);
							RaiseInvalidatedEvent();
						}
						break;
					
					case Key.Left:
						if (m_CaretSymbolPos != 0)
						{
							doInvalidate = true;
							m_CaretSymbolPos--;
							RaiseInvalidatedEvent();
						}
						else
						{
							if (m_CaretLinePos != 0)
							{
								doInvalidate = true;
								m_CaretLinePos--;
								m_CaretSymbolPos = m_Strings[m_CaretLinePos].Length;
								RaiseInvalidatedEvent();
							}
							else
								doInvalidate = true;
						}
						break;
					
					case Key.Right:
						if (m_CaretSymbolPos != m_Strings[m_CaretLinePos].Length)
						{
							doInvalidate = true;
							m_CaretSymbolPos++;
							RaiseInvalidatedEvent();
						}
						else
						{
							if (m_CaretLinePos != m_Strings.Count - 1)
							{
								doInvalidate = true;
								m_CaretLinePos++;
								m_CaretSymbolPos = 0;
								RaiseInvalidatedEvent();
							}
							else
								doInvalidate = true;
						}
						break;
					
					// Up and Down keep the column but clamp it to the target line's length: column
					// 7 onto a 3-character line becomes 3. On the first line Up jumps to column 0,
					// and on the last line Down jumps to the end.
					case Key.Up:
						if (m_CaretLinePos != 0)
						{
							doInvalidate = true;
							m_CaretLinePos--;
							m_CaretSymbolPos = Math.Min(m_CaretSymbolPos, m_Strings[m_CaretLinePos].Length);
							RaiseInvalidatedEvent();
						}
						else
						{
							if (m_CaretSymbolPos != 0)
							{
								doInvalidate = true;
								m_CaretSymbolPos = 0;
								RaiseInvalidatedEvent();
							}
							else
								doInvalidate = true;
						}
						break;
					
					case Key.Down:
						if (m_CaretLinePos != m_Strings.Count - 1)
						{
							doInvalidate = true;
							m_CaretLinePos++;
							m_CaretSymbolPos = Math.Min(m_CaretSymbolPos, m_Strings[m_CaretLinePos].Length);
							RaiseInvalidatedEvent();
						}
						else
						{
							if (m_CaretSymbolPos != m_Strings[m_CaretLinePos].Length)
							{
								doInvalidate = true;
								m_CaretSymbolPos = m_Strings[m_CaretLinePos].Length;
								RaiseInvalidatedEvent();
							}
							else
								doInvalidate = true;
						}
						break;
					
					// Splits the line at the caret. "hello" with the caret at 2 becomes "he" and
					// "llo", with the caret at the start of the new line.
					case Key.Return:
						doInvalidate = true;
						m_Strings.Insert(m_CaretLinePos + 1, m_Strings[m_CaretLinePos].Substring(m_CaretSymbolPos));
						m_Strings[m_CaretLinePos] = m_Strings[m_CaretLinePos].Substring(0, m_CaretSymbolPos);
						m_CaretLinePos++;
						m_CaretSymbolPos = 0;
						RaiseInvalidatedEvent();
						break;
					
					// Any other key is typed if it maps to one character. Ctrl without Alt is
					// excluded so shortcuts insert nothing. Ctrl+Alt passes, which is how AltGr is
					// reported on Windows. Shift is not part of the mask.
					default:
						char ch;
						
						if ((modifiers & (ModifierKeys.Control | ModifierKeys.Alt)) != ModifierKeys.Control &&
						    CharHelper.GetCharFromKey(key, out ch))
						{
							doInvalidate = true;
							m_Strings[m_CaretLinePos] = m_Strings[m_CaretLinePos].Insert(m_CaretSymbolPos, ch.ToString());
							m_CaretSymbolPos++;
							RaiseInvalidatedEvent();
						}
						break;
				}
			}
			
			return doInvalidate;
		}
		
		
		/// <summary>
		/// Committed elements are drawn first so the pending box appears on top of them.
		/// </summary>
		public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
		{
			if (renderer == null)
				throw new ParameterException("renderer", renderer);

			if (navigator == null)
				throw new ParameterException("navigator", navigator);

			foreach (var element in m_Elements)
				element.Render(renderer, navigator);

			if (m_Bounds != null)
			{
				Point origin = new Point(0.0, 0.0);
				var targetBounds = navigator.GetTargetCoords(m_Bounds.Value);

				// Line height in screen pixels: the font's line spacing times FontSize, rounded up
				// in origin units and then scaled. For example, a spacing of 1.33 at size 14 gives
				// 18.62, rounded to 19, which is 38 pixels at scale 2.
				double lineHeight = Math.Ceiling(m_FontFamily.LineSpacing * m_FontSize) * navigator.Scale;
				
				Typeface typeface = new Typeface(m_FontFamily, m_FontStyle, m_FontWeight, m_FontStretch);

				// Starts from whether all lines fit vertically. The loop then also requires every
				// non-empty line to fit the width. The result picks black or red for the frame.
				bool isTextFit = m_Strings.Count * lineHeight <= targetBounds.Height;

				// The clip reaches one pixel past the right and bottom edges of the box. Text and
				// caret outside it are hidden.
				RectangleGeometry clip = new RectangleGeometry(new Rect(targetBounds.X, targetBounds.Y,
					targetBounds.Width + 1, targetBounds.Height + 1));
				
				renderer.Context.PushClip(clip);

				for (int i = 0; i < m_Strings.Count; i++)
				{
					// Empty lines draw nothing but still take their slot, because the vertical
					// offset uses the index i.
					if (m_Strings[i] == string.Empty)
						continue;
					
					// Text is formatted at the unscaled size. Its geometry is scaled by the
					// transform below, so the widths used for alignment are multiplied by Scale
					// too.
					var ft = renderer.GetFormattedText(m_Strings[i], typeface, m_FontSize, m_TextBrush);

					var width = ft.WidthIncludingTrailingWhitespace * navigator.Scale;

					double offset;
					
					switch (m_TextAlignment)
					{
						case TextAlignment.Right:
							offset = targetBounds.Width - width;
							break;
						
						case TextAlignment.Center:
							offset = 0.5 * (targetBounds.Width - width);
							break;
						
						default:
							offset = 0;
							break;
					}

					var effectiveOffset = offset;
					
					isTextFit &= width <= targetBounds.Width;
					
					var transform = new MatrixTransform(
						navigator.Scale, 0, 0, navigator.Scale,
						targetBounds.X + effectiveOffset, targetBounds.Y + i * lineHeight);
					
					var geom = Geometry.Combine(
						ft.BuildGeometry(origin), Geometry.Empty,
						GeometryCombineMode.Union, transform);

					renderer.Context.DrawGeometry(m_TextBrush, null, geom);
				}

				// The caret uses the same alignment offset as its line. A space is appended before
				// measuring, so a caret at the end of the line still has a character whose
				// highlight box gives its position.
				if(m_IsInputEnabled)
				{
					var ft = renderer.GetFormattedText(
						m_Strings[m_CaretLinePos], typeface,
						m_FontSize, m_TextBrush);

					var width = ft.WidthIncludingTrailingWhitespace * navigator.Scale;

					double offset;
					
					switch (m_TextAlignment)
					{
						case TextAlignment.Right:
							offset = targetBounds.Width - width;
							break;
						
						case TextAlignment.Center:
							offset = 0.5 * (targetBounds.Width - width);
							break;
						
						default:
							offset = 0;
							break;
					}

					var effectiveOffset = offset;
					
					ft = renderer.GetFormattedText(m_Strings[m_CaretLinePos] + " ", typeface, m_FontSize, m_TextBrush);
					
					var transform = new MatrixTransform(
						navigator.Scale, 0, 0, navigator.Scale,
						targetBounds.X + effectiveOffset, targetBounds.Y + m_CaretLinePos * lineHeight);
					
					var geom = Geometry.Combine(ft.BuildHighlightGeometry(origin, m_CaretSymbolPos, 1), Geometry.Empty,
						GeometryCombineMode.Union, transform);

					Pen pen = new Pen(m_TextBrush, 1);
					pen.StartLineCap = PenLineCap.Flat;
					pen.EndLineCap = PenLineCap.Flat;

					var carretBounds = geom.GetRenderBounds(pen);

					var guidelines4 = new GuidelineSet();
					// Snaps the one-pixel caret line to a pixel boundary half a pixel past its X,
					// so it stays sharp.
					guidelines4.GuidelinesX.Add(carretBounds.X + 1 + 0.5);

					renderer.Context.PushGuidelineSet(guidelines4);
					
					// Only the bottom end point is animated. It stays put for the first 500 ms,
					// then jumps to the top point for the rest of each second, collapsing the
					// line, which makes the caret blink.
					PointAnimationUsingKeyFrames caretBlinkAnimation = new PointAnimationUsingKeyFrames();
					caretBlinkAnimation.KeyFrames.Add(new DiscretePointKeyFrame(
						new Point(carretBounds.X + 1, carretBounds.Y), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500))));
					caretBlinkAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(1000));
					caretBlinkAnimation.RepeatBehavior = RepeatBehavior.Forever;
					
					renderer.Context.DrawLine(
						pen, new Point(carretBounds.X + 1, carretBounds.Y), null, 
						new Point(carretBounds.X + 1, carretBounds.Y + carretBounds.Height), caretBlinkAnimation.CreateClock());
					
					// Pops the caret's guideline set; the clip pushed earlier is still active
					// until the next Pop.
					renderer.Context.Pop();
				}

				renderer.Context.Pop();

				// Half-pixel guidelines on all four edges keep the one-pixel dashed frame crisp.
				var guidelines1 = new GuidelineSet();
				guidelines1.GuidelinesX.Add(targetBounds.Left + 0.5);
				guidelines1.GuidelinesX.Add(targetBounds.Right + 0.5);
				guidelines1.GuidelinesY.Add(targetBounds.Top + 0.5);
				guidelines1.GuidelinesY.Add(targetBounds.Bottom + 0.5);

				renderer.Context.PushGuidelineSet(guidelines1);
				
				// The dashed translucent outline and the heavier marks below share the isTextFit
				// colour choice.
				var pen2 = new Pen(
					new SolidColorBrush(isTextFit
						? Color.FromArgb(100, 0, 0, 0)
						: Color.FromArgb(100, 255, 0, 0)), 1);
				
				pen2.DashStyle = DashStyles.Dash;
				pen2.DashCap = PenLineCap.Flat;
				pen2.LineJoin = PenLineJoin.Round;
				
				renderer.Context.DrawRectangle(null, pen2, targetBounds);
				
				var pen1 = new Pen(
					new SolidColorBrush(isTextFit
						? Colors.Black
						: Colors.Red), 1.5);
				
				pen1.StartLineCap = PenLineCap.Square;
				pen1.EndLineCap = PenLineCap.Square;
				
				// Marks sit at each corner and each edge midpoint, at most 8 pixels long and at
				// most a sixth of the side. A 30-pixel-wide box gets 5-pixel marks and a 120-pixel
				// one gets 8.
				double wSerifLength = Math.Max(0, Math.Min(8, targetBounds.Width / 6));
				double hSerifLength = Math.Max(0, Math.Min(8, targetBounds.Height / 6));
				
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X, targetBounds.Y), new Point(targetBounds.X + wSerifLength, targetBounds.Y));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width / 2 - wSerifLength, targetBounds.Y), new Point(targetBounds.X + targetBounds.Width / 2 + wSerifLength, targetBounds.Y));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width - wSerifLength, targetBounds.Y), new Point(targetBounds.X + targetBounds.Width - 0, targetBounds.Y));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width, targetBounds.Y), new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + hSerifLength));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + targetBounds.Height / 2 - hSerifLength), new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + targetBounds.Height / 2 + hSerifLength));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + targetBounds.Height - hSerifLength), new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + targetBounds.Height - 0));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width, targetBounds.Y + targetBounds.Height), new Point(targetBounds.X + targetBounds.Width - wSerifLength, targetBounds.Y + targetBounds.Height));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + targetBounds.Width / 2 + wSerifLength, targetBounds.Y + targetBounds.Height), new Point(targetBounds.X + targetBounds.Width / 2 - wSerifLength, targetBounds.Y + targetBounds.Height));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X + wSerifLength, targetBounds.Y + targetBounds.Height), new Point(targetBounds.X, targetBounds.Y + targetBounds.Height));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X, targetBounds.Y + targetBounds.Height), new Point(targetBounds.X, targetBounds.Y + targetBounds.Height - hSerifLength));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X, targetBounds.Y + targetBounds.Height / 2 + hSerifLength), new Point(targetBounds.X, targetBounds.Y + targetBounds.Height / 2 - hSerifLength));
				renderer.Context.DrawLine(pen1, new Point(targetBounds.X, targetBounds.Y + hSerifLength), new Point(targetBounds.X, targetBounds.Y));
				
				// Pops the frame guidelines, matching the PushGuidelineSet above; the clip was
				// already popped before the frame was drawn.
				renderer.Context.Pop();
			}
		}
		
		
		/// <summary>
		/// Focus changes only toggle typing while a box exists, so gaining focus with no box does
		/// not enable input.
		/// </summary>
		private void Control_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
		{
			if (m_Bounds != null)
			{
				m_IsInputEnabled = true;
				RaiseInvalidatedEvent();
			}
		}
		
		
		private void Control_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
		{
			if (m_Bounds != null)
			{
				m_IsInputEnabled = false;
				RaiseInvalidatedEvent();
			}
		}
	}
}
