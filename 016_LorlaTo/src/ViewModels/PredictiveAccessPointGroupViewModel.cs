using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Predictive <see cref="T:LorlaTo.ViewModels.AccessPointGroupViewModel"/>.
	/// </summary>
	public class PredictiveAccessPointGroupViewModel : TreeElementViewModel
	{
		#region IDisposable

		/// <summary>
		/// Is called when the object is to be destructed.
		/// </summary>
		/// <remarks>
		/// Destructs and cleans up the object.
		/// </remarks>
		public void Dispose()
		{
			// Dispose can be called more than once; the flag makes later calls do nothing.
			// Handlers are removed so the prototypes no longer keep this view model alive.
			if (!m_IsDisposed) {
				NameViewModel.Renamed -= NameViewModel_Renamed;
				if (m_Router != null) {
					m_Router.PropertyChanged -= Router_PropertyChanged;
					this.m_Router = null;
				}
				if (m_Group != null) {
					m_Group.PropertyChanged -= Group_PropertyChanged;
					this.m_Group = null;
				}
				this.m_Main = null;
				this.m_IsDisposed = true;
			}
		}

		#endregion

		#region Variables

		/// <summary>
		/// True if this object has been disposed, otherwise False.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// Main AP list.
		/// </summary>
		private PredictiveAccessPointListViewModel m_Main;

		/// <summary>
		/// Prototype router.
		/// </summary>
		private Router m_Router;

		/// <summary>
		/// Prototype group.
		/// </summary>
		private AccessPointGroup m_Group;

		/// <summary>
		/// True if is highlighted, otherwise false.
		/// </summary>
		private bool m_IsHighlighted;

		/// <summary>
		/// Unit name storage.
		/// </summary>
		private string m_UnitName;

		/// <summary>
		/// True if this element can be removed. Otherwise, false.
		/// </summary>
		private bool m_CanRemove;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PredictiveAccessPointGroupViewModel"/> class.
		/// </summary>
		/// <param name="main">Main AP list.</param>
		/// <param name="name">Name of the group.</param>
		/// <param name="items">Items.</param>
		/// <param name="comparer">Compares two <see cref="TreeElementViewModel"/> objects your own way.</param>
		public PredictiveAccessPointGroupViewModel(
			PredictiveAccessPointListViewModel main,
			string name,
			IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
			IComparer<TreeElementViewModel> comparer = null) :
			base(name, items, comparer)
		{
			// Validation runs after the base constructor has already received the name.
			if (main == null) { throw new ParameterException("main", main); }
			if (string.IsNullOrWhiteSpace(name)) { throw new ParameterException("name", name); }

			this.m_IsDisposed = false;

			this.m_Main = main;
			this.m_Group = null;
			this.m_Router = null;
			this.m_IsHighlighted = false;
			this.m_UnitName = string.Empty;
			this.m_CanRemove = false;

			// The name-only constructor does not enable renaming and subscribes to nothing.
			// RemoveCommand stays disabled until CanRemove is set.
			this.NameViewModel.HasToolTip = false;
			// Names are limited to 32 characters in every constructor.
			this.NameViewModel.MaxNameLength = 32;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PredictiveAccessPointGroupViewModel"/> class.
		/// </summary>
		/// <param name="main">Main AP list.</param>
		/// <param name="router">Router prototype.</param>
		/// <param name="items">Items.</param>
		/// <param name="comparer">Compares two <see cref="TreeElementViewModel"/> objects your own way.</param>
		public PredictiveAccessPointGroupViewModel(
			PredictiveAccessPointListViewModel main,
			Router router,
			IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
			IComparer<TreeElementViewModel> comparer = null) :
			base(router.Alias, items, comparer)
		{
			if (main == null) { throw new ParameterException("main", main); }
			if (router == null) { throw new ParameterException("router", router); }

			this.m_IsDisposed = false;

			this.m_Main = main;
			this.m_Group = null;
			this.m_Router = router;
			this.m_IsHighlighted = false;
			this.m_UnitName = string.Empty;
			this.m_CanRemove = true;

			this.NameViewModel.CanRename = true;
			this.NameViewModel.HasToolTip = false;
			this.NameViewModel.MaxNameLength = 32;

			// Subscriptions are made only once all fields are set, because the handlers read them.
			m_Router.PropertyChanged += Router_PropertyChanged;
			NameViewModel.Renamed += NameViewModel_Renamed;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PredictiveAccessPointGroupViewModel"/> class.
		/// </summary>
		/// <param name="main">Main AP list.</param>
		/// <param name="group">Group prototype.</param>
		/// <param name="items">Items.</param>
		/// <param name="comparer">Compares two <see cref="TreeElementViewModel"/> objects your own way.</param>
		public PredictiveAccessPointGroupViewModel(
			PredictiveAccessPointListViewModel main,
			AccessPointGroup group,
			IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
			IComparer<TreeElementViewModel> comparer = null) :
			base(group.Name, items, comparer)
		{
			if (main == null) { throw new ParameterException("main", main); }
			if (group == null) { throw new ParameterException("group", group); }

			this.m_IsDisposed = false;
			this.m_Main = main;
			this.m_Group = group;
			this.m_Router = null;
			this.m_IsHighlighted = false;
			this.m_UnitName = string.Empty;
			this.m_CanRemove = true;

			this.NameViewModel.CanRename = true;
			this.NameViewModel.HasToolTip = false;
			this.NameViewModel.MaxNameLength = 32;

			m_Group.PropertyChanged += Group_PropertyChanged;
			NameViewModel.Renamed += NameViewModel_Renamed;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the main AP list.
		/// </summary>
		public PredictiveAccessPointListViewModel Main {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_Main;
			}
		}

		/// <summary>
		/// Gets the router prototype.
		/// </summary>
		public Router RouterPrototype {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_Router;
			}
		}

		/// <summary>
		/// Gets the group prototype.
		/// </summary>
		public AccessPointGroup GroupPrototype {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_Group;
			}
		}

		/// <summary>
		/// True if the item is highlighted, otherwise false.
		/// </summary>
		public bool IsHighlighted {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_IsHighlighted;
			}
			set {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				if (m_IsHighlighted != value) {
					m_IsHighlighted = value;
					RaisePropertyChangedEvent("IsHighlighted");
				}
			}
		}

		/// <summary>
		/// Sets highlight state as this one.
		/// </summary>
		public ICommand SetHighlightStateCommand {
			get {
				// A new command object is built on each get, and it has no condition, so it is
				// always enabled.
				return Cmd.Create(
					new Cmd.Operation(
						delegate {
							if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
							m_Main.HighlightedElement = this;
						}),
					null);
			}
		}

		/// <summary>
		/// Toggles and sets highlight state as this one.
		/// </summary>
		public ICommand ToggleAndHighlightCommand {
			get {
				var operation = new Cmd.Operation(
					delegate {
						if (m_IsDisposed) {
							throw new ObjectDisposedException("Object was disposed.");
						}
						// Toggle runs before highlighting so the highlight is applied to the new
						// expanded state.
						ToggleCommand.Execute(null);
						SetHighlightStateCommand.Execute(null);
					});
				var condition = new Cmd.Condition(
					delegate {
						// The command is enabled only when the group has at least one child.
						return !m_IsDisposed &&
						       Items.Count() > 0;
					});

				return Cmd.Create(operation, condition);
			}
		}

		/// <summary>
		/// Unit name, for unit-based grouping.
		/// </summary>
		public string UnitName {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_UnitName;
			}
			set {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				// Null is rejected; use an empty string to clear the unit name.
				if (value == null) { throw new PropertyAssignmentException(value, "UnitName"); }
				if (m_UnitName != value) {
					m_UnitName = value;
					RaisePropertyChangedEvent("UnitName");
				}
			}
		}

		/// <summary>
		/// Removes a router.
		/// </summary>
		public ICommand RemoveCommand {
			get {
				var operation = new Cmd.Operation(
					delegate {
						if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
						// CanRemove is checked again at execution time because it may have changed
						// since the condition was evaluated.
						if (m_CanRemove) {
							OnRemoveRequested(EventArgs.Empty);
						}
					});
				var condition = new Cmd.Condition(
					delegate {
						return !m_IsDisposed &&
						       m_CanRemove;
					});

				return Cmd.Create(operation, condition);
			}
		}

		/// <summary>
		/// True if this element can be removed, otherwise false.
		/// </summary>
		public bool CanRemove {
			get {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				return m_CanRemove;
			}
			set {
				if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
				if (m_CanRemove != value) {
					m_CanRemove = value;
					RaisePropertyChangedEvent("CanRemove");
				}
			}
		}

		/// <summary>
		/// Copies the group name to the clipboard.
		/// </summary>
		public ICommand CopyGroupNameCommand {
			get {
				return Cmd.Create(
					new Cmd.Operation(
						delegate {
							if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
							try {
								// The second argument false means the text is not kept on the
								// clipboard after the application exits.
								Clipboard.SetDataObject(NameViewModel.Name, false);
							} catch (Exception ex) {
								// Clipboard access can fail while another process holds it; the
								// error is only logged and is not rethrown.
								Root.Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Error, ex, "Clipboard error.");
							}
						}),
					null);
			}
		}

		/// <summary>
		/// Moves all checked access points to this group.
		/// </summary>
		public ICommand MoveCheckedAccessPointsToThisGroupCommand {
			get {
				var operation = new Cmd.Operation(
					delegate {
						if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
						if (m_Main.RootElement != null) {
							var checkedBssids = new List<Core.Data.Mac>();
							// The root's children are cast to this type; a root item of another
							// type would throw InvalidCastException here.
							foreach (PredictiveAccessPointGroupViewModel groupViewModel in m_Main.RootElement.Items) {
								foreach (PredictiveAccessPointGroupElementViewModel accessPointViewModel in groupViewModel.Items) {
									if (accessPointViewModel.IsChecked.HasValue) {
										if (accessPointViewModel.IsChecked.Value) {
											// Access points already in this group are skipped, so
											// only entries from other groups are moved.
											if (groupViewModel != this) {
												checkedBssids.Add(accessPointViewModel.Prototype.Bssid);
											}
										}
									}
								}
							}
							// With no group prototype the null name is passed on; the handling of
							// that belongs to MoveToGroup.
							m_Main.MoveToGroup(checkedBssids, m_Group?.Name);
							// The tree is rebuilt after the move so the moved entries appear under
							// their new groups.
							m_Main.UpdateRootElement();
						}
					});
				var condition = new Cmd.Condition(
					delegate {
						bool returnValue = false;
						if (!m_IsDisposed && m_Main.RootElement != null) {
							foreach (PredictiveAccessPointGroupViewModel groupViewModel in m_Main.RootElement.Items) {
								foreach (PredictiveAccessPointGroupElementViewModel accessPointViewModel in groupViewModel.Items) {
									if (accessPointViewModel.IsChecked.HasValue) {
										if (accessPointViewModel.IsChecked.Value) {
											if (groupViewModel != this) {
												returnValue = true;
												// This break leaves only the inner loop; the outer
												// loop keeps scanning, but the result is already
												// true.
												break;
											}
										}
									}
								}
							}
						}
						return returnValue;
					});

				return Cmd.Create(operation, condition);
			}
		}

		/// <summary>
		/// Gets the SSID column text.
		/// </summary>
		public string Ssid { get; }

		/// <summary>
		/// Gets the BSSID column text.
		/// </summary>
		public string Bssid { get; }

		/// <summary>
		/// Gets the alias column text.
		/// </summary>
		public string Alias { get; }

		/// <summary>
		/// Gets the vendor column text.
		/// </summary>
		public string Vendor { get; }

		/// <summary>
		/// Gets the PHY types column text.
		/// </summary>
		public string PhyTypes { get; }

		/// <summary>
		/// Gets the security column text.
		/// </summary>
		public string Security { get; }

		/// <summary>
		/// Gets the channel info column text.
		/// </summary>
		public string ChannelInfo { get; }

		/// <summary>
		/// Gets the model column text.
		/// </summary>
		public string Model { get; }

		/// <summary>
		/// Gets the transmit power column text.
		/// </summary>
		public string TransmitPower { get; }

		#endregion

		#region Public events

		/// <summary>
		/// Is raised when removal of this element is requested.
		/// </summary>
		public event EventHandler RemoveRequested;

		#endregion

		#region Protected methods

		/// <summary>
		/// Raised when property on this instance has changed.
		/// </summary>
		/// <param name="args">Original event data.</param>
		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);
			// A tri-state group check (null) means mixed children and records nothing. A definite
			// state records one undo action for each child whose prototype differs.
			if (args.PropertyName == "IsChecked") {
				if (IsChecked.HasValue) {
					List<SnapshotActionDescription> actions = new List<SnapshotActionDescription>();
					foreach (TreeElementViewModel childElement in Items) {
						PredictiveAccessPointGroupElementViewModel viewModel = childElement as PredictiveAccessPointGroupElementViewModel;
						if (viewModel != null && viewModel.Prototype != null) {
							if (viewModel.Prototype.IsChecked != IsChecked.Value) {
								// The element type recorded is MeasuredAccessPoint, and the
								// prototype Id keys the undo action.
								SnapshotActionChangeProperty changeProperty = new SnapshotActionChangeProperty(viewModel.Prototype.Id, "IsChecked", viewModel.Prototype.IsChecked, IsChecked.Value, SnapshotActionChangeElementType.MeasuredAccessPoint);
								SnapshotActionDescription description = new SnapshotActionDescription(SnapshotActionType.ChangedProperty, changeProperty);
								actions.Add(description);
							}
						}
					}
					// Empty batches are not added, so a check change with nothing to apply leaves
					// the history untouched.
					if (actions.Count > 0) {
						this.m_Main.Snapshot.ActionHistory.AddActions(actions);
					}
				}
			}
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Raises OnRemoveRequested event.
		/// </summary>
		/// <param name="args">Original event arguments.</param>
		private void OnRemoveRequested(EventArgs args)
		{
			// The handler is read once, so a subscriber removed concurrently cannot cause a null
			// call.
			RemoveRequested?.Invoke(this, args);
		}

		/// <summary>
		/// Handles changed properties on router.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Original event data.</param>
		private void Router_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			Router router = sender as Router;
			if (router != null) {
				if (args.PropertyName == "Alias") {
					NameViewModel.Name = router.Alias;
				}
			}
		}

		/// <summary>
		/// Handles changed properties on group.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Original event data.</param>
		private void Group_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			AccessPointGroup group = sender as AccessPointGroup;
			if (group != null) {
				if (args.PropertyName == "Name") {
					NameViewModel.Name = group.Name;
				}
			}
		}

		/// <summary>
		/// Handles changed name.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Original event data.</param>
		private void NameViewModel_Renamed(object sender, EventArgs args)
		{
			// Dispatches on the current grouping type: Ungrouped edits the group prototype,
			// AlphabeticalBySsid edits the router prototype. Other grouping types leave the typed
			// name in place without touching any model.
			var snapshotActionChangeProperty = sender as RenamableViewModel;
			if (snapshotActionChangeProperty != null) {
				// In this branch m_Group is dereferenced without a check, so it relies on the
				// group constructor having been used.
				if (m_Main.AccessPointGroupingTypeCurrent == AccessPointGroupingType.Ungrouped) {
					string legalStr = Naming.GetLegalFrom(snapshotActionChangeProperty.Name);
					// An illegal name is replaced by its legal form, which raises Renamed again;
					// the second pass then handles the cleaned name.
					if (legalStr != snapshotActionChangeProperty.Name) {
						snapshotActionChangeProperty.Name = legalStr;
					} else {
						// A blank name is reverted to the current group name, so an empty edit
						// never reaches the model.
						if (string.IsNullOrWhiteSpace(snapshotActionChangeProperty.Name)) {
							snapshotActionChangeProperty.Name = m_Group.Name;
						} else {
							if (snapshotActionChangeProperty.Name != m_Group.Name) {
								// Every other group's name plus the Ungrouped label are the taken
								// names; this group maps to null, so keeping its own name is no
								// clash.
								string revised = Naming.Revise(snapshotActionChangeProperty.Name,
									m_Group.Parent.AccessPointGroups.Select(o => o != m_Group ? o.Name : null).Append(Doc.Ungrouped));
								// A different result means the typed name clashed. The user
								// confirms the suggested name or the edit is reverted.
								if (revised != snapshotActionChangeProperty.Name) {
									if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revised)) ==
									    DgBoxButtonResult.Accept) {
										// Writing the group name raises Group_PropertyChanged,
										// which pushes the name back into NameViewModel. If the
										// revised name already equals the group name no change
										// event follows, so the view model is set directly.
										if (m_Group.Name != revised) {
											this.m_Group.Name = revised;
											// The change time is recorded in UTC.
											this.m_Group.MarkAsChanged(DateTime.UtcNow);
										} else {
											snapshotActionChangeProperty.Name = revised;
										}
									} else {
										snapshotActionChangeProperty.Name = m_Group.Name;
									}
								} else {
									m_Group.Name = snapshotActionChangeProperty.Name;
									m_Group.MarkAsChanged(DateTime.UtcNow);
								}
							}
						}
					}
				} else if (m_Main.AccessPointGroupingTypeCurrent == AccessPointGroupingType.AlphabeticalBySsid) {
					string legalStr = Naming.GetLegalFrom(snapshotActionChangeProperty.Name);
					if (legalStr != snapshotActionChangeProperty.Name) {
						snapshotActionChangeProperty.Name = legalStr;
					} else {
						if (string.IsNullOrWhiteSpace(snapshotActionChangeProperty.Name)) {
							// In this branch m_Router is dereferenced without a check, so it
							// relies on the router constructor having been used.
							snapshotActionChangeProperty.Name = m_Router.Alias;
						} else {
							if (snapshotActionChangeProperty.Name != m_Router.Alias) {
								// Sibling router aliases are the taken names; this router maps to
								// null so its own alias does not count as a clash.
								string revised = Naming.Revise(snapshotActionChangeProperty.Name,
									m_Router.Parent.Routers.Select(o => o != m_Router ? o.Alias : null));
								if (revised != snapshotActionChangeProperty.Name) {
									if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revised)) ==
									    DgBoxButtonResult.Accept) {
										if (revised != m_Router.Alias) {
											// The alias is changed through the action history, so
											// the rename can be undone, and the router's Alias
											// change event updates the displayed name.
											SnapshotActionChangeProperty cp = new SnapshotActionChangeProperty(m_Router.Id, "Alias", m_Router.Alias, revised, SnapshotActionChangeElementType.Router);
											this.m_Router.Parent.ActionHistory.ChangeProperty(cp);
										} else {
											snapshotActionChangeProperty.Name = revised;
										}
									} else {
										snapshotActionChangeProperty.Name = m_Router.Alias;
									}
								} else {
									// Here revised equals the typed name, so the typed alias is
									// recorded unchanged.
									SnapshotActionChangeProperty cp = new SnapshotActionChangeProperty(m_Router.Id, "Alias", m_Router.Alias, revised, SnapshotActionChangeElementType.Router);
									this.m_Router.Parent.ActionHistory.ChangeProperty(cp);
								}
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
