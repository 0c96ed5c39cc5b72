using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Scan;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Represents a single element in a list of Wi-Fi network names, containing its name and boolean value for whether it is selected or not.
    /// </summary>
    public class ActiveScanNetworkElementViewModel : ViewModel
    {
        #region PRIVATE FIELDS

        private readonly string m_Header;
        private bool m_IsSelected;

        #endregion

        /// <summary>
        /// Name of a network.
        /// </summary>
        public string Header { get { return m_Header; } }

        /// <summary>
        /// Indicates whether this network is selected as a target to <see cref="ActiveScanner"/> or not.
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaisePropertyChangedEvent(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="ActiveScanNetworkElementViewModel"/> with the header and status given.
        /// </summary>
        /// <param name="header">SSID of a network.</param>
        /// <param name="selected">Indicates whether created element would be checked initially or not.</param>
        public ActiveScanNetworkElementViewModel(string header, bool selected)
        {
            // A null header is rejected. An empty string is accepted.
            if(header == null)
                throw new ParameterException(nameof(header), header);
            m_Header = header;
            m_IsSelected = selected;
        }
    }
}
