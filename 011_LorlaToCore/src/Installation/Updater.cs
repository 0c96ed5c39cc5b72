using System;
using System.IO;
using System.Linq;
using System.Xml;
using BaseFramework.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Modeling;

namespace LorlaTo.Core.Installation
{
	/// <summary>
	/// Manages updates and interfaces between LorlaTo application and manifest to check for version and perform update
	/// </summary>
	public sealed class Updater : Notifying
	{
		private readonly Uri m_Uri;
		private readonly string m_Product;
		private readonly Version m_Version;
		private readonly uint m_Channel;
		private readonly IDebug m_Debug;

		/// <summary>
		/// Instantiates the <see cref="Updater"/> class using provided parameters.
		/// </summary>
		/// <param name="uri">The item manifest file.</param>
		/// <param name="product">The product which is to be updated.</param>
		/// <param name="version">The current version of the product.</param>
		/// <param name="channel">The product channel.</param>
		/// <param name="debug">The debug logger.</param>
		public Updater(Uri uri, string product, Version version, uint channel, IDebug debug = default)
		{
			if (uri is null)
				throw new ParameterException(nameof(uri), uri);

			if (product is null)
				throw new ParameterException(nameof(product), product);

			if (version is null)
				throw new ParameterException(nameof(version), version);

			m_Uri = uri;
			m_Product = product;
			m_Version = version;
			m_Channel = channel;
			m_Debug = debug;
		}

		/// <summary>
		/// Checks for packages to be upgraded.
		/// </summary>
		/// <returns>The package to be installed in order to do trivial upgrades.</returns>
		public Package CheckForPackages()
		{
			Package result = default;

			try
			{
				var doc = new XmlDocument();
				doc.Load(m_Uri.ToString());

				if (Manifest.TryParse(doc.DocumentElement, out var manifest))
				{
					// Only packages for this product and channel whose half-open range
					// [MinVersion, TargetVersion) contains the installed version qualify.
					var packages = manifest.Packages
						.Where(o =>
							       o.ProductName == m_Product &&
							       o.Channel == m_Channel &&
							       o.MinVersion <= m_Version &&
							       m_Version < o.TargetVersion)
						.ToList();

					// With no candidates, Max over the reference-typed Version yields null, so
					// Find matches nothing and the method returns null.
					var target = packages.Max(o => o.TargetVersion);

					// Among packages reaching the highest target, prefer the largest MinVersion.
					// For example, installed 2.1 with (1.0→3.0), (2.0→3.0) and (2.0→2.5) selects
					// (2.0→3.0).
					var min = packages
						.Where(o => o.TargetVersion == target)
						.Max(o => o.MinVersion);

					result = packages.Find(o => o.MinVersion == min && o.TargetVersion == target);
				}
			}
			catch (Exception exception)
			{
				// Load, parse and selection failures all surface as RuntimeException, while an
				// unparsable manifest quietly returns null.
				throw new RuntimeException(exception);
			}

			return result;
		}

		/// <summary>
		/// Saves XmlDocument object.
		/// </summary>
		/// <param name="filepath">The file path</param>
		/// <param name="manifest">The manifest.</param>
		/// <returns>true in success else otherwise.</returns>
		public bool SaveManifestXmlDocument(string filepath, Manifest manifest)
		{
			if (filepath is null)
				throw new ParameterException(nameof(filepath), filepath);

			if (manifest is null)
				throw new ParameterException(nameof(manifest), manifest);

			var result = false;

			try
			{
				var dir = Path.GetDirectoryName(filepath);

				// A bare file name gives an empty directory, and CreateDirectory would throw on
				// it.
				if (dir != string.Empty)
					Directory.CreateDirectory(dir);

				var doc = new XmlDocument();
				var decl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
				doc.AppendChild(decl);
				doc.AppendChild(manifest.ToXmlElement(doc));
				doc.Save(filepath);
				result = true;
			}
			catch (Exception exception)
			{
				// Failures are logged rather than rethrown, so callers see only the false result.
				m_Debug?.Log(ImportanceType.Error, exception, $"An error occurred while saving the application update manifest.");
			}

			return result;
		}
	}
}
