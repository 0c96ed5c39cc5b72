/*
 * Presents a survey Snapshot to the UI as bindable properties and writes checked name and
 * description edits back to it. The constructor copies the snapshot's name and description and
 * builds a scan-type selector, a zoom selector and a map bundle. It then subscribes to events on
 * the snapshot and the selector. Snapshot changes come back as change notifications, with Name and
 * Description passed through their own setters. Data-point updates recompute the measured
 * rectangle, and a new selector result is written into the snapshot. Dispose removes the
 * subscriptions and clears both references, so the instance must not be used afterwards.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Survey;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    public class SurveySnapshot : ViewModel, IDisposable
    {
        /// <summary>Maximum length of the snapshot name.</summary>
        public const Int32 NAME_MAX_LENGTH = 32;

        /// <summary>Maximum length of the snapshot description.</summary>
        public const Int32 DESCRIPTION_MAX_LENGTH = 256;

        private SurveyZone m_Parent;
        private Snapshot m_Prototype;

        private String m_Name;
        private Boolean m_IsRenameEnabled;
        private String m_Description;
        private Boolean m_IsDescriptionValid;
        private readonly ActiveScanTypeSelectorViewModel m_ActiveScanTypeSelector;
        private readonly MapViewBundle m_Bundle;
        private readonly ZoomSelectorViewModel m_ZoomSelector;

        public SurveyZone Parent { get { return m_Parent; } }
        public Boolean IsSnapshotCurrent { get { return m_Prototype.IsSnapshotCurrent; } }
        public Snapshot Prototype { get { return m_Prototype; } }

        #region Properties

        public String Name
        {
            get { return m_Name; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Name");

                if (m_Name != value)
                {
                    // Cleans the input and caps it at NAME_MAX_LENGTH. A null or whitespace result
                    // leaves the stored name unchanged, but the change notification below is still
                    // raised.
                    var result = Helpers.GetValidName(Helpers.EntityType.SnapshotSurvey, value, NAME_MAX_LENGTH);
                    if (!String.IsNullOrWhiteSpace(result))
                    {
                        // fix for issue #2529
                        // check if there is no a snapshot with the same name in this survey already
                        var existingNames = m_Prototype.Parent.Snapshots
                            .Select(o => o != m_Prototype ? o.Name : null)
                            .ToList();

                        // The list holds null in place of this snapshot so that it never clashes
                        // with its own name. The match is case-insensitive, so renaming to "scan
                        // a" clashes with an existing "Scan A".
                        Boolean canPerformOperation = true;

                        // show a message dialog to ensure user changes the name
                        if (existingNames.Any(o => String.Equals(o, result, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            // On a clash a revised name is built from the other names and offered
                            // in a dialog. Only OK stores it. Any other answer stores nothing, and
                            // the view then re-reads the old name.
                            var revisedName = Helpers.GetRevisedName(result, existingNames, maxLength: NAME_MAX_LENGTH);
                            canPerformOperation = false;
                            if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revisedName)) == DgBoxButtonResult.OK)
                            {
                                result = revisedName;
                                canPerformOperation = true;
                            }
                        }

                        if (canPerformOperation)
                        {
                            m_Name = result;
                            m_Prototype.Name = result;
                        }
                    }

                    // Raised whenever the input differed from m_Name, even if the edit was
                    // rejected or cleaned. This lets a bound text box fall back to the value that
                    // was actually stored.
                    RaisePropertyChangedEvent("Name");
                }
            }
        }

        public Boolean IsRenameEnabled
        {
            get { return m_IsRenameEnabled; }
            set
            {
                if (m_IsRenameEnabled != value)
                {
                    m_IsRenameEnabled = value;
                    RaisePropertyChangedEvent("IsRenameEnabled");
                }
            }
        }

        public ICommand SetRenameEnabledCommand
        {
            get
            {
                // Each read builds a new command. Running it only turns rename mode on; nothing
                // here turns it off.
                return Cmd.Create(() => { IsRenameEnabled = true; }, null);
            }
        }

        public String Description
        {
            get { return m_Description; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Description");

                // m_Description takes the new text and is announced even when the text is invalid.
                // Only valid text reaches the snapshot.
                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent("Description");


                    if (Helpers.IsDescriptionValid(value, DESCRIPTION_MAX_LENGTH))
                    {
                        m_Prototype.Description = m_Description;
                        m_IsDescriptionValid = true;
                        RaisePropertyChangedEvent("IsDescriptionValid");
                    }
                    else
                    {
                        // IsDescriptionValid is set false and announced before the throw, so the
                        // binding can show the error while the invalid text stays in
                        // m_Description.
                        m_IsDescriptionValid = false;
                        RaisePropertyChangedEvent("IsDescriptionValid");
                        throw new ValidationException(value);
                    }
                }
            }
        }

        public Boolean IsDescriptionValid { get { return m_IsDescriptionValid; } }

        public ActiveScanTypeSelectorViewModel ActiveScanTypeSelector { get { return m_ActiveScanTypeSelector; } }

        public Int32 DataPointCount
        {
            get { return m_Prototype.DataPointCount; }
        }

        public String BeginTime
        {
            get
            {
                // Stored times are converted to local time and shown in the current culture's "G"
                // format (short date, long time).
                return m_Prototype.BeginTime.ToLocalTime().ToString("G");
            }
        }

        public String EndTime
        {
            get
            {
                return m_Prototype.EndTime.ToLocalTime().ToString("G");
            }
        }

        /// <summary>
        /// Hours have at least two digits, so 3 h 4 m 5 s shows as "03:04:05". Minutes and seconds
        /// come from the TimeSpan's own components.
        /// </summary>
        public String Duration
        {
            get
            {
                // Whole days count into the hours, so a 25-hour duration shows as 25:00:00.
                return ((long)m_Prototype.Duration.TotalHours).ToString("00") + m_Prototype.Duration.ToString(@"\:mm\:ss");
            }
        }

        public Boolean IsEmpty
        {
            get
            {
                // The inverse of IsCalculable, so the snapshot's "IsCalculable" change is
                // announced under the name "IsEmpty".
                return !m_Prototype.IsCalculable;
            }
        }

        public Boolean IsMerged
        {
            get
            {
                return m_Prototype.IsMerged;
            }
        }

        public MapViewBundle Bundle
        {
            get
            {
                return m_Bundle;
            }
        }

        public ZoomSelectorViewModel ZoomSelector
        {
            get
            {
                return m_ZoomSelector;
            }
        }
        #endregion

        public SurveySnapshot(SurveyZone parent, Snapshot prototype)
        {
            // Both arguments are required; a null throws ParameterException before any state is
            // set.
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (prototype == null)
                throw new ParameterException("prototype", prototype);

            m_Parent = parent;
            m_Prototype = prototype;

            m_Name = m_Prototype.Name;
            m_IsRenameEnabled = false;
            m_Description = m_Prototype.Description;
            // Starts as true because the description is taken from the snapshot without being
            // checked.
            m_IsDescriptionValid = true;

            // Seeded with the snapshot's current scan target and the IsSample flag of the
            // snapshot's parent's parent.
            m_ActiveScanTypeSelector = new ActiveScanTypeSelectorViewModel(
                prototype.ActiveScanTargetCurrent,
                prototype.Parent.Parent.IsSample);

            m_ZoomSelector = new ZoomSelectorViewModel(null);
            // The zoom selector is built without an argument, and fitting to the measured region
            // is switched on.
            m_ZoomSelector.IsFitMeasuredRegionToViewAvailable = true;

            // The bundle shares the zoom selector's Navigator, so zooming moves the map of the
            // snapshot's parent.
            m_Bundle = new MapViewBundle(m_Prototype.Parent.Map, m_ZoomSelector.Navigator);

            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_Prototype.DataPointsUpdated += Prototype_DataPointsUpdated;
            m_ActiveScanTypeSelector.PropertyChanged += ActiveScanTypeSelector_PropertyChanged;

            // Runs once here so the zoom selector has a rectangle before any DataPointsUpdated
            // event arrives.
            UpdateMeasuredRegionRect();
        }

        public void Dispose()
        {
            // Removes the same three handlers added in the constructor. Otherwise the snapshot and
            // the selector keep this view model reachable through their event lists.
            m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
            m_Prototype.DataPointsUpdated -= Prototype_DataPointsUpdated;
            m_ActiveScanTypeSelector.PropertyChanged -= ActiveScanTypeSelector_PropertyChanged;
            
            // After the references are cleared, any property or handler that reads m_Prototype
            // fails.
            m_Parent = null;
            m_Prototype = null;
        }

        #region Event Handlers

        private void UpdateMeasuredRegionRect()
        {
            // Recomputed from the whole snapshot each time, both at construction and after each
            // data-point update.
            m_ZoomSelector.MeasuredRegionRect = Painter.GetMeasuredRect(m_Prototype);
        }

        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Events whose sender is not a Snapshot, and property names not listed below, are
            // ignored.
            var survey = sender as Snapshot;
            if (survey != null)
            {
                switch (args.PropertyName)
                {
                    case "IsSnapshotCurrent":
                        RaisePropertyChangedEvent("IsSnapshotCurrent");
                        break;
                    case "Name":
                        // Goes through the setter, so the name is cleaned and checked again. If
                        // the snapshot echoes a name that this class just stored, m_Name already
                        // matches and the setter does nothing.
                        Name = survey.Name;
                        break;
                    case "Description":
                        // An invalid description from the snapshot makes the setter throw
                        // ValidationException out through this handler.
                        Description = survey.Description;
                        break;
                    case "IsMerged":
                        RaisePropertyChangedEvent("IsMerged");
                        break;
                    case "DataPointCount":
                        RaisePropertyChangedEvent("DataPointCount");
                        break;
                    case "IsCalculable":
                        // Announced under the view model's name for it, not the snapshot's
                        // property name.
                        RaisePropertyChangedEvent("IsEmpty");
                        break;
                    case "BeginTime":
                        RaisePropertyChangedEvent("BeginTime");
                        break;
                    case "EndTime":
                        RaisePropertyChangedEvent("EndTime");
                        break;
                    case "Duration":
                        RaisePropertyChangedEvent("Duration");
                        break;
                }

            }
        }

        private void Prototype_DataPointsUpdated(object sender, EventArgs args)
        {
            UpdateMeasuredRegionRect();
        }

        private void ActiveScanTypeSelector_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var vm = sender as ActiveScanTypeSelectorViewModel;
            // Only a change of the selector's result is written into the snapshot.
            if (vm != null && args.PropertyName == "ActiveScanTargetResult")
            {
                m_Prototype.ActiveScanTargetCurrent = vm.ActiveScanTargetResult;
            }
        }
        #endregion
    }
}
