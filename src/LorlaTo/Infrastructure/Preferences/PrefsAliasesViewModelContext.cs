/*
 * Serves the alias preferences view models by passing their requests to injected callbacks for
 * prompts, open and save dialogs, CSV format options, file explorer and alert boxes, and logs
 * failures to the debug sink. Import runs a fixed chain: creation request, file choice, format
 * options, then a UTF-8 read and parse. Any refusal along that chain ends it with a null result.
 * Export asks only for a target path, writes UTF-8 text and then reveals the file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Services;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;


namespace LorlaTo.Infrastructure.Preferences
{
	public sealed class PrefsAliasesViewModelContext : IPrefsAliasesViewModelContext, IAliasViewModelContext
	{
		private readonly Func<bool> m_RequestAliasCreation;
		private readonly Func<DgFilter, string> m_OpenFile;
		private readonly Func<CsvFormatOptionsViewModel, bool> m_ShowCsvFormatOptions;
		private readonly Func<string, DgFilter, string> m_SaveFile;
		private readonly Action<string> m_ExploreFile;
		private readonly Func<DgBoxViewModel, DgBoxButtonResult> m_Alert;
		private readonly IDebug m_Debug;


		public PrefsAliasesViewModelContext(Func<bool> requestAliasCreation, Func<DgFilter, string> openFile, Func<CsvFormatOptionsViewModel, bool> showCsvFormatOptions,
		                                    Func<string, DgFilter, string> saveFile, Action<string> exploreFile, Func<DgBoxViewModel, DgBoxButtonResult> alert,
		                                    IDebug debug)
		{
			// Every callback and the debug sink are required, so later calls never check them for
			// null.
			if (requestAliasCreation == null) throw new ParameterException("requestAliasCreation", requestAliasCreation);
			if (openFile == null) throw new ParameterException(nameof(openFile), openFile);
			if (showCsvFormatOptions == null) throw new ParameterException(nameof(showCsvFormatOptions), showCsvFormatOptions);
			if (saveFile == null) throw new ParameterException(nameof(saveFile), saveFile);
			if (exploreFile == null) throw new ParameterException(nameof(exploreFile), exploreFile);
			if (alert == null) throw new ParameterException(nameof(alert), alert);
			if (debug == null) throw new ParameterException(nameof(debug), debug);

			m_RequestAliasCreation = requestAliasCreation;
			m_OpenFile = openFile;
			m_ShowCsvFormatOptions = showCsvFormatOptions;
			m_SaveFile = saveFile;
			m_ExploreFile = exploreFile;
			m_Alert = alert;
			m_Debug = debug;
		}


		public bool RequestAliasCreation()
		{
			return m_RequestAliasCreation();
		}


		/// <summary>
		/// Any target other than a DataGrid is ignored. The row is scrolled into view first, and
		/// only then is its first-column cell made current and put into edit mode.
		/// </summary>
		public void BeginEdit(object target, AliasViewModel alias)
		{
			if (target is DataGrid grid)
			{
				grid.ScrollIntoView(alias);
				grid.CurrentCell = new DataGridCellInfo(alias, grid.Columns[0]);
				grid.BeginEdit();
			}
		}


		public bool ConfirmClear()
		{
			// Only Button1 counts as consent to clear; any other result returns false.
			return m_Alert(DgBox.GetForgetAliasesPromptViewModel()) == DgBoxButtonResult.Button1;
		}


		public AliasStorage ImportAliases()
		{
			// The result stays null if the creation request is declined, the open dialog returns
			// null, the options dialog returns false, or parsing fails.
			AliasStorage result = null;
			if (m_RequestAliasCreation())
			{
				var filepath = m_OpenFile(new DgFilter(Doc.FileFilter_SupportedFileTypes, "*.csv"));
				if (filepath != null)
				{
					// The dialog is for import here and for export below; both offer the Auto and
					// Custom formats.
					var initModel = new CsvFormatOptionsViewModel(isImport: true, isAutoAvailable: true, isCustomAvailable: true);
					if (m_ShowCsvFormatOptions(initModel))
					{
						try
						{
							// The options come from the model that the dialog has just edited and
							// confirmed.
							result = AliasManagement.ImportFromCsvFormat(File.ReadAllText(filepath, Encoding.UTF8), initModel.CreateCsvFormatOptions());
						}
						catch (CsvFormatException e)
						{
							m_Debug.Log(ImportanceType.Error, e);
							m_Alert(DgBox.GetImportAliasesCsvFormatErrorViewModel(e.Line + 1, e.Position + 1));
						}
						catch (Exception e)
						{
							// Any other failure, such as a read error, is logged and shown as a
							// generic import error.
							m_Debug.Log(ImportanceType.Error, e);
							m_Alert(DgBox.GetImportAliasesErrorViewModel());
						}
					}
				}
			}
			return result;
		}


		public void ExportAliases(AliasStorage storage)
		{
			// No options dialog is shown on export, so the options come from the model's initial
			// state.
			var initModel = new CsvFormatOptionsViewModel(isImport: false, isAutoAvailable: true, isCustomAvailable: true);
			// The default name carries a time stamp, for example "LorlaTo aliases 05-03-2024
			// 14-07-09"; it avoids ':' so it stays a valid file name.
			var filepath = m_SaveFile($"LorlaTo aliases {DateTime.Now:dd-MM-yyyy HH-mm-ss}", new DgFilter(Doc.FileFilter_SupportedFileTypes, "*.csv"));
			// A null path ends the export without writing anything.
			if (filepath != null)
			{
				try
				{
					File.WriteAllText(filepath, AliasManagement.ExportToCsvFormat(storage, initModel.CreateCsvFormatOptions()), Encoding.UTF8);
					// The file is revealed only after the write has succeeded.
					m_ExploreFile(filepath);
				}
				catch (Exception e)
				{
					// Write and format errors are logged and shown, not rethrown.
					m_Debug.Log(ImportanceType.Error, e);
					m_Alert(DgBox.GetExportAliasesErrorViewModel());
				}
			}
		}


		public void ShowInvalidBssid()
		{
			m_Alert(DgBox.GetAliasBssidErrorViewModel());
		}
	}
}
