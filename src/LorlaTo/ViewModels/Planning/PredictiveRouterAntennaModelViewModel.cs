using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.Views.Planning;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// View-model for antenna in Predictive Mode
    /// </summary>
    public class PredictiveRouterAntennaModelViewModel : ViewModel, IDisposable
    {
        #region Fields

        private bool m_IsDisposed;
        private readonly Antenna m_Data;
        private readonly PredictiveRouterAntennaListViewModel m_Parent;

        private GroupAntennasType m_GroupType;
        private int m_AccessPointCount;

        #endregion

        #region Properties

        /// <summary>
        /// Gets underlying model
        /// </summary>
        public Antenna Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Gets parent visual model
        /// </summary>
        public PredictiveRouterAntennaListViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets vertical antenna data
        /// </summary>
        public double[] VerticalAntennaData
        {
            get { return m_Data.Vertical; }
        }

        /// <summary>
        /// Gets horizontal antenna data
        /// </summary>
        public double[] HorizontalAntennaData
        {
            get { return m_Data.Horizontal; }
        }

        /// <summary>
        /// Gets the most negative value in antenna directional data
        /// </summary>
        public double MinPolarValue
        {
            get { return m_Data.MinPolarValue; }
        }

        /// <summary>
        /// Gets or sets group
        /// </summary>
        public GroupAntennasType GroupType
        {
            get
            {
                return m_GroupType;
            }
            set
            {
                if (m_GroupType != value)
                {
                    m_GroupType = value;
                    RaisePropertyChangedEvent("GroupType");
                    // GroupName is derived from GroupType, so both are raised together.
                    RaisePropertyChangedEvent("GroupName");
                }
            }
        }

        /// <summary>
        /// Gets group name
        /// </summary>
        public string GroupName
        {
            get
            {
                switch (m_GroupType)
                {
                    case GroupAntennasType.Default:
                        return Doc.Text_DefaultAntennasGroupName;
                    case GroupAntennasType.Project:
                        return Doc.Text_ImportedAntennasGroupName;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets direction type
        /// </summary>
        public int DirectionType
        {
            get { return m_Data.DirectionType; }
        }

        /// <summary>
        /// Gets full name
        /// </summary>
        public string FullName
        {
            // Null-conditional access to m_Data is not needed for a constructed instance, since
            // the constructor rejects a null model.
            get { return m_Data?.FullName; }
        }

        /// <summary>
        /// Gets index of antenna in recently used collection (0 = the latest, -1 = never)
        /// </summary>
        /// <value>
        /// A 0-based index of antenna in recents or -1
        /// </value>
        public int RecentNumber
        {
            // Looked up by full name, so renaming must update recents as well, or the antenna
            // would drop to -1.
            get { return AppSettings.Default.RecentRouterAntennas.IndexOf(m_Data?.FullName); }
        }

        /// <summary>
        /// Gets antenna gain with postfix
        /// </summary>
        public string Gain
        {
            get { return string.Format("{0} {1}", m_Data.Gain, Doc.DecibelI); }
        }

        /// <summary>
        /// Gets the count of access points that use this antenna
        /// </summary>
        public string AccessPointCountText
        {
            get { return string.Format(Doc.Text_AntennaUsageCount, m_AccessPointCount); }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the current antenna is used by at least one member access point or not
        /// </summary>
        public bool IsAntennaUsed
        {
            get { return 0 < m_AccessPointCount; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets command which selects this antenna. See also <see cref="PredictiveRouterAntennaListViewModel.AntennaCurrent" />.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // The command may still be bound after Dispose, so the action checks again
                        // before changing the parent.
                        if (!m_IsDisposed)
                        {
                            m_Parent.AntennaCurrent = this;
                            m_Parent.Parent.NextCommand.Execute(null);
                        }
                    }, () => !m_IsDisposed);
            }
        }

        /// <summary>
        /// Gets command which deletes an antenna in the current document.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        // Only antennas imported into the project can be deleted; the default ones
                        // are never removed. The same check is repeated inside the action because
                        // the command may run after CanExecute was last checked.
                        if (!m_IsDisposed && m_GroupType == GroupAntennasType.Project)
                        {
                            if (m_AccessPointCount == 0)
                            {
                                // To delete an antenna that is not used by any member access point
                                if (App.Navigator.Alert(DgBox.GetAntennaRemovingAlertViewModel()) == DgBoxButtonResult.OK)
                                {
                                    DeleteUnusedAntenna();
                                }
                            }
                            else
                            {
                                // To delete an antenna that is being used by at least one member access point
                                if (App.Navigator.Alert(DgBox.GetUsedAntennaRemovingAlertViewModel()) == DgBoxButtonResult.OK)
                                {
                                    DeleteUsedAntenna();
                                }
                            }
                        }
                    }, () => !m_IsDisposed && m_GroupType == GroupAntennasType.Project);
            }
        }

        /// <summary>
        /// Gets command which renames an antenna in the current document.
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // The names of every other antenna, grouped by vendor, are passed to
                            // the editor so it can check for duplicates; the antenna itself is
                            // left out so keeping its current name does not count as a clash.
                            var namings = m_Parent.Prototype.Antennas
                                                  .Where(o => !ReferenceEquals(o, m_Data))
                                                  .GroupBy(o => o.VendorName)
                                                  .ToDictionary(o => o.Key, o => o.Select(a => a.Name).ToList());
                            var baseVendorName = m_Data.VendorName;
                            var baseModelName = m_Data.Name;
                            var vm = new PredictiveAntennaNameEditorViewModel(
                                                baseVendorName, baseModelName, namings, m_Parent.AntennaVendorNames);

                            if (App.Navigator.Dialog<PredictiveAntennaNameEditorWindow>(vm))
                            {
                                // If the dialog is accepted without a change, nothing is recorded
                                // or marked as changed.
                                if (m_Data.VendorName != vm.Vendor || m_Data.Name != vm.Model)
                                {
                                    bool process = true;

                                    // Access points that use the antenna show its name, so
                                    // renaming it needs confirmation; unused antennas are renamed
                                    // without a prompt.
                                    if (0 < m_AccessPointCount)
                                    {
                                        // If there are member access points, ask the user for confirmation
                                        process = App.Navigator.Alert(DgBox.GetUsedAntennaRenamingAlertViewModel()) == DgBoxButtonResult.OK;
                                    }

                                    if (process)
                                    {
                                        RenameAntenna(vm.Vendor, vm.Model);
                                        m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
                                    }
                                }
                            }
                        }
                    }, () => !m_IsDisposed && m_GroupType == GroupAntennasType.Project);
            }
        }

        /// <summary>
        /// Gets command which exports an antenna in the current document to file.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            Func<string, bool> save = filepath =>
                                                            {
                                                                try
                                                                {
                                                                    // Encoded as a list of one element, so an export
                                                                    // holds one antenna in a multi-antenna format.
                                                                    var data = App.AntennaFormatter.EncodeMany(new[] { m_Data });
                                                                    var bytes = Encoding.UTF8.GetBytes(data);
                                                                    File.WriteAllBytes(filepath, bytes);
                                                                    return true;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // Errors are logged and returned as false so the
                                                                    // wait dialog can report failure instead of
                                                                    // throwing.
                                                                    App.Debug.Log(ImportanceType.Error, ex, "An error occurred while saving an antenna to file.");
                                                                    return false;
                                                                }
                                                            };
                            string outputpath;

                            // The suggested file name comes from the antenna's full name after
                            // removing characters that are not allowed in file names.
                            if ((m_Data != null) && App.Navigator.SavingFileDialog(m_Data.FullName.GetSafeFileName() + ".json", new DgFilter(Doc.FileFilter_Jsons, "*.json"), out outputpath))
                            {
                                var result = App.Navigator.Wait(Doc.Caption_WaitDefault, string.Format(Doc.Text_Saving, Path.GetFileNameWithoutExtension(outputpath)), string.Empty, true, null, save, outputpath);

                                // A user cancel is not an error. A save counts as successful only
                                // when the delegate ran and returned true.
                                if (!result.IsOperationCancelled && (result.IsOperationFailed || !(result.Result is bool && (bool)result.Result)))
                                {
                                    // Show error message!
                                    App.Navigator.Alert(DgBox.GetAntennaSaveErrorViewModel());
                                }
                            }
                        }
                    }, () => !m_IsDisposed && m_GroupType == GroupAntennasType.Project);
            }
        }

        #endregion

        #region ctor and overrides

        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRouterAntennaModelViewModel" /> class.
        /// </summary>
        public PredictiveRouterAntennaModelViewModel(PredictiveRouterAntennaListViewModel parent, Antenna model)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (model == null)
            {
                throw new ParameterException(nameof(model), model);
            }

            m_IsDisposed = false;
            m_Data = model;
            m_Parent = parent;
            m_GroupType = GroupAntennasType.Default;
            m_AccessPointCount = 0;

            // These subscriptions keep this view-model alive through the model; Dispose must
            // remove them.
            m_Data.PropertyChanged += Data_PropertyChanged;
            m_Data.Holders.Changed += Holders_Changed;
            // Run once at start because Holders_Changed fires only on later changes.
            UpdateAccessPointCount();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when properties of underlying model (<see cref="Data"/>) are changed.
        /// </summary>
        /// <param name="sender">An event producer which is always <see cref="Data"/>.</param>
        /// <param name="args">Event arguments.</param>
        private void Data_PropertyChanged(object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "Name":
                case "VendorName":
                    RaisePropertyChangedEvent("FullName");
                    break;
            }
        }

        /// <summary>
        /// Called when <see cref="Data"/>.<see cref="Antenna.Holders"/> collection is modified.
        /// </summary>
        /// <param name="sender">An event producer which is always <see cref="Data"/>.<see cref="Antenna.Holders"/> collection.</param>
        /// <param name="args">An event parameters.</param>
        private void Holders_Changed(object sender, BaseFramework.Modeling.NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            UpdateAccessPointCount();
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Releases all resources which are in use by this instance.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Unsubscribe before setting the flag; the flag makes a second Dispose do nothing.
                m_Data.Holders.Changed -= Holders_Changed;
                m_Data.PropertyChanged -= Data_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Updates the member access point count for the current antenna
        /// </summary>
        private void UpdateAccessPointCount()
        {
            // Counts distinct access points, not bands: a router with two bands on this antenna
            // counts once. For example, bands (AP1, 2.4 GHz), (AP1, 5 GHz), (AP2, 5 GHz) give 2.
            var list = GetUsedAntennaBands().Select(o => o.Parent).Distinct();
            var count = list.Count();

            m_AccessPointCount = count;
            RaisePropertyChangedEvent("AccessPointCountText");
            RaisePropertyChangedEvent("IsAntennaUsed");
            // Delete and rename behave differently when the antenna is in use, so the commands
            // re-evaluate whether they can run.
            Cmd.RaiseCanExecuteChangedEvent();
        }

        /// <summary>
        /// Gets a list of bands that use the current antenna
        /// </summary>
        /// <returns>A list of bands</returns>
        private List<RouterBand> GetUsedAntennaBands()
        {
            var result = new List<RouterBand>();

            foreach (var zone in m_Parent.Prototype.Zones)
            {
                foreach (Snapshot snapshot in zone.Snapshots)
                {
                    foreach (var router in snapshot.Routers)
                    {
                        foreach (var band in router.Bands)
                        {
                            // Compared by reference, so a different antenna with equal values is
                            // never counted as a user of this one.
                            if (ReferenceEquals(band.Antenna, m_Data))
                            {
                                result.Add(band);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a snapshot-linked group of bands that use the current antenna
        /// </summary>
        /// <returns>A group of snapshots and their associated bands</returns>
        private Dictionary<Snapshot, List<RouterBand>> GetUsedAntennaBandsBySnapshot()
        {
            var result = new Dictionary<Snapshot, List<RouterBand>>();

            foreach (var band in GetUsedAntennaBands())
            {
                // The band's parent is the router and the router's parent is the snapshot; bands
                // are grouped by snapshot because each snapshot has its own undo history.
                var snapshot = band.Parent.Parent;
                List<RouterBand> holders;

                if (!result.TryGetValue(snapshot, out holders))
                {
                    holders = new List<RouterBand>();
                    result.Add(snapshot, holders);
                }

                holders.Add(band);
            }

            return result;
        }

        /// <summary>
        /// Refreshes the heatmap collection based on the current settings.
        /// </summary>
        private void RefreshHeatmapVisualization()
        {
            // Get a reference of the project tab
            ProjectViewModel project = null;
            // Reached through the main window's data context; if the window or its view-model is
            // missing, the refresh is skipped.
            var mainvm = System.Windows.Application.Current.MainWindow?.DataContext as MainViewModel;

            if (mainvm != null)
            {
                project = mainvm.Predictive.ProjectViewModel;
            }

            project?.RefreshHeatmapVisualization();
        }

        private void ReplaceRecentAntennaName(string from, string to)
        {
            var index = AppSettings.Default.RecentRouterAntennas.IndexOf(from);

            // If the name is not in recents, the settings are left alone and no transaction is
            // opened.
            if (0 <= index)
            {
                // This is a one-to-one replacement to not break the order of recently viewed
                AppSettings.Default.BeginTransaction();
                AppSettings.Default.RecentRouterAntennas[index] = to;
                AppSettings.Default.Commit();
            }
        }

        private void ApplyRecentAntennaName(string oldName, string newName)
        {
            ReplaceRecentAntennaName(oldName, newName);
        }

        private void RevertRecentAntennaName(string oldName, string newName)
        {
            ReplaceRecentAntennaName(newName, oldName);
        }

        /// <summary>
        /// Returns null when there is no settings view or when its prototype has no snapshot;
        /// callers then apply the change directly, without undo.
        /// </summary>
        private UndoRedoHistory GetUndoRedoHistory()
        {
            UndoRedoHistory history = null;
            var parent = m_Parent.Parent;

            // This history belongs to the snapshot being edited in settings, so deleting or
            // renaming here is undone from that snapshot.
            if (parent?.SettingsViewModel != null)
            {
                var snapshot = parent.SettingsViewModel.Prototype.Parent;

                if (snapshot != null)
                {
                    history = snapshot.History;
                }
            }

            return history;
        }

        private void NotifyRouterSettingsChanged()
        {
            var settings = m_Parent.Parent.SettingsViewModel;

            if (settings != null)
            {
                settings.EvaluateChanges();
            }

            Cmd.RaiseCanExecuteChangedEvent();
        }

        private void SyncSettingsCopyAfterAntennaDeleted()
        {
            var settings = m_Parent.Parent.SettingsViewModel;
            var omni = App.AntennaProvider.Omnidirectional;

            if (settings != null)
            {
                foreach (var ap in settings.AccessPoints)
                {
                    if (ReferenceEquals(ap.AntennaModel, m_Data))
                    {
                        ap.AntennaModel = omni;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the current antenna when it's not in use by any member access point
        /// </summary>
        private void DeleteUnusedAntenna()
        {
            var commandHistory = GetUndoRedoHistory();

            if (commandHistory != null)
            {
                // With a history the removal goes through an undoable command; otherwise the
                // antenna is removed from the project list directly and cannot be restored.
                var command = UndoRedoElementHelper.RemovingProjectAntenna(m_Parent.Prototype, m_Data);
                commandHistory.Do(command);
            }
            else
            {
                m_Parent.Prototype.Antennas.Remove(m_Data);
            }

            NotifyRouterSettingsChanged();
        }

        /// <summary>
        /// Deletes the current antenna and switches every band that is using it to the omnidirectional antenna
        /// </summary>
        private void DeleteUsedAntenna()
        {
            var omni = App.AntennaProvider.Omnidirectional;
            var groupedBands = GetUsedAntennaBandsBySnapshot();

            foreach (var group in groupedBands)
            {
                var commands = new List<IUndoRedoElement>();

                foreach (var band in group.Value)
                {
                    // One undo step per snapshot: every band of that snapshot that points to this
                    // antenna is switched to the omnidirectional antenna inside the same
                    // aggregate, so a single undo in that snapshot restores them all.
                    commands.Add(UndoRedoElementHelper.ChangingBandProperty(group.Key, band, "Antenna", omni));
                }

                // The presence update goes last in each aggregate, after the bands have stopped
                // using the antenna, so it sees the state after the switch.
                commands.Add(UndoRedoElementHelper.UpdatingProjectAntennaPresence(m_Parent.Prototype, m_Data));

                var command = UndoRedoElementHelper.Aggregate(commands);
                if (command != null)
                {
                    group.Key.History.Do(command);
                }
            }

            // If the count said "used" but no band is found any more, the antenna is removed the
            // same way as an unused one, so the delete still happens.
            if (groupedBands.Count == 0)
            {
                DeleteUnusedAntenna();
            }

            // The settings view keeps its own copy of the access points, which the undo commands
            // above do not touch; without this step that copy would still point to the deleted
            // antenna.
            SyncSettingsCopyAfterAntennaDeleted();
            NotifyRouterSettingsChanged();
            // Coverage depends on the antenna pattern, so the maps are redrawn after bands change
            // to omnidirectional.
            RefreshHeatmapVisualization();
            m_Parent.Prototype.MarkAsChanged(DateTime.UtcNow);
        }

        /// <summary>
        /// Renames the current antenna with the specified vendor and model
        /// </summary>
        /// <param name="vendor">Antenna's vendor name</param>
        /// <param name="model">Antenna model</param>
        private void RenameAntenna(string vendor, string model)
        {
            var commands = new List<IUndoRedoElement>();
            var history = GetUndoRedoHistory();
            IUndoRedoElement command;
            var oldName = m_Data.FullName;
            // Built the same way the recents list is keyed, so the undo entry below can swap the
            // old and new names; with no vendor the name is the model alone, e.g. vendor "" and
            // model "X1" give "X1", vendor "Acme" gives "Acme X1".
            var newName = string.IsNullOrEmpty(vendor) ? model : (vendor + " " + model);

            if (m_Data.VendorName != vendor)
            {
                commands.Add(UndoRedoElementHelper.ChangingAntennaProperty(m_Data, "VendorName", vendor));
            }

            if (m_Data.Name != model)
            {
                commands.Add(UndoRedoElementHelper.ChangingAntennaProperty(m_Data, "Name", model));
            }

            // The list of recent app antenna models must be processed simultaneously
            if (AppSettings.Default.RecentRouterAntennas.Contains(oldName))
            {
                // GenericUndoRedoElement is given the revert action first and the apply action
                // second, so undo puts the old name back into recents and redo writes the new one.
                // It is added only when the old name is in recents, since the replacement is a
                // no-op otherwise.
                commands.Add(new GenericUndoRedoElement<Action<string, string>>(RevertRecentAntennaName, ApplyRecentAntennaName, oldName, newName));
            }

            if (0 < commands.Count)
            {
                if (history != null)
                {
                    command = UndoRedoElementHelper.Aggregate(commands);

                    if (command != null)
                    {
                        history.Do(command);
                    }
                }
                else
                {
                    m_Data.VendorName = vendor;
                    m_Data.Name = model;
                    ApplyRecentAntennaName(oldName, newName);
                }

                NotifyRouterSettingsChanged();
            }
        }
    }
}
