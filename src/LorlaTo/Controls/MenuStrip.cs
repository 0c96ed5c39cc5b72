/*
 * A context menu strip that fills its client area with white and widens itself to fit its widest
 * item. It owns a component container, which InitializeComponent creates and which is disposed
 * together with the strip.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LorlaTo.Controls
{
    public class MenuStrip : ContextMenuStrip
    {
        private IContainer components;

        public MenuStrip()
        {
            InitializeComponent();
        }

        public MenuStrip(IContainer container)
        {
            // Adding this strip to the given container means disposing that container also
            // disposes this strip.
            container.Add(this);
            InitializeComponent();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int maxWidth;

            Size superSize = base.GetPreferredSize(proposedSize);
            maxWidth = superSize.Width;

            // Starting from the base width means the result never drops below it; any item wider
            // than that, say 180 against a base of 150, sets the width instead.
            foreach (ToolStripItem ts in Items)
            {
                maxWidth = System.Math.Max(maxWidth, ts.Width);
            }
            return new Size(maxWidth, superSize.Height);
        }

        protected override void OnPaintBackground(PaintEventArgs args)
        {
            using (Brush b = new SolidBrush(Color.White))
            {
                args.Graphics.FillRectangle(b, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The owned components are released only on explicit disposal and only when they
            // exist, before the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
