/*
 * Draws a scrollable list of rows, each with an optional check box, an optional icon and a
 * one-line description, and flips a row's checked state when it is clicked. Rows live in the
 * nested ItemCollection. When a row is added, the control subscribes to its change events, so
 * appearance changes repaint and check changes are relayed as ItemChecking and ItemChecked;
 * removing the row undoes those subscriptions. OnLayout turns the design sizes into pixels with
 * the factor kept by ScaleControl and sets AutoScrollMinSize from the widest row and the row
 * count. OnPaint draws every row to an off-screen bitmap and copies the visible part, and mouse
 * tracking keeps the hovered row index that drives both highlighting and clicks.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using LorlaTo.Visual.Controls;


namespace LorlaTo.Controls
{
	public class CheckListControl : UserControl
	{
		/// <summary>
		/// Sentinel for "no row under the cursor"; it lies outside the valid range 0..Count-1.
		/// </summary>
		private const int EMPTY_INDEX = -1;
		private int _MouseOverItemIndex = EMPTY_INDEX;
		/// <summary>
		/// The setter repaints only when the index really changes, so mouse moves within one row
		/// cause no redraw. OnMouseClick reads this value, so a click acts only on the row
		/// currently highlighted.
		/// </summary>
		private int MouseOverItemIndex
		{
			get { return _MouseOverItemIndex; }
			set {
				if(_MouseOverItemIndex != value) {
					_MouseOverItemIndex = value;

					Invalidate();
				}
			}
		}
		/// <summary>
		/// Holds the factor last passed to ScaleControl and stays 1,1 until the framework scales
		/// the control; OnLayout multiplies the unscaled design sizes by it.
		/// </summary>
		private PointF DpiScale = new PointF(1F, 1F);
		/// <summary>
		/// The Sc fields are pixel sizes set in OnLayout and read by OnPaint and OnMouseMove; they
		/// stay zero until the first layout pass.
		/// </summary>
		private int ScItemMargin, ScItemHeight;
		private int ScCheckBoxPlaceLength, ScIconPlaceLength, ScItemTextMargin;
		private Size ScCheckBoxSize;
		private IContainer components;


		[Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemCollection Items { get; }

		private Color _MouseOverBackColor = Color.FromArgb(185, 200, 215);
		[Category("Appearance")]
		public Color MouseOverBackColor
		{
			get { return _MouseOverBackColor; }
			set {
				if(_MouseOverBackColor != value) {
					_MouseOverBackColor = value;

					Invalidate();
					OnMouseOverBackColorChanged(EventArgs.Empty);
				}
			}
		}

		private Color _DisabledForeColor = Color.FromArgb(160, 160, 160);
		[Category("Appearance")]
		public Color DisabledForeColor
		{
			get { return _DisabledForeColor; }
			set {
				if(_DisabledForeColor != value) {
					_DisabledForeColor = value;

					Invalidate();
					OnDisabledForeColorChanged(EventArgs.Empty);
				}
			}
		}

		private int _ItemHeight = 24;
		[Category("Appearance")]
		public int ItemHeight
		{
			get { return _ItemHeight; }
			set {
				// Negative values are rejected. A change calls PerformLayout, so OnLayout
				// recomputes the scaled row height and the scroll extent.
				if(value < 0) { throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is null."); }

				if(_ItemHeight != value) {
					_ItemHeight = value;

					PerformLayout();
					OnItemHeightChanged(EventArgs.Empty);
				}
			}
		}

		private int _CheckBoxPlaceLength = 22;
		[Category("Appearance")]
		public int CheckBoxPlaceLength
		{
			get { return _CheckBoxPlaceLength; }
			set {
				if(value < 0) { throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is null."); }

				if(_CheckBoxPlaceLength != value) {
					_CheckBoxPlaceLength = value;

					PerformLayout();
					OnCheckBoxPlaceLengthChanged(EventArgs.Empty);
				}
			}
		}

		private int _IconPlaceLength = 22;
		[Category("Appearance")]
		public int IconPlaceLength
		{
			get { return _IconPlaceLength; }
			set {
				if(value < 0) { throw new ArgumentOutOfRangeException("value", value, "The value of the parameter is null."); }

				if(_IconPlaceLength != value) {
					_IconPlaceLength = value;

					PerformLayout();
					OnIconPlaceLengthChanged(EventArgs.Empty);
				}
			}
		}

		[Category("PropertyChanged")]
		public event EventHandler MouseOverBackColorChanged;
		[Category("PropertyChanged")]
		public event EventHandler DisabledForeColorChanged;
		[Category("PropertyChanged")]
		public event EventHandler ItemHeightChanged;
		[Category("PropertyChanged")]
		public event EventHandler CheckBoxPlaceLengthChanged;
		[Category("PropertyChanged")]
		public event EventHandler IconPlaceLengthChanged;
		[Category("Behavior")]
		public event ItemCancelEventHandler ItemChecking;
		[Category("Behavior")]
		public event ItemEventHandler ItemChecked;


		public CheckListControl()
		{
			InitializeComponent();
			// ResizeRedraw repaints on every resize, and the two buffering flags let OnPaint draw
			// without flicker. StandardDoubleClick is turned off so that fast successive clicks
			// are handled as separate clicks.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.StandardDoubleClick, false);

			// The collection is created and hooked here, so every later Add, Remove or Clear
			// passes through Items_Added or Items_Removed.
			Items = new ItemCollection();
			Items.Added += new ItemEventHandler(Items_Added);
			Items.Removed += new ItemEventHandler(Items_Removed);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null) { components.Dispose(); }

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoScroll = true;
			BackColor = Color.White;
			Font = new Font("Segoe UI Semibold", 9F);
			ForeColor = Color.Black;
			Margin = new Padding(5);
			Name = "ListControl";
			Size = new Size(300, 200);
			ResumeLayout(false);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			DpiScale = factor.ToPointF();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			int length;

			base.OnLayout(e);

			// The one-pixel gap between rows is not scaled, unlike the other sizes.
			ScItemMargin = (int)(1);
			ScItemHeight = (int)(ItemHeight * DpiScale.Y);
			ScCheckBoxPlaceLength = (int)(CheckBoxPlaceLength * DpiScale.X);
			ScIconPlaceLength = (int)(IconPlaceLength * DpiScale.X);
			ScItemTextMargin = (int)(3 * DpiScale.X);
			ScCheckBoxSize = new Size((int)(14 * DpiScale.X), (int)(14 * DpiScale.Y));

			using(Graphics g = CreateGraphics()) {
				int maxTextLength = 0;
				SizeF size;

				foreach(Item item in Items) {
					size = g.MeasureString(item.Description, Font);
					// Row width is the text margin plus the rounded-up text width plus any slots.
					// For example, text 100.3 px wide at scale 1 gives 3 + 101 = 104, and with
					// both slots of 22 it becomes 148.
					length = ScItemTextMargin + (int)Math.Ceiling(size.Width);

					if(item.UseCheckBox) { length += ScCheckBoxPlaceLength; }
					if(item.UseIcon) { length += ScIconPlaceLength; }

					maxTextLength = Math.Max(length, maxTextLength);
					}

				// With three rows of height 24 at scale 1, the height is 1 + 3 * (1 + 24) = 76; a
				// widest row of 148 gives a width of 2 + 148 = 150. An empty list gives 2 by 1.
				AutoScrollMinSize = new Size(2 * ScItemMargin + maxTextLength, ScItemMargin + Items.Count * (ScItemMargin + ScItemHeight));
				}
			}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Image image;
			Graphics g;
			// The canvas is at least as wide as the client area, so row backgrounds fill the
			// visible width even when there is no horizontal scrolling.
			int width = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
			Size canvasSize = new Size(width, AutoScrollMinSize.Height);
			// AutoScrollPosition is negative when scrolled; negating it gives the canvas offset of
			// the visible window, which is used as the source rectangle.
			Point scrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			Rectangle srcRect = new Rectangle(scrollPosition, ClientSize);

			using(image = new Bitmap(canvasSize.Width, canvasSize.Height))
			using(g = Graphics.FromImage(image)) {
				for(int i = 0; i < Items.Count; i++) {
					Item item = Items[i];
					Color backColor = (i == MouseOverItemIndex) ? MouseOverBackColor : BackColor;
					// Row i starts at 1 + i * (1 + height); with height 24, row 2 starts at y 51.
					// The width leaves a one-pixel margin on each side of the canvas.
					Rectangle itemRectangle = new Rectangle(ScItemMargin, ScItemMargin + i * (ScItemMargin + ScItemHeight), canvasSize.Width - 2, ScItemHeight);

					using(Brush b = new SolidBrush(backColor)) { g.FillRectangle(b, itemRectangle); }

					if(item.UseCheckBox) {
						// The box is centred both ways inside the first ScCheckBoxPlaceLength
						// pixels of the row.
						Rectangle rect = new Rectangle(new Point(itemRectangle.X + ScCheckBoxPlaceLength / 2 - ScCheckBoxSize.Width / 2, itemRectangle.Y + itemRectangle.Height / 2 - ScCheckBoxSize.Height / 2), ScCheckBoxSize);

						g.FillRectangle(Brushes.White, rect);

						// DrawRectangle covers Width+1 by Height+1 pixels, so the size is shrunk
						// by one to keep the border on the filled square.
						rect.Width -= 1;
						rect.Height -= 1;
						g.DrawRectangle(Pens.Gray, rect);

						if(item.IsChecked) {
							// The tick is a two-segment line through points given as fractions of
							// the box size, so it scales with the box.
							PointF[] checkList = new PointF[3];

							checkList[0] = new PointF(rect.X + rect.Width * 0.20F, rect.Y + rect.Height * 0.50F);
							checkList[1] = new PointF(rect.X + rect.Width * 0.40F, rect.Y + rect.Height * 0.70F);
							checkList[2] = new PointF(rect.X + rect.Width * 0.80F, rect.Y + rect.Height * 0.25F);

							using(Pen p = new Pen(Color.Black, 1.8F)) {
								p.StartCap = LineCap.Square;
								p.LineJoin = LineJoin.Miter;
								p.EndCap = LineCap.Square;

								// Smoothing is switched on only for the tick, then restored for
								// the drawing that follows.
								GraphicsState state = g.Save();
								g.SmoothingMode = SmoothingMode.HighQuality;
								g.DrawLines(p, checkList);
								g.Restore(state);
								}
							}
						}

					if(item.UseIcon) {
						// The icon variant is chosen by the smaller of the surface's two DPI
						// values divided by 96; if no image is returned, the icon is skipped.
						Image iconImage = item.Icon.GetCompatibleImage(Math.Min(g.DpiX, g.DpiY) / 96);

						if(iconImage != null) {
							Rectangle rect = new Rectangle(new Point(itemRectangle.X + ScIconPlaceLength / 2 - iconImage.Width / 2, itemRectangle.Y + itemRectangle.Height / 2 - iconImage.Height / 2), iconImage.Size);

							// The icon slot comes after the check box slot when both are shown.
							if(item.UseCheckBox) { rect.X += ScCheckBoxPlaceLength; }

							g.DrawImage(iconImage, rect);
							}
						}

					// The backColor variable is reused as the text colour, which is greyed when
					// the item is disabled.
					if(item.IsEnabled) { backColor = ForeColor; }
					else { backColor = DisabledForeColor; }

					using(Brush b = new SolidBrush(backColor)) {
						using(StringFormat s = new StringFormat()) {
							// The text box is shifted by the same margin and slot widths that
							// OnLayout adds, so a measured description fits its row.
							Rectangle textRectangle = itemRectangle;

							textRectangle.X += ScItemTextMargin;
							textRectangle.Width -= ScItemTextMargin;

							if(item.UseCheckBox) {
								textRectangle.X += ScCheckBoxPlaceLength;
								textRectangle.Width -= ScCheckBoxPlaceLength;
								}
							if(item.UseIcon) {
								textRectangle.X += ScIconPlaceLength;
								textRectangle.Width -= ScIconPlaceLength;
								}

							s.Alignment = StringAlignment.Near;
							s.LineAlignment = StringAlignment.Center;
							s.Trimming = StringTrimming.EllipsisCharacter;
							// The text stays on one line, and text that is too long ends with an
							// ellipsis.
							s.FormatFlags = StringFormatFlags.NoWrap;
							g.DrawString(item.Description, Font, b, textRectangle, s);
							}
						}
					}

				// While the whole control is disabled, a translucent white layer is drawn over the
				// rows to fade them.
				if(!Enabled) {
					Color backColor = Color.FromArgb(100, 255, 255, 255);

					using(Brush b = new SolidBrush(backColor)) { g.FillRectangle(b, ClientRectangle); }
					}

				// Only the visible window of the canvas is copied to the screen.
				e.Graphics.DrawImage(image, ClientRectangle, srcRect, GraphicsUnit.Pixel);
				}
			}

		/// <summary>
		/// Scrolling moves rows under a cursor that has not moved, so the hover is cleared until
		/// the next mouse move. Invalidate repaints even when the index was already empty.
		/// </summary>
		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);

			// The item under the cursor has changed.
			MouseOverItemIndex = EMPTY_INDEX;
			Invalidate();
			}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if(ClientRectangle.Contains(e.Location)) {
				// Converts client coordinates to canvas coordinates; subtracting the negative
				// scroll offset adds the scrolled distance.
				Point position = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
				int itemArea = ScItemHeight + ScItemMargin;
				// With height 24 and margin 1 the step is 25. Canvas y 60 gives index 2, remainder
				// 10, so row 2 is hovered. A remainder of 0, as at y 50, is the gap line above a
				// row, so nothing is hovered. Rows past the end and disabled rows are never
				// hovered, so they can't be toggled by clicking either.
				int index = position.Y / itemArea;

				if(position.Y % itemArea == 0 || Items.Count <= index || !Items[index].IsEnabled) { MouseOverItemIndex = EMPTY_INDEX; }
				else { MouseOverItemIndex = index; }
				}
			}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			MouseOverItemIndex = EMPTY_INDEX;
			}

		/// <summary>
		/// Clicking flips the hovered row through the IsChecked setter, so the ItemChecking
		/// handlers can still cancel the change.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if(MouseOverItemIndex != EMPTY_INDEX) {
				Item item = Items[MouseOverItemIndex];

				item.IsChecked = !item.IsChecked;
				}
			}

		protected virtual void OnMouseOverBackColorChanged(EventArgs e)
		{
			if(MouseOverBackColorChanged != null) { MouseOverBackColorChanged(this, e); }
			}

		protected virtual void OnDisabledForeColorChanged(EventArgs e)
		{
			if(DisabledForeColorChanged != null) { DisabledForeColorChanged(this, e); }
		}

		protected virtual void OnItemHeightChanged(EventArgs e)
		{
			if(ItemHeightChanged != null) { ItemHeightChanged(this, e); }
			}

		protected virtual void OnCheckBoxPlaceLengthChanged(EventArgs e)
		{
			if(CheckBoxPlaceLengthChanged != null) { CheckBoxPlaceLengthChanged(this, e); }
			}

		protected virtual void OnIconPlaceLengthChanged(EventArgs e)
		{
			if(IconPlaceLengthChanged != null) { IconPlaceLengthChanged(this, e); }
			}

		/// <summary>
		/// Handlers can set Cancel on the args; Item_IsCheckedChanging copies that decision back to
		/// the item.
		/// </summary>
		protected virtual void OnItemChecking(ItemCancelEventArgs e)
		{
			if(ItemChecking != null) { ItemChecking(this, e); }
			}

		protected virtual void OnItemChecked(ItemEventArgs e)
		{
			if(ItemChecked != null) { ItemChecked(this, e); }
			}

		/// <summary>
		/// Holds one row's data and raises an event for each property change; it keeps no reference
		/// to the control, which listens to these events.
		/// </summary>
		[DefaultEvent("IsCheckedChanged")]
		[DefaultProperty("Description")]
		public class Item
		{
			private const string DEFAULT_DESCRIPTION = "Item";
			private string _Description = DEFAULT_DESCRIPTION;
			[Category("Appearance"), DefaultValue(DEFAULT_DESCRIPTION)]
			public string Description
			{
				get { return _Description; }
				set {
					// Null descriptions are rejected, and a new item starts with the description
					// "Item".
					if(value == null) { throw new ArgumentNullException("value", "The value of the parameter is null."); }

					if(_Description != value) {
						_Description = value;

						OnDescriptionChanged(EventArgs.Empty);
						}
					}
				}

			protected virtual void OnDescriptionChanged(EventArgs e)
			{
				if(DescriptionChanged != null) { DescriptionChanged(this, e); }
				}

			private bool _IsEnabled = true;
			[Category("Behavior"), DefaultValue(true)]
			public bool IsEnabled
			{
				get { return _IsEnabled; }
				set {
					if(_IsEnabled != value) {
						_IsEnabled = value;

						OnIsEnabledChanged(EventArgs.Empty);
						}
					}
				}

			protected virtual void OnIsEnabledChanged(EventArgs e)
			{
				if(IsEnabledChanged != null) { IsEnabledChanged(this, e); }
				}

			private bool _UseCheckBox = true;
			[Category("Appearance"), DefaultValue(true)]
			public bool UseCheckBox
			{
				get { return _UseCheckBox; }
				set {
					if(_UseCheckBox != value) {
						_UseCheckBox = value;

						OnUseCheckBoxChanged(EventArgs.Empty);
						}
					}
				}

			protected virtual void OnUseCheckBoxChanged(EventArgs e)
			{
				if(UseCheckBoxChanged != null) { UseCheckBoxChanged(this, e); }
				}

			private bool _IsChecked = false;
			[Category("Behavior"), DefaultValue(false)]
			public bool IsChecked
			{
				get { return _IsChecked; }
				set {
					if(_IsChecked != value) {
						// IsCheckedChanging is raised before the value is stored. If a handler
						// cancels, the value stays and IsCheckedChanged is not raised. Setting the
						// current value raises nothing.
						CancelEventArgs e = new CancelEventArgs(false);

						OnIsCheckedChanging(e);

						if(e.Cancel) { return; }

						_IsChecked = value;

						OnIsCheckedChanged(EventArgs.Empty);
						}
					}
				}

			protected virtual void OnIsCheckedChanging(CancelEventArgs e)
			{
				if(IsCheckedChanging != null) { IsCheckedChanging(this, e); }
				}

			protected virtual void OnIsCheckedChanged(EventArgs e)
			{
				if(IsCheckedChanged != null) { IsCheckedChanged(this, e); }
				}

			private bool _UseIcon = false;
			[Category("Appearance"), DefaultValue(false)]
			public bool UseIcon
			{
				get { return _UseIcon; }
				set {
					if(_UseIcon != value) {
						_UseIcon = value;

						OnUseIconChanged(EventArgs.Empty);
						}
					}
				}

			protected virtual void OnUseIconChanged(EventArgs e)
			{
				if(UseIconChanged != null) { UseIconChanged(this, e); }
				}

			/// <summary>
			/// Each constructor creates the ImageSet and it is never replaced. Item raises no event
			/// for Icon, so the control is not told to repaint when it changes.
			/// </summary>
			[Category("Appearance")]
			public ImageSet Icon { get; }

			[Category("PropertyChanged")]
			public event EventHandler DescriptionChanged;
			[Category("PropertyChanged")]
			public event EventHandler IsEnabledChanged;
			[Category("PropertyChanged")]
			public event EventHandler UseCheckBoxChanged;
			[Category("PropertyChanged")]
			public event CancelEventHandler IsCheckedChanging;
			[Category("PropertyChanged")]
			public event EventHandler IsCheckedChanged;
			[Category("PropertyChanged")]
			public event EventHandler UseIconChanged;

			public Item()
			{
				Icon = new ImageSet();
				}

			public Item(string description)
			{
				if(description == null) { throw new ArgumentNullException("description", "The value of the parameter is null."); }

				Description = description;
				Icon = new ImageSet();
				}
			}

		public delegate void ItemEventHandler(object sender, ItemEventArgs e);
		public class ItemEventArgs : EventArgs
		{
			public Item Item { get; }

			public ItemEventArgs(Item item)
			{
				if(item == null) { throw new ArgumentNullException("item", "The value of the parameter is null."); }

				Item = item;
				}
			}

		public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);
		public class ItemCancelEventArgs : CancelEventArgs
		{
			public Item Item { get; }

			public ItemCancelEventArgs(Item item, bool state) : base(state)
			{
				if(item == null) { throw new ArgumentNullException("item", "The value of the parameter is null."); }

				Item = item;
				}
			}

		/// <summary>
		/// Wraps a private list behind a read-only indexer. Add, Remove and Clear raise Added or
		/// Removed for each item so the owner can subscribe and unsubscribe. Find and Sort raise
		/// nothing.
		/// </summary>
		[DefaultProperty("Item")]
		public class ItemCollection
		{
			private List<Item> Items;

			[Browsable(false)]
			public int Count { get { return Items.Count; } }

			[Browsable(false)]
			public Item this[int index]
			{
				get {
					// An index outside 0..Count-1 throws IndexOutOfRangeException rather than the
					// ArgumentOutOfRangeException that List would throw.
					if(index < 0 || Items.Count <= index) { throw new IndexOutOfRangeException("The value of the index is out range."); }

					return Items[index];
					}
				}

			[Category("Behavior")]
			public event ItemEventHandler Added;
			[Category("Behavior")]
			public event ItemEventHandler Removed;

			public ItemCollection()
			{
				Items = new List<Item>();
				}

			/// <summary>
			/// A public GetEnumerator is enough for foreach to work, as OnLayout uses it, without
			/// IEnumerable.
			/// </summary>
			public IEnumerator<Item> GetEnumerator()
			{
				return Items.GetEnumerator();
				}

			public void Add(Item item)
			{
				if(item == null) { throw new ArgumentNullException("item", "The value of the parameter is null."); }

				Items.Add(item);

				ItemEventArgs e = new ItemEventArgs(item);
				OnAdded(e);
				}

			public void Remove(Item item)
			{
				if(item == null) { throw new ArgumentNullException("item", "The value of the parameter is null."); }

				// Removed is raised whether or not the item was found in the list.
				Items.Remove(item);

				ItemEventArgs e = new ItemEventArgs(item);
				OnRemoved(e);
				}

			public void Clear()
			{
				// Clear removes items one at a time from the end, so each removed item gets its
				// own Removed event and its handlers are unhooked.
				for(int i = Items.Count - 1; 0 <= i; i--) {
					Item item = Items[i];

					Items.RemoveAt(i);

					ItemEventArgs e = new ItemEventArgs(item);
					OnRemoved(e);
					}
				}

			public Item Find(Predicate<Item> predicate)
			{
				if(predicate == null) { throw new ArgumentNullException("predicate", "The value of the parameter is null."); }

				return Items.Find(predicate);
				}

			public void Sort(IComparer<Item> comparer)
			{
				if(comparer == null) { throw new ArgumentNullException("comparer", "The value of the parameter is null."); }

				Items.Sort(comparer);
				}

			private void OnAdded(ItemEventArgs e)
			{
				if(Added != null) { Added(this, e); }
				}

			private void OnRemoved(ItemEventArgs e)
			{
				if(Removed != null) { Removed(this, e); }
				}
			}

		/// <summary>
		/// Shared by description, enabled and the two slot flags; it only repaints.
		/// </summary>
		void Item_AppearancePropertyChanged(object sender, EventArgs e)
		{
			Invalidate();
			}

		/// <summary>
		/// Passes the item's cancellable event on to ItemChecking, carrying the current Cancel
		/// state in and the handlers' decision back out.
		/// </summary>
		void Item_IsCheckedChanging(object sender, CancelEventArgs e)
		{
			ItemCancelEventArgs args = new ItemCancelEventArgs((Item)sender, e.Cancel);

			OnItemChecking(args);
			e.Cancel = args.Cancel;
			}

		/// <summary>
		/// Repaints to show the new tick before raising ItemChecked.
		/// </summary>
		void Item_IsCheckedChanged(object sender, EventArgs e)
		{
			ItemEventArgs args = new ItemEventArgs((Item)sender);

			Invalidate();
			OnItemChecked(args);
			}

		private void Items_Added(object sender, ItemEventArgs e)
		{
			Item item = e.Item;

			item.DescriptionChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.IsEnabledChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.IsCheckedChanging += new CancelEventHandler(Item_IsCheckedChanging);
			item.IsCheckedChanged += new EventHandler(Item_IsCheckedChanged);
			item.UseCheckBoxChanged += new EventHandler(Item_AppearancePropertyChanged);
			item.UseIconChanged += new EventHandler(Item_AppearancePropertyChanged);

			// Layout updates the scroll extent for the added row.
			PerformLayout();
			}

		private void Items_Removed(object sender, ItemEventArgs e)
		{
			Item item = e.Item;

			// Removes exactly the handlers added in Items_Added, so a removed item no longer
			// repaints or notifies this control.
			item.DescriptionChanged -= Item_AppearancePropertyChanged;
			item.IsEnabledChanged -= Item_AppearancePropertyChanged;
			item.IsCheckedChanging -= Item_IsCheckedChanging;
			item.IsCheckedChanged -= Item_IsCheckedChanged;
			item.UseCheckBoxChanged -= Item_AppearancePropertyChanged;
			item.UseIconChanged -= Item_AppearancePropertyChanged;

			// Row indexes shift after a removal, so the stored hover index could point at the
			// wrong row or past the end.
			MouseOverItemIndex = EMPTY_INDEX;

			PerformLayout();
		}
	}
}
