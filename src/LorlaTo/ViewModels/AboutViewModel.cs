/*
 * Supplies the About window's text and commands from the one License and Version given at
 * construction. The license's day limit is turned into a fixed end date once, in the constructor,
 * and the days-left text is measured against today's date each time it is read. Browsing and
 * opening activation are injected callbacks, so the view model opens no links or windows itself;
 * it only closes the window handed to the activation command.
 */
using LorlaTo.Base.Enums;
using LorlaTo.Core.Activation;
using LorlaTo.Resources.Strings;

using System;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

using static System.Math;


namespace LorlaTo.ViewModels
{
    public class AboutViewModel : ViewModel
    {
        private readonly License m_License;
        private readonly Version m_Version;
        private readonly Action<Uri> m_Browse;
        private readonly Action<License> m_OpenActivation;
        private readonly DateTime? m_ExpirationTime;


        public AboutViewModel(License license, Version version, Action<Uri> browse, Action<License> openActivation)
        {
            if(license == null)
                throw new ParameterException(nameof(license), license);
            if(version == null)
                throw new ParameterException(nameof(version), version);
            if(browse == null)
                throw new ParameterException(nameof(browse), browse);
            if(openActivation == null)
                throw new ParameterException(nameof(openActivation), openActivation);

            m_License = license;
            m_Version = version;
            m_Browse = browse;
            m_OpenActivation = openActivation;
            // An ExpirationInDays of -1 means no day limit and leaves the field null; any other
            // value fixes the end date here as today's midnight plus that many days, so 30 gives
            // today + 30.
            m_ExpirationTime = license.ExpirationInDays != -1
                ? DateTime.Now.Date + TimeSpan.FromDays(license.ExpirationInDays): null;
        }


        public String Header => $"{Doc.AppName} {DocHelper.FormatLicenseType(m_License.CurrentLicenseType)}";


        public String VersionInfo
        {
            get
            {
                Version fullVersion = m_Version;
                String version = fullVersion.ToString(2);
                String fullVersionString = fullVersion.ToString(4);
                return String.Format(Doc.Text_AppVersion, version, fullVersionString);
            }
        }


        public Boolean IsSubscriptionEnabled => m_License.IsSubscriptionEnabled;


        public String SubscriptionInfo
        {
            get
            {
                return m_License.Info.SubscriptionBillingPeriod switch
                {
                    BillingPeriod.Day => Doc.Daily,
                    BillingPeriod.Month => Doc.Monthly,
                    BillingPeriod.Year => Doc.Yearly,
                    _ => Doc.NoValue
                };
            }
        }


        public String NextBillingInfo
        {
            get
            {
                if(!m_License.IsSubscriptionEnabled)
                    return Doc.NoValue;
                // The stored time is converted to local time and shown with the current culture's
                // long date pattern.
                return m_License.Info.SubscriptionExpirationTime.ToLocalTime().ToString("D");
            }
        }


        public String Copyrights => String.Format(Doc.Text_Copyrights, DateTime.Now.Year);
        /// <summary>
        /// A subscription hides the day limit even when an end date exists; DaysLimitText itself
        /// does not check the subscription.
        /// </summary>
        public Boolean IsDaysLimited => !m_License.IsSubscriptionEnabled && m_ExpirationTime != null;

        public String DaysLimitText
        {
            get
            {
                if(m_ExpirationTime == null)
                    return String.Empty;

                String result;
                DateTime currentDate = DateTime.Now.Date;
                DateTime endDate = m_ExpirationTime.Value.Date;
                // Both dates are midnights, so the difference is whole days: an end 5 days away
                // gives 5 and the plural text with the end date, an end today or tomorrow gives
                // the single-day text, and a past date gives an empty string.
                if(currentDate <= endDate)
                {
                    String endDateString = endDate.ToString("d");
                    Int32 daysDiff = (Int32)Ceiling((endDate - currentDate).TotalDays);
                    result = daysDiff <= 1 ? Doc.Text_LicenseDayLimit:
                        String.Format(Doc.Text_LicenseDaysLimit, daysDiff, endDateString);
                }
                else
                {
                    result = String.Empty;
                }
                return result;
            }
        }


        public ICommand UpgradeCommand => Cmd.Create(() =>
        {
            Uri uri = DocHelper.GetAboutWindowUpgradeUri(m_License);
            m_Browse(uri);
        });


        /// <summary>
        /// Enterprise licenses are offered the site instead of an upgrade.
        /// </summary>
        public String UpgradeCommandName => m_License.CurrentLicenseType switch
        {
            LicenseType.Enterprise or LicenseType.EnterpriseTechnician => Doc.Button_VisitSite,
            _ => Doc.Button_Upgrade
        };


        public ICommand EnterActivationKeyCommand => Cmd.Create<Window>(w =>
        {
            // The About window is closed before the activation callback runs; with no window
            // passed the command is disabled and does nothing.
            if(w != null)
            {
                w.Close();
                m_OpenActivation(m_License);
            }
        }, CanDo);

        private Boolean CanDo(Window window) => window != null;
    }
}
