/*
 * Declares, as abstract read-only string properties, the table and column names for five tables of
 * the project database: projects, zones, snapshots, maps and path points. A concrete subclass
 * returns the actual identifiers, and BaseUniversalProjectFormatter receives one instance in its
 * constructor and splices these strings directly into SQL text, so each value must be a valid
 * SQLite identifier.
 */
using System;

namespace LorlaTo.Infrastructure.UniversalProjectFormat
{
    /// <summary>
    /// Properties are grouped per table: a Table_X name followed by its Col_X_* columns.
    /// </summary>
    public abstract class BaseNames
    {
        /// <summary>
        /// Only this projects group is read by BaseUniversalProjectFormatter itself, when it
        /// renames a project.
        /// </summary>
        public abstract String Table_Projects { get; }
        public abstract String Col_Projects_Id { get; }
        public abstract String Col_Projects_Name { get; }
        public abstract String Col_Projects_Description { get; }
        public abstract String Col_Projects_Version { get; }
        public abstract String Col_Projects_Author { get; }
        public abstract String Col_Projects_Os { get; }
        public abstract String Col_Projects_AppVersion { get; }
        public abstract String Col_Projects_CreationTime { get; }
        /// <summary>
        /// Rename writes this column as text in the TIME_FORMAT layout.
        /// </summary>
        public abstract String Col_Projects_ChangingTime { get; }
        /// <summary>
        /// Rename writes this column only for rows whose version is 3 through 6, as an uppercase
        /// hyphenated GUID.
        /// </summary>
        public abstract String Col_Projects_ProjectGuid { get; }

        public abstract String Table_Zones { get; }
        public abstract String Col_Zones_Id { get; }
        public abstract String Col_Zones_Name { get; }
        public abstract String Col_Zones_Description { get; }
        public abstract String Col_Zones_MapId { get; }
        public abstract String Col_Zones_Scale { get; }
        public abstract String Col_Zones_MapGuid { get; }
        public abstract String Col_Zones_ZoneGuid { get; }
        public abstract String Col_Zones_ProjectId { get; }
        public abstract String Col_Zones_CreationTime { get; }
        public abstract String Col_Zones_ChangingTime { get; }

        public abstract String Table_Snapshots { get; }
        public abstract String Col_Snapshots_Id { get; }
        public abstract String Col_Snapshots_Name { get; }
        public abstract String Col_Snapshots_Description { get; }
        public abstract String Col_Snapshots_CreationTime { get; }
        public abstract String Col_Snapshots_IsMerged { get; }
        public abstract String Col_Snapshots_SnapshotGuid { get; }
        public abstract String Col_Snapshots_ZoneId { get; }
        public abstract String Col_Snapshots_ChangingTime { get; }

        public abstract String Table_Maps { get; }
        public abstract String Col_Maps_Id { get; }
        public abstract String Col_Maps_OriginalFormat { get; }
        public abstract String Col_Maps_PngFormat { get; }
        public abstract String Col_Maps_Data { get; }

        public abstract String Table_PathPoints { get; }
        public abstract String Col_PathPoints_Id { get; }
        public abstract String Col_PathPoints_X { get; }
        public abstract String Col_PathPoints_Y { get; }
        public abstract String Col_PathPoints_PathNum { get; }
        public abstract String Col_PathPoints_ZoneId { get; }
    }
}
