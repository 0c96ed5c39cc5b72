using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Controls.Survey;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Zone view model.
    /// Provides stuff to view and manage zones.
    /// Provides root entry for a zone.
    /// </summary>
    public class ZoneViewModel : ZoneBaseViewModel
    {
        private bool m_IsDisposed;
        private readonly SurveyScanOptionsFactory m_ScanOptionsFactory; //!< \property_value_source
        private readonly ISurveyDisplaySettings m_DisplaySettings; //!< \property_value_source
        private BitmapSource m_Map; //!< \property_value Map
        private readonly ObservableCollection<SnapshotViewModel> m_Snapshots; //!< \property_value_source

        #region Readonly association properties

        /// <summary>
        /// Gets project view model.
        /// </summary>
        public new ProjectViewModel Parent => base.Parent as ProjectViewModel;

        /// <summary>
        /// Gets prototype zone.
        /// </summary>
        public new Zone Prototype => base.Prototype as Zone;

        #endregion
        #region Implementation of the ZoneBaseViewModel abstract properties

        /// <summary>
        /// Gets type of the appearance for which the zone is designed.
        /// </summary>
        public override AppearanceType AppearanceTypeCurrent => AppearanceType.Survey;
        #region Commands

        /// <summary>
        /// Gets command which opens region edit interface.
        /// <seealso cref="BaseFramework.ViewModels.Cmd.EmptyDisabled"/>
        /// </summary>
        public override ICommand EditCommand => Cmd.EmptyDisabled;

        /// <summary>
        /// Gets command which opens details provider.
        /// </summary>
        public override ICommand OpenDetailsCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed)
            {
                App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(
                    AppearanceTypeCurrent, Prototype.Parent, Prototype
                ));
            }
        }, () => !m_IsDisposed);

        #endregion
        #region Snapshots management

        /// <summary>
        /// Gets or sets current snapshot.
        /// Getter: returns current snapshot associated with the zone (can be null when this.Snapshots collection is empty).
        /// Setter: set snapshot asspcoated with the zone as current.
        /// <exception cref="ArgumentParameterException">Caller tries to set current snapshot that is not in the zone.Snapshots collection.</exception>
        /// </summary>
        public new SnapshotViewModel SnapshotCurrent
        {
            get => base.SnapshotCurrent as SnapshotViewModel;
            set => base.SnapshotCurrent = value;
        }

        /// <summary>
        /// Gets items for a snapshot selector which can display current snapshot and allow user to select snapshot from a collection of snapshots.
        /// <seealso cref="BaseFramework.ViewModels.ComboBoxListViewModel"/>
        /// </summary>
        public override IEnumerable<ViewModel> SnapshotSelectorItems
        {
            get
            {
                var result = new List<ViewModel>();
                result.AddRange(m_Snapshots);
                result.Add(new MenuSeparatorViewModel());
                result.Add(new MenuItemViewModel(Doc.MenuItem_CreateSnapshot, CreateSnapshotCommand));
                result.Add(new MenuItemViewModel(Doc.MenuItem_MergeSnapshots, MergeSnapshotsCommand));
                result.Add(new MenuItemViewModel(Doc.MenuItem_GetInfo, ManageSnapshotsCommand));
                return result;
            }
        }

        #endregion
        #region Commands

        /// <summary>
        /// Gets command which opens cutting interface.
        /// <seealso cref="BaseFramework.ViewModels.Cmd"/>
        /// <seealso cref="ICommand"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Operation"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Condition"/>
        /// </summary>
        public override ICommand EditCuttingCommand => Cmd.Create(() =>
        {
            // Cutting needs both the survey element and its visualization element; when either is
            // missing, for example with no current snapshot, the command does nothing.
            var surveyElement = SnapshotCurrent?.SurveyingViewModel?.Tool?.SurveyElement;
            var visualizationElement = surveyElement?.VisualizationElement;
            if (surveyElement != null && visualizationElement != null)
            {
                CuttingViewModel.CuttingTool.TargetElement = surveyElement;
                CuttingViewModel.CuttingTool.CuttingLayer = visualizationElement.CuttingLayer;
                // The tool starts with the hand (to edit or remove areas) when the zone already has
                // a non-empty cutting, and with the rectangle (to add one) otherwise.
                CuttingViewModel.CuttingToolTypeCurrent = Prototype.Cuttings.Any(o => !o.IsEmpty()) ? CuttingToolType.Hand : CuttingToolType.Rect;
                CuttingViewModel.IsEnabled = true;
            }
        }, () =>
        {
            var result = false;
            var surveyElement = SnapshotCurrent?.SurveyingViewModel?.Tool?.SurveyElement;
            // Enabled only while cutting is not already active and the current snapshot's
            // visualization is not busy, so a second cutting session cannot start over a running
            // one.
            if (!CuttingViewModel.IsEnabled && SnapshotCurrent != null && !SnapshotCurrent.VisualizingViewModel.IsBusy &&
                surveyElement != null && surveyElement.VisualizationElement != null)
            {
                result = true;
            }
            return result;
        });

        #endregion
        #region Commands

        /// <summary>
        /// Gets command which creates new snapshot.
        /// <seealso cref="BaseFramework.ViewModels.Cmd"/>
        /// <seealso cref="ICommand"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Operation"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Condition"/>
        /// </summary>
        public ICommand CreateSnapshotCommand => Cmd.Create(() =>
        {
            // Order matters: an active cutting session is interrupted first, then the feature gate
            // is asked about the count the zone would have after adding one snapshot.
            if (!m_IsDisposed && CuttingViewModel.InterruptIfEnabled()
                && App.Features.SnapshotCreation(true, AppearanceTypeCurrent, Prototype.Parent.IsSample, Prototype.Snapshots.Count + 1))
            {
                if (!Prototype.Parent.IsSample)
                {
                    App.Analytics.SnapshotCreation();
                }
                // The default name uses the same count plus one; with three snapshots the new one
                // is named as the fourth.
                var snapshot = (Snapshot) Prototype.CreateSnapshot(DocHelper.GetDefaultSnapshotName(Prototype.Snapshots.Count + 1));
                snapshot.MarkAsCompleted();
                // Adding to the prototype raises Snapshots_Changed, which builds the matching view
                // model before the current snapshot is switched on the next line.
                Prototype.Snapshots.Add(snapshot);
                Prototype.SnapshotCurrent = snapshot;
            }
        }, () => !m_IsDisposed);

        /// <summary>
        /// Gets command which merges snapshots.
        /// <seealso cref="BaseFramework.ViewModels.Cmd"/>
        /// <seealso cref="ICommand"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Operation"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Condition"/>
        /// </summary>
        public ICommand MergeSnapshotsCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed && App.Features.SnapshotCombination(true, AppearanceTypeCurrent, Prototype.Parent.IsSample,
                Prototype.Snapshots.Count + 1))
            {
                var combinationViewModel = new SnapshotCombinationViewModel(Prototype.SnapshotNameScope, Prototype.Snapshots.Cast<Snapshot>()
                    .Select(o => new SnapshotCombinationElementViewModel(o.Name, 0 < o.DataPointCount, o.IsMerged, o)));
                if (App.Navigator.Dialog<SnapshotCombinationWindow>(combinationViewModel))
                {
                    var snapshot = new Snapshot(Prototype, combinationViewModel.Name, combinationViewModel.Elements
                        .Where(o => o.IsEnabled && o.IsSelected).Select(o => (Snapshot) o.Tag).ToArray());
                    snapshot.IsMerged = true;
                    snapshot.MarkAsCompleted();
                    Prototype.Snapshots.Add(snapshot);
                    Prototype.SnapshotCurrent = snapshot;
                }
            }
        }, () => !m_IsDisposed);

        /// <summary>
        /// Gets command which shows snapshot management interface.
        /// <seealso cref="BaseFramework.ViewModels.Cmd"/>
        /// <seealso cref="ICommand"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Operation"/>
        /// <seealso cref="BaseFramework.ViewModels.Cmd.Condition"/>
        /// </summary>
        public ICommand ManageSnapshotsCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed)
            {
                App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(
                    AppearanceTypeCurrent, Prototype.Parent, Prototype.SnapshotCurrent
                ));
            }
        }, () => !m_IsDisposed);

        #endregion

        #endregion
        #region Public properties

        /// <summary>
        /// Gets map (floorplan) of the zone.
        /// </summary>
        public BitmapSource Map
        {
            get => m_Map;
            private set
            {
                if (m_Map != value)
                {
                    m_Map = value;
                    RaisePropertyChangedEvent("Map");
                }
            }
        }

        /// <summary>
        /// Gets all snapshots.
        /// </summary>
        public ObservableCollection<SnapshotViewModel> Snapshots => m_Snapshots;

        #endregion

        /// <summary>
        /// Instantiates new view model of the zone and attaches to the specified prototype.
        /// </summary>
        /// <param name="parent">Project view model.</param>
        /// <param name="prototype">Prototype of the model.</param>
        /// <param name="scanOptionsFactory">Scan options factory.</param>
        /// <param name="displaySettings">Display settings provider.</param>
        /// <exception cref="ParameterException">Caller provided a null reference for argument scanOptionsFactory or displaySettings.</exception>
        public ZoneViewModel(ProjectViewModel parent, Zone prototype, SurveyScanOptionsFactory scanOptionsFactory, ISurveyDisplaySettings displaySettings) : base(parent, prototype)
        {
            if (scanOptionsFactory == null)
            {
                throw new ParameterException(nameof(scanOptionsFactory), scanOptionsFactory);
            }
            if (displaySettings == null)
            {
                throw new ParameterException(nameof(displaySettings), displaySettings);
            }

            m_IsDisposed = false;
            m_ScanOptionsFactory = scanOptionsFactory;
            m_DisplaySettings = displaySettings;
            // The map is read once here; later changes arrive through the "Map" property
            // notification.
            m_Map = Prototype.Map.Image;
            m_Snapshots = new ObservableCollection<SnapshotViewModel>();
            foreach (Snapshot item in Prototype.Snapshots)
            {
                var vm = new SnapshotViewModel(this, item, m_ScanOptionsFactory, m_DisplaySettings);
                m_Snapshots.Add(vm);
                // Only the view model wrapping the prototype's current snapshot becomes current;
                // if none matches, the current snapshot stays unset.
                if (item == Prototype.SnapshotCurrent)
                {
                    SnapshotCurrent = vm;
                }
            }

            // These subscriptions keep the view model in step with the prototype and must be
            // undone in Dispose, or the zone keeps this instance alive.
            Prototype.PropertyChanged += Prototype_PropertyChanged;
            Prototype.Snapshots.Changed += Snapshots_Changed;

            UpdateIcon();
        }

        #region Overrides of the base class methods

        /// <summary>
        /// Releases all references so used resources can be released by garbage collector.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Child instances.
                Prototype.Snapshots.Changed -= Snapshots_Changed;

                // Event sinks.
                Prototype.PropertyChanged -= Prototype_PropertyChanged;

                // Child instances.
                for (var i = m_Snapshots.Count - 1; 0 <= i; i--)
                {
                    m_Snapshots[i].Dispose();
                    m_Snapshots.RemoveAt(i);
                }

                m_IsDisposed = true;
            }

            // The base is disposed on every call, including repeated ones, after this class has
            // released its own state once.
            base.Dispose();
        }

        /// <summary>
        /// Called after changing the current snapshot for the region.
        /// </summary>
        /// <param name="instance">New current snapshot.</param>
        public override void ChangingSnapshotCurrentPostscript(SnapshotBaseViewModel instance)
        {
            base.ChangingSnapshotCurrentPostscript(instance);

            var snapshot = instance as SnapshotViewModel;
            if (snapshot != null)
            {
                snapshot.VisualizationParameters?.Legend.Refresh();
                // The visualization is refreshed only when this zone is the project's current
                // zone.
                if (Parent.ZoneCurrent == this)
                {
                    Parent.EnsureCurrentVisualization();
                }
            }
        }

        #endregion

        private void UpdateIcon()
        {
            Icon = (Icon) Application.Current.TryFindResource("Icon_ZoneSurvey");
        }

        #region Event handlers

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var zone = sender as Zone;
            if (zone != null)
            {
                switch (args.PropertyName)
                {
                    case "Map":
                        Map = zone.Map.Image;
                        break;

                    case "SnapshotCurrent":
                        // Falls back to null when no snapshot view model wraps the new current
                        // prototype snapshot.
                        SnapshotCurrent = m_Snapshots.FirstOrDefault(o => o.Prototype == zone.SnapshotCurrent);
                        Parent.UpdateIsNetworksTabAvailable();
                        Parent.UpdateHintParameters();
                        break;
                }
            }
        }

        private void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
        {
            // Only the first element of each change is handled, so a change carrying several
            // elements updates one view model.
            if (sender is NotifyingList<SnapshotBase>)
            {
                if (args.Type == NotifyingCollectionChangeType.Add)
                {
                    var vm = new SnapshotViewModel(this, args.NewElements[0].Element as Snapshot, m_ScanOptionsFactory, m_DisplaySettings);
                    m_Snapshots.Add(vm);
                    if (args.NewElements[0].Element == Prototype.SnapshotCurrent)
                    {
                        SnapshotCurrent = vm;
                    }
                    RaisePropertyChangedEvent("SnapshotSelectorItems");
                }
                else if (args.Type == NotifyingCollectionChangeType.Remove)
                {
                    var vm = m_Snapshots.FirstOrDefault(x => x.Prototype == args.OldElements[0].Element);
                    if (vm != null)
                    {
                        m_Snapshots.Remove(vm);
                    }
                    // Clearing the current snapshot only when the list becomes empty; removing a
                    // non-current snapshot leaves the selection as is.
                    if (m_Snapshots.Count == 0)
                    {
                        SnapshotCurrent = null;
                    }
                    RaisePropertyChangedEvent("SnapshotSelectorItems");
                }
                else if (args.Type == NotifyingCollectionChangeType.Replace)
                {
                    // A replace drops the old view model and appends a new one at the end, so the
                    // view model order can differ from the prototype order.
                    var removedSnapshotViewModel = m_Snapshots.FirstOrDefault(x => x.Prototype == args.OldElements[0].Element);
                    if (removedSnapshotViewModel != null)
                    {
                        m_Snapshots.Remove(removedSnapshotViewModel);
                    }
                    var vm = new SnapshotViewModel(this, args.NewElements[0].Element as Snapshot, m_ScanOptionsFactory, m_DisplaySettings);
                    m_Snapshots.Add(vm);
                    if (args.NewElements[0].Element == Prototype.SnapshotCurrent)
                    {
                        SnapshotCurrent = vm;
                    }
                    RaisePropertyChangedEvent("SnapshotSelectorItems");
                }
            }
        }

        #endregion
    }
}
