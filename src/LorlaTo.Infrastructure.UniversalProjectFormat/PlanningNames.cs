/*
 * Supplies the table and column identifiers for a planning project store, returning each one as a
 * fixed string literal from a read-only property. Members marked override supply names that
 * BaseNames declares, so code holding a BaseNames reference gets these strings. The plain public
 * members cover walls, wall points, routers, router groups, antennas, buildings, cutout points and
 * extra zone columns, and are reachable only through a PlanningNames-typed reference. The class
 * has no fields, so every call returns the same value and call order never matters. Several tables
 * carry columns named after another table, such as ZoneId, SnapId and PredictiveId.
 */
using System;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
    /// <summary>
    /// Only the returned strings are shown, so renaming a property is safe, but changing a returned
    /// literal changes the identifier that callers put into queries against existing stored data.
    /// </summary>
    public class PlanningNames : BaseNames
    {
        /// <summary>
        /// The project table is stored as "PredictiveData", and columns elsewhere that point at
        /// projects use the matching stem, "PredictiveId".
        /// </summary>
        public override string Table_Projects
        {
            get { return "PredictiveData"; }
        }
        public override string Col_Projects_Id
        {
            get { return "_id"; }
        }
        public override string Col_Projects_Name
        {
            get { return "Name"; }
        }
        public override string Col_Projects_Description
        {
            get { return "Description"; }
        }
        public override string Col_Projects_Version
        {
            get { return "Version"; }
        }
        public override string Col_Projects_Author
        {
            get { return "Author"; }
        }
        public override string Col_Projects_Os
        {
            get { return "OS"; }
        }
        public override string Col_Projects_AppVersion
        {
            get { return "AppVersion"; }
        }
        /// <summary>
        /// The CreationTime and ChangingTime properties map to "TimeCreated" and "TimeModified"
        /// here, and the same pair is reused for zones, snapshots and buildings.
        /// </summary>
        public override string Col_Projects_CreationTime
        {
            get { return "TimeCreated"; }
        }
        public override string Col_Projects_ChangingTime
        {
            get { return "TimeModified"; }
        }
        public override string Col_Projects_ProjectGuid
        {
            get { return "ProjectGuid"; }
        }

        /// <summary>
        /// Every table in this class uses the same key column name, "_id", so a query that joins
        /// two tables has to qualify it with the table name.
        /// </summary>
        public override string Table_Zones
        {
            get { return "Zones"; }
        }
        public override string Col_Zones_Id
        {
            get { return "_id"; }
        }
        public override string Col_Zones_Name
        {
            get { return "Name"; }
        }
        public override string Col_Zones_Description
        {
            get { return "Description"; }
        }
        /// <summary>
        /// MapId and MapGuid give zones two map-related columns, while the Maps table itself
        /// defines only "_id" as its key.
        /// </summary>
        public override string Col_Zones_MapId
        {
            get { return "MapId"; }
        }
        public override string Col_Zones_Scale
        {
            get { return "Scale"; }
        }
        public override string Col_Zones_MapGuid
        {
            get { return "MapGuid"; }
        }
        /// <summary>
        /// This property and the zone columns below it are not overrides, so a caller that only has
        /// a BaseNames reference cannot see them and must use the PlanningNames type.
        /// </summary>
        public string Col_Zones_BuildingId
        {
            get { return "BuildingId"; }
        }
        public string Col_Zones_Height
        {
            get { return "Height"; }
        }
        public string Col_Zones_OverlapName
        {
            get { return "OverlapName"; }
        }
        public string Col_Zones_OverlapThickness
        {
            get { return "OverlapThickness"; }
        }
        public string Col_Zones_OverlapAbsorption
        {
            get { return "OverlapAbsorption"; }
        }
        public string Col_Zones_OverlapReflection
        {
            get { return "OverlapReflection"; }
        }
        public string Col_Zones_AlignOffsetX
        {
            get { return "AlignOffsetX"; }
        }
        public string Col_Zones_AlignOffsetY
        {
            get { return "AlignOffsetY"; }
        }
        public override string Col_Zones_ZoneGuid
        {
            get { return "ZoneGuid"; }
        }
        /// <summary>
        /// A zone links to its project through "PredictiveId", not through a column called
        /// ProjectId.
        /// </summary>
        public override string Col_Zones_ProjectId
        {
            get { return "PredictiveId"; }
        }
        public override string Col_Zones_CreationTime
        {
            get { return "TimeCreated"; }
        }
        public override string Col_Zones_ChangingTime
        {
            get { return "TimeModified"; }
        }

        /// <summary>
        /// Snapshot rows link to zones through "ZoneId", defined below.
        /// </summary>
        public override string Table_Snapshots
        {
            get { return "Snapshots"; }
        }
        public override string Col_Snapshots_Id
        {
            get { return "_id"; }
        }
        public override string Col_Snapshots_Name
        {
            get { return "Name"; }
        }
        public override string Col_Snapshots_Description
        {
            get { return "Description"; }
        }
        public override string Col_Snapshots_CreationTime
        {
            get { return "TimeCreated"; }
        }
        public override string Col_Snapshots_ChangingTime
        {
            get { return "TimeModified"; }
        }
        /// <summary>
        /// The property is named IsMerged, but the stored column is just "Merged".
        /// </summary>
        public override string Col_Snapshots_IsMerged
        {
            get { return "Merged"; }
        }
        public override string Col_Snapshots_SnapshotGuid
        {
            get { return "SnapshotGuid"; }
        }
        public override string Col_Snapshots_ZoneId
        {
            get { return "ZoneId"; }
        }

        /// <summary>
        /// Maps has only four columns: the key, two name columns and the "Data" column.
        /// </summary>
        public override string Table_Maps
        {
            get { return "Maps"; }
        }
        public override string Col_Maps_Id
        {
            get { return "_id"; }
        }
        /// <summary>
        /// The format-named properties return name columns: OriginalFormat maps to "OriginalName"
        /// and PngFormat maps to "PngName".
        /// </summary>
        public override string Col_Maps_OriginalFormat
        {
            get { return "OriginalName"; }
        }
        public override string Col_Maps_PngFormat
        {
            get { return "PngName"; }
        }
        public override string Col_Maps_Data
        {
            get { return "Data"; }
        }

        /// <summary>
        /// Path points are grouped per zone by "ZoneId" and told apart within a zone by "PathNum".
        /// </summary>
        public override string Table_PathPoints
        {
            get { return "PathPoints"; }
        }
        public override string Col_PathPoints_Id
        {
            get { return "_id"; }
        }
        /// <summary>
        /// Path point coordinates use lowercase "x" and "y", while wall points and cutout points
        /// use uppercase "X" and "Y", so these literals cannot be shared between the tables.
        /// </summary>
        public override string Col_PathPoints_X
        {
            get { return "x"; }
        }
        public override string Col_PathPoints_Y
        {
            get { return "y"; }
        }
        public override string Col_PathPoints_PathNum
        {
            get { return "PathNum"; }
        }
        public override string Col_PathPoints_ZoneId
        {
            get { return "ZoneId"; }
        }

        /// <summary>
        /// Walls and every table after it are declared only on this class, with no override.
        /// </summary>
        public string Table_Walls
        {
            get { return "Walls"; }
        }
        public string Col_Walls_Id
        {
            get { return "_id"; }
        }
        public string Col_Walls_Name
        {
            get { return "Name"; }
        }
        public string Col_Walls_Description
        {
            get { return "Description"; }
        }
        public string Col_Walls_Material
        {
            get { return "Material"; }
        }
        public string Col_Walls_Type
        {
            get { return "Type"; }
        }
        public string Col_Walls_OpenDirection
        {
            get { return "OpenDirection"; }
        }
        /// <summary>
        /// StartPointId and EndPointId are two separate columns, so each wall row stores two point
        /// references along with a start width and an end width.
        /// </summary>
        public string Col_Walls_StartPointId
        {
            get { return "StartPointId"; }
        }
        public string Col_Walls_EndPointId
        {
            get { return "EndPointId"; }
        }
        public string Col_Walls_StartWidth
        {
            get { return "StartWidth"; }
        }
        public string Col_Walls_EndWidth
        {
            get { return "EndWidth"; }
        }
        public string Col_Walls_CurveAngle
        {
            get { return "CurveAngle"; }
        }
        public string Col_Walls_ZoneId
        {
            get { return "ZoneId"; }
        }
        public string Col_Walls_Absorption
        {
            get { return "Absorption"; }
        }
        public string Col_Walls_Reflection
        {
            get { return "Reflection"; }
        }
        public string Col_Walls_Color
        {
            get { return "Color"; }
        }

        /// <summary>
        /// The stored table name is "WallsPoints", which differs from the property name WallPoints,
        /// so build queries from the returned string and not from the property name.
        /// </summary>
        public string Table_WallPoints
        {
            get { return "WallsPoints"; }
        }
        public string Col_WallPoints_Id
        {
            get { return "_id"; }
        }
        /// <summary>
        /// Uppercase "X"/"Y", the same as the cutout points below.
        /// </summary>
        public string Col_WallPoints_X
        {
            get { return "X"; }
        }
        public string Col_WallPoints_Y
        {
            get { return "Y"; }
        }
        public string Col_WallPoints_ZoneId
        {
            get { return "ZoneId"; }
        }

        /// <summary>
        /// Router rows link to snapshots, not zones, through "SnapId" (Col_Routers_SnapshotId), the
        /// same literal that router groups use.
        /// </summary>
        public string Table_Routers
        {
            get { return "Routers"; }
        }
        public string Col_Routers_Id
        {
            get { return "_id"; }
        }
        public string Col_Routers_Model
        {
            get { return "Model"; }
        }
        public string Col_Routers_Alias
        {
            get { return "Alias"; }
        }
        public string Col_Routers_Description
        {
            get { return "Description"; }
        }
        public string Col_Routers_Channel
        {
            get { return "Channel"; }
        }
        /// <summary>
        /// PhyType maps to the column "Mode", and Security further down maps to "SecurityMode".
        /// </summary>
        public string Col_Routers_PhyType
        {
            get { return "Mode"; }
        }
        /// <summary>
        /// Routers use lowercase "x"/"y", the same as path points.
        /// </summary>
        public string Col_Routers_X
        {
            get { return "x"; }
        }
        public string Col_Routers_Y
        {
            get { return "y"; }
        }
        public string Col_Routers_IsChecked
        {
            get { return "IsChecked"; }
        }
        public string Col_Routers_DirectionType
        {
            get { return "DirectionType"; }
        }
        public string Col_Routers_DirectionAngle
        {
            get { return "DirectionAngle"; }
        }
        public string Col_Routers_WiFiBand
        {
            get { return "WiFiBand"; }
        }
        public string Col_Routers_Bssid
        {
            get { return "BSSID"; }
        }
        public string Col_Routers_Ssid
        {
            get { return "SSID"; }
        }
        public string Col_Routers_Security
        {
            get { return "SecurityMode"; }
        }
        public string Col_Routers_TransmitPower
        {
            get { return "TransmitPower"; }
        }
        public string Col_Routers_ChannelWidth
        {
            get { return "ChannelWidth"; }
        }
        public string Col_Routers_ChannelCenter
        {
            get { return "ChannelCenter"; }
        }
        /// <summary>
        /// The property is named SnapshotId but returns the shortened column name "SnapId".
        /// </summary>
        public string Col_Routers_SnapshotId
        {
            get { return "SnapId"; }
        }
        public string Col_Routers_Height
        {
            get { return "Height"; }
        }
        public string Col_Routers_VerticalAngle
        {
            get { return "VerticalAngle"; }
        }
        public string Col_Routers_AntennaId
        {
            get { return "AntennaId"; }
        }

        /// <summary>
        /// The group table is named just "Groups", and its name column is "GroupName" instead of
        /// the "Name" used by other tables.
        /// </summary>
        public string Table_RouterGroups
        {
            get { return "Groups"; }
        }
        public string Col_RouterGroups_Id
        {
            get { return "_id"; }
        }
        public string Col_RouterGroups_Name
        {
            get { return "GroupName"; }
        }
        public string Col_RouterGroups_SnapshotId
        {
            get { return "SnapId"; }
        }

        /// <summary>
        /// Each row in "GroupsItems" pairs a "GroupId" with a "BSSID" value.
        /// </summary>
        public string Table_RouterGroupElements
        {
            get { return "GroupsItems"; }
        }
        public string Col_RouterGroupElements_Id
        {
            get { return "_id"; }
        }
        /// <summary>
        /// This is the same column name that Col_Routers_Bssid returns for the Routers table.
        /// </summary>
        public string Col_RouterGroupElements_Bssid
        {
            get { return "BSSID"; }
        }
        public string Col_RouterGroupElements_GroupId
        {
            get { return "GroupId"; }
        }

        /// <summary>
        /// Antennas has no ZoneId or SnapId column. The only link shown is the router column
        /// "AntennaId".
        /// </summary>
        public string Table_Antennas
        {
            get { return "Antennas"; }
        }
        public string Col_Antennas_Id
        {
            get { return "_id"; }
        }
        public string Col_Antennas_Name
        {
            get { return "Name"; }
        }
        public string Col_Antennas_Vendor
        {
            get { return "Vendor"; }
        }
        public string Col_Antennas_AntennaData
        {
            get { return "AntennaData"; }
        }

        /// <summary>
        /// Buildings link to projects through "PredictiveId", the same literal as
        /// Col_Zones_ProjectId. Zones reference buildings through Col_Zones_BuildingId.
        /// </summary>
        public string Table_Buildings
        {
            get { return "Buildings"; }
        }
        public string Col_Buildings_ProjectId
        {
            get { return "PredictiveId"; }
        }
        public string Col_Buildings_Id
        {
            get { return "_id"; }
        }
        public string Col_Buildings_Name
        {
            get { return "Name"; }
        }
        public string Col_Buildings_Description
        {
            get { return "Description"; }
        }
        public string Col_Buildings_CreationTime
        {
            get { return "TimeCreated"; }
        }
        public string Col_Buildings_ChangingTime
        {
            get { return "TimeModified"; }
        }

        /// <summary>
        /// Cutout points follow the same pattern as path points: each belongs to a zone through
        /// "ZoneId", and "CutoutNum" separates cutouts within that zone.
        /// </summary>
        public string Table_CutoutsPoints
        {
            get { return "CutoutsPoints"; }
        }

        public string Col_CutoutsPoints_Id
        {
            get { return "_id"; }
        }

        /// <summary>
        /// Uppercase "X"/"Y", the same as wall points.
        /// </summary>
        public string Col_CutoutsPoints_X
        {
            get { return "X"; }
        }

        public string Col_CutoutsPoints_Y
        {
            get { return "Y"; }
        }

        public string Col_CutoutsPoints_ZoneId
        {
            get { return "ZoneId"; }
        }

        /// <summary>
        /// This column plays the same role for cutouts that "PathNum" plays for path points.
        /// </summary>
        public string Col_CutoutsPoints_CutoutNum
        {
            get { return "CutoutNum"; }
        }

    }
}
