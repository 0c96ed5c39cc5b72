/*
 * Declares BuildingEventHandler, the delegate type for building events that pass a sender and a
 * BuildingEventArgs.
 */
using System.Windows;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Configuration;
using LorlaTo.Core.Activation;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using CalibratingMeasureType = LorlaTo.ViewModels.Planning.CalibratingMeasureType;

namespace LorlaTo.ViewModels.Planning
{
	/// <summary>
	/// Subscribers receive the raising object and a BuildingEventArgs instance.
	/// </summary>
	public delegate void BuildingEventHandler (object sender, BuildingEventArgs args);
}
