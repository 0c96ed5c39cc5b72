/*
 * A self-drawn Windows Forms button. The mouse, focus and enable handlers set four state flags,
 * and each change calls Invalidate. OnPaint then fills the client area with one state color, puts
 * the focus color on top and draws the text centred. When FormDialogResult is not None, a click or
 * a plain Enter sets that result on the containing form and closes it. Setting IsAutoSize starts a
 * layout pass that sizes the control to its measured text plus padding. Each of the four color
 * properties raises its own change event, and private ShouldSerialize/Reset pairs let the designer
 * persist and reset them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace LorlaTo.Survey.Specialized
{
	public class Button : Control
	{
		/// <summary>
		/// When this is not None, a click or a plain Enter copies it to the hosting form's
		/// DialogResult and closes the form; None leaves the form alone.
		/// </summary>
		private DialogResult m_FormDialogResult;
		private bool m_IsAutoSize;
		/// <summary>
		/// The flags below are set by the input, focus and enable handlers and read by OnPaint to
		/// choose which overlays to draw.
		/// </summary>
		private bool m_IsMouseOver;
		private Color m_MouseOverColor;
		private bool m_IsPressed;
		private Color m_PressedColor;
		private bool m_IsDisabled;
		private Color m_DisabledColor;
		private bool m_IsFocused;
		private Color m_FocusedColor;

		[Category("Behavior"), DefaultValue(DialogResult.None)]
		public DialogResult FormDialogResult
		{
			get { return m_FormDialogResult; }
			set { m_FormDialogResult = value; }
		}

		[Category("Layout"), DefaultValue(false)]
		public bool IsAutoSize
		{
			get { return m_IsAutoSize; }
			set
			{
				if(m_IsAutoSize != value)
				{
					m_IsAutoSize = value;
					// Passing "IsAutoSize" as the affected property matters, because OnLayout
					// resizes only for layout passes that carry that name.
					PerformLayout(this, "IsAutoSize");
					Invalidate();
				}
			}
		}

		[Category("Appearance")]
		public Color MouseOverColor
		{
			get { return m_MouseOverColor; }
			set
			{
				if(m_MouseOverColor != value)
				{
					m_MouseOverColor = value;
					OnMouseOverColorChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		public Color PressedColor
		{
			get { return m_PressedColor; }
			set
			{
				if (m_PressedColor != value)
				{
					m_PressedColor = value;
					OnPressedColorChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		public Color DisabledColor
		{
			get { return m_DisabledColor; }
			set
			{
				if (m_DisabledColor != value)
				{
					m_DisabledColor = value;
					OnDisabledColorChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		public Color FocusedColor
		{
			get { return m_FocusedColor; }
			set
			{
				if (m_FocusedColor != value)
				{
					m_FocusedColor = value;
					OnFocusedColorChanged(EventArgs.Empty);
				}
			}
		}

		public static readonly Color DefaultMouseOverColor = SystemColors.ControlDark;
		public static readonly Color DefaultPressedColor = SystemColors.ControlDarkDark;
		public static readonly Color DefaultDisabledColor = SystemColors.ControlLight;
		/// <summary>
		/// Alpha 20 of 255 makes the focus fill a faint blue tint over whatever state color lies
		/// beneath it.
		/// </summary>
		public static readonly Color DefaultFocusedColor = Color.FromArgb(20, Color.Blue);

		[Category("PropertyChanged")]
		public event EventHandler MouseOverColorChanged;

		[Category("PropertyChanged")]
		public event EventHandler PressedColorChanged;

		[Category("PropertyChanged")]
		public event EventHandler DisabledColorChanged;

		[Category("PropertyChanged")]
		public event EventHandler FocusedColorChanged;

		public Button()
		{
			m_FormDialogResult = DialogResult.None;
			m_IsAutoSize = false;
			m_IsMouseOver = false;
			m_MouseOverColor = DefaultMouseOverColor;
			m_IsPressed = false;
			m_PressedColor = DefaultPressedColor;
			// The flags start from the control's current state; after this only the handlers below
			// change them.
			m_IsDisabled = !Enabled;
			m_DisabledColor = DefaultDisabledColor;
			m_IsFocused = Focused;
			m_FocusedColor = DefaultFocusedColor;

			// UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, double buffering
			// avoids flicker, and ResizeRedraw repaints on resize so the centred text stays
			// centred.
			SetStyle(ControlStyles.UserPaint |
					 ControlStyles.ResizeRedraw |
					 ControlStyles.OptimizedDoubleBuffer |
					 ControlStyles.AllPaintingInWmPaint,
				true);
		}

		// Determines whether a value different from DefaultMouseOverColor has to be persisted.
		private bool ShouldSerializeMouseOverColor()
		{
			// The designer finds ShouldSerializeX/ResetX pairs by name through reflection, so
			// these private methods are used even though no code here calls them.
			return m_MouseOverColor != DefaultMouseOverColor;
		}

		// Reset the MouseOverColor property back to DefaultMouseOverColor.
		private void ResetMouseOverColor()
		{
			m_MouseOverColor = DefaultMouseOverColor;
			Invalidate();
		}

		// Determines whether a value different from DefaultPressedColor has to be persisted.
		private bool ShouldSerializePressedColor()
		{
			return m_PressedColor != DefaultPressedColor;
		}

		// Reset the PressedColor property back to DefaultPressedColor.
		private void ResetPressedColor()
		{
			m_PressedColor = DefaultPressedColor;
			Invalidate();
		}

		// Determines whether a value different from DefaultDisabledColor has to be persisted.
		private bool ShouldSerializeDisabledColor()
		{
			return m_DisabledColor != DefaultDisabledColor;
		}

		// Reset the DisabledColor property back to DefaultDisabledColor.
		private void ResetDisabledColor()
		{
			m_DisabledColor = DefaultDisabledColor;
			Invalidate();
		}

		// Determines whether a value different from DefaultFocusedColor has to be persisted.
		private bool ShouldSerializeFocusedColor()
		{
			return m_FocusedColor != DefaultFocusedColor;
		}

		// Reset the FocusedColor property back to DefaultFocusedColor.
		private void ResetFocusedColor()
		{
			m_FocusedColor = DefaultFocusedColor;
			Invalidate();
		}

		// Paint the background overlay layer.
		private void PaintBackgroundOverlayLayer(Graphics gs, Color overlay)
		{
			using (Brush br = new SolidBrush(overlay))
			{
				gs.FillRectangle(br, ClientRectangle);
			}
		}

		// Paint the text layer.
		private void PaintTextLayer(Graphics gs, double opacity = 1.0)
		{
			// This is the client area shrunk by Padding; for example, 100x30 with padding 5 on
			// every side gives a 90x20 box at (5,5).
			Rectangle rect = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);

			// FromArgb keeps ForeColor's RGB and replaces its alpha: opacity 0.5 gives (int)127.5
			// = 127, and 1.0 gives a fully opaque 255.
			using (Brush brush = new SolidBrush(Color.FromArgb((int)(255.0 * opacity), this.ForeColor)))
			{
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					// Text stays on one line, and text wider than the box is cut with an ellipsis
					// instead of wrapping.
					sf.FormatFlags = StringFormatFlags.NoWrap;
					sf.Trimming = StringTrimming.EllipsisCharacter;

					// The & mnemonic is underlined only when the system asks for keyboard cues; in
					// either case the & character itself is not drawn.
					if (ShowKeyboardCues)
					{
						sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					}
					else
					{
						sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
					}

					gs.DrawString(Text, Font, brush, rect, sf);
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs args)
		{
			base.OnLayout(args);

			// Only layout passes raised by the IsAutoSize setter resize the control; any other
			// layout leaves Size alone.
			if (args.AffectedControl == this && args.AffectedProperty == "IsAutoSize")
			{
				using (Graphics gs = this.CreateGraphics())
				{
					// MeasureString returns a SizeF and ToSize truncates it, so 40.7x13.2 becomes
					// 40x13; with padding 3 on every side the control becomes 46x19.
					Size sizeText = gs.MeasureString(this.Text, Font).ToSize();
					Size minSize = new Size(sizeText.Width + Padding.Horizontal, sizeText.Height + Padding.Vertical);

					// When IsAutoSize is turned off the text is still measured, but the current
					// Size is kept.
					if (m_IsAutoSize)
						Size = minSize;
				}
			}
		}

		// Paint event.
		protected override void OnPaint(PaintEventArgs args)
		{
			base.OnPaint(args);
			Graphics gs = args.Graphics;
			// The saved state is restored at the end, so the shared Graphics is handed back
			// unchanged for any later painting.
			GraphicsState state = gs.Save();

			// At most one state fill is drawn: disabled wins over pressed, and pressed over mouse
			// over. With none of them set, the normal background shows.
			if (m_IsDisabled)
			{
				PaintBackgroundOverlayLayer(args.Graphics, this.m_DisabledColor);
			}
			else if (m_IsPressed)
			{
				PaintBackgroundOverlayLayer(args.Graphics, this.m_PressedColor);
			}
			else if (m_IsMouseOver)
			{
				PaintBackgroundOverlayLayer(args.Graphics, this.m_MouseOverColor);
			}

			// The focus fill is drawn on top of any state fill, so the two colors blend while the
			// control has focus.
			if (m_IsFocused)
			{
				PaintBackgroundOverlayLayer(args.Graphics, this.m_FocusedColor);
			}

			// The text goes last so no overlay covers it; disabled text is drawn half transparent.
			if (m_IsDisabled)
			{
				PaintTextLayer(args.Graphics, 0.5);
			}
			else
			{
				PaintTextLayer(args.Graphics);
			}

			gs.Restore(state);
		}

		// Mouse enter event.
		protected override void OnMouseEnter(EventArgs args)
		{
			base.OnMouseEnter(args);

			// The guards in these handlers skip the repaint when the flag already has the new
			// value.
			if (!m_IsMouseOver)
			{
				m_IsMouseOver = true;
				Invalidate();
			}
		}

		// Mouse leave event.
		protected override void OnMouseLeave(EventArgs args)
		{
			base.OnMouseLeave(args);

			if (m_IsMouseOver)
			{
				m_IsMouseOver = false;
				Invalidate();
			}
		}

		// Mouse down event.
		protected override void OnMouseDown(MouseEventArgs args)
		{
			base.OnMouseDown(args);
			// Taking focus on a press also turns on the focus overlay, through OnGotFocus.
			Focus();

			if (!m_IsPressed)
			{
				m_IsPressed = true;
				Invalidate();
			}
		}

		// Mouse up event.
		protected override void OnMouseUp(MouseEventArgs args)
		{
			base.OnMouseUp(args);

			if (m_IsPressed)
			{
				m_IsPressed = false;
				Invalidate();
			}
		}

		// Mouse click event.
		protected override void OnMouseClick(MouseEventArgs args)
		{
			base.OnMouseClick(args);

			// With the default None a click only raises the base click handling and touches no
			// form.
			if (m_FormDialogResult != DialogResult.None)
			{
				Form frm = FindForm();
				frm.DialogResult = m_FormDialogResult;
				frm.Close();
			}
		}

		// Key down event.
		protected override void OnKeyDown(KeyEventArgs args)
		{
			base.OnKeyDown(args);

			// Only Enter without Ctrl, Alt or Shift counts. It is marked handled even when
			// FormDialogResult is None, so the keystroke goes no further.
			if (!args.Control && !args.Alt && !args.Shift && args.KeyCode == Keys.Enter)
			{
				if (m_FormDialogResult != DialogResult.None)
				{
					Form frm = FindForm();
					frm.DialogResult = m_FormDialogResult;
					frm.Close();
				}

				args.Handled = true;
			}
		}

		// GotFocus event.
		protected override void OnGotFocus(EventArgs args)
		{
			base.OnGotFocus(args);

			if (!m_IsFocused)
			{
				m_IsFocused = true;
				Invalidate();
			}
		}

		// LostFocus event.
		protected override void OnLostFocus(EventArgs args)
		{
			base.OnLostFocus(args);

			if (m_IsFocused)
			{
				m_IsFocused = false;
				Invalidate();
			}
		}

		// EnabledChanged event.
		protected override void OnEnabledChanged(EventArgs args)
		{
			base.OnEnabledChanged(args);
			m_IsDisabled = !m_IsDisabled;
			Invalidate();
		}

		// TextChanged event.
		protected override void OnTextChanged(EventArgs args)
		{
			base.OnTextChanged(args);
			// The text is drawn in OnPaint, so new text needs a repaint; the size is not measured
			// again here.
			this.Invalidate();
		}

		// PaddingChanged event.
		protected override void OnPaddingChanged(EventArgs args)
		{
			base.OnPaddingChanged(args);
			PerformLayout(this, "Padding");
			Invalidate();
		}

		// MouseOverColorChanged event.
		protected virtual void OnMouseOverColorChanged(EventArgs args)
		{
			// This throws for null args and raises the event only when it has subscribers; the
			// other three color events follow the same pattern.
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			if (MouseOverColorChanged != null)
				MouseOverColorChanged(this, args);
		}

		// PressedColorChanged event.
		protected virtual void OnPressedColorChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			if (PressedColorChanged != null)
				PressedColorChanged(this, args);
		}

		// DisabledColorChanged event.
		protected virtual void OnDisabledColorChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			if (DisabledColorChanged != null)
				DisabledColorChanged(this, args);
		}

		// FocusedColorChanged event.
		protected virtual void OnFocusedColorChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			if (FocusedColorChanged != null)
				FocusedColorChanged(this, args);
		}
	}
}
