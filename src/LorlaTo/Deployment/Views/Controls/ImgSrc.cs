/*
 * Holds one ImageSource entry that ScalableImage ranks by its width times height.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace LorlaTo.Deployment.Views.Controls
{
    public class ImgSrc
    {
        #region Properties

        [Category("Common Properties")]
        public ImageSource Source { get; set; }

        #endregion
    }
}
