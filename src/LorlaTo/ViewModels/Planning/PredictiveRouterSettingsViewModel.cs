/*
 * Edits one router's settings in a dialog: its alias, its height and its set of band access
 * points. Edits are written straight into the router object (m_Prototype), and a list of per-band
 * view models is kept in step with the router's Bands. The constructor builds that list from the
 * router's bands that match the model and picks the current band. It then stores a hash of alias,
 * height and band states, which EvaluateChanges compares with the live state to set HasChanges.
 * Changing Model rebuilds every band, and adding or removing a band on a non-custom model first
 * asks to switch to the custom model. Dispose unhooks the settings event and disposes the band
 * view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveRouterSettingsViewModel : DataErrorInfoViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set once by Dispose; afterwards the commands either throw ObjectDisposedException or
        /// report that they cannot execute.
        /// </summary>
        private bool m_IsDisposed;
        private readonly PredictiveRouterManagementViewModel m_Parent;
        private readonly Router m_Prototype;
        /// <summary>
        /// May be null, because the constructor accepts a null model and Dispose clears it.
        /// </summary>
        private RouterModel m_Model;
        private readonly ObservableCollection<PredictiveAccessPointSettingsViewModel> m_AccessPoints;
        private PredictiveAccessPointSettingsViewModel m_AccessPointCurrent;
        /// <summary>
        /// Alias text as shown in the editor; it is copied to m_Prototype.Alias only after it
        /// passes validation and the uniqueness check.
        /// </summary>
        private string m_DirtyAlias;
        /// <summary>
        /// Becomes true once an alias is committed, and from then on stops the Model setter from
        /// overwriting the alias with a generated default.
        /// </summary>
        private bool m_IsDefaultNameChanged;
        private bool m_IsAddingBandWarningOpened;
        private bool m_IsBandCountChanged;
        private bool m_HasChanges;
        private PredictiveRouterSettingsType m_SettingsType;
        /// <summary>
        /// Last height set through Height, in meters; it stays null until Height changes the
        /// router, and only then does SaveHeightToSettings write it.
        /// </summary>
        private double? m_HeightToSave;
        /// <summary>
        /// Baseline taken at the end of the constructor and never refreshed here, so HasChanges
        /// always compares against the state at construction.
        /// </summary>
        private int m_OriginalHash;

        /// <summary>
        /// These names serve both as property-changed names and as keys for data-error validation.
        /// </summary>
        private const string HEIGHT = "Height";
        private const string ALIAS = "Alias";

        #endregion

        #region Properties

        public PredictiveRouterManagementViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }
        public Router Prototype
        {
            get
            {
                return m_Prototype;
            }
        }

        public RouterModel Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                // value is dereferenced right away, so a null model throws here.
                m_Prototype.Model = value.Id;
                // The selection is cleared before the bands are torn down, so no band being
                // removed stays current.
                AccessPointCurrent = null;
                m_Model = value;

                // The alias follows the model only until an alias has been committed.
                if (!m_IsDefaultNameChanged)
                {
                    m_DirtyAlias = GetDefaultAlias();
                    m_Prototype.Alias = m_DirtyAlias;
                    RaisePropertyChangedEvent(nameof(Alias));
                }

                // Each band is removed while looping over a reversed sequence of Bands rather than
                // over the live collection.
                foreach (var band in m_Prototype.Bands.Reverse())
                {
                    m_Prototype.Bands.Remove(band);
                }

                m_AccessPoints.Clear();

                // Presets are used only for a preset model with at least one preset band;
                // otherwise one band is built per entry in the model's Bands dictionary.
                if (m_Model.IsPreset && m_Model.BandPresets?.Count > 0)
                {
                    foreach (var band in m_Model.BandPresets)
                    {
                        var data = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, band);
                        m_Prototype.Bands.Add(data.Data);
                        m_AccessPoints.Add(data);
                    }
                }
                else
                {
                    var bands = m_Model.Bands;

                    foreach (var b in bands.Values)
                    {
                        var data = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, b);
                        m_Prototype.Bands.Add(data.Data);
                        m_AccessPoints.Add(data);
                    }
                }
                // The first band becomes current, or null when the model has none.
                AccessPointCurrent = m_AccessPoints.FirstOrDefault();
                // NameModel is computed from m_Model, so it has to be re-raised after the swap.
                RaisePropertyChangedEvent("NameModel");
            }
        }
        public ObservableCollection<PredictiveAccessPointSettingsViewModel> AccessPoints
        {
            get
            {
                return m_AccessPoints;
            }
        }
        public PredictiveAccessPointSettingsViewModel AccessPointCurrent
        {
            get
            {
                return m_AccessPointCurrent;
            }
            set
            {
                if (m_AccessPointCurrent != value)
                {
                    m_AccessPointCurrent = value;
                    RaisePropertyChangedEvent(nameof(AccessPointCurrent));
                }
            }
        }
        public string Alias
        {
            get
            {
                return m_DirtyAlias;
            }
            set
            {
                // A null value is stored as empty text, so validation and the hash never see null.
                m_DirtyAlias = value ?? string.Empty;
                RaisePropertyChangedEvent(ALIAS);
                Cmd.RaiseCanExecuteChangedEvent();

                // The alias is committed only when it is non-blank, legal for Naming and different
                // from the router's alias; otherwise only the displayed text changes and
                // OnDataErrorInfoProperty flags it.
                if (!string.IsNullOrWhiteSpace(m_DirtyAlias) && Naming.IsLegal(m_DirtyAlias) && m_Prototype.Alias != m_DirtyAlias)
                {
                    var ok = true;
                    var name = m_DirtyAlias;
                    // This router's own entry becomes null, so it never collides with itself.
                    var list = m_Prototype.Parent.Routers.Select(o => (o != m_Prototype) ? o.Alias : null).ToList();

                    // The match ignores case under the invariant culture; for example "ap1"
                    // collides with an existing "AP1".
                    if (list.Any(o => string.Equals(o, name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Naming.Revise proposes a name outside the list. If the user declines it,
                        // nothing is committed and the editor keeps showing the duplicate.
                        var revised = Naming.Revise(name, list, true);
                        ok = false;

                        var message = DgBox.GetNameAlreadyExistsErrorViewModel(revised);

                        if (App.Navigator.Alert(message) == DgBoxButtonResult.Yes)
                        {
                            name = revised;
                            m_DirtyAlias = name;
                            ok = true;
                            RaisePropertyChangedEvent(nameof(Alias));
                        }
                    }

                    if (ok)
                    {
                        m_Prototype.Alias = name;
                        // Marks the alias as user-chosen, so later model changes leave it alone.
                        m_IsDefaultNameChanged = true;
                        EvaluateChanges();
                    }
                }
            }
        }
        public string NameModel
        {
            get
            {
                if (m_Model != null)
                {
                    // Custom models show a fixed resource name; the others show "vendor/model",
                    // built from the parent's name.
                    return m_Model.IsCustom ? Doc.CustomRouterDefaultName : m_Model.Parent.Name + "/" + m_Model.Name;
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        public bool IsDefaultNameChanged
        {
            get
            {
                return m_IsDefaultNameChanged;
            }
            set
            {
                m_IsDefaultNameChanged = value;
            }
        }
        public bool IsOpenWarningAddingBand
        {
            get
            {
                return m_IsAddingBandWarningOpened;
            }
            set
            {
                if (m_IsAddingBandWarningOpened != value)
                {
                    m_IsAddingBandWarningOpened = value;
                    RaisePropertyChangedEvent(nameof(IsOpenWarningAddingBand));
                }
            }
        }
        /// <summary>
        /// Set to true by adding or removing a band and never reset by this class.
        /// </summary>
        public bool IsChangedBandsCount
        {
            get
            {
                return m_IsBandCountChanged;
            }
        }
        public bool HasChanges
        {
            get
            {
                return m_HasChanges;
            }
            set
            {
                if (m_HasChanges != value)
                {
                    m_HasChanges = value;
                    RaisePropertyChangedEvent(nameof(HasChanges));
                    Cmd.RaiseCanExecuteChangedEvent();
                }
            }
        }
        public PredictiveRouterSettingsType SettingsType
        {
            get
            {
                return m_SettingsType;
            }
            set
            {
                if (m_SettingsType != value)
                {
                    m_SettingsType = value;
                    RaisePropertyChangedEvent(nameof(SettingsType));
                }
            }
        }
        public double Height
        {
            get
            {
                // The router stores meters; the value is shown in meters or feet, depending on the
                // metric setting.
                return LengthTypeHelpers.ConvertLength(m_Prototype.Height, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet);
            }
            set
            {
                // The input is converted from the display unit to meters and clamped to 0–10000 m.
                // For example, 100 ft becomes 30.48 m, -5 becomes 0, and 20000 m becomes 10000.
                value = Math.Max(0, Math.Min(LengthTypeHelpers.ConvertLength(value, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet, LengthType.Meters), 10000));

                if (m_Prototype.Height != value)
                {
                    // The router and the pending value to save get the same clamped meters.
                    m_HeightToSave = m_Prototype.Height = value;
                    EvaluateChanges();
                }
                // Raised even when nothing changed, so a clamped or rejected entry is shown again
                // with the stored value.
                RaisePropertyChangedEvent(HEIGHT);
            }
        }
        public string HeightLabel
        {
            get
            {
                return Doc.Text_HeightRouter + ", " + DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet) + ":";
            }
        }
        /// <summary>
        /// Write-only: setting true re-evaluates HasChanges, and false does nothing.
        /// </summary>
        public bool IsDirtyValueChanged
        {
            set
            {
                if (value)
                {
                    EvaluateChanges();
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Cancels the access point settings and returns the application to the previous step with no changes in selection.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                var execute = new Cmd.Operation<System.Windows.Window>((window) =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException(nameof(CancelCommand));
                    }

                    // Back-navigation has three stages in this order: in antenna-list mode the
                    // parent returns to settings; on the antenna page it returns to the
                    // access-point page; otherwise the window closes.
                    if (Parent?.ManagementType == PredictiveRouterManagementType.AntennaList)
                    {
                        Parent?.BackToSettingsCommand.Execute(null);
                        return;
                    }

                    if (SettingsType == PredictiveRouterSettingsType.Antenna)
                    {
                        SettingsType = PredictiveRouterSettingsType.AccessPoint;
                        return;
                    }

                    window?.Close();
                });
                var canExecute = new Cmd.Condition<System.Windows.Window>((window) =>
                {
                    return !m_IsDisposed;
                });

                return Cmd.Create(execute, canExecute);
            }
        }
        /// <summary>
        /// Adds another one band to the current access point.
        /// </summary>
        public ICommand AddBandCommand
        {
            get
            {
                var operation = new Cmd.Operation<BandType>((type) =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    // Only these three band types are accepted; any other value does nothing.
                    if (type == BandType.Band24 || type == BandType.Band5 || type == BandType.Band6)
                    {
                        var added = false;

                        // With no model or a custom model, the band is added directly. Otherwise
                        // the user must accept switching to the custom model, which SetCustomModel
                        // performs.
                        if (m_Model == null || m_Model.IsCustom)
                        {
                            added = true;
                        }
                        else
                        {
                            var answer = App.Navigator.Alert(DgBox.GetMakeCustomAccessPointInfoViewModel());

                            if (answer == DgBoxButtonResult.Yes)
                            {
                                SetCustomModel();
                                added = true;
                            }
                        }

                        // Even when added is true, nothing happens unless there is a model and it
                        // has a band base of that type.
                        if (m_Model != null && added && m_Model.Bands.TryGetValue(type, out var band))
                        {
                            var data = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, band);
                            m_Prototype.Bands.Add(data.Data);
                            m_AccessPoints.Add(data);
                            // Keeps the router's bands and the list ordered by type, then by id.
                            SortAccessPoints();
                            AccessPointCurrent = data;

                            // A flag three Parent levels up marks a pending warning. It is
                            // consumed there, the router's parent is marked changed with the UTC
                            // time, and the warning is raised locally.
                            if (m_Prototype.Parent.Parent.Parent.IsOpenWarningAddingBand)
                            {
                                m_Prototype.Parent.Parent.Parent.IsOpenWarningAddingBand = false;
                                m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
                                IsOpenWarningAddingBand = true;
                            }
                            m_IsBandCountChanged = true;
                            EvaluateChanges();
                        }
                    }
                });

                return Cmd.Create(operation);
            }
        }
        /// <summary>
        /// Removes the current access point.
        /// </summary>
        public ICommand RemoveCurrentAccessPointCommand
        {
            get
            {
                // Uses the same gate as adding a band: removing a band from a non-custom model
                // needs consent to switch to the custom model.
                var execute = new Cmd.Operation(() =>
                {
                    var isCustomNow = false;
                    if (m_Model.IsCustom)
                    {
                        isCustomNow = true;
                    }
                    else
                    {
                        var answer = App.Navigator.Alert(DgBox.GetMakeCustomAccessPointInfoViewModel());
                        if (answer == DgBoxButtonResult.Yes)
                        {
                            SetCustomModel();
                            isCustomNow = true;
                        }
                    }

                    if (isCustomNow)
                    {
                        // Both removals are guarded, so a band missing from either collection does
                        // not stop the other removal.
                        if (m_Prototype.Bands.Contains(m_AccessPointCurrent.Data))
                        {
                            m_Prototype.Bands.Remove(m_AccessPointCurrent.Data);
                        }

                        if (m_AccessPoints.Contains(m_AccessPointCurrent))
                        {
                            m_AccessPoints.Remove(m_AccessPointCurrent);
                        }

                        // After removal, the first remaining band becomes current.
                        AccessPointCurrent = m_AccessPoints.FirstOrDefault();
                        m_IsBandCountChanged = true;
                        EvaluateChanges();
                    }
                });
                var canExecute = new Cmd.Condition(() =>
                {
                    // At least two bands must exist, so the last band can never be removed.
                    return !m_IsDisposed && m_AccessPointCurrent != null && m_AccessPoints.Count > 1 && m_Model != null;
                });
                return Cmd.Create(execute, canExecute);
            }
        }

        /// <summary>
        /// Rebuilds the bands from m_Model.Bands, ignoring presets, and sets the height to 1 meter;
        /// it leaves the alias and m_HeightToSave untouched and throws if m_Model is null.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    foreach (var band in m_Prototype.Bands.Reverse())
                    {
                        m_Prototype.Bands.Remove(band);
                    }

                    m_AccessPoints.Clear();

                    var bands = m_Model.Bands;

                    foreach (var b in bands.Values)
                    {
                        var data = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, b);
                        m_Prototype.Bands.Add(data.Data);
                        m_AccessPoints.Add(data);
                    }

                    m_Prototype.Height = 1;
                    RaisePropertyChangedEvent(HEIGHT);
                    AccessPointCurrent = m_AccessPoints.FirstOrDefault();
                    EvaluateChanges();
                });
            }
        }

        #endregion

        /// <summary>
        /// parent and data are required; model may be null, in which case no access points are
        /// listed. bandCurrent is an index into the resulting list.
        /// </summary>
        public PredictiveRouterSettingsViewModel(PredictiveRouterManagementViewModel parent, Router data, RouterModel model, int bandCurrent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (data == null)
            {
                throw new ParameterException(nameof(data), data);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Model = model;
            m_Prototype = data;
            m_DirtyAlias = m_Prototype.Alias ?? string.Empty;
            m_IsDefaultNameChanged = false;
            m_AccessPoints = new ObservableCollection<PredictiveAccessPointSettingsViewModel>();
            m_AccessPointCurrent = null;
            m_IsAddingBandWarningOpened = false;
            m_IsBandCountChanged = false;
            m_HasChanges = false;
            m_SettingsType = PredictiveRouterSettingsType.AccessPoint;
            m_HeightToSave = null;

            if (m_Model != null)
            {
                foreach (var band in m_Prototype.Bands)
                {
                    // Only router bands whose type exists in the model get a view model; the
                    // others stay on the router but are not listed.
                    if (m_Model.Bands.TryGetValue(band.Type, out var mbase))
                    {
                        var item = new PredictiveAccessPointSettingsViewModel(this, band, mbase);
                        m_AccessPoints.Add(item);

                        // The router's own current band becomes the first choice of selection.
                        if (m_Prototype.BandCurrent == band)
                        {
                            m_AccessPointCurrent = item;
                        }
                    }
                }
            }

            // An in-range bandCurrent overrides that choice; -1 or an index past the end is
            // ignored, with a fallback to the first band.
            if (0 <= bandCurrent && bandCurrent < AccessPoints.Count)
            {
                m_AccessPointCurrent = AccessPoints[bandCurrent];
            }

            if (m_AccessPointCurrent == null)
            {
                m_AccessPointCurrent = m_AccessPoints.FirstOrDefault();
            }

            RegisterDataErrorInfoProperty(HEIGHT);
            RegisterDataErrorInfoProperty(ALIAS);

            // Subscribes to a shared settings object, so an instance stays referenced until
            // Dispose removes the handler.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // The baseline is taken after the list is built, so HasChanges starts out false.
            m_OriginalHash = GetCurrentStateHash();
        }

        #region Methods

        /// <summary>
        /// Releases all resources used by this <see cref="PredictiveRouterSettingsViewModel" />.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                foreach (var item in m_AccessPoints)
                {
                    item.Dispose();
                }

                m_AccessPoints.Clear();
                m_Model = null;
                m_IsDisposed = true;
            }
        }
        /// <summary>
        /// Height is invalid when it exceeds the height of Parent.Parent; the message shows both
        /// heights in the display unit. An invalid alias returns a single space, which marks an
        /// error without text.
        /// </summary>
        protected override string OnDataErrorInfoProperty(string name)
        {
            string result = null;

            switch (name)
            {
                case HEIGHT:
                    if (m_Prototype.Parent.Parent.Height < m_Prototype.Height)
                    {
                        LengthType type = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
                        var hzone = LengthTypeHelpers.ConvertLength(m_Prototype.Parent.Parent.Height, LengthType.Meters, type);
                        var hodul = LengthTypeHelpers.ConvertLength(m_Prototype.Height, LengthType.Meters, type);
                        result = string.Format(Doc.Text_ZoneHeightWarning, hzone, hodul, DocHelper.GetLengthTypeTinyName(type));
                    }
                    break;
                case ALIAS:
                    if (string.IsNullOrWhiteSpace(m_DirtyAlias) || !Naming.IsLegal(m_DirtyAlias))
                    {
                        result = " ";
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Combines the alias, the height rounded to 3 decimals and each band's own hash, in list
        /// order, using seed 391 and factor 23; rounding makes height differences below a
        /// millimeter count as unchanged.
        /// </summary>
        private int GetCurrentStateHash()
        {
            int hash = 391 + (m_DirtyAlias?.GetHashCode() ?? 0);
            hash = (hash * 23) + Math.Round(m_Prototype.Height, 3).GetHashCode();

            if (m_AccessPoints != null)
            {
                foreach (var b in m_AccessPoints)
                {
                    hash = (hash * 23) + b.GetCurrentStateHash();
                }
            }

            return hash;
        }

        private string GetDefaultAlias()
        {
            // Custom preset models use the model name, other custom models use a resource default,
            // and the rest use "vendor model"; Naming.Revise checks the result against the aliases
            // of all routers, this one included.
            return Naming.Revise((m_Model.IsCustom) ? (((m_Model.IsPreset) ? m_Model.Name : Doc.CustomRouterPresetDefaultName)) : (m_Model.Parent.Name + " " + m_Model.Name), m_Prototype.Parent.Routers.Select(o => o.Alias));
        }
        private void SortAccessPoints()
        {
            // LINQ OrderBy is stable, so sorting by Id and then by Type yields Type order with
            // ties broken by Id.
            var list = m_Prototype.Bands.OrderBy(o => o.Id).OrderBy(o => o.Type).ToList();

            foreach (var band in m_Prototype.Bands.Reverse())
            {
                m_Prototype.Bands.Remove(band);
            }

            foreach (var item in list)
            {
                m_Prototype.Bands.Add(item);
            }

            var accpoints = m_AccessPoints.OrderBy(o => o.Data.Id).OrderBy(o => o.Data.Type).ToList();

            for (var i = 0; i < accpoints.Count; i++)
            {
                // Moving each item to its target index in turn reorders the collection in place
                // with move notifications instead of rebuilding it.
                m_AccessPoints.Move(m_AccessPoints.IndexOf(accpoints[i]), i);
            }
        }

        private void SetCustomModel()
        {
            // Switches the parent's model list to the custom vendor and custom type, then adopts
            // that list's current model.
            m_Parent.ModelListViewModel.VendorCurrent = m_Parent.ModelListViewModel.Vendors.FirstOrDefault(o => o.IsCustom);
            m_Parent.ModelListViewModel.ModelType = PredictiveRouterModelType.Custom;
            var model = m_Parent.ModelListViewModel.ModelCurrent.Data;
            m_Prototype.Model = model.Id;
            m_Model = model;

            // Existing bands are kept and pointed at the custom model's matching band bases; bands
            // with no match are left as they are.
            foreach (var band in m_AccessPoints)
            {
                if (model.Bands.TryGetValue(band.BandType, out var mbase))
                {
                    band.UpdatedCustomModel(mbase);
                }
            }

            RaisePropertyChangedEvent(nameof(NameModel));
        }

        public void SaveHeightToSettings()
        {
            // Writes only if Height changed the router since construction.
            if (m_HeightToSave.HasValue)
            {
                AppSettings.Default.RouterHeight = m_HeightToSave.Value;
            }
        }

        public void EvaluateChanges()
        {
            // Undoing every edit brings the hash back to the baseline, which sets HasChanges to
            // false again.
            HasChanges = !(m_OriginalHash == GetCurrentStateHash());
        }

        #endregion

        #region Event Handlers

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the displayed height and its label change; the stored meters stay the same.
            if ((sender is AppSettings) && (args.PropertyName == nameof(AppSettings.IsMetric)))
            {
                RaisePropertyChangedEvent(HEIGHT);
                RaisePropertyChangedEvent(nameof(HeightLabel));
            }
        }

        #endregion
    }
}
