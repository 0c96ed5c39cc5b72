/*
 * Stores projects plus unrecognized root attributes, reads and writes them as a versioned
 * "Storage" XML element, and moves that element with the zone preview images to and from a
 * directory. Storage owns its projects and passes itself as parent when parsing or duplicating
 * them, and freezing it freezes the whole tree. ImportStorage loads "Storage.xml" through
 * Storage.TryParse and then attaches an image to each zone's slot. ExportStorage writes the images
 * first, so any file names it assigns end up in the XML it saves last.
 */
using System;
using System.Diagnostics;
using System.Xml;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Data.Cards
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class Storage : Freezable
    {
        public FreezableList<Project> Projects { get { return m_Projects; } }
        public FreezableDictionary<string, string> ExtraParameters { get { return m_ExtraParameters; } }

        public Storage()
        {
            m_Projects = new FreezableList<Project>();
            m_ExtraParameters = new FreezableDictionary<string, string>();
        }

        /// <summary>
        /// Freezes both collections and then each project, so no project can be added or removed
        /// afterwards.
        /// </summary>
        protected override void OnFreeze()
        {
            base.OnFreeze();
            m_Projects.Freeze();
            m_ExtraParameters.Freeze();
            foreach (var i in m_Projects)
                i.Freeze();
        }

        /// <summary>
        /// Deep copy: each project is duplicated with the new storage as its parent, and extra
        /// parameters are copied key by key.
        /// </summary>
        public Storage Duplicate()
        {
            var storage = new Storage();
            foreach (var project in m_Projects)
                storage.Projects.Add(project.Duplicate(storage));
            foreach (var parameter in m_ExtraParameters)
                storage.ExtraParameters.Set(parameter.Key, parameter.Value);
            return storage;
        }

        /// <summary>
        /// Returns true with a filled storage only when the element is named "Storage", has
        /// attributes and its Version is exactly 1.0; otherwise storage is null. A null element
        /// throws instead of returning false.
        /// </summary>
        public static bool TryParse(XmlElement element, out Storage storage)
        {
            if (element == null)
                throw new ParameterException(nameof(element), element);

            storage = new Storage();
            if (element.Name == STORAGE && element.HasAttributes)
            {
                Version version = null;
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    // A Version that fails to parse is swallowed and leaves version null, which
                    // fails the check below. Every other attribute is kept in ExtraParameters, so
                    // export writes it back.
                    try { if (attribute.Name == VERSION) { version = Version.Parse(attribute.Value); } else { storage.ExtraParameters.Set(attribute.Name, attribute.Value); } }
                    catch (Exception) { }
                }
                // Version overloads ==, so this compares values: "1.0" passes, while "1.0.0" has a
                // build part and fails.
                if (version == s_CurrentFormatVersion)
                {
                    if (element.HasChildNodes)
                    {
                        foreach (var node in element.ChildNodes)
                        {
                            // Non-element children, and children that Project.TryParse rejects,
                            // are skipped without failing the storage.
                            if (node is XmlElement child && Project.TryParse(child, storage, out var project))
                                storage.Projects.Add(project);
                        }
                    }
                }
                else
                    storage = null;
            }
            else
                storage = null;
            return storage != null;
        }

        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null)
                throw new ParameterException(nameof(document), document);

            var element = document.CreateElement(STORAGE);
            // ToString(2) writes major and minor only, "1.0", which is the form TryParse accepts.
            element.SetAttribute(VERSION, s_CurrentFormatVersion.ToString(2));
            foreach (var project in m_Projects)
                element.AppendChild(project.ToXmlElement(document));
            foreach (var parameter in m_ExtraParameters)
                element.SetAttribute(parameter.Key, parameter.Value);
            return element;
        }

        private const string STORAGE = nameof(Storage);
        private const string VERSION = "Version";

        private readonly FreezableList<Project> m_Projects;
        private readonly FreezableDictionary<string, string> m_ExtraParameters;

        private string GetDebuggerDisplay() { return $"{STORAGE}: {m_Projects.Count} project(s)"; }

        private static readonly Version s_CurrentFormatVersion = new Version(1, 0);
    }

    public sealed class StorageManagement : Notifying
    {
        public StorageManagement(IDebug debug = null)
        {
            m_Debug = debug;
        }

        /// <summary>
        /// Returns the parsed storage, or null when "Storage.xml" is missing or does not parse.
        /// Each zone gets the image its slot names if that file lies inside dirpath and opens;
        /// otherwise it gets a 256×256 white placeholder at 96 DPI. Exceptions are logged, and one
        /// raised after parsing returns the storage with only some images attached.
        /// </summary>
        public Storage ImportStorage(string dirpath)
        {
            if (dirpath == null)
                throw new ParameterException(nameof(dirpath), dirpath);

            Storage storage = null;
            try
            {
                var mainPath = System.IO.Path.Combine(dirpath, s_MainFileName);
                if (System.IO.File.Exists(mainPath))
                {
                    var document = new XmlDocument();
                    document.Load(mainPath);
                    if (Storage.TryParse(document.DocumentElement, out storage))
                    {
                        foreach (var project in storage.Projects)
                        {
                            foreach (var zone in project.Zones)
                            {
                                // Path.Combine returns FilePath itself when it is rooted, and ".."
                                // segments can leave dirpath, hence the containment check.
                                var imagePath = System.IO.Path.Combine(dirpath, zone.Slot.FilePath);
                                var image = IsInsideDirectory(dirpath, imagePath) ? ImageManagement.OpenImage(imagePath, m_Debug) : null;
                                if (image != null)
                                    zone.Slot.Image = image;
                                else
                                    zone.Slot.Image = ImageManagement.CreateImage(256, 256, System.Windows.Media.Colors.White, 96.0, 96.0);
                            }
                        }
                    }
                }
            }
            catch (Exception exc) { m_Debug?.Log(ImportanceType.Error, exc, "An error occurred while importing the storage."); }
            return storage;
        }

        /// <summary>
        /// Recreates dirpath, saves each zone image as PNG, then writes "Storage.xml". Returns true
        /// only if nothing threw, and any exception is logged. Zones whose slot path is null or
        /// resolves outside dirpath get a new file name on the passed storage.
        /// </summary>
        public bool ExportStorage(string dirpath, Storage storage)
        {
            if (dirpath == null)
                throw new ParameterException(nameof(dirpath), dirpath);
            if (storage == null)
                throw new ParameterException(nameof(storage), storage);

            var result = false;
            try
            {
                if (System.IO.Directory.Exists(dirpath))
                {
                    // Removes every file in the directory. A failed delete is only logged, and
                    // CreateDirectory then reuses the existing directory, so old files may remain.
                    try { System.IO.Directory.Delete(dirpath, true); }
                    catch (Exception exc) { m_Debug?.Log(ImportanceType.Error, exc, $"An error occurred while deleting directory: \"{dirpath}\""); }
                }
                System.IO.Directory.CreateDirectory(dirpath);
                foreach (var project in storage.Projects)
                {
                    foreach (var zone in project.Zones)
                    {
                        string imagePath;
                        if (zone.Slot.FilePath == null || !IsInsideDirectory(dirpath, System.IO.Path.Combine(dirpath, zone.Slot.FilePath)))
                        {
                            // New names are "ZonePreviewImage_" plus 32 hex digits and ".png",
                            // retried while a file by that name exists.
                            do
                            {
                                zone.Slot.FilePath = $"ZonePreviewImage_{Guid.NewGuid():N}.png";
                                imagePath = System.IO.Path.Combine(dirpath, zone.Slot.FilePath);
                            }
                            while (System.IO.File.Exists(imagePath));
                        }
                        else
                            imagePath = System.IO.Path.Combine(dirpath, zone.Slot.FilePath);
                        ImageManagement.SaveImage(zone.Slot.Image as System.Windows.Media.Imaging.BitmapSource, imagePath, ImageManagement.ImageFormat.Png, m_Debug);
                    }
                }
                // Must follow the image loop, which may rewrite the slot paths that ToXmlElement
                // writes.
                var document = new XmlDocument();
                var declaration = document.CreateXmlDeclaration("1.0", "utf-8", null);
                document.AppendChild(declaration);
                document.AppendChild(storage.ToXmlElement(document));
                var mainPath = System.IO.Path.Combine(dirpath, s_MainFileName);
                document.Save(mainPath);
                result = true;
            }
            catch (Exception exc) { m_Debug?.Log(ImportanceType.Error, exc, "An error occurred while exporting the storage."); }
            return result;
        }

        /// <summary>
        /// True when path resolves below dirpath, ignoring case; an empty dirpath means the current
        /// directory. The added separator stops sibling prefix matches: base "C:\data\" rejects
        /// "C:\database\a.png", which plain "C:\data" would accept.
        /// </summary>
        private static bool IsInsideDirectory(string dirpath, string path)
        {
            var basePath = System.IO.Path.GetFullPath(dirpath.Length == 0 ? "." : dirpath);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                basePath += System.IO.Path.DirectorySeparatorChar;
            var fullPath = System.IO.Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static readonly string s_MainFileName = $"{nameof(Storage)}.xml";

        private readonly IDebug m_Debug;
    }
}
