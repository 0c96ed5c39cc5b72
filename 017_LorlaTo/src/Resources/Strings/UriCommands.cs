/*
 * Builds commands that open fixed web pages through the application's router, and picks an upgrade
 * page from a license's type and day limit. Each property access creates a new command. The Uri is
 * built inside the delegate, so a malformed reference string fails only when the command runs, not
 * when it is created.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Activation;
using System.Windows.Input;
using UriType = System.Uri;

namespace LorlaTo.Resources.Strings
{
    public static class UriCommands
    {
        private static ICommand GetCommand(string target)
        {
            return Cmd.Create(new Cmd.Operation(delegate
            {
                Root.Default.Router.OpenBrowser(new UriType(target));
            }), null);
        }

        public static ICommand HomePageRefCommand => GetCommand(Refs.HomePage);

        public static ICommand HelpRefCommand => GetCommand(Refs.HelpPage);

        public static ICommand ResetHidRefCommand => GetCommand(Refs.ResetHidPage);

        public static ICommand GetUpgradeCommand(License license)
        {
            // A null license is rejected here, when the command is requested, instead of later
            // inside the delegate when it runs.
            if (license is null)
            {
                throw new ParameterException(nameof(license), license, null);
            }

            return Cmd.Create(new Cmd.Operation(delegate
            {
                Root.Default.Router.OpenBrowser(GetUpgradeUri(license));
            }), null);
        }

        public static UriType GetUpgradeUri(License license)
        {
            if (license is null)
            {
                throw new ParameterException(nameof(license), license, null);
            }

            UriType uri;
            switch (license.Type)
            {
                case LicenseType.Trial:
                    uri = new UriType(Refs.UpgradeFromFreePage);
                    break;
                case LicenseType.July2015:
                    // A DaysLimit of exactly -1 selects the home upgrade page. Any other value,
                    // such as 30, falls back to the free upgrade page.
                    uri = license.DaysLimit == -1
                        ? new UriType(Refs.UpgradeFromHomePage)
                        : new UriType(Refs.UpgradeFromFreePage);
                    break;
                // Pro and Suite share one rule: -1 gives the pro upgrade page, and every other
                // limit gives the free upgrade page.
                case LicenseType.Pro:
                case LicenseType.Suite:
                    uri = license.DaysLimit == -1
                        ? new UriType(Refs.UpgradeFromProPage)
                        : new UriType(Refs.UpgradeFromFreePage);
                    break;
                // Unlisted license types get the home page instead of an exception.
                default:
                    uri = new UriType(Refs.HomePage);
                    break;
            }
            return uri;
        }
    }
}
