/*
 * Extension predicates that sort a VisualizationType into the range, coverage or troubleshooting
 * group. Every predicate first throws ParameterException for an undefined value, then compares it
 * against a fixed list. No member appears in more than one list, so a defined value is in at most
 * one group, and a value in none of the lists returns false from all three.
 */
using LorlaTo.Base.Enums;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Survey
{
    internal static class VisualizationTypeExtension
    {
        #region Methods

        /// <summary>
        /// True only for Rssi, Sir, Download, Upload and Transmit.
        /// </summary>
        public static bool IsRangeVisualization(this VisualizationType type)
        {
            if (!System.Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            return type == VisualizationType.Rssi ||
                   type == VisualizationType.Sir ||
                   type == VisualizationType.Download ||
                   type == VisualizationType.Upload ||
                   type == VisualizationType.Transmit;
        }

        /// <summary>
        /// True only for AccessPointQuantityCoverage, BandCoverage and PhyCoverage.
        /// </summary>
        public static bool IsCoverageVisualization(this VisualizationType type)
        {
            if (!System.Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            return type == VisualizationType.AccessPointQuantityCoverage ||
                   type == VisualizationType.BandCoverage ||
                   type == VisualizationType.PhyCoverage;
        }

        /// <summary>
        /// True only for LowRssi, LowSir, LowDownload and LowUpload.
        /// </summary>
        public static bool IsTroubleshootingVisualization(this VisualizationType type)
        {
            if (!System.Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            return type == VisualizationType.LowRssi ||
                   type == VisualizationType.LowSir ||
                   type == VisualizationType.LowDownload ||
                   type == VisualizationType.LowUpload;
        }

        #endregion
    }
}
