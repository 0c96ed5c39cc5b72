/*
 * Supplies the literal table and column strings of a survey database layout, one fixed string per
 * property, so instances hold no state and every instance returns the same names. Members marked
 * override replace BaseNames values for code that holds a BaseNames reference, while the rest are
 * new members reachable only through a SurveyNames reference. Every table here uses "_id" for its
 * Id column, and several strings repeat across tables, such as "SnapId" in seven and "x" and "y"
 * in three.
 */
namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
	public class SurveyNames : BaseNames
	{
		#region Name and table

		/// <summary>
		/// Projects are stored in the "SurveyData" table, so code asking for the projects table
		/// through this class reads and writes that table rather than one named after projects.
		/// </summary>
		public override string Table_Projects { get { return "SurveyData"; } }
		public override string Col_Projects_Id { get { return "_id"; } }
		public override string Col_Projects_Name { get { return "Name"; } }
		public override string Col_Projects_Description { get { return "Description"; } }
		public override string Col_Projects_Version { get { return "Version"; } }
		public override string Col_Projects_Author { get { return "Author"; } }
		public override string Col_Projects_Os { get { return "OS"; } }
		public override string Col_Projects_AppVersion { get { return "AppVersion"; } }
		/// <summary>
		/// The pair "TimeCreated" and "TimeModified" is reused by the Zones and Snapshots tables
		/// below; when read through Row.GetDateTimeOrDefault, the value comes back marked as UTC.
		/// </summary>
		public override string Col_Projects_CreationTime { get { return "TimeCreated"; } }
		public override string Col_Projects_ChangingTime { get { return "TimeModified"; } }
		public override string Col_Projects_ProjectGuid { get { return "ProjectGuid"; } }

		public override string Table_Zones { get { return "Zones"; } }
		public override string Col_Zones_Id { get { return "_id"; } }
		public override string Col_Zones_Name { get { return "Name"; } }
		public override string Col_Zones_Description { get { return "Description"; } }
		public override string Col_Zones_MapId { get { return "MapId"; } }
		public override string Col_Zones_Scale { get { return "Scale"; } }
		/// <summary>
		/// Unlike its neighbours this property is not an override, so it is invisible to code
		/// working through a BaseNames reference.
		/// </summary>
		public string Col_Zones_DataPointSize { get { return "ScanDiameterCm"; } }
		public override string Col_Zones_MapGuid { get { return "MapGuid"; } }
		public override string Col_Zones_ZoneGuid { get { return "ZoneGuid"; } }
		/// <summary>
		/// The zone-to-project column is stored as "SurveyId", matching the survey naming of the
		/// projects table.
		/// </summary>
		public override string Col_Zones_ProjectId { get { return "SurveyId"; } }
		public override string Col_Zones_CreationTime { get { return "TimeCreated"; } }
		public override string Col_Zones_ChangingTime { get { return "TimeModified"; } }

		public override string Table_Snapshots { get { return "Snapshots"; } }
		public override string Col_Snapshots_Id { get { return "_id"; } }
		public override string Col_Snapshots_Name { get { return "Name"; } }
		public override string Col_Snapshots_Description { get { return "Description"; } }
		public override string Col_Snapshots_CreationTime { get { return "TimeCreated"; } }
		public override string Col_Snapshots_ChangingTime { get { return "TimeModified"; } }
		/// <summary>
		/// If this flag is read through Row.GetBooleanOrDefault, it is seen only when stored as a
		/// long, where 0 gives false and any other value, such as 1 or 2, gives true.
		/// </summary>
		public override string Col_Snapshots_IsMerged { get { return "Merged"; } }
		public override string Col_Snapshots_SnapshotGuid { get { return "SnapshotGuid"; } }
		public override string Col_Snapshots_ZoneId { get { return "ZoneId"; } }

		public override string Table_Maps { get { return "Maps"; } }
		public override string Col_Maps_Id { get { return "_id"; } }
		/// <summary>
		/// The two map columns hold the strings "OriginalName" and "PngName" even though the
		/// properties say format; lookups use these strings exactly.
		/// </summary>
		public override string Col_Maps_OriginalFormat { get { return "OriginalName"; } }
		public override string Col_Maps_PngFormat { get { return "PngName"; } }
		/// <summary>
		/// Read through Row.GetBlobOrDefault, this column yields bytes only when its value is a
		/// byte[]; any other stored type gives the caller's default.
		/// </summary>
		public override string Col_Maps_Data { get { return "Data"; } }

		public override string Table_PathPoints { get { return "PathPoints"; } }
		public override string Col_PathPoints_Id { get { return "_id"; } }
		/// <summary>
		/// Coordinate columns are lowercase; Row keeps values in a Dictionary with the default
		/// string comparer, so a lookup with "X" would not find a value stored under "x".
		/// </summary>
		public override string Col_PathPoints_X { get { return "x"; } }
		public override string Col_PathPoints_Y { get { return "y"; } }
		public override string Col_PathPoints_PathNum { get { return "PathNum"; } }
		public override string Col_PathPoints_ZoneId { get { return "ZoneId"; } }

		/// <summary>
		/// From here on no member overrides BaseNames, so these tables and columns exist only for
		/// code holding a SurveyNames reference.
		/// </summary>
		public string Table_DataPoints { get { return "ScanPoints"; } }
		public string Col_DataPoints_Id { get { return "_id"; } }
		public string Col_DataPoints_X { get { return "x"; } }
		public string Col_DataPoints_Y { get { return "y"; } }
		/// <summary>
		/// Data points carry their route number under "SnapPathNum", a different string from
		/// "PathNum" used by the path points table.
		/// </summary>
		public string Col_DataPoints_RouteNumber { get { return "SnapPathNum"; } }
		/// <summary>
		/// Creation time here is the single column "Time", not the "TimeCreated" string used by
		/// projects, zones and snapshots.
		/// </summary>
		public string Col_DataPoints_CreationTime { get { return "Time"; } }
		public string Col_DataPoints_SnapshotId { get { return "SnapId"; } }

		public string Table_AccessPointSnapshots { get { return "WlanNetworks"; } }
		public string Col_AccessPointSnapshots_Id { get { return "_id"; } }
		public string Col_AccessPointSnapshots_Bssid { get { return "BSSID"; } }
		public string Col_AccessPointSnapshots_Ssid { get { return "SSID"; } }
		/// <summary>
		/// The type column is stored under the string "IBSS"; callers must use this exact string to
		/// find it.
		/// </summary>
		public string Col_AccessPointSnapshots_Type { get { return "IBSS"; } }
		public string Col_AccessPointSnapshots_ChannelPrimary { get { return "ChannelPrimary"; } }
		public string Col_AccessPointSnapshots_ChannelCenter { get { return "ChannelCenter"; } }
		public string Col_AccessPointSnapshots_ChannelWidth { get { return "ChannelWidth"; } }
		public string Col_AccessPointSnapshots_WiFiBand { get { return "WiFiBand"; } }
		public string Col_AccessPointSnapshots_PhyTypes { get { return "PHYModes"; } }
		public string Col_AccessPointSnapshots_Security { get { return "SecurityMode"; } }
		/// <summary>
		/// Upper-case "RSSI" here differs from "maxRSSI" in the custom positions table, so the two
		/// columns cannot share one lookup string.
		/// </summary>
		public string Col_AccessPointSnapshots_Rssi { get { return "RSSI"; } }
		public string Col_AccessPointSnapshots_Noise { get { return "Noise"; } }
		/// <summary>
		/// The "ieData" string starts lower-case unlike the other columns of this table, and
		/// lookups are case-sensitive.
		/// </summary>
		public string Col_AccessPointSnapshots_IeData { get { return "ieData"; } }
		public string Col_AccessPointSnapshots_DataPointId { get { return "ScanPointId"; } }

		public string Table_HiddenNetworks { get { return "HiddenNetworks"; } }
		public string Col_HiddenNetworks_Id { get { return "_id"; } }
		public string Col_HiddenNetworks_Ssid { get { return "SSID"; } }
		public string Col_HiddenNetworks_SnapshotId { get { return "SnapId"; } }

		public string Table_ActiveScanNetworks { get { return "ActiveScans"; } }
		public string Col_ActiveScanNetworks_Id { get { return "_id"; } }
		public string Col_ActiveScanNetworks_Ssid { get { return "SSID"; } }
		public string Col_ActiveScanNetworks_SnapshotId { get { return "SnapId"; } }

		public string Table_Aliases { get { return "Aliases"; } }
		public string Col_Aliases_Id { get { return "_id"; } }
		public string Col_Aliases_Bssid { get { return "BSSID"; } }
		public string Col_Aliases_Alias { get { return "Alias"; } }
		public string Col_Aliases_SnapshotId { get { return "SnapId"; } }

		public string Table_AccessPointGroups { get { return "Groups"; } }
		public string Col_AccessPointGroups_Id { get { return "_id"; } }
		public string Col_AccessPointGroups_Name { get { return "GroupName"; } }
		public string Col_AccessPointGroups_SnapshotId { get { return "SnapId"; } }

		public string Table_AccessPointGroupElements { get { return "GroupsItems"; } }
		public string Col_AccessPointGroupElements_Id { get { return "_id"; } }
		public string Col_AccessPointGroupElements_Bssid { get { return "BSSID"; } }
		public string Col_AccessPointGroupElements_GroupId { get { return "GroupId"; } }

		public string Table_ActiveScanResults { get { return "ActiveScansData"; } }
		public string Col_ActiveScanResults_Id { get { return "_id"; } }
		public string Col_ActiveScanResults_Ssid { get { return "SSID"; } }
		public string Col_ActiveScanResults_Bssid { get { return "BSSID"; } }
		public string Col_ActiveScanResults_Transmit { get { return "WirelessTransmitRate"; } }
		public string Col_ActiveScanResults_Download { get { return "DownloadSpeed"; } }
		public string Col_ActiveScanResults_Upload { get { return "UploadSpeed"; } }
		public string Col_ActiveScanResults_IperfTcpDownload { get { return "IperfTCPDownloadSpeed"; } }
		public string Col_ActiveScanResults_IperfTcpUpload { get { return "IperfTCPUploadSpeed"; } }
		/// <summary>
		/// The two limit properties map to strings ending in "Rate", while the measured values
		/// beside them end in "Speed", for both UDP directions.
		/// </summary>
		public string Col_ActiveScanResults_IperfUdpDownloadLimit { get { return "IperfUDPDownloadRate"; } }
		public string Col_ActiveScanResults_IperfUdpDownload { get { return "IperfUDPDownloadSpeed"; } }
		public string Col_ActiveScanResults_IperfUdpUploadLimit { get { return "IperfUDPUploadRate"; } }
		public string Col_ActiveScanResults_IperfUdpUpload { get { return "IperfUDPUploadSpeed"; } }
		public string Col_ActiveScanResults_IperfUdpJitter { get { return "IperfUDPJitter"; } }
		public string Col_ActiveScanResults_DataPointId { get { return "ScanPointId"; } }

		#endregion Name and table

		/// <summary>
		/// These two tables sit outside the region but follow the same pattern: fixed strings, no
		/// overrides, and a "SnapId" column.
		/// </summary>
		public string Table_CheckedAccessPoints { get { return "SelectedNetworks"; } }
		public string Col_CheckedAccessPoints_Id { get { return "_id"; } }
		public string Col_CheckedAccessPoints_Bssid { get { return "BSSID"; } }
		public string Col_CheckedAccessPoints_SnapshotId { get { return "SnapId"; } }

		public string Table_AccessPointCustomPositions { get { return "ManualAccessPointPosition"; } }
		public string Col_AccessPointCustomPositions_Id { get { return "_id"; } }
		public string Col_AccessPointCustomPositions_Bssid { get { return "BSSID"; } }
		public string Col_AccessPointCustomPositions_X { get { return "x"; } }
		public string Col_AccessPointCustomPositions_Y { get { return "y"; } }
		public string Col_AccessPointCustomPositions_MaxRssi { get { return "maxRSSI"; } }
		public string Col_AccessPointCustomPositions_SnapshotId { get { return "SnapId"; } }
	}
}
