/*
 * Runs a dialog for choosing and configuring a predictive router in three steps: a model list, the
 * router settings and an antenna list, with ManagementType holding the current step. NextCommand
 * moves between the steps, and Model_Select jumps from the list to the settings by picking a model
 * and running NextCommand. Custom presets are created by SavePresetCommand, imported and exported
 * as JSON, and written to a presets file in the background by SavedRouterModelPresets. That file
 * is written whenever Models_CollectionChanged or ModelData_PropertyChanged sees a preset being
 * added, removed or renamed. The constructor hooks handlers onto every vendor's models, and
 * Dispose removes the same handlers before it disposes the child view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using JetBrains.Annotations;
using static BaseFramework.ViewModels.Cmd;
using Condition = BaseFramework.ViewModels.Cmd.Condition;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Models;
using LorlaTo.Views;
using Strings = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// View model type for dialog window <see cref="PredictiveRouterManagementWindow"/>.
    /// </summary>
    public class PredictiveRouterManagementViewModel : ViewModel, IDisposable
    {
        #region Constants

        /// <summary>
        /// File name used for two things: it is the suggested name in the export save dialog, and
        /// it is the file name of the presets file in the planning parameters directory.
        /// </summary>
        private const string NAME_JSON_ROUTER_MODEL_PRESETS = "RouterModelPresets.json";

        #endregion

        #region Members

        /// <summary>
        /// Set only by Dispose. Command operations check it and either return or throw
        /// ObjectDisposedException, and most command conditions turn false once it is set.
        /// </summary>
        private bool m_IsDisposed;

        private readonly Project m_Project;

        /// <summary>
        /// Owned by this view model. Dispose disposes this field and the next two and sets them to
        /// null.
        /// </summary>
        private PredictiveRouterModelListViewModel m_ModelListViewModel;

        private PredictiveRouterSettingsViewModel m_SettingsViewModel;

        private PredictiveRouterAntennaListViewModel m_AntennaListViewModel;

        /// <summary>
        /// Current dialog step. It starts at ModelList and is changed through the ManagementType
        /// setter so that the view is notified.
        /// </summary>
        private PredictiveRouterManagementType m_ManagementType;

        /// <summary>
        /// Copied into every RouterModelViewModel, both in the constructor and whenever a model is
        /// added or imported.
        /// </summary>
        private bool m_IsNewRouter;

        /// <summary>
        /// Gate for Models_CollectionChanged: while it is false, Add and Remove notifications are
        /// ignored entirely. SavePresetCommand clears it only while removing a preset that is being
        /// overwritten, then sets it again before the Add, so the presets file is written by the
        /// Add alone.
        /// </summary>
        private bool m_IsSavingPresets;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the heatmap project for management.
        /// </summary>
        public Project Project
        {
            get { return m_Project; }
        }

        /// <summary>
        /// Gets list of AP model view models.
        /// </summary>
        public PredictiveRouterModelListViewModel ModelListViewModel
        {
            get { return m_ModelListViewModel; }
        }

        /// <summary>
        /// Gets or sets settings for the access point.
        /// </summary>
        public PredictiveRouterSettingsViewModel SettingsViewModel
        {
            get { return m_SettingsViewModel; }

            // Replacing the value disposes the previous settings view model first, because this
            // class owns that instance.
            private set
            {
                if (m_SettingsViewModel != value)
                {
                    // ReSharper disable once UseNullPropagation
                    if (m_SettingsViewModel != null)
                    {
                        m_SettingsViewModel.Dispose();
                    }

                    m_SettingsViewModel = value;
                    RaisePropertyChangedEvent(nameof(SettingsViewModel));
                }
            }
        }

        /// <summary>
        /// Gets the list of antenna model view models.
        /// </summary>
        public PredictiveRouterAntennaListViewModel AntennaListViewModel
        {
            get { return m_AntennaListViewModel; }
        }

        /// <summary>
        /// Gets or sets type of management mode.
        /// </summary>
        public PredictiveRouterManagementType ManagementType
        {
            get { return m_ManagementType; }

            set
            {
                if (m_ManagementType != value)
                {
                    m_ManagementType = value;
                    RaisePropertyChangedEvent(nameof(ManagementType));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether is new router.
        /// </summary>
        public bool IsNewRouter
        {
            get { return m_IsNewRouter; }
            // Besides storing the flag, the setter pushes the new value into every model of every
            // vendor so that each row reflects it.
            private set
            {
                if (m_IsNewRouter != value)
                {
                    m_IsNewRouter = value;
                    foreach (RouterVendorViewModel vendor in m_ModelListViewModel.Vendors)
                    {
                        foreach (RouterModelViewModel model in vendor.Models)
                        {
                            model.IsNewRouter = m_IsNewRouter;
                        }
                    }

                    RaisePropertyChangedEvent(nameof(IsNewRouter));
                }
            }
        }

        /// <summary>
        /// Gets the NEXT button command.
        /// </summary>
        /// <value>
        /// The NEXT button command.
        /// </value>
        public ICommand NextCommand
        {
            // Every read builds a new command. Its operation and condition close over this
            // instance's fields, so they always see the current step and selection.
            get
            {
                var operation = new Operation<Window>(window =>
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }

                    switch (m_ManagementType)
                    {
                        case PredictiveRouterManagementType.ModelList:
                        {
                            // ModelList step: hands the selected model's data to the settings view
                            // model, then moves to Settings. Nothing happens without a selection
                            // or a settings view model.
                            if (m_ModelListViewModel.ModelCurrent != null
                                    && m_SettingsViewModel != null)
                            {
                                m_SettingsViewModel.Model = m_ModelListViewModel.ModelCurrent.Data;
                                ManagementType = PredictiveRouterManagementType.Settings;
                            }

                            break;
                        }

                        case PredictiveRouterManagementType.Settings:
                        {
                            // Settings step: without unsaved changes, the button does nothing.
                            if (!(m_SettingsViewModel?.HasChanges ?? false))
                            {
                                break;
                            }

                            var doClose = true;
                            // The user is asked only when the prototype's height is greater than
                            // the height of its Parent.Parent. Ok raises that height to match, for
                            // example from 3.0 to 3.5. Cancel keeps the dialog open. Any other
                            // result closes the dialog without changing the height.
                            if (m_SettingsViewModel.Prototype.Parent.Parent.Height < m_SettingsViewModel.Prototype.Height)
                            {
                                var result = App.Navigator.Alert(DgBox.GetPlanningChangeRouterHeightAlertViewModel());

                                switch (result)
                                {
                                    case DgBoxButtonResult.Ok:
                                    {
                                        m_SettingsViewModel.Prototype.Parent.Parent.Height = m_SettingsViewModel.Prototype.Height;
                                        break;
                                    }

                                    case DgBoxButtonResult.Cancel:
                                    {
                                        doClose = false;
                                        break;
                                    }
                                }
                            }

                            if (doClose)
                            {
                                // The height is saved to settings before DialogResult is set to
                                // true; setting DialogResult ends a window shown as a modal
                                // dialog.
                                m_SettingsViewModel.SaveHeightToSettings();

                                window.DialogResult = true;
                            }

                            break;
                        }

                        case PredictiveRouterManagementType.AntennaList:
                        {
                            // AntennaList step: assigns the chosen antenna to the current access
                            // point, returns to Settings and records the antenna's full name as
                            // recently used. It needs both a chosen antenna and a current access
                            // point.
                            if (m_AntennaListViewModel.AntennaCurrent != null)
                            {
                                if (m_SettingsViewModel?.AccessPointCurrent != null)
                                {
                                    m_SettingsViewModel.AccessPointCurrent.AntennaModel = m_AntennaListViewModel.AntennaCurrent.Data;
                                    ManagementType = PredictiveRouterManagementType.Settings;
                                    m_AntennaListViewModel.UpdatedRecentRouterAntennas(m_AntennaListViewModel.AntennaCurrent.Data.FullName);
                                }
                            }

                            break;
                        }
                    }
                });

                // Mirrors the checks in the operation. For Settings it also needs a non-blank
                // alias and a non-blank SSID on every checked access point; for example, one
                // checked access point with SSID " " disables the button. Any step not listed
                // gives false.
                var condition = new Condition<Window>(window =>
                {
                    var result = !m_IsDisposed;
                    if (result)
                    {
                        switch (m_ManagementType)
                        {
                            case PredictiveRouterManagementType.ModelList:
                            {
                                result = m_ModelListViewModel.ModelCurrent != null
                                         && m_SettingsViewModel != null;
                                break;
                            }

                            case PredictiveRouterManagementType.Settings:
                            {
                                result = (m_SettingsViewModel?.HasChanges ?? false)
                                    && !string.IsNullOrWhiteSpace(m_SettingsViewModel.Alias)
                                    && m_SettingsViewModel.AccessPoints.All(o => !o.IsChecked || !string.IsNullOrWhiteSpace(o.Ssid));

                                break;
                            }

                            case PredictiveRouterManagementType.AntennaList:
                            {
                                result = m_AntennaListViewModel.AntennaCurrent != null
                                         && (m_SettingsViewModel?.AccessPointCurrent != null);

                                break;
                            }

                            default:
                            {
                                result = false;
                                break;
                            }
                        }
                    }

                    return result;
                });

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to change the AP model.
        /// </summary>
        /// <value>
        /// Command to change the AP list management.
        /// </value>
        public ICommand ChangeModelCommand
        {
            get
            {
                // The condition is always true, so running this command after Dispose throws
                // instead of being blocked.
                var operation = new Operation(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    ManagementType = PredictiveRouterManagementType.ModelList;
                });

                var condition = new Condition(() => true);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to export all presets.
        /// </summary>
        /// <value>
        /// Command to export presets.
        /// </value>
        public ICommand ExportPresetCommand
        {
            get
            {
                var operation = new Operation(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    // Export: the user picks a target file, then the presets are serialized. A
                    // null result writes nothing. Only the file write sits inside the try, and a
                    // write failure is logged rather than thrown.
                    var filter = new DgFilter(Strings.FileFilter_Jsons, "*.json");
                    var result = App.Navigator.SavingFileDialog(NAME_JSON_ROUTER_MODEL_PRESETS, filter, out var filepath);
                    if (result)
                    {
                        byte[] bytes = App.ParametersProvider.SerializeRouterModelPresets();
                        try
                        {
                            if (bytes != null)
                            {
                                App.Debug.Log(ImportanceType.Debug, "Writing: " + filepath);
                                System.IO.File.WriteAllBytes(filepath, bytes);
                                App.Debug.Log(ImportanceType.Debug, "Success writing: " + filepath);
                            }
                        }
                        catch (Exception ex)
                        {
                            App.Debug.Log(ImportanceType.Error, $"Failed writing: {filepath}. Reason: {ex}");
                        }
                    }
                });

                // Export is offered only in the list step, with the Custom model type, a current
                // vendor, and at least one preset among that vendor's models.
                var condition = new Condition(() => !m_IsDisposed && m_ManagementType == PredictiveRouterManagementType.ModelList
                        && m_ModelListViewModel.ModelType == PredictiveRouterModelType.Custom
                        && m_ModelListViewModel.VendorCurrent != null
                        && m_ModelListViewModel.VendorCurrent.Models.Any(o => o.Data.IsPreset));

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to import all presets.
        /// </summary>
        /// <value>
        /// Command to import presets.
        /// </value>
        public ICommand ImportPresetCommand
        {
            get
            {
                var operation = new Operation(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    var filter = new DgFilter(Strings.FileFilter_Jsons, "*.json");
                    var result = App.Navigator.OpeningFileDialog(filter, out var filepath);
                    if (result)
                    {
                        // Starts as an empty list, so a failed read or deserialization falls
                        // through to the error alert below. A null result from deserialization
                        // reaches that alert as well.
                        List<RouterModel> presets = new List<RouterModel>();
                        try
                        {
                            byte[] bytes = System.IO.File.ReadAllBytes(filepath);
                            presets = App.ParametersProvider.DeserializeImportedRouterModelPresets(bytes);
                        }
                        catch (Exception ex)
                        {
                            App.Debug.Log(ImportanceType.Error, ex);
                        }

                        if (presets?.Count > 0)
                        {
                            // The import disconnects Models_CollectionChanged from the custom
                            // vendor so that adding the imported presets does not subscribe or
                            // save them once per item; the handler is attached again in every
                            // case, and the new models are wired by hand only when at least one
                            // preset survives the filter.
                            var customVendor = m_ModelListViewModel.CustomVendor;
                            customVendor.Models.CollectionChanged -= Models_CollectionChanged;

                            // Lazy query over the custom vendor's current models, evaluated again
                            // at each Naming.Revise call. Imported presets are added only after
                            // the loop, so their names are revised against existing custom models
                            // and not against each other.
                            var customNames = customVendor.Models.Select(o => o.Data.Name);
                            // Walks backwards so that RemoveAt does not shift entries still to be
                            // visited. An import entry is dropped when an existing preset has the
                            // same name, the same band count and matching band values. Every other
                            // entry is renamed through Naming.Revise.
                            for (int i = presets.Count - 1; i >= 0; i--)
                            {
                                if (!IsUniquePreset(presets[i]))
                                {
                                    presets.RemoveAt(i);
                                    continue;
                                }

                                presets[i].Name = Naming.Revise(presets[i].Name, customNames, true);
                            }

                            if (presets.Count > 0)
                            {
                                // Adds to the data list while the collection handler is detached,
                                // then writes the presets file once for the whole batch.
                                customVendor.Data.Models.AddRange(presets);

                                #pragma warning disable CS4014 // SavedRouterModelPresets are initiated in background
                                // Not awaited. The save continues in the background, and its write
                                // errors are logged inside SavedRouterModelPresets.
                                SavedRouterModelPresets();
                                #pragma warning restore CS4014

                                // Reattaches the handler, then gives each custom model whose Data
                                // is in the imported list the same wiring that the constructor
                                // applies.
                                customVendor.Models.CollectionChanged += Models_CollectionChanged;
                                foreach (var model in customVendor.Models)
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
                                customVendor.Models.CollectionChanged += Models_CollectionChanged;
                            }
                        }
                        else
                        {
                            App.Navigator.Alert(DgBox.GetImportRouterPresetErrorViewModel());
                        }
                    }
                });

                // Import is offered in the list step with the Custom model type, even when the
                // custom vendor has no presets yet.
                var condition = new Condition(() => !m_IsDisposed && m_ManagementType == PredictiveRouterManagementType.ModelList
                        && m_ModelListViewModel.ModelType == PredictiveRouterModelType.Custom);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to save the AP name preset.
        /// </summary>
        /// <value>
        /// Command to save the preset.
        /// </value>
        public ICommand SavePresetCommand
        {
            get
            {
                var operation = new Operation(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    // Does nothing without a settings view model. If the current band settings
                    // equal an existing preset, the user sees that preset's name, and only Ok lets
                    // the save continue.
                    if (m_SettingsViewModel != null)
                    {
                        if (IsUniquePreset(out var existingName)
                            || App.Navigator.Alert(DgBox.GetSaveSameRouterModelPresetPromptViewModel(existingName)) == DgBoxButtonResult.Ok)
                        {
                            var customNames = m_ModelListViewModel.CustomModels.Select(o => o.Name);
                            // The suggested default name is revised against the names of the
                            // custom models, and the same names are passed to the editor for its
                            // uniqueness check.
                            var name = Naming.Revise(Strings.CustomRouterPresetDefaultName, customNames, false);
                            var editorViewModel = new EditNameViewModel(
                                Strings.Caption_Default,
                                Strings.Text_NameProperty,
                                name,
                                name,
                                Naming.Rule.Common);

                            editorViewModel.Message = Strings.Text_RouterModelPresetName;
                            editorViewModel.SetNamesForUniquenessCheck(customNames);
                            editorViewModel.ButtonText = Strings.Button_Save;
                            if (App.Navigator.Dialog<EditNameWindow>(editorViewModel))
                            {
                                // The preset copies CustomModel, takes the name the user entered
                                // and is flagged as a preset. It gets one band preset for each
                                // scheme band whose type exists in its Bands; a scheme band with
                                // no matching type is skipped.
                                var src = m_ModelListViewModel.CustomModel;
                                var preset = new RouterModel(src.Parent, src);
                                var scheme = m_SettingsViewModel.Prototype;
                                preset.Name = editorViewModel.Value;
                                preset.BandPresets = new List<RouterModelBandPreset>(scheme.Bands.Count);
                                preset.IsPreset = true;

                                foreach (var band in scheme.Bands)
                                {
                                    if (preset.Bands.TryGetValue(band.Type, out var bandModel))
                                    {
                                        var bandPreset = new RouterModelBandPreset(bandModel, band.Type);
                                        bandPreset.IsChecked = band.IsChecked;
                                        bandPreset.PhyTypes = band.PhyTypes;
                                        bandPreset.Power = band.TransmitPower;
                                        bandPreset.Security = band.Security;
                                        bandPreset.Ssid = band.Ssid;
                                        bandPreset.Channel = band.Channel;
                                        bandPreset.ChannelCenter = band.ChannelStruct.PrimaryNumber;
                                        bandPreset.ChannelWidth = band.ChannelWidth;
                                        bandPreset.HorizontalAngle = band.HorizontalAngle;
                                        bandPreset.VerticalAngle = band.VerticalAngle;
                                        bandPreset.AntennaType = band.Antenna.DirectionType;
                                        // A default antenna is stored as null, keeping only its
                                        // direction type, and any other antenna is stored as its
                                        // encoded form. IsUniquePreset(out string) compares bands
                                        // by the same rule.
                                        bandPreset.Antenna = band.Antenna.IsDefault ? null : App.AntennaFormatter.Encode(band.Antenna);

                                        preset.BandPresets.Add(bandPreset);
                                    }
                                }

                                // Overwriting a preset that has the same name: the old model is
                                // removed with m_IsSavingPresets cleared, and the name is removed
                                // from the pinned and recent preset lists, each in its own
                                // settings transaction. The flag is restored before the Add so
                                // that the Add is handled and saved.
                                if (src.Parent.Models.Any(o => o.Name == editorViewModel.Value))
                                {
                                    m_IsSavingPresets = false;

                                    var old = src.Parent.Models.FirstOrDefault(o => o.Name == editorViewModel.Value);
                                    src.Parent.Models.Remove(old);

                                    if (AppSettings.Default.PinnedRouterPresets.Contains(preset.Name))
                                    {
                                        AppSettings.Default.BeginTransaction();
                                        AppSettings.Default.PinnedRouterPresets.Remove(preset.Name);
                                        AppSettings.Default.Commit();
                                    }

                                    if (AppSettings.Default.RecentRouterPresets.Contains(preset.Name))
                                    {
                                        AppSettings.Default.BeginTransaction();
                                        AppSettings.Default.RecentRouterPresets.Remove(preset.Name);
                                        AppSettings.Default.Commit();
                                    }

                                    m_IsSavingPresets = true;
                                }

                                src.Parent.Models.Add(preset);
                            }
                        }
                    }
                });

                // The command is enabled whenever this instance is not disposed; the operation
                // itself checks for a settings view model.
                var condition = new Condition(() => !m_IsDisposed);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to change the antenna model in the access point settings.
        /// </summary>
        /// <value>
        /// Command to change the AP's antenna.
        /// </value>
        public ICommand ChangeAntennaModelCommand
        {
            get
            {
                // Preselects the antenna entry that matches the current access point's antenna,
                // then switches to the antenna list. The condition requires a current access
                // point, which the operation dereferences.
                return Cmd.Create(new Operation(
                    () =>
                    {
                        m_AntennaListViewModel.AntennaCurrent = m_AntennaListViewModel.GetAntennaModelViewModel(m_SettingsViewModel.AccessPointCurrent.AntennaModel);
                        ManagementType = PredictiveRouterManagementType.AntennaList;
                    }),
                    new Condition(
                    () => !m_IsDisposed &&
                          m_SettingsViewModel?.AccessPointCurrent != null));
            }
        }

        /// <summary>
        /// Gets the CANCEL button command.
        /// </summary>
        /// <value>
        /// The CANCEL button command.
        /// </value>
        public ICommand CancelCommand
        {
            get
            {
                // In the antenna list, Cancel returns to Settings instead of closing the window.
                // In any other step it closes the window, and a null window is ignored.
                var operation = new Operation<Window>(window =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException(nameof(CancelCommand));
                    }

                    if (ManagementType == PredictiveRouterManagementType.AntennaList)
                    {
                        BackToSettingsCommand.Execute(null);
                    }
                    else
                    {
                        window?.Close();
                    }
                });

                var condition = new Condition<Window>(window => !m_IsDisposed);

                return Cmd.Create(operation, condition);
            }
        }

        /// <summary>
        /// Gets the command to back from the antenna list to the settings.
        /// </summary>
        /// <value>
        /// Command to back setting of the access point.
        /// </value>
        public ICommand BackToSettingsCommand
        {
            get
            {
                return Cmd.Create(new Operation(
                    () =>
                    {
                        ManagementType = PredictiveRouterManagementType.Settings;
                    }),
                    new Condition(()=> !m_IsDisposed));
            }
        }

        #endregion

        #region .Ctors

        /// <summary>
        /// Throws ParameterException for a null project or router. For an existing router it
        /// preselects the router's model in the list and sets the model type to Custom or FromList.
        /// For a new router the settings view model receives a null model.
        /// </summary>
        public PredictiveRouterManagementViewModel([NotNull] Project project, [NotNull] Router router, bool isNew, int bandCurrent)
        {
            if (project == null)
            {
                throw new BaseFramework.Exceptions.ParameterException($"{nameof(project)}", project);
            }

            if (router == null)
            {
                throw new BaseFramework.Exceptions.ParameterException($"{nameof(router)}", router);
            }

            m_IsDisposed = false;
            m_Project = project;
            m_ModelListViewModel = new PredictiveRouterModelListViewModel();
            m_AntennaListViewModel = new PredictiveRouterAntennaListViewModel(this, project);
            m_SettingsViewModel = null;
            m_ManagementType = PredictiveRouterManagementType.ModelList;
            m_IsNewRouter = isNew;

            // Preset saving is active from the start. Only the overwrite path in SavePresetCommand
            // clears it, and only for a moment.
            m_IsSavingPresets = true;

            RouterModel settingsModel;
            if (isNew)
            {
                settingsModel = null;
            }
            else
            {
                var current = m_ModelListViewModel.GetRouterModel(router.Model);
                m_ModelListViewModel.ModelCurrent = current;
                m_ModelListViewModel.ModelType = current.IsCustom ? PredictiveRouterModelType.Custom : PredictiveRouterModelType.FromList;
                settingsModel = current.Data;
            }

            // Created after the list selection is made, so for an existing router the settings
            // start from that router's model.
            m_SettingsViewModel = new PredictiveRouterSettingsViewModel(this, router, settingsModel, bandCurrent);

            // Wiring that Dispose undoes exactly: the collection handler goes on custom vendors
            // only, the name-change handler goes on preset models only, and every model gets the
            // IsNewRouter value and the Select handler.
            foreach (var vendor in m_ModelListViewModel.Vendors)
            {
                if (vendor.IsCustom)
                {
                    vendor.Models.CollectionChanged += Models_CollectionChanged;
                }

                foreach (var model in vendor.Models)
                {
                    if (model.IsPreset)
                    {
                        model.Data.PropertyChanged += ModelData_PropertyChanged;
                    }

                    model.IsNewRouter = isNew;
                    model.Select += Model_Select;
                }
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// A second call does nothing. Handlers are removed while the model list still exists, and
        /// then each child is disposed and its field set to null.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                if (m_ModelListViewModel != null)
                {
                    // Unsubscribing is necessary, because the presets are global for the applicaion.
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

                if (m_AntennaListViewModel != null)
                {
                    m_AntennaListViewModel.Dispose();
                    m_AntennaListViewModel = null;
                }

                // ReSharper disable once UseNullPropagation
                if (m_SettingsViewModel != null)
                {
                    m_SettingsViewModel.Dispose();
                    m_SettingsViewModel = null;
                }

                m_IsDisposed = true;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// A rename of a preset rewrites the presets file in the background. Any other property
        /// change is ignored, as is a model that is not a preset.
        /// </summary>
        private void ModelData_PropertyChanged([NotNull] object sender, [NotNull] NotifyingPropertyChangedEventArgs args)
        {
            if (sender is RouterModel model)
            {
                if (model.IsPreset && args.PropertyName == nameof(RouterModel.Name))
                {
                    // ReSharper disable once AssignmentIsFullyDiscarded
                    _ = SavedRouterModelPresets();
                }
            }
        }

        /// <summary>
        /// Only Add and Remove are handled; Reset, Move and Replace are ignored, as is every
        /// notification after Dispose or while m_IsSavingPresets is false. Items are read only when
        /// NewItems or OldItems has an object[] SyncRoot. Every RouterModelViewModel among them
        /// gets its Select handler attached or removed, but the file is written only when at least
        /// one of them is a preset.
        /// </summary>
        private void Models_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs args)
        {
            if (!m_IsDisposed && args.Action != NotifyCollectionChangedAction.Reset)
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    {
                        if (m_IsSavingPresets)
                        {
                            var saveFlag = false;
                            if (args.NewItems.SyncRoot is object[] models)
                            {
                                foreach (object o in models)
                                {
                                    if (o is RouterModelViewModel model)
                                    {
                                        if (model.IsPreset)
                                        {
                                            model.Data.PropertyChanged += ModelData_PropertyChanged;
                                            saveFlag = true;
                                        }

                                        model.IsNewRouter = m_IsNewRouter;
                                        model.Select += Model_Select;
                                    }
                                }
                            }

                            if (saveFlag)
                            {
                                // ReSharper disable once AssignmentIsFullyDiscarded
                                _ = SavedRouterModelPresets();
                            }
                        }

                        break;
                    }

                    case NotifyCollectionChangedAction.Remove:
                    {
                        if (m_IsSavingPresets)
                        {
                            var saveFlag = false;
                            if (args.OldItems.SyncRoot is object[] models)
                            {
                                foreach (object o in models)
                                {
                                    if (o is RouterModelViewModel model)
                                    {
                                        if (model.IsPreset)
                                        {
                                            model.Data.PropertyChanged -= ModelData_PropertyChanged;
                                            saveFlag = true;
                                        }

                                        model.Select -= Model_Select;
                                    }
                                }
                            }

                            if (saveFlag)
                            {
                                // ReSharper disable once AssignmentIsFullyDiscarded
                                _ = SavedRouterModelPresets();
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path in the planning parameters directory and creates the directory if it is
        /// missing. It then serializes the presets: a null result deletes any existing file, and
        /// anything else overwrites the file. The delete and the write run on the thread pool and
        /// log their errors. Directory creation and serialization run on the caller's thread before
        /// the first await, outside the try.
        /// </summary>
        private async System.Threading.Tasks.Task SavedRouterModelPresets()
        {
            string filepath = System.IO.Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), NAME_JSON_ROUTER_MODEL_PRESETS);
            string dir = System.IO.Path.GetDirectoryName(filepath);
            if (dir != null && !System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            byte[] bytes = App.ParametersProvider.SerializeRouterModelPresets();

            try
            {
                if (bytes == null)
                {
                    App.Debug.Log(ImportanceType.Debug, "Deleting: RouterModelPresets.json");
                    if (System.IO.File.Exists(filepath))
                    {
                        await System.Threading.Tasks.Task.Run(() => System.IO.File.Delete(filepath));
                    }

                    App.Debug.Log(ImportanceType.Debug, "Success deleting: RouterModelPresets.json");
                    return;
                }

                App.Debug.Log(ImportanceType.Debug, "Writing: RouterModelPresets.json");
                await System.Threading.Tasks.Task.Run(() => System.IO.File.WriteAllBytes(filepath, bytes));
                App.Debug.Log(ImportanceType.Debug, "Success writing: RouterModelPresets.json");
            }
            catch (Exception ex)
            {
                App.Debug.Log(ImportanceType.Error, $"Failed writing: {NAME_JSON_ROUTER_MODEL_PRESETS}. Reason: {ex}");
            }
        }

        /// <summary>
        /// Compares the current settings with every preset in ModelPresets. A preset matches when
        /// it has the same band count and each of its bands pairs with a different scheme band that
        /// has equal type, check state, PHY types, power, security, channel, channel center, width,
        /// angles and antenna. SSID is not compared. On the first match it returns false and sets
        /// name to that preset's name; otherwise name stays null.
        /// </summary>
        private bool IsUniquePreset(out string name)
        {
            name = null;
            var unique = true;
            var scheme = m_SettingsViewModel.Prototype;
            bool allBandsMatch;
            List<RouterBand> checkBands;
            foreach (var preset in m_ModelListViewModel.ModelPresets)
            {
                if (preset.BandPresets.Count == scheme.Bands.Count)
                {
                    // All preset bands match scheme bands.
                    allBandsMatch = true;
                    // Works on a copy so that each matched scheme band is removed and cannot pair
                    // with a second preset band. For example, two identical scheme bands can match
                    // two identical preset bands, but not three.
                    checkBands = new List<RouterBand>(scheme.Bands);
                    foreach (var band in preset.BandPresets)
                    {
                        var bandEqual = checkBands.FirstOrDefault(o => o.Type == band.Type
                                    && o.IsChecked == band.IsChecked
                                    && o.PhyTypes == band.PhyTypes
                                    && o.TransmitPower == band.Power
                                    && o.Security == band.Security
                                    && o.Channel == band.Channel
                                    && o.ChannelStruct.PrimaryNumber == band.ChannelCenter
                                    && o.ChannelWidth == band.ChannelWidth
                                    && o.HorizontalAngle == band.HorizontalAngle
                                    && o.VerticalAngle == band.VerticalAngle
                                    && (o.Antenna.IsDefault ? (o.Antenna.DirectionType == band.AntennaType && band.Antenna == null)
                                        : App.AntennaFormatter.Encode(o.Antenna) == band.Antenna));

                        if (bandEqual != null)
                        {
                            checkBands.Remove(bandEqual);
                        }
                        else
                        {
                            allBandsMatch = false;
                            break;
                        }
                    }

                    if (allBandsMatch && checkBands.Count == 0)
                    {
                        name = preset.Name;
                        unique = false;
                        break;
                    }
                }
            }

            return unique;
        }

        /// <summary>
        /// Used when importing. Only existing presets with the same name and band count are
        /// compared. Bands are compared by type, check state, SSID, PHY types, power, security,
        /// channel, channel center and width; angles and antenna are not compared here.
        /// </summary>
        private bool IsUniquePreset(RouterModel checkModel)
        {
            var unique = true;
            foreach (var model in m_ModelListViewModel.ModelPresets)
            {
                if (model.BandPresets.Count == checkModel.BandPresets.Count && model.Name == checkModel.Name)
                {
                    // All preset bands match scheme bands.
                    var allBandsMatch = true;
                    // The copy lets each band of the imported model pair with at most one band of
                    // the existing preset, the same pairing rule as the other overload.
                    var checkBands = new List<RouterModelBandPreset>(checkModel.BandPresets);
                    foreach (var band in model.BandPresets)
                    {
                        var bandEqual = checkBands.FirstOrDefault(o => o.Type == band.Type
                                    && o.IsChecked == band.IsChecked
                                    && o.Ssid == band.Ssid
                                    && o.PhyTypes == band.PhyTypes
                                    && o.Power == band.Power
                                    && o.Security == band.Security
                                    && o.Channel == band.Channel
                                    && o.ChannelCenter == band.ChannelCenter
                                    && o.ChannelWidth == band.ChannelWidth);

                        if (bandEqual != null)
                        {
                            checkBands.Remove(bandEqual);
                        }
                        else
                        {
                            allBandsMatch = false;
                            break;
                        }
                    }

                    if (allBandsMatch && checkBands.Count == 0)
                    {
                        unique = false;
                        break;
                    }
                }
            }

            return unique;
        }

        /// <summary>
        /// Raised when a model row is chosen: it selects that model and runs NextCommand with a
        /// null window. In the ModelList step that moves the dialog to Settings.
        /// </summary>
        private void Model_Select(object sender, EventArgs args)
        {
            if (sender is RouterModelViewModel viewModel)
            {
                m_ModelListViewModel.ModelCurrent = viewModel;
                NextCommand.Execute(null);
            }
        }

        #endregion
    }
}
