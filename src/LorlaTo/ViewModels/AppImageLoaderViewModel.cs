/*
 * Lets the user pick a single image file, loads it behind a wait dialog, and keeps the bitmap, its
 * file name and a small preview icon for display. OpenImageFileCommand shows the file dialog and
 * hands the chosen path to OpenFile. ResetImageCommand clears all three fields. Both paths raise
 * the same five notifications so bound views re-read the derived properties. IsImageLoaded,
 * ImageName and OpenImageFileCommandName are all derived from whether a bitmap is held.
 */
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace LorlaTo.ViewModels
{
    /// <summary>Image loader with preview icon.</summary>
    public sealed class AppImageLoaderViewModel : ViewModel
    {
        /// <summary>Image.</summary>
        private BitmapSource m_Image;

        /// <summary>Image preview icon.</summary>
        private Icon m_ImagePreviewIcon;

        /// <summary>Image name.</summary>
        private string m_ImageName;

        /// <summary>Image.</summary>
        public BitmapSource Image
        {
            get
            {
                return m_Image;
            }
        }

        /// <summary>Image load state.</summary>
        public bool IsImageLoaded
        {
            get
            {
                return (m_Image != null);
            }
        }

        /// <summary>Image preview icon.</summary>
        public Icon ImagePreviewIcon
        {
            get
            {
                return m_ImagePreviewIcon;
            }
        }

        /// <summary>Image name.</summary>
        public string ImageName
        {
            get
            {
                // Falls back to the localized no-selection text when no bitmap is held.
                return m_Image != null ? m_ImageName : Resources.Strings.Doc.Text_NoSelection;
            }
        }

        /// <summary>Opens an image file command.</summary>
        public ICommand OpenImageFileCommand
        {
            get
            {
                Operation operation = () =>
                {
                    string filepath;
                    // The IsImageLoaded check comes first, so no dialog opens while an image is
                    // held. Loading a different image therefore requires a reset first.
                    if (!IsImageLoaded && App.Navigator.OpeningFileDialog(new Models.DgFilter(Resources.Strings.Doc.FileFilter_SupportedFileTypes, "*.bmp;*.jpg;*.jpeg;*.png;*.tiff;*.gif;*.ico"), out filepath))
                    {
                        OpenFile(filepath);
                    }
                };

                return Cmd.Create(operation, null);
            }
        }

        /// <summary>Opens an image file command name.</summary>
        public string OpenImageFileCommandName
        {
            get
            {
                // Returns null once an image is loaded, so the button carries no caption; the
                // add-image caption appears only when nothing is loaded.
                return m_Image != null ? null : Resources.Strings.Doc.Button_AddImage;
            }
        }

        /// <summary>Resets the loaded image command.</summary>
        public ICommand ResetImageCommand
        {
            get
            {
                Operation operation = () =>
                {
                    // All fields are cleared before the notifications, so handlers re-reading the
                    // properties see the empty state, including the placeholder name.
                    m_Image = null;
                    m_ImagePreviewIcon = null;
                    m_ImageName = null;
                    RaisePropertyChangedEvent("Image");
                    RaisePropertyChangedEvent("IsImageLoaded");
                    RaisePropertyChangedEvent("ImagePreviewIcon");
                    RaisePropertyChangedEvent("ImageName");
                    RaisePropertyChangedEvent("OpenImageFileCommandName");
                };

                Condition conditionIsSet = () =>
                {
                    return m_Image != null;
                };

                return Cmd.Create(operation, conditionIsSet);
            }
        }

        /// <summary>Initializes a new instance of <see cref="AppImageLoaderViewModel" />.</summary>
        public AppImageLoaderViewModel() : base()
        {
            m_Image = null;
            m_ImagePreviewIcon = null;
            m_ImageName = null;
        }

        /// <summary>Loads an image from a file.</summary>
        /// <param name="filepath">Full path to a file with image.</param>
        /// <exception cref="ParameterException"><paramref name="filepath" /> is <see langword="null" />.</exception>
        public void OpenFile(string filepath)
        {
            // Only null is rejected here; an empty or unreadable path goes on to the loader and
            // ends in the failure branch.
            if (filepath == null)
            {
                throw new ParameterException("filepath", filepath, null);
            }

            // The wait dialog runs Core.ImageManagement.OpenImage with the path as its single
            // argument and returns the loader's result, or a cancelled flag, in the WaitResult.
            WaitResult waitResult = App.Navigator.Wait(Resources.Strings.Doc.Caption_WaitDefault, string.Format(Resources.Strings.Doc.Text_ImageLoadingProgress, System.IO.Path.GetFileName(filepath)), string.Empty, true, null,
                                                       new Func<string, BitmapSource>((o) => { return Core.ImageManagement.OpenImage(o, App.Debug); }), new object[] { filepath });

            // post-processing
            if (!waitResult.IsOperationCancelled)
            {
                // success
                if (waitResult.Result is BitmapSource image)
                {
                    // The bitmap and name are stored only when the loader returned a BitmapSource;
                    // a cancelled load leaves all state unchanged and shows no alert.
                    m_Image = image;
                    m_ImageName = System.IO.Path.GetFileName(filepath);

                    // The preview is fitted into a 28 by 28 box. The icon's Size is taken from the
                    // fitted bitmap's own pixel size rather than fixed at 28 by 28, so it matches
                    // whatever FitImage returns.
                    BitmapSource icon = Core.ImageManagement.FitImage(m_Image, 28, 28, true);
                    m_ImagePreviewIcon = new Icon();
                    m_ImagePreviewIcon.Source = icon;
                    m_ImagePreviewIcon.Size = new System.Windows.Size(icon.PixelWidth, icon.PixelHeight);

                    RaisePropertyChangedEvent("Image");
                    RaisePropertyChangedEvent("IsImageLoaded");
                    RaisePropertyChangedEvent("ImagePreviewIcon");
                    RaisePropertyChangedEvent("ImageName");
                    RaisePropertyChangedEvent("OpenImageFileCommandName");
                }
                // fail
                else
                {
                    // Reached only when the load completed without producing a bitmap; the
                    // previous state, normally empty, is kept.
                    App.Navigator.Alert(DgBox.GetImageLoadErrorViewModel());
                }
            }
        }
    }
}
