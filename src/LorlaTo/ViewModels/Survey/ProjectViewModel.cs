/*
 * Presents a surveying project to the UI: it wraps the Project model, keeps one ZoneViewModel per
 * model zone and exposes commands for zones, aliases, details dialogs and undo/redo. Model events
 * come in through handlers attached in the constructor. Zone list changes insert, remove or
 * replace entries in m_Zones, and a ZoneCurrent change selects the matching view model. Alias and
 * display-setting updates refresh trees, markers and hints. Tab and panel state is derived in a
 * chain: the networks-tab flag drives the work tab, which drives the info panel. Visualizations
 * stay idle until StartVisualizations is called, and Dispose detaches the handlers, disposes the
 * zones and sets m_IsDisposed, which guards the zone, dialog and undo commands and the
 * visualization methods.
 */
namespace LorlaTo.ViewModels.Survey
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Windows;
  using System.Windows.Input;
  using BaseFramework.Diagnostics;
  using BaseFramework.Exceptions;
  using BaseFramework.Formats.Csv;
  using BaseFramework.Modeling;
  using BaseFramework.ViewModels;
  using static BaseFramework.ViewModels.Cmd;
  using LorlaTo.Base.Entities;
  using LorlaTo.Base.Enums;
  using LorlaTo.Base.Services;
  using LorlaTo.Configuration;
  using LorlaTo.Core.Data.Projects;
  using LorlaTo.Core.Data.Survey;
  using LorlaTo.Models;
  using LorlaTo.Resources.Strings;
  using LorlaTo.Views;

  public class ProjectViewModel : ProjectBaseViewModel
  {
    /// <summary>
    /// Handed to every ZoneViewModel this class creates, both in the constructor and in
    /// Zones_Changed.
    /// </summary>
    private readonly SurveyScanOptionsFactory m_ScanOptionsFactory;
    /// <summary>
    /// Set only at the end of Dispose; read by the guards so that nothing acts on a torn-down
    /// model.
    /// </summary>
    private bool m_IsDisposed;
    /// <summary>
    /// Also handed to each zone view model; its PropertyChanged event is watched for visualization
    /// type changes.
    /// </summary>
    private readonly ISurveyDisplaySettings m_DisplaySettings;
    /// <summary>
    /// UI mirror of Prototype.Zones. Zones_Changed keeps it in step with model edits, and
    /// UiZones_CollectionChanged pushes moves made in the UI back to the model.
    /// </summary>
    private readonly ObservableCollection<ZoneViewModel> m_Zones;
    private SurveyWorkTabType m_WorkTabTypeCurrent;
    private bool m_IsNetworksTabAvailable;
    private SurveyInfoPanelType m_InfoPanelTypeCurrent;
    private readonly AppHintsViewModel m_Hints;
    private bool m_IsSettingsPanelOpen;
    /// <summary>
    /// True between StartVisualizations and CancelVisualizations; EnsureCurrentVisualization does
    /// nothing while it is false.
    /// </summary>
    private bool m_IsVisualizationStarted;

    public event EventHandler RequestFocus;

    public event EventHandler ZoneCreationRequested;

    /// <summary>
    /// Casts the base prototype and yields null if it is not a Project, so the members below assume
    /// it is one.
    /// </summary>
    public new Project Prototype => base.Prototype as Project;

    public override AppearanceType AppearanceTypeCurrent
    {
        get
        {
          return AppearanceType.Survey;
        }
    }

    public new ZoneViewModel ZoneCurrent 
    {
        get => base.ZoneCurrent as ZoneViewModel;
        set => base.ZoneCurrent = value;
    }

    public override IEnumerable<ViewModel> BuildingSelectorItems
    {
        get
        {
          return Enumerable.Empty<ViewModel>(); // Surveying projects don't have buildings
        }
    }

    /// <summary>
    /// Rebuilt on every read: the zones in m_Zones order, then a separator, a create-zone item and
    /// a zone-info item. Because each read returns a new list, zone changes raise a property change
    /// for this name so bindings read it again.
    /// </summary>
    public override IEnumerable<ViewModel> ZoneSelectorItems
    {
        get
        {
          var source = new List<ViewModel>();
          source.AddRange(m_Zones);
          source.Add(new MenuSeparatorViewModel());
          source.Add(new MenuItemViewModel(Doc.MenuItem_CreateZone, CreateZoneCommand, null));
          source.Add(new MenuItemViewModel(Doc.MenuItem_GetInfo, ManageZonesCommand, null));
          return source;
        }
    }

    public ObservableCollection<ZoneViewModel> Zones => m_Zones;

    /// <summary>
    /// Computed from the count, so Zones_Changed raises its change by hand on add and remove.
    /// </summary>
    public bool IsProjectEmpty => m_Zones.Count == 0;

    public ICommand CreateZoneCommand
    {
        get
        {
          // A new command object is built on each read of the property. When a zone is open, its
          // cutting tool may interrupt first, and the request is raised only if InterruptIfEnabled
          // returns true. With no current zone, the request is raised at once.
          return Cmd.Create(
            operation: () => {
                if (!m_IsDisposed)
                {
                  if (ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
                  {
                    this.OnZoneCreationRequested(EventArgs.Empty);
                  }
                }
            },
            condition: () => !m_IsDisposed
          );
        }
    }

    public ICommand OpenProjectDetailsCommand
    {
        get
        {
          return Cmd.Create<ZoneViewModel>(
            operation: _ => {
                if (!m_IsDisposed)
                {
                  // Opens the details dialog with a null zone, unlike ManageZonesCommand, which
                  // passes the model's current zone.
                  App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Survey, this.Prototype, null));
                }
            },
            condition: _ => !m_IsDisposed
          );
        }
    }

    public ICommand ManageZonesCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                if (!m_IsDisposed)
                {
                  App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Survey, this.Prototype, this.Prototype.ZoneCurrent));
                }
            },
            condition: () => !m_IsDisposed
          );
        }
    }

    public ICommand ImportAliasesCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                // A file must be picked and the CSV options dialog confirmed before anything is
                // read.
                var options = new CsvFormatOptionsViewModel(true, true, true);
                string path;
                if (App.Navigator.OpeningFileDialog(
                  new DgFilter(Doc.FileFilter_SupportedFileTypes, "*.csv"), 
                  out path
                ) && App.Navigator.Dialog<CsvFormatOptionsWindow>(options))
                {
                  try
                  {
                    // The file is read as UTF-8 and parsed with the chosen options into a separate
                    // storage, so a parse failure leaves the project's aliases untouched.
                    var aliasStorage = AliasManagement.ImportFromCsvFormat(File.ReadAllText(path, Encoding.UTF8), options.CreateCsvFormatOptions());
                    // Collects the BSSID keys of the access point descriptions of every snapshot
                    // in every zone. Only imported aliases for these keys are copied, so entries
                    // for networks the project never recorded are dropped.
                    var bssids = new List<Mac>();
                    bssids.AddRange(Prototype.Zones.SelectMany(z => z.Snapshots.Cast<Snapshot>().SelectMany(s => s.AccessPointDescriptions.Where(o => !bssids.Contains(o.Key)).Select(o => o.Key))));
                    // The Updated handler is detached while aliases are set one by one, so each
                    // Set does not start a full UpdateAliases pass. A single pass runs after the
                    // handler is attached again.
                    Prototype.AliasStorageDefault.Updated -= AliasStorageDefault_Updated;
                    foreach (var pair in aliasStorage)
                    {
                      if (bssids.Contains(pair.Key))
                      {
                        Prototype.AliasStorageDefault.Set(pair.Key, pair.Value);
                      }
                    }
                    Prototype.AliasStorageDefault.Updated += AliasStorageDefault_Updated;
                    UpdateAliases();
                  }
                  catch (CsvFormatException exception)
                  {
                    App.Debug.Log(ImportanceType.Debug, exception, "An error occurred while importing aliases to the current project.");
                    // Line and position from the exception are shifted by one before they are
                    // shown, so a value of 0 appears as 1.
                    App.Navigator.Alert(DgBox.GetImportAliasesCsvFormatErrorViewModel(exception.Line + 1, exception.Position + 1));
                  }
                  catch (Exception exception)
                  {
                    App.Debug.Log(ImportanceType.Debug, exception, "An error occurred while importing aliases to the current project.");
                    App.Navigator.Alert(DgBox.GetImportAliasesErrorViewModel());
                  }
                }
            },
            condition: CanDo
          );

          // Always enabled; the file and options dialogs decide whether anything happens.
          bool CanDo()
          {
            return true;
          }
        }
    }

    public ICommand ExportAliasesCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                // An empty alias storage is never exported, matching the command condition below.
                if (Prototype.AliasStorageDefault.Count != 0)
                {
                  var options = new CsvFormatOptionsViewModel(false, true, true);
                  string path;
                  if (App.Navigator.SavingFileDialog(
                    string.Format("{0} aliases {1:dd-MM-yyyy HH-mm-ss}", Prototype.Name, DateTime.Now), 
                    new DgFilter(Doc.FileFilter_SupportedFileTypes, "*.csv"), 
                    out path,
                    null
                  ))
                  {
                    try
                    {
                      File.WriteAllText(path, AliasManagement.ExportToCsvFormat(Prototype.AliasStorageDefault, options.CreateCsvFormatOptions()), Encoding.UTF8);
                      // Shows the written file only after the write returns, since a throw jumps
                      // to the catch.
                      App.Navigator.ExploreFile(path);
                    }
                    catch (Exception exception)
                    {
                      App.Debug.Log(ImportanceType.Debug, exception, "An error occurred while exporting aliases from the current project.");
                      App.Navigator.Alert(DgBox.GetExportAliasesErrorViewModel());
                    }
                  }
                }
            },
            condition: () => Prototype.AliasStorageDefault.Count != 0
          );
        }
    }

    public ICommand ApplyAliasesCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                // Copies from the application-wide default alias storage into the project's own
                // storage, filtered by the same BSSID set as the import.
                var aliasStorage = App.AliasManagement.AliasStorageDefault;
                if (aliasStorage.Count != 0)
                {
                  var bssids = new List<Mac>();
                  bssids.AddRange(Prototype.Zones.SelectMany(z => z.Snapshots.Cast<Snapshot>().SelectMany(s => s.AccessPointDescriptions.Where(o => !bssids.Contains(o.Key)).Select(o => o.Key))));
                  Prototype.AliasStorageDefault.Updated -= AliasStorageDefault_Updated;
                  foreach (var pair in aliasStorage)
                  {
                    if (bssids.Contains(pair.Key))
                    {
                      Prototype.AliasStorageDefault.Set(pair.Key, pair.Value);
                    }
                  }
                  Prototype.AliasStorageDefault.Updated += AliasStorageDefault_Updated;
                  UpdateAliases();
                }
            },
            condition: CanDo
          );

          // Enabled only while the application-wide storage holds at least one alias.
          bool CanDo()
          {
            var value = App.AliasManagement.AliasStorageDefault;
            return value.Count != 0;
          }
        }
    }

    public ICommand UndoCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                // The cutting tool is tried first, when it is enabled and able to undo. Otherwise
                // the surveying flag of the current snapshot picks one history: visualizing when
                // surveying is off, surveying when it is on, each only if its command can execute.
                // When no branch qualifies, nothing happens.
                if (!m_IsDisposed && this.ZoneCurrent is not null)
                {
                  if (this.ZoneCurrent.CuttingViewModel.IsEnabled && this.ZoneCurrent.CuttingViewModel.UndoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.CuttingViewModel.UndoCommand.Execute(null);
                  }
                  else if (!this.ZoneCurrent.SnapshotCurrent.IsSurveyingEnabled && this.ZoneCurrent.SnapshotCurrent.VisualizingViewModel.UndoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.SnapshotCurrent.VisualizingViewModel.UndoCommand.Execute(null);
                  }
                  else if (this.ZoneCurrent.SnapshotCurrent.IsSurveyingEnabled && this.ZoneCurrent.SnapshotCurrent.SurveyingViewModel.UndoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.SnapshotCurrent.SurveyingViewModel.UndoCommand.Execute(null);
                  }
                }
            },
            condition: () => !m_IsDisposed && this.ZoneCurrent is not null
          );
        }
    }

    public ICommand RedoCommand
    {
        get
        {
          return Cmd.Create(
            operation: () => {
                // Same routing as UndoCommand, applied to each tool's redo command.
                if (!m_IsDisposed && this.ZoneCurrent is not null)
                {
                  if (this.ZoneCurrent.CuttingViewModel.IsEnabled && this.ZoneCurrent.CuttingViewModel.RedoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.CuttingViewModel.RedoCommand.Execute(null);
                  }
                  else if (!this.ZoneCurrent.SnapshotCurrent.IsSurveyingEnabled && this.ZoneCurrent.SnapshotCurrent.VisualizingViewModel.RedoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.SnapshotCurrent.VisualizingViewModel.RedoCommand.Execute(null);
                  }
                  else if (this.ZoneCurrent.SnapshotCurrent.IsSurveyingEnabled && this.ZoneCurrent.SnapshotCurrent.SurveyingViewModel.RedoCommand.CanExecute(null))
                  {
                    this.ZoneCurrent.SnapshotCurrent.SurveyingViewModel.RedoCommand.Execute(null);
                  }
                }
            },
            condition: () => !m_IsDisposed && this.ZoneCurrent is not null
          );
        }
    }

    public SurveyWorkTabType WorkTabTypeCurrent
    {
        get => m_WorkTabTypeCurrent;
        set
        {
          // Values outside the enum are rejected with an exception instead of being stored.
          if (!Enum.IsDefined(typeof(SurveyWorkTabType), value))
          {
            throw new PropertyAssignmentException(value, "WorkTabTypeCurrent");
          }
          if (m_WorkTabTypeCurrent != value)
          {
            m_WorkTabTypeCurrent = value;
            this.RaisePropertyChangedEvent(nameof(WorkTabTypeCurrent));
            // A changed tab recomputes the info panel, since the panel type depends on the tab.
            this.UpdateInfoPanelTypeCurrent();
          }
        }
    }

    public bool IsNetworksTabAvailable
    {
        get => m_IsNetworksTabAvailable;
        private set
        {
          if (m_IsNetworksTabAvailable != value)
          {
            m_IsNetworksTabAvailable = value;
            this.RaisePropertyChangedEvent(nameof(IsNetworksTabAvailable));
            // Changes cascade: the work tab is recomputed, and if it changes, WorkTabTypeCurrent
            // in turn updates the info panel.
            this.UpdateWorkTabTypeCurrent();
          }
        }
    }

    public SurveyInfoPanelType InfoPanelTypeCurrent
    {
        get => m_InfoPanelTypeCurrent;
        private set
        {
          if (m_InfoPanelTypeCurrent != value)
          {
            m_InfoPanelTypeCurrent = value;
            this.RaisePropertyChangedEvent(nameof(InfoPanelTypeCurrent));
          }
        }
    }

    public AppHintsViewModel Hints => m_Hints;
    public bool IsSettingsPanelOpen
    {
        get => m_IsSettingsPanelOpen;
        set
        {
          if (m_IsSettingsPanelOpen != value)
          {
            m_IsSettingsPanelOpen = value;
            this.RaisePropertyChangedEvent(nameof(IsSettingsPanelOpen));
          }
        }
    }

    public bool IsVisualizationStarted => m_IsVisualizationStarted;

    public ProjectViewModel(Project prototype, SurveyScanOptionsFactory scanOptionsFactory, ISurveyDisplaySettings displaySettings) : base(prototype)
    {
        // Both dependencies are checked for null before any field is set.
        if (scanOptionsFactory is null)
        {
          throw new ParameterException(nameof(scanOptionsFactory), scanOptionsFactory, null);
        }

        if (displaySettings is null)
        {
          throw new ParameterException(nameof(displaySettings), displaySettings, null);
        }

        m_IsDisposed = false;
        m_ScanOptionsFactory = scanOptionsFactory;
        m_DisplaySettings = displaySettings;
        m_Zones = new ObservableCollection<ZoneViewModel>();
        m_WorkTabTypeCurrent = SurveyWorkTabType.Project;
        m_IsNetworksTabAvailable = false;
        m_InfoPanelTypeCurrent = SurveyInfoPanelType.SnapshotInfo;
        m_Hints = new AppHintsViewModel();
        m_IsSettingsPanelOpen = false;
        m_IsVisualizationStarted = false;
        // Each model zone gets a view model in model order. The (object) cast makes the match
        // against Prototype.ZoneCurrent a reference comparison.
        foreach (Zone zone in this.Prototype.Zones)
        {
          var temp = new ZoneViewModel(this, zone, m_ScanOptionsFactory, m_DisplaySettings);
          m_Zones.Add(temp);
          if ((object)zone == Prototype.ZoneCurrent)
          {
            this.ZoneCurrent = temp;
          }
        }
        // Handlers are attached only after m_Zones is filled, so the initial adds do not reach
        // UiZones_CollectionChanged. Dispose detaches these same five handlers.
        this.Prototype.PropertyChanged += this.Prototype_PropertyChanged;
        Prototype.AliasStorageDefault.Updated += AliasStorageDefault_Updated;
        this.Prototype.Zones.Changed += Zones_Changed;
        m_Zones.CollectionChanged += UiZones_CollectionChanged;
        m_DisplaySettings.PropertyChanged += this.SurveyDisplaySettings_PropertyChanged;
        // m_IsNetworksTabAvailable starts false, so a current snapshot with access points flips it
        // here. That moves the work tab to Networks when the snapshot is also calculable.
        this.UpdateIsNetworksTabAvailable();
        this.UpdateHintParameters();
    }

    public void StartVisualizations()
    {
        if (!m_IsDisposed)
        {
          // The flag is set before EnsureCurrentVisualization, which returns early while it is
          // false.
          m_IsVisualizationStarted = true;
          this.EnsureCurrentVisualization();
        }
    }

    public void EnsureCurrentVisualization()
    {
        if (!m_IsDisposed && m_IsVisualizationStarted)
        {
          // Only the current zone's current snapshot is refreshed; a null zone or snapshot skips
          // the call.
          this.ZoneCurrent?.SnapshotCurrent?.VisualizingViewModel.UpdateSurveyElement();
        }
    }

    public void CancelVisualizations()
    {
        // Cleared even after disposal, so later EnsureCurrentVisualization calls stay idle. Each
        // snapshot's visualization is cancelled only while the instance is not disposed.
        m_IsVisualizationStarted = false;
        if (!m_IsDisposed)
        {
          foreach (var zone in m_Zones)
          {
            foreach (var snapshot in zone.Snapshots)
            {
              snapshot.VisualizingViewModel.Cancel();
            }
          }
        }
    }

    public override void Dispose()
    {
        if (!m_IsDisposed)
        {
          // Visualizations are cancelled first, while m_Zones still holds every zone and snapshot
          // to cancel.
          CancelVisualizations();
          m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;
          m_Zones.CollectionChanged -= UiZones_CollectionChanged;
          this.Prototype.Zones.Changed -= Zones_Changed;
          this.Prototype.AliasStorageDefault.Updated -= AliasStorageDefault_Updated;
          this.Prototype.PropertyChanged -= this.Prototype_PropertyChanged;
          // Zones are disposed and removed from last to first, so the indexes of the remaining
          // items stay valid. The collection handler is already detached at this point.
          for (int i = m_Zones.Count - 1; 0 <= i; i--)
          {
            m_Zones[i].Dispose();
            m_Zones.RemoveAt(i);
          }
          m_Hints.Dispose();
          m_IsDisposed = true;
        }
        // The base is disposed on every call, including when this instance was already disposed.
        base.Dispose();
    }

    public override void ChangingZoneCurrentPostscript(ZoneBaseViewModel instance)
    {
        // Runs after the base handles the new current zone. For a survey zone, the current
        // snapshot's legend is refreshed, and its visualization is redrawn if visualizations are
        // started.
        base.ChangingZoneCurrentPostscript(instance);
        if (instance is ZoneViewModel zoneViewModel)
        {
          zoneViewModel.SnapshotCurrent?.VisualizationParameters?.Legend.Refresh();
          this.EnsureCurrentVisualization();
        }
    }

    public void UpdateIsNetworksTabAvailable()
    {
        // True when the model's current snapshot has at least one access point description; any
        // null along the chain counts as zero. For example, 4 descriptions give true, and none or
        // no snapshot give false.
        this.IsNetworksTabAvailable = 0 < (this.Prototype.ZoneCurrent?.SnapshotCurrent?.AccessPointDescriptions?.Count ?? 0);
    }

    public void UpdateWorkTabTypeCurrent()
    {
        // Networks is chosen only when the current snapshot is calculable and the networks tab is
        // available; otherwise Project. For example, a calculable snapshot with availability false
        // yields Project.
        this.WorkTabTypeCurrent = this.Prototype.ZoneCurrent?.SnapshotCurrent?.IsCalculable == true && m_IsNetworksTabAvailable ? SurveyWorkTabType.Networks : SurveyWorkTabType.Project;
    }

    public void UpdateInfoPanelTypeCurrent()
    {
        // The Project tab always shows snapshot info. On any other tab, the panel follows the
        // tree's current item: a group gives group info, a leaf gives access point info, and
        // anything else, including no snapshot, gives Empty.
        this.InfoPanelTypeCurrent = m_WorkTabTypeCurrent switch {
          SurveyWorkTabType.Project => SurveyInfoPanelType.SnapshotInfo,
          _ => (this.ZoneCurrent?.SnapshotCurrent?.TreeViewModel.Current) switch {
            TreeGroupViewModel treeGroupViewModel => SurveyInfoPanelType.AccessPointGroupInfo,
            TreeLeafViewModel treeLeafViewModel => SurveyInfoPanelType.AccessPointInfo,
            _ => SurveyInfoPanelType.Empty
          }
        };
    }

    public void UpdateHintParameters()
    {
      // Cases are checked in order. No snapshot gives no hint, active surveying overrides
      // everything else, then an empty selection is reported, and only then does the visualization
      // type pick a key. For example, Snr with surveying off and one element checked gives
      // HintSnr; an unlisted type gives null.
      m_Hints.HintKeyCurrent = this.ZoneCurrent?.SnapshotCurrent switch
      {
        null => null,
        var _ when this.ZoneCurrent!.SnapshotCurrent.IsSurveyingEnabled => "HintScanNetworks",
        var _ when !this.ZoneCurrent!.SnapshotCurrent.TreeViewModel.IsAnyAvailableElementChecked() => "HintNoSelection",
        var _ => this.ZoneCurrent!.SnapshotCurrent!.VisualizationParameters.VisualizationTypeCurrent switch 
        {
          VisualizationType.Rssi => "HintRssiSurvey",
          VisualizationType.Noise => "HintNoise",
          VisualizationType.Snr => "HintSnr",
          VisualizationType.Sir => "HintSirSurvey",
          VisualizationType.SecondaryRssi => "HintSecondaryRssi",
          VisualizationType.AccessPointQuantityCoverage => "HintAccessPointQuantity",
          VisualizationType.BandCoverage => "HintBand",
          VisualizationType.PhyCoverage => "HintPhy",
          VisualizationType.Download => "HintDownload",
          VisualizationType.Upload => "HintUpload",
          VisualizationType.Transmit => "HintTransmit",
          VisualizationType.IperfTcpDownload => "HintIperfTcpDownload",
          VisualizationType.IperfTcpUpload => "HintIperfTcpUpload",
          VisualizationType.IperfUdpDownload => "HintIperfUdpDownload",
          VisualizationType.IperfUdpUpload => "HintIperfUdpUpload",
          VisualizationType.IperfUdpJitter => "HintIperfUdpJitter",
          VisualizationType.LowSnr => "HintLowSnr",
          VisualizationType.LowRssi => "HintLowRssi",
          VisualizationType.HighNoise => "HintHighNoise",
          VisualizationType.LowSir => "HintLowSir",
          VisualizationType.LowSecondaryRssi => "HintLowSecondaryRssi",
          VisualizationType.LowDownload => "HintLowDownload",
          VisualizationType.LowUpload => "HintLowUpload",
          _ => null
        }
      };
      // The legend is marked inactive while no available tree element is checked, the same
      // condition as the HintNoSelection case.
      if (this.ZoneCurrent?.SnapshotCurrent is not null)
      {
        this.ZoneCurrent.SnapshotCurrent.VisualizationParameters.Legend.IsInactive = !this.ZoneCurrent.SnapshotCurrent.TreeViewModel.IsAnyAvailableElementChecked();
      }
    }

    /// <summary>
    /// Visits every snapshot of every zone, refreshing its tree aliases and then its access point
    /// markers. Runs once after the bulk alias edits above and from the Updated handler.
    /// </summary>
    public void UpdateAliases()
    {
        foreach (var zone in this.Zones)
        {
          foreach (var snapshot in zone.Snapshots)
          {
            snapshot.TreeViewModel.UpdateAliases();
            snapshot.VisualizingViewModel.UpdateAccessPointMarkersElement();
          }
        }
    }

    public void ShowMapViewContextMenu(Point position, object context = null)
    {
        // Position and element are assigned before visibility is raised, so they already hold the
        // new values when the menu becomes visible.
        this.MapViewContextMenuPosition = position;
        this.MapViewContextMenuElement = context;
        this.IsMapViewContextMenuVisible = true;
    }

    public void FocusOnMap()
    {
        this.OnRequestFocus(EventArgs.Empty);
    }

    private void OnRequestFocus(EventArgs args)
    {
        this.RequestFocus?.Invoke(this, args);
    }

    private void OnZoneCreationRequested(EventArgs args)
    {
        this.ZoneCreationRequested?.Invoke(this, args);
    }

    private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        switch (args.PropertyName)
        {
          case nameof(Project.ZoneCurrent):
          {
            if (sender is Project project)
            {
              // Finds the view model whose prototype is the new model zone, compared by reference;
              // if none matches, ZoneCurrent becomes null. The networks tab and hint are then
              // recomputed for the new selection.
              this.ZoneCurrent = m_Zones.FirstOrDefault(x => (object)x.Prototype == project.ZoneCurrent);
              this.UpdateIsNetworksTabAvailable();
              this.UpdateHintParameters();
            }
            break;
          }
        }
    }

    private void AliasStorageDefault_Updated(object sender, EventArgs args)
    {
        // Only updates sent by an AliasStorage trigger a refresh.
        if (sender is AliasStorage)
        {
          this.UpdateAliases();
        }
    }

    /// <summary>
    /// Only the first element of each change is handled, and change types other than Add, Remove
    /// and Replace are ignored.
    /// </summary>
    private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
    {
        if (sender is NotifyingList<ZoneBase>)
        {
          switch (args.Type)
          {
            case NotifyingCollectionChangeType.Add:
            {
              // Worked example: a zone added at model index 5 while m_Zones holds 3 items is
              // inserted at 3.
              var instance = new ZoneViewModel(this, args.NewElements[0].Element as Zone, m_ScanOptionsFactory, m_DisplaySettings);
              // New zones are put at their model index in m_Zones, so the UI order keeps matching
              // the model order after an insert.
              m_Zones.Insert(Math.Min(args.NewElements[0].Index, m_Zones.Count), instance);
              // The new view model becomes current only if its model is already the project's
              // current zone.
              if (args.NewElements[0].Element == Prototype.ZoneCurrent)
              {
                this.ZoneCurrent = instance;
              }
              this.RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
              this.RaisePropertyChangedEvent(nameof(IsProjectEmpty));
              break;
            }
            case NotifyingCollectionChangeType.Remove:
            {
              // The view model is found by its prototype; if none matches, nothing is removed.
              // ZoneCurrent is cleared only when no zones remain.
              var instance = m_Zones.FirstOrDefault(x => x.Prototype == args.OldElements[0].Element);
              if (instance is not null)
              {
                m_Zones.Remove(instance);
              }
              if (m_Zones.Count == 0)
              {
                ZoneCurrent = null;
              }
              this.RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
              this.RaisePropertyChangedEvent(nameof(IsProjectEmpty));
              break;
            }
            case NotifyingCollectionChangeType.Replace:
            {
              // The replacement view model is appended at the end of m_Zones, and it is selected
              // if its model is the project's current zone.
              var instance = m_Zones.FirstOrDefault(x => x.Prototype == args.OldElements[0].Element);
              if (instance is not null)
              {
                m_Zones.Remove(instance);
              }
              instance = new ZoneViewModel(this, args.NewElements[0].Element as Zone, m_ScanOptionsFactory, m_DisplaySettings);
              m_Zones.Add(instance);
              if (args.NewElements[0].Element == Prototype.ZoneCurrent)
              {
                this.ZoneCurrent = instance;
              }
              this.RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
              break;
            }
          }
        }
    }

    private void UiZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        // Only Move actions are mirrored into the model, which keeps both lists in the same order.
        // The adds and removes made by Zones_Changed are ignored here, so they are not echoed
        // back. For example, dragging a zone from index 2 to 0 calls Prototype.Zones.Move(2, 0)
        // and marks the project changed at the current UTC time.
        if (sender is ObservableCollection<ZoneViewModel> && args.Action == NotifyCollectionChangedAction.Move)
        {
          this.Prototype.Zones.Move(args.OldStartingIndex, args.NewStartingIndex);
          this.Prototype.MarkAsChanged(DateTime.UtcNow);
          this.RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
        }
    }

    private void SurveyDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        switch (args.PropertyName)
        {
          // Only a change of visualization type refreshes the hint key; other display settings are
          // ignored here.
          case nameof(ISurveyDisplaySettings.SurveyVisualizationTypeCurrent):
          {
            this.UpdateHintParameters();
            break;
          }
        }
    }
  }
}
