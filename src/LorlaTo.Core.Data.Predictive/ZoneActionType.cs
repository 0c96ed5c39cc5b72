namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Type of action on wall.
    /// </summary>
    public enum ZoneActionType
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown,

        /// <summary>
        /// Add wall.
        /// </summary>
        AddingWall,

        /// <summary>
        /// Remove wall.
        /// </summary>
        RemovingWall,

        /// <summary>
        /// Change wall property.
        /// </summary>
        ChangingPropertyWall,

        /// <summary>
        /// Add wall joint
        /// </summary>
        AddingWallJoint,

        /// <summary>
        /// Remove wall joint
        /// </summary>
        RemovingWallJoint,

        /// <summary>
        /// Update wall joint
        /// </summary>
        UpdatingWallJoint
    }
}
