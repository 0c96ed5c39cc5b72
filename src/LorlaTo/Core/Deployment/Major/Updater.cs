/*
 * Finds the newest applicable update package for one product and version by loading a deployment
 * manifest from a URI, parsing it through Manifest.TryParse and filtering its packages. The
 * channel set on the instance restricts which packages are considered. CheckForPackages wraps
 * every failure in RuntimeException. SaveManifestXmlDocument writes a manifest to disk and reports
 * failure as false, logging it through the optional debug interface.
 */
namespace LorlaTo.Core.Deployment.Major
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using LorlaTo.Core.Exceptions;

	/// <summary>Executing application updates according to specified deployment manifest.</summary>
	public sealed class Updater
	{
		/// <summary>Contains the value of property <see cref="Updater.Channel"/>.</summary>
		private uint m_Channel;

		#region Fields

		/// <summary>The location of the deployment manifest file.</summary>
		private readonly Uri m_ManifestUri;
		
		/// <summary>The name of the supported product.</summary>
		private readonly string m_ProductName;

		/// <summary>The version of the supported product.</summary>
		private readonly Version m_ProductVersion;

		/// <summary>The debugging interface.</summary>
		private readonly IDebug m_Debug;

		#endregion
		
		#region Properties

		/// <summary>Gets or sets the software package channel. Only the software packages of the same channel will be taken into account during updates management.</summary>
		public uint Channel
		{
			get { return this.m_Channel; }

			// A new value takes effect on the next CheckForPackages call, because the filter reads
			// the field each time.
			set { this.m_Channel = value; }
		}

		#endregion
		#region Methods

		/// <summary>Initializes a new instance of the <see cref="Updater"/> class based on the specified arguments.</summary>
		/// <param name="uri">The location of the deployment manifest file.</param>
		/// <param name="product">The name of the supported product.</param>
		/// <param name="version">The version of the supported product.</param>
		/// <param name="debug">The debugging interface.</param>
		/// <exception cref="ParameterException">One of the parameters is <c>null</c>.</exception>
		public Updater(Uri uri, string product, Version version, IDebug debug = null)
		{
			if (uri == null)
			{
				throw new ParameterException("uri", uri, null);
			}

			if (product == null)
			{
				throw new ParameterException("product", product, null);
			}

			// The debug interface is the only optional argument; a null value just disables
			// logging in SaveManifestXmlDocument.
			if (version is null)
			{
				throw new ParameterException("version", version, null);
			}

			this.m_ManifestUri = uri;
			this.m_ProductName = product;
			this.m_ProductVersion = version;
			this.m_Debug = debug;
			// Channel 0 is used until the property is set, so other channels need a Channel
			// assignment before CheckForPackages.
			this.m_Channel = 0;
		}

		/// <summary>Checks the application update deployment manifest.</summary>
		/// <returns>Software package available for the updated application.</returns>
		public Package CheckForPackages()
		{
			Package package = null;

			// A package qualifies when its product name and channel match and MinVersion <=
			// current < TargetVersion; the highest TargetVersion wins. For current 1.2, a package
			// with range 1.0 to 2.0 qualifies, one targeting 1.2 does not, and between targets 1.5
			// and 2.0 the 2.0 package is chosen.
			try
			{
				// Download deployment manifest for this client version.
				var newConfigMaj = new XmlDocument();
				// Clearing the resolver stops XmlDocument from fetching external resources such as
				// DTDs while loading.
				newConfigMaj.XmlResolver = null;
				// XmlDocument.Load accepts the URI text as either a file path or a URL.
				newConfigMaj.Load(this.m_ManifestUri.ToString());

				// Parse the document and create a new Manifest instance.
				if (Manifest.TryParse(newConfigMaj.DocumentElement, out var versionList))
				{
					// Retrieve the software package that is intended for the software. The first in the ordered list is taken.
					package = versionList.Packages
						.Where(o => (o.ProductName == this.m_ProductName) &&
							(o.Channel == this.m_Channel) &&
							(o.MinVersion <= this.m_ProductVersion) &&
							(this.m_ProductVersion < o.TargetVersion))
						.OrderByDescending(o => o.TargetVersion)
						.FirstOrDefault();
				}
			}
			catch (Exception exp)
				// Translating managed exception to a custom one.
			{
				// Download, XML and parse errors all reach the caller as RuntimeException,
				// carrying the original exception.
				throw new RuntimeException(exp);
			}

			// The result is null when the manifest fails to parse or when no package passes the
			// filter.
			return package;
		}

		/// <summary>Saves the deployment manifest file.</summary>
		/// <param name="filepath">The location of the deployment manifest.</param>
		/// <param name="manifest">The manifest to be saved to specified location.</param>
		/// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
		/// <exception cref="ParameterException">One of the parameters is <c>null</c>.</exception>
		public bool SaveManifestXmlDocument(string filepath, Manifest manifest)
		{
			if (filepath == null)
			{
				throw new ParameterException("filepath", filepath, null);
			}

			if (manifest == null)
			{
				throw new ParameterException("manifest", manifest, null);
			}

			var result = false;

			try
			{
				var directory = Path.GetDirectoryName(filepath);
				// For a bare file name such as "manifest.xml", GetDirectoryName returns an empty
				// string, so no directory is created and the file is written to the current
				// directory.
				if (directory != string.Empty)
				{
					// Missing parent folders are created first, so the save does not fail on a new
					// path.
					Directory.CreateDirectory(directory);
				}

				// Create an empty XML document that will be stored.
				var doc = new XmlDocument();

				// Add the "XML declaration".
				var declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
				// The declaration is appended before the root element so that it comes first in
				// the saved file.
				doc.AppendChild(declaration);
				// The manifest element is created by this document, as AppendChild requires.
				doc.AppendChild(manifest.ToXmlElement(doc));
				doc.Save(filepath);

				// Success.
				result = true;
			}
			catch (Exception exp)
				// Protection from calling side.
			{
				// Every failure ends here with a false result, so callers never see an exception
				// from this method. The error is logged only when a debug interface was given.
				m_Debug?.Log(ImportanceType.Critical, exp, "An error occurred while saving the application update manifest.");
			}

			return result;
		}

		/// <summary>Returns a string representation of the current <see cref="Updater"/> instance.</summary>
		/// <returns>Human-readable string containing information about the current object instance.</returns>
		public override string ToString()
		{
			// Only the channel is shown, because it is the one setting that changes after
			// construction.
			return string.Format("{0}: {1} = {2}", GetType().Name, nameof(Channel), m_Channel);
		}

		#endregion
	}
}
