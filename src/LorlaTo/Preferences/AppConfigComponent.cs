using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Preferences
{
    /// <summary>
    /// Provides with functionality for working with application settings and possibly uploading and downloading changes from external source.
    /// </summary>
    public class AppConfigComponent
    {
        private readonly IDebug m_Debug;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="debug">Optional <see cref="IDebug"/> component for logging</param>
        public AppConfigComponent(IDebug debug = null)
        {
            m_Debug = debug;
        }

        /// <summary>
        /// Exports the settings to the specified file
        /// </summary>
        /// <param name="filepath">Destination path where settings get exported</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
        public bool Export(string filepath)
        {
            // A null path throws instead of returning false.
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

            // Saving first writes in-memory changes to the user config, so they are included in
            // the exported file.
            Settings.Default.Save();

            try
            {
                // User-level configuration is saved, so the file carries the user's settings.
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).SaveAs(filepath);

                return true;
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.High, ex, $"Could not export the setings to: {filepath}");

                return false;
            }
        }

        /// <summary>
        /// Imports the settings from the specified file
        /// </summary>
        /// <param name="filepath">Source path from where to import the settings</param>
        /// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
        public bool Import(string filepath)
        {
            if (filepath == null) throw new ParameterException(nameof(filepath), filepath);

            var settings = Settings.Default;

            // Captured before importing so an imported file never changes the auto-import options.
            // They are restored after both success and failure.
            var isAutoimportSettingsEnabled = settings.IsAutoimportSettingsEnabled;
            var autoimportSettingsUri = settings.AutoimportSettingsUri;

            bool success;

            try
            {
                // The imported XML must contain exactly one element with this group name, at any
                // depth. Otherwise Single throws and the import fails.
                var groupname = settings.Context["GroupName"].ToString();

                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                XDocument document;
                // DTDs are prohibited and no resolver is set, so the file cannot pull in external
                // content.
                using (var reader = XmlReader.Create(filepath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    document = XDocument.Load(reader);
                }

                var xml = document.XPathSelectElements($"//{groupname}").Single().ToString();

                // Replaces that section's whole raw XML. Saving in Modified mode writes only
                // changed sections.
                config.GetSectionGroup("userSettings").Sections[groupname].SectionInformation.SetRawXml(xml);
                config.Save(ConfigurationSaveMode.Modified);

                // Drops the cached section so the following Reload reads the new values from disk.
                ConfigurationManager.RefreshSection("userSettings");

                success = true;
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.High, ex, $"Could not import the settings from: {filepath}");

                success = false;
            }

            // Runs even on failure. Any unsaved in-memory settings are discarded here.
            settings.Reload();

            // Restored in memory only; nothing saves them here.
            settings.IsAutoimportSettingsEnabled = isAutoimportSettingsEnabled;
            settings.AutoimportSettingsUri = autoimportSettingsUri;

            return success;
        }

        /// <summary>
        /// Attemts to get the settings from the specied source and import them into the app
        /// </summary>
        /// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
        public bool AutoImport()
        {
            var successful = false;
            string text = null;

            Uri uri;
            try
            {
                // A null or malformed value is logged and makes the method return false.
                uri = new Uri(Settings.Default.AutoimportSettingsUri);
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.High, ex, $"Could not parse uri: {Settings.Default.AutoimportSettingsUri}");

                uri = null;
            }

            if (uri != null)
            {
                try
                {
                    // File URIs are read directly; anything else is downloaded as a string.
                    if (uri.IsFile)
                    {
                        text = File.ReadAllText(uri.LocalPath);
                    }
                    else
                    {
                        using (var webclient = new WebClient())
                        {
                            text = webclient.DownloadString(uri);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_Debug?.Log(ImportanceType.High, ex, $"Could not get content from: {uri.AbsolutePath}");

                    text = null;
                }
            }

            if (text != null)
            {
                // Import takes a path, so the content goes through a temporary file.
                // GetTempFileName has already created that file empty.
                var tempDir = Path.GetTempFileName();
                File.WriteAllText(tempDir, text);

                successful = Import(tempDir);

                File.Delete(tempDir);
            }

            return successful;
        }
    }
}
