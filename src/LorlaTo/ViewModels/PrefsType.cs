/*
 * Enum of preference pages, from inspector and map view through development.
 */
using BaseFramework.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	// ReSharper disable once InconsistentNaming
	public enum PrefsType
	{
		Inspector,
		MapView,
		Heatmap,
		Aliases,
		Scan,
		Backup,
		Privacy,
		SharedSettings,
		Development
	}
}
