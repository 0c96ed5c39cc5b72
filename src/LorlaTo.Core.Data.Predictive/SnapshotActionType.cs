namespace LorlaTo.Core.Data.Predictive
{
	/// <summary>
	/// Type of action on snapshot.
	/// </summary>
	public enum SnapshotActionType
	{
		/// <summary>
		/// Unknown type.
		/// </summary>
		Unknown,

		/// <summary>
		/// Add router.
		/// </summary>
		AddingRouter,

		/// <summary>
		/// Remove router.
		/// </summary>
		RemovingRouter,

		/// <summary>
		/// Add band.
		/// </summary>
		AddingBand,

		/// <summary>
		/// Remove band.
		/// </summary>
		RemovingBand,

		/// <summary>
		/// Change router property.
		/// </summary>
		ChangingPropertyRouter
	}
}
