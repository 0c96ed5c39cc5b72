/*
 * Holds SurveyView's nested enums for result grouping and view mode, plus two private callback
 * signatures.
 */
using System.Windows.Forms;

namespace LorlaTo
{
    using System.Drawing.Imaging;
    using System.Runtime.Versioning;

    using Core;

    using Survey;

    public partial class SurveyView : UserControl
    {
        #region Grouping

        /// <summary>
        /// Represents a grouping type setting when displaying survey results list.
        /// </summary>
        public enum GroupingType : uint
        {
            /// <summary>
            /// Values count up from zero, so Ssid is 0 and Custom is 6.
            /// </summary>
            Ssid,

            PhyMode,

            Channel,

            Vendor,

            Security,

            FrequencyBand,
            Custom
        }
        #endregion

        public enum Mode : uint
        {
            /// <summary>
            /// Empty is 0, the default any unassigned Mode field holds.
            /// </summary>
            Empty,

            SurveySettings,

            Calibration,

            Work
        }

        /// <summary>
        /// Nested and private, so only SurveyView code can use these signatures.
        /// </summary>
        private delegate void UpdateControlStateDelegate(Control aControl, bool aState);

        private delegate void UpdateListWithDataDelegate(Snapshot aData, WlanScanResult aResult);
    }
}
