using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using Doc = LorlaTo.Resources.Strings.Doc;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Implements the view model for the <see cref="RssiLegendWindow"/>.
    /// </summary>
    public class RssiLegendViewModel : ViewModel
    {
        #region Fields

        /// <summary>
        /// RssiLegendWindow window sectors.
        /// </summary>
        private List<Color> m_Colors;

        /// <summary>
        /// RSSI type selected in the main window.
        /// </summary>
        private RssiType m_RssiTypeCurrent;

        /// <summary>
        /// Heatmap gradient type selected in the main window.
        /// </summary>
        private HeatmapGradientType m_ColourTypeCurrent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets data points for line graph that show legend.
        /// </summary>
        public IEnumerable<Color> Colors
        {
            get { return m_Colors; }
        }

        /// <summary>
        /// Gets or sets RSSI type selected in the main window.
        /// </summary>
        public RssiType RssiTypeCurrent
        {
            get
            {
                return m_RssiTypeCurrent;
            }

            set
            {
                if (m_RssiTypeCurrent != value)
                {
                    m_RssiTypeCurrent = value;

                    RaisePropertyChangedEvent("RssiTypeCurrent");
                    RaisePropertyChangedEvent("HighlightedIndex");
                    RaisePropertyChangedEvent("RssiDescription");
                    RaisePropertyChangedEvent("RssiStatusOnlyPart");
                    RaisePropertyChangedEvent("RssiValueRangeOnlyPart");
                    RaisePropertyChangedEvent("IsRssiDescriptionVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets heatmap gradient type selected in the main window.
        /// </summary>
        public HeatmapGradientType ColourTypeCurrent
        {
            get
            {
                return m_ColourTypeCurrent;
            }

            set
            {
                if (m_ColourTypeCurrent != value)
                {
                    m_ColourTypeCurrent = value;
                    // The colour list is rebuilt from the painter's legend sectors whenever the
                    // gradient type changes.
                    m_Colors = BasePainter
                        .GetFastRssiLegendSectors(value)
                        .Select(o => o.Color)
                        .ToList();

                    RaisePropertyChangedEvent("Colors");
                    RaisePropertyChangedEvent("RssiDescription");
                    RaisePropertyChangedEvent("RssiStatusOnlyPart");
                    RaisePropertyChangedEvent("RssiValueRangeOnlyPart");
                    RaisePropertyChangedEvent("IsRssiDescriptionVisible");
                }
            }
        }

        /// <summary>
        /// Gets index of sector to highlight.
        /// </summary>
        public int HighlightedIndex
        {
            get
            {
                // The indices map the selected type to legend sector positions 0 to 4; any other
                // value, including the initial -1, gives -1 and no highlight.
                switch (m_RssiTypeCurrent)
                {
                    case RssiType.Weak:
                        return 0;

                    case RssiType.Poor:
                        return 1;

                    case RssiType.Average:
                        return 2;

                    case RssiType.Good:
                        return 3;

                    case RssiType.Strong:
                        return 4;
                }

                return -1;
            }
        }

        /// <summary>
        /// Gets description for selected current RSSI type.
        /// </summary>
        public string RssiDescription
        {
            get
            {
                switch (m_RssiTypeCurrent)
                {
                    case RssiType.Weak:
                        // The dBm bounds are fixed here: weak at -89 or below, then -89..-78,
                        // -78..-67, -67..-55, and strong from -55.
                        return string.Format(Doc.Text_SignalRangeWeak, -89d);

                    case RssiType.Poor:
                        return string.Format(Doc.Text_SignalRangePoor, -89d, -78d);

                    case RssiType.Average:
                        return string.Format(Doc.Text_SignalRangeAverage, -78d, -67d);

                    case RssiType.Good:
                        return string.Format(Doc.Text_SignalRangeGood, -67d, -55d);

                    case RssiType.Strong:
                        return string.Format(Doc.Text_SignalRangeStrong, -55d);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets RSSI status only (e.g. "Weak" from "Weak: -89.0 dBm or less").
        /// </summary>
        public string RssiStatusOnlyPart
        {
            get
            {
                string result = null;
                string rssiDescription = RssiDescription;

                if (!string.IsNullOrEmpty(rssiDescription))
                {
                    // The text is split at the first colon; without one the whole description
                    // counts as the status.
                    int indexOf = rssiDescription.IndexOf(':');
                    if (indexOf != -1)
                    {
                        result = rssiDescription.Substring(0, indexOf).Trim();
                    }
                    else
                    {
                        result = rssiDescription;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets RSSI value range only (e.g. "-89.0 dBm or less" from "Weak: -89.0 dBm or less").
        /// </summary>
        public string RssiValueRangeOnlyPart
        {
            get
            {
                string result = string.Empty;
                string rssiDescription = RssiDescription;

                if (!string.IsNullOrEmpty(rssiDescription))
                {
                    int indexOf = rssiDescription.IndexOf(':');
                    // A colon at the very end leaves no range part, so the result stays empty
                    // rather than null.
                    if (indexOf != -1 && indexOf + 1 < rssiDescription.Length)
                    {
                        result = rssiDescription.Substring(indexOf + 1).Trim();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the RSSI description area should be visible.
        /// </summary>
        public bool IsRssiDescriptionVisible
        {
            // False for the initial -1 sentinel, so the description area stays hidden until a real
            // type is set.
            get { return Enum.IsDefined(typeof(RssiType), m_RssiTypeCurrent); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RssiLegendViewModel"/> class.
        /// </summary>
        public RssiLegendViewModel()
        {
            m_ColourTypeCurrent = AppSettings.Default.HeatmapPreviewGradientTypeCurrent;
            m_Colors = BasePainter.GetFastRssiLegendSectors(AppSettings.Default.HeatmapPreviewGradientTypeCurrent)
                .Select(o => o.Color)
                .ToList();

            // -1 is outside the enum and marks "no type selected"; the dependent properties all
            // treat it as nothing to show.
            m_RssiTypeCurrent = (RssiType)(-1);
        }

        #endregion
    }
}
