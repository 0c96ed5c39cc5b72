/*
 * Declares plain enumerations with no logic; where numbers are given explicitly, numeric order can
 * differ from declaration order.
 */
namespace LorlaTo.ViewModels;

public enum PredictiveStepType
{
    ProjectList,
    Calibrating,
    Project
}

public enum PredictiveMainType
{
    ProjectList,
    Project
}

public enum PredictiveExportProjectPageType
{
    Main,
    ZonesAndSnapshots,
    Visualizations,
    ViewOptions,
    Titles
}

public enum PredictiveInfoPanelType
{
    Empty,
    SnapshotInfo,
    AccessPointGroupInfo,
    AccessPointInfo
}

/// <summary>
/// Numbering starts at 1, so default(PredictiveRouterManagementType), which is 0, names no member.
/// </summary>
public enum PredictiveRouterManagementType
{
    Settings = 0x01,
    ModelList = 0x02,
    AntennaList = 0x03
}

public enum PredictiveRouterSettingsType
{
    AccessPoint = 0x01,
    Antenna = 0x02
}

public enum PredictiveRouterModelType
{
    FromList = 0x01,
    Custom = 0x02
}

public enum GroupAntennasType
{
    Default = 0x01,
    Project = 0x02
}

/// <summary>
/// Zero is unnamed here too, so raw values cast to this type run from 1 to 4.
/// </summary>
public enum MapPanelType
{
    Layout = 0x01,
    Snapshot = 0x02,
    Heatmap = 0x03,
    CuttingHeatmap = 0x04
}

/// <summary>
/// Layout is 0 and thus the default, while Wizard and Calibrating sort after Heatmap numerically
/// despite being declared first.
/// </summary>
public enum ZoneStepType
{
    Wizard = 0x03,
    Calibrating = 0x04,
    Layout = 0x00,
    Snapshot = 0x01,
    Heatmap = 0x02
}

public enum RouterPanelType
{
    SearchVendor,
    SearchModel,
    Setting
}

public enum CalibratingMeasureType
{
    Line,
    Square,
    Canvas
}
