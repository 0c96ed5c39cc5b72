/*
 * Drives a two-step router dialog: the user first picks a router model from vendor lists
 * (ModelList step), then edits its settings (Settings step), and NextCommand closes the window
 * with DialogResult true. Callers prepare it with one of the two UpdatedSettingsViewModel
 * overloads, either for an existing router or for a new one placed at a point. Handlers are kept
 * on the custom vendors' model collections, on each model's Select event and on preset data
 * PropertyChanged. Through them, adding, removing or renaming a preset rewrites the presets JSON
 * file in the settings directory on a background task. Presets can also be imported from, and
 * exported to, a user-chosen JSON file. Dispose removes the handlers, and command bodies throw
 * ObjectDisposedException after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using BaseFramework.Core.Diagnostics;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.PredictiveConfiguration;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using CmdHelper = BaseFramework.ViewModels.Cmd;
using Operation = BaseFramework.ViewModels.Cmd.Operation;
using Condition = BaseFramework.ViewModels.Cmd.Condition;
using ParametersProvider = LorlaTo.PredictiveConfiguration.ParametersProvider;
using Point = LorlaTo.Core.Data.Predictive.Point;

namespace LorlaTo.ViewModels
{
    public class PredictiveRouterManagmentViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Used both as the file name suggested on export and as the name of the auto-saved presets
        /// file in the settings directory.
        /// </summary>
        private const string NAME_JSON_ROUTER_MODEL_PRESETS = "RouterModelPresets.json";

        /// <summary>
        /// Set once by Dispose, after which m_ModelListViewModel and m_SettingsViewModel are null.
        /// The command checks test it first so that they never reach those null fields.
        /// </summary>
        private          bool                                  m_IsDisposed;
        private          PredictiveRouterModelListViewModel    m_ModelListViewModel;
        private          PredictiveRouterSettingsViewModel     m_SettingsViewModel;
        /// <summary>
        /// Current step of the dialog. Most paths change it through the ManagmentType setter, which
        /// loads the selected model into the settings view model. UpdatedSettingsViewModel(Router)
        /// writes the field directly.
        /// </summary>
        private          PredictiveRouterManagmentType         m_ManagmentType;
        /// <summary>
        /// True after UpdatedSettingsViewModel(Snapshot, Point) and false after
        /// UpdatedSettingsViewModel(Router). The value is copied onto model view models as they are
        /// hooked.
        /// </summary>
        private          bool                                  m_IsNewRouter;
        /// <summary>
        /// Gate for Models_CollectionChanged: while false, Add and Remove notifications are skipped
        /// entirely, with no hooking and no save. It starts true, and SavePresetCommand clears it
        /// only while removing a preset that is being overwritten.
        /// </summary>
        private          bool                                  m_IsSavingPresets;

        /// <summary>
        /// Управляющий список моделей роутеров.
        /// </summary>
        public PredictiveRouterModelListViewModel ModelListViewModel
        {
            get { return m_ModelListViewModel; }
        }

        /// <summary>
        /// Управление редактирования роутера.
        /// </summary>
        public PredictiveRouterSettingsViewModel SettingsViewModel
        {
            get { return m_SettingsViewModel; }
            // The setter owns the previous settings view model and disposes it when it is replaced
            // or set to null.
            private set
            {
                if (m_SettingsViewModel != value)
                {
                    if (m_SettingsViewModel != null)
                    {
                        // The handler is removed before Dispose so the discarded instance can no
                        // longer raise SetCustomModel into this object.
                        m_SettingsViewModel.SetCustomModel -= SettingsViewModel_SetCustomModel;
                        m_SettingsViewModel.Dispose();
                    }

                    m_SettingsViewModel = value;

                    if (m_SettingsViewModel != null)
                    {
                        m_SettingsViewModel.SetCustomModel += SettingsViewModel_SetCustomModel;
                    }

                    RaisePropertyChangedEvent(nameof(SettingsViewModel));
                }
            }
        }

        /// <summary>
        /// Управление, с доступным контекстом.
        /// </summary>
        public PredictiveRouterManagmentType ManagmentType
        {
            get { return m_ManagmentType; }
            set
            {
                if (m_ManagmentType != value)
                {
                    // On entering Settings, the currently selected model's data is pushed into the
                    // editor. This is skipped when no settings view model exists yet or nothing is
                    // selected.
                    if (value == PredictiveRouterManagmentType.Settings && m_SettingsViewModel != null && m_ModelListViewModel.ModelCurrent != null)
                    {
                        m_SettingsViewModel.Model = m_ModelListViewModel.ModelCurrent.Data;
                    }

                    m_ManagmentType = value;

                    RaisePropertyChangedEvent(nameof(ManagmentType));
                }
            }
        }

        /// <summary>
        /// Флаг признака нового роутера.
        /// </summary>
        public bool IsNewRouter
        {
            get { return m_IsNewRouter; }
            private set
            {
                if (m_IsNewRouter != value)
                {
                    m_IsNewRouter = value;

                    // Every model of every vendor gets the new flag. Models added later receive it
                    // from Models_CollectionChanged or from the import loop.
                    foreach (var vendor in m_ModelListViewModel.Vendors)
                    {
                        foreach (var model in vendor.Models)
                        {
                            model.IsNewRouter = m_IsNewRouter;
                        }
                    }

                    RaisePropertyChangedEvent(nameof(IsNewRouter));
                }
            }
        }

        /// <summary>
        /// Each read of the property builds a new command object. The command parameter is the
        /// dialog Window, which is only used in the Settings step.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return CmdHelper.Create
                    (
                        // Method
                        (CmdHelper.Operation<Window>)
                        ((window) =>
                        {
                            if (m_IsDisposed)
                                throw new ObjectDisposedException("Object was disposed.");

                            switch (m_ManagmentType)
                            {
                                case PredictiveRouterManagmentType.ModelList:
                                    ManagmentType = PredictiveRouterManagmentType.Settings;
                                    break;
                                case PredictiveRouterManagmentType.Settings:
                                    // Setting DialogResult on a window shown with ShowDialog
                                    // closes it, so this ends the dialog with a positive result.
                                    window.DialogResult = true;
                                    break;
                            }
                        }),

                        // Can execute
                        (CmdHelper.Condition<Window>)
                        ((window) =>
                        {
                            // Because && binds tighter than ||, the command is enabled in
                            // ModelList only when a model is selected, and in Settings only when
                            // the settings report changes.
                            var result = !m_IsDisposed && ( m_ManagmentType == PredictiveRouterManagmentType.ModelList && m_ModelListViewModel.ModelCurrent != null || m_ManagmentType == PredictiveRouterManagmentType.Settings && m_SettingsViewModel.HasChanges );
                            return result;
                        })
                    );
            }
        }

        /// <summary>
        /// Moves back from Settings to the model list. Its check always returns true, so only the
        /// body guards against use after Dispose.
        /// </summary>
        public ICommand ChangeModelCommand
        {
            get
            {
                return CmdHelper.Create
                    (
                        // Method
                        (Operation)
                        (() =>
                        {
                            if (m_IsDisposed)
                                throw new ObjectDisposedException("Object was disposed.");

                            ManagmentType = PredictiveRouterManagmentType.ModelList;
                        }),

                        // Can execute
                        (Condition)
                        (() =>
                        {
                            // No state is checked here; the command stays enabled even after
                            // Dispose.
                            var result = true;
                            return result;
                        })
                    );
            }
        }

        /// <summary>
        /// Writes all router model presets, as serialized by ParametersProvider, to a file the user
        /// chooses.
        /// </summary>
        public ICommand ExportPresetCommand
        {
            get
            {
                return CmdHelper.Create
                    (
                        // Method
                        (Operation)
                        (() =>
                        {
                            if (m_IsDisposed)
                                throw new ObjectDisposedException("Object was disposed.");

                            string fileName;

                            // Proposes the default presets file name and restricts the dialog to
                            // *.json. Cancelling the dialog does nothing.
                            if (Root.Default.Router.OpenFileSavingBrowserDialog(NAME_JSON_ROUTER_MODEL_PRESETS, new DgFilter(Doc.App_FileFilter_RouterModelPresets, @"*.json"), out fileName))
                            {
                                // Serialization runs outside the try block, so only the file write
                                // is covered by the catch below. When it returns null, no file is
                                // written and nothing is logged.
                                var data = ParametersProvider.SerializeRouterModelPresets();

                                try
                                {
                                    if (data != null)
                                    {
                                        Root.Default.Debug.Log(ImportanceType.NORMAL, "Writing: " + fileName);
                                        File.WriteAllBytes(fileName, data);
                                        Root.Default.Debug.Log(ImportanceType.NORMAL, "Success writing: " + fileName);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Write failures are only logged, with no message to the user.
                                    Root.Default.Debug.Log(ImportanceType.HIGH, $"Failed writing: {fileName}. Reason: {ex}");
                                }
                            }
                        }),

                        // Can execute
                        (Condition)
                        (() =>
                        {
                            var result = CanExecuteExportPreset();
                            return result;
                        })
                    );
            }
        }

        /// <summary>
        /// Merges presets from a user-chosen JSON file into the custom vendor, skipping any that
        /// duplicate an existing preset.
        /// </summary>
        public ICommand ImportPresetCommand
        {
            get
            {
                return CmdHelper.Create
                    (
                        // Method
                        (Operation)
                        (() =>
                        {
                            if (m_IsDisposed)
                                throw new ObjectDisposedException("Object was disposed.");

                            string fileName;

                            if (Root.Default.Router.OpenFileOpeningBrowserDialog(new DgFilter(Doc.App_FileFilter_RouterModelPresets, @"*.json"), out fileName))
                            {
                                // Starts as an empty list, so a failed read or parse leaves
                                // nothing to import.
                                var presets = new List<RouterModel>();

                                try
                                {
                                    var data = File.ReadAllBytes(fileName);
                                    presets = ParametersProvider.DeserializeImportedRouterModelPresets(data);
                                }
                                catch (Exception ex)
                                {
                                    // Read or parse errors are logged and the import ends quietly
                                    // at the count check below.
                                    Root.Default.Debug.Log(ImportanceType.HIGH, ex);
                                }

                                // The null-conditional comparison is false for a null result as
                                // well as for an empty list.
                                if (presets?.Count > 0)
                                {
                                    var vendor = m_ModelListViewModel.CustomVendor;

                                    // Detached while the batch is added straight to
                                    // vendor.Data.Models, so this handler does not also save the
                                    // file and hook each new item. It is reattached once the batch
                                    // is saved, and the hooks are then set by the loop below. When
                                    // every imported preset is dropped it is reattached at once.
                                    vendor.Models.CollectionChanged -= Models_CollectionChanged;
                                    // This is a deferred LINQ query, so it is re-evaluated on each
                                    // GetRevisedName call against the names then in vendor.Models.
                                    var vendorModelNames = vendor.Models.Select(o => o.Data.Name);

                                    // Walks backwards so that RemoveAt(i) shifts only entries that
                                    // have already been visited. For example, with 3 items,
                                    // removing index 2 leaves indices 0 and 1 still valid.
                                    for (var i = presets.Count - 1; i >= 0; i--)
                                    {
                                        // The RouterModel overload treats a preset as a duplicate
                                        // only when an existing preset has the same name and
                                        // identical settings. Kept presets get a name revised
                                        // against the vendor's model names.
                                        if (IsUniquePreset(presets[i]))
                                        {
                                            presets[i].Name = Helpers.GetRevisedName(presets[i].Name, vendorModelNames, true);
                                        }
                                        else
                                        {
                                            presets.RemoveAt(i);
                                        }
                                    }

                                    if (presets.Count > 0)
                                    {
                                        // Added to the data list in one batch while the collection
                                        // handler is detached.
                                        vendor.Data.Models.AddRange(presets);

                                        // A single save covers the whole batch.
                                        SavedRouterModelPresets();

                                        vendor.Models.CollectionChanged += Models_CollectionChanged;

                                        // Only view models whose Data is one of the imported
                                        // presets are hooked, so existing models are not
                                        // subscribed a second time.
                                        foreach (var model in vendor.Models)
                                        {
                                            if (presets.Contains(model.Data))
                                            {
                                                if (model.IsPreset)
                                                {
                                                    model.Data.PropertyChanged += ModelData_PropertyChanged;
                                                }

                                                model.IsNewRouter = m_IsNewRouter;
                                                model.Select += Model_Select;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        vendor.Models.CollectionChanged += Models_CollectionChanged;
                                    }
                                }
                            }
                        }),

                        // Can execute
                        (Condition)
                        (() =>
                        {
                            var result = !m_IsDisposed &&
                                         m_ManagmentType == PredictiveRouterManagmentType.ModelList &&
                                         m_ModelListViewModel.ModelType == PredictiveRouterModelType.Custom;
                            return result;
                        })
                    );
            }
        }

        /// <summary>
        /// Stores the current settings as a new preset under the custom model's parent, optionally
        /// replacing a preset of the same name.
        /// </summary>
        public ICommand SavePresetCommand
        {
            get
            {
                return CmdHelper.Create
                    (
                        // Method
                        (Operation)
                        (() =>
                        {
                            if (m_IsDisposed)
                                throw new ObjectDisposedException("Object was disposed.");

                            // IsUniquePreset(out) reads SettingsViewModel.Data, so it must not run
                            // without a settings view model.
                            if (m_SettingsViewModel != null)
                            {
                                // The short-circuit shows the confirmation box only when an
                                // identical preset already exists. The box names that preset, and
                                // saving continues only on YES.
                                if (IsUniquePreset(out var sameRouterModelName) || Root.Default.Router.OpenDgBox(DgBox.GetSaveSameRouterModelPresetPromptViewModel(sameRouterModelName)) == DgBoxButtonResult.YES)
                                {
                                    // The custom models' names are used both to revise the default
                                    // name and by the name editor.
                                    var vendorModelNames =
                                        m_ModelListViewModel.CustomModels.Select(o => o.Name);
                                    var presetName = Helpers.GetRevisedName(Doc.Predictive_DefaultNameCustomRouter,
                                        vendorModelNames);

                                    var viewModel = new PredictiveNameEditorViewModel(
                                        Doc.DgNameEdit_RouterModelPresetName_Caption,
                                        Doc.DgNameEdit_RouterModelPresetName_Message,
                                        Doc.DgNameEdit_RouterModelPresetName_Name, presetName, vendorModelNames);

                                    // Continues only if the name dialog returns true.
                                    // viewModel.Value then holds the chosen name.
                                    if (Root.Default.Router.OpenDialogWindow<PredictiveNameEditorWindow>(viewModel))
                                    {
                                        var currentModel = m_ModelListViewModel.CustomModel;
                                        // Built from the custom model and its parent, then given
                                        // the chosen name, the edited direction and the band
                                        // presets below, and marked as a preset.
                                        var model = new RouterModel(currentModel.Parent, currentModel);

                                        var currentData = m_SettingsViewModel.Data;
                                        model.Name = viewModel.Value;
                                        model.DirectionType = currentData.DirectionType;
                                        model.DirectionAngle = currentData.DirectionAngle;
                                        // The capacity is the band count. Bands whose type has no
                                        // match in model.Bands are skipped, so the list can end up
                                        // shorter.
                                        model.BandPresets =
                                            new List<RouterModelBandPreset>(currentData.Bands.Count);
                                        model.IsPreset = true;

                                        foreach (var currentBand in currentData.Bands)
                                        {
                                            if (model.Bands.Any(o => o.Type == currentBand.Type))
                                            {
                                                var band = model.Bands.FirstOrDefault(o => o.Type == currentBand.Type);
                                                var preset = new RouterModelBandPreset(band, currentBand.Type);

                                                preset.IsChecked = currentBand.IsChecked;
                                                // Bands store the mode as one slash-separated
                                                // string, while presets store it as an array. For
                                                // example, "b/g/n" becomes ["b","g","n"], and
                                                // IsUniquePreset joins it back with "/" to compare.
                                                preset.Mode = currentBand.Mode.Split('/');
                                                preset.Power = currentBand.TransmitPower;
                                                preset.Security = currentBand.Security;
                                                preset.Ssid = currentBand.Ssid;
                                                preset.Channel = currentBand.Channel;
                                                // The preset's channel center is taken from
                                                // ChannelStruct.PrimaryNumber, the same value
                                                // IsUniquePreset compares against.
                                                preset.ChannelCenter = currentBand.ChannelStruct.PrimaryNumber;
                                                preset.ChannelWidth = currentBand.ChannelWidth;
                                                model.BandPresets.Add(preset);
                                            }
                                        }

                                        // A preset with the chosen name is removed first, so the
                                        // list ends up with only the new one under that name.
                                        // Saving is suppressed during the removal, so
                                        // Models_CollectionChanged skips that change.
                                        if (currentModel.Parent.Models.Any(o => o.Name == viewModel.Value))
                                        {
                                            m_IsSavingPresets = false;
                                            var previousModel =
                                                currentModel.Parent.Models.FirstOrDefault(o => o.Name == viewModel.Value);
                                            currentModel.Parent.Models.Remove(previousModel);

                                            // remove from Pinned & Recent
                                            if (AppSettings.Default.PinnedRouterPresets.Contains(model.Name))
                                            {
                                                AppSettings.Default.BeginTransaction();
                                                AppSettings.Default.PinnedRouterPresets.Remove(model.Name);
                                                AppSettings.Default.Commit();
                                            }

                                            if (AppSettings.Default.RecentRouterPresets.Contains(model.Name))
                                            {
                                                AppSettings.Default.BeginTransaction();
                                                AppSettings.Default.RecentRouterPresets.Remove(model.Name);
                                                AppSettings.Default.Commit();
                                            }

                                            // Turned back on before the add, so the add below is
                                            // processed normally.
                                            m_IsSavingPresets = true;
                                        }

                                        currentModel.Parent.Models.Add(model);
                                    }
                                }
                            }
                        }),

                        // Can execute
                        (Condition)
                        (() =>
                        {
                            // Enabled whenever the object is not disposed; the body does nothing
                            // when there is no settings view model.
                            var result = !m_IsDisposed;
                            return result;
                        })
                    );
            }
        }

        /// <summary>
        /// The constructor sets up the subscriptions that Dispose later removes in the same
        /// pattern.
        /// </summary>
        public PredictiveRouterManagmentViewModel()
        {
            m_IsDisposed = false;
            m_ModelListViewModel = new PredictiveRouterModelListViewModel();
            m_SettingsViewModel  = null;
            m_ManagmentType      = PredictiveRouterManagmentType.ModelList;
            m_IsNewRouter        = false;
            m_IsSavingPresets    = true;

            foreach (var vendor in m_ModelListViewModel.Vendors)
            {
                // Only custom vendors' model collections are observed for additions and removals.
                // Select is hooked on every model of every vendor.
                if (vendor.IsCustom)
                {
                    vendor.Models.CollectionChanged += Models_CollectionChanged;
                }

                foreach (var model in vendor.Models)
                {
                    // Only preset models have their data watched, because renaming a preset must
                    // rewrite the presets file.
                    if (model.IsPreset)
                    {
                        model.Data.PropertyChanged += ModelData_PropertyChanged;
                    }

                    model.Select += Model_Select;
                }
            }
        }

        /// <summary>
        /// Repeated calls do nothing after the first, because of m_IsDisposed.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                if (m_ModelListViewModel != null)
                {
                    // Removes exactly the handlers added in the constructor, and those added for
                    // imported or newly added models, before disposing the list view model.
                    foreach (var vendor in m_ModelListViewModel.Vendors)
                    {
                        if (vendor.IsCustom)
                        {
                            vendor.Models.CollectionChanged -= Models_CollectionChanged;
                        }

                        foreach (var model in vendor.Models)
                        {
                            if (model.IsPreset)
                            {
                                model.Data.PropertyChanged -= ModelData_PropertyChanged;
                            }

                            model.Select -= Model_Select;
                        }
                    }

                    m_ModelListViewModel.Dispose();
                    m_ModelListViewModel = null;
                }

                if (m_SettingsViewModel != null)
                {
                    m_SettingsViewModel.SetCustomModel -= SettingsViewModel_SetCustomModel;
                    m_SettingsViewModel.Dispose();
                    m_SettingsViewModel = null;
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Of the preset's property changes, only a Name change triggers a save of the presets
        /// file.
        /// </summary>
        private void ModelData_PropertyChanged(object sender, BaseFramework.Core.NotifyingPropertyChangedEventArgs args)
        {
            if (sender is RouterModel model && model.IsPreset)
            {
                switch (args.PropertyName)
                {
                    case nameof(model.Name):
                        SavedRouterModelPresets();
                        break;
                }
            }
        }

        /// <summary>
        /// Only Add and Remove are handled; other actions such as Replace or Reset are ignored.
        /// </summary>
        private void Models_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (m_IsSavingPresets)
                    {
                        var saveData = false;

                        // Items are read only when the list's SyncRoot is an object array;
                        // otherwise nothing is hooked and nothing is saved.
                        if (args.NewItems.SyncRoot is object[] items)
                        {
                            foreach (var item in items)
                            {
                                if (item is RouterModelViewModel model)
                                {
                                    if (model.IsPreset)
                                    {
                                        model.Data.PropertyChanged += ModelData_PropertyChanged;
                                        saveData = true;
                                    }

                                    // New models get the current IsNewRouter flag and the Select
                                    // handler whether or not they are presets.
                                    model.IsNewRouter = m_IsNewRouter;
                                    model.Select += Model_Select;
                                }
                            }
                        }

                        // At most one save per notification, and only when at least one preset was
                        // added.
                        if (saveData)
                        {
                            SavedRouterModelPresets();
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (m_IsSavingPresets)
                    {
                        var saveData = false;

                        if (args.OldItems.SyncRoot is object[] items)
                        {
                            foreach (var item in items)
                            {
                                if (item is RouterModelViewModel model)
                                {
                                    if (model.IsPreset)
                                    {
                                        // The rename handler is removed so that a preset no longer
                                        // in the list cannot trigger saves.
                                        model.Data.PropertyChanged -= ModelData_PropertyChanged;
                                        saveData = true;
                                    }
                                    model.Select -= Model_Select;
                                }
                            }
                        }

                        if (saveData)
                        {
                            SavedRouterModelPresets();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The caller continues at once, and the file work runs on a task.
        /// </summary>
        private async void SavedRouterModelPresets()
        {
            await Task.Factory.StartNew(SavedRouterModelPresetsTask);
        }

        /// <summary>
        /// Writes the presets to the settings directory. When serialization returns null, the file
        /// is deleted instead; File.Delete does not throw if the file is already missing.
        /// </summary>
        private void SavedRouterModelPresetsTask()
        {
            var fileName = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.SETTINGS), NAME_JSON_ROUTER_MODEL_PRESETS);
            // Serialization happens before the try block, so only the delete or write failures are
            // caught and logged.
            var data     = ParametersProvider.SerializeRouterModelPresets();

            try
            {
                if (data == null)
                {
                    Root.Default.Debug.Log(ImportanceType.NORMAL, "Deleting: RouterModelPresets.json");
                    File.Delete(fileName);
                    Root.Default.Debug.Log(ImportanceType.NORMAL, "Success deleting: RouterModelPresets.json");
                }
                else
                {
                    Root.Default.Debug.Log(ImportanceType.NORMAL, "Writing: RouterModelPresets.json");
                    File.WriteAllBytes(fileName, data);
                    Root.Default.Debug.Log(ImportanceType.NORMAL, "Success writing: RouterModelPresets.json");
                }
            }
            catch (Exception ex)
            {
                Root.Default.Debug.Log(ImportanceType.HIGH, $"Failed writing: {NAME_JSON_ROUTER_MODEL_PRESETS}. Reason: {ex}");
            }
        }

        /// <summary>
        /// Обновление контекста управления.
        /// </summary>
        public void UpdatedSettingsViewModel(Router data)
        {
            // Prepares the dialog for editing an existing router: the router's model is selected
            // and the Settings step is shown directly.
            if (data == null)
                throw new ParameterException(nameof(data), data);

            var model = m_ModelListViewModel.GetRouterModel(data.Model);

            m_ModelListViewModel.SearchType = "";
            m_ModelListViewModel.ModelCurrent = model;
            // The model list switches to Custom or FromList depending on whether the router's
            // model is custom.
            m_ModelListViewModel.ModelType =
                model.IsCustom
                    ? PredictiveRouterModelType.Custom
                    : PredictiveRouterModelType.FromList;

            // The setter disposes any previous settings view model and hooks SetCustomModel on the
            // new one.
            SettingsViewModel = new PredictiveRouterSettingsViewModel(data, model.Data);
            // Written directly, bypassing the setter, so the setter does not push model data into
            // the new settings view model. The change event is raised by hand below.
            m_ManagmentType = PredictiveRouterManagmentType.Settings;
            IsNewRouter = false;

            RaisePropertyChangedEvent(nameof(ManagmentType));
        }

        /// <summary>
        /// Обновление контекста управления.
        /// </summary>
        public void UpdatedSettingsViewModel(Snapshot parent, Point routerCenter)
        {
            // Prepares the dialog for a new router placed at routerCenter in the snapshot,
            // starting at the model list.
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            if (routerCenter == null)
                throw new ParameterException(nameof(routerCenter), routerCenter);

            SettingsViewModel = new PredictiveRouterSettingsViewModel(parent, routerCenter);
            m_ModelListViewModel.SearchType = "";
            // For FromList, the first filtered non-custom vendor is chosen; for Custom, the custom
            // vendor; for any other type, the first filtered vendor. FirstOrDefault yields null
            // when no vendor matches.
            m_ModelListViewModel.VendorCurrent =
                m_ModelListViewModel.ModelType == PredictiveRouterModelType.FromList
                    ? m_ModelListViewModel.MyFilteredVendors.Where(o => !o.IsCustom).FirstOrDefault()
                    : m_ModelListViewModel.ModelType == PredictiveRouterModelType.Custom
                        ? m_ModelListViewModel.CustomVendor
                        : m_ModelListViewModel.MyFilteredVendors.FirstOrDefault();
            // The setter raises a change only if the step was not already ModelList.
            ManagmentType = PredictiveRouterManagmentType.ModelList;
            IsNewRouter = true;
        }

        /// <summary>
        /// Returns false, and the matching preset's name, when an existing preset has the same
        /// direction type, angle and band count as the current settings, and every band matches.
        /// Unlike the other overload, names and SSIDs are not compared here.
        /// </summary>
        private bool IsUniquePreset(out string name)
        {
            var result = true;
            name = null;
            var saveData = SettingsViewModel.Data;

            foreach (var preset in m_ModelListViewModel.ModelPresets)
            {
                if (preset.DirectionType == saveData.DirectionType &&
                    preset.DirectionAngle == saveData.DirectionAngle &&
                    preset.BandPresets.Count == saveData.Bands.Count)
                {
                    var found = true;
                    // A copy is made so that matched bands can be consumed without touching the
                    // settings. Each preset band must consume a distinct band: preset bands A,A
                    // against data bands A,B fail at the second A.
                    var dataBands = new List<RouterBand>(saveData.Bands);

                    foreach (var item in preset.BandPresets)
                    {
                        if (dataBands.Any(o =>
                                o.Type == item.Type && o.IsChecked == item.IsChecked && o.Mode == string.Join("/", item.Mode) &&
                                o.TransmitPower == item.Power && o.Security == item.Security && o.Channel == item.Channel &&
                                o.ChannelStruct.PrimaryNumber == item.ChannelCenter && o.ChannelWidth == item.ChannelWidth))
                        {
                            dataBands.Remove(dataBands.FirstOrDefault(o =>
                                o.Type == item.Type && o.IsChecked == item.IsChecked && o.Mode == string.Join("/", item.Mode) &&
                                o.TransmitPower == item.Power && o.Security == item.Security && o.Channel == item.Channel &&
                                o.ChannelStruct.PrimaryNumber == item.ChannelCenter && o.ChannelWidth == item.ChannelWidth));
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }

                    // With equal counts and each preset band consuming one data band, a full match
                    // empties the copy.
                    if (found && dataBands.Count == 0)
                    {
                        name = preset.Name;
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same multiset band comparison as the other overload, but the preset must also have the
        /// same name, and SSIDs are compared too. The import uses it to drop only exact copies.
        /// </summary>
        private bool IsUniquePreset(RouterModel checkModel)
        {
            var result = true;

            foreach (var preset in m_ModelListViewModel.ModelPresets)
            {
                if (preset.DirectionType == checkModel.DirectionType &&
                    preset.DirectionAngle == checkModel.DirectionAngle &&
                    preset.BandPresets.Count == checkModel.BandPresets.Count &&
                    preset.Name == checkModel.Name)
                {
                    var found = true;
                    var dataBands = new List<RouterModelBandPreset>(checkModel.BandPresets);

                    foreach (var item in preset.BandPresets)
                    {
                        // Both modes are arrays here and are compared as slash-joined strings, so
                        // the order of modes matters.
                        if (dataBands.Any(o =>
                                o.Type == item.Type && o.IsChecked == item.IsChecked &&
                                o.Ssid == item.Ssid && string.Join("/", o.Mode) == string.Join("/", item.Mode) &&
                                o.Power == item.Power && o.Security == item.Security && o.Channel == item.Channel &&
                                o.ChannelCenter == item.ChannelCenter && o.ChannelWidth == item.ChannelWidth))
                        {
                            dataBands.Remove(dataBands.FirstOrDefault(o =>
                                o.Type == item.Type && o.IsChecked == item.IsChecked &&
                                o.Ssid == item.Ssid && string.Join("/", o.Mode) == string.Join("/", item.Mode) &&
                                o.Power == item.Power && o.Security == item.Security && o.Channel == item.Channel &&
                                o.ChannelCenter == item.ChannelCenter && o.ChannelWidth == item.ChannelWidth));
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }

                    if (found && dataBands.Count == 0)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clicking a model selects it and moves to Settings through the setter, which loads that
        /// model into the editor.
        /// </summary>
        private void Model_Select(object sender, EventArgs args)
        {
            if (sender is RouterModelViewModel model)
            {
                m_ModelListViewModel.ModelCurrent = model;
                ManagmentType = PredictiveRouterManagmentType.Settings;
            }
        }

        /// <summary>
        /// Raised by the settings view model. It switches the list to the custom vendor and Custom
        /// type, then hands the current model's data back to the editor. ModelCurrent is
        /// dereferenced without a null check.
        /// </summary>
        private void SettingsViewModel_SetCustomModel(object sender, EventArgs args)
        {
            if (sender is PredictiveRouterSettingsViewModel routerSettingsViewModel)
            {
                m_ModelListViewModel.VendorCurrent = m_ModelListViewModel.Vendors.FirstOrDefault(o => o.IsCustom);
                m_ModelListViewModel.ModelType = PredictiveRouterModelType.Custom;
                var model = m_ModelListViewModel.ModelCurrent.Data;
                routerSettingsViewModel.UpdatedCustomModel(model);
            }
        }

        #region [Support methods]

        /// <summary>
        /// Export is offered only in the ModelList step with Custom type selected, and only when
        /// the current vendor is non-null and has at least one preset model.
        /// </summary>
        private bool CanExecuteExportPreset()
        {
            if (!m_IsDisposed &&
                m_ManagmentType == PredictiveRouterManagmentType.ModelList &&
                m_ModelListViewModel.ModelType == PredictiveRouterModelType.Custom)
            {
                var vendor = m_ModelListViewModel.VendorCurrent;

                if (vendor == null)
                    return false;

                return vendor.Models.Any(o => o.Data.IsPreset);
            }

            return false;
        }

        #endregion
    }
}
