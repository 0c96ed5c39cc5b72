/*
 * A view model drives a three-page router dialog: choosing a router model, editing its settings,
 * and picking an antenna for the current access point. ManagementType selects the page, and the
 * commands move between pages, with their availability depending on it. Model collections of
 * custom vendors are watched, so adding or removing presets wires or unwires per-item handlers and
 * rewrites the presets JSON file in the data directory on a background task. Renaming a preset
 * also rewrites that file. Presets can be saved from the current settings, exported to a chosen
 * file, or imported with duplicates dropped and names revised. Dispose detaches the handlers and
 * disposes the child view models.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core;
using BaseFramework.Core.Algorithms;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using Condition = BaseFramework.ViewModels.Cmd.Condition;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.DgWindows;
using LorlaTo.Infrastructure.JsonServices;
using LorlaTo.PredictiveConfiguration;
using LorlaTo.PredictiveConfiguration.AntennaServices;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Core.Classes;

namespace LorlaTo.ViewModels
{
	public class PredictiveRouterManagementViewModel : ViewModel, IDisposable
	{
		/// <summary>
		/// File name used both as the suggested name when exporting and as the presets file written
		/// into the application data directory.
		/// </summary>
		private const string NAME_JSON_ROUTER_MODEL_PRESETS = "RouterModelPresets.json";

		/// <summary>
		/// Set once by Dispose; command conditions then report false, and most operations throw
		/// ObjectDisposedException.
		/// </summary>
		private bool m_IsDisposed;


		private readonly Project m_Project;
		private PredictiveRouterModelListViewModel m_ModelListViewModel;
		private PredictiveRouterSettingsViewModel m_SettingsViewModel;
		private PredictiveRouterAntennaListViewModel m_AntennaListViewModel;
		private PredictiveRouterManagementType m_ManagementType;
		private bool m_IsNewRouter;
		/// <summary>
		/// While false, Models_CollectionChanged ignores add and remove events, so they neither
		/// wire nor unwire handlers nor rewrite the presets file; SavePresetCommand clears it while
		/// it removes a preset being overwritten.
		/// </summary>
		private bool m_IsSavingPresets;

		#region Public properties

		#region Other

		/// <summary>
		/// Gets data.
		/// </summary>
		public Project Project
		{
			get { return m_Project; }
		}

		/// <summary>
		/// Gets model list view model.
		/// </summary>
		public PredictiveRouterModelListViewModel ModelListViewModel
		{
			get { return m_ModelListViewModel; }
		}

		/// <summary>
		/// Gets/sets settings view model.
		/// </summary>
		public PredictiveRouterSettingsViewModel SettingsViewModel
		{
			get { return m_SettingsViewModel; }
			private set
			{
				// The previous settings view model is disposed before it is replaced, and nothing
				// happens when the same instance is assigned again.
				if (m_SettingsViewModel != value)
				{
					m_SettingsViewModel?.Dispose();
					m_SettingsViewModel = value;
					RaisePropertyChangedEvent(nameof(SettingsViewModel));
				}
			}
		}

		/// <summary>
		/// Gets list of antenna model view model.
		/// </summary>
		public PredictiveRouterAntennaListViewModel AntennaListViewModel
		{
			get { return m_AntennaListViewModel; }
		}

		/// <summary>
		/// Gets/sets router management type.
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

		public bool IsNewRouter
		{
			get { return m_IsNewRouter; }
			// The new value is pushed to every model of every vendor; models added later get it
			// from the collection handler or from the import step.
			private set
			{
				if (m_IsNewRouter != value)
				{
					m_IsNewRouter = value;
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

		#endregion

		#region Commands

		/// <summary>
		/// Gets command that swith to the next page.
		/// </summary>
		public ICommand NextCommand
		{
			get
			{
				// Each read of the property builds a new command from an operation and its
				// condition. On the model list page the chosen model goes to the settings page. On
				// the settings page the height is stored and the dialog closes with true. On the
				// antenna page the antenna is assigned and recorded as recent.
				var operation = new Operation<Window>(
					window =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("Object was disposed.");
						}

						switch (m_ManagementType)
						{
							case PredictiveRouterManagementType.ModelList:
								m_SettingsViewModel.Model = m_ModelListViewModel.ModelCurrent.Data;
								ManagementType = PredictiveRouterManagementType.Settings;
								break;
							case PredictiveRouterManagementType.Settings:
								m_SettingsViewModel.SaveHeightToSettings();
								window.DialogResult = true;
								break;
							case PredictiveRouterManagementType.AntennaList:
								m_SettingsViewModel.AccessPointCurrent.AntennaModel = m_AntennaListViewModel.AntennaCurrent.Data;
								ManagementType = PredictiveRouterManagementType.Settings;
								// Runs after switching back to settings and uses the same
								// AntennaCurrent that was just assigned to the access point.
								m_AntennaListViewModel.UpdatedRecentRouterAntennas(m_AntennaListViewModel.AntennaCurrent.Data.FullName);
								break;
						}
					});

				var condition = new Condition<Window>(
					window =>
					{
						if (m_IsDisposed)
						{
							return false;
						}

						// Each page has its own rule: a model must be selected and settings must
						// exist, the settings must have changes, or an antenna and a current
						// access point must both be present.
						switch (m_ManagementType)
						{
							case PredictiveRouterManagementType.ModelList:
								return m_ModelListViewModel.ModelCurrent != null && m_SettingsViewModel != null;
							case PredictiveRouterManagementType.Settings:
								return m_SettingsViewModel?.HasChanges ?? false;
							case PredictiveRouterManagementType.AntennaList:
								return m_AntennaListViewModel.AntennaCurrent != null && m_SettingsViewModel?.AccessPointCurrent != null;
							default:
								return false;
						}
					});

				return operation.Create(condition);
			}
		}

		/// <summary>
		/// Gets command that switch to the previous page.
		/// </summary>
		public ICommand ChangeModelCommand
		{
			get
			{
				var operation = new Operation(
					() =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("Object was disposed.");
						}

						// Only switches the page; the selection and settings already made are
						// kept.
						ManagementType = PredictiveRouterManagementType.ModelList;
					});

				var condition = new Condition(
					() =>
					{
						return true;
					});

				return operation.Create(condition);
			}
		}

		public ICommand ExportPresetCommand
		{
			get
			{
				var operation = new Operation(
					() =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("Object was disposed.");
						}

						// The serialized presets are written only when the user confirms a path. A
						// null serialization writes nothing, and write failures are logged, not
						// rethrown.
						if (LorlaTo.Root.Default.Router.OpenFileSavingBrowserDialog(NAME_JSON_ROUTER_MODEL_PRESETS, new DgFilter(Strings.Doc.FileFilter_RouterModelPresets, "*.json"), out string path))
						{
							var data = ParametersProvider.SerializeRouterModelPresets();
							try
							{
								if (data != null)
								{
									LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, $"Writing: {path}");
									File.WriteAllBytes(path, data);
									LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, $"Success writing: {path}");
								}
							}
							catch (Exception ex)
							{
								LorlaTo.Root.Default.Debug.Log(ImportanceType.Error, $"Failed writing: {path}. Reason: {ex}");
							}
						}
					});

				var condition = new Condition(
					() =>
					{
						// Export is offered only on the model list page with the custom type
						// shown, and only when the current vendor has at least one preset; a null
						// vendor compares as not true and gives false.
						if (m_IsDisposed || m_ManagementType != PredictiveRouterManagementType.ModelList || m_ModelListViewModel.ModelType != PredictiveRouterModelType.Custom)
						{
							return false;
						}
						var vendor = m_ModelListViewModel.VendorCurrent;
						return vendor?.Models.Any(o => o.Data.IsPreset) == true;
					});

				return operation.Create(condition);
			}
		}

		public ICommand ImportPresetCommand
		{
			get
			{
				var operation = new Operation(
					() =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("Object was disposed.");
						}

						if (LorlaTo.Root.Default.Router.OpenFileOpeningBrowserDialog(new DgFilter(Strings.Doc.FileFilter_RouterModelPresets, "*.json"), out string path))
						{
							// Stays an empty list when reading or deserializing throws, so that
							// case, like a null result, falls through to the error box.
							List<RouterModel> presets = new List<RouterModel>();
							try
							{
								var data = File.ReadAllBytes(path);
								presets = ParametersProvider.DeserializeImportedRouterModelPresets(data);
							}
							catch (Exception ex)
							{
								LorlaTo.Root.Default.Debug.Log(ImportanceType.Error, ex);
							}

							if (presets?.Count > 0)
							{
								var vendor = m_ModelListViewModel.CustomVendor;
								// The collection handler is detached while imported presets are
								// added, because adding through the data list would otherwise not
								// match the per-item wiring done below; it is reattached after one
								// explicit save, or at once when nothing remains to add.
								vendor.Models.CollectionChanged -= Models_CollectionChanged;

								// Deferred query, so each Naming.Revise call sees the vendor's
								// model names as they are at that moment.
								var names = vendor.Models.Select(o => o.Data.Name);
								// Walks backwards so RemoveAt does not shift entries not yet
								// visited. A preset is dropped only when an existing preset has
								// the same name and an equivalent set of bands; every other one
								// gets a revised name.
								for (var i = presets.Count - 1; i >= 0; i--)
								{
									if (IsUniquePreset(presets[i]))
									{
										presets[i].Name = Naming.Revise(presets[i].Name, names, true);
									}
									else
									{
										presets.RemoveAt(i);
									}
								}

								if (presets.Count > 0)
								{
									// The presets are added to the data list in one batch and
									// saved once. The handler is then reattached, and the loop
									// below wires the view models whose Data is one of the
									// imported presets, as Models_CollectionChanged would for
									// single additions.
									vendor.Data.Models.AddRange(presets);

									SavedRouterModelPresets();
									vendor.Models.CollectionChanged += Models_CollectionChanged;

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
									// Every imported preset was a duplicate, so nothing is added,
									// no error is shown, and only the handler is restored.
									vendor.Models.CollectionChanged += Models_CollectionChanged;
								}
							}
							else
							{
								// Shown when the file could not be read or held no presets.
								LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetImportRouterPresetErrorViewModel());
							}
						}
					});

				var condition = new Condition(
					() =>
					{
						if (m_IsDisposed || m_ManagementType != PredictiveRouterManagementType.ModelList || m_ModelListViewModel.ModelType != PredictiveRouterModelType.Custom)
						{
							return false;
						}
						return true;
					});

				return operation.Create(condition);
			}
		}

		public ICommand SavePresetCommand
		{
			get
			{
				var operation = new Operation(
					() =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("Object was disposed.");
						}

						if (m_SettingsViewModel != null)
						{
							// When the current settings match an existing preset, the user is
							// asked with that preset's name, and the save goes on only on Yes.
							var isUnique = IsUniquePreset(out var checkName);
							if (isUnique || LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetSaveSameRouterModelPresetPromptViewModel(checkName)) == DgBoxButtonResult.Yes)
							{
								var names = m_ModelListViewModel.CustomModels.Select(o => o.Name);
								// Suggests the default custom router name, revised so that it does
								// not clash with existing custom model names, which are also
								// passed to the editor.
								var revisedName = Naming.Revise(Strings.Doc.Predictive_DefaultNameCustomRouter, names, false);
								var editorViewModel = new PredictiveNameEditorViewModel(Strings.Doc.Caption_Default, Strings.Doc.DgNameEdit_RouterModelPresetName_Message, Strings.Doc.Text_NameProperty, revisedName, names, null, 32);
								if (LorlaTo.Root.Default.Router.OpenDialogWindow<PredictiveNameEditorWindow>(editorViewModel) == true)
								{
									var model = m_ModelListViewModel.CustomModel;
									var preset = new RouterModel(model.Parent, model);
									var prototype = m_SettingsViewModel.Prototype;

									preset.Name = editorViewModel.Value;
									// A band preset is made only for prototype bands whose type
									// exists among the new model's bands; other prototype bands
									// are skipped.
									preset.BandPresets = new List<RouterModelBandPreset>(prototype.Bands.Count);
									preset.IsPreset = true;
									foreach (var item in prototype.Bands)
									{
										if (preset.Bands.Any(o => o.Type == item.Type))
										{
											var bandPreset = new RouterModelBandPreset(preset.Bands.FirstOrDefault(o => o.Type == item.Type), item.Type);
											bandPreset.IsChecked = item.IsChecked;
											// Mode is stored split on '/', and IsUniquePreset
											// joins it back with '/' to compare it with a band's
											// mode.
											bandPreset.Mode = item.Mode.Split('/');
											bandPreset.Power = item.TransmitPower;
											bandPreset.Security = item.Security;
											bandPreset.Ssid = item.Ssid;
											bandPreset.Channel = item.Channel;
											bandPreset.ChannelCenter = item.ChannelStruct.PrimaryNumber;
											bandPreset.ChannelWidth = item.ChannelWidth;
											bandPreset.HorizontalAngle = item.HorizontalAngle;
											bandPreset.VerticalAngle = item.VerticalAngle;
											bandPreset.AntennaType = item.Antenna.DirectionType;
											// A default antenna is stored as null with only its
											// direction type; any other antenna is stored encoded.
											// IsUniquePreset compares antennas the same way.
											bandPreset.Antenna = item.Antenna.IsDefault ? null : AntennaFormatter.Encode(item.Antenna);

											preset.BandPresets.Add(bandPreset);
										}
									}

									// Overwriting a same-named model: the old one is removed while
									// m_IsSavingPresets is false, so the collection handler
									// ignores that removal. The name is also dropped from the
									// pinned and recent lists, each change in its own settings
									// transaction.
									if (model.Parent.Models.Any(o => o.Name == editorViewModel.Value))
									{
										m_IsSavingPresets = false;
										var r = model.Parent.Models.FirstOrDefault(o => o.Name == editorViewModel.Value);
										model.Parent.Models.Remove(r);

										if (LorlaTo.AppSettings.Default.PinnedRouterPresets.Contains(preset.Name))
										{
											LorlaTo.AppSettings.Default.BeginTransaction();
											LorlaTo.AppSettings.Default.PinnedRouterPresets.Remove(preset.Name);
											LorlaTo.AppSettings.Default.Commit();
										}

										if (LorlaTo.AppSettings.Default.RecentRouterPresets.Contains(preset.Name))
										{
											LorlaTo.AppSettings.Default.BeginTransaction();
											LorlaTo.AppSettings.Default.RecentRouterPresets.Remove(preset.Name);
											LorlaTo.AppSettings.Default.Commit();
										}

										m_IsSavingPresets = true;
									}

									model.Parent.Models.Add(preset);
								}
							}
						}
					});

				var condition = new Condition(
					() =>
					{
						return !m_IsDisposed;
					});

				return operation.Create(condition);
			}
		}

		public ICommand ChangeAntennaModelCommand
		{
			get
			{
				var operation = new Operation(
					() =>
					{
						// Preselects the antenna view model matching the current access point's
						// antenna before showing the antenna page. Only the condition guards
						// against disposal here.
						m_AntennaListViewModel.AntennaCurrent = m_AntennaListViewModel.GetAntennaModelViewModel(m_SettingsViewModel.AccessPointCurrent.AntennaModel);
						ManagementType = PredictiveRouterManagementType.AntennaList;
					});

				var condition = new Condition(
					() =>
					{
						return !m_IsDisposed && m_SettingsViewModel?.AccessPointCurrent != null;
					});

				return operation.Create(condition);
			}
		}

		/// <summary>
		/// Gets command that cancels.
		/// </summary>
		public ICommand CancelCommand
		{
			get
			{
				var operation = new Operation<Window>(
					window =>
					{
						if (m_IsDisposed)
						{
							throw new ObjectDisposedException("CancelCommand");
						}

						// On the antenna page, cancel returns to the settings page instead of
						// closing the window.
						if (ManagementType == PredictiveRouterManagementType.AntennaList)
						{
							BackToSettingsCommand.Execute(null);
						}
						else
						{
							window?.Close();
						}
					});

				var condition = new Condition<Window>(
					window =>
					{
						return !m_IsDisposed;
					});

				return operation.Create(condition);
			}
		}

		public ICommand BackToSettingsCommand
		{
			get
			{
				var operation = new Operation(
					() =>
						{
							ManagementType = PredictiveRouterManagementType.Settings;
						});


				var condition = new Condition(
					() =>
					{
						return !m_IsDisposed;
					});

				return operation.Create(condition);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Both project and router are required, otherwise ParameterException is thrown. For an
		/// existing router, its model is looked up and preselected with the matching custom or
		/// default type, and its data is passed to the settings view model. A new router starts
		/// with no model data.
		/// </summary>
		public PredictiveRouterManagementViewModel(Project project, Router router, bool isNew, int bandCurrent)
		{
			if (project == null)
			{
				throw new ParameterException("project", project);
			}
			if (router == null)
			{
				throw new ParameterException("router", router);
			}

			m_IsDisposed = false;
			m_Project = project;
			m_ModelListViewModel = new PredictiveRouterModelListViewModel();
			m_AntennaListViewModel = new PredictiveRouterAntennaListViewModel(this, project);
			m_SettingsViewModel = null;
			m_ManagementType = PredictiveRouterManagementType.ModelList;
			m_IsNewRouter = isNew;
			// Starts true, so collection changes made by the user are saved at once.
			m_IsSavingPresets = true;

			RouterModel data = null;
			if (!isNew)
			{
				var modelVM = m_ModelListViewModel.GetRouterModel(router.Model);
				m_ModelListViewModel.ModelCurrent = modelVM;
				m_ModelListViewModel.ModelType = modelVM.IsCustom ? PredictiveRouterModelType.Custom : PredictiveRouterModelType.Default;
				data = modelVM.Data;
			}
			m_SettingsViewModel = new PredictiveRouterSettingsViewModel(this, router, data, bandCurrent);

			// Wiring that Dispose undoes in the same shape: the collection handler on custom
			// vendors only, the rename handler on presets only, and the Select handler on every
			// model.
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
					model.Select += Model_Select;
				}
			}
		}

		/// <summary>
		/// Releases all interal resources.
		/// </summary>
		public void Dispose()
		{
			// Guarded by the flag, so a second call does nothing. Handlers are removed before the
			// model list is disposed, while its vendors and models can still be enumerated.
			if (!m_IsDisposed)
			{
				if (m_ModelListViewModel != null)
				{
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

				if (m_SettingsViewModel != null)
				{
					m_SettingsViewModel.Dispose();
					m_SettingsViewModel = null;
				}

				m_IsDisposed = true;
			}
		}

		#region Private methods

		#region Pinned

		/// <summary>
		/// Only a rename of a preset rewrites the file; other property changes are ignored.
		/// </summary>
		private void ModelData_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			if (sender is RouterModel routerModel)
			{
				if (routerModel.IsPreset && args.PropertyName == nameof(RouterModel.Name))
				{
					SavedRouterModelPresets();
				}
			}
		}

		/// <summary>
		/// Only Add and Remove are handled; other actions such as Reset or Replace change no
		/// wiring. New and removed items are read from the change list's SyncRoot as an object
		/// array. The file is rewritten only when at least one preset was among them, though every
		/// model gets its Select handler wired or unwired.
		/// </summary>
		private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (m_IsSavingPresets)
					{
						var saved = false;
						if (args.NewItems.SyncRoot is object[] updated)
						{
							foreach (var t in updated)
							{
								if (t is RouterModelViewModel item)
								{
									if (item.IsPreset)
									{
										item.Data.PropertyChanged += ModelData_PropertyChanged;
										saved = true;
									}
									item.IsNewRouter = m_IsNewRouter;
									item.Select += Model_Select;
								}
							}
						}

						if (saved)
						{
							SavedRouterModelPresets();
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					if (m_IsSavingPresets)
					{
						var saved = false;
						if (args.OldItems.SyncRoot is object[] removed)
						{
							foreach (var t in removed)
							{
								if (t is RouterModelViewModel item)
								{
									if (item.IsPreset)
									{
										item.Data.PropertyChanged -= ModelData_PropertyChanged;
										saved = true;
									}
									item.Select -= Model_Select;
								}
							}
						}

						if (saved)
						{
							SavedRouterModelPresets();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Fire-and-forget: the write runs on a worker task, and SavedRouterModelPresetsTask
		/// catches and logs its own exceptions, so none reach this async void method.
		/// </summary>
		private async void SavedRouterModelPresets()
		{
			await Task.Factory.StartNew(SavedRouterModelPresetsTask);
		}

		private void SavedRouterModelPresetsTask()
		{
			byte[] data;

			// Always the data directory file, unlike export. A null serialization means there is
			// nothing to keep, and the file is deleted instead of written. Delete failures are
			// logged with the same "Failed writing" message.
			var path = Path.Combine(LorlaTo.Paths.GetSpecialDirectoryPath(LorlaTo.Paths.SpecialDirectoryType.Data), NAME_JSON_ROUTER_MODEL_PRESETS);
			data = ParametersProvider.SerializeRouterModelPresets();
			try
			{
				if (data == null)
				{
					LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, "Deleting: RouterModelPresets.json");
					File.Delete(path);
					LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, "Success deleting: RouterModelPresets.json");
				}
				else
				{
					LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, "Writing: RouterModelPresets.json");
					File.WriteAllBytes(path, data);
					LorlaTo.Root.Default.Debug.Log(ImportanceType.Request, "Success writing: RouterModelPresets.json");
				}
			}
			catch (Exception ex)
			{
				LorlaTo.Root.Default.Debug.Log(ImportanceType.Error, $"Failed writing: {NAME_JSON_ROUTER_MODEL_PRESETS}. Reason: {ex}");
			}
		}

		/// <summary>
		/// Returns false and the name of the first preset whose bands match the prototype's bands
		/// one to one. Each band preset must match a distinct remaining band, which is removed once
		/// matched, and no band may be left over. Example: a prototype with a 2.4 GHz band and a 5
		/// GHz band matches a preset with those same two bands and identical fields, but not a
		/// preset with two identical 2.4 GHz entries. SSID is not among the compared fields.
		/// </summary>
		private bool IsUniquePreset(out string name)
		{
			name = null;

			var result = true;
			var prototype = m_SettingsViewModel.Prototype;
			foreach (var preset in m_ModelListViewModel.ModelPresets)
			{
				if (preset.BandPresets.Count == prototype.Bands.Count)
				{
					var isSame = true;
					var bands = new List<RouterBand>(prototype.Bands);

					foreach (var bandPreset in preset.BandPresets)
					{
						var band = bands.FirstOrDefault(o =>
							o.Type == bandPreset.Type &&
							o.IsChecked == bandPreset.IsChecked &&
							o.Mode == string.Join("/", bandPreset.Mode) &&
							o.TransmitPower == bandPreset.Power &&
							o.Security == bandPreset.Security &&
							o.Channel == bandPreset.Channel &&
							o.ChannelStruct.PrimaryNumber == bandPreset.ChannelCenter &&
							o.ChannelWidth == bandPreset.ChannelWidth &&
							o.HorizontalAngle == bandPreset.HorizontalAngle &&
							o.VerticalAngle == bandPreset.VerticalAngle &&
							(o.Antenna.IsDefault ? o.Antenna.DirectionType == bandPreset.AntennaType && bandPreset.Antenna == null : AntennaFormatter.Encode(o.Antenna) == bandPreset.Antenna)
							);
						if (band != null)
						{
							bands.Remove(band);
						}
						else
						{
							isSame = false;
							break;
						}
					}

					if (isSame && bands.Count == 0)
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
		/// Used for imports: only existing presets with the same name and the same band count are
		/// compared. Each band is matched on type, checked state, SSID, mode, power, security,
		/// channel, center and width, but not on angles or antenna. Any finds a match, and Remove
		/// with the same predicate takes one matching entry out, so duplicate bands must be matched
		/// as often as they occur.
		/// </summary>
		private bool IsUniquePreset(RouterModel checkModel)
		{
			var result = true;
			foreach (var preset in m_ModelListViewModel.ModelPresets)
			{
				if (preset.BandPresets.Count == checkModel.BandPresets.Count && preset.Name == checkModel.Name)
				{
					var isSame = true;
					var bandPresets = new List<RouterModelBandPreset>(checkModel.BandPresets);

					foreach (var presetBand in preset.BandPresets)
					{
						if (bandPresets.Any(o =>
							o.Type == presetBand.Type &&
							o.IsChecked == presetBand.IsChecked &&
							o.Ssid == presetBand.Ssid &&
							string.Join("/", o.Mode) == string.Join("/", presetBand.Mode) &&
							o.Power == presetBand.Power &&
							o.Security == presetBand.Security &&
							o.Channel == presetBand.Channel &&
							o.ChannelCenter == presetBand.ChannelCenter &&
							o.ChannelWidth == presetBand.ChannelWidth
							)) 
						
						{
							bandPresets.Remove(bandPresets.FirstOrDefault(o =>
								o.Type == presetBand.Type &&
								o.IsChecked == presetBand.IsChecked &&
								o.Ssid == presetBand.Ssid &&
								string.Join("/", o.Mode) == string.Join("/", presetBand.Mode) &&
								o.Power == presetBand.Power &&
								o.Security == presetBand.Security &&
								o.Channel == presetBand.Channel &&
								o.ChannelCenter == presetBand.ChannelCenter &&
								o.ChannelWidth == presetBand.ChannelWidth
								));
						}
						else
						{
							isSame = false;
							break;
						}
					}

					if (isSame && bandPresets.Count == 0)
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Selecting a model makes it current and runs NextCommand directly, which on the model
		/// list page copies it into the settings and moves to the settings page.
		/// </summary>
		private void Model_Select(object sender, EventArgs args)
		{
			if (sender is RouterModelViewModel model)
			{
				ModelListViewModel.ModelCurrent = model;
				NextCommand.Execute(null);
			}
		}

		#endregion

		#endregion

	}
}
