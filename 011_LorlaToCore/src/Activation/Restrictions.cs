using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Activation
{
  /// <summary>
  /// Maps each license tier to the features it may use, with per-tier count limits, and raises
  /// FeatureBlocked when a checked feature is denied.
  /// </summary>
  public static class Restrictions
  {
    /// <summary> Occurs when specified feature is blocked for usage.</summary>
    public static event FeatureBlockedEventHandler FeatureBlocked;

    /// <summary>Checks if feature is available according to license restrictions.</summary>
    /// <param name="license">License to check restrictions.</param>
    /// <param name="feature">Feature options.</param>
    /// <returns>True if the checked feature can be used.</returns>
    public static bool IsFeatureResolved(License license, FeatureOptions feature)
    {
      if (license == null)
      {
        throw new ParameterException("license", license);
      }

      if (feature == null)
      {
        throw new ParameterException("feature", feature);
      }

      // Exactly one tier flag is true for a recognised license type; any other type leaves all
      // five false, so only the Tag-supplied "available" flags can grant access.
      var free = (license.Type == LicenseType.Home);
      var pro = (license.Type == LicenseType.Pro);
      var proTechnician = (license.Type == LicenseType.ProTechnician);
      var enterprise = (license.Type == LicenseType.Enterprise);
      var enterpriseTechnician = (license.Type == LicenseType.EnterpriseTechnician);

      switch (feature.Type)
      {
        // export in Discover tasks
        case FeatureType.DiscoverExport:
          return (free || pro || proTechnician || enterprise || enterpriseTechnician);

        // survey mode features
        // create a survey project in the app
        case FeatureType.SurveyProjectCreation:
          return (free || pro || enterprise);

        // view a survey project in the app
        case FeatureType.SurveyProjectView:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || free || pro || proTechnician || enterprise || enterpriseTechnician);
          }
          break;

        // create a new survey zone after the last added snapshot
        case FeatureType.SurveyZoneCreation:
          // Tag must be a (bool, int) pair; the bool is ignored here and the int is the current
          // zone count, so Home allows counts 0 to 2 and Pro 0 to 50.
          if (feature.Tag is ITuple tuple && tuple.Length == 2 && tuple[0] is bool && tuple[1] is int zoneCount)
          {
            // The count is compared with <=, so a Home project reporting 2 zones still passes; if
            // the caller sends the count before adding, that permits a third zone.
            return (free && zoneCount <= 2 || pro && zoneCount <= 50 || enterprise);
          }

          break;

        // edit existing survey zone
        case FeatureType.SurveyZoneEdit:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || free || pro || enterprise);
          }
          break;

        // create a new survey snapshot after the last added one
        case FeatureType.SurveySnapshotCreation:
          if (feature.Tag is ITuple tuple1 && tuple1.Length == 2 && tuple1[0] is bool && tuple1[1] is int snapshotCount)
          {
            return (free && snapshotCount <= 2 || pro && snapshotCount <= 50 || enterprise);
          }

          break;

        // edit existing survey snapshot
        case FeatureType.SurveySnapshotEdit:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || free || pro || enterprise);
          }

          break;

        // create the merged survey snapshot after the last added one
        case FeatureType.SurveyMergedSnapshotCreation:
          // Home is never allowed merged snapshots, whatever the count, and the Technician tiers
          // are never allowed them either.
          if (feature.Tag is ITuple tuple2 && tuple2.Length == 2 && tuple2[0] is bool && tuple2[1] is int mergedSnapshotCount)
          {
            return (pro && mergedSnapshotCount <= 50 || enterprise);
          }

          break;

        // create a new survey data point after the last added one
        case FeatureType.SurveyDataPointCreation:
          if (feature.Tag is ITuple tuple3 && tuple3.Length == 2 && tuple3[0] is bool && tuple3[1] is int dataPointCount)
          {
            // Data point limits are 50 for Home and 500 for Pro; Enterprise is unlimited.
            return (free && dataPointCount <= 50 || pro && dataPointCount <= 500 || enterprise);
          }

          break;

        // use active scan mode
        case FeatureType.SurveyActiveScan:
          if (feature.Tag is bool)
          {
            return (pro || enterprise);
          }

          break;

        // use project visualization
        case FeatureType.SurveyVisualizationView:
          // The leading bool overrides tier checks; Home without it may only view the Rssi, Snr
          // and Sir visualizations.
          if (feature.Tag is ITuple tuple4 && tuple4.Length == 2 && tuple4[0] is bool availableVisualization && tuple4[1] is VisualizationType type)
          {
            return (availableVisualization ||
                    (free && (type == VisualizationType.Rssi ||
                              type == VisualizationType.Snr ||
                              type == VisualizationType.Sir)) ||
                    pro || proTechnician || enterprise || enterpriseTechnician);
          }
          break;

        // check an access point on the map
        case FeatureType.SurveyAccessPointCheck:
          if (feature.Tag is ITuple tuple5 &&
              tuple5.Length == 2 && tuple5[0] is bool availableCheck && tuple5[1] is int accessPointCount)
          {
            // Home may check access points only while the reported count is at most 6, unless the
            // caller's flag grants access.
            return (availableCheck || (free && accessPointCount <= 6) || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // make access point grouping editing possible
        case FeatureType.SurveyAccessPointGroupingEdit:
          if (feature.Tag is ITuple tuple6 &&
              tuple6.Length == 2 &&
              tuple6[0] is bool available6Group &&
              tuple6[1] is int groupCount)
          {
            // Home may edit grouping only when exactly one group exists; zero or several groups
            // block it.
            return (available6Group || (free && groupCount == 1) || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // make data point radius editing possible
        case FeatureType.SurveyDataPointRadiusEdit:
          if (feature.Tag is bool)
          {
            return (pro || enterprise);
          }

          break;

        // use of detailed markers of data points
        case FeatureType.SurveyDataPointDetailedMarkersUsage:
          if (feature.Tag is bool)
          {
            return (pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // combine survey projects together
        case FeatureType.SurveyProjectCombination:
          return (pro || enterprise);

        // export survey data points
        case FeatureType.SurveyDataExport:
          // The ExportProjectType element is required for a match but does not affect the result.
          if (feature.Tag is ITuple tuple7 &&
              tuple7.Length == 2 &&
              tuple7[0] is bool available7 &&
              tuple7[1] is ExportProjectType)
          {
            return (available7 || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        case FeatureType.SurveyProjectAliasCreation:
          if (feature.Tag is bool available8)
          {
            return (available8 || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // predictive mode features
        // create a predictive project in the app
        case FeatureType.PredictiveProjectCreation:
          return (pro || enterprise);

        // view a predictive project in the app
        case FeatureType.PredictiveProjectView:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // create a new predictive zone after the last added snapshot
        case FeatureType.PredictiveZoneCreation:
          if (feature.Tag is ITuple tuple8 && tuple8.Length == 2 && tuple8[0] is bool && tuple8[1] is int predictiveZoneCount)
          {
            return (pro && predictiveZoneCount <= 50 || enterprise);
          }

          break;

        // edit existing predictive zone
        case FeatureType.PredictiveZoneEdit:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || pro || enterprise);
          }
          break;

        // create a new predictive snapshot after the last added one
        case FeatureType.PredictiveSnapshotCreation:
          if (feature.Tag is ITuple tuple9 && tuple9.Length == 2 && tuple9[0] is bool && tuple9[1] is int predictiveSnapshotCount)
          {
            return (pro && predictiveSnapshotCount <= 50 || enterprise);
          }

          break;

        // edit existing predictive snapshot
        case FeatureType.PredictiveSnapshotEdit:
          if (feature.Tag is bool)
          {
            var available = (bool)feature.Tag;
            return (available || pro || enterprise);
          }

          break;

        // create a new router on predictive project within a snapshot
        case FeatureType.PredictiveRouterCreation:
          if (feature.Tag is bool)
          {
            return (pro || enterprise);
          }

          break;

        // combine predictive projects together
        case FeatureType.PredictiveProjectCombination:
          return (pro || enterprise);

        // export predictive data points
        case FeatureType.PredictiveDataExport:
          if (feature.Tag is ITuple tuple10 &&
              tuple10.Length == 2 &&
              tuple10[0] is bool available10 &&
              tuple10[1] is ExportProjectType)
          {
            return (available10 || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        case FeatureType.PredictiveProjectAliasCreation:
          if (feature.Tag is bool available11)
          {
            return (available11 || pro || proTechnician || enterprise || enterpriseTechnician);
          }

          break;

        // detect hidden networks
        case FeatureType.HiddenNetworksDetection:
          return (pro || proTechnician || enterprise || enterpriseTechnician);

        // create aliases
        case FeatureType.AliasCreation:
          return (pro || enterprise);

        // share settings
        case FeatureType.SettingsShare:
          return (pro || enterprise);

        // An unhandled feature type is treated as a caller error rather than silently denied.
        default:
          throw new ParameterException("feature", feature);
      }

      // Reached when a known feature arrives with a Tag of the wrong shape; a malformed Tag throws
      // instead of returning false.
      throw new ParameterException("feature", feature);
    }

    /// <summary>Checks if feature is available according to license restrictions.
    /// Also calls corresponding event in case of blocking.</summary>
    /// <param name="license">License to check restrictions.</param>
    /// <param name="feature">Feature options.</param>
    /// <returns>True if the checked feature can be used.</returns>
    public static bool UsingFeature(License license, FeatureOptions feature)
    {
      if (license == null)
      {
        throw new ParameterException("license", license);
      }

      if (feature == null)
      {
        throw new ParameterException("feature", feature);
      }

      // Validation is repeated here so the null checks fire before IsFeatureResolved, giving the
      // same exception either way.
      var resolved = IsFeatureResolved(license, feature);

      if (!resolved)
      {
        // The event is raised on a thread-pool task so the caller gets its result without waiting
        // on handlers; handlers therefore run on another thread, possibly after this method
        // returns.
        Task.Factory.StartNew(state => OnFeatureBlocked(state as FeatureBlockedEventArgs), new FeatureBlockedEventArgs(license, feature));
      }

      return resolved;
    }

    /// <summary>
    /// Invoked with a null sender because the class is static.
    /// </summary>
    private static void OnFeatureBlocked(FeatureBlockedEventArgs args)
    {
      // Handler exceptions are swallowed, since nothing on the background task could observe them.
      try
      {
        FeatureBlocked?.Invoke(null, args);
      }
      catch (Exception)
      {
      }
    }
  }
}
