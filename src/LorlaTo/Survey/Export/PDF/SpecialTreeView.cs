/*
 * When check boxes are shown, a double-click on a node's check box acts as a single toggle. The
 * control raises the before-check and after-check events itself and keeps the base control from
 * handling that double-click.
 */
namespace LorlaTo.Survey.Export.PDF {
  using System;
  using System.Windows.Forms;

  public class SpecialTreeView : TreeView {
    const int WM_LBUTTONDBLCLK = 0x0203;

    public SpecialTreeView() {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void WndProc(ref Message m) {
      if (CheckBoxes && (m.Msg == WM_LBUTTONDBLCLK)) {
        // The low 16 bits of LParam hold the client x coordinate, and the high 16 bits hold the y
        // coordinate.
        int x = m.LParam.ToInt32() & 0xffff;
        int y = (m.LParam.ToInt32() >> 16) & 0xffff;
        var h = HitTest(x, y);
        if ((h.Node != null) && (h.Location == TreeViewHitTestLocations.StateImage)) {
          var be = new TreeViewCancelEventArgs(h.Node, false, TreeViewAction.ByMouse);
          OnBeforeCheck(be);
          h.Node.Checked = !h.Node.Checked;
          var e = new TreeViewEventArgs(h.Node, TreeViewAction.ByMouse);
          OnAfterCheck(e);
          // Suppress doubleclick
          m.Result = IntPtr.Zero;
          return;
        }
      }
      base.WndProc(ref m);
    }
  }
}
