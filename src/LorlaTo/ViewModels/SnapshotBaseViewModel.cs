using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using System;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Base implementation that defines common properties of measuring point and interpolation ViewModel.
    /// </summary>
    public abstract class SnapshotBaseViewModel : ViewModel, IDisposable
    {
        #region Fields.

        /// <summary>
        /// Still valid or not.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The parent.
        /// </summary>
        private readonly ZoneBaseViewModel m_Parent;

        /// <summary>
        /// The prototype.
        /// </summary>
        private readonly SnapshotBase m_Prototype;

        /// <summary>
        /// The <see cref="m_NameViewModel"/> instance.
        /// </summary>
        private readonly RenamableViewModel m_NameViewModel;

        /// <summary>
        /// Snapshot icon.
        /// </summary>
        private Icon m_Icon;

        /// <summary>
        /// The <see cref="m_ZoomSelectorViewModel"/> instance.
        /// </summary>
        private readonly ZoomSelectorViewModel m_ZoomSelectorViewModel;

        #endregion

        #region Properties.

        /// <summary>
        /// Gets the type of the scope.
        /// </summary>
        public abstract AppearanceType AppearanceTypeCurrent { get; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public ZoneBaseViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets the prototype.
        /// </summary>
        public SnapshotBase Prototype
        {
            get { return m_Prototype; }
        }

        /// <summary>
        /// Gets the <see cref="m_NameViewModel"/> instance.
        /// </summary>
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        /// <summary>
        /// Gets or sets the snapshot icon.
        /// </summary>
        public Icon Icon
        {
            get { return m_Icon; }

            set
            {
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChangedEvent("Icon");
                }
            }
        }

        /// <summary>
        /// Gets whether the snapshot is current or not.
        /// </summary>
        public bool IsSnapshotCurrent
        {
            get { return m_Prototype.IsCurrent; }
        }

        #endregion

        #region Commands.

        /// <summary>
        /// Gets the command that sets the snapshot as current.
        /// </summary>
        public ICommand SetSnapshotCurrentCommand
        {
            get
            {
                var commandOperation = new Operation(() =>
                {
                    // The check is repeated inside the operation because the command could run
                    // after disposal or after the snapshot has already become current.
                    if (!m_IsDisposed && m_Parent.SnapshotCurrent != this)
                    {
                        m_Parent.SnapshotCurrent = this;
                    }
                });

                var commandCondition = new Condition(() => !m_IsDisposed && m_Parent.SnapshotCurrent != this);
                return Cmd.Create(commandOperation, commandCondition);
            }
        }

        /// <summary>
        /// Gets the command to rename the snapshot.
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                var commandOperation = new Operation(() =>
                {
                    if (!m_IsDisposed)
                    {
                        var viewModel = new EditNameViewModel(
                            Doc.Caption_Default, Doc.Text_NameProperty, Doc.TextBox_SnapshotName, m_Prototype.Name, Naming.Rule.Snapshot)
                        {
                            Message = Doc.Caption_RenameSnapshot
                        };

                        // The name is only applied when the dialog is confirmed; it then goes
                        // through NameViewModel_Renamed for validation.
                        if (App.Navigator.Dialog<EditNameWindow>(viewModel))
                        {
                            NameViewModel.Name = viewModel.Value;
                        }
                    }
                });

                var commandCondition = new Condition(() => !m_IsDisposed);
                return Cmd.Create(commandOperation, commandCondition);
            }
        }
        
        /// <summary>
        /// Gets the command to duplicate the snapshot.
        /// </summary>
        public ICommand DuplicateCommand
        {
            get
            {
                var commandOperation = new Operation(() =>
                {
                    if (!m_IsDisposed)
                    {
                        // Any active cutting is interrupted first, and the feature check is given
                        // the count the zone would have after adding one snapshot.
                        if (m_Parent.CuttingViewModel.InterruptIfEnabled()
                            && App.Features.SnapshotCreation(true, AppearanceTypeCurrent, m_Prototype.Parent.Parent.IsSample, m_Prototype.Parent.Snapshots.Count + 1))
                        {
                            var snapshot = m_Prototype.Parent.CreateSnapshot(m_Prototype, DocHelper.GetDuplicationPostfix());
                            // The copy is marked completed before being added and made current.
                            snapshot.MarkAsCompleted();
                            m_Prototype.Parent.Snapshots.Add(snapshot);
                            m_Prototype.Parent.SnapshotCurrent = snapshot;
                        }
                    }
                });

                var commandCondition = new Condition(() => !m_IsDisposed);
                return Cmd.Create(commandOperation, commandCondition);
            }
        }

        /// <summary>
        /// Gets the command to remove the snapshot.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                var commandOperation = new Operation(() =>
                {
                    // The last snapshot of a zone can never be deleted; at least two must exist.
                    if (!m_IsDisposed && 1 < m_Prototype.Parent.Snapshots.Count && m_Parent.CuttingViewModel.InterruptIfEnabled())
                    {
                        if (DgBoxButtonResult.OK == App.Navigator.Alert(DgBox.GetDeleteSnapshotPromptViewModel(m_Prototype.Name)))
                        {
                            // The snapshot is removed from its zone before disposing, so the zone
                            // no longer refers to a disposed prototype.
                            m_Prototype.Parent.Snapshots.Remove(m_Prototype);

                            // This view model is disposed before the prototype so that its event
                            // handlers are detached first.
                            Dispose();
                            m_Prototype.Dispose();
                        }
                    }
                });

                var commandCondition = new Condition(() => !m_IsDisposed && 1 < m_Prototype.Parent.Snapshots.Count);
                return Cmd.Create(commandOperation, commandCondition);
            }
        }

        /// <summary>
        /// Gets the command to call a details view for this measuring point.
        /// </summary>
        public abstract ICommand OpenDetailsCommand { get; }

        /// <summary>
        /// Gets the command to edit this measuring point.
        /// </summary>
        public abstract ICommand EditCommand { get; }

        #endregion

        /// <summary>
        /// Gets the command to edit zoom settings for snapshot.
        /// </summary>
        public ZoomSelectorViewModel ZoomSelectorViewModel
        {
            get { return m_ZoomSelectorViewModel; }
        }

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotBaseViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent ViewModel instance.</param>
        /// <param name="prototype">The target instance.</param>
        /// <exception cref="ParameterException">If <paramref name="parent"/> is null.</exception>
        /// <exception cref="ParameterException">If <paramref name="prototype"/> is null.</exception>
        protected SnapshotBaseViewModel(ZoneBaseViewModel parent, SnapshotBase prototype)
        {
            if (parent == null)
            {
               throw new ParameterException("parent", parent);
            }

            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Prototype = prototype;
            m_NameViewModel = new RenamableViewModel(prototype.Name);
            m_NameViewModel.CanRename = true;
            // Names shown in the rename box are limited to 32 characters.
            m_NameViewModel.MaxNameLength = 32;
            m_Icon = null;
            m_ZoomSelectorViewModel = new ZoomSelectorViewModel(null);

            // These subscriptions keep the view model alive with the prototype; Dispose removes
            // them.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }

        #endregion

        /// <summary>
        /// Makes disposition of used resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Guarded so a second Dispose call does nothing.
            if (!m_IsDisposed)
            {
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        #region Private zone.

        /// <summary>
        /// Actions on property changed in the prototype.
        /// </summary>
        /// <param name="sender">The object initiated the event.</param>
        /// <param name="args">The event arguments.</param>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var source = sender as SnapshotBase;
            if (source != null)
            {
                switch (args.PropertyName)
                {
                    case "IsCurrent":
                        {
                            RaisePropertyChangedEvent("IsSnapshotCurrent");
                            break;
                        }

                    case "Name":
                        {
                            // Pushes external renames into the name view model; the Renamed
                            // handler then finds the name unchanged and does nothing.
                            NameViewModel.Name = source.Name;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Actions when renamed.
        /// </summary>
        /// <param name="sender">The object initiated the event.</param>
        /// <param name="args">The event arguments.</param>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var target = sender as RenamableViewModel;
            if (target != null)
            {
                // Checking for illegal characters...
                var revisedName = Naming.GetLegalFrom(target.Name, Naming.Rule.Snapshot);
                // Illegal characters are stripped and the cleaned name is written back, which
                // raises Renamed again for the remaining checks.
                if (!Naming.IsEquals(target.Name, revisedName))
                {
                    target.Name = revisedName;
                }
                else if (string.IsNullOrWhiteSpace(target.Name))
                {
                    // A blank name is rejected by restoring the prototype's current name.
                    target.Name = m_Prototype.Name;
                }
                else
                {
                    // Checking for existence...
                    revisedName = Naming.Revise(target.Name, m_Prototype.NameScope.GetIllegalStrings(m_Prototype), true, null, false, Naming.Rule.Snapshot);
                    // The name clashes with another in the scope; the user can accept the
                    // suggested unique name or keep the old one.
                    if (!Naming.IsEquals(target.Name, revisedName))
                    {
                        if (DgBoxButtonResult.OK == App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)))
                        {
                            target.Name = revisedName;
                        }
                        else
                        {
                            target.Name = m_Prototype.Name;
                        }
                    }
                    else
                    {
                        // Corrected and set.
                        if (!Naming.IsEquals(m_Prototype.Name, revisedName))
                        {
                            m_Prototype.Name = revisedName;
                            // Only a real change is stored and stamped with the UTC time.
                            m_Prototype.MarkAsChanged(DateTime.UtcNow);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
