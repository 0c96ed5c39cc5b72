/*
 * Maps each SpecialDirectoryType value to a folder path under the current user's application-data
 * folder, inside a fixed vendor and product subfolder. The path is rebuilt as a string on every
 * call, and nothing here creates the directory.
 */
using System;
using System.IO;
using BaseFramework.Core.Exceptions;

namespace LorlaTo
{
    public static class Paths
    {
        public enum SpecialDirectoryType
        {
            // Root LorlaTo path
            Root,

            Temporary,

            Logs,

            /// <summary>
            /// Backups resolves to a folder named AutoSaveProjects, not Backups.
            /// </summary>
            Backups,

            Updates,

            SurveyProjectCards,

            PredictiveProjectCards,
            /// <summary>
            /// PredictiveParams resolves to a folder named PredictiveParameters.
            /// </summary>
            PredictiveParams,

            Projects,

            WebView,
        }

        public static string GetSpecialDirectoryPath(SpecialDirectoryType type)
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Every special directory is built under this root, so changing this name moves all of
            // them at once.
            const string subDirName = "LorlaTo 3";
            var root = Path.Combine(appData, "Peldatro", subDirName);

            // Every named value except Root is one level below root. A value outside the enum,
            // such as (SpecialDirectoryType)99, reaches the default arm and throws
            // ParameterException.
            return type switch
            {
                SpecialDirectoryType.Root => root,
                SpecialDirectoryType.Temporary => Path.Combine(root, "Temp"),
                SpecialDirectoryType.Logs => Path.Combine(root, "Logs"),
                SpecialDirectoryType.Backups => Path.Combine(root, @"AutoSaveProjects"),
                SpecialDirectoryType.Updates => Path.Combine(root, "Updates"),
                SpecialDirectoryType.SurveyProjectCards => Path.Combine(root, "SurveyProjectCards"),
                SpecialDirectoryType.PredictiveProjectCards => Path.Combine(root, "PredictiveProjectCards"),
                SpecialDirectoryType.PredictiveParams => Path.Combine(root, "PredictiveParameters"),
                SpecialDirectoryType.Projects => Path.Combine(root, "Projects"),
                SpecialDirectoryType.WebView => Path.Combine(root, "WebView"),
                _ => throw new ParameterException(nameof(type), type)
            };
        }
    }
}
