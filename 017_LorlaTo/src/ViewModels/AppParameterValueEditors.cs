/*
 * Builds and hands out value editors for numeric application settings: the access point detection
 * proximity and the range boundaries each heatmap visualization uses. A static dictionary created
 * once in the static constructor maps each setting name to an observable value bound to
 * AppSettings.Default. The editor factories pull those shared objects from it, both as the value
 * an editor changes and as the moving boundary of a sibling editor, so a pair of editors constrain
 * each other through one object. Every call returns new editors that wrap the same value objects.
 * ResetParameterValues walks the same dictionary to restore defaults in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BaseFramework.Core.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Contains editors of application parameter values that are stored in application settings.
    /// </summary>
    public static class AppParameterValueEditors
    {
        /// <summary>
        /// Registry of every setting this class can edit, keyed by the exact AppSettings property
        /// name, built with nameof. Each value object is created once and reused by every editor.
        /// ResetParameterValues and IsRangeMinMaxPropertyName treat its key set as the full list of
        /// settings owned here. A setting that has no entry cannot be fetched by the factories,
        /// because the indexer throws KeyNotFoundException, and a reset does not touch it.
        /// </summary>
        private static readonly Dictionary<string, AppSettingsParameterObservableValue<Double>> s_SettingsParameterValues;


        //----------------------------------------------------------------------------------------------------------------
        // INITIALIZATION
        //----------------------------------------------------------------------------------------------------------------

        #region Initialization
        
        static AppParameterValueEditors()
        {
            // The key and the property name passed to each value object come from the same nameof
            // expression, so a lookup by setting name always finds the object bound to that
            // property. Min/Max and Critical/Acceptable settings are listed in pairs because the
            // factories below link the two members of each pair. Keys must be unique: a duplicate
            // in this collection initializer would make Dictionary.Add throw during static
            // construction. That failure would surface as a TypeInitializationException the first
            // time the class is used.
            s_SettingsParameterValues = new Dictionary<string, AppSettingsParameterObservableValue<Double>>()
            {
                { nameof(AppSettings.AccessPointDetectionProximity),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.AccessPointDetectionProximity)) },

                { nameof(AppSettings.HeatmapRssiMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapRssiMin)) },
                { nameof(AppSettings.HeatmapRssiMax), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapRssiMax)) },

                { nameof(AppSettings.HeatmapNoiseMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapNoiseMin)) },
                { nameof(AppSettings.HeatmapNoiseMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapNoiseMax)) },

                { nameof(AppSettings.HeatmapSnrMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapSnrMin)) },
                { nameof(AppSettings.HeatmapSnrMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapSnrMax)) },

                { nameof(AppSettings.HeatmapSirMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapSirMin)) },
                { nameof(AppSettings.HeatmapSirMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapSirMax)) },

                { nameof(AppSettings.HeatmapSecondaryRssiMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapSecondaryRssiMin)) },
                { nameof(AppSettings.HeatmapSecondaryRssiMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapSecondaryRssiMax)) },

                { nameof(AppSettings.HeatmapAccessPointQuantityMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapAccessPointQuantityMin)) },

                { nameof(AppSettings.HeatmapBandMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapBandMin)) },

                { nameof(AppSettings.HeatmapPhyMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapPhyMin)) },

                { nameof(AppSettings.HeatmapDownloadMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapDownloadMin)) },
                { nameof(AppSettings.HeatmapDownloadMax), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapDownloadMax)) },

                { nameof(AppSettings.HeatmapUploadMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapUploadMin)) },
                { nameof(AppSettings.HeatmapUploadMax), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapUploadMax)) },

                { nameof(AppSettings.HeatmapTransmitMin), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapTransmitMin)) },
                { nameof(AppSettings.HeatmapTransmitMax), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapTransmitMax)) },

                { nameof(AppSettings.HeatmapIperfTcpDownloadMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfTcpDownloadMin)) },
                { nameof(AppSettings.HeatmapIperfTcpDownloadMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfTcpDownloadMax)) },

                { nameof(AppSettings.HeatmapIperfTcpUploadMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfTcpUploadMin)) },
                { nameof(AppSettings.HeatmapIperfTcpUploadMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfTcpUploadMax)) },

                { nameof(AppSettings.HeatmapIperfUdpDownloadMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpDownloadMin)) },
                { nameof(AppSettings.HeatmapIperfUdpDownloadMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpDownloadMax)) },

                { nameof(AppSettings.HeatmapIperfUdpUploadMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpUploadMin)) },
                { nameof(AppSettings.HeatmapIperfUdpUploadMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpUploadMax)) },

                { nameof(AppSettings.HeatmapIperfUdpJitterMin),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpJitterMin)) },
                { nameof(AppSettings.HeatmapIperfUdpJitterMax),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapIperfUdpJitterMax)) },

                { nameof(AppSettings.HeatmapLowSnrCritical), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSnrCritical)) },
                { nameof(AppSettings.HeatmapLowSnrAcceptable), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSnrAcceptable)) },

                { nameof(AppSettings.HeatmapLowRssiCritical), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowRssiCritical)) },
                { nameof(AppSettings.HeatmapLowRssiAcceptable), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowRssiAcceptable)) },

                { nameof(AppSettings.HeatmapHighNoiseCritical), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapHighNoiseCritical)) },
                { nameof(AppSettings.HeatmapHighNoiseAcceptable), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapHighNoiseAcceptable)) },

                { nameof(AppSettings.HeatmapLowSirCritical), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSirCritical)) },
                { nameof(AppSettings.HeatmapLowSirAcceptable), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSirAcceptable)) },

                { nameof(AppSettings.HeatmapLowSecondaryRssiCritical),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSecondaryRssiCritical)) },
                { nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable)) },

                { nameof(AppSettings.HeatmapLowDownloadCritical), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowDownloadCritical)) },
                { nameof(AppSettings.HeatmapLowDownloadAcceptable), 
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default,
                        nameof(AppSettings.HeatmapLowDownloadAcceptable)) },
                
                { nameof(AppSettings.HeatmapLowUploadCritical),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapLowUploadCritical)) },
                { nameof(AppSettings.HeatmapLowUploadAcceptable),
                    new AppSettingsParameterObservableValue<Double>(AppSettings.Default, nameof(AppSettings.HeatmapLowUploadAcceptable)) },
            };
        }
        
        #endregion


        //----------------------------------------------------------------------------------------------------------------
        // INTERFACE
        //----------------------------------------------------------------------------------------------------------------

        #region Interface
        
        /// <summary>
        /// Resets parameter values to default state.
        /// </summary>
        public static void ResetParameterValues()
        {
            // Opens a transaction on the shared settings object so that the resets below are
            // grouped and end with the single Commit call, rather than each one standing alone.
            AppSettings.Default.BeginTransaction();

            // Reset to default
            foreach (String parameterName in s_SettingsParameterValues.Keys)
            {
                // Every registered key is reset, and that includes AccessPointDetectionProximity
                // as well as all range and threshold boundaries. Because the editors wrap these
                // same setting objects, they observe the restored defaults rather than keeping
                // stale copies.
                AppSettings.Default.ResetPropertyValue(parameterName);
            }

            // Commit is reached only after the loop has finished, so the resets are committed
            // together at this point.
            AppSettings.Default.Commit();
        }
        
        /// <summary>
        /// Tells whether the named setting is one of the range boundaries edited here (a
        /// visualization's min/max or critical/acceptable value).
        /// </summary>
        public static Boolean IsRangeMinMaxPropertyName(String propertyName)
        {
            // The check is true for any registered key except AccessPointDetectionProximity. For
            // example, nameof(AppSettings.HeatmapRssiMin) gives true,
            // AccessPointDetectionProximity gives false, and a name that is not registered gives
            // false. Because the inequality test runs first, a null name passes it and reaches
            // Dictionary.ContainsKey, which throws ArgumentNullException for a null key.
            return propertyName != nameof(AppSettings.AccessPointDetectionProximity) && s_SettingsParameterValues.ContainsKey(propertyName);
        }

        /// <summary>
        /// Gets access point detection proximity value editor.
        /// </summary>
        /// <param name="title">
        /// The editor's title; the survey's caption when not given.
        /// </param>
        /// <returns>
        /// Access point detection proximity value editor.
        /// </returns>
        public static AppParameterValueEditor GetAccessPointDetectionProximityEditor(String title = null)
        {
            // The proximity editor borrows the limits of the Rssi parameter type, so its allowed
            // range follows whatever AccessPointParameters reports for RSSI, not any limit of its
            // own.
            Double minValue = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            Double maxValue = AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi);

            // Both boundaries are fixed constants wrapped as read-only observables. No other
            // setting moves them, which differs from the paired heatmap editors below.
            IReadOnlyObservableValue<Double> minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
            IReadOnlyObservableValue<Double> maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

            // This is the shared registry object, so any editor obtained from this method, in any
            // call, changes the same underlying setting.
            IObservableValue<Double> value = s_SettingsParameterValues[nameof(AppSettings.AccessPointDetectionProximity)];

            // The unit label also comes from the Rssi type, which keeps it consistent with the
            // limits above.
            String unitName = AccessPointParameters.GetParameterTypeUnitName(AccessPointParameterType.Rssi);

            // Only a null title falls back to the resource text through the ?? operator; an empty
            // string is passed through as given. The flag after each boundary is true here.
            // Throughout this class, true accompanies a fixed read-only boundary and false
            // accompanies a boundary that is another live setting.
            return new AppParameterValueEditor(title ?? Resources.Strings.Doc.Text_AccessPointDetectionProximity, unitName, nameof(AppSettings.AccessPointDetectionProximity),
                minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, true, value);
        }

        /// <summary>
        /// Gets parameter value editors for specified visualization type.
        /// </summary>
        /// <param name="type">
        /// The type of visualization.
        /// </param>
        /// <returns>
        /// Parameter value editors for specified visualization type.
        /// </returns>
        /// <exception cref="ParameterException">
        /// Parameter <paramref name="type"/> is not a valid defined value of
        /// <see cref="VisualizationType"/> enumeration.
        /// </exception>
        public static List<AppParameterValueEditor> GetParameterValueEditorsForVisualization(VisualizationType type)
        {
            // Enum.IsDefined rejects values that have no named member, such as an integer cast to
            // VisualizationType. A defined value that has no case in the switch below passes this
            // check and gets an empty list back.
            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                // Validation happens before any lookups, so an invalid type allocates nothing and
                // touches no settings.
                throw new ParameterException(nameof(type), type);
            }

            // The capacity is 2 because each case adds either one editor (coverage levels) or two
            // (a min/max or critical/acceptable pair).
            List<AppParameterValueEditor> editors = new List<AppParameterValueEditor>(2);
            // The visualization is mapped to the access point parameter type whose limits and unit
            // every editor in the returned list shares.
            AccessPointParameterType parameterType = VisualizationTypeHelpers.GetParameterType(type);
            AppParameterValueEditor parameterValueEditor;
            Double minValue, maxValue;
            IReadOnlyObservableValue<Double> minBoundaryValue, maxBoundaryValue;
            IObservableValue<Double> value;
            String unitName;

            // These outer limits are computed once and passed to every editor of the type as its
            // overall range. They also become the fixed boundary on the outer side of each pair.
            minValue = AccessPointParameters.GetMinValue(parameterType);
            maxValue = AccessPointParameters.GetMaxValue(parameterType);
            // The unit name depends only on the parameter type, so both editors of a pair show the
            // same unit.
            unitName = AccessPointParameters.GetParameterTypeUnitName(parameterType);

            // Each case builds editors in the order the UI list receives them. Min-before-Max or
            // Critical-before-Acceptable is preserved, except in HighNoise, where Critical comes
            // first and sits on the upper side.
            switch (type)
            {
                // RSSI min/max pair. The Min editor is fenced below by the fixed limit and above
                // by the live HeatmapRssiMax object; the Max editor is fenced below by
                // HeatmapRssiMin and above by the fixed limit. For example, with limits -100 and 0
                // and HeatmapRssiMax at -40, Min may move within -100..-40. Setting Max to -50
                // changes the very object serving as Min's upper boundary, so that boundary then
                // reads -50.
                case VisualizationType.Rssi:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapRssiMax)];

                    // The value being edited is the registry object, which is the same instance
                    // the next editor uses as its lower boundary.
                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapRssiMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_RssiMin, unitName, nameof(AppSettings.HeatmapRssiMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    // The first editor is added before the locals are reassigned. The constructor
                    // call has already captured the references, so reusing the variables for the
                    // second editor does not affect it.
                    editors.Add(parameterValueEditor);

                    // The roles swap: the Min setting now serves as a boundary, which keeps Max
                    // from dropping below it.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapRssiMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapRssiMax)];

                    // The flags mirror the first editor's: false on the linked lower boundary,
                    // true on the fixed upper limit.
                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_RssiMax, unitName, nameof(AppSettings.HeatmapRssiMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Noise min/max pair, built the same way as RSSI: fixed outer limits on the
                // outside, and each setting bounding the other on the inside.
                case VisualizationType.Noise:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapNoiseMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapNoiseMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_NoiseMin, unitName, nameof(AppSettings.HeatmapNoiseMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapNoiseMin becomes the lower fence of the Max editor, so the two
                    // editors share one object in opposite roles.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapNoiseMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapNoiseMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_NoiseMax, unitName, nameof(AppSettings.HeatmapNoiseMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // SNR min/max pair, following the same linked-boundary pattern: Min is capped by
                // the live Max and Max is floored by the live Min.
                case VisualizationType.Snr:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSnrMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSnrMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SnrMin, unitName, nameof(AppSettings.HeatmapSnrMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The lower boundary of the SNR Max editor is the same object that the first
                    // editor changes.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSnrMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSnrMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SnrMax, unitName, nameof(AppSettings.HeatmapSnrMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // SIR min/max pair, following the same pattern with the SIR settings.
                case VisualizationType.Sir:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSirMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSirMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SirMin, unitName, nameof(AppSettings.HeatmapSirMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapSirMin is reused as the lower boundary, linking the two SIR editors.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSirMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSirMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SirMax, unitName, nameof(AppSettings.HeatmapSirMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Secondary RSSI min/max pair. It uses its own settings, separate from the primary
                // RSSI ones, but the limits come from the parameter type mapped for this
                // visualization.
                case VisualizationType.SecondaryRssi:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSecondaryRssiMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSecondaryRssiMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SecondaryRssiMin,
                        unitName, nameof(AppSettings.HeatmapSecondaryRssiMin), minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The Secondary RSSI Min setting bounds the Max editor from below.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapSecondaryRssiMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapSecondaryRssiMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_SecondaryRssiMax, unitName, nameof(AppSettings.HeatmapSecondaryRssiMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Coverage-level types produce a single editor. Both boundaries are the fixed
                // limits, with true flags, because no partner setting exists; only the Min setting
                // is registered for this visualization.
                case VisualizationType.AccessPointQuantityCoverage:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    // HeatmapAccessPointQuantityMin is the only setting edited for this
                    // visualization, and it may take any value between the type's limits.
                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapAccessPointQuantityMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_AccessPointQuantityCoverageLevel, unitName, nameof(AppSettings.HeatmapAccessPointQuantityMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Band coverage has one editor bounded only by the fixed limits of its parameter
                // type.
                case VisualizationType.BandCoverage:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    // HeatmapBandMin has no Max counterpart in the registry, which is why nothing
                    // links to it.
                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapBandMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_BandCoverageLevel, unitName, nameof(AppSettings.HeatmapBandMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // PHY coverage follows the same single-editor shape as band coverage, using
                // HeatmapPhyMin.
                case VisualizationType.PhyCoverage:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapPhyMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_PhyCoverageLevel,
                        unitName, nameof(AppSettings.HeatmapPhyMin), minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Download min/max pair. Min is capped by the live HeatmapDownloadMax and Max is
                // floored by the live HeatmapDownloadMin, both within the type's limits.
                case VisualizationType.Download:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapDownloadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapDownloadMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_DownloadMin, unitName, nameof(AppSettings.HeatmapDownloadMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The Download Min setting serves as the lower boundary of the Max editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapDownloadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapDownloadMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_DownloadMax, unitName, nameof(AppSettings.HeatmapDownloadMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Upload min/max pair, built like Download but with the upload settings.
                case VisualizationType.Upload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapUploadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapUploadMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_UploadMin, unitName, nameof(AppSettings.HeatmapUploadMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapUploadMin sets the lower boundary of the Upload Max editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapUploadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapUploadMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_UploadMax, unitName, nameof(AppSettings.HeatmapUploadMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Transmit min/max pair, following the same linked pattern; its limits and unit
                // come from the parameter type mapped for Transmit.
                case VisualizationType.Transmit:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapTransmitMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapTransmitMin)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_TransmitMin, unitName, nameof(AppSettings.HeatmapTransmitMin),
                        minValue, maxValue, minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapTransmitMin sets the floor of the Transmit Max editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapTransmitMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapTransmitMax)];

                    parameterValueEditor = new AppParameterValueEditor(Resources.Strings.Doc.Text_TransmitMax, unitName, nameof(AppSettings.HeatmapTransmitMax),
                        minValue, maxValue, minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // iperf TCP download pair: two editors sharing the Min and Max settings in the
                // same cross-linked way as the throughput pairs above.
                case VisualizationType.IperfTcpDownload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpDownloadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpDownloadMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfTcpDownloadMin, unitName, nameof(AppSettings.HeatmapIperfTcpDownloadMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The Min setting reappears as the lower boundary, so the Max editor cannot
                    // fall below the current Min.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpDownloadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpDownloadMax)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfTcpDownloadMax, unitName, nameof(AppSettings.HeatmapIperfTcpDownloadMax), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // iperf TCP upload pair, built with the same structure as the TCP download case.
                case VisualizationType.IperfTcpUpload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpUploadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpUploadMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfTcpUploadMin, unitName, nameof(AppSettings.HeatmapIperfTcpUploadMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapIperfTcpUploadMin bounds the Max editor from below.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpUploadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfTcpUploadMax)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfTcpUploadMax, unitName, nameof(AppSettings.HeatmapIperfTcpUploadMax), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // iperf UDP download pair, again linked Min and Max settings between fixed outer
                // limits.
                case VisualizationType.IperfUdpDownload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpDownloadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpDownloadMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpDownloadMin, unitName, nameof(AppSettings.HeatmapIperfUdpDownloadMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The UDP download Min setting is the lower fence of its Max editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpDownloadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpDownloadMax)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpDownloadMax, unitName, nameof(AppSettings.HeatmapIperfUdpDownloadMax), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // iperf UDP upload pair, following the same cross-linked pattern.
                case VisualizationType.IperfUdpUpload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpUploadMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpUploadMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpUploadMin, unitName, nameof(AppSettings.HeatmapIperfUdpUploadMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapIperfUdpUploadMin sets the floor for the UDP upload Max editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpUploadMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpUploadMax)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpUploadMax, unitName, nameof(AppSettings.HeatmapIperfUdpUploadMax), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // iperf UDP jitter pair. The structure matches the other ranges, while the limits
                // and unit come from the parameter type mapped for jitter.
                case VisualizationType.IperfUdpJitter:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpJitterMax)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpJitterMin)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpJitterMin, unitName, nameof(AppSettings.HeatmapIperfUdpJitterMin), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The jitter Min setting becomes the Max editor's lower boundary.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpJitterMin)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapIperfUdpJitterMax)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_IperfUdpJitterMax, unitName, nameof(AppSettings.HeatmapIperfUdpJitterMax), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Low-SNR thresholds: Critical is kept at or below Acceptable. The Critical editor
                // is fenced by the fixed lower limit and the live Acceptable value. The Acceptable
                // editor is fenced by the live Critical value and the fixed upper limit. For
                // example, with Acceptable at 20, Critical may range from the lower limit up to
                // 20.
                case VisualizationType.LowSnr:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSnrAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSnrCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SnrCritical, unitName, nameof(AppSettings.HeatmapLowSnrCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // Critical now acts as the floor of the Acceptable editor, keeping the two
                    // thresholds ordered from the other side.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSnrCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSnrAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SnrAcceptable, unitName, nameof(AppSettings.HeatmapLowSnrAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;
                    
                // Low-RSSI thresholds, with the same orientation as Low-SNR: Critical sits below
                // Acceptable.
                case VisualizationType.LowRssi:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowRssiAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowRssiCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_RssiCritical, unitName, nameof(AppSettings.HeatmapLowRssiCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapLowRssiCritical is the lower boundary of the Acceptable editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowRssiCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowRssiAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_RssiAcceptable, unitName, nameof(AppSettings.HeatmapLowRssiAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // High-noise thresholds are oriented the other way: Critical sits above
                // Acceptable. The Critical editor is floored by the live Acceptable value and
                // capped by the fixed maximum, so its flags are false then true. For example, with
                // Acceptable at -80 and a fixed maximum of 0, Critical may range over -80..0.
                case VisualizationType.HighNoise:
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapHighNoiseAcceptable)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    // The edited value is Critical, even though Acceptable was taken as a boundary
                    // first. This editor is still added first.
                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapHighNoiseCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_NoiseCritical, unitName, nameof(AppSettings.HeatmapHighNoiseCritical), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    // The Acceptable editor takes the fixed minimum below and the live Critical
                    // value above, the mirror image of the Low* cases.
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapHighNoiseCritical)];

                    // Acceptable is edited here and is capped by Critical, so the two editors keep
                    // Acceptable at or below Critical from both sides.
                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapHighNoiseAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_NoiseAcceptable, unitName, nameof(AppSettings.HeatmapHighNoiseAcceptable), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Low-SIR thresholds, with Critical below Acceptable as in the other Low* cases.
                case VisualizationType.LowSir:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSirAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSirCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SirCritical, unitName, nameof(AppSettings.HeatmapLowSirCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapLowSirCritical floors the Acceptable editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSirCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSirAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SirAcceptable, unitName, nameof(AppSettings.HeatmapLowSirAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Low secondary RSSI thresholds, using their own Critical/Acceptable settings in
                // the usual Low* orientation.
                case VisualizationType.LowSecondaryRssi:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSecondaryRssiCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SecondaryRssiCritical, unitName, nameof(AppSettings.HeatmapLowSecondaryRssiCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // The secondary Critical setting is the lower boundary of its Acceptable
                    // editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSecondaryRssiCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_SecondaryRssiAcceptable, unitName, nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;

                // Low-download thresholds: Critical is capped by Acceptable, and Acceptable is
                // floored by Critical, both within the fixed limits.
                case VisualizationType.LowDownload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowDownloadAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowDownloadCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_DownloadCritical, unitName, nameof(AppSettings.HeatmapLowDownloadCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapLowDownloadCritical becomes the Acceptable editor's floor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowDownloadCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowDownloadAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_DownloadAcceptable, unitName, nameof(AppSettings.HeatmapLowDownloadAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);
                    
                    break;

                // Low-upload thresholds, following the same Critical-below-Acceptable layout as
                // low download.
                case VisualizationType.LowUpload:
                    minBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(minValue);
                    maxBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowUploadAcceptable)];

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowUploadCritical)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_UploadCritical, unitName, nameof(AppSettings.HeatmapLowUploadCritical), minValue, maxValue,
                        minBoundaryValue, true, maxBoundaryValue, false, value);

                    editors.Add(parameterValueEditor);

                    // HeatmapLowUploadCritical sets the lower boundary of the Acceptable editor.
                    minBoundaryValue = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowUploadCritical)];
                    maxBoundaryValue = new AppParameterReadOnlyObservableValue<Double>(maxValue);

                    value = s_SettingsParameterValues[nameof(AppSettings.HeatmapLowUploadAcceptable)];

                    parameterValueEditor = new AppParameterValueEditor(
                        Resources.Strings.Doc.Text_UploadAcceptable, unitName, nameof(AppSettings.HeatmapLowUploadAcceptable), minValue, maxValue,
                        minBoundaryValue, false, maxBoundaryValue, true, value);

                    editors.Add(parameterValueEditor);

                    break;
            }

            // The list is new on every call, but the value and boundary objects inside it are the
            // shared registry instances, so editors from separate calls change the same settings.
            return editors;
        }
        
        #endregion
    }
}
