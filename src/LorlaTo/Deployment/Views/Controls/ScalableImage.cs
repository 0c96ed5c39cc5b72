/*
 * Image control that picks, from a list of candidate images, the one that suits the current
 * display scaling. Every change to Images rebuilds Sources, which is keyed and sorted by each
 * candidate's width times height. At render time the smallest key is scaled by the device
 * transform to give a threshold. The first source whose key reaches that threshold is assigned to
 * Source before the base drawing runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorlaTo.Deployment.Views.Controls
{

    public class ScalableImage : Image
    {
        #region Ctor(s)

        public ScalableImage()
        {
            this.Images = new ObservableCollection<ImgSrc>();
            this.Images.CollectionChanged += this.Images_CollectionChanged;
        }

        #endregion

        #region Properties

        private SortedList<Int32, ImageSource> Sources;

        [Category("Common Properties")]
        public ObservableCollection<ImgSrc> Images { get; }

        #endregion

        #region Ctor(s)

        static ScalableImage()
        {
            FrameworkPropertyMetadata frameworkPropertyMetadata = new FrameworkPropertyMetadata(typeof(ScalableImage));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ScalableImage), frameworkPropertyMetadata);
        }

        #endregion

        #region Render Method(s)

        protected override void OnRender(DrawingContext dc)
        {
            PresentationSource ps = PresentationSource.FromVisual(this);
            Double dpi;

            if (ps != null)
            {
                // M11 is the horizontal scale from device-independent units to device pixels, for
                // example 1.5 at 144 DPI. Without a presentation source, a scale of 1 is used.
                dpi = ps.CompositionTarget.TransformToDevice.M11;
            }

            else
            {
                dpi = 1.0;
            }

            if (this.Images.Count > 0)
            {
                Int32 s;
                ImageSource source = this.Source;

                // Example: keys 100 and 400 at scale 1.5 give a threshold of 150, so the loop
                // passes 100 and stops on 400. If no key reaches the threshold, the last and
                // largest source is kept.
                s = (Int32)(this.Sources.Keys[0] * dpi);

                foreach (KeyValuePair<Int32, ImageSource> pair in this.Sources)
                {
                    Int32 k = pair.Key;

                    source = pair.Value;

                    if (s <= k)
                    {
                        break;
                    }
                }

                this.Source = source;
            }

            base.OnRender(dc);
        }

        #endregion

        #region Event Handler(s)

        private void Images_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            SortedList<Int32, ImageSource> sources = new SortedList<Int32, ImageSource>(this.Images.Count);
            Int32 area;

            foreach (ImgSrc image in this.Images)
            {
                area = (Int32)(image.Source.Width * image.Source.Height);

                // SortedList.Add throws on a duplicate key, so two candidates with equal area
                // cannot both be added.
                sources.Add(area, image.Source);
            }

            this.Sources = sources;
        }

        #endregion
    }
}
