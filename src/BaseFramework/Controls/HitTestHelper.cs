/*
 * Finds the topmost visual under a point, among the visuals a filter accepts, using WPF's
 * visual-tree hit testing.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace BaseFramework.Controls
{
    public static class HitTestHelper
    {
        /// <summary>
        /// The topmost visual under the point for which the filter holds, or null.
        /// </summary>
        public static DependencyObject HitTestSingle(Visual reference, Point point, Func<DependencyObject, Boolean> filter)
        {
            if (reference == null)
                return null;

            DependencyObject result = null;
            VisualTreeHelper.HitTest(reference,
                o => filter(o) ? HitTestFilterBehavior.Continue : HitTestFilterBehavior.ContinueSkipSelfAndChildren,
                r =>
                {
                    result = r.VisualHit;
                    // Stops after the first result, which is the topmost hit.
                    return HitTestResultBehavior.Stop;
                },
                new PointHitTestParameters(point));
            return result;
        }
    }
}
