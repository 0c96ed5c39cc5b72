  /*
   * Represents one update package and converts it to and from a "Package" XML element with eight
   * named child elements. TryParse reads the children by name and counts how often each one
   * appears. It builds a Package only when every field appears exactly once and converts without
   * error; otherwise it returns false instead of throwing. ToXmlElement writes the same eight
   * children, so its output has the layout TryParse reads. The constructor requires every
   * reference argument to be non-null, and ToString shows only the product, channel and the two
   * versions.
   */
  using System;
using System.Xml;

using BaseFramework.Core.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Installation
{
  /// <summary>
  /// Описание пакета с обновлением.
  /// </summary>
  public sealed class Package
  {
    #region Constants

    /// <summary>
    /// PACKAGE is the element name that TryParse requires and ToXmlElement writes; the constants
    /// below name its child elements and are also used as labels in ToString.
    /// </summary>
    private const String PACKAGE = "Package";

    private const String PRODUCT_NAME = "ProductName";
    private const String CHANNEL = "Channel";
    private const String MIN_VERSION = "MinVersion";
    private const String TARGET_VERSION = "TargetVersion";
    private const String TARGET_URI = "TargetUri";
    private const String CHANGE_LOG_URI = "ChangeLogUri";
    private const String HASHCODE = "HashCode";
    private const String INSTALLATION_PARAMETERS = "InstallationParameters";

    #endregion

    #region Fields

    private readonly String m_ProductName;
    /// <summary>
    /// Channel is a value type, so the constructor has nothing to null-check for it; it is stored
    /// as given.
    /// </summary>
    private readonly UInt32 m_Channel;
    private readonly Version m_MinVersion;
    private readonly Version m_TargetVersion;
    private readonly Uri m_TargetUri;
    private readonly Uri m_ChangeLogUri;
    private readonly String m_HashCode;
    private readonly String m_InstallationParameters;

    #endregion

    #region Properties

    /// <summary>
    /// Наименование продукта.
    /// </summary>
    public String ProductName => m_ProductName;

    /// <summary>
    /// Номер канала.
    /// </summary>
    public UInt32 Channel => m_Channel;

    /// <summary>
    /// Минимальная версия, которое позволяет обновиться до указанной значением
    /// <see cref="Package.TargetVersion"/>.
    /// </summary>
    public Version MinVersion => m_MinVersion;

    /// <summary>
    /// Версия, обновление до которой осуществляется.
    /// </summary>
    public Version TargetVersion => m_TargetVersion;

    /// <summary>
    /// Локатор обновления.
    /// </summary>
    public Uri TargetUri => m_TargetUri;

    /// <summary>
    /// Локатор журнала изменений.
    /// </summary>
    public Uri ChangeLogUri => m_ChangeLogUri;

    /// <summary>
    /// Хэш-код обновления.
    /// </summary>
    public String HashCode => m_HashCode;

    /// <summary>
    /// Параметры установки.
    /// </summary>
    public String InstallationParameters => m_InstallationParameters;
    #endregion

    #region Operations

    /// <summary>
    /// Создание нового экземпляра класса.
    /// </summary>
    /// <param name="product">Наименование продукта.</param>
    /// <param name="channel">Номер канала.</param>
    /// <param name="minVersion">Минимальная версия обновления.</param>
    /// <param name="targetVersion">Версия, до которой осуществляется обновление.</param>
    /// <param name="targetUri">URI обновления.</param>
    /// <param name="changeLogUri">URI журнала изменений.</param>
    /// <param name="hashcode">Контрольная сумма.</param>
    /// <param name="installationParameters">Параметры установки.</param>
    public Package(String product, UInt32 channel,
      Version minVersion, Version targetVersion,
      Uri targetUri, Uri changeLogUri,
      String hashcode, String installationParameters)
    {
      // Every reference field is required, so a constructed Package never holds null. ToXmlElement
      // depends on this because it calls ToString on the Version and Uri fields without checking.
      if (product == null)
        throw new ParameterException(nameof(product), product);

      if (minVersion == null)
        throw new ParameterException(nameof(minVersion), minVersion);

      if (targetVersion == null)
        throw new ParameterException(nameof(targetVersion), targetVersion);

      if (targetUri == null)
        throw new ParameterException(nameof(targetUri), targetUri);

      if (changeLogUri == null)
        throw new ParameterException(nameof(changeLogUri), changeLogUri);

      if (hashcode == null)
        throw new ParameterException(nameof(hashcode), hashcode);

      if (installationParameters == null)
        throw new ParameterException(nameof(installationParameters), installationParameters);

      m_ProductName = product;
      m_Channel = channel;
      m_MinVersion = minVersion;
      m_TargetVersion = targetVersion;
      m_TargetUri = targetUri;
      m_ChangeLogUri = changeLogUri;
      m_HashCode = hashcode;
      m_InstallationParameters = installationParameters;
    }

    /// <summary>
    /// Разбор XML-элемента с целью получения нового экземпляра класса.
    /// </summary>
    /// <param name="element">XML-элемент.</param>
    /// <param name="package">Новый экземпляр класса.</param>
    /// <returns><c>True</c>, если разбор XML-элемента завершился успешно, и <c>False</c>, если
    /// во время разбора было обнаружено несоответствие формату.</returns>
    public static Boolean TryParse(XmlElement element, out Package package)
    {
      if (element == null)
        throw new ParameterException(nameof(element), element);

      var retval = false;
      package = null;

      // An element with any other name, including one that differs only in case, makes the method
      // return false with package left null.
      if (element.Name == PACKAGE)
      {
        // Holds one occurrence counter per field, in the same order as the switch cases (0 =
        // ProductName … 7 = InstallationParameters). For example, two TargetUri children leave
        // parsed[4] at 2, which rejects the element.
        var parsed = new Int32[8];
        var product = default(String);
        var channel = default(UInt32);
        var minVersion = default(Version);
        var targetVersion = default(Version);
        var targetUri = default(Uri);
        var changeLogUri = default(Uri);
        var hashCode = default(String);
        var setupParams = default(String);

        // Non-element children, such as comments or text, have names that match no case below
        // and are ignored.
        foreach (XmlNode child in element.ChildNodes)
        {
          // A conversion that throws skips the increment on the following line, so that counter
          // stays at zero. For example, Channel text "abc" makes UInt32.Parse throw, parsed[1]
          // remains 0, and the whole element is rejected rather than the exception reaching the
          // caller.
          try
          {
            // Child names are matched case-sensitively. Unknown names, comments and text nodes
            // fall through without changing any counter, so extra children do not cause rejection.
            switch (child.Name)
            {
              case PRODUCT_NAME:
                // The text is taken as is: an empty or whitespace-only ProductName still counts as
                // present and is accepted.
                product = child.InnerText;
                parsed[0]++;
                break;
              case CHANNEL:
                channel = UInt32.Parse(child.InnerText);
                parsed[1]++;
                break;
              case MIN_VERSION:
                minVersion = Version.Parse(child.InnerText);
                parsed[2]++;
                break;
              case TARGET_VERSION:
                targetVersion = Version.Parse(child.InnerText);
                parsed[3]++;
                break;
              case TARGET_URI:
                targetUri = new Uri(child.InnerText);
                parsed[4]++;
                break;
              case CHANGE_LOG_URI:
                changeLogUri = new Uri(child.InnerText);
                parsed[5]++;
                break;
              case HASHCODE:
                hashCode = child.InnerText;
                parsed[6]++;
                break;
              case INSTALLATION_PARAMETERS:
                setupParams = child.InnerText;
                parsed[7]++;
                break;
            }
          }
          catch (Exception)
          { }
        }

        // Each field must appear exactly once. A missing child (count 0), a repeated child (count
        // 2 or more) or a failed conversion all make the result false.
        var isValidXml = parsed[0] == 1 &&
                         parsed[1] == 1 &&
                         parsed[2] == 1 &&
                         parsed[3] == 1 &&
                         parsed[4] == 1 &&
                         parsed[5] == 1 &&
                         parsed[6] == 1 &&
                         parsed[7] == 1;

        if (isValidXml)
        {
          package = new Package(product, channel, minVersion, targetVersion, targetUri, changeLogUri, hashCode, setupParams);
          retval = true;
        }
      }

      return retval;
    }

    /// <summary>
    /// Сериализация в XML.
    /// </summary>
    /// <param name="document">XML-документ, необходимый для создания XML-элемента.</param>
    /// <returns>XML-элемент, представляющий текущее состояние экземпляра класса.</returns>
    public XmlElement ToXmlElement(XmlDocument document)
    {
      // Writes one child element with the given text and appends it to parent. It is used for all
      // eight fields, so every serialized field has the same shape.
      void Add(XmlDocument doc, XmlElement parent, String name, String value)
      {
        var element = doc.CreateElement(name);

        element.InnerText = value;
        // An empty value is written as a self-closing element. Reading it back gives an empty
        // InnerText, which TryParse accepts for the string fields.
        element.IsEmpty = value == String.Empty;

        parent.AppendChild(element);
      }

      if (document == null)
        throw new ParameterException(nameof(document), document);

      var retval = document.CreateElement(PACKAGE);

      // The children are written in a fixed order, but TryParse matches them by name, so it does
      // not rely on this order.
      Add(document, retval, PRODUCT_NAME, m_ProductName);
      Add(document, retval, CHANNEL, m_Channel.ToString());
      Add(document, retval, MIN_VERSION, m_MinVersion.ToString());
      Add(document, retval, TARGET_VERSION, m_TargetVersion.ToString());
      // Uri.ToString returns the URI's display form, which can differ from the text originally
      // parsed. TryParse only needs it to build a Uri again.
      Add(document, retval, TARGET_URI, m_TargetUri.ToString());
      Add(document, retval, CHANGE_LOG_URI, m_ChangeLogUri.ToString());
      Add(document, retval, HASHCODE, m_HashCode);
      Add(document, retval, INSTALLATION_PARAMETERS, m_InstallationParameters);

      return retval;
    }

    /// <inheritdoc />
    public override String ToString()
    {
      // The debug text covers only the identifying fields; the URIs, hash code and installation
      // parameters are left out.
      var display = DebuggerDisplayHelper.GetDebugName(this);
      display = display.AndNamed(PRODUCT_NAME, m_ProductName, false, true);
      display = display.AndNamed(CHANNEL, m_Channel, false, true);
      display = display.AndNamed(MIN_VERSION, m_MinVersion, false, true);
      display = display.AndNamed(TARGET_VERSION, m_TargetVersion, false, true);

      return display;
    }
    #endregion
  }
}
