/*
 * Holds the survey's active-scan mode (off, current network, or a list of chosen SSIDs) and turns
 * it into an ActiveScanTarget for the rest of the app. The constructor seeds the mode and SSID
 * list from an existing target, and the mode setter repeats a feature check for every mode except
 * Disabled. Choosing ForList with no SSIDs opens the network selector dialog. Confirming the
 * dialog copies the checked network headers into the SSID list; cancelling restores the earlier
 * checks. ExcludeNetwork unchecks one network and rebuilds the list from the selector.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using LorlaTo.Core.Data.Scan;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class ActiveScanTypeSelectorViewModel : ViewModel
    {
        private readonly ActiveScanNetworkSelectorViewModel m_ActiveScanNetworkSelector;

        private ActiveScanTargetType m_ActiveScanTypePrevious;
        private ActiveScanTargetType m_ActiveScanTypeCurrent;
        private readonly List<string> m_ActiveScanSsids;
        private readonly bool m_IsSampleProject;

        public ActiveScanTargetType ActiveScanTypeCurrent
        {
            get { return m_ActiveScanTypeCurrent; }
            set
            {
                // An undefined enum value, such as an integer cast to the enum, throws instead of
                // being stored.
                if (!Enum.IsDefined(typeof(ActiveScanTargetType), value))
                {
                    throw new PropertyAssignmentException(value, "ActiveScanTypeCurrent");
                }
                if (m_ActiveScanTypeCurrent != value)
                {
                    // Disabled is always accepted; any other mode is kept only when the feature
                    // check passes, otherwise the assignment is dropped and the old mode stays.
                    if (value == ActiveScanTargetType.Disabled || Root.Default.Features.ActiveScan(true, m_IsSampleProject))
                    {
                        // The previous mode is kept so that a cancelled selector dialog with no
                        // SSIDs can fall back to it.
                        m_ActiveScanTypePrevious = m_ActiveScanTypeCurrent;
                        m_ActiveScanTypeCurrent = value;
                        RaisePropertyChangedEvent("ActiveScanTypeCurrent");
                        RaisePropertyChangedEvent("ActiveScanTypeCurrentText");
                        RaisePropertyChangedEvent("ActiveScanTargetResult");
                        // ForList is not left empty: when no SSIDs are known, the selector dialog
                        // opens at once so the user can pick some.
                        if (m_ActiveScanTypeCurrent == ActiveScanTargetType.ForList && m_ActiveScanSsids.Count == 0)
                        {
                            OpenSelectorWindow();
                        }
                    }
                }
            }
        }

        public string ActiveScanTypeDisabled { get { return Doc.Survey_ActiveScanEnableType_Disabled; } }

        public string ActiveScanTypeForCurrent { get { return Doc.Survey_ActiveScanEnableType_ForCurrent; } }

        public string ActiveScanTypeForSelected
        {
            get
            {
                // With nothing checked the plain label is shown; otherwise the count fills the
                // format, for example 3 for three checked networks.
                return !m_ActiveScanNetworkSelector.IsAnySelected
                    ? Doc.Survey_ActiveScanEnableType_ForChecked
                    : string.Format(Doc.Survey_ActiveScanEnableType_ForCheckedFormat,
                        m_ActiveScanNetworkSelector.CountSelected);
            }
        }

        public string ActiveScanTypeCurrentText
        {
            get
            {
                var currentTextFormat = Doc.Survey_DropDownButton_ActiveScanFormat;
                string currentType;
                switch (m_ActiveScanTypeCurrent)
                {
                    case ActiveScanTargetType.Disabled:
                        currentType = ActiveScanTypeDisabled;
                        break;
                    case ActiveScanTargetType.ForCurrent:
                        currentType = ActiveScanTypeForCurrent;
                        break;
                    case ActiveScanTargetType.ForList:
                        currentType = ActiveScanTypeForSelected;
                        break;
                    default:
                        currentType = string.Empty;
                        break;
                }
                // An unknown mode leaves the format text followed by a trailing space.
                return currentTextFormat + " " + currentType;
            }
        }

        public ICommand OpenSelectorCommand
        {
            get
            {
                // A new command is built on every get, and it can run only while the mode is
                // ForList.
                return Cmd.Create(
                    new Cmd.Operation(() => OpenSelectorWindow()),
                    new Cmd.Condition(() => m_ActiveScanTypeCurrent == ActiveScanTargetType.ForList)
                    );
            }
        }

        public ActiveScanTarget ActiveScanTargetResult
        {
            get
            {
                switch (m_ActiveScanTypeCurrent)
                {
                    case ActiveScanTargetType.ForCurrent:
                        return ActiveScanTarget.ForCurrent;
                    case ActiveScanTargetType.ForList:
                        // The result comes from m_ActiveScanSsids, not from the live checkboxes,
                        // so it reflects the last confirmed dialog or exclusion.
                        return ActiveScanTarget.TryCreateForSelected(m_ActiveScanSsids);
                    default:
                        return ActiveScanTarget.Disabled;
                }
            }
        }

        public ActiveScanTypeSelectorViewModel(ActiveScanTarget asTarget, bool isSampleProject)
        {
            if (asTarget == null)
            {
                throw new ParameterException("asTarget", asTarget);
            }

            // Every SSID from the incoming target starts as a checked element in the selector.
            m_ActiveScanNetworkSelector = new ActiveScanNetworkSelectorViewModel(
                asTarget.Ssids.Select(o => new ActiveScanNetworkElementViewModel(o, true))
                );

            // If the feature check fails here, the stored type is ignored and the mode starts as
            // Disabled; previous equals current, so an early revert changes nothing.
            m_ActiveScanTypeCurrent = Root.Default.Features.ActiveScan(false, isSampleProject) ? asTarget.Type : ActiveScanTargetType.Disabled;
            m_ActiveScanTypePrevious = m_ActiveScanTypeCurrent;
            m_ActiveScanSsids = new List<string>(asTarget.Ssids);
            m_IsSampleProject = isSampleProject;
        }

        /// <summary>
        /// Callers regain control at the first await; the dialog opens only after UpdateNetworks
        /// completes.
        /// </summary>
        private async void OpenSelectorWindow()
        {
            await m_ActiveScanNetworkSelector.UpdateNetworks();
            // Snapshot of the checks before the dialog, used to undo the user's edits if the
            // dialog is cancelled.
            var oldNetworks = new List<string>(
                m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header)
                );
            // A true result means the dialog was confirmed, and only then is the SSID list
            // replaced.
            if (Root.Default.Router.OpenDialogWindow<Views.ActiveScanNetworkSelectorWindow>(m_ActiveScanNetworkSelector))
            {
                m_ActiveScanSsids.Clear();
                m_ActiveScanSsids.AddRange(
                    m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header)
                    );
                RaisePropertyChangedEvent("ActiveScanTypeForSelected");
                RaisePropertyChangedEvent("ActiveScanTypeCurrentText");
                RaisePropertyChangedEvent("ActiveScanTargetResult");
            }
            else
            {
                foreach (var network in m_ActiveScanNetworkSelector.Networks)
                {
                    // Each network gets back its pre-dialog check; a network that was not checked
                    // before the dialog ends up unchecked.
                    network.IsSelected = oldNetworks.Contains(network.Header);
                }
                // For example, Disabled to ForList with an empty list, then Cancel, goes back to
                // Disabled.
                if (m_ActiveScanSsids.Count == 0)
                {
                    ActiveScanTypeCurrent = m_ActiveScanTypePrevious;
                }
            }
        }

        public void ExcludeNetwork(string network)
        {
            // Headers must be unique, because SingleOrDefault throws on a duplicate; an unknown
            // name changes nothing.
            var networkVm = m_ActiveScanNetworkSelector.Networks.Where(o => o.Header == network).SingleOrDefault();
            if (networkVm != null)
            {
                networkVm.IsSelected = false;
                // The list is rebuilt from all current checks instead of removing one entry, so it
                // keeps matching the selector.
                m_ActiveScanSsids.Clear();
                m_ActiveScanSsids.AddRange(
                    m_ActiveScanNetworkSelector.Networks.Where(o => o.IsSelected).Select(o => o.Header)
                    );
                // Removing the last network of ForList turns active scanning off; that setter raises the text
                // change itself, so only the non-empty branch raises it here.
                if (m_ActiveScanSsids.Count == 0 && m_ActiveScanTypeCurrent == ActiveScanTargetType.ForList)
                {
                    ActiveScanTypeCurrent = ActiveScanTargetType.Disabled;
                }
                else
                {
                    RaisePropertyChangedEvent("ActiveScanTypeCurrentText");
                }
                RaisePropertyChangedEvent("ActiveScanTypeForSelected");
                RaisePropertyChangedEvent("ActiveScanTargetResult");
            }
        }
    }
}
