/*
 * Holds an ordered list of installation packages and converts it to and from a Packages XML
 * element whose child elements are individual packages. The list is copied on construction and
 * exposed only through a read-only view, so it cannot be changed after the manifest is built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Installation
{
    public sealed class Manifest
    {
        private const string PACKAGES = "Packages";

        #region Properties

        private readonly List<Package> m_Packages;
        /// <summary>
        /// Each read creates a new read-only wrapper over the live list, in package order.
        /// </summary>
        public IReadOnlyList<Package> Packages => new ReadOnlyCollection<Package>(m_Packages);

        #endregion

        #region Constructors

        public Manifest(IEnumerable<Package> packages)
        {
            if (packages == null) throw new ParameterException(nameof(packages), packages);
            // Copying means later changes to the caller's sequence do not reach the manifest.
            m_Packages = new List<Package>(packages);
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Returns false with a null manifest only when the root name is not Packages; non-element
        /// children and elements Package.TryParse rejects are dropped silently, so an empty or
        /// all-invalid Packages element still gives true with no packages.
        /// </summary>
        public static bool TryParse(XmlElement element, out Manifest manifest)
        {
            if (element == null) throw new ParameterException(nameof(element), element);

            manifest = null;
            var result = false;

            if (element.Name == PACKAGES)
            {
                var packages = new List<Package>();
                foreach (XmlNode childNode in element.ChildNodes)
                {
                    if (childNode is XmlElement childElement && Package.TryParse(childElement, out var package))
                    {
                        packages.Add(package);
                    }
                }

                manifest = new Manifest(packages);
                result = true;
            }

            return result;
        }

        public XmlElement ToXmlElement(XmlDocument document)
        {
            if (document == null) throw new ParameterException(nameof(document), document);

            var element = document.CreateElement(PACKAGES);
            // Packages are written in list order, so parsing the result sees them in the same
            // order.
            foreach (var package in m_Packages)
            {
                element.AppendChild(package.ToXmlElement(document));
            }

            return element;
        }

        #endregion

        #region Debugging

        public override string ToString()
        {
            // e.g. a manifest with three packages reports "3 package(s)" after its debug name.
            return this.GetDebugName().And($"{m_Packages.Count} package(s)");
        }

        #endregion
    }
}
