/*
 * Reads and writes installation manifests as XML files, converting between the file and a Manifest
 * through Manifest.TryParse and Manifest.ToXmlElement.
 */
using System.Xml;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Installation
{
    public static class Formatter
    {
        /// <summary>
        /// Loads the XML at source as a file path or URI; load and XML errors throw, and false only
        /// means the root element is not a manifest.
        /// </summary>
        public static bool TryLoadManifest(string source, out Manifest manifest)
        {
            if (source == null) throw new ParameterException(nameof(source), source);

            var xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(source);

            return Manifest.TryParse(xmlDocument.DocumentElement, out manifest);
        }

        public static void SaveManifest(string target, Manifest manifest)
        {
            if (target == null) throw new ParameterException(nameof(target), target);
            if (manifest == null) throw new ParameterException(nameof(manifest), manifest);

            var xmlDocument = new XmlDocument();
            // The UTF-8 declaration is appended before the root element so that it comes first in
            // the saved file.
            var xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDocument.AppendChild(xmlDeclaration);
            xmlDocument.AppendChild(manifest.ToXmlElement(xmlDocument));

            xmlDocument.Save(target);
        }
    }
}
