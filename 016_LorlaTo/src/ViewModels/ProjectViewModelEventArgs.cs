/*
 * Declares the delegate type for handlers that receive ProjectViewModelEventArgs.
 */
namespace LorlaTo.ViewModels;

public delegate void ProjectViewModelEventHandler(object sender, ProjectViewModelEventArgs args);
