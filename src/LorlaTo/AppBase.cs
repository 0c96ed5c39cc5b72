/*
 * Application host for a single-instance Windows Forms program that drives startup, license
 * activation and the reminder, upgrade and activation dialogs. InitComponents must run before the
 * main loop: it creates the KeyActivator, sets MainForm and starts a timer whose ticks re-check
 * the license and show warnings. The activation dialogs raise events that are handled here. Those
 * handlers chain further dialogs, browser pages and key or offline-file activation, all sharing
 * the activator, MainForm and the last key entered. Methods that may run off the UI thread
 * re-invoke themselves through MainForm.Invoke before touching any form.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using Microsoft.VisualBasic.ApplicationServices;
using System.Globalization;
using Microsoft.Win32;
using LorlaTo;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Survey;
using LorlaTo.Survey.Export.PDF;
using LorlaTo.Visual.Dialogs;
using System.Deployment.Application;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace LorlaTo
{
	/// <summary>
	/// Single-instance application object that owns license activation state and routes all promo
	/// and activation dialogs through MainForm.
	/// </summary>
	internal class AppBase : WindowsFormsApplicationBase, IDisposable
	{
		private KeyActivator m_KeyActivator;

		private Timer m_ReactivationTimer;

		/// <summary>
		/// Stays true until the first license check finds an Ok license of Free type, so the
		/// startup reminder appears at most once per run.
		/// </summary>
		private bool m_IsFirstReactivation;

		private bool m_IsPreviousInstanceCrashed;

		private Core.Survey.Painter m_Painter;

		private Exporter m_SurveyExporter;

		/// <summary>
		/// Lock used only with Monitor.TryEnter, so a caller that cannot take it at once skips
		/// showing the reminder instead of waiting.
		/// </summary>
		private readonly object m_DemoreminderFormSyncRoot;

		/// <summary>
		/// Volatile because background callers read it while the UI thread sets it around the modal
		/// reminder dialog.
		/// </summary>
		private volatile bool m_IsDemoreminderFormExist;

		/// <summary>
		/// Key typed into the activation form most recently; PromoForms_SaveRequested uses it to
		/// build the offline request file.
		/// </summary>
		private string m_LastKey;

		public KeyActivator Activator {
			get {
				return this.m_KeyActivator;
			}
		}

		public bool IsPreviousInstanceCrashed {
			get {
				return this.m_IsPreviousInstanceCrashed;
			}
			set {
				this.m_IsPreviousInstanceCrashed = value;
			}
		}

		public Core.Survey.Painter Painter {
			get {
				return this.m_Painter;
			}
		}

		public AppBase()
		{
			this.m_DemoreminderFormSyncRoot = new object();
			this.m_IsDemoreminderFormExist = false;
			// With single-instance mode on, later launches raise OnStartupNextInstance in this
			// process with their command line instead of starting a new process.
			base.IsSingleInstance = true;
		}

		public void InitComponents()
		{
			try {
				// Both resource sets follow the UI thread culture, so dialog and PDF texts use the
				// same language.
				Lang.Culture = Thread.CurrentThread.CurrentUICulture;
				LorlaTo.PDF.Lang.Culture = Thread.CurrentThread.CurrentUICulture;
				this.m_KeyActivator = new KeyActivator(Program.Debugger);
				this.m_KeyActivator.FeatureBlocked += new FeatureBlockedEventHandler(this.KeyActivator_FeatureBlocked);
				this.m_IsFirstReactivation = true;
				this.m_ReactivationTimer = new Timer {
				    Interval = 1000
				};
				this.m_ReactivationTimer.Tick += new EventHandler(this.ReactivationTimer_Tick);
				this.m_Painter = new Core.Survey.Painter();
				// A value of -1 is the unset state. It is replaced once by 0 for a metric region
				// or 1 otherwise and then saved, so this branch runs only on first use.
				if (Settings.Default.ViewUnits == -1) {
					if (RegionInfo.CurrentRegion.IsMetric) {
						Settings.Default.ViewUnits = 0;
					} else {
						Settings.Default.ViewUnits = 1;
					}
					Settings.Default.Save();
				}
				// MainForm must exist before the timer starts, since tick handlers and message
				// helpers call Invoke on it.
				base.MainForm = new LorlaToMainForm();
				// The first tick comes about one second after startup; ReactivationTimer_Tick then
				// stretches the interval to 12 hours.
				this.m_ReactivationTimer.Start();
			} catch (Exception exception) {
				// Errors are only logged, so after a failure MainForm or the activator may still
				// be null when later code uses them.
				Program.Debugger.Log(ImportanceType.Error, exception);
			}
			return;
		}

		public void Dispose()
		{
			// The null check covers the case where InitComponents never ran or threw before
			// creating the activator.
			KeyActivator keyActivator = this.m_KeyActivator;
			if (keyActivator != null) {
				keyActivator.Dispose();
			}
			return;
		}

		/// <summary>
		/// Async void called from the timer, so the tick handler continues before activation
		/// finishes and any exception here is not caught by the caller.
		/// </summary>
		private async void ReactivateLicense()
		{
			await this.m_KeyActivator.ActivateLicense();
			string text = null;
			var license = this.m_KeyActivator.License;
			var daysLimit = license.DaysLimit;
			// Only five license states give a reaction here; any other state passes silently.
			switch (this.m_KeyActivator.License.State) {
			case LicenseState.Ok:
				if (this.m_IsFirstReactivation && license.Type == LicenseType.Free) {
					this.m_IsFirstReactivation = false;
					this.ShowDemoremiderForm(AppFeature.Empty, true);
				}
				break;
			case LicenseState.BadLocalTime:
				this.ReportWarningMessage(Lang.APP_MB_CAPT_ACTIVATION_FAILED, string.Format(Lang.APP_MB_TIME_RECENTLY_CHANGED, Lang.GLOB_PRODUCT_NAME));
				break;
			case LicenseState.DemoOver: {
				string message = string.Format(Lang.ACT_MB_CAPT_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
				text = string.Format(Lang.ACT_MB_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
				ActivationResultMessageForm activationResultMessageForm = new ActivationResultMessageForm(message, text, true, false, false, true);
				activationResultMessageForm.ResetRequested += new EventHandler(this.PromoForms_ResetRequested);
				activationResultMessageForm.ActivateOfflineRequested += new EventHandler(this.PromoForms_ActivateOfflineRequested);
				activationResultMessageForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
				activationResultMessageForm.ShowDialog(this.MainForm);
				// Runs only after the modal demo-over dialog closes and activates with the fixed
				// key code.
				await this.m_KeyActivator.ActivateLicenseByKey(new KeyCode("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX"));
				break;
			}
			case LicenseState.Grace:
				{
					// Grace reminders depend on the whole days left: 1 or fewer (including 0 or
					// negative) show the one-day text, 2 to 7 (e.g. 5) the one-week text, and more
					// than 7 (e.g. 10) nothing.
					int num = (int)daysLimit;
					if (num > 1)
					{
						if (num <= 7)
						{
							this.ReportWarningMessage(Lang.APP_MB_CAPT_ACTIVATION_FAILED, string.Format(Lang.APP_MB_WEEK_GRACE_PERIOD_REMINDER, Lang.GLOB_PRODUCT_NAME));
						}
					}
					else
					{
						this.ReportWarningMessage(Lang.APP_MB_CAPT_ACTIVATION_FAILED, string.Format(Lang.APP_MB_DAY_GRACE_PERIOD_REMINDER, Lang.GLOB_PRODUCT_NAME));
					}
					break;
				}
			case LicenseState.Reactivate:
				this.ReportWarningMessage(Lang.APP_MB_CAPT_ACTIVATION_FAILED, string.Format(Lang.APP_MB_GRACE_PERIOD_OVER, Lang.GLOB_PRODUCT_NAME));
				break;
			}
		}

		private void ReportWarningMessage(string caption, string message)
		{
			// When called from a worker thread, the method re-enters itself on the UI thread with
			// the same arguments, so the message box is always created on the UI thread.
			if (this.MainForm.InvokeRequired) {
				try {
					Form mainForm = this.MainForm;
					Action<string, string> @object = new Action<string, string>(this.ReportWarningMessage);
					object[] caption2 = new object[] {
						caption,
						message
					};
					mainForm.Invoke(@object, caption2);
				} catch (ObjectDisposedException) {
				}
			} else {
				MsgBox.Show(this.MainForm, MsgBox.IconType.Warning, caption, message, MsgBox.Buttons.Ok, false, null, null, false);
			}
			return;
		}

		private async void CheckDigitalSignatures()
		{
			// Async void from OnStartup, so startup goes on while the check runs. If components
			// fail the check, the user is told and the main form is closed.
			if (!await DsProtector.IsComponentsIntegral()) {
				MsgBox.Show(this.MainForm, MsgBox.IconType.Error, Lang.APP_MB_CAPT_DIGITAL_SIGNATURE_CORRUPTED, 
							string.Format(Lang.APP_MB_DIGITAL_SIGNATURE_CORRUPTED, Lang.GLOB_PRODUCT_NAME, UriList.UT_HOME_PAGE), 
							MsgBox.Buttons.Ok, false, null, null, false);
				this.MainForm.Close();
			}
		}

		public void ShowAboutForm()
		{
			if (this.MainForm.InvokeRequired) {
				Form mainForm = this.MainForm;
				Action @object = new Action(this.ShowAboutForm);
				mainForm.Invoke(@object, new object[0]);
			} else {
				Version version;
				// ClickOnce deployments report the deployment version; otherwise the assembly
				// version from application info is shown.
				if (ApplicationDeployment.IsNetworkDeployed) {
					version = ApplicationDeployment.CurrentDeployment.CurrentVersion;
				} else {
					version = Program.Base.Info.Version;
				}
				AboutForm aboutForm = new AboutForm(version, this.m_KeyActivator.License.Type, this.m_KeyActivator.License.DaysLimit);
				aboutForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
				Program.Debugger.Log(ImportanceType.Info, "Attempt to open AboutForm...");
				Program.Debugger.Log(ImportanceType.Info, String.Format("Current license type: {0}", this.m_KeyActivator.License.Type));
				aboutForm.ShowDialog(this.MainForm);
			}
			return;
		}

		public void ShowActivationForm()
		{
			if (this.MainForm.InvokeRequired) {
				Form mainForm = this.MainForm;
				Action @object = new Action(this.ShowActivationForm);
				mainForm.Invoke(@object, new object[0]);
			} else {
				ActivationForm activationForm = new ActivationForm();
				activationForm.RecoverRequested += new EventHandler(this.PromoForms_RecoverRequested);
				activationForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
				activationForm.ActivateRequested += new EventHandler(this.PromoForms_ActivateRequested);
				Program.Debugger.Log(ImportanceType.Info, "Attempt to open ActivationForm...");
				activationForm.ShowDialog(this.MainForm);
			}
			return;
		}

		public void ShowDemoremiderForm(AppFeature feature, bool startup = false)
		{
			// Rejects casts of arbitrary integers to AppFeature before any thread switch or dialog
			// choice.
			if (!Enum.IsDefined(typeof(AppFeature), feature)) {
				throw new ArgumentOutOfRangeException("feature", feature, "The parameter value isn't defined by the enumeration.");
			}
			if (this.MainForm.InvokeRequired) {
				// Off the UI thread, a call that finds the lock held or a reminder already open
				// does nothing. Invoke blocks this thread until the dialog closes, holding the
				// lock all that time.
				if (Monitor.TryEnter(this.m_DemoreminderFormSyncRoot)) {
					try {
						if (!this.m_IsDemoreminderFormExist) {
							Form mainForm = this.MainForm;
							Action<AppFeature, bool> @object = new Action<AppFeature, bool>(this.ShowDemoremiderForm);
							mainForm.Invoke(@object, new object[] {
								feature,
								startup
							});
						}
					} catch (ObjectDisposedException exception) {
						if (Program.Debugger != null) {
							Program.Debugger.Log(ImportanceType.Warning, exception, "Unable to show the demoreminder form.");
						}
					} finally {
						Monitor.Exit(this.m_DemoreminderFormSyncRoot);
					}
				}
			} else {
				// Set before the modal ShowDialog and cleared after it returns, so it marks the
				// time the reminder is open.
				this.m_IsDemoreminderFormExist = true;
				Form demoreminderForm;
				// Project creation gets a projects form, which also offers a sample project; every
				// other feature, including Empty from the startup reminder, gets the features
				// form.
				if (feature == AppFeature.SurveyProjectCreationPossibility) {
					DemoremiderProjectsForm projectsForm = new DemoremiderProjectsForm(this.m_KeyActivator.License.Type, feature);
					projectsForm.ActivateRequested += new EventHandler(this.PromoForms_ActivationFormRequested);
					projectsForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
					projectsForm.SampleProjectRequested += new SampleProjectEventHandler(this.PromoForms_SampleProjectRequested);
					demoreminderForm = projectsForm;
				} else {
					DemoremiderFeaturesForm featuresForm = new DemoremiderFeaturesForm(this.m_KeyActivator.License.Type, feature, startup);
					featuresForm.ActivateRequested += new EventHandler(this.PromoForms_ActivationFormRequested);
					featuresForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
					demoreminderForm = featuresForm;
				}
				Program.Debugger.Log(ImportanceType.Info, "Attempt to open DemoremiderForm...");
				Program.Debugger.Log(ImportanceType.Info, String.Format("Is some feature blocked? ({0})", feature));
				Program.Debugger.Log(ImportanceType.Info, String.Format("Is on startup? ({0})", startup));
				demoreminderForm.ShowDialog(this.MainForm);
				this.m_IsDemoreminderFormExist = false;
			}
		}

		private void PromoForms_SampleProjectRequested(object sender, SampleProjectEventArgs args)
		{
			// Loads the sample project into the main form's survey view; if the form or view is
			// missing, the request is dropped.
			LorlaToMainForm lorlaToMainForm = base.MainForm as LorlaToMainForm;
			if (lorlaToMainForm != null) {
				SurveyView surveyView = lorlaToMainForm.SurveyView;
				if (surveyView != null) {
					surveyView.TryLoadProjectFromData(args.Project);
				}
			}
		}

		private void PromoForms_UpgradeRequested(object sender, EventArgs args)
		{
			string url;
			// Any day-limited or expired license links to the upgrade-from-free page; only a
			// license with DaysLimit of -1 that has not expired picks the page by its type.
			if (this.m_KeyActivator.License.DaysLimit != -1 || this.m_KeyActivator.License.IsExpired) {
				url = UriList.PR_UPGRADE_FROM_FREE;
			} else {
				switch (this.m_KeyActivator.License.Type) {
				case LicenseType.Free:
					url = UriList.PR_UPGRADE_FROM_FREE;
					break;
				case LicenseType.Home:
					url = UriList.PR_UPGRADE_FROM_HOME;
					break;
				case LicenseType.Pro:
				case LicenseType.ProTechnician:
					url = UriList.PR_UPGRADE_FROM_PRO;
					break;
				default:
					url = UriList.PR_UPGRADE_FROM_FREE;
					break;
				}
			}
			Browser.Browse(url);
		}

		private void PromoForms_ActivationFormRequested(object sender, EventArgs args)
		{
			// Runs ShowActivationForm on a pool thread, which then marshals to the UI thread with
			// Invoke. The reminder's handler therefore returns without waiting for the activation
			// form to close.
			Task.Factory.StartNew(new Action(this.ShowActivationForm));
		}

		private void PromoForms_RecoverRequested(object sender, EventArgs args)
		{
			Browser.Browse(UriList.UT_KEY_RECOVERY);
		}

		private async void PromoForms_ActivateRequested(object sender, EventArgs args)
		{
			// Only an ActivationForm sender is handled; other senders are ignored.
			ActivationForm activationForm = sender as ActivationForm;
			if (activationForm != null) {
				// Kept so a later offline request can be built for this same key.
				this.m_LastKey = activationForm.Key;
				KeyCode key = new KeyCode(activationForm.Key);
				ErrorCode error = await Program.Base.Activator.ActivateLicenseByKey(key);
				string caption;
				string text;
				// Maps the activation error to a caption and text. Unlisted error codes fall to
				// the generic failure message.
				switch (error) {
				case ErrorCode.None:
					caption = Lang.ACT_MB_CAPT_ACTIVATION;
					text = string.Format(Lang.ACT_MB_SUCCESS, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.MaxHids:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = Lang.ACT_MB_MAX_HIDS;
					break;
				case ErrorCode.DemoIsOver:
					caption = string.Format(Lang.ACT_MB_CAPT_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
					text = string.Format(Lang.ACT_MB_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.NoInternet:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.ACT_MB_NO_INTERNET, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.BadLocaltime:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.APP_MB_TIME_RECENTLY_CHANGED, Lang.GLOB_PRODUCT_NAME);
					break;
				default:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.ACT_MB_ERROR, Lang.GLOB_PRODUCT_NAME);
					break;
				}
				// The four flags come from the error: failure, MaxHids, NoInternet and DemoIsOver.
				// Success passes all four as false.
				ActivationResultMessageForm activationResultMessageForm = new ActivationResultMessageForm(caption, text, (error != ErrorCode.None), error == ErrorCode.MaxHids, error == ErrorCode.NoInternet, error == ErrorCode.DemoIsOver);
				activationResultMessageForm.ResetRequested += new EventHandler(this.PromoForms_ResetRequested);
				activationResultMessageForm.ActivateOfflineRequested += new EventHandler(this.PromoForms_ActivateOfflineRequested);
				activationResultMessageForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
				activationResultMessageForm.ShowDialog(this.MainForm);
				// Same fixed-key activation as in ReactivateLicense, run only after the result
				// dialog closes.
				if (error == ErrorCode.DemoIsOver) {
					await this.m_KeyActivator.ActivateLicenseByKey(new KeyCode("XXXXX-XXXXX-XXXXX-XXXXX-XXXXX"));
				}
			}
		}

		private void PromoForms_ResetRequested(object sender, EventArgs args)
		{
			Browser.Browse(UriList.UT_KEY_RESET);
		}

		private void PromoForms_ActivateOfflineRequested(object sender, EventArgs args)
		{
			OfflineRequestMessageForm offlineRequestMessageForm = new OfflineRequestMessageForm();
			offlineRequestMessageForm.VisitSiteRequested += new EventHandler(this.PromoForms_VisitSiteRequested);
			offlineRequestMessageForm.SaveRequested += new EventHandler(this.PromoForms_SaveRequested);
			offlineRequestMessageForm.LoadRequested += new CancelEventHandler(this.PromoForms_LoadRequested);
			// Shown modally with no owner form; its save, load and visit-site buttons come back
			// through the handlers below.
			offlineRequestMessageForm.ShowDialog();
		}

		private void PromoForms_VisitSiteRequested(object sender, EventArgs args)
		{
			Browser.Browse(UriList.UT_ACTIVATION_OFFLINE);
		}

		private void PromoForms_SaveRequested(object sender, EventArgs args)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = ".activate";
			saveFileDialog.FileName = 
			                          "Offline.activate";
			saveFileDialog.Filter = 
			                        string.Format("{0}|*.activate|{1}|*.*", Lang.GLOB_ACTIVATION_REQUEST_FILE_FILTER, Lang.GLOB_ALL_FILES_FILTER);
			saveFileDialog.FilterIndex = 0;
			saveFileDialog.OverwritePrompt = true;
			if (saveFileDialog.ShowDialog(this.MainForm) == DialogResult.OK) {
				using (Stream stream = saveFileDialog.OpenFile()) {
				    // Builds the request from m_LastKey, which is null until a key has been
				    // entered in the activation form during this run.
				    var key = new KeyCode(this.m_LastKey);
				    var task = this.m_KeyActivator.GetRequestForKey(key);
				    // Blocks this thread, which is the UI thread here, until the request text is
				    // ready; the text is then written as UTF-8 bytes.
				    task.Wait();
					byte[] array = Encoding.UTF8.GetBytes(task.Result);
					stream.Write(array, 0, array.Length);
				}
			}
		}

		private async void PromoForms_LoadRequested(object sender, CancelEventArgs args)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.Filter = string.Format("{0}|*.bin|{1}|*.*", Lang.GLOB_ACTIVATION_RESPONSE_FILE_FILTER, Lang.GLOB_ALL_FILES_FILTER);
			openFileDialog.FilterIndex = 0;
			openFileDialog.Multiselect = false;
			if (openFileDialog.ShowDialog(this.MainForm) == DialogResult.OK) {
				Stream stream;
				ErrorCode error;
				using (stream = openFileDialog.OpenFile())
				{
					// Reads the whole response file into one buffer sized to the stream length and
					// hands it to the activator.
					byte[] array = new byte[stream.Length];
					stream.Read(array, 0, array.Length);
					error = await this.m_KeyActivator.ActivateLicenseByResponse(array);
				}
				string caption;
				string text;
				switch (error) {
				case ErrorCode.None:
					caption = Lang.ACT_MB_CAPT_ACTIVATION;
					text = string.Format(Lang.ACT_MB_SUCCESS, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.MaxHids:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = Lang.ACT_MB_MAX_HIDS;
					break;
				case ErrorCode.DemoIsOver:
					caption = string.Format(Lang.ACT_MB_CAPT_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
					text = string.Format(Lang.ACT_MB_DEMO_OVER, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.NoInternet:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.ACT_MB_NO_INTERNET, Lang.GLOB_PRODUCT_NAME);
					break;
				case ErrorCode.BadLocaltime:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.APP_MB_TIME_RECENTLY_CHANGED, Lang.GLOB_PRODUCT_NAME);
					break;
				default:
					caption = Lang.APP_MB_CAPT_ACTIVATION_FAILED;
					text = string.Format(Lang.ACT_MB_ERROR, Lang.GLOB_PRODUCT_NAME);
					break;
				}
				ActivationResultMessageForm activationResultMessageForm = new ActivationResultMessageForm(caption, text, (error != ErrorCode.None), error == ErrorCode.MaxHids, error == ErrorCode.NoInternet, error == ErrorCode.DemoIsOver);
				activationResultMessageForm.ResetRequested += new EventHandler(this.PromoForms_ResetRequested);
				activationResultMessageForm.ActivateOfflineRequested += new EventHandler(this.PromoForms_ActivateOfflineRequested);
				activationResultMessageForm.UpgradeRequested += new EventHandler(this.PromoForms_UpgradeRequested);
				activationResultMessageForm.ShowDialog(this.MainForm);
			} else {
				// Set before any await runs, so the offline form sees the cancel flag as soon as
				// the event returns.
				args.Cancel = true;
			}
		}

		public void ShowSurveyExportForm(ProjectManagement management)
		{
			// Created once and reused on later calls; only its Management is replaced each time.
			if (this.m_SurveyExporter == null) {
				this.m_SurveyExporter = new Exporter();
			}
			this.m_SurveyExporter.Management = management;
			ExportForm exportView = new ExportForm();
			// The presenter links the view and exporter itself, so no reference to it is kept.
			new ExportPresenter(exportView, this.m_SurveyExporter);
			exportView.ShowDialog(this.MainForm);
		}

		protected override bool OnStartup(StartupEventArgs args)
		{
			try {
				Assembly assembly = Assembly.GetExecutingAssembly();
				// Looks for an uninstall entry in the current user's registry whose display name
				// equals the assembly name.
				RegistryKey registryKey = this.GetUninstallRegistryKeyByProductName(assembly.GetName().Name);
				if (registryKey != null) {
					// Points the uninstall entry's icon at this executable and its update info at
					// the change log.
					registryKey.SetValue("DisplayIcon", assembly.Location);
					registryKey.SetValue("UrlUpdateInfo", UriList.UT_CHANGELOG);
				}
			} catch (Exception exception) {
				// Registry failures are only logged, so startup continues either way.
				Program.Debugger.Log(ImportanceType.Warning, exception);
			}
			this.CheckDigitalSignatures();
			return base.OnStartup(args);
		}

		protected override void OnStartupNextInstance(StartupNextInstanceEventArgs e)
		{
			base.OnStartupNextInstance(e);
			LorlaToMainForm lorlaToMainForm = base.MainForm as LorlaToMainForm;
			// Only the first argument is used: "Install" starts an immediate update check, and any
			// other value is opened as a file.
			if (lorlaToMainForm != null && 0 < e.CommandLine.Count) {
				if (e.CommandLine[0].Equals("Install")) {
					lorlaToMainForm.ApplicationUpdater.CheckForUpdates(true, TimeSpan.Zero);
					return;
				}
				lorlaToMainForm.OpenFile(e.CommandLine[0]);
			}
		}

		private RegistryKey GetUninstallRegistryKeyByProductName(string product)
		{
			RegistryKey registryKey = null;
			// Returns null when the uninstall key is missing or no subkey matches. When several
			// subkeys match, the first one found is returned.
			RegistryKey uninstallKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
			if (uninstallKey != null) {
				string[] subKeyNames = uninstallKey.GetSubKeyNames();
				foreach (string name in subKeyNames) {
					// Opened with write access because OnStartup sets values on the key returned.
					RegistryKey subKey = uninstallKey.OpenSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree,
						RegistryRights.QueryValues | RegistryRights.SetValue | RegistryRights.EnumerateSubKeys | RegistryRights.Notify | RegistryRights.ReadPermissions);
					if (subKey != null && object.Equals(subKey.GetValue("DisplayName"), product)) {
						registryKey = subKey;
						break;
					}
				}
			}
			return registryKey;
		}

		private void KeyActivator_FeatureBlocked(object sender, FeatureBlockedEventArgs args)
		{
			// Blocked features can be reported from any thread; ShowDemoremiderForm marshals to
			// the UI thread when needed.
			this.ShowDemoremiderForm(args.Feature,  false);
		}

		private void ReactivationTimer_Tick(object sender, EventArgs args)
		{
			// While the flag is true, each tick sets the interval to 12 hours (43,200,000 ms),
			// replacing the one-second first delay.
			if (this.m_IsFirstReactivation) {
				this.m_ReactivationTimer.Interval = (int)TimeSpan.FromHours(12.0).TotalMilliseconds;
			}
			this.ReactivateLicense();
			// Without the auto-save feature, the auto-save setting is turned off on every tick,
			// which undoes any earlier choice.
			if (!this.m_KeyActivator.IsFeatureResolved(AppFeature.SurveyProjectAutoSavePossibility,  new object[0])) {
				Settings.Default.SurveyAutoSaveIntervalType = AutoSaveIntervalType.Disable;
			}
		}
	}
}
