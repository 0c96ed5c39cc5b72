/*
 * Maps each predictive coverage map type to the access point parameter it is computed from and to
 * its display string in the Doc resources. Both methods are plain switches over all seven members
 * and throw ParameterException for any other value, so a member added to the enum needs a case in
 * both switches.
 */
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Предиктивный тип карты покрытия.
    /// </summary>
    public enum PredictiveVisualizationType
    {
        /// <summary>
        /// Уровень сигнала (RSSI).
        /// </summary>
        Rssi = 1,
        /// <summary>
        /// Уровень сигнал-помеха (SIR).
        /// </summary>
        Sir = 2,
        /// <summary>
        /// Покрытие по количеству точек доступа.
        /// </summary>
        AccessPointQuantityCoverage = 3,
        /// <summary>
        /// Покрытие по диапазонам.
        /// </summary>
        BandCoverage = 4,
        /// <summary>
        /// Покрытие по поддерживаемым стандартам.
        /// </summary>
        PhyCoverage = 5,
        /// <summary>
        /// Низкий уровень сигнала.
        /// </summary>
        LowRssi = 6,
        /// <summary>
        /// Перекрывающиеся каналы.
        /// </summary>
        OverlappingChannels = 7,
    }

    public static class PredictiveVisualizationTypeUtils
    {
        /// <summary>
        /// Several map types share one source parameter. The quantity, band, phy and low-signal
        /// maps all read Rssi, and overlapping channels reads Sir, so the parameter alone cannot
        /// tell which map type asked for it.
        /// </summary>
        public static AccessPointParameterType GetParameterType(PredictiveVisualizationType type)
        {
            switch (type)
            {
                case PredictiveVisualizationType.Rssi:
                    return AccessPointParameterType.Rssi;
                case PredictiveVisualizationType.Sir:
                    return AccessPointParameterType.Sir;
                case PredictiveVisualizationType.AccessPointQuantityCoverage:
                    return AccessPointParameterType.Rssi;
                case PredictiveVisualizationType.BandCoverage:
                    return AccessPointParameterType.Rssi;
                case PredictiveVisualizationType.PhyCoverage:
                    return AccessPointParameterType.Rssi;
                case PredictiveVisualizationType.LowRssi:
                    return AccessPointParameterType.Rssi;
                case PredictiveVisualizationType.OverlappingChannels:
                    return AccessPointParameterType.Sir;
            }
            // The enum is numbered from 1, so default(PredictiveVisualizationType), which is 0,
            // matches no case and lands here, as does any integer cast outside 1..7.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// These Doc string names are the same ones SurveyVisualizationTypeUtils.Format returns for
        /// the matching survey members, so a kind of map shared by both lists gets the same label
        /// in each.
        /// </summary>
        public static string Format(PredictiveVisualizationType type)
        {
            switch (type)
            {
                case PredictiveVisualizationType.Rssi:
                    return Doc.App_VisualizationType_Rssi;
                case PredictiveVisualizationType.Sir:
                    return Doc.App_VisualizationType_Sir;
                case PredictiveVisualizationType.AccessPointQuantityCoverage:
                    return Doc.App_VisualizationType_AccessPointQuantityCoverage; 
                case PredictiveVisualizationType.BandCoverage:
                    return Doc.App_VisualizationType_BandCoverage;
                case PredictiveVisualizationType.PhyCoverage:
                    return Doc.App_VisualizationType_PhyCoverage; 
                case PredictiveVisualizationType.LowRssi:
                    return Doc.App_VisualizationType_LowRssi;
                case PredictiveVisualizationType.OverlappingChannels:
                    return Doc.App_VisualizationType_OverlappingChannels;
            }
            // As in GetParameterType, 0 or any value outside 1..7 ends here.
            throw new ParameterException(nameof(type), type);
        }
    }
}
