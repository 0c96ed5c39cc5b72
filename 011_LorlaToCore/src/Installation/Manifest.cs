  using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using BaseFramework.Core.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Installation
{
  /// <summary>
  /// Манифест с описанием доступных обновлений.
  /// </summary>
  public sealed class Manifest
  {
    #region Constants

    private const string PACKAGES = "Packages";

    #endregion

    #region Fields
    private readonly List<Package> m_Packages;
    #endregion

    #region Properties
    /// <summary>
    /// Список описаний доступных пакетов с обновлениями.
    /// </summary>
    public IReadOnlyList<Package> Packages => new ReadOnlyCollection<Package>(m_Packages);
    #endregion

    #region Operations

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="packages">Список описаний доступных пакетов с обновлениями.</param>
    public Manifest(IEnumerable<Package> packages)
    {
      if (packages == null)
        throw new ParameterException(nameof(packages), packages);

      // The sequence is copied, so later changes to the caller's collection do not affect the
      // manifest.
      m_Packages = new List<Package>(packages);
    }

    /// <summary>
    /// Разбор XML элемента с целью получения списка описаний доступных пакетов с обновлениями.
    /// </summary>
    /// <param name="element">XML элемент.</param>
    /// <param name="manifest">Список описаний доступных пакетов с обновлениями.</param>
    /// <returns><c>True</c>, если разбор XML элемента завершился успешно, и <c>False</c>, если
    /// во время разбора было обнаружено несоответствие формату.</returns>
    public static Boolean TryParse(XmlElement element, out Manifest manifest)
    {
      if (element == null)
        throw new ParameterException(nameof(element), element);

      var retval = false;
      manifest = null;

      // Only the root element name is checked. A root with any other name yields false, but a root
      // with no valid packages still succeeds with an empty list.
      if (element.Name == PACKAGES)
      {
        var packages = new List<Package>();

        // Only element children are considered. Any other node type here, such as a comment or
        // text node, is skipped.
        foreach (XmlNode node in element.ChildNodes)
        {
          if (!(node is XmlElement child))
            continue;

          // Children that are not valid packages are dropped without any notice, so one bad entry
          // does not reject the whole manifest.
          if (Package.TryParse(child, out var package))
            packages.Add(package);
        }

        manifest = new Manifest(packages);
        retval = true;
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
      if (document == null)
        throw new ParameterException(nameof(document), document);

      var element = document.CreateElement(PACKAGES);
      foreach (var package in m_Packages)
        element.AppendChild(package.ToXmlElement(document));

      return element;
    }

    /// <inheritdoc />
    public override String ToString()
    {
      var dd = DebuggerDisplayHelper.GetDebugName(this);
      dd = dd.And($"{m_Packages.Count} package(s)", false, true);
      
      return dd;
    }
    #endregion
  }
}
