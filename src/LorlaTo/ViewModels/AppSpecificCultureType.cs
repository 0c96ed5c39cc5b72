/*
 * Enum of selectable UI cultures: Auto first, then language-region codes.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	public enum AppSpecificCultureType
	{
		Auto,

		De_De,

		En_Us,

		Es_Es,

		Fr_Fr,

		Ja_Jp,

		Pt_Pt,
	}
}
