/*
 * Shows a project's details in a dialog and writes the user's edits back to the project data.
 * OpenWindowFor builds a tree of project, zone and snapshot view models from the project, with
 * each view model keeping its data object in Tag. The handlers subscribed while building read Tag,
 * change the data object, call MarkAsChanged and copy the stored ChangingTime back up the view
 * model chain. Duplicate and delete handlers add or remove tree nodes, and on delete they
 * unsubscribe and dispose both the view model and the data object. StartPage must be set before
 * any window is opened.
 */
using System;
using System.Linq;
using System.Windows;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Infrastructure.Services;
using LorlaTo.Known;
using LorlaTo.Navigation;
using LorlaTo.Views;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
	public static class PredictiveProjectDetailsHelper
	{
		/// <summary>
		/// Read by OpenWindowFor; if it is null, that method throws a NullReferenceException.
		/// </summary>
		public static StartPageViewModel StartPage { get; set; }

		public static void OpenWindowFor(Project instance, ProjectDetailsTabType tab = ProjectDetailsTabType.Details, string sz = null, string ss = null)
		{
			if (instance == null) throw new ParameterException(nameof(instance), instance, null);
			// Takes the names of every explorer element except the one whose name equals this
			// project's name, ignoring case, keyed by the element object itself.
			StringScope pns = new StringScope(StartPage.ExplorerElements.GetAll().Where(o => !string.Equals(o.Name, instance.Name, StringComparison.InvariantCultureIgnoreCase)).ToDictionary(o => (object)o, o => o.Name), StringComparison.InvariantCultureIgnoreCase);
			ProjectDetailsViewModel model = CreateProject(instance, pns, AppearanceType.Secondary, tab, sz, ss);
			Root.Default.Router.OpenDialogWindow<ProjectDetailsWindow>(model);
			// The model is disposed as soon as OpenDialogWindow returns.
			model.Dispose();
		}

		private static ProjectDetailsViewModel CreateProject(Project x, StringScope pns, AppearanceType appearance, ProjectDetailsTabType tab, string sz = null, string ss = null)
		{
			ProjectDetailsViewModel model = new ProjectDetailsViewModel(pns, appearance, tab);
			model.Name = x.Name;
			model.Description = x.Description;
			model.CreationTime = x.CreationTime;
			model.ChangingTime = x.ChangingTime;
			model.LastOpeningTime = x.LastOpeningTime;
			model.IsSample = x.IsSample;
			model.FilePath = x.FilePath;
			// Sample projects get neither a name nor a description change.
			model.CanChangeName = !model.IsSample;
			model.CanChangeDescription = !model.IsSample;
			model.Tag = x;
			model.NameChangeRequested += Project_NameChangeRequested;
			model.DescriptionChangeRequested += Project_DescriptionChangeRequested;

			// sz and ss are passed down so the zone named sz and its snapshot named ss start out
			// expanded.
			foreach (Zone z in x.Zones)
			{
				model.ZoneDetailsViewModels.Add(CreateZone(z, model, sz, ss));
			}

			return model;
		}

		private static ZoneDetailsViewModel CreateZone(Zone x, ProjectDetailsViewModel parent, string sz = null, string ss = null)
		{
			ZoneDetailsViewModel model = new ZoneDetailsViewModel(parent);
			model.Name = x.Name;
			model.Description = x.Description;
			model.CreationTime = x.CreationTime;
			model.ChangingTime = x.ChangingTime;
			model.MapImagePreview = PredictiveStartPageViewModel.CreateZoneImage(x);
			// The displayed size is the pixel size divided by MapScale and rounded; with a scale
			// of 4, a 1000-pixel-wide image gives a width of 250.
			model.MapSize = new Size(Math.Round(x.Map.Image.PixelWidth / x.MapScale), Math.Round(x.Map.Image.PixelHeight / x.MapScale));
			model.CanChangeName = true;
			model.CanChangeDescription = true;
			model.IsCommandsAvailable = true;
			// A project's only zone is always expanded; otherwise only the zone whose name matches
			// sz, ignoring case, is expanded.
			model.IsExpanded = x.Parent.Zones.Count == 1 || string.Equals(x.Name, sz, StringComparison.InvariantCultureIgnoreCase);
			// With no snapshot requested, every snapshot list is open. With ss given, only the
			// zone named sz that actually contains a snapshot named ss keeps its list open, so all
			// other zones are collapsed.
			model.IsSnapshotsExpanded = ss == null || (string.Equals(x.Name, sz, StringComparison.InvariantCultureIgnoreCase) && x.Snapshots.Any(s => string.Equals(s.Name, ss, StringComparison.InvariantCultureIgnoreCase)));
			model.Tag = x;
			model.NameChangeRequested += Zone_NameChangeRequested;
			model.DescriptionChangeRequested += Zone_DescriptionChangeRequested;
			model.DuplicateRequested += Zone_DuplicateRequested;
			model.DeleteRequested += Zone_DeleteRequested;

			foreach (Snapshot s in x.Snapshots)
			{
				model.SnapshotDetailsViewModels.Add(CreateSnapshot(s, model, sz, ss));
			}

			return model;
		}

		private static SnapshotDetailsViewModel CreateSnapshot(Snapshot x, ZoneDetailsViewModel parent, string sz = null, string ss = null)
		{
			SnapshotDetailsViewModel model = new SnapshotDetailsViewModel(parent)
			{
				Name = x.Name,
				Description = x.Description,
				CreationTime = x.CreationTime,
				ChangingTime = x.ChangingTime,
				AccessPointCount = x.Routers.Count,
				IsMerged = x.IsMerged,
				CanChangeName = true,
				CanChangeDescription = true,
				IsCommandsAvailable = true,
			};

			// && binds before ||: a snapshot expands when it is the only snapshot in the only
			// zone, or when its zone matches sz and its own name matches ss.
			model.IsExpanded = x.Parent.Parent.Zones.Count == 1 && x.Parent.Snapshots.Count == 1 || (string.Equals(x.Parent.Name, sz, StringComparison.InvariantCultureIgnoreCase) && string.Equals(x.Name, ss, StringComparison.InvariantCultureIgnoreCase));
			model.Tag = x;
			model.NameChangeRequested += Snapshot_NameChangeRequested;
			model.DescriptionChangeRequested += Snapshot_DescriptionChangeRequested;
			model.DuplicateRequested += Snapshot_DuplicateRequested;
			model.DeleteRequested += Snapshot_DeleteRequested;

			return model;
		}

		private static void Project_NameChangeRequested(object sender, EventArgs args)
		{
			// CreateProject stores a Project in Tag; if the sender or its Tag is of another type,
			// the handler does nothing.
			if (sender is ProjectDetailsViewModel model && model.Tag is ProjectBase x)
			{
				x.Name = model.Name;
				x.MarkAsChanged(DateTime.UtcNow);
				// The time is read back from the data object after MarkAsChanged rather than taken
				// from UtcNow, so the view shows the time the data recorded.
				model.ChangingTime = x.ChangingTime;
			}
		}

		private static void Project_DescriptionChangeRequested(object sender, EventArgs args)
		{
			if (sender is ProjectDetailsViewModel model && model.Tag is ProjectBase x)
			{
				x.Description = model.Description;
				x.MarkAsChanged(DateTime.UtcNow);
				model.ChangingTime = x.ChangingTime;
			}
		}

		private static void Zone_NameChangeRequested(object sender, EventArgs args)
		{
			if (sender is ZoneDetailsViewModel model && model.Tag is ZoneBase x)
			{
				x.Name = model.Name;
				x.MarkAsChanged(DateTime.UtcNow);
				model.ChangingTime = x.ChangingTime;
				// The project row is refreshed too, from the zone's data parent.
				model.Parent.ChangingTime = x.Parent.ChangingTime;
			}
		}

		private static void Zone_DescriptionChangeRequested(object sender, EventArgs args)
		{
			if (sender is ZoneDetailsViewModel model && model.Tag is ZoneBase x)
			{
				x.Description = model.Description;
				x.MarkAsChanged(DateTime.UtcNow);
				model.ChangingTime = x.ChangingTime;
				model.Parent.ChangingTime = x.Parent.ChangingTime;
			}
		}

		private static void Zone_DuplicateRequested(object sender, EventArgs args)
		{
			if (sender is ZoneDetailsViewModel source && source.Tag is ZoneBase original)
			{
				// The copy is built by the original's parent from the original plus a duplication
				// postfix, and it is marked completed before its view model is built.
				ZoneBase duplicate = original.Parent.CreateZone(original, DocHelper.GetDuplicationPostfix());
				duplicate.MarkAsCompleted();
				// The cast to Zone throws if CreateZone returns another ZoneBase type. Because sz
				// and ss are omitted here, the snapshot list starts open, and IsExpanded is then
				// forced on.
				ZoneDetailsViewModel model = CreateZone((Zone)duplicate, source.Parent);
				source.Parent.ZoneDetailsViewModels.Add(model);
				source.Parent.ChangingTime = original.Parent.ChangingTime;
				model.IsExpanded = true;
				model.IsScrollingRequested = true;
			}
		}

		private static void Zone_DeleteRequested(object sender, EventArgs args)
		{
			if (sender is ZoneDetailsViewModel source && source.Tag is ZoneBase x)
			{
				// The data is removed first, so the project time copied below is read after the
				// removal.
				x.Parent.Zones.Remove(x);
				source.Parent.ZoneDetailsViewModels.Remove(source);
				source.Parent.ChangingTime = x.Parent.ChangingTime;

				// Every handler is detached from the child snapshot models and then from the zone
				// model before both the view model and the data zone are disposed.
				foreach (SnapshotDetailsViewModel snapshot in source.SnapshotDetailsViewModels)
				{
					snapshot.DeleteRequested -= Snapshot_DeleteRequested;
					snapshot.DuplicateRequested -= Snapshot_DuplicateRequested;
					snapshot.DescriptionChangeRequested -= Snapshot_DescriptionChangeRequested;
					snapshot.NameChangeRequested -= Snapshot_NameChangeRequested;
				}

				source.DeleteRequested -= Zone_DeleteRequested;
				source.DuplicateRequested -= Zone_DuplicateRequested;
				source.DescriptionChangeRequested -= Zone_DescriptionChangeRequested;
				source.NameChangeRequested -= Zone_NameChangeRequested;
				source.Dispose();
				x.Dispose();
			}
		}

		private static void Snapshot_NameChangeRequested(object sender, EventArgs args)
		{
			if (sender is SnapshotDetailsViewModel model && model.Tag is SnapshotBase x)
			{
				x.Name = model.Name;
				x.MarkAsChanged(DateTime.UtcNow);
				model.ChangingTime = x.ChangingTime;
				model.Parent.ChangingTime = x.Parent.ChangingTime;
				// Snapshot edits refresh two levels: the zone row and the project row.
				model.Parent.Parent.ChangingTime = x.Parent.Parent.ChangingTime;
			}
		}

		private static void Snapshot_DescriptionChangeRequested(object sender, EventArgs args)
		{
			if (sender is SnapshotDetailsViewModel model && model.Tag is SnapshotBase x)
			{
				x.Description = model.Description;
				x.MarkAsChanged(DateTime.UtcNow);
				model.ChangingTime = x.ChangingTime;
				model.Parent.ChangingTime = x.Parent.ChangingTime;
				model.Parent.Parent.ChangingTime = x.Parent.Parent.ChangingTime;
			}
		}

		private static void Snapshot_DuplicateRequested(object sender, EventArgs args)
		{
			if (sender is SnapshotDetailsViewModel source && source.Tag is SnapshotBase original)
			{
				SnapshotBase duplicate = original.Parent.CreateSnapshot(original, DocHelper.GetDuplicationPostfix());
				duplicate.MarkAsCompleted();
				// The cast to Snapshot throws if CreateSnapshot returns another SnapshotBase type.
				// Because sz and ss are omitted, the expanded state is computed without a target
				// and then forced on.
				SnapshotDetailsViewModel model = CreateSnapshot((Snapshot)duplicate, source.Parent);
				source.Parent.SnapshotDetailsViewModels.Add(model);
				source.Parent.ChangingTime = original.Parent.ChangingTime;
				source.Parent.Parent.ChangingTime = original.Parent.Parent.ChangingTime;
				model.IsExpanded = true;
				model.IsScrollingRequested = true;
			}
		}

		private static void Snapshot_DeleteRequested(object sender, EventArgs args)
		{
			if (sender is SnapshotDetailsViewModel source && source.Tag is SnapshotBase x)
			{
				// Same order as a zone delete: remove the data, remove the view model, refresh
				// both parent times, detach the handlers, then dispose.
				x.Parent.Snapshots.Remove(x);
				source.Parent.SnapshotDetailsViewModels.Remove(source);
				source.Parent.ChangingTime = x.Parent.ChangingTime;
				source.Parent.Parent.ChangingTime = x.Parent.Parent.ChangingTime;

				source.DeleteRequested -= Snapshot_DeleteRequested;
				source.DuplicateRequested -= Snapshot_DuplicateRequested;
				source.DescriptionChangeRequested -= Snapshot_DescriptionChangeRequested;
				source.NameChangeRequested -= Snapshot_NameChangeRequested;
				source.Dispose();
				x.Dispose();
			}
		}
	}
}
