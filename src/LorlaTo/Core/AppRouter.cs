using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.ViewModels;
using LorlaTo.Views;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace LorlaTo.Core
{
    /// <summary>
    /// Provides services for opening application windows.
    /// </summary>
    public class AppRouter : Router
    {
        private readonly Features m_Features;

        private readonly DispatcherTimer m_Timer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppRouter"/> class.
        /// </summary>
        /// <param name="features"><inheritdoc cref="AppRouter(Features, IDebug)" path="/param[@name='features']"/></param>
        /// <param name="debug"><inheritdoc cref="AppRouter(Features, IDebug)" path="/param[@name='debug']"/></param>
        /// <exception cref="ParameterException" />
        public AppRouter(Features features, IDebug debug = null) : base(debug)
        {
            if (features is null) throw new ParameterException(nameof(features), features);

            m_Features = features; // features in question

            // The timer is started here, so the first tick comes twelve hours after construction,
            // not at startup; the startup promo is shown from OpenMainWindow instead.
            m_Timer = new DispatcherTimer { Interval = TimeSpan.FromHours(12) };
            m_Timer.Start();

            // Every blocked feature opens a promo dialog, so this handler runs once per blocked
            // attempt with no throttling.
            m_Features.FeatureBlocked += Features_FeatureBlocked; // to subscribe to restricted function notification event
            m_Timer.Tick += Timer_Tick; // to subscribe to periodic update notification event every 12 hours
        }

        /// <inheritdoc/>
        public override bool OpenStartWindow()
        {
            // Allow to show the Welcome window at startup for dev
            if (Root.Default.IsDev && AppSettings.Default.IsStartWindowAlwaysShowEnabled)
            {
                // Clearing the saved version makes the parse below fail, which forces the welcome
                // window on every dev start.
                AppSettings.Default.WelcomeVersion = null;
            }

            // Show the "Welcome" window if it has not been confirmed for version 3.2 or later
            var successfulParse = Version.TryParse(AppSettings.Default.WelcomeVersion, out Version saved);
            if (!successfulParse) saved = new Version(1, 0, 0, 0);

            var current = new Version(3, 2, 0, 0);
            if (saved < current)
            {
                if (OpenDialogWindow<StartWindow>(new StartViewModel()))
                {
                    // The running version is saved, not 3.2. It is stored with four parts so
                    // Version.TryParse can read it back.
                    AppSettings.Default.WelcomeVersion = Root.Default.AppVersion.ToString(4);
                    return true;
                }

                // If the welcome window is declined, the value is not saved, so it is offered
                // again on the next start.
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public override async void OpenMainWindow(params string[] args)
        {
            var model = new MainViewModel();
            m_Debug?.Log(ImportanceType.Info, $"Creating and opening the \"{nameof(MainWindow)}\" window.");

            // Provide the MainWindow with its MainViewModel (as its DataContext)
            // Open the main window and subscribe to its close event
            var mainWindow = new MainWindow { DataContext = model };
            // Closing the main window ends the whole application, including any open dialogs.
            mainWindow.Closed += (o, w) => { Application.Current.Shutdown(); };
            mainWindow.Show();

            model.AdapterSelector.Refresh();

            // Auto-enable the "Inspector"
            if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Inspector)
            {
                model.Inspector.IsPeriodicScanEnabled = true;
            }

            // Activation must finish before analytics and the licence check below read the licence
            // type.
            await ActivationServices.Init();

            // Pass application, license and project information to analytics
            SetAnalyticParameters(model);

            // If there are no unsaved projects, import the project passed as the only argument
            if (model.CheckForUnsavedProjects() == false && args.Length == 1 && File.Exists(args[0]))
            {
                // The file is imported only if there is exactly one argument and it names an
                // existing file, and only when no unsaved project would be displaced. When a
                // project is imported, no startup promo is shown.
                model.ImportProject(args[0]);

                // After 2 minutes from the start of the program, make an initial attempt to update it, if you have not done this before
                model.Updater.EnableTimer(TimeSpan.FromMinutes(2));
            }
            else
            {
                // After the program has started, show a promo window
                // to a user with a free license
                if (BaseConfiguration.KeyActivator.License.Type == LicenseType.Free)
                    Root.Default.Router.OpenDialogWindow<PromoWindow>(
                        new PromoViewModel(
                            ActivationServices.IsPromoDiscountEnabled,
                            BaseConfiguration.KeyActivator.License, 
                            Core.Activation.Feature.Default));

                // Make an immediate attempt to update
                model.Updater.EnableTimer(TimeSpan.Zero);
            }
        }

        private void SetAnalyticParameters(MainViewModel model)
        {
            BaseConfiguration.Analytics.AppVersion = Root.Default.AppVersion;
            BaseConfiguration.Analytics.OsVersion = Environment.OSVersion.Version;
            BaseConfiguration.Analytics.LicenseTypeCurrent = Root.Default.KeyActivator.License.Type;
            BaseConfiguration.Analytics.AppearanceTypeCurrent = AppSettings.Default.AppearanceTypeCurrent;
            BaseConfiguration.UpdateAnalyticsEnabled();

            // These casts throw if a start page is not a StartPageViewModel. Empty, sample and
            // unimported legacy entries are excluded from the counts.
            int surveyProjectCount = ((StartPageViewModel)(model.Survey.StartPage)).ExplorerElements
                .Count(o => !o.IsEmpty && !o.IsSample && !o.IsLegacyNotImported);
            int predictiveProjectCount = ((StartPageViewModel)(model.Predictive.StartPage)).ExplorerElements
                .Count(o => !o.IsEmpty && !o.IsSample && !o.IsLegacyNotImported);

            Root.Default.Analytics.AppStart(
                AppSettings.Default.AppRunCount,
                surveyProjectCount,
                predictiveProjectCount);
        }

        /// <summary>
        /// This is async void, so an exception from the activation check is not observed by the
        /// timer.
        /// </summary>
        private async void Timer_Tick(object sender, EventArgs args)
        {
            // The status is refreshed before the licence type is read, so a licence upgraded since
            // the last tick gets no promo.
            await ActivationServices.CheckForActivationStatus();

            // Periodically show a promo window
            // to a user with a free license
            if (BaseConfiguration.KeyActivator.License.Type == LicenseType.Free)
                Root.Default.Router.OpenDialogWindow<PromoWindow>(
                    new PromoViewModel(
                        ActivationServices.IsPromoDiscountEnabled,
                        BaseConfiguration.KeyActivator.License,
                        Core.Activation.Feature.Default));
        }

        private void Features_FeatureBlocked(object sender, FeatureBlockedEventArgs args)
        {
            // The promo is built from the licence and feature options carried by the event, not
            // from the current key activator.
            OpenDialogWindow<PromoWindow>(new PromoViewModel(
                ActivationServices.IsPromoDiscountEnabled,
                args.License, 
                args.FeatureOptions));
        }
    }
}
