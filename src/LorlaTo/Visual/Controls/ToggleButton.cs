using System;
using System.ComponentModel;
using System.Drawing;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Button that stays pressed (toggled) or released; a click flips it. While toggled it draws
    /// in the OnToggled colours and with ToggledImage (when that has variants).
    /// </summary>
    public class ToggleButton : Button
    {
        #region Fields

        private readonly ImageSet m_ToggledImage = new ImageSet();
        private bool m_IsToggled;

        #endregion

        #region Properties

        public Color BackColorOnToggled { get; set; } = SystemColors.ControlDark;
        public Color BorderColorOnToggled { get; set; } = SystemColors.ControlDarkDark;
        public Color ForeColorOnToggled { get; set; } = SystemColors.ControlText;

        /// <summary>
        /// The image drawn while toggled; the normal Image when it has no variants.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageSet ToggledImage
        {
            get { return m_ToggledImage; }
        }

        /// <summary>
        /// Whether the button is toggled. Setting it, from code as well, raises IsToggledChanging
        /// first (which may cancel the change) and then IsToggledChanged.
        /// </summary>
        public bool IsToggled
        {
            get { return m_IsToggled; }
            set
            {
                if (m_IsToggled == value)
                    return;

                CancelEventArgs args = new CancelEventArgs();
                OnIsToggledChanging(args);
                if (args.Cancel)
                    return;

                m_IsToggled = value;
                Invalidate();
                OnIsToggledChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        public event CancelEventHandler IsToggledChanging;
        public event EventHandler IsToggledChanged;

        #endregion

        #region Protected methods

        protected virtual void OnIsToggledChanging(CancelEventArgs args)
        {
            IsToggledChanging?.Invoke(this, args);
        }

        protected virtual void OnIsToggledChanged(EventArgs args)
        {
            IsToggledChanged?.Invoke(this, args);
        }

        protected override void Press()
        {
            IsToggled = !IsToggled;
        }

        protected override void ApplyToggledColors(ref Color back, ref Color border, ref Color fore)
        {
            if (m_IsToggled)
                Apply(BackColorOnToggled, BorderColorOnToggled, ForeColorOnToggled, ref back, ref border, ref fore);
        }

        protected override ImageSet GetStateImage()
        {
            return m_IsToggled && m_ToggledImage.Variants.Count > 0 ? m_ToggledImage : base.GetStateImage();
        }

        #endregion
    }
}
