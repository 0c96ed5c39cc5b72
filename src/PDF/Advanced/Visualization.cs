/*
 * Holds the data for one chart: a map image, a scale image, a data type, the networks shown and
 * extra name/value properties. Add attaches each network exactly once, sets its
 * ParentVisualization back-link and numbers it with a 1-based Mark. ParentSnapshot and the
 * visualization's own Mark are assigned from outside. Selector turns the current Type into a
 * function that reads the matching value from a Network, so a later change of Type changes what
 * that function reads. The string and image setters reject null, so a default is only ever
 * replaced by a non-null value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace PDF.Advanced
{
  /// <summary>
  /// Класс визуализаций (графиков).
  /// </summary>
  public class Visualization
  {
    /// <summary>
    /// Типы данных.
    /// </summary>
    public enum DataType
    {
      MaxSignalLevel,
      MaxSignalToInterferenceRatio,
      MaxDownloadSpeed,
      MaxUploadSpeed,
      MaxWirelessTransmitRate,
    }

    /// <summary>
    /// Класс свойств графика.
    /// </summary>
    public class Property
    {
      public string Name { get; }
      public string Value { get; }

      internal Property(string name, string value)
      {
        if (name == null) throw new ArgumentNullException(nameof(name), Errors.ARGUMENT_IS_NULL);
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        Name = name; Value = value;
      }
    }

    /// <summary>
    /// The list is private and shown only as read-only views, so Add is the one path that fills it
    /// and keeps each network's back-link and Mark consistent.
    /// </summary>
    List<Network> VisualizationNetworks = new List<Network>();
    List<Property> VisualizationProperties = new List<Property>();

    string _Mark = "0";
    string _Name = "VISUALIZATION_NAME";
    DataType _Type = DataType.MaxSignalLevel;
    /// <summary>
    /// Blank bitmaps, 400 by 400 and 380 by 10 pixels, so both image properties are non-null even
    /// before a caller assigns real images.
    /// </summary>
    Image _MapImage = new Bitmap(400, 400);
    Image _ScaleImage = new Bitmap(380, 10);

    internal Snapshot ParentSnapshot { get; set; }
    internal string Mark
    {
      get { return _Mark; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _Mark = value;
      }
    }

    /// <summary>
    /// Имя визуализации; обязательное свойство.
    /// </summary>
    public string Name
    {
      get { return _Name; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _Name = value;
      }
    }

    /// <summary>
    /// Графическое отображение карты; обязательное свойство.
    /// </summary>
    public Image MapImage
    {
      get { return _MapImage; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _MapImage = value;
      }
    }

    /// <summary>
    /// Графическое отображение шкалы; обязательное свойство.
    /// </summary>
    public Image ScaleImage
    {
      get { return _ScaleImage; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _ScaleImage = value;
      }
    }

    /// <summary>
    /// Тип данных; обязательное свойство.
    /// </summary>
    public DataType Type
    {
      get { return _Type; }
      set
      {
        // A cast such as (DataType)7 compiles but is not a defined member, so it is rejected here;
        // the field can therefore only hold one of the five named values.
        if (Enum.IsDefined(typeof(DataType), value) == false) throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(DataType));
        _Type = value;
      }
    }

    /// <summary>
    /// Признак формирования графических изображений для каждой сети.
    /// </summary>
    public bool HasPerNetworkImages { get; set; } = false;

    /// <summary>
    /// Builds a new delegate on every read. For example, when Type is MaxUploadSpeed it returns o
    /// =&gt; o.MaxUploadSpeed.
    /// </summary>
    internal Func<Network, string> Selector
    {
      get
      {
        switch (Type)
        {
          case DataType.MaxSignalLevel: return (o) => o.MaxSignalLevel;
          case DataType.MaxSignalToInterferenceRatio: return (o) => o.MaxSignalToInterferenceRatio;
          case DataType.MaxDownloadSpeed: return (o) => o.MaxDownloadSpeed;
          case DataType.MaxUploadSpeed: return (o) => o.MaxUploadSpeed;
          case DataType.MaxWirelessTransmitRate: return (o) => o.MaxWirelessTransmitRate;
          default: return (o) => o.MaxSignalLevel;
        }
      }
    }

    /// <summary>
    /// Множество сетей.
    /// </summary>
    public IReadOnlyList<Network> Networks { get => VisualizationNetworks; }

    /// <summary>
    /// Множество дополнительных свойств.
    /// </summary>
    public IReadOnlyList<Property> Properties { get => VisualizationProperties; }

    /// <summary>
    /// Добавить сеть в визуализацию.
    /// </summary>
    /// <param name="network">Сеть.</param>
    public void Add(Network network)
    {
      if (network == null) throw new ArgumentNullException(nameof(network), Errors.ARGUMENT_IS_NULL);
      // A network that already has a parent is refused, whether that parent is this visualization
      // or another one. This blocks duplicates and stops one network from being shared.
      if (network.ParentVisualization != null) throw new ArgumentException(Errors.DESCRIPTIOR_IS_ALREADY_ADDED, nameof(network));

      VisualizationNetworks.Add(network);
      network.ParentVisualization = this;
      // The Mark is set after the list insert, so Count already includes this network: the first
      // network gets "1" and the third gets "3".
      network.Mark = VisualizationNetworks.Count.ToString();
    }

    /// <summary>
    /// Добавить дополнительное свойство в визуализацию.
    /// </summary>
    /// <param name="property">Дополнительное свойство.</param>
    public void AddProperty(Property property)
    {
      if (property == null) throw new ArgumentNullException(nameof(property), Errors.ARGUMENT_IS_NULL);
      // Properties are not checked for duplicates, so two entries with the same Name can coexist
      // and both keep their order.
      VisualizationProperties.Add(property);
    }

    /// <summary>
    /// Создать и добавить дополнительное свойство в визуализацию.
    /// </summary>
    /// <param name="name">Имя свойста.</param>
    /// <param name="value">Значение свойства.</param>
    public void AddProperty(string name, string value)
    {
      try
      {
        // A null name or value makes the Property constructor throw before the list is touched.
        // The catch below rethrows that exception unchanged with its original stack trace, so the
        // list is never left half-updated.
        var o = new Property(name, value);
        VisualizationProperties.Add(o);
      }
      catch(Exception)
      {
        throw;
      }
    }
  }
}
