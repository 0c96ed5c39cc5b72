using BaseFramework.Exceptions;
using LorlaTo.Core;
using LorlaTo.Core.Scan;
using LorlaTo.Models;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Utils class.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Returns safe file name.
        /// </summary>
        /// <param name="original">Original file name.</param>
        /// <returns>Safe file name.</returns>
        public static string GetSafeFileName(this string original)
        {
            if (original == null)
            {
                throw new ParameterException(nameof(original), original);
            }

            char[] invalids = Path.GetInvalidFileNameChars();
            string regex = "[" + string.Concat(invalids.Select(o => "\\u" + Convert.ToUInt16(o).ToString("X").PadLeft(4, '0'))) + "]";
            // Each invalid character is replaced by a space rather than removed, so words stay
            // separated. Trim then removes spaces at the ends, so a name made only of invalid
            // characters becomes an empty string.
            return Regex.Replace(original, regex, " ").Trim();
        }

        /// <summary>
        /// Returns safe directory name.
        /// </summary>
        /// <param name="original">Original directory name.</param>
        /// <returns>Safe directory name.</returns>
        public static string GetSafeDirName(string original)
        {
            if (original == null)
            {
                throw new ParameterException(nameof(original), original);
            }

            string safe;
            char[] invalids = Path.GetInvalidFileNameChars();
            string regex = "[" + string.Concat(invalids.Select(o => "\\u" + Convert.ToUInt16(o).ToString("X").PadLeft(4, '0'))) + "]";
            safe = Regex.Replace(original, regex, " ").Trim();
            // ".." is not caught by GetInvalidFileNameChars, yet as a folder name it means the
            // parent directory. It is wrapped in brackets so that it stays a literal name. A
            // single "." passes through unchanged.
            if (string.Equals(safe, ".."))
            {
                safe = "[..]";
            }

            return safe;
        }

        /// <summary>
        /// Returns revised project name.
        /// </summary>
        /// <param name="original">Original project name.</param>
        /// <returns>Revised project name.</returns>
        public static string GetRevisedDirectoryName(string original)
        {
            if (original == null)
            {
                throw new ParameterException(nameof(original), original);
            }

            string revised = original;
            // The counter starts at 1 and is pre-incremented, so the first renamed candidate is
            // "name (2)". The unsuffixed original counts as the first.
            int counter = 1;
            // The path is checked only when the method runs. A folder created between this check
            // and the caller's use of the name is not taken into account.
            while (Directory.Exists(revised))
            {
                revised = $"{original} ({++counter})";
            }

            return revised;
        }

        /// <summary>
        /// Convert memory size in bytes to human-readable text.
        /// </summary>
        /// <param name="bytes">Size in bytes.</param>
        /// <returns>Human-readable text.</returns>
        public static string GetFormattedMemorySize(long bytes)
        {
            if (bytes < 0)
            {
                throw new ParameterException(nameof(bytes), bytes);
            }

            int index = 0;
            // This finds the largest power of 1024 that is still below the size. Because the
            // comparison is strict, exactly 1024 bytes stays at index 0 and is shown as "1024 B",
            // while 1025 bytes gives index 1 and is shown as "1 KB". Zero bytes never enters the
            // loop.
            while (Math.Pow(1024, index + 1) < bytes)
            {
                index++;
            }

            // For example, 1572864 bytes gives index 2, so 1572864 / 1048576 = 1.5 MB.
            double value = bytes / Math.Pow(1024, index);
            string dimension = index switch
            {
                0 => Resources.Strings.Doc.B,
                1 => Resources.Strings.Doc.KB,
                2 => Resources.Strings.Doc.MB,
                3 => Resources.Strings.Doc.GB,
                4 => Resources.Strings.Doc.TB,
                5 => Resources.Strings.Doc.PB,
                6 => Resources.Strings.Doc.EB,
                7 => Resources.Strings.Doc.ZB,
                8 => Resources.Strings.Doc.YB,
                _ => "?",
            };

            // "#0.##" always shows at least one integer digit and at most two decimals, dropping
            // trailing zeros, so the result reads "1.5" rather than "1.50".
            return $"{value:#0.##} {dimension}";
        }

        /// <summary>
        /// Returns text for the access point tool tip.
        /// </summary>
        /// <param name="ssid">SSID of the access point.</param>
        /// <param name="bssid">BSSID of the access point.</param>
        /// <param name="vendor">Vendor of the access point.</param>
        /// <param name="phy">Physical specification of the access point.</param>
        /// <param name="security">Security settings of the access point.</param>
        /// <param name="channel">Radio channel in use by the access point.</param>
        /// <param name="alias">Alias of the access point.</param>
        /// <returns>Text for the access point tool tip.</returns>
        public static string GetTextForAccessPointToolTip(string ssid, string bssid, string vendor, string phy, string security, string channel, string alias)
        {
            return $"{Resources.Strings.Doc.ToolTip_SsidProperty} {ssid ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_BssidProperty} {bssid ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_VendorProperty} {vendor ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_PhyTypesProperty} {phy ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_SecurityProperty} {security ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_ChannelProperty} {channel ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_AliasProperty} {alias ?? Resources.Strings.Doc.NoValue}";
        }

        /// <summary>
        /// Returns text for the access point tool tip.
        /// </summary>
        /// <param name="name">Name of the access point.</param>
        /// <param name="ssid">SSID of the access point.</param>
        /// <param name="bssid">BSSID of the access point.</param>
        /// <param name="vendor">Vendor of the access point.</param>
        /// <param name="model">Model of the access point.</param>
        /// <param name="phy">Physical specification of the access point.</param>
        /// <param name="security">Security settings of the access point.</param>
        /// <param name="channel">Radio channel in use by the access point.</param>
        /// <param name="power">Transmit power of the radio module of the access point.</param>
        /// <returns>Text for the access point tool tip.</returns>
        public static string GetTextForAccessPointToolTip(string name, string ssid, string bssid, string vendor, string model, string phy, string security, string channel, string power)
        {
            return $"{Resources.Strings.Doc.NameProperty} {name ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_SsidProperty} {ssid ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_BssidProperty} {bssid ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_VendorProperty} {vendor ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_ModelProperty} {model ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_PhyTypesProperty} {phy ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_SecurityProperty} {security ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_ChannelProperty} {channel ?? Resources.Strings.Doc.NoValue}\r\n" +
                   $"{Resources.Strings.Doc.ToolTip_TransmitPowerProperty} {power ?? Resources.Strings.Doc.NoValue}";
        }

        /// <summary>
        /// Export map image to bitmap file.
        /// </summary>
        /// <param name="renderer">The delegate that creates the bitmap source with picture rendered.</param>
        /// <param name="name">Image name.</param>
        public static void ExportMapImage(Func<BitmapSource> renderer, string name = "zone")
        {
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }

            if (name == null)
            {
                throw new ParameterException(nameof(name), name);
            }

            // The renderer is passed to Wait together with the path, so the bitmap is rendered
            // only after a file has been chosen, as part of the waited operation. A false result
            // from SaveImage is reported as a failure below.
            Func<Func<BitmapSource>, string, bool> save = (g, path) => g().SaveImage(path, ImageManagement.ImageFormat.Png, null);
            // The file name is sanitized first so that the suggested name contains no invalid
            // characters. If the dialog is cancelled, nothing is rendered and no message is shown.
            if (App.Navigator.SavingFileDialog($"{GetSafeFileName(name)}.png", new DgFilter(Resources.Strings.Doc.FileFilter_PNG, "*.png"), out string filepath))
            {
                WaitResult result = App.Navigator.Wait(Resources.Strings.Doc.Caption_WaitDefault, string.Format(Resources.Strings.Doc.Text_Saving, Path.GetFileNameWithoutExtension(filepath)), string.Empty, true, null, save, renderer, filepath);
                // A cancelled operation shows neither the file nor an error message.
                if (!result.IsOperationCancelled)
                {
                    // Success requires all three: the operation did not fail, the result is a
                    // bool, and that bool is true. Any other result, including a null one, shows
                    // the save error box.
                    if (!result.IsOperationFailed && result.Result is bool success && success)
                    {
                        App.Navigator.ExploreFile(filepath);
                    }
                    else
                    {
                        App.Navigator.Alert(DgBox.GetImageSaveErrorViewModel());
                    }
                }
            }
        }
    }
}
