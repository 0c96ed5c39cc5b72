/*
 * Shows a scrollable column of rows, each with an optional check box, an optional icon and a
 * one-line description, and toggles a row's checked state when it is clicked. The nested Item
 * raises change events. ListControl subscribes to them when the ObservableItemList reports an
 * addition and unsubscribes on removal. It repaints on appearance changes and forwards the
 * cancelable check change as its own events. Size settings are kept unscaled and converted to
 * pixels in OnLayout, using the scale built up in ScaleControl. OnPaint and hit testing read only
 * the converted m_Ds_ fields, so they depend on layout having run after any size change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Survey.Specialized
{
	public class ListControl : UserControl
	{
		/// <summary>
		/// Used both as the initial hover color and as the baseline that
		/// ShouldSerializeMouseOverItemColor and ResetMouseOverItemColor compare against.
		/// </summary>
		public static readonly Color DefaultMouseOverItemColor = SystemColors.ControlDark;

		private ObservableItemList<Item> m_Items;
		private int m_ItemHeight;
		private int m_CheckBoxSpace;
		private int m_IconSpace;
		private Color m_MouseOverItemColor;

		/// <summary>
		/// Product of every factor passed to ScaleControl; starts at one on both axes.
		/// </summary>
		private PointF m_DpiScale;
		/// <summary>
		/// The m_Ds_ fields hold pixel sizes derived in OnLayout from the unscaled settings and
		/// m_DpiScale; painting and hit testing use only these.
		/// </summary>
		private int m_Ds_ItemMargin;
		private int m_Ds_ItemHeight;
		private int m_Ds_CheckBoxSpace;
		private Size m_Ds_CheckBoxSize;
		private int m_Ds_IconSpace;
		private int m_Ds_TextIndent;

		/// <summary>
		/// Index of the enabled row under the pointer, or -1 for none; OnPaint fills that row with
		/// m_MouseOverItemColor.
		/// </summary>
		private int m_MouseOverItemIndex;

		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ObservableItemList<Item> Items
		{
			get { return m_Items; }
		}

		[Category("Appearance")]
		[DefaultValue(24)]
		public int ItemHeight
		{
			get { return m_ItemHeight; }
			// Negative heights are rejected, and an unchanged value skips both relayout and the
			// event. PerformLayout recomputes the pixel height and the scroll size from the new
			// value.
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", value, "The parameter value is out of range.");

				if (m_ItemHeight != value)
				{
					m_ItemHeight = value;
					PerformLayout();
					OnItemHeightChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(22)]
		public int CheckBoxSpace
		{
			get { return m_CheckBoxSpace; }
			// Width of the check box column before conversion; it follows the same validation and
			// relayout pattern as ItemHeight.
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", value, "The parameter value is out of range.");

				if (m_CheckBoxSpace != value)
				{
					m_CheckBoxSpace = value;
					PerformLayout();
					OnCheckBoxSpaceChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(22)]
		public int IconSpace
		{
			get { return m_IconSpace; }
			// Width of the icon column before conversion; the text is shifted by it whenever an
			// item uses an icon, even if no image is returned for it.
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value", value, "The parameter value is out of range.");

				if (m_IconSpace != value)
				{
					m_IconSpace = value;
					PerformLayout();
					OnIconSpaceChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		public Color MouseOverItemColor
		{
			get { return m_MouseOverItemColor; }
			// Only repaints, since the hover color affects no size.
			set
			{
				if (m_MouseOverItemColor != value)
				{
					m_MouseOverItemColor = value;
					Invalidate();
					OnMouseOverItemColorChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Behavior")]
		public event ItemEventHandler<Item> ItemAdded;

		[Category("Behavior")]
		public event ItemEventHandler<Item> ItemRemoved;

		/// <summary>
		/// Raised with a cancel flag before a row's check state changes; setting Cancel keeps the
		/// old state.
		/// </summary>
		[Category("Behavior")]
		public event ItemCancelEventHandler<Item> ItemCheckedChanging;

		[Category("Behavior")]
		public event ItemEventHandler<Item> ItemCheckedChanged;

		[Category("PropertyChanged")]
		public event EventHandler ItemHeightChanged;

		[Category("PropertyChanged")]
		public event EventHandler CheckBoxSpaceChanged;

		[Category("PropertyChanged")]
		public event EventHandler IconSpaceChanged;

		[Category("PropertyChanged")]
		public event EventHandler MouseOverItemColorChanged;

		public ListControl()
		{
			m_Items = new ObservableItemList<Item>();
			m_Items.Added += new ItemEventHandler<Item>(Items_Added);
			m_Items.Removed += new ItemEventHandler<Item>(Items_Removed);
			m_ItemHeight = 24;
			m_CheckBoxSpace = 22;
			m_IconSpace = 22;
			m_MouseOverItemColor = DefaultMouseOverItemColor;
			// No row is hovered until the first mouse move.
			m_MouseOverItemIndex = -1;
			m_DpiScale = new PointF(1f, 1f);

			// User painting with double buffering, and a full repaint on resize because row width
			// follows the client width.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// Standard double-click handling is turned off so a quick second click is not merged
			// into a double-click and still reaches OnMouseClick.
			SetStyle(ControlStyles.StandardDoubleClick, false);
		}

		/// <summary>
		/// Found by name by the designer: the color is written only when it differs from the
		/// default, and ResetMouseOverItemColor restores it.
		/// </summary>
		private bool ShouldSerializeMouseOverItemColor()
		{
			return m_MouseOverItemColor != DefaultMouseOverItemColor;
		}

		private void ResetMouseOverItemColor()
		{
			m_MouseOverItemColor = DefaultMouseOverItemColor;
			Invalidate();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Accumulates the scale factor so designer sizes can be turned into device pixels; until
			// scaling runs it stays one and sizes are used unscaled.
			m_DpiScale = new PointF(m_DpiScale.X * factor.Width, m_DpiScale.Y * factor.Height);
		}

		protected override void OnLayout(LayoutEventArgs args)
		{
			base.OnLayout(args);

			// One-pixel gap above each row and at the left and right edges; it is not scaled.
			m_Ds_ItemMargin = 1;
			// Conversion truncates: at a scale of 1.5 an ItemHeight of 24 becomes 36 pixels, and
			// the check box below becomes 21 by 21.
			m_Ds_ItemHeight = (int)(m_ItemHeight * m_DpiScale.Y);
			m_Ds_CheckBoxSpace = (int)(m_CheckBoxSpace * m_DpiScale.X);
			m_Ds_IconSpace = (int)(m_IconSpace * m_DpiScale.X);
			// The text indent of 3 and the check box size of 14 are fixed and scaled like the
			// settings.
			m_Ds_TextIndent = (int)(3f * m_DpiScale.X);
			m_Ds_CheckBoxSize = new Size((int)(14f * m_DpiScale.X), (int)(14f * m_DpiScale.Y));

			// Widest row in pixels: indent plus measured text plus whichever columns the item
			// uses; it stays zero when the list is empty.
			int maxWidth = 0;
			// A temporary Graphics is needed because text is measured outside of painting.
			using (Graphics graphics = CreateGraphics())
			{
				foreach (Item item in Items)
				{
					string text = item.Description ?? string.Empty;
					SizeF textSize = graphics.MeasureString(text, Font);
					int width = m_Ds_TextIndent + (int)Math.Ceiling(textSize.Width);
					if (item.UseCheckBox) width += m_Ds_CheckBoxSpace;
					if (item.UseIcon) width += m_Ds_IconSpace;
					maxWidth = Math.Max(width, maxWidth);
				}
			}

			// One margin at the top and one after each row. Example: three rows at height 24 and
			// margin 1 give 1 + 3 * 25 = 76 pixels.
			AutoScrollMinSize = new Size(2 * m_Ds_ItemMargin + maxWidth, m_Ds_ItemMargin + Items.Count * (m_Ds_ItemMargin + m_Ds_ItemHeight));
		}

		protected override void OnPaint(PaintEventArgs args)
		{
			base.OnPaint(args);

			// The whole content is drawn into a bitmap at least as large as the client area, and
			// the part under the scroll position is then copied to the screen.
			Size canvasSize = new Size(Math.Max(ClientSize.Width, AutoScrollMinSize.Width), Math.Max(ClientSize.Height, AutoScrollMinSize.Height));
			// AutoScrollPosition is negative when scrolled, so negating it gives the content
			// offset of the top-left visible pixel.
			Point origin = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			Rectangle visibleRect = new Rectangle(origin, ClientSize);

			using (Bitmap canvas = new Bitmap(canvasSize.Width, canvasSize.Height))
			using (Graphics graphics = Graphics.FromImage(canvas))
			{
				for (int i = 0; i < Items.Count; i++)
				{
					Item item = Items[i];
					Color itemColor = (i == m_MouseOverItemIndex) ? m_MouseOverItemColor : BackColor;
					// Row i starts at margin + i * (margin + height) and spans the canvas less one
					// pixel on each side; HitTestItem inverts the same formula.
					Rectangle itemRect = new Rectangle(m_Ds_ItemMargin, m_Ds_ItemMargin + i * (m_Ds_ItemMargin + m_Ds_ItemHeight), canvasSize.Width - 2, m_Ds_ItemHeight);

					using (Brush backBrush = new SolidBrush(itemColor))
						graphics.FillRectangle(backBrush, itemRect);

					if (item.UseCheckBox)
					{
						// Centers the box horizontally in the check box column and vertically in
						// the row.
						Point boxLocation = new Point(itemRect.X + m_Ds_CheckBoxSpace / 2 - m_Ds_CheckBoxSize.Width / 2, itemRect.Y + itemRect.Height / 2 - m_Ds_CheckBoxSize.Height / 2);
						Rectangle boxRect = new Rectangle(boxLocation, m_Ds_CheckBoxSize);
						graphics.FillRectangle(Brushes.White, boxRect);
						// DrawRectangle covers one pixel more than the width and height, so
						// shrinking keeps the border on the filled area.
						boxRect.Width--;
						boxRect.Height--;
						graphics.DrawRectangle(Pens.Gray, boxRect);

						if (item.IsChecked)
						{
							// Three points at fixed fractions of the box form the check mark, so
							// it scales with the box.
							PointF[] checkMark = new PointF[3];
							checkMark[0] = new PointF(boxRect.X + boxRect.Width * 0.2f, boxRect.Y + boxRect.Height * 0.5f);
							checkMark[1] = new PointF(boxRect.X + boxRect.Width * 0.4f, boxRect.Y + boxRect.Height * 0.7f);
							checkMark[2] = new PointF(boxRect.X + boxRect.Width * 0.8f, boxRect.Y + boxRect.Height * 0.25f);

							using (Pen checkPen = new Pen(Color.Black, 1.8f))
							{
								checkPen.StartCap = LineCap.Square;
								checkPen.LineJoin = LineJoin.Miter;
								checkPen.EndCap = LineCap.Square;

								// Anti-aliasing is switched on only for the check mark; Restore
								// returns the earlier smoothing mode for the rest of the row.
								GraphicsState state = graphics.Save();
								graphics.SmoothingMode = SmoothingMode.HighQuality;
								graphics.DrawLines(checkPen, checkMark);
								graphics.Restore(state);
							}
						}
					}

					if (item.UseIcon)
					{
						// The scale passed is the smaller DPI axis divided by 96. A null result
						// skips the icon, and the returned image is disposed after drawing.
						Image icon = item.Icon.GetCompatibleImage(Math.Min(graphics.DpiX, graphics.DpiY) / 96f);
						if (icon != null)
						{
							Point iconLocation = new Point(itemRect.X + m_Ds_IconSpace / 2 - icon.Width / 2, itemRect.Y + itemRect.Height / 2 - icon.Height / 2);
							Rectangle iconRect = new Rectangle(iconLocation, icon.Size);
							// With a check box, the icon sits in the column to its right.
							if (item.UseCheckBox) iconRect.X += m_Ds_CheckBoxSpace;
							graphics.DrawImage(icon, iconRect);
							icon.Dispose();
						}
					}

					using (Brush textBrush = new SolidBrush(ForeColor))
					using (StringFormat format = new StringFormat())
					{
						// The text box starts after the indent and after each column the item
						// uses, and shrinks by the same amount.
						Rectangle textRect = itemRect;
						textRect.X += m_Ds_TextIndent;
						textRect.Width -= m_Ds_TextIndent;
						if (item.UseCheckBox)
						{
							textRect.X += m_Ds_CheckBoxSpace;
							textRect.Width -= m_Ds_CheckBoxSpace;
						}
						if (item.UseIcon)
						{
							textRect.X += m_Ds_IconSpace;
							textRect.Width -= m_Ds_IconSpace;
						}

						// One line, vertically centered, cut with an ellipsis when wider than its
						// box.
						format.Alignment = StringAlignment.Near;
						format.LineAlignment = StringAlignment.Center;
						format.Trimming = StringTrimming.EllipsisCharacter;
						format.FormatFlags = StringFormatFlags.NoWrap;

						string text = item.Description ?? string.Empty;
						graphics.DrawString(text, Font, textBrush, textRect, format);
					}

					// Disabled rows are faded by a half-transparent layer in the background color,
					// drawn over everything else in the row.
					if (!item.IsEnabled)
					{
						using (Brush disabledBrush = new SolidBrush(Color.FromArgb(128, BackColor)))
							graphics.FillRectangle(disabledBrush, itemRect);
					}
				}

				// Copies the visible rectangle of the canvas onto the client area pixel for pixel.
				args.Graphics.DrawImage(canvas, ClientRectangle, visibleRect, GraphicsUnit.Pixel);
			}
		}

		protected override void OnScroll(ScrollEventArgs args)
		{
			base.OnScroll(args);
			// Scrolling changes the visible part of the canvas, so the control repaints.
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs args)
		{
			base.OnMouseMove(args);

			// Same row test as HitTestItem: the pointer is moved into content coordinates, and a
			// disabled row, a margin line or space below the last row clears the hover.
			Point location = new Point(args.X - AutoScrollPosition.X, args.Y - AutoScrollPosition.Y);
			int rowHeight = m_Ds_ItemHeight + m_Ds_ItemMargin;
			int index = location.Y / rowHeight;

			int overIndex;
			if (location.Y < 0 || location.Y % rowHeight == 0 || Items.Count <= index || !Items[index].IsEnabled)
				overIndex = -1;
			else
				overIndex = index;

			// Repaints only when the hovered row changes, not on every move.
			if (m_MouseOverItemIndex != overIndex)
			{
				m_MouseOverItemIndex = overIndex;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs args)
		{
			base.OnMouseLeave(args);

			int overIndex = -1;
			if (m_MouseOverItemIndex != overIndex)
			{
				m_MouseOverItemIndex = overIndex;
				Invalidate();
			}
		}

		protected override void OnMouseClick(MouseEventArgs args)
		{
			base.OnMouseClick(args);

			// Toggling goes through Item.IsChecked, so ItemCheckedChanging handlers can cancel it.
			// Disabled rows and margins yield -1 and are ignored.
			int index = HitTestItem(args.X, args.Y);
			if (index != -1)
			{
				Item item = Items[index];
				item.IsChecked = !item.IsChecked;
			}
		}

		/// <summary>
		/// Maps client coordinates to a row index or -1. With height 24 and margin 1 the row step
		/// is 25: y 30 gives index 1 with remainder 5, a hit. y 25 gives remainder 0, the gap above
		/// row 1, so -1. With two items, y 60 gives index 2, past the end, so -1.
		/// </summary>
		private int HitTestItem(int x, int y)
		{
			Point location = new Point(x - AutoScrollPosition.X, y - AutoScrollPosition.Y);
			int rowHeight = m_Ds_ItemHeight + m_Ds_ItemMargin;
			int index = location.Y / rowHeight;
			// The conditions run in order, so Items[index] is read only once the index is known to
			// be in range.
			if (location.Y < 0 || location.Y % rowHeight == 0 || Items.Count <= index || !Items[index].IsEnabled)
				return -1;
			return index;
		}

		/// <summary>
		/// Each of these On methods rejects a null argument and raises its event through a local
		/// copy of the delegate.
		/// </summary>
		protected virtual void OnItemAdded(ItemEventArgs<Item> args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			ItemEventHandler<Item> handler = ItemAdded;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnItemRemoved(ItemEventArgs<Item> args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			ItemEventHandler<Item> handler = ItemRemoved;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnItemCheckedChanging(ItemCancelEventArgs<Item> args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			ItemCancelEventHandler<Item> handler = ItemCheckedChanging;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnItemCheckedChanged(ItemEventArgs<Item> args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			ItemEventHandler<Item> handler = ItemCheckedChanged;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnItemHeightChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			EventHandler handler = ItemHeightChanged;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnCheckBoxSpaceChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			EventHandler handler = CheckBoxSpaceChanged;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnIconSpaceChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			EventHandler handler = IconSpaceChanged;
			if (handler != null) handler(this, args);
		}

		protected virtual void OnMouseOverItemColorChanged(EventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args", "The parameter value is null.");

			EventHandler handler = MouseOverItemColorChanged;
			if (handler != null) handler(this, args);
		}

		/// <summary>
		/// Runs for every addition, including replacement through the indexer. It subscribes to the
		/// item's events so that its changes repaint the control, and relays out because the row
		/// count and possibly the widest row changed.
		/// </summary>
		private void Items_Added(object sender, ItemEventArgs<Item> args)
		{
			Item item = args.Item;
			item.UseCheckBoxChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.UseIconChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.DescriptionChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.IsEnabledChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.IsCheckedChanging += new CancelEventHandler(Item_IsCheckedChanging);
			item.IsCheckedChanged += new EventHandler(Item_IsCheckedChanged);
			PerformLayout();
			OnItemAdded(args);
		}

		/// <summary>
		/// Mirrors Items_Added; removing equal delegates detaches the handlers, so a removed item
		/// no longer repaints this control or raises its events.
		/// </summary>
		private void Items_Removed(object sender, ItemEventArgs<Item> args)
		{
			Item item = args.Item;
			item.UseCheckBoxChanged -= new EventHandler(Item_AppearancePropertyChanged);
			item.UseIconChanged -= new EventHandler(Item_AppearancePropertyChanged);
			item.DescriptionChanged -= new EventHandler(Item_AppearancePropertyChanged);
			item.IsEnabledChanged -= new EventHandler(Item_AppearancePropertyChanged);
			item.IsCheckedChanging -= new CancelEventHandler(Item_IsCheckedChanging);
			item.IsCheckedChanged -= new EventHandler(Item_IsCheckedChanged);
			PerformLayout();
			OnItemRemoved(args);
		}

		private void Item_AppearancePropertyChanged(object sender, EventArgs args)
		{
			Invalidate();
		}

		/// <summary>
		/// Wraps the item's cancel flag for the control's subscribers and copies their decision
		/// back, which is what the item's IsChecked setter checks.
		/// </summary>
		private void Item_IsCheckedChanging(object sender, CancelEventArgs args)
		{
			ItemCancelEventArgs<Item> itemArgs = new ItemCancelEventArgs<Item>((Item)sender, args.Cancel);
			OnItemCheckedChanging(itemArgs);
			args.Cancel = itemArgs.Cancel;
		}

		private void Item_IsCheckedChanged(object sender, EventArgs args)
		{
			ItemEventArgs<Item> itemArgs = new ItemEventArgs<Item>((Item)sender);
			Invalidate();
			OnItemCheckedChanged(itemArgs);
		}

		/// <summary>
		/// Row data with one change event per property except Tag; it holds no reference to a
		/// control, which learns of changes only through these events.
		/// </summary>
		[DefaultProperty("Description")]
		[DefaultEvent("IsCheckedChanged")]
		public sealed class Item
		{
			private bool m_UseCheckBox;
			private bool m_UseIcon;
			private string m_Description;
			private ImageSet m_Icon;
			private bool m_IsEnabled;
			private bool m_IsChecked;
			private object m_Tag;

			[Category("Appearance")]
			[DefaultValue(true)]
			public bool UseCheckBox
			{
				get { return m_UseCheckBox; }
				set
				{
					if (m_UseCheckBox != value)
					{
						m_UseCheckBox = value;
						OnUseCheckBoxChanged(EventArgs.Empty);
					}
				}
			}

			[Category("Appearance")]
			[DefaultValue(false)]
			public bool UseIcon
			{
				get { return m_UseIcon; }
				set
				{
					if (m_UseIcon != value)
					{
						m_UseIcon = value;
						OnUseIconChanged(EventArgs.Empty);
					}
				}
			}

			[Category("Appearance")]
			[DefaultValue((string)null)]
			public string Description
			{
				get { return m_Description; }
				set
				{
					if (m_Description != value)
					{
						m_Description = value;
						OnDescriptionChanged(EventArgs.Empty);
					}
				}
			}

			/// <summary>
			/// Created per item and never replaced; the item does not watch its contents for
			/// changes.
			/// </summary>
			[Category("Appearance")]
			public ImageSet Icon
			{
				get { return m_Icon; }
			}

			[Category("Behavior")]
			[DefaultValue(true)]
			public bool IsEnabled
			{
				get { return m_IsEnabled; }
				set
				{
					if (m_IsEnabled != value)
					{
						m_IsEnabled = value;
						OnIsEnabledChanged(EventArgs.Empty);
					}
				}
			}

			[Category("Behavior")]
			[DefaultValue(false)]
			public bool IsChecked
			{
				get { return m_IsChecked; }
				// A real change first raises IsCheckedChanging with Cancel false. If any handler
				// sets Cancel, the stored value stays and IsCheckedChanged is not raised.
				set
				{
					if (m_IsChecked != value)
					{
						CancelEventArgs args = new CancelEventArgs(false);
						OnIsCheckedChanging(args);
						if (!args.Cancel)
						{
							m_IsChecked = value;
							OnIsCheckedChanged(EventArgs.Empty);
						}
					}
				}
			}

			[Category("Data")]
			[DefaultValue((string)null)]
			public object Tag
			{
				get { return m_Tag; }
				set { m_Tag = value; }
			}

			[Category("PropertyChanged")]
			public event EventHandler UseCheckBoxChanged;

			[Category("PropertyChanged")]
			public event EventHandler UseIconChanged;

			[Category("PropertyChanged")]
			public event EventHandler DescriptionChanged;

			[Category("PropertyChanged")]
			public event EventHandler IsEnabledChanged;

			[Category("PropertyChanged")]
			public event CancelEventHandler IsCheckedChanging;

			[Category("PropertyChanged")]
			public event EventHandler IsCheckedChanged;

			public Item()
				: this(string.Empty, null)
			{
			}

			public Item(string description)
				: this(description, null)
			{
			}

			/// <summary>
			/// Defaults: check box shown, no icon, enabled, unchecked.
			/// </summary>
			public Item(string description, object tag)
			{
				m_UseCheckBox = true;
				m_UseIcon = false;
				m_Description = description;
				m_Icon = new ImageSet();
				m_IsEnabled = true;
				m_IsChecked = false;
				m_Tag = tag;
			}

			private void OnUseCheckBoxChanged(EventArgs args)
			{
				EventHandler handler = UseCheckBoxChanged;
				if (handler != null) handler(this, args);
			}

			private void OnUseIconChanged(EventArgs args)
			{
				EventHandler handler = UseIconChanged;
				if (handler != null) handler(this, args);
			}

			private void OnDescriptionChanged(EventArgs args)
			{
				EventHandler handler = DescriptionChanged;
				if (handler != null) handler(this, args);
			}

			private void OnIsEnabledChanged(EventArgs args)
			{
				EventHandler handler = IsEnabledChanged;
				if (handler != null) handler(this, args);
			}

			private void OnIsCheckedChanging(CancelEventArgs args)
			{
				CancelEventHandler handler = IsCheckedChanging;
				if (handler != null) handler(this, args);
			}

			private void OnIsCheckedChanged(EventArgs args)
			{
				EventHandler handler = IsCheckedChanged;
				if (handler != null) handler(this, args);
			}

			public override string ToString()
			{
				return m_Description;
			}
		}
	}
}
