/*
 * Wraps a survey Zone for the UI, mirroring its snapshots as SnapshotViewModel items and exposing
 * commands that create, merge and manage snapshots and edit the zone's cutting. The constructor
 * builds that mirror from the zone and subscribes to its PropertyChanged and Snapshots.Changed
 * events. After that, those two handlers keep Map, Snapshots and SnapshotCurrent in step with the
 * zone. The commands change only the Zone, and the view-model side follows through the handlers.
 * Dispose unsubscribes, disposes the snapshot view models and sets m_IsDisposed, which the
 * snapshot and details commands check before acting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Threading;
using BaseFramework.Controls;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    public class ZoneViewModel : ZoneBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Set only at the end of Dispose; commands test it in both their execute and can-execute
        /// delegates, so they go inert after teardown.
        /// </summary>
        bool m_IsDisposed = false;

        System.Windows.Media.Imaging.BitmapSource m_Map;
        readonly ObservableCollection<SnapshotViewModel> m_Snapshots;

        #endregion Fields

        #region Properties

        #region Parent

        /// <summary>
        /// Hides the base property with a downcast; it yields null if the base parent is not a
        /// ProjectViewModel.
        /// </summary>
        public new ProjectViewModel Parent
        {
            get { return base.Parent as ProjectViewModel; }
        }

        #endregion Parent

        #region Prototype

        public new Zone Prototype
        {
            get { return base.Prototype as Zone; }
        }

        #endregion Prototype

        #region AppearanceTypeCurrent

        /// <summary>
        /// Fixed to Common; this value is passed to the feature checks in CreateSnapshotCommand and
        /// MergeSnapshotsCommand.
        /// </summary>
        public override AppearanceType AppearanceTypeCurrent
        {
            get { return AppearanceType.Common; }
        }

        #endregion AppearanceTypeCurrent

        #region EditCommand

        /// <summary>
        /// Editing is not offered at zone level, so this returns Cmd.EmptyDisabled instead of a
        /// zone-specific command.
        /// </summary>
        public override ICommand EditCommand
        {
            get { return Cmd.EmptyDisabled; }
        }

        #endregion EditCommand

        #region OpenDetailsCommand

        /// <summary>
        /// Each read builds a new command; executing it opens the project details window on the
        /// Predictions tab for this zone's name.
        /// </summary>
        public override ICommand OpenDetailsCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            SurveyProjectDetailsHelper.OpenWindowFor(Prototype.Parent, ProjectDetailsTabType.Predictions, Prototype.Name);
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        #endregion OpenDetailsCommand

        #region SnapshotCurrent

        public new SnapshotViewModel SnapshotCurrent
        {
            get { return base.SnapshotCurrent as SnapshotViewModel; }
            set { base.SnapshotCurrent = value; }
        }

        /// <summary>
        /// Rebuilt on every read: all snapshot view models first, then a separator, then the
        /// create, merge and manage items. Snapshots_Changed raises a change for this name so
        /// bindings re-read it.
        /// </summary>
        public override IEnumerable<ViewModel> SnapshotSelectorItems
        {
            get
            {
                var Result = new List<ViewModel>();

                Result.AddRange(m_Snapshots);
                Result.Add(new MenuSeparatorViewModel());
                Result.Add(new MenuItemViewModel(LorlaTo.Resources.Strings.Doc.MenuItem_CreateSnapshot, CreateSnapshotCommand));
                Result.Add(new MenuItemViewModel(LorlaTo.Resources.Strings.Doc.Survey_MenuItem_MergeSnapshots, MergeSnapshotsCommand));
                Result.Add(new MenuItemViewModel(LorlaTo.Resources.Strings.Doc.App_MenuItem_ManageSnapshots, ManageSnapshotsCommand));

                return Result;
            }
        }

        #endregion SnapshotCurrent

        #region EditCuttingCommand

        /// <summary>
        /// The command can run only while the cutting editor is off, and running it turns the
        /// editor on, so it disables itself until IsEnabled is cleared elsewhere.
        /// </summary>
        public override ICommand EditCuttingCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // Requires a current snapshot whose surveying tool element is a
                        // MapViewCommonElement; the direct cast throws otherwise.
                        CuttingViewModel.CuttingTool.TargetElement = 
                            (MapViewCommonElement)SnapshotCurrent.SurveyingViewModel.Tool.SurveyElement;

                        // An empty cutting starts the tool in Show mode; an existing cutting
                        // starts it in Hide mode.
                        CuttingViewModel.CuttingToolTypeCurrent = 
                            Prototype.Cutting.IsEmpty()
                            ? CuttingToolType.Show
                            : CuttingToolType.Hide;

                        CuttingViewModel.IsEnabled = true;
                    },
                    () => !CuttingViewModel.IsEnabled);
            }
        }

        #endregion EditCuttingCommand

        #region Map

        public System.Windows.Media.Imaging.BitmapSource Map
        {
            get { return m_Map; }
            // The setter is private; it is driven by the zone's "Map" notification and raises a
            // change only when the reference differs.
            private set
            {
                if (m_Map != value)
                {
                    m_Map = value;
                    RaisePropertyChangedEvent("Map");
                }
            }
        }

        #endregion Map

        #region Snapshots

        public ObservableCollection<SnapshotViewModel> Snapshots
        {
            get { return m_Snapshots; }
        }

        #endregion Snapshots

        #region CreateSnapshotCommand

        /// <summary>
        /// Creates new snapshot from projects currenth state and sets it as <see cref="ZoneBase.SnapshotCurrent">current</see>.
        /// </summary>
        public ICommand CreateSnapshotCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // Short-circuit order matters: the cutting editor must be interrupted
                        // successfully before the feature check runs. The count passed is the
                        // number the new snapshot will have; with 3 snapshots, 4 is passed.
                        if (!m_IsDisposed &&
                           CuttingViewModel.InterruptIfEnabled() &&
                           Root.Default.Features.SnapshotCreation(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, Prototype.Snapshots.Count + 1))
                        {
                            // Analytics are recorded only for non-sample projects.
                            if (!Prototype.Parent.IsSample)
                                Root.Default.Analytics.SnapshotCreation();

                            // The default name uses the same next number, so 2 existing snapshots
                            // give the name for 3.
                            var New = (Snapshot)Prototype.CreateSnapshot(LorlaTo.Resources.Strings.DocHelper.GetDefaultSnapshotName(Prototype.Snapshots.Count + 1));
                            New.MarkAsCompleted();
                            // The matching view model is picked up in Prototype_PropertyChanged on
                            // the "SnapshotCurrent" notification, not here.
                            Prototype.SnapshotCurrent = New;
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        #endregion CreateSnapshotCommand

        #region MergeSnapshotsCommand

        public ICommand MergeSnapshotsCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed && Root.Default.Features.SnapshotCombination(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, Prototype.Snapshots.Count + 1))
                        {

                            // Each dialog row carries the source Snapshot as its last argument so
                            // that the selected rows can be mapped back to snapshots after the
                            // dialog closes.
                            var Prm = new SnapshotCombinationViewModel(
                                Prototype.Snapshots.Cast<Snapshot>().
                                Select(o => new SnapshotCombinationElementViewModel(o.Name, o.IsCalculable, o.IsMerged, o)));

                            // Only a true dialog result builds the merged snapshot; otherwise the
                            // zone is left unchanged.
                            if (Root.Default.Router.OpenDialogWindow<Views.SnapshotCombinationWindow>(Prm))
                            {
                                // Only rows that are both enabled and selected are merged; each
                                // Tag is cast back to Snapshot.
                                var Element = new Snapshot(Prototype,
                                    Prm.Elements.
                                    Where(o => o.IsEnabled && o.IsSelected).
                                    Select(o => (Snapshot)o.Tag).
                                    ToArray());
                                Element.Name = Prm.Name;

                                Element.MarkAsCompleted();
                                // Adding before making the snapshot current lets Snapshots_Changed
                                // create its view model first, so the lookup in
                                // Prototype_PropertyChanged can find it.
                                Prototype.Snapshots.Add(Element);
                                Prototype.SnapshotCurrent = Element;
                            }
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        #endregion MergeSnapshotsCommand

        #region ManageSnapshotsCommand

        public ICommand ManageSnapshotsCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Requires a current snapshot, since its name is read to preselect it
                            // in the Snapshots tab.
                            SurveyProjectDetailsHelper.OpenWindowFor(Prototype.Parent, ProjectDetailsTabType.Snapshots, Prototype.Name, Prototype.SnapshotCurrent.Name);
                        }
                    },
                    () => !m_IsDisposed);
            }
        }

        #endregion ManageSnapshotsCommand

        #endregion Properties

        #region Construction

        public ZoneViewModel(ProjectViewModel parent, Zone prototype) : base(parent, prototype)
        {
            // Assigned to the field directly, so no change notification fires during construction.
            m_Map = Prototype.Map.Image;
            m_Snapshots = new ObservableCollection<SnapshotViewModel>();
            foreach (Snapshot i in Prototype.Snapshots)
            {
                var ItemVM = new SnapshotViewModel(this, i);
                m_Snapshots.Add(ItemVM);

                // Reference equality picks the view model of the zone's current snapshot.
                if (i == Prototype.SnapshotCurrent)
                    SnapshotCurrent = ItemVM;
            }

            // Subscribed only after the mirror is built; both handlers are removed in Dispose,
            // otherwise the zone would keep this view model reachable.
            Prototype.PropertyChanged += Prototype_PropertyChanged;
            Prototype.Snapshots.Changed += Snapshots_Changed;

            UpdateIcon();
        }

        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                Prototype.Snapshots.Changed -= Snapshots_Changed;
                Prototype.PropertyChanged -= Prototype_PropertyChanged;

                // Iterates backwards so that RemoveAt leaves the remaining indexes valid; each
                // item is disposed before it is removed.
                for (var k = m_Snapshots.Count - 1; 0 <= k; k--)
                {
                    m_Snapshots[k].Dispose();
                    m_Snapshots.RemoveAt(k);
                }
                m_IsDisposed = true;
            }

            // Runs outside the guard, so it executes on every call to Dispose.
            base.Dispose();
        }

        #endregion Construction

        #region Auxiliary

        void UpdateIcon()
        {
            // TryFindResource returns null for a missing key, which leaves Icon null instead of
            // throwing.
            Icon = (Icon)System.Windows.Application.Current.TryFindResource("SurveyZoneIconKey");
        }

        /// <summary>
        /// Ignores senders that are not a Zone and property names other than "Map" and
        /// "SnapshotCurrent".
        /// </summary>
        void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var Project = sender as Zone;
            if (Project != null)
            {
                switch (args.PropertyName)
                {
                    case "Map":
                        this.Map = Project.Map.Image;
                        break;
                    case "SnapshotCurrent":
                        // FirstOrDefault gives null when no view model wraps the new current
                        // snapshot.
                        SnapshotCurrent = m_Snapshots.FirstOrDefault(x => x.Prototype == Project.SnapshotCurrent);
                        // A change of current snapshot also makes the parent refresh whether the
                        // Networks tab is available and refresh its hint parameters.
                        Parent.UpdateIsNetworksTabAvailable();
                        Parent.UpdateHintParameters();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles only the first new or old element of each event; other change types and other
        /// sender types are ignored.
        /// </summary>
        void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
        {
            var Source = sender as BaseFramework.Core.Modeling.Hierarchical.NotifyingList<SnapshotBase, ZoneBase>;
            if (Source != null)
            {
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        // New view models are appended, so the order of the mirror follows arrival
                        // order.
                        var Element = new SnapshotViewModel(this, args.NewElements[0].Element as Snapshot);
                        m_Snapshots.Add(Element);

                        if (args.NewElements[0].Element == Prototype.SnapshotCurrent)
                            SnapshotCurrent = Element;

                        RaisePropertyChangedEvent("SnapshotSelectorItems");
                        break;
                    case NotifyingCollectionChangeType.Remove:
                    case NotifyingCollectionChangeType.Replace:
                        // The old view model is found by the snapshot it wraps; if none matches,
                        // nothing is removed.
                        var OldElement = m_Snapshots.FirstOrDefault(x => x.Prototype == args.OldElements[0].Element);

                        if (OldElement!=null)
                            m_Snapshots.Remove(OldElement);

                        // A Replace appends the new view model at the end rather than at the old
                        // position. A Remove that empties the list clears SnapshotCurrent: with
                        // one snapshot left, removing it sets SnapshotCurrent to null.
                        if (args.Type == NotifyingCollectionChangeType.Replace)
                        {
                            var NewElement = new SnapshotViewModel(this, args.NewElements[0].Element as Snapshot);
                            m_Snapshots.Add(NewElement);

                            if (args.NewElements[0].Element == Prototype.SnapshotCurrent)
                                SnapshotCurrent = NewElement;
                        }
                        else if (m_Snapshots.Count == 0)
                            SnapshotCurrent = null;

                        RaisePropertyChangedEvent("SnapshotSelectorItems");
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Auxiliary
    }
}
