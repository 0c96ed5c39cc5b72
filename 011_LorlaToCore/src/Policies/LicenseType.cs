/*
 * Lists license kinds; Free is first, so it is the default value.
 */
namespace LorlaTo.Core.Policies
{
	public enum LicenseType
	{
		Free,
		Home,
		Pro,
		ProTechnician,
		Enterprise,
		EnterpriseTechnician,
		Beta,
	}
}
