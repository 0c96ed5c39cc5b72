using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Deployment.Major
{
    /// <summary>
    /// Provides access to the information about installed packages.
    /// </summary>
    public sealed class Manifest
    {
        /// <summary>
        /// Exact, case-sensitive name of the root element that TryParse accepts and ToXmlElement
        /// writes.
        /// </summary>
        private const string PACKAGES = "Packages";

        private readonly List<Package> m_Packages;
        /// <summary>
        /// Gets the packages list.
        /// </summary>
        public IReadOnlyList<Package> Packages
        {
            // Each call wraps the list in a new read-only view rather than copying it; m_Packages
            // is never changed after construction.
            get { return new ReadOnlyCollection<Package>(m_Packages); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Manifest"/> object.
        /// </summary>
        /// <param name="packages">The packages collection.</param>
        public Manifest(IEnumerable<Package> packages)
        {
            if (packages == null)
            {
                throw new ParameterException(nameof(packages), packages);
            }
            // Copied so later changes to the caller's collection do not affect this manifest.
            m_Packages = new List<Package>(packages);
        }

        /// <summary>
        /// Attempts to convert an XML element to a <see cref="Manifest"/> object.
        /// </summary>
        /// <param name="element">An XML element.</param>
        /// <param name="manifest">The manifest.</param>
        /// <returns>true if the element was successfully converted into a manifest; otherwise, false.</returns>
        public static bool TryParse(XmlElement element, out Manifest manifest)
        {
            if (element == null)
            {
                throw new ParameterException(nameof(element), element);
            }
            List<Package> packages;
            bool result = false;

            manifest = null;
            // Any other root name returns false with manifest null. A Packages element with no
            // children still succeeds with an empty list.
            if (element.Name == PACKAGES)
            {
                packages = new List<Package>();
                foreach (XmlNode child in element.ChildNodes)
                {
                    // Children that Package.TryParse rejects are skipped without error; accepted
                    // ones keep document order.
                    if (child is XmlElement node && Package.TryParse(node, out Package package))
                    {
                        packages.Add(package);
                    }
                }
                manifest = new Manifest(packages);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns an XML element that represents the manifest.
        /// </summary>
        /// <param name="document">A document that owns the element.</param>
        /// <returns>An XML element.</returns>
        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null)
            {
                throw new ParameterException(nameof(document), document);
            }

            XmlElement element;

            // The element is owned by the document but not attached to it; the caller inserts it.
            element = document.CreateElement(PACKAGES);
            foreach (Package package in m_Packages)
            {
                // Packages are written in list order, so parsing the output yields the same order.
                element.AppendChild(package.ToXmlElement(document));
            }

            return element;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return $"{nameof(Manifest)}: {m_Packages.Count} package(s)";
        }
    }
}
