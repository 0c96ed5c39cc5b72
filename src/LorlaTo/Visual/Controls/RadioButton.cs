using System;
using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Toggle button of a group: the radio buttons with the same parent. A click toggles it (a
    /// toggled one stays so), and when it turns toggled the others of its group are released.
    /// </summary>
    public class RadioButton : ToggleButton
    {
        protected override void Press()
        {
            IsToggled = true;
        }

        protected override void OnIsToggledChanged(EventArgs args)
        {
            if (IsToggled && Parent != null)
            {
                foreach (Control control in Parent.Controls)
                {
                    RadioButton other = control as RadioButton;
                    if (other != null && other != this)
                        other.IsToggled = false;
                }
            }
            base.OnIsToggledChanged(args);
        }
    }
}
