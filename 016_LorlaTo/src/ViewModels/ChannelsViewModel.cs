using System;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Models.Commands;
using LorlaTo.Models.Commands.Args;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Controls;
using Condition = BaseFramework.ViewModels.Cmd.Condition;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// View model for choosing channels.
    /// </summary>
    public class ChannelsViewModel : OptionsViewModel<RouterBand>
    {
        private readonly List<SnapshotActionDescription> m_Actions;

        /// <summary>
        /// Actions available for history.
        /// </summary>
        public List<SnapshotActionDescription> Actions
        {
            // Returns a copy, so callers can read the recorded actions without changing the list
            // that SetCheckStateForElements appends to and OnEndSelect clears.
            get { return new List<SnapshotActionDescription>(m_Actions); }
        }

        #region .ctor

        /// <summary>
        /// Initialize new instance of ChannelsViewModel class.
        /// </summary>
        /// <param name="collection">Collection of all available element.</param>
        public ChannelsViewModel(IEnumerable<RouterBand> collection)
            : base(collection)
        {
            m_Actions = new List<SnapshotActionDescription>();
        }

        #endregion .ctor

        #region Public methods (Set/Get)

        #endregion Public methods (Set/Get)

        #region Protected methods

        /// <summary>
        /// Special method to convert elemnts to user-friendly strings.
        /// </summary>
        /// <param name="element">Element for converting.</param>
        /// <returns>User-friendly string.</returns>
        protected override string GetOptionForElement(RouterBand element)
        {
            if (element == null)
                return null;

            // Only the channel number is shown, so two bands with the same channel give the same
            // option text.
            return element.Channel.ToString();
        }

        /// <summary>
        /// Special method for grtting state of element.
        /// </summary>
        /// <param name="element">Element for getting state.</param>
        /// <returns>Stateif cheked or not.</returns>
        protected override bool GetCheckStateForElement(RouterBand element)
        {
            return element != null && element.IsChecked;
        }

        /// <summary>
        /// Update state of selected elemnts.
        /// </summary>
        /// <param name="olds">Ols state of elements.</param>
        /// <param name="news">New state of elements.</param>
        protected override void SetCheckStateForElements(IList<RouterBand> olds, IList<RouterBand> news)
        {
            SnapshotActionDescription action;
            SnapshotActionChangeProperty action2;

            // Each deselected band is recorded with its current IsChecked as the old value and
            // false as the new one; null entries are skipped and record nothing.
            foreach (RouterBand item in olds)
                if (item != null)
                {
                    action2 = new SnapshotActionChangeProperty(item.Id, "IsChecked", item.IsChecked, false, SnapshotActionChangeElementType.RouterBand);
                    action = new SnapshotActionDescription(SnapshotActionType.ChangeProperty, action2);
                    m_Actions.Add(action);
                }

            // Selected bands are recorded after the deselected ones, with true as the new value,
            // so the list keeps the order olds then news for the whole selection.
            foreach (RouterBand item in news)
                if (item != null)
                {
                    action2 = new SnapshotActionChangeProperty(item.Id, "IsChecked", item.IsChecked, true, SnapshotActionChangeElementType.RouterBand);
                    action = new SnapshotActionDescription(SnapshotActionType.ChangeProperty, action2);
                    m_Actions.Add(action);
                }
        }

        /// <summary>
        /// Method is called after elements selection.
        /// </summary>
        /// <param name="args">Event data.</param>
        protected override void OnEndSelect(EventArgs args)
        {
            base.OnEndSelect(args);

            // The base handler runs first, while the recorded actions still exist; clearing
            // afterwards starts the next selection with an empty list.
            m_Actions.Clear();
        }

        #endregion Protected methods

        #region Helpers
        #endregion
    }
}
