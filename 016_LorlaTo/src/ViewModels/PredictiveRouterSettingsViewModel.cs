using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects.Constraints;

namespace LorlaTo.ViewModels
{

    /// <summary>
    /// Predictive Router Settings view-model.<br />
    /// Manages display and modification of the router properties.<br />
    /// Note that all collections are kept as observable collections.
    /// Because of this it is not possible to replace any of them:
    /// to set a new collection content all items must be deleted
    /// first and all new items added after that.
    /// </summary>
    public class PredictiveRouterSettingsViewModel : ViewModel, IDisposable
    {
        #region Private fields

        /// <summary>Remembers disposed state</summary>
        private bool m_IsDisposed;

        /// <summary>Parent management view-model</summary>
        private readonly PredictiveRouterManagementViewModel m_Parent;

        /// <summary>Data prototype</summary>
        private readonly Router m_Prototype;

        /// <summary>Model of the router</summary>
        private RouterModel m_Model;

        /// <summary>List of the access points supported by this router model</summary>
        private readonly ObservableCollection<PredictiveAccessPointSettingsViewModel> m_AccessPoints;

        /// <summary>Currently displayed access point</summary>
        private PredictiveAccessPointSettingsViewModel m_AccessPointCurrent;

        /// <summary>Flag indicating that default name was changed manually by user</summary>
        private bool m_IsDefaultNameChanged;

        /// <summary>Flag indicating that adding new band warning is open</summary>
        private bool m_IsAddingBandWarningOpened;

        /// <summary>Flag indicating that band count was changed and preset has to be saved as custom model</summary>
        private bool m_IsBandCountChanged;

        /// <summary>Flag indicating changes done in the view-model</summary>
        private bool m_HasChanges;

        /// <summary>View type for management</summary>
        private PredictiveRouterSettingsType m_SettingsType;

        /// <summary>Height value to save to settings</summary>
        private double? m_HeightToSave;

        #endregion // Private fields

        /// <summary>
        /// Returns parent management view-model
        /// </summary>
        public PredictiveRouterManagementViewModel Parent => m_Parent;

        /// <summary>
        /// Returns the predictive router data prototype
        /// </summary>
        public Router Prototype => m_Prototype;

        /// <summary>
        /// Model of the router
        /// </summary>
        public RouterModel Model {
          get                                                    { return m_Model;               }
          set {
              m_Prototype.Model = value.Id;
              // Clearing the current access point before the band list is rebuilt keeps the view
              // from showing an access point whose data is about to be removed.
              AccessPointCurrent = null;
              m_Model = value;
              // The alias is regenerated from the new model only while the user has not typed a
              // name of their own.
              if (!(m_IsDefaultNameChanged))
              {
                  m_Prototype.Alias        = GetDefaultAlias();
                  RaisePropertyChangedEvent("Alias");
              }

              // Bands are removed one by one from the end instead of replacing the collection,
              // because the collection is observable and must keep its identity for bound views.
              foreach (RouterBand band in m_Prototype.Bands.Reverse())
              {
                  m_Prototype.Bands.Remove(band);
              }
              m_AccessPoints.Clear();

              // A preset model that carries band presets builds its access points from those; any
              // other model, or a preset with a null or empty preset list, falls back to the
              // model's own bands.
              if (m_Model.IsPreset && (0 < m_Model.BandPresets?.Count))
              {
                  foreach (var bandPreset in m_Model.BandPresets)
                  {
                      var accessPoint       = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, bandPreset);
                      m_Prototype.Bands.Add(accessPoint.Data);
                      m_AccessPoints.Add(accessPoint);
                  }
              }
              else
              {
                  foreach (var band in m_Model.Bands)
                  {
                      var accessPoint       = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, band);
                      m_Prototype.Bands.Add(accessPoint.Data);
                      m_AccessPoints.Add(accessPoint);
                  }
              }

              AccessPointCurrent = m_AccessPoints.FirstOrDefault();

              RaisePropertyChangedEvent("NameModel");
          }
        }

        /// <summary>
        /// List of the access points supported by this router model
        /// </summary>
        public ObservableCollection<PredictiveAccessPointSettingsViewModel> AccessPoints => m_AccessPoints;

        /// <summary>
        /// Currently displayed access point
        /// </summary>
        public PredictiveAccessPointSettingsViewModel AccessPointCurrent
        {
          get                                                    { return m_AccessPointCurrent;    }
          set {
            if (m_AccessPointCurrent != value)
            {
                m_AccessPointCurrent = value;
                RaisePropertyChangedEvent("AccessPointCurrent");
            }
          }
        }

        /// <summary>
        /// Router alias (default name corrector)
        /// </summary>
        public string Alias
        {
            get                                                    { return m_Prototype.Alias;       }
            set
            {
                if (m_Prototype.Alias != value)
                {
                  string filtered = Naming.GetLegalFrom(value, Naming.Rule.ProjectItemDefaultName);
                  if (!string.IsNullOrWhiteSpace(filtered))
                  {
                    // The router being edited maps to null so that its current alias never counts
                    // as a clash with itself.
                    var proposals = m_Prototype.Parent.Routers.Select(o => (o == m_Prototype) ? null : o.Alias).ToList();
                    // Names are compared ignoring case, so an alias differing only in letter case
                    // from another router's counts as a duplicate.
                    if (proposals.Any(o => string.Equals(o, filtered, StringComparison.InvariantCultureIgnoreCase)))
                    {
                      // On a clash a revised unique name is proposed; accepting the dialog keeps
                      // it, and any other answer drops the edit, leaving the old alias in place.
                      string revise = Naming.Revise(filtered, proposals, true, null, false, Naming.Rule.ProjectItemDefaultName);
                      if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(revise)) == DgBoxButtonResult.OK)
                      {
                        filtered = revise;
                      }
                      else
                      {
                        filtered = null;
                      }
                    }
                    if (!string.IsNullOrWhiteSpace(filtered))
                    {
                      m_Prototype.Alias           = filtered;
                      m_IsDefaultNameChanged      = true;
                      m_HasChanges = true;
                    }
                  }
                  // The event is raised even when the edit was rejected or filtered to nothing, so
                  // the bound field snaps back to the stored alias.
                  RaisePropertyChangedEvent("Alias");
                }
            }
        }

        /// <summary>
        /// Router name: vendor/model combination
        /// </summary>
        public string NameModel
        {
            get
            { 
                if (m_Model != null)
                {
                  // Custom models show a fixed resource name; others show the vendor and model
                  // joined by a slash.
                  return (m_Model.IsCustom ? Resources.Strings.Doc.Predictive_DefaultNameCustomRouterModel : (m_Model.Parent.Name + "/" + m_Model.Name));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Flag indicating that default name was changed manually by user
        /// </summary>
        public bool IsDefaultNameChanged
        {
            get                                                    { return m_IsDefaultNameChanged; }
            set                                                    { m_IsDefaultNameChanged = value;  }
        }

        /// <summary>
        /// Flag to open or close the warning of adding new band after added
        /// </summary>
        public bool IsOpenWarningAddingBand
        {
            get                                                    { return m_IsAddingBandWarningOpened; }
            set
            {
                if (m_IsAddingBandWarningOpened != value)
                {
                    m_IsAddingBandWarningOpened = value;
                    RaisePropertyChangedEvent("IsOpenWarningAddingBand");
                }
            }
        }

        /// <summary>
        /// Returns if number of band of device in this view model change first time or not
        /// </summary>
        public bool IsChangedBandsCount => m_IsBandCountChanged;

        /// <summary>
        /// Flag indicating changes done in the view-model
        /// </summary>
        public bool HasChanges
        {
          get                                                    { return m_HasChanges;             }
          set
          {
              if (m_HasChanges != value)
              {
                  m_HasChanges = value;
                  RaisePropertyChangedEvent("HasChanges");
                  // Commands built through Cmd must re-query their can-execute state, since some
                  // depend on whether changes exist.
                  Cmd.RaiseCanExecuteChangedEvent();
              }
          }
        }

        /// <summary>
        /// View type for management
        /// </summary>
        public PredictiveRouterSettingsType SettingsType
        {
          get                                                    { return m_SettingsType;    }
          set                                                    { 
              if (m_SettingsType != value)
              {
                  m_SettingsType = value;
                  RaisePropertyChangedEvent("SettingsType");
              }
          }
        }

        /// <summary>
        /// Height of the router
        /// </summary>
        public double Height
        {
          // Converts the stored meter value to the display unit on every read, so a change of
          // IsMetric only needs a property-changed event to refresh the view.
          get                                                    { return LengthTypeHelpers.ConvertLength(m_Prototype.Height, LengthType.Meter, (AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Foot)); }
          set
          {
            // Height is stored in meters whatever the display unit; input is converted from feet
            // when IsMetric is off, then clamped to 0..10000 m. Example: entering 32.8 with feet
            // shown stores about 10.0 m.
            value = Math.Max(0.0, Math.Min(LengthTypeHelpers.ConvertLength(value, (AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Foot), LengthType.Meter), 10000.0));
            if (m_Prototype.Height != value) 
            {
              // Staging the value here lets SaveHeightToSettings push only a height the user
              // actually edited; null means no edit was made.
              m_HeightToSave = m_Prototype.Height = value;
              m_HasChanges = true;
              RaisePropertyChangedEvent("Height");
            }
          }
        }

        /// <summary>
        /// Height Unit Name
        /// </summary>
        public string HeightUnitName { get { return Resources.Strings.DocHelper.GetLengthTypeTinyName(AppSettings.Default.IsMetric ? LengthType.Meter : LengthType.Foot); } }

        /// <summary>
        /// Command to go back to the previous view or close the window
        /// </summary>
        public ICommand CancelCommand 
        { 
           get
           {
              return Cmd.Create<Window>(
                (window) =>
                {
                    if (m_IsDisposed) throw new ObjectDisposedException("CancelCommand");

                    // Back navigation goes from the antenna list to settings first, then from
                    // antenna view to access point view, and only then closes the window.
                    if (Parent?.ManagementType == PredictiveRouterManagementType.AntennaList)
                    {
                        Parent?.BackToSettingsCommand.Execute(null);
                    }
                    else if (SettingsType == PredictiveRouterSettingsType.Antenna)
                    {
                        SettingsType = PredictiveRouterSettingsType.AccessPoint;
                    }
                    else
                    {
                        window?.Close();
                    }
                },
                // this will be evaluated before the command is invoked
                (window) =>
                {
                    return !m_IsDisposed;
                }
                );    
          }
        }

        /// <summary>
        /// Command to add new access point
        /// </summary>
        public ICommand AddBandCommand
        {
          get
          {
            return Cmd.Create<BandType>(
                (type) =>
                {
                    if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

                    // Band types other than these three radio bands are ignored by this command.
                    if ((m_Model is not null) && ((type == BandType.Radio_2400_MHz) || (type == BandType.Radio_5000_MHz) || 
                        (type == BandType.Radio_6000_MHz)))
                    {
                      bool isAddingBandDone = false;
                      // Changing the band count of a non-custom model requires the user to confirm
                      // converting the router to the custom model; cancelling leaves the bands
                      // untouched.
                      if (m_Model.IsCustom) isAddingBandDone = true;
                      else if (Root.Default.Router.OpenDgBox(DgBox.GetMakeCustomAccessPointInfoViewModel()) == DgBoxButtonResult.OK)
                      {
                        SetCustomModel();
                        isAddingBandDone = true;
                      }

                      // The band is added only if the current model can supply a band of the
                      // requested type.
                      if ((m_Model is not null) && isAddingBandDone && m_Model.TryGetRouterModelBand(type, out var band))
                      {
                        var viewModel = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, band);

                        m_Prototype.Bands.Add(viewModel.Data);
                        m_AccessPoints.Add(viewModel);
                        // Keeps new bands in the same order as the rest: by type, then by id.
                        SortAccessPoints();
                        AccessPointCurrent = viewModel;
                        // The add-band warning is shown at most once: the project-level flag is
                        // cleared and the project marked changed so that the cleared flag is
                        // persisted.
                        if (m_Prototype.Parent.Parent.Parent.IsOpenWarningAddingBand)
                        {
                          m_Prototype.Parent.Parent.Parent.IsOpenWarningAddingBand = false;
                          m_Prototype.Parent.MarkAsChanged(DateTime.UtcNow);
                          IsOpenWarningAddingBand = true;
                        }
                        m_IsBandCountChanged = true;
                        m_HasChanges = true;
                      }
                    }
                });
          }
        }
        
        /// <summary>
        /// Command to remove current access point
        /// </summary>
        public ICommand RemoveCurrentAccessPointCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                      bool isRemovingBandDone = false;
                      if (m_Model.IsCustom) isRemovingBandDone = true;
                      else if (Root.Default.Router.OpenDgBox(DgBox.GetMakeCustomAccessPointInfoViewModel()) == DgBoxButtonResult.OK)
                      {
                        SetCustomModel();
                        isRemovingBandDone = true;
                      }

                      if (isRemovingBandDone)
                      {
                        // Data and view-model are removed independently, each only if present, so
                        // a mismatch between the two lists does not throw.
                        if (m_Prototype.Bands.Contains(m_AccessPointCurrent.Data))
                        {
                          m_Prototype.Bands.Remove(m_AccessPointCurrent.Data);
                        }
                        if (m_AccessPoints.Contains(m_AccessPointCurrent))
                        {
                          m_AccessPoints.Remove(m_AccessPointCurrent);
                        }
                        AccessPointCurrent = m_AccessPoints.FirstOrDefault();
                        m_IsBandCountChanged = true;
                        m_HasChanges = true;
                      }
                    },
                    // this will be evaluated before the command is invoked
                    () =>
                    {
                        // Removal is disabled while only one access point is left, so a router
                        // always keeps at least one band.
                        return (!m_IsDisposed && (m_AccessPointCurrent != null) && (m_AccessPoints.Count > 1) && (m_Model != null));
                    });
            }
        }

        /// <summary>
        /// Resets the configuration to what was chosen in the last step
        /// </summary>
        public ICommand ResetCommand 
        { 
            get
            {
                return Cmd.Create(
                    () =>
                    {
                      if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

                      foreach (var band in m_Prototype.Bands.Reverse())
                      {
                          m_Prototype.Bands.Remove(band);
                      }
                      m_AccessPoints.Clear();

                      // Reset rebuilds from the model's bands, not band presets, and sets height
                      // to 1.0 m directly, without staging it for SaveHeightToSettings.
                      foreach (var band in m_Model.Bands)
                      {
                          var accessPoint = new PredictiveAccessPointSettingsViewModel(this, m_Prototype, band);
                          m_Prototype.Bands.Add(accessPoint.Data);
                          m_AccessPoints.Add(accessPoint);
                      }
                      m_Prototype.Height = 1.0;
                      RaisePropertyChangedEvent("Height");
                      AccessPointCurrent = m_AccessPoints.FirstOrDefault();
                      m_HasChanges = true;
                    });
            }
        }

        /// <summary>
        /// Initialising constructor
        /// </summary>
        /// <param name="parent">Parent management view-model</param>
        /// <param name="data">Predictive router data</param>
        /// <param name="model">Model of the router</param>
        /// <param name="bandCurrent">Index of the access point to display first</param>
        public PredictiveRouterSettingsViewModel(PredictiveRouterManagementViewModel parent, Router data, RouterModel model, int bandCurrent)
        {
          if (parent == null) throw new BaseFramework.Core.Exceptions.ParameterException("parent", parent);
          if (data   == null) throw new BaseFramework.Core.Exceptions.ParameterException("data",   data);

          m_IsDisposed                      = false;
          m_Parent                          = parent;
          m_Model                           = model;
          m_Prototype                       = data;
          m_IsDefaultNameChanged            = false;

          m_AccessPoints                    = new ObservableCollection<PredictiveAccessPointSettingsViewModel>();
          m_AccessPointCurrent              = null;

          m_IsAddingBandWarningOpened       = false;
          m_IsBandCountChanged              = false;
          m_HasChanges                      = false;
          m_SettingsType                    = PredictiveRouterSettingsType.AccessPoint;
          m_HeightToSave                    = null;

          // With a null model no access points are built and the current access point stays null.
          if (m_Model is not null)
          {
            foreach (var band in m_Prototype.Bands)
            {
              // Router bands whose type the model does not offer are skipped and get no access
              // point view-model.
              if (m_Model.Bands.Any(o => (o.Type == band.Type)))
              {
                var accessPoint               = new PredictiveAccessPointSettingsViewModel(this, band, m_Model.Bands.FirstOrDefault(o => (o.Type == band.Type)));
                m_AccessPoints.Add(accessPoint);
                if (m_Prototype.BandCurrent == band)
                {
                  m_AccessPointCurrent        = accessPoint;
                }
              }
            }
          }

          // An in-range bandCurrent index overrides the router's stored current band; out-of-range
          // or negative values fall back to the stored band or the first one.
          if (bandCurrent >= 0 && bandCurrent < AccessPoints.Count)
          {
            m_AccessPointCurrent = AccessPoints[bandCurrent];
          }
          if (m_AccessPointCurrent is null)
          {
            m_AccessPointCurrent = m_AccessPoints.FirstOrDefault();
          }

          // Subscribing to the global settings object ties this instance to it until Dispose
          // unsubscribes.
          AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// Clean-up method
        /// </summary>
        public void Dispose()
        {
            if (!(m_IsDisposed))
            {
              AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

              foreach (var viewModel in m_AccessPoints)
              {
                  viewModel.Dispose();
              }
              m_AccessPoints.Clear();

              m_Model                       = null;
              m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns the default name of the router built from the model information
        /// </summary>
        private string GetDefaultAlias()
        {
          // The default alias is revised against all routers' aliases, the edited one included, so
          // it stays unique in the project.
          return Naming.Revise(GetProposedNameWithModelInfo(), from o in m_Prototype.Parent.Routers select o.Alias, false, null, false, Naming.Rule.ProjectItemDefaultName);
          string GetProposedNameWithModelInfo()
          {
            // Custom preset models use their own name, other custom models a fixed resource name,
            // and vendor models "vendor model" with a space.
            return (m_Model.IsCustom ? (m_Model.IsPreset ? m_Model.Name : Resources.Strings.Doc.Predictive_DefaultNameCustomRouter) : (m_Model.Parent.Name + " " + m_Model.Name));
          }
        }

        /// <summary>
        /// Sorts access point by Band type id
        /// </summary>
        private void SortAccessPoints()
        {
          // The second OrderBy replaces the first as the primary key; being a stable sort it keeps
          // id order within each type, giving type then id. Example: (5 GHz,1),(2.4 GHz,3),(2.4
          // GHz,2) becomes (2.4 GHz,2),(2.4 GHz,3),(5 GHz,1).
          var bands = m_Prototype.Bands.OrderBy(o => o.Id).OrderBy(o => o.Type).ToList();
          foreach(RouterBand band in m_Prototype.Bands.Reverse())
          {
            m_Prototype.Bands.Remove(band); 
          }
          foreach(RouterBand band in bands)
          {
            m_Prototype.Bands.Add(band);
          }

          // View-models are moved in place rather than re-added, so the observable collection
          // keeps its items and bindings.
          var accessPointVMs = m_AccessPoints.OrderBy(o => o.Data.Id).OrderBy(o => o.Data.Type).ToList();
          for (int i = 0; i < accessPointVMs.Count; i++)
          {
            m_AccessPoints.Move(m_AccessPoints.IndexOf(accessPointVMs[i]), i);
          }
        }

        /// <summary>
        /// Set Custom Model
        /// </summary>
        private void SetCustomModel()
        {
          // Switching the model list to the custom vendor and type makes its ModelCurrent the
          // custom model whose data is then taken over.
          m_Parent.ModelListViewModel.VendorCurrent = m_Parent.ModelListViewModel.Vendors.FirstOrDefault(o => o.IsCustom);
          m_Parent.ModelListViewModel.ModelType     = PredictiveRouterModelType.Custom;

          var customModel   = m_Parent.ModelListViewModel.ModelCurrent.Data;
          m_Prototype.Model = customModel.Id;
          m_Model           = customModel;
          // Existing access points are rebound to matching bands of the custom model so their
          // settings carry over.
          foreach (var accessPoints in m_AccessPoints)
          {
            if (customModel.TryGetRouterModelBand(accessPoints.BandType, out var band))
            {
              accessPoints.UpdatedCustomModel(band);
            }
          }
          RaisePropertyChangedEvent(nameof(NameModel));
        }

        /// <summary>
        /// Push staged changes to the AppSettings object
        /// </summary>
        public void SaveHeightToSettings()
        {
          if (m_HeightToSave != null)
          {
            AppSettings.Default.RouterHeight = (double)m_HeightToSave;
          }
        }

        /// <summary>
        /// External Settings Change event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only a change of the metric setting affects the displayed height and its unit name.
            if (sender is AppSettings && args.PropertyName == nameof(AppSettings.Default.IsMetric))
            {
              RaisePropertyChangedEvent("Height");
              RaisePropertyChangedEvent("HeightUnitName");
            }
        }
    }
}
