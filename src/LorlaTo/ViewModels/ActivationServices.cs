/*
 * Decides and runs the app's license activation, showing an alert or dialog for each outcome. Init
 * gathers a stored key and a discount flag from two activation files, runs the startup Activate,
 * and retries with the stored key only if no license type was set. ActivateUsingKey and
 * ActivateUsingResponse run a single activation step and map its result code to the shared Handle*
 * helpers. GetRequest saves an offline request to a file. The promo-discount flag is a static
 * field written by Init or through its public property.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels;

public static class ActivationServices
{
    /// <summary>
    /// Runs at startup: it reads both activation files, then calls Activate, and only if the
    /// license type is still Unknown does it retry with the recovered key, falling back to the
    /// default key when that leaves the license NotActivated.
    /// </summary>
    public static async Task Init()
    {
        var key = default(Key);
        var discount = false;

        App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, "ActivationServices: Init.");

        App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error,
            "ActivationServices: Get key info from activation file of an old version app.");
        // The older location sits under the user's ApplicationData folder; the current one sits
        // under the app's Root special directory.
        var legacyFilepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro",
            "LorlaTo", "LorlaTo.act");
        var (legacyKey, legacyDiscount) = await GetKeyFromFile(legacyFilepath);
        if (legacyKey != default)
        {
            key = legacyKey;
            // Discount is OR-ed across both files, so a discount in either file survives even if
            // the other file has none.
            discount |= legacyDiscount;
        }

        App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error,
            "ActivationServices: Get key info from activation file of the current version app.");
        var filepath = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.Root), "LorlaTo.act");
        var (nextKey, nextDiscount) = await GetKeyFromFile(filepath);
        if (nextKey != default)
        {
            // When both files hold a usable key, the current-version key overrides the legacy one
            // because it is assigned second.
            key = nextKey;
            discount |= nextDiscount;
        }

        await Activate();
        if (App.KeyActivator.License.CurrentLicenseType == LicenseType.Unknown)
        {
            // The promo flag is only written when the license type stays Unknown after Activate;
            // otherwise it keeps its previous value.
            s_IsPromoDiscountEnabled = discount;
            if (key != default)
            {
                App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, "ActivationServices: Activate again.");
                await App.KeyActivator.ActivateUsingKey(key);
                if (App.KeyActivator.License.Status == ActivationStatus.NotActivated)
                {
                    App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error,
                        "ActivationServices: Activate using default key.");
                    await App.KeyActivator.ActivateUsingKey(App.KeyActivator.DefaultKey);
                }
            }
        }
    }

    /// <summary>
    /// Reads one activation file and returns (default, false) when there is no info or the code
    /// does not parse. The two paid checks are independent: a key can grant the discount, be
    /// returned for activation, both, or neither.
    /// </summary>
    private static async Task<(Key Key, bool Discount)> GetKeyFromFile(string filepath)
    {
        var actKey = default(Key);
        var discount = false;

        var info = await App.KeyActivator.GetActivationInfo(filepath);
        if (info != null && Key.TryParse(info.LicenseKeyCode, out var key))
        {
            var keyInfo = await App.KeyActivator.GetKeyInfo(key);
            if (App.KeyActivator.IsKeyLegacyPaid(keyInfo))
            {
                // pay for specific features => can get discount
                discount = true;
            }

            if (App.KeyActivator.IsKeyActualPaid(keyInfo))
            {
                // can use key for activation
                actKey = key;
            }
        }

        return (actKey, discount);
    }

    /// <summary>
    /// Activate current licence after application start and show corresponding errors, recommendations if need etc.
    /// </summary>
    public static async Task Activate()
    {
        // Checks run in a fixed order: a backward clock wins over the grace period, and the grace
        // period wins over the subscription and not-activated checks, so at most one branch's
        // alerts are shown.
        App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, "ActivationServices: Activate.");
        await App.KeyActivator.Activate();
        if (App.KeyActivator.License.IsTimeBackward)
        {
            App.Navigator.Alert(DgBox.GetActBadLocalTimeErrorViewModel());
        }
        else if (App.KeyActivator.License.IsGracePeriod)
        {
            var graceDays = App.KeyActivator.License.GetGraceDaysLimit;
            // Grace thresholds: 1 or fewer days gives the day alert, 2 to 7 gives the week alert
            // (for example 5 days), and 8 or more gives the need-reactivation alert.
            if (graceDays <= 1)
            {
                App.Navigator.Alert(DgBox.GetActGraceDayInfoViewModel());
            }
            else if (graceDays <= 7)
            {
                App.Navigator.Alert(DgBox.GetActGraceWeekInfoViewModel());
            }
            else
            {
                App.Navigator.Alert(DgBox.GetActNeedReactErrorViewModel());
            }
        }
        else
        {
            if (App.KeyActivator.License.IsSubscriptionEnabled)
            {
                // Subscription statuses other than the four listed, including an active
                // subscription, show nothing.
                var status = App.KeyActivator.License.Status;
                switch (status)
                {
                    case ActivationStatus.SubscriptionNotStarted:
                        HandleSubNotStartedError(App.KeyActivator.License.Info.SubscriptionStartTime);
                        break;
                    case ActivationStatus.SubscriptionPaused:
                        HandleSubPausedError();
                        break;
                    case ActivationStatus.SubscriptionPastDue:
                        HandleSubPastDueError();
                        break;
                    case ActivationStatus.SubscriptionExpired:
                        HandleSubExpiredError();
                        break;
                    default:
                        // do nothing
                        break;
                }
            }
            else
            {
                // A non-subscription license that is NotActivated shows the demo-over alert, then
                // activates with the default key. So by the time Init checks the license type, the
                // default key may already have been applied.
                if (App.KeyActivator.License.Status == ActivationStatus.NotActivated)
                {
                    App.Navigator.Alert(DgBox.GetActDemoOverErrorViewModel());
                    App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error,
                        "ActivationServices: Activate using default key.");
                    await App.KeyActivator.ActivateUsingKey(App.KeyActivator.DefaultKey);
                }
            }
        }
    }

    /// <summary>
    /// Activate using license key value and show corresponding errors, recommendations if need etc.
    /// </summary>
    /// <param name="key"></param>
    /// <returns>Returns true if the key activated successfully, false otherwise.</returns>
    public static async Task<bool> ActivateUsingKey(Key key)
    {
        // success stays false unless the key activates, the reset key is given, or the offline
        // dialog reports success.
        var success = false;
        var offline = false;
        bool again;
        // The loop repeats only when the no-internet alert returns Yes; every other result code
        // and button ends it after one pass.
        do
        {
            again = false;
            App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, "ActivationServices: Activate using key.");
            var result = await App.KeyActivator.ActivateUsingKey(key);
            // The reset key skips analytics and error handling; it opens the About dialog instead
            // and always counts as success.
            if (key != App.KeyActivator.ResetKey)
            {
                // Analytics records true only for Activated; every other code, including
                // NoResponse before a retry, records false.
                App.Analytics.KeyActivationResult(result == ActivationResultCode.Activated);
                switch (result)
                {
                    case ActivationResultCode.Activated:
                        HandleSuccess(App.KeyActivator.License.CurrentLicenseType);
                        success = true;
                        break;
                    case ActivationResultCode.MaxHids:
                        HandleMaxHidsError();
                        break;
                    case ActivationResultCode.NoResponse:
                        HandleNoInternetError(out again, out offline);
                        break;
                    case ActivationResultCode.SubscriptionNotStarted:
                        HandleSubNotStartedError(App.KeyActivator.License.Info.SubscriptionStartTime);
                        break;
                    case ActivationResultCode.SubscriptionPaused:
                        HandleSubPausedError();
                        break;
                    case ActivationResultCode.SubscriptionPastDue:
                        HandleSubPastDueError();
                        break;
                    case ActivationResultCode.SubscriptionExpired:
                        HandleSubExpiredError();
                        break;
                    default:
                        HandleOtherErrors();
                        break;
                }
            }
            else
            {
                App.Navigator.Dialog<AboutWindow>(new AboutViewModel(App.KeyActivator.License, App.Version, App.Navigator.Browse, App.Navigator.OpenActivation));
                success = true;
            }
        } while (again);

        // offline is set only when the no-internet alert returns Yes1. The offline window then
        // gets the same key, and its bool result replaces success.
        if (offline)
        {
            success = App.Navigator.Dialog<ActivationOfflineWindow>(new ActivationOfflineViewModel(key, App.IoC.GetOne<IActivationOfflineViewModelContext>()));
        }

        return success;
    }

    /// <summary>
    /// Get request and save it to file.
    /// </summary>
    /// <param name="key"></param>
    public static async Task GetRequest(Key key)
    {
        // If the save dialog is cancelled, nothing is requested or written.
        if (App.Navigator.SavingFileDialog("LorlaTo",
                new DgFilter(Doc.FileFilter_ActivationInformation, "*.activate"), out var filepath))
        {
            // A failure either from building the request or from writing the file is logged and
            // shown as the save-request alert, not rethrown.
            try
            {
                App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, "ActivationServices: Get request.");
                var data = await App.KeyActivator.GetRequest(key);
                File.WriteAllText(filepath, data);
            }
            catch (Exception e)
            {
                App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error, e);
                App.Navigator.Alert(DgBox.GetActSaveRequestErrorViewModel());
            }
        }
    }

    /// <summary>
    /// Activate using response from file and show corresponding errors, recommendations if need etc.
    /// </summary>
    /// <returns>Returns true if the key activated successfully, false otherwise.</returns>
    public static async Task<bool> ActivateUsingResponse()
    {
        var success = false;
        // Returns false without activating if the open dialog is cancelled.
        if (App.Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_ActivationFile, "*.bin"),
                out var filepath))
        {
            var response = File.ReadAllBytes(filepath);
            App.Debug.Log(BaseFramework.Diagnostics.ImportanceType.Error,
                "ActivationServices: Activate using response.");
            var result = await App.KeyActivator.ActivateUsingResponse(response);
            // Unlike ActivateUsingKey, there is no NoResponse case or retry loop here, so such a
            // code falls to the generic error alert.
            switch (result)
            {
                case ActivationResultCode.Activated:
                    HandleSuccess(App.KeyActivator.License.CurrentLicenseType);
                    success = true;
                    break;
                case ActivationResultCode.MaxHids:
                    HandleMaxHidsError();
                    break;
                case ActivationResultCode.SubscriptionNotStarted:
                    HandleSubNotStartedError(App.KeyActivator.License.Info.SubscriptionStartTime);
                    break;
                case ActivationResultCode.SubscriptionPaused:
                    HandleSubPausedError();
                    break;
                case ActivationResultCode.SubscriptionPastDue:
                    HandleSubPastDueError();
                    break;
                case ActivationResultCode.SubscriptionExpired:
                    HandleSubExpiredError();
                    break;
                default:
                    HandleOtherErrors();
                    break;
            }
        }

        return success;
    }

    /// <summary>
    /// Stores the activated license type in analytics, records the activation event, then shows the
    /// success dialog for that type.
    /// </summary>
    private static void HandleSuccess(LicenseType license)
    {
        App.Analytics.LicenseTypeCurrent = license;
        App.Analytics.AppLicenseActivation();
        App.Navigator.Dialog<ActivationSuccessWindow>(new ActivationSuccessViewModel(license));
    }

    private static void HandleMaxHidsError()
    {
        // Yes on the max-HIDs alert opens the reset page in the browser; any other button does
        // nothing further.
        var result = App.Navigator.Alert(DgBox.GetActMaxHidsErrorViewModel());
        if (result == DgBoxButtonResult.Yes)
        {
            App.Navigator.Browse(new Uri(Refs.ResetHidPage));
        }
    }

    /// <summary>
    /// Both outputs start false, so any button other than Yes (retry) or Yes1 (offline) ends the
    /// caller's loop without going offline.
    /// </summary>
    private static void HandleNoInternetError(out bool again, out bool offline)
    {
        again = false;
        offline = false;
        var result = App.Navigator.Alert(DgBox.GetActNoInternetErrorViewModel());
        switch (result)
        {
            case DgBoxButtonResult.Yes:
                again = true;
                break;
            case DgBoxButtonResult.Yes1:
                offline = true;
                break;
        }
    }

    private static void HandleSubExpiredError()
    {
        App.Navigator.Alert(DgBox.GetActSubExpiredErrorViewModel());
    }

    /// <summary>
    /// The time passed in is the subscription start time from the current license info, read after
    /// the failed activation.
    /// </summary>
    private static void HandleSubNotStartedError(DateTime time)
    {
        App.Navigator.Alert(DgBox.GetActSubNotStartedErrorViewModel(time));
    }

    private static void HandleSubPastDueError()
    {
        App.Navigator.Alert(DgBox.GetActSubPastDueErrorViewModel());
    }

    private static void HandleSubPausedError()
    {
        App.Navigator.Alert(DgBox.GetActSubPausedErrorViewModel());
    }

    private static void HandleOtherErrors()
    {
        App.Navigator.Alert(DgBox.GetActErrorViewModel());
    }

    /// <summary>
    /// Backing field for IsPromoDiscountEnabled; Init sets it from the activation files, and the
    /// property lets other code read or override it.
    /// </summary>
    private static bool s_IsPromoDiscountEnabled;

    public static bool IsPromoDiscountEnabled
    {
        get { return s_IsPromoDiscountEnabled; }
        set { s_IsPromoDiscountEnabled = value; }
    }
}
