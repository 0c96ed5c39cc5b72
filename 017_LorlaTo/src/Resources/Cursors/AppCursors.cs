/*
 * Loads custom mouse cursors from .cur files embedded in the application and exposes each one as a
 * read-only static property. The property initializers belong to the type's static initialization,
 * so all ten cursors are created before any of them is first read, and the same instances are
 * shared for the rest of the run.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.Resources.Cursors {
    public static class AppCursors {

        #region Fields (Static Ro)

        public static Cursor SurveyScanCursor { get; } = GetEmbeddedCursor("Survey_Scan");
        public static Cursor SurveyHeatmapCursor { get; } = GetEmbeddedCursor("Survey_Heatmap");
        public static Cursor PlanningWallCursor { get; } = GetEmbeddedCursor("Predictive_Wall");
        public static Cursor PlanningDoorCursor { get; } = GetEmbeddedCursor("Predictive_Door");
        public static Cursor PlanningWindowCursor { get; } = GetEmbeddedCursor("Predictive_Window");
        public static Cursor PlanningRouterCursor { get; } = GetEmbeddedCursor("Predictive_Router");
        public static Cursor PlanningCopyCursor { get; } = GetEmbeddedCursor("Predictive_Copy");
        public static Cursor PlanningShelfCursor { get; } = GetEmbeddedCursor("Predictive_Shelf");
        public static Cursor PlanningRulerCursor { get; } = GetEmbeddedCursor("Predictive_Ruler");
        public static Cursor AppAddCursor { get; } = GetEmbeddedCursor("App_Add");

        #endregion

        #region Methods (Static)

        /// <summary>
        /// Builds a pack URI into the LorlaTo assembly's Resources/Cursors folder and appends the
        /// extension, so "App_Add" becomes .../Resources/Cursors/App_Add.cur; the true argument
        /// asks WPF to scale the cursor with display DPI. Nothing is caught, so an error here
        /// escapes the static initializer as a TypeInitializationException.
        /// </summary>
        private static Cursor GetEmbeddedCursor(string resource) {
            return new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/LorlaTo;component/Resources/Cursors/" + resource + ".cur", UriKind.Absolute)).Stream, true);
        }
        #endregion
    }
}
