using System.Diagnostics;

using LorlaTo.Core.Data;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Представляет доступную для активации функцию программы.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class FeatureOptions
    {
        /// <summary>
        /// Both fields are readonly, so instances are immutable. That is what lets Default be one
        /// shared static instance.
        /// </summary>
        private readonly FeatureType m_Type;

        /// <summary>
        /// Tag's shape depends on Type. It is null for the parameterless factories, a boxed bool
        /// for the flag-only ones, and a boxed value tuple otherwise. Code that reads Tag must cast
        /// to exactly that shape, so reordering or retyping a factory's arguments changes what that
        /// code receives.
        /// </summary>
        private readonly object m_Tag;

        /// <summary>
        /// Неопределённая функция.
        /// </summary>
        public static readonly FeatureOptions Default = new FeatureOptions(FeatureType.Unknown);

        /// <summary>
        /// Тип функции приложения, требующей активации.
        /// </summary>
        public FeatureType Type => m_Type;
        
        /// <summary>
        /// Дополнительная информация о функциии, зависящая от конкретного её варианта <see cref="Type"/>.
        /// </summary>
        public object Tag => m_Tag;

        /// <summary>
        /// The constructor is private so every instance comes from a factory, which keeps each Type
        /// paired with one Tag shape.
        /// </summary>
        private FeatureOptions(FeatureType type, object tag = null)
        {
            m_Type = type;
            m_Tag = tag;
        }

        /// <summary>
        /// Shows only the type. Tag never appears in the debugger view.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return $"{nameof(FeatureOptions)}: {m_Type}";
        }

        /// <summary>
        /// Функция экспорта Discover проектов.
        /// </summary>
        public static FeatureOptions CreateDiscoverExport()
        {
            // No Tag is passed, so this request carries no sample-project flag and cannot be told
            // apart by project.
            return new FeatureOptions(FeatureType.DiscoverExport);
        }

        /// <summary>
        /// Функция создания Survey проектов.
        /// </summary>
        public static FeatureOptions CreateSurveyProjectCreation()
        {
            return new FeatureOptions(FeatureType.SurveyProjectCreation);
        }

        /// <summary>
        /// Функция открытия Survey проектов.
        /// </summary>
        public static FeatureOptions CreateSurveyProjectView(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyProjectView, isSampleProject);
        }

        /// <summary>
        /// Функция создания зон в Survey проектах.
        /// </summary>
        /// <param name="isSampleProject"><c>true</c>, если это проект из группы примеров. Иначе -- <c>false</c>.</param>
        /// <param name="newCount">Общее количество зон в проекте после добавления указанного количества зон.</param>
        public static FeatureOptions CreateSurveyZoneCreation(bool isSampleProject, int newCount)
        {
            // Tag is a boxed (bool, int) tuple: the sample flag, then the zone total after the
            // addition rather than the number being added. With 3 zones and 2 more requested, pass
            // 5.
            return new FeatureOptions(FeatureType.SurveyZoneCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция редактирования зон в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyZoneEdit(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyZoneEdit, isSampleProject);
        }

        /// <summary>
        /// Функция создания снимков в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveySnapshotCreation(bool isSampleProject, int newCount)
        {
            // Same (bool, int) shape as zone creation, with newCount in the second slot.
            return new FeatureOptions(FeatureType.SurveySnapshotCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция редактирования снимков в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveySnapshotEdit(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveySnapshotEdit, isSampleProject);
        }

        /// <summary>
        /// Функция создания объединённых снимков в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyMergedSnapshotCreation(bool isSampleProject, int newCount)
        {
            // Merged snapshots use the same (bool, int) shape as ordinary snapshot creation but a
            // separate Type, so their limits can be checked apart.
            return new FeatureOptions(FeatureType.SurveyMergedSnapshotCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция создания точек данных в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyDataPointCreation(bool isSampleProject, int newCount)
        {
            // Same (bool, int) shape, with newCount in the second slot.
            return new FeatureOptions(FeatureType.SurveyDataPointCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция измерения производительности сигнала в Survey проектах.
        /// </summary>
        /// <param name="isSampleProject"><c>true</c>, если это проект из группы примеров. Иначе -- <c>false</c>.</param>
        public static FeatureOptions CreateSurveyActiveScan(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyActiveScan, isSampleProject);
        }
        
        /// <summary>
        /// Функция общего просмотра визуализации в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyVisualizationView(bool isSampleProject, VisualizationType visualizationType)
        {
            // Tag pairs the sample flag with the requested visualization, so a check can treat
            // each visualization differently.
            return new FeatureOptions(FeatureType.SurveyVisualizationView, (isSampleProject, visualizationType));
        }

        /// <summary>
        /// Функция создания заметки в режиме "AccessPointCheck" в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyAccessPointCheck(bool isSampleProject, int newCount)
        {
            // Same (bool, int) shape, with newCount in the second slot.
            return new FeatureOptions(FeatureType.SurveyAccessPointCheck, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция группировки wifi-роутеров в Survey проекте окнах окон "AccessPoint", "ChannelMap", "ChannelOverlap", "SSID", "Signal".
        /// </summary>
        public static FeatureOptions CreateSurveyAccessPointGroupingEdit(bool isSampleProject, int groupingType)
        {
            // groupingType travels as a plain int, so this Tag has the same (bool, int) shape as
            // the count variants. Only Type tells them apart.
            return new FeatureOptions(FeatureType.SurveyAccessPointGroupingEdit, (isSampleProject, groupingType));
        }

        /// <summary>
        /// Функция редактирования радиуса точек данных в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyDataPointRadiusEdit(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyDataPointRadiusEdit, isSampleProject);
        }

        /// <summary>
        /// Функция использования детальных маркеров точек данных в Survey проектах.
        /// </summary>
        public static FeatureOptions CreateSurveyDataPointDetailedMarkersUsage(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyDataPointDetailedMarkersUsage, isSampleProject);
        }

        /// <summary>
        /// Функция комбинирования Survey проектов.
        /// </summary>
        public static FeatureOptions CreateSurveyProjectCombination()
        {
            // No Tag is passed, so combining carries no sample flag even when a sample project is
            // involved.
            return new FeatureOptions(FeatureType.SurveyProjectCombination);
        }

        /// <summary>
        /// Функция экспорта Survey проектов.
        /// </summary>
        public static FeatureOptions CreateSurveyDataExport(bool isSampleProject, ExportProjectType exportProjectType)
        {
            // Tag pairs the sample flag with the export kind, so a check can allow some export
            // formats and not others.
            return new FeatureOptions(FeatureType.SurveyDataExport, (isSampleProject, exportProjectType));
        }

        /// <summary>
        /// Функция создания Alias для Survey проектов.
        /// </summary>
        public static FeatureOptions CreateSurveyProjectAliasCreation(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.SurveyProjectAliasCreation, isSampleProject);
        }

        /// <summary>
        /// Функция создания Predictive проектов.
        /// </summary>
        public static FeatureOptions CreatePredictiveProjectCreation()
        {
            return new FeatureOptions(FeatureType.PredictiveProjectCreation);
        }

        /// <summary>
        /// Функция открытия Predictive проектов.
        /// </summary>
        public static FeatureOptions CreatePredictiveProjectView(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.PredictiveProjectView, isSampleProject);
        }

        /// <summary>
        /// Функция создания зон в Predictive проектах.
        /// </summary>
        /// <param name="isSampleProject"><c>true</c>, если это проект из группы примеров. Иначе -- <c>false</c>.</param>
        /// <param name="newCount">Общее количество зон в проекте после добавления указанного количества зон.</param>
        public static FeatureOptions CreatePredictiveZoneCreation(bool isSampleProject, int newCount)
        {
            // Same (bool, int) shape as the Survey variant. newCount is the zone total after the
            // addition.
            return new FeatureOptions(FeatureType.PredictiveZoneCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция редактирования зон в Predictive проектах.
        /// </summary>
        public static FeatureOptions CreatePredictiveZoneEdit(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.PredictiveZoneEdit, isSampleProject);
        }

        /// <summary>
        /// Функция создания снимков в Predictive проектах.
        /// </summary>
        public static FeatureOptions CreatePredictiveSnapshotCreation(bool isSampleProject, int newCount)
        {
            return new FeatureOptions(FeatureType.PredictiveSnapshotCreation, (isSampleProject, newCount));
        }

        /// <summary>
        /// Функция редактирования снимков в Predictive проектах.
        /// </summary>
        public static FeatureOptions CreatePredictiveSnapshotEdit(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.PredictiveSnapshotEdit, isSampleProject);
        }

        /// <summary>
        /// Функция создания роутеров в Predictive проектах.
        /// </summary>
        public static FeatureOptions CreatePredictiveRouterCreation(bool isSampleProject)
        {
            // Only the sample flag is passed. No router count travels with this request, unlike
            // zone or snapshot creation.
            return new FeatureOptions(FeatureType.PredictiveRouterCreation, isSampleProject);
        }

        /// <summary>
        /// Функция комбинирования Predictive проектов.
        /// </summary>
        public static FeatureOptions CreatePredictiveProjectCombination()
        {
            // No Tag is passed, so combining carries no sample flag even when a sample project is
            // involved.
            return new FeatureOptions(FeatureType.PredictiveProjectCombination);
        }

        /// <summary>
        /// Функция экспорта Predictive проектов.
        /// </summary>
        public static FeatureOptions CreatePredictiveDataExport(bool isSampleProject, ExportProjectType exportProjectType)
        {
            // Same (bool, ExportProjectType) shape as the Survey export, told apart only by Type.
            return new FeatureOptions(FeatureType.PredictiveDataExport, (isSampleProject, exportProjectType));
        }

        /// <summary>
        /// Функция создания Alias для Predictive проектов.
        /// </summary>
        public static FeatureOptions CreatePredictiveProjectAliasCreation(bool isSampleProject)
        {
            return new FeatureOptions(FeatureType.PredictiveProjectAliasCreation, isSampleProject);
        }

        /// <summary>
        /// Функция обнаружения сетей в Hidden режиме.
        /// </summary>
        public static FeatureOptions CreateHiddenNetworksDetection()
        {
            return new FeatureOptions(FeatureType.HiddenNetworksDetection);
        }

        /// <summary>
        /// Функция создания Alias.
        /// </summary>
        public static FeatureOptions CreateAliasCreation()
        {
            return new FeatureOptions(FeatureType.AliasCreation);
        }

        /// <summary>
        /// Функция экспорта настроек.
        /// </summary>
        public static FeatureOptions CreateSettingsShare()
        {
            return new FeatureOptions(FeatureType.SettingsShare);
        }
    }
}
