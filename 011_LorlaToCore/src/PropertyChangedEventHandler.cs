namespace LorlaTo.Core
{
	/// <summary>
	/// Handler for property change notifications that use the LorlaTo.Core
	/// PropertyChangedEventArgs.
	/// </summary>
	public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs args);
}
