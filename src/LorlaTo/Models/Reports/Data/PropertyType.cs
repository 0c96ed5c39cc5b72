/*
 * Two-value enum rating a report property as good or bad.
 */
namespace LorlaTo.Models.Reports.Data
{
	public enum PropertyType
	{
		Good,
		Bad
	}
}
