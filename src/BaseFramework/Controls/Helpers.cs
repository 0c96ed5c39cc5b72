using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BaseFramework.Controls
{
    /// <summary>
    /// Visual tree walks and scrolling used by the controls and views.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The level-th ancestor of the given type in the visual tree (1 is the nearest), or null.
        /// </summary>
        public static T GetParent<T>(this DependencyObject o, int level = 1) where T : DependencyObject
        {
            for (DependencyObject parent = o == null ? null : VisualTreeHelper.GetParent(o); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T result && --level <= 0)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// The first descendant of the given type, depth first, or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            int count = parent == null ? 0 : VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T result = child as T ?? FindChild<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        public static void ScrollTo(FrameworkElement element)
        {
            element?.BringIntoView();
        }

        /// <summary>
        /// Where the element stands in the viewport of its scroll viewer; (-1, -1) when it has none.
        /// </summary>
        public static Point SaveScrollPosition(UIElement element)
        {
            ScrollViewer viewer = element.GetParent<ScrollViewer>();
            return viewer == null ? new Point(-1, -1) : element.TranslatePoint(new Point(0, 0), viewer);
        }

        /// <summary>
        /// Scrolls the element's scroll viewer so that the element stands at the given place of the
        /// viewport again.
        /// </summary>
        public static void RestoreScrollPosition(UIElement element, Point position)
        {
            ScrollViewer viewer = element.GetParent<ScrollViewer>();
            if (viewer == null || position.X < 0 || position.Y < 0)
                return;

            Point current = element.TranslatePoint(new Point(0, 0), viewer);
            viewer.ScrollToHorizontalOffset(viewer.HorizontalOffset + current.X - position.X);
            viewer.ScrollToVerticalOffset(viewer.VerticalOffset + current.Y - position.Y);
        }
    }
}
