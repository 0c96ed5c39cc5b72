/*
 * Reporter callbacks: hold the user email, prepare a Report, and log preparation exceptions.
 */
using System;
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.ViewModels
{
	public interface IReporterContext
	{
		string UserEmail { get; set; }

		void Prepare (Report report);

		void LogPreparationError (Exception exception);
	}
}
