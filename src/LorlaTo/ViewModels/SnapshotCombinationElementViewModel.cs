using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Data and operations for an element in a <see cref="SnapshotCombinationViewModel"/>.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class SnapshotCombinationElementViewModel : ViewModel
    {
        #region Fields.

        /// <summary>
        /// The title property
        /// </summary>
        private readonly string m_Header;

        /// <summary>
        /// The hint property
        /// </summary>
        private readonly string m_Hint;
        
        /// <summary>
        /// The IsEnabled property.
        /// </summary>
        private readonly bool m_IsEnabled;
        
        /// <summary>
        /// The tag property.
        /// </summary>
        private readonly object m_Tag;

        /// <summary>
        /// The IsSelected property.
        /// </summary>
        private bool m_IsSelected;

        #endregion

        #region Properties.

        /// <summary>
        /// Gets the Header.
        /// </summary>
        public string Header
        {
            get { return m_Header; }
        }

        /// <summary>
        /// Gets the hint for the Header.
        /// </summary>
        public string Hint
        {
            get { return m_Hint; }
        }

        /// <summary>
        /// Gets the IsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        /// <summary>
        /// Gets the Tag.
        /// </summary>
        public object Tag
        {
            get { return m_Tag; }
        }

        /// <summary>
        /// Gets or sets the IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }

            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent("IsSelected");
                }
            }
        }

        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotCombinationElementViewModel"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="hasDataPoints">Whether the snapshot has data points or it is empty.</param>
        /// <param name="merged">Whether the snapshot is already merged.</param>
        /// <param name="tag">The optional value for <see cref="Tag"/>.</param>
        /// <exception cref="ParameterException">If <paramref name="header"/> is null.</exception>
        public SnapshotCombinationElementViewModel(string header, bool hasDataPoints, bool merged, object tag = null)
        {
            if (header == null)
            {
                throw new ParameterException("header", header);
            }

            m_Header = header;
            // An already merged snapshot gets the merged hint even if it has no data points.
            m_Hint = merged
                ? Resources.Strings.Doc.ToolTip_SnapshotAlreadyMerged
                : hasDataPoints ? null : Resources.Strings.Doc.ToolTip_NotCalculableSnapshot;
            // Only snapshots that have data and are not yet merged can be chosen.
            m_IsEnabled = hasDataPoints && !merged;
            m_IsSelected = false;
            m_Tag = tag;
        }

        #endregion

        #region Private zone.

        /// <summary>
        /// Returns a string representation of the current object.
        /// Provides a more readable representation while debugging.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("Header", Header)
                .AndNamed("IsEnabled", IsEnabled)
                .AndNamed("IsSelected", IsSelected);
        }

        #endregion
    }
}
