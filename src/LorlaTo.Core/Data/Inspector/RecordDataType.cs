/*
 * Names the kinds of data kept in a single record: time, signal strength, channel, physical types
 * and security.
 */
namespace LorlaTo.Core.Data.Inspector
{
    #region Enum RecordDataType

    /// <summary>
    /// Different types of data wich are aggregated in a AccessPointRecord instance.
    /// </summary>
    public enum RecordDataType
    {
        /// <summary>
        /// First and unassigned, so Unknown is 0 and is the default value.
        /// </summary>
        Unknown,

        /// <summary>
        /// Time of record.
        /// </summary>
        Time,

        /// <summary>
        /// Signal strength.
        /// </summary>
        Rssi,

        /// <summary>
        /// Channel.
        /// </summary>
        Channel,

        /// <summary>
        /// Physical types.
        /// </summary>
        PhyTypes,

        /// <summary>
        /// Security types.
        /// </summary>
        Security
    }

    #endregion
}
