/*
 * Factory contract creating an update prompt from the available version, a downloaded flag and a
 * change log Uri.
 */
using System;
using System.Windows;
using LorlaTo.Configuration;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Infrastructure.Activation;

namespace LorlaTo.ViewModels
{
	public interface IUpdatePromptViewModelFactory
	{
		UpdatePromptViewModel Create (Version availableVersion, bool downloaded, Uri changeLogUri);
	}
}
