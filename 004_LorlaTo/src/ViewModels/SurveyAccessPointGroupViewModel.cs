/*
 * View model for one group node in the survey access-point tree; its children are
 * SurveyAccessPointGroupElementViewModel leaves. One constructor builds a fixed, non-removable
 * group from a plain name, and the other binds to an AccessPointGroup model so the group can be
 * renamed and removed. Renames flow both ways: Group_PropertyChanged copies model names into
 * NameViewModel, and NameViewModel_PropertyChanged validates edits and writes them to the model.
 * Removal is not done here; it is signalled through RemoveRequested. Dispose detaches handlers and
 * disposes every child element.
 */
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
	public class SurveyAccessPointGroupViewModel : TreeElementViewModel, IDisposable
	{
		public event EventHandler RemoveRequested;

		public SurveyAccessPointListViewModel Main
		{
			get { return m_Main; }
		}
		public bool IsHighlighted
		{
			get { return m_IsHighlighted; }
			set
			{
				if (m_IsHighlighted != value)
				{
					m_IsHighlighted = value;
					RaisePropertyChangedEvent("IsHighlighted");
				}
			}
		}

		public ICommand SetHighlightStateCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							// The owning list receives this group as its highlighted element.
							m_Main.HighlightedElement = this;
						}
					);
			}
		}

		public ICommand ToggleAndHighlightCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							ToggleCommand.Execute(null);
							SetHighlightStateCommand.Execute(null);
						}
					);
			}
		}

		public string UnitName
		{
			get { return m_UnitName; }
			set
			{
				if (value == null)
				{
					// Null is rejected, and the constructors start the unit name as an empty
					// string.
					throw new PropertyAssignmentException(value, "UnitName");
				}

				if (m_UnitName != value)
				{
					m_UnitName = value;
					RaisePropertyChangedEvent("UnitName");
				}
			}
		}

		public ICommand CopyGroupNameCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							try
							{
								Clipboard.SetDataObject(NameViewModel.Name, false);
							}
							catch (Exception exception)
							{
								Root.Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Normal, exception, "Clipboard error.");
							}
						}
					);
			}
		}

		public ICommand RemoveCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							// The guard is repeated inside the action because Execute can be
							// called without checking CanExecute first.
							if (m_CanRemove)
							{
								OnRemoveRequested(EventArgs.Empty);
							}
						},
						() => m_CanRemove
					);
			}
		}

		public bool CanRemove
		{
			get
			{
				return m_CanRemove;
			}
			set
			{
				if (m_CanRemove != value)
				{
					m_CanRemove = value;
					RaisePropertyChangedEvent("CanRemove");
				}
			}
		}

		public ICommand MoveCheckedAccessPointsToThisGroupCommand
		{
			get
			{
				Cmd.Operation operation = new Cmd.Operation
					(
						() =>
						{
							// Checked BSSIDs are gathered from every group, including this one.
							// The casts assume that root items are groups and that their items are
							// access-point elements.
							List<Mac> bssids = new List<Mac>(m_Main.Snapshot.AccessPointDescriptions.Count);
							foreach (SurveyAccessPointGroupViewModel ap in m_Main.RootElement.Items)
							{
								foreach (TreeElementViewModel et in ap.Items)
								{
									SurveyAccessPointGroupElementViewModel ap2 = (SurveyAccessPointGroupElementViewModel)et;
									if (ap2.IsChecked.HasValue)
									{
										if (ap2.IsChecked.Value)
										{
											bssids.Add(ap2.Prototype.Bssid);
										}
									}
								}
							}

							// A group built from a plain name has no model, so the target group
							// name passed on is null.
							m_Main.MoveToGroup(bssids, m_Group?.Name);
							m_Main.UpdateRootElement();
						}
					);
				Cmd.Condition condition = new Cmd.Condition
					(
						() =>
						{
							bool result = false;
							// The command is enabled only when a group other than this one holds
							// at least one checked element.
							if (m_Main?.RootElement != null)
							{
								foreach (SurveyAccessPointGroupViewModel ap in m_Main.RootElement.Items)
								{
									if (ap != this)
									{
										foreach (TreeElementViewModel et in ap.Items)
										{
											SurveyAccessPointGroupElementViewModel ap2 = (SurveyAccessPointGroupElementViewModel)et;
											if (ap2.IsChecked.HasValue)
											{
												if (ap2.IsChecked.Value)
												{
													result = true;
													break;
												}
											}
										}
									}
								}
							}
							return result;
						}
					);
				return Cmd.Create(operation, condition);
			}
		}

		public SurveyAccessPointGroupViewModel(SurveyAccessPointListViewModel main, string name, IEnumerable<SurveyAccessPointGroupElementViewModel> items, IComparer<TreeElementViewModel> comparer = null) : base(name, items, comparer)
		{
			if (main == null)
			{
				throw new ParameterException("main", main);
			}

			m_IsDisposed = false;

			m_Main = main;
			// Without a model this group stays non-removable and non-renameable, and no rename
			// handlers are attached.
			m_Group = null;
			m_IsHighlighted = false;
			m_UnitName = string.Empty;
			m_CanRemove = false;

			NameViewModel.HasToolTip = false;
		}

		public SurveyAccessPointGroupViewModel(SurveyAccessPointListViewModel main, AccessPointGroup group, IEnumerable<SurveyAccessPointGroupElementViewModel> items, IComparer<TreeElementViewModel> comparer = null) : base(group.Name, items, comparer)
		{
			if (main == null)
			{
				throw new ParameterException("main", main);
			}
			if (group == null)
			{
				throw new ParameterException("group", group);
			}

			m_IsDisposed = false;

			m_Main = main;
			m_Group = group;
			m_IsHighlighted = false;
			m_UnitName = string.Empty;
			m_CanRemove = true;

			NameViewModel.CanRename = true;
			NameViewModel.HasToolTip = false;

			// Both handlers are attached only in this constructor, so
			// NameViewModel_PropertyChanged always runs with a non-null m_Group.
			m_Group.PropertyChanged += Group_PropertyChanged;

			NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;
		}

		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;

				NameViewModel.PropertyChanged -= NameViewModel_PropertyChanged;

				if (m_Group != null)
				{
					m_Group.PropertyChanged -= Group_PropertyChanged;
					m_Group = null;
				}
				m_Main = null;

				// Children are disposed as well, which detaches their own subscriptions.
				foreach (IDisposable d in Items)
				{
					d.Dispose();
				}
			}
		}

		protected override bool CanSetCheckState(bool state)
		{
			if (state)
			{
				// Checking the group checks every child whose state is false. For example, with 3
				// BSSIDs checked overall and 2 unchecked children here, the gate is asked about 5.
				// Children in a null state are not counted.
				bool isSample = m_Main.Snapshot?.Parent.Parent.IsSample ?? false;
				return Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointCheck(isSample, m_Main.Snapshot.CheckedBssids.Count + Items.Count(o => o.IsChecked.HasValue && !o.IsChecked.Value)));
			}
			else
			{
				return true;
			}
		}

		public void UpdateTreeViewElementAvailability()
		{
			// A group with no enabled child, or no children at all, is disabled.
			IsEnabled = Items.Any(o => o.IsEnabled);
		}

		private void OnRemoveRequested(EventArgs args)
		{
			RemoveRequested?.Invoke(this, args);
		}

		private void Group_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			AccessPointGroup group = sender as AccessPointGroup;

			if (group != null)
			{
				if (args.PropertyName == "Name")
				{
					// A rename made on the model is mirrored into the editable name. The edit
					// handler then finds the name equal to the model's name and changes nothing
					// more.
					NameViewModel.Name = group.Name;
				}
			}
		}

		private void NameViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			var nameViewModel = sender as AppEditableNameViewModel;

			if (nameViewModel != null)
			{
				if (args.PropertyName == "Name")
				{
					// The name is first normalized and capped at 32 characters. If that changes
					// it, the reassignment fires Name again and the nested call carries on the
					// checks, so this call returns.
					string name = Core.Data.Helpers.GetValidName(Core.Data.Helpers.EntityType.AccessPointGroup, nameViewModel.Name, 32);
					if (name != nameViewModel.Name)
					{
						nameViewModel.Name = name;
						return;
					}

					// A blank name reverts to the model's current name.
					if (string.IsNullOrWhiteSpace(nameViewModel.Name))
					{
						nameViewModel.Name = m_Group.Name;
						return;
					}

					if (nameViewModel.Name != m_Group.Name)
					{
						// The group's own name is swapped for null so it does not clash with
						// itself. The default Ungrouped name is added so that no custom group can
						// take it.
						IEnumerable<string> names = m_Group.Parent.AccessPointGroups.Select(o => (o != m_Group) ? o.Name : null).Append(Resources.Strings.Doc.App_AccessPointGroupDefaultName_Ungrouped);
						string revisedName = Core.Data.Helpers.GetRevisedName(nameViewModel.Name, names, true, null, false, 32);

						if (revisedName != nameViewModel.Name)
						{
							// On a clash the user is offered the revised unique name. OK applies
							// it and anything else reverts to the model's name.
							if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.Ok)
							{
								// When the model already holds the revised name, assigning it to
								// the model would not change anything, so the view model is set
								// directly instead.
								if (m_Group.Name != revisedName)
								{
									m_Group.Name = revisedName;
								}
								else
								{
									NameViewModel.Name = revisedName;
								}
								return;
							}
							else
							{
								nameViewModel.Name = m_Group.Name;
								return;
							}
						}

						m_Group.Name = nameViewModel.Name;
					}
				}
			}
		}

		private bool m_IsDisposed;

		private SurveyAccessPointListViewModel m_Main;
		private AccessPointGroup m_Group;
		private bool m_IsHighlighted;
		private string m_UnitName;
		private bool m_CanRemove;
	}
}
