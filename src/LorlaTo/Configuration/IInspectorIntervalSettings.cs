/*
 * Observable settings holding three interval choices as enum values: the periodic scan interval,
 * the access point removal interval and the record removal interval.
 */
using System.ComponentModel;
using LorlaTo.ViewModels;

namespace LorlaTo.Configuration
{
	public interface IInspectorIntervalSettings : INotifyPropertyChanged
	{
		#region Public Properties

		InspectorPeriodicScanIntervalType InspectorPeriodicScanIntervalTypeCurrent { get; set; }

		InspectorAccessPointRemovingIntervalType InspectorAccessPointRemovingIntervalTypeCurrent { get; set; }

		InspectorRecordRemovingIntervalType InspectorRecordRemovingIntervalTypeCurrent { get; set; }

		#endregion
	}
}
