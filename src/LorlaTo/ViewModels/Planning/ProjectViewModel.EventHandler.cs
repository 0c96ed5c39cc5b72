/*
 * Declares the delegate type for project view model events, which pass the sender and a
 * ProjectViewModelEventArgs.
 */
using System.Windows;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using Microsoft.VisualBasic.FileIO;
using LorlaTo.Base;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.Analytics;
using LorlaTo.Models;
using LorlaTo.Models.Reports;
using LorlaTo.Models.Reports.Data;

namespace LorlaTo.ViewModels.Planning
{
	/// <summary>
	/// Handlers attached through this type get the raising object and the event's
	/// ProjectViewModelEventArgs payload.
	/// </summary>
	public delegate void ProjectViewModelEventHandler (object sender, ProjectViewModelEventArgs args);
}
