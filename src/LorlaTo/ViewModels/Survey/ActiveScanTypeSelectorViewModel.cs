using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Survey;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Provides data to <see cref="ActiveScanTypeSelector"/>.
    /// </summary>
    public class ActiveScanTypeSelectorViewModel : ViewModel
    {
        #region PRIVATE FIELDS

        private readonly ActiveScanNetworkSelectorViewModel m_ActiveScanNetworkSelector;
        private ActiveScanTargetType m_ActiveScanTypePrevious, m_ActiveScanTypeCurrent;
        private readonly List<string> m_ActiveScanSsids;
        private readonly bool m_IsSampleProject;

        #endregion

        /// <summary>
        /// Gets or sets current Active Scan type directing <see cref="ActiveScanner"/> behavior.
        /// </summary>
        public ActiveScanTargetType ActiveScanTypeCurrent
        {
            get { return m_ActiveScanTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(ActiveScanTargetType), value))
                    throw new PropertyAssignmentException(value);

                if (m_ActiveScanTypeCurrent != value)
                {
                    // enabling Active Scan if it's not disabled
                    if (value != ActiveScanTargetType.Disabled && !App.Features.ActiveScan(true, m_IsSampleProject))
                        return;

                    // The previous type is remembered so a cancelled selector dialog can restore
                    // it.
                    m_ActiveScanTypePrevious = m_ActiveScanTypeCurrent;
                    m_ActiveScanTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(ActiveScanTypeCurrent));
                    RaisePropertyChangedEvent(nameof(ActiveScanTypeCurrentText));
                    RaisePropertyChangedEvent(nameof(ActiveScanTargetResult));

                    // Choosing Selected with no SSIDs opens the picker at once. OpenSelectorWindow
                    // is async void, so the setter returns before the dialog closes.
                    if (m_ActiveScanTypeCurrent == ActiveScanTargetType.ForSelected && m_ActiveScanSsids.Count == 0)
                        OpenSelectorWindow();
                }
            }
        }

        /// <summary>
        /// Gets string "disabled" in current locale.
        /// </summary>
        public string ActiveScanTypeDisabled { get { return Doc.RadioButton_ActiveScanDisabled; } }

        /// <summary>
        /// Gets string "for current" in current locale.
        /// </summary>
        public string ActiveScanTypeForCurrent { get { return Doc.RadioButton_ActiveScanForCurrent; } }

        /// <summary>
        /// Gets string "for selected" in current locale. If any network is selected then format would be [number] networks selected.
        /// </summary>
        public string ActiveScanTypeForSelected
        {
            get
            {
                if (!m_ActiveScanNetworkSelector.IsAnySelected)
                    return Doc.RadioButton_ActiveScanForChecked;

                return string.Format(Doc.RadioButton_ActiveScanForCheckedFormat, m_ActiveScanNetworkSelector.CountSelected);
            }
        }

        /// <summary>
        /// Gets string that represents current state of <see cref="ActiveScanner"/>, such as "Disabled" or "For selected: 5 networks selected".
        /// </summary>
        public string ActiveScanTypeCurrentText
        {
            get
            {
                String formatText = Doc.DropDownButton_ActiveScanFormat;
                String prefixText = m_ActiveScanTypeCurrent switch
                {
                    ActiveScanTargetType.Disabled => ActiveScanTypeDisabled,
                    ActiveScanTargetType.ForCurrent => ActiveScanTypeForCurrent,
                    ActiveScanTargetType.ForSelected => ActiveScanTypeForSelected,
                    _ => string.Empty
                };
                return $"{formatText} {prefixText}";
            }
        }

        /// <summary>
        /// Gets command that opens <see cref="ActiveScanNetworkSelectorWindow"/>.
        /// </summary>
        public ICommand OpenSelectorCommand
        {
            get
            {
                Cmd.Operation operation = () => OpenSelectorWindow();
                Cmd.Condition condition = () => m_ActiveScanTypeCurrent == ActiveScanTargetType.ForSelected;
                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets <see cref="ActiveScanTarget"/> based on properties of this <see cref="ActiveScanTypeSelectorViewModel"/>.
        /// </summary>
        public ActiveScanTarget ActiveScanTargetResult
        {
            get
            {
                return m_ActiveScanTypeCurrent switch
                {
                    ActiveScanTargetType.ForCurrent => ActiveScanTarget.ForCurrent,
                    ActiveScanTargetType.ForSelected => ActiveScanTarget.TryCreateForSelected(m_ActiveScanSsids),
                    _ => ActiveScanTarget.Disabled
                };
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="ActiveScanTypeSelectorViewModel"/> with the parameters passed.
        /// </summary>
        /// <param name="asTarget">Current active scan type.</param>
        /// <param name="isSampleProject">Value indicating whether current project is a sample project.</param>
        public ActiveScanTypeSelectorViewModel(ActiveScanTarget asTarget, bool isSampleProject)
        {
            if ((object?)asTarget == null)
                throw new ParameterException(nameof(asTarget), asTarget);

            m_ActiveScanNetworkSelector = new ActiveScanNetworkSelectorViewModel(
                    asTarget.Ssids.Select(o => new ActiveScanNetworkElementViewModel(o, true)));

            // The feature check runs here with false, while the setter uses true. If the feature
            // is unavailable, a stored type is shown as Disabled, but its SSIDs are still kept.
            m_ActiveScanTypeCurrent = App.Features.ActiveScan(false, isSampleProject) ? asTarget.Type : ActiveScanTargetType.Disabled;
            m_ActiveScanTypePrevious = m_ActiveScanTypeCurrent;
            m_ActiveScanSsids = new List<string>(asTarget.Ssids);
            m_IsSampleProject = isSampleProject;
        }

        private async void OpenSelectorWindow()
        {
            // update available Wi-FI networks
            await m_ActiveScanNetworkSelector.UpdateNetworks();

            // backup selected netowrks
            List<string> selectedNetworks = new List<string>(m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header));

            if (App.Navigator.Dialog<LorlaTo.Views.Survey.ActiveScanNetworkSelectorWindow>(m_ActiveScanNetworkSelector))
            {
                m_ActiveScanSsids.Clear();
                m_ActiveScanSsids.AddRange(m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header));
                RaisePropertyChangedEvent(nameof(ActiveScanTypeForSelected));
                RaisePropertyChangedEvent(nameof(ActiveScanTypeCurrentText));
                RaisePropertyChangedEvent(nameof(ActiveScanTargetResult));
            }
            else
            {
                foreach (var network in m_ActiveScanNetworkSelector.Networks)
                    network.IsSelected = selectedNetworks.Contains(network.Header);

                // If the user cancels with no SSIDs ever chosen, the type reverts, so Selected is
                // not left in place with an empty target.
                if (m_ActiveScanSsids.Count == 0)
                    ActiveScanTypeCurrent = m_ActiveScanTypePrevious;
            }
        }

        /// <summary>
        /// Removes a network with the name of <paramref name="network"/> from the list of Active Scan targets.
        /// </summary>
        /// <param name="network">Name of a network.</param>
        public void ExcludeNetwork(string network)
        {
            // SingleOrDefault cannot meet two matches, because Insert drops duplicate headers. A
            // name that is not found leaves everything unchanged.
            var removenNetwork = m_ActiveScanNetworkSelector.Networks.Where(o => o.Header == network).SingleOrDefault();
            if (removenNetwork != null)
            {
                removenNetwork.IsSelected = false;

                m_ActiveScanSsids.Clear();
                m_ActiveScanSsids.AddRange(m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header));
                // Removing the last selected network turns active scanning off instead of leaving
                // Selected with nothing.
                if(m_ActiveScanSsids.Count == 0 && m_ActiveScanTypeCurrent == ActiveScanTargetType.ForSelected)
                    ActiveScanTypeCurrent = ActiveScanTargetType.Disabled;
                else
                    RaisePropertyChangedEvent(nameof(ActiveScanTypeCurrentText));

                RaisePropertyChangedEvent(nameof(ActiveScanTypeForSelected));
                RaisePropertyChangedEvent(nameof(ActiveScanTargetResult));
            }
        }
    }
}
