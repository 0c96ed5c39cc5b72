/*
 * Paints horizontal stripes of a fixed row height across the element's full area, alternating
 * between two brushes so they can line up behind data rows. The three dependency properties only
 * feed OnRender; each is registered with AffectsRender, so changing a brush or the row height
 * redraws the stripes. OnRender first adjusts the row height for two specific DPI scales, then
 * divides the actual height into rows and fills each one.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace BaseFramework.Controls
{
    /// <summary>
    /// AlternationBackground 控件
    /// </summary>
    /// <remarks>一个跟随数据行的布局工具，虽然是控件，但是不要像一般控件那样使用 <br />
    /// 对包含该控件的列要设置 Width 属性为 0 ，然后通过 Grid 的分列效果共享数据行的布局，这才能达到目标 <br />
    /// 注意，该控件无任何焦点属性设置，所以，它不可以作为 Tab 响应的一部分 <br />
    /// <br />
    /// 在前台和后台，要至少设置一个属性： <br />
    /// OddRowBackground ，用于设置奇数行的背景 <br />
    /// EvenRowBackground ，用于设置偶数行的背景 <br />
    /// RowHeight ，设置数据行的行高 <br />
    /// </remarks>
    public sealed class AlternationBackground : FrameworkElement 
    {
        #region ------- DependencyProperty Register -------

        /// <summary>
        /// Used for rows at index 0, 2, 4 and so on, so the topmost stripe comes from this brush;
        /// with the default null brush, DrawRectangle fills nothing for those rows.
        /// </summary>
        public static readonly DependencyProperty EvenRowBackgroundProperty
            = DependencyProperty.Register("EvenRowBackground"
                                        , typeof(Brush)
                                        , typeof(AlternationBackground)
                                        , new FrameworkPropertyMetadata(default(Brush)
                                                                        , FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty OddRowBackgroundProperty
            = DependencyProperty.Register("OddRowBackground"
                                        , typeof(Brush)
                                        , typeof(AlternationBackground)
                                        , new FrameworkPropertyMetadata(default(Brush)
                                                                        , FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Defaults to 30 device-independent units per stripe when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty RowHeightProperty
            = DependencyProperty.Register("RowHeight"
                                        , typeof(double)
                                        , typeof(AlternationBackground)
                                        , new FrameworkPropertyMetadata(30.0
                                                                        , FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion

        #region ------- 静态构造器 -------

        static AlternationBackground()
        {
            // Overriding the default style key lets a style keyed on this type apply to it instead
            // of the FrameworkElement one.
            var _PropertyMetadata = new FrameworkPropertyMetadata(typeof(AlternationBackground));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AlternationBackground), _PropertyMetadata);
        }
        
        #endregion

        #region ------- 依赖属性 -------

        /// <summary>
        /// 获取或者设置偶数行背景
        /// </summary>
        public Brush EvenRowBackground
        {
            get { return (Brush)GetValue(EvenRowBackgroundProperty); }
            set { SetValue(EvenRowBackgroundProperty, value); }
        }
        /// <summary>
        /// 获取或者设置奇数行背景
        /// </summary>
        public Brush OddRowBackground
        {
            get { return (Brush)GetValue(OddRowBackgroundProperty); }
            set { SetValue(OddRowBackgroundProperty, value); }
        }
        /// <summary>
        /// 获取或者设置行高
        /// </summary>
        public double RowHeight
        {
            get { return (double)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }
        #endregion

        #region ------- 重载渲染方法 -------

        /// <summary>
        /// 渲染绘制工具
        /// </summary>
        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            var _RowHeight = this.RowHeight;
            var _DpiScale = VisualTreeHelper.GetDpi(this);
            // This range brackets a 1.25 vertical scale, where each stripe grows by 0.4: for
            // example, a row height of 30 becomes 30.4.
            if(1.24 <= _DpiScale.DpiScaleY && _DpiScale.DpiScaleY < 1.26)
            {
                _RowHeight += 0.4;
            }
            else if(1.74 <= _DpiScale.DpiScaleY && _DpiScale.DpiScaleY < 1.76)
            {
                _RowHeight -= 0.3;
            }

            // Rounding up still paints a partial last row: a height of 100 with rows of 30 gives
            // 3.33, so 4 stripes, and the last one runs to 120, past the bottom edge.
            var _RowCount = (int)Math.Ceiling(this.ActualHeight / _RowHeight);
            for(int i = 0; i < _RowCount; i++)
            {
                // The row index starts at 0, so the first, third and fifth stripes use
                // EvenRowBackground.
                var _Brush = (0 == (i % 2)) ? EvenRowBackground
                                            : OddRowBackground;

                // Each stripe starts where the previous one ends, at i times the adjusted height
                // (row 2 at 30.4 starts at 60.8), and spans the full actual width.
                var _Rect  = new Rect(0
                                    , i * _RowHeight
                                    , this.ActualWidth
                                    , _RowHeight);

                // Passing a null pen draws no outline, so neighbouring stripes meet edge to edge.
                context.DrawRectangle(_Brush, null, _Rect);
            }
        }

        #endregion
    }
}
