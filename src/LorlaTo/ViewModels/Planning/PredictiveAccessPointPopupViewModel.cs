/*
 * Drives a popup that pages through a non-empty list of router band view models one at a time,
 * showing the position as text and optionally opening settings for the shown band. The constructor
 * copies the bands, starts at the first one and stores an optional snapshot view model. The
 * previous and next commands move a shared index, update the current band, announce the new index
 * text and, when a snapshot is present, select the band and its router there. The settings command
 * is enabled only when the band's grandparent data is the snapshot's prototype, and it then hands
 * the band to the project view model's change-settings command.
 */
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using BaseFramework.Exceptions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// View model for predictive access point popup dialog.
    /// </summary>
    public class PredictiveAccessPointPopupViewModel : ViewModel
    {
        /// <summary>
        /// Gets the collection of elements available for switching.
        /// </summary>
        public ReadOnlyObservableCollection<RouterBandViewModel> Elements => new(m_Elements);

        /// <summary>
        /// Gets the formatted index value text.
        /// </summary>
        public string IndexValue
            => 2 > m_Elements.Count
            ? $"{m_Index + 1}"
            : $"{m_Index + 1}/{m_Elements.Count}";

        /// <summary>
        /// Gets or sets the current element view model.
        /// </summary>
        public RouterBandViewModel ElementCurrent
        {
            get => m_ElementCurrent;

            private set
            {
                if (!ReferenceEquals(m_ElementCurrent, value))
                {
                    m_ElementCurrent = value;
                    RaisePropertyChangedEvent(nameof(ElementCurrent));
                    // Visibility of the settings button depends on the current band, so it is
                    // announced together with it; otherwise a bound button would keep a stale
                    // state.
                    RaisePropertyChangedEvent(nameof(IsChangeSettingsVisible));
                }
            }
        }

        /// <summary>
        /// Gets whether elements can be switched.
        /// </summary>
        public bool CanSwitchElements
        {
            get => m_CanSwitchElements;

            private set
            {
                if (m_CanSwitchElements != value)
                {
                    m_CanSwitchElements = value;
                    RaisePropertyChangedEvent(nameof(CanSwitchElements));
                }
            }
        }

        /// <summary>
        /// Gets whether the change settings button should be visible.
        /// </summary>
        public bool IsChangeSettingsVisible
            => null != m_ElementCurrent && null != m_SnapshotViewModel && m_ElementCurrent.Data.Parent.Parent == m_SnapshotViewModel.Prototype;

        /// <summary>
        /// Gets the command to switch to the previous element.
        /// </summary>
        public ICommand PreviousElementCommand
        {
            get
            {
                Operation operation = new(
                    () =>
                    {
                        // Repeats the command's condition because Execute can be called without
                        // CanExecute; at index 0 the test is 0 <= -1, so nothing changes.
                        if (0 <= m_Index - 1)
                        {
                            m_Index--;
                            ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                            // IndexValue is computed from m_Index and has no setter, so it must be
                            // announced by hand; with 3 bands and the index now 1 it reads "2/3".
                            RaisePropertyChangedEvent(nameof(IndexValue));
                            SelectCurrentBandInSnapshot();
                        }
                    } );

                Condition condition = new(
                    () => 0 <= m_Index - 1);

                // A new command is built on every read of the property, all sharing the same index
                // field.
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to switch to the next element.
        /// </summary>
        public ICommand NextElementCommand
        {
            get
            {
                Operation operation = new(
                    () =>
                    {
                        // With 3 bands and index 2 the test is 3 < 3, which fails, so the last
                        // band stays shown.
                        if (m_Index + 1 < m_Elements.Count)
                        {
                            m_Index++;
                            ElementCurrent = m_Elements.Count <= m_Index ? null : m_Elements[m_Index];
                            RaisePropertyChangedEvent(nameof(IndexValue));
                            SelectCurrentBandInSnapshot();
                        }
                    } );

                Condition condition = new(
                    () => m_Index + 1 < m_Elements.Count);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to change settings for the current element.
        /// </summary>
        public ICommand ChangeSettingsCommand
        {
            get
            {
                Operation operation = new(
                    () =>
                    {
                        // Relies on the condition, which requires a snapshot view model; its
                        // grandparent is the project view model.
                        ProjectViewModel projectViewModel = m_SnapshotViewModel.Parent.Parent;

                        projectViewModel.MapViewContextMenuElement = ElementCurrent;

                        // The current band is stored on the project first, and the project's
                        // command then runs only if its own CanExecute allows it.
                        if( projectViewModel.ChangeSettingMenuCommand.CanExecute( null ) )
                        {
                            projectViewModel.ChangeSettingMenuCommand.Execute( null );
                        }
                    } );

                Condition condition = new(
                    () => IsChangeSettingsVisible);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Initializes a new instance of the PredictiveAccessPointPopupViewModel class.
        /// </summary>
        /// <param name="collection">Collection of router band view models.</param>
        /// <param name="snapshotViewModel">Snapshot view model.</param>
        /// <exception cref="ParameterException">Thrown when collection is null or empty, or contains null elements.</exception>
        public PredictiveAccessPointPopupViewModel( IEnumerable<RouterBandViewModel> collection, SnapshotViewModel snapshotViewModel )
        {
            // Count() and Any() may each enumerate the sequence; a null snapshotViewModel is
            // accepted, which disables snapshot selection and the settings command.
            if (null == collection || 0 == collection.Count() || collection.Any( o => null == o ) )
            {
                throw new ParameterException( nameof( collection ), collection );
            }

            // Copies the bands, so later changes to the source sequence do not affect paging.
            m_Elements = new ObservableCollection<RouterBandViewModel>(collection);
            m_Index = 0;
            // Index 0 is always valid here because empty input was rejected above.
            m_ElementCurrent = m_Elements[m_Index];
            // Switching is offered only for two or more bands; a single band shows "1" with no
            // total.
            m_CanSwitchElements = 2 <= m_Elements.Count;
            m_SnapshotViewModel = snapshotViewModel;
        }

        /// <summary>
        /// Selects the current band in the snapshot.
        /// </summary>
        private void SelectCurrentBandInSnapshot()
        {
            // With no snapshot, navigation updates only the popup; otherwise the band's data and
            // its parent router are selected together.
            m_SnapshotViewModel?.SelectRouterAndBand( m_ElementCurrent.Data.Parent, m_ElementCurrent.Data );
        }

        /// <summary>
        /// Gets the collection of router band view models.
        /// </summary>
        private readonly ObservableCollection<RouterBandViewModel> m_Elements;

        /// <summary>
        /// The snapshot view model.
        /// </summary>
        private readonly SnapshotViewModel m_SnapshotViewModel;

        /// <summary>
        /// The current index.
        /// </summary>
        private int m_Index;

        /// <summary>
        /// The current element view model.
        /// </summary>
        private RouterBandViewModel m_ElementCurrent;

        /// <summary>
        /// Whether elements can be switched.
        /// </summary>
        private bool m_CanSwitchElements;
    }
}
