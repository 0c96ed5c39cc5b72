/*
 * Event delegate passing ReportProgressChangedEventArgs when report progress changes.
 */
namespace LorlaTo.Models.Reports
{
	public delegate void ReportProgressChangedEventHandler (object sender, ReportProgressChangedEventArgs args);
}
