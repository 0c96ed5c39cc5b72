/*
 * Collects the snapshots of one observation zone and derives totals from them. Add attaches each
 * snapshot exactly once, sets its ParentZone back-link and numbers it with a 1-based Mark.
 * StartTime, EndTime and PointCount scan the list on every read rather than caching, so a later
 * Add is reflected right away. ParentReport and the zone's own Mark are set from outside, and the
 * string setters reject null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PDF.Advanced
{
  /// <summary>
  /// Класс зоны наблюдения.
  /// </summary>
  public class Zone
  {
    List<Snapshot> ZoneSnapshots = new List<Snapshot>();

    string _Mark = "0";
    string _Name = "ZONE_NAME";
    string _Description = "ZONE_DESCRIPTION";
    string _SizeUnits = "SIZE_UNITS";

    internal Report ParentReport { get; set; }

    internal string Mark
    {
      get { return _Mark; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _Mark = value;
      }
    }

    public string Name
    {
      get { return _Name; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _Name = value;
      }
    }

    public string Description
    {
      get { return _Description; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _Description = value;
      }
    }

    /// <summary>
    /// Единица измерения размеров карты.
    /// </summary>
    public string SizeUnits
    {
      get { return _SizeUnits; }
      set
      {
        if (value == null) throw new ArgumentNullException(nameof(value), Errors.ARGUMENT_IS_NULL);
        _SizeUnits = value;
      }
    }

    /// <summary>
    /// The earliest StartTime among the snapshots. With no snapshots it returns DateTime.MinValue.
    /// </summary>
    internal DateTime StartTime
    {
      get
      {
        if (ZoneSnapshots.Count == 0) return DateTime.MinValue;
        var localTime = DateTime.MaxValue;
        foreach (var k in ZoneSnapshots) if (k.StartTime < localTime) localTime = k.StartTime;
        return localTime;
      }
    }

    /// <summary>
    /// The latest EndTime among the snapshots. With no snapshots it returns DateTime.MaxValue, the
    /// opposite extreme from StartTime.
    /// </summary>
    internal DateTime EndTime
    {
      get
      {
        if (ZoneSnapshots.Count == 0) return DateTime.MaxValue;
        var localTime = DateTime.MinValue;
        foreach (var k in ZoneSnapshots) if (localTime < k.EndTime) localTime = k.EndTime;
        return localTime;
      }
    }

    /// <summary>
    /// Spans from the earliest start to the latest end. For example, snapshots running 10:00–11:00
    /// and 11:30–12:30 give 2:30. With no snapshots it becomes MaxValue minus MinValue, the largest
    /// span DateTime allows.
    /// </summary>
    internal TimeSpan TotalTime { get => EndTime - StartTime; }

    internal int SnapshotCount { get => ZoneSnapshots.Count; }

    /// <summary>
    /// The sum of each snapshot's PointCount. For example, snapshots with 120 and 80 points give
    /// 200. An empty zone gives 0.
    /// </summary>
    internal int PointCount
    {
      get
      {
        if (ZoneSnapshots.Count == 0) return 0;
        var localCount = 0;
        foreach (var k in ZoneSnapshots) localCount += k.PointCount;
        return localCount;
      }
    }

    /// <summary>
    /// Размер карты в указанных единицах измерениях.
    /// </summary>
    public SizeF MapSize { get; set; } = SizeF.Empty;

    /// <summary>
    /// Множество снимков.
    /// </summary>
    public IReadOnlyList<Snapshot> Snapshots { get => ZoneSnapshots; }

    /// <summary>
    /// Добавить снимок в зону.
    /// </summary>
    /// <param name="snapshot">Снимок.</param>
    public void Add(Snapshot snapshot)
    {
      if (snapshot == null) throw new ArgumentNullException(nameof(snapshot), Errors.ARGUMENT_IS_NULL);
      // A snapshot that already belongs to any zone, including this one, is refused, so adding it
      // twice throws instead of creating a duplicate.
      if (snapshot.ParentZone != null) throw new ArgumentException(Errors.DESCRIPTIOR_IS_ALREADY_ADDED, nameof(snapshot));

      ZoneSnapshots.Add(snapshot);
      snapshot.ParentZone = this;
      // The Mark is set after the insert, so it is the snapshot's 1-based position: the second
      // snapshot added gets "2".
      snapshot.Mark = ZoneSnapshots.Count.ToString();
    }
  }
}
