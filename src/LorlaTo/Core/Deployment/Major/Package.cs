/*
 * Holds one immutable update package description (product, channel, version range, download and
 * change-log addresses, installer arguments) and converts it to and from an XML element. TryParse
 * reads a Package element whose children may come in any order and builds an instance only when
 * each of the seven expected children occurs exactly once and parses. ToXmlElement writes the same
 * seven children under the same names, so an element it produces can be read back by TryParse. The
 * string constants are the single source of element names for both directions.
 */
namespace LorlaTo.Core.Deployment.Major
{
	using System;
	using System.Xml;
	using LorlaTo.Core.Exceptions;

	/// <summary>A deployment package.</summary>
	public sealed class Package
	{
		#region Constants

		/// <summary>
		/// These names are shared by TryParse, ToXmlElement and ToString. Changing one changes the
		/// XML format in both directions at once, which keeps written elements readable by the
		/// parser.
		/// </summary>
		private const string PACKAGE = "Package";
		private const string PRODUCT_NAME = "ProductName";
		private const string CHANNEL = "Channel";
		private const string MIN_VERSION = "MinVersion";
		private const string TARGET_VERSION = "TargetVersion";
		private const string TARGET_URI = "TargetUri";
		private const string CHANGE_LOG_URI = "ChangeLogUri";
		private const string INSTALLATION_PARAMETERS = "InstallationParameters";

		#endregion

		#region Fields

		/// <summary>Contains the value of property <see cref="Package.ProductName"/>.</summary>
		private readonly string m_ProductName;

		/// <summary>Contains the value of property <see cref="Package.Channel"/>.</summary>
		private readonly uint m_Channel;

		/// <summary>Contains the value of property <see cref="Package.MinVersion"/>.</summary>
		private readonly Version m_MinVersion;

		/// <summary>Contains the value of property <see cref="Package.TargetVersion"/>.</summary>
		private readonly Version m_TargetVersion;

		/// <summary>Contains the value of property <see cref="Package.TargetUri"/>.</summary>
		private readonly Uri m_TargetUri;

		/// <summary>Contains the value of property <see cref="Package.ChangeLogUri"/>.</summary>
		private readonly Uri m_ChangeLogUri;

		/// <summary>Contains the value of property <see cref="Package.InstallationParameters"/>.</summary>
		private readonly string m_InstallationParameters;

		#endregion

		#region Properties

		/// <summary>Gets the name of product the software package is intended for.</summary>
		public string ProductName { get { return this.m_ProductName; } }

		/// <summary>Gets the software package channel.</summary>
		public uint Channel { get { return this.m_Channel; } }

		/// <summary>Gets the minimal version of product that is able to use the software package.</summary>
		public Version MinVersion { get { return this.m_MinVersion; } }

		/// <summary>Gets the version of product delivered by the software package.</summary>
		public Version TargetVersion { get { return this.m_TargetVersion; } }

		/// <summary>Gets the URI leading to resource for delivering the software package.</summary>
		public Uri TargetUri { get { return this.m_TargetUri; } }

		/// <summary>Gets the URI leading to resource with description of changes made in the software package.</summary>
		public Uri ChangeLogUri { get { return this.m_ChangeLogUri; } }

		/// <summary>Gets the parameters to invoke the delivered software package installation.</summary>
		public string InstallationParameters { get { return this.m_InstallationParameters; } }

		#endregion

		#region Methods

		/// <summary>Initializes a new instance of the <see cref="Package"/> class based on the specified parameters.</summary>
		/// <param name="product">The name of product the software package is intended for.</param>
		/// <param name="channel">The software package channel.</param>
		/// <param name="minVersion">The minimal version of product that is able to install a package.</param>
		/// <param name="targetVersion">The version of product delivered by a package.</param>
		/// <param name="targetUri">The URI leading to resource for delivering the software package.</param>
		/// <param name="changeLogUri">The URI leading to resource with description of changes made in the software package.</param>
		/// <param name="installationParameters">The Parameters to invoke the delivered software package installation.</param>
		/// <exception cref="ParameterException">One of the parameters has not been specified.</exception>
		public Package(string product, uint channel, Version minVersion, Version targetVersion, Uri targetUri, Uri changeLogUri,
			string installationParameters)
		{
			// Only null is rejected: empty strings are accepted, and the channel is a uint, so it
			// needs no check.
			if (product == null)
			{
				throw new ParameterException("product", product, null);
			}

			if (minVersion == null)
			{
				throw new ParameterException("minVersion", minVersion, null);
			}

			if (targetVersion == null)
			{
				throw new ParameterException("targetVersion", targetVersion, null);
			}

			if (targetUri == null)
			{
				throw new ParameterException("targetUri", targetUri, null);
			}

			if (changeLogUri == null)
			{
				throw new ParameterException("changeLogUri", changeLogUri, null);
			}

			if (installationParameters == null)
			{
				throw new ParameterException("installationParameters", installationParameters, null);
			}

			// Every field is readonly and assigned only here, so an instance never changes after
			// construction.
			this.m_ProductName = product;
			this.m_Channel = channel;
			this.m_MinVersion = minVersion;
			this.m_TargetVersion = targetVersion;
			this.m_TargetUri = targetUri;
			this.m_ChangeLogUri = changeLogUri;
			this.m_InstallationParameters = installationParameters;
		}

		/// <summary>Parses the specified XML element data.</summary>
		/// <param name="element">The XML element containing the XML data of manifest.</param>
		/// <param name="package">The parsed application package.</param>
		/// <returns><c>true</c> if the parse operation succeeded, otherwise <c>false</c>.</returns>
		/// <exception cref="ParameterException">The parameter has not been specified.</exception>
		public static bool TryParse(XmlElement element, out Package package)
		{
			// A null element throws rather than returning false; false is kept for XML that is
			// present but unusable.
			if (element == null)
			{
				throw new ParameterException("element", element, null);
			}

			string productName;
			uint channel;
			Version minVersion;
			Version targetVersion;
			Uri targetUri;
			Uri changeLogUri;
			string installationParameters;

			var result = false;
			package = null;
			// The root name is compared exactly and case-sensitively; any other name returns false
			// without reading the children.
			if (element.Name == PACKAGE)
			{
				// Each slot counts successful reads of one child, in the order of the switch
				// cases: index 0 is ProductName and index 6 is InstallationParameters.
				var nCount = new int[7];
				// These initial values only satisfy definite assignment; they reach the
				// constructor only when every counter is 1, which means each was overwritten.
				productName = null;
				channel = 0;
				minVersion = null;
				targetVersion = null;
				targetUri = null;
				changeLogUri = null;
				installationParameters = null;
				foreach (var xmlNode in element.ChildNodes)
				{
					var xmlElement = xmlNode as XmlElement;
					// Comments, text and whitespace nodes are not elements and are skipped.
					if (xmlElement == null)
					{
						continue;
					}

					// Each counter is incremented after its parse call, so a value that throws
					// leaves its counter unchanged. For example, <Channel>-1</Channel> makes
					// uint.Parse throw, nCount[1] stays 0, and the method returns false.
					try
					{
						// Child names that match no case are ignored and do not affect the result.
						switch (xmlElement.Name)
						{
						case PRODUCT_NAME:
							// InnerText joins the text of all descendants, so nested markup inside
							// this element is flattened into the name.
							productName = xmlElement.InnerText;
							nCount[0]++;
							break;

						case CHANNEL:
							channel = uint.Parse(xmlElement.InnerText);
							nCount[1]++;
							break;

						case MIN_VERSION:
							// Version.Parse needs two to four dot-separated numbers: "1.2" is
							// accepted, while "1" throws and counts as missing.
							minVersion = Version.Parse(xmlElement.InnerText);
							nCount[2]++;
							break;

						case TARGET_VERSION:
							targetVersion = Version.Parse(xmlElement.InnerText);
							nCount[3]++;
							break;

						case TARGET_URI:
							// The Uri(string) constructor needs an absolute URI; a relative value
							// throws UriFormatException and is treated as missing.
							targetUri = new Uri(xmlElement.InnerText);
							nCount[4]++;
							break;

						case CHANGE_LOG_URI:
							changeLogUri = new Uri(xmlElement.InnerText);
							nCount[5]++;
							break;

						case INSTALLATION_PARAMETERS:
							installationParameters = xmlElement.InnerText;
							nCount[6]++;
							break;
						}
					}
					catch (Exception)
					{
					}
				}

				// Each child must occur exactly once. A missing child gives a count of 0 and a
				// repeated one gives 2; for counts {1,1,1,1,1,2,1} no package is created and false
				// is returned.
				if ((nCount[0] == 1) && (nCount[1] == 1) && (nCount[2] == 1) && (nCount[3] == 1) && (nCount[4] == 1) &&
					(nCount[5] == 1) && (nCount[6] == 1))
				{
					package = new Package(productName, channel, minVersion, targetVersion, targetUri, changeLogUri,
						installationParameters);

					result = true;
				}
			}

			return result;
		}

		/// <summary>Gets the XML element representing the object's data.</summary>
		/// <param name="document">The XML document that shall contain the created XML element.</param>
		/// <returns>The XML element containing the XML data of the manifest.</returns>
		/// <exception cref="ParameterException">The parameter has not been specified.</exception>
		public XmlElement ToXmlElement(XmlDocument document)
		{
			if (document == null)
			{
				throw new ParameterException("document", document, null);
			}

			// Children are appended in the order of the calls below. TryParse does not depend on
			// that order, so reordering these calls keeps round-trips working.
			var xmlElement = document.CreateElement(PACKAGE);
			Action<XmlDocument, XmlElement, string, string> addXmlElement =
				delegate(XmlDocument xmlDoc, XmlElement parent, string name, string value)
				{
					var xmlElem = xmlDoc.CreateElement(name);
					xmlElem.InnerText = value;
					// An empty value is written as a self-closing element such as
					// <InstallationParameters />. Its InnerText still reads back as empty, so
					// TryParse restores the same value.
					xmlElem.IsEmpty = (value == string.Empty);
					parent.AppendChild(xmlElem);
				};

			addXmlElement(document, xmlElement, PRODUCT_NAME, m_ProductName);
			// Numbers and versions are written with ToString, which gives the decimal and dotted
			// forms that uint.Parse and Version.Parse read back.
			addXmlElement(document, xmlElement, CHANNEL, m_Channel.ToString());
			addXmlElement(document, xmlElement, MIN_VERSION, m_MinVersion.ToString());
			addXmlElement(document, xmlElement, TARGET_VERSION, m_TargetVersion.ToString());
			addXmlElement(document, xmlElement, TARGET_URI, m_TargetUri.ToString());
			addXmlElement(document, xmlElement, CHANGE_LOG_URI, m_ChangeLogUri.ToString());
			addXmlElement(document, xmlElement, INSTALLATION_PARAMETERS, m_InstallationParameters);

			return xmlElement;
		}

		/// <summary>Returns a string representation of the current <see cref="Package"/> instance.</summary>
		/// <returns>Human-readable string containing information about the current object instance.</returns>
		public override string ToString()
		{
			// Only the product name, channel and the two versions are shown, prefixed by the root
			// name. For example: "Package: ProductName = App :: Channel = 0 :: MinVersion = 1.0 ::
			// TargetVersion = 2.0".
			return string.Format("{0}: {1} = {2} :: {3} = {4} :: {5} = {6} :: {7} = {8}",
				PACKAGE, PRODUCT_NAME, m_ProductName, CHANNEL, m_Channel,
				MIN_VERSION, m_MinVersion, TARGET_VERSION,
				m_TargetVersion);
		}

		#endregion
	}
}
