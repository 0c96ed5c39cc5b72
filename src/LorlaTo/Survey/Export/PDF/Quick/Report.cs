/*
 * Collects everything the quick PDF report prints: names for the header lines, the scan time
 * window, the point count, the map and legend images, the visualization type and the ordered
 * network list. The setters refuse null values, point counts below three and undefined types.
 * StartTime and EndTime keep the window valid by moving the other bound when needed.
 */
namespace LorlaTo.Survey.Export.PDF.Quick {
  using System;
  using System.Collections.Generic;
  using Core.Exceptions;
  using Core.Survey;

  public class Report {
    readonly List<Network> m_ReportNetworks;
    string m_ApplicationName;
    string m_ZoneName;
    string m_SnapshotName;
    string m_VisualizationName;
    DateTime m_StartTime;
    DateTime m_EndTime;
    int m_PointCount;
    System.Drawing.Image m_Map;
    System.Drawing.Image m_Legend;
    VisualizationType m_Type;

    public string ApplicationName {
      get { return m_ApplicationName; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(ApplicationName));
        }
        m_ApplicationName = value;
      }
    }

    public string ZoneName {
      get { return m_ZoneName; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(ZoneName));
        }
        m_ZoneName = value;
      }
    }

    public string SnapshotName {
      get { return m_SnapshotName; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(SnapshotName));
        }
        m_SnapshotName = value;
      }
    }

    public string VisualizationName {
      get { return m_VisualizationName; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(VisualizationName));
        }
        m_VisualizationName = value;
      }
    }

    public DateTime StartTime {
      get { return m_StartTime; }
      set {
        m_StartTime = value;
        // Example: setting StartTime to 10:00 while EndTime is 09:00 also sets EndTime to 10:00.
        // That inner set finds no earlier start, so the two setters stop after one step.
        if (EndTime < value) {
          EndTime = value;
        }
      }
    }

    public DateTime EndTime {
      get { return m_EndTime; }
      set {
        m_EndTime = value;
        // Mirrors StartTime: an end earlier than the current start pulls the start back to the
        // same value.
        if (value < StartTime) {
          StartTime = value;
        }
      }
    }

    public int PointCount {
      get { return m_PointCount; }
      set {
        // Three is the lowest accepted count and is also the constructor default.
        if (value < 3) {
          throw new PropertyAssignmentException(value, nameof(PointCount));
        }
        m_PointCount = value;
      }
    }

    public System.Drawing.Image Map {
      get { return m_Map; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Map));
        }
        m_Map = value;
      }
    }

    public System.Drawing.Image Legend {
      get { return m_Legend; }
      set {
        if (value == null) {
          throw new PropertyAssignmentException(value, nameof(Legend));
        }
        m_Legend = value;
      }
    }

    public VisualizationType Type {
      get { return m_Type; }
      set {
        if (!Enum.IsDefined(typeof(VisualizationType), value)) {
          throw new PropertyAssignmentException(value, nameof(Type));
        }
        m_Type = value;
      }
    }

    /// <summary>
    /// With the constructor defaults, this spans the whole range from DateTime.MinValue to
    /// DateTime.MaxValue.
    /// </summary>
    public TimeSpan TotalTime { get { return EndTime - StartTime; } }

    /// <summary>
    /// Exposes the list as read-only. Add is the member that appends and numbers networks.
    /// </summary>
    public IReadOnlyList<Network> Networks { get { return m_ReportNetworks; } }

    public Report() {
      m_ReportNetworks = new List<Network>();
      m_ApplicationName = "APPLICATION_NAME";
      m_ZoneName = "ZONE_NAME";
      m_SnapshotName = "SNAPSHOT_NAME";
      m_VisualizationName = "VISUALIZATION_NAME";
      m_StartTime = DateTime.MinValue;
      m_EndTime = DateTime.MaxValue;
      m_PointCount = 3;
      // An 800 by 500 bitmap is taller than DataLayer's 460 limit, so the default map is scaled
      // down when it is placed.
      m_Map = new System.Drawing.Bitmap(800, 500);
      m_Legend = new System.Drawing.Bitmap(150, 10);
      m_Type = VisualizationType.Signal;
    }

    public void Add(Network network) {
      // A network already attached to a report is refused, so each network is numbered only once.
      if ((network == null) || (network.ParentReport != null)) {
        throw new ParameterException(nameof(network), network);
      }

      m_ReportNetworks.Add(network);
      network.ParentReport = this;
      // The number is the list count after adding, so the first network gets "1".
      network.Mark = m_ReportNetworks.Count.ToString();
    }
  }
}
