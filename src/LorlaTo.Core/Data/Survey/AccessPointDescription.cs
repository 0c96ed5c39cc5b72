using BaseFramework.Exceptions;

using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents details about access point.
    /// </summary>
    public class AccessPointDescription
    {
        #region Private fields

        /// <summary>
        /// Fixed at construction; the only member that cannot be reassigned, so it serves as the
        /// stable identity of the description.
        /// </summary>
        private readonly Mac m_Bssid;
        private string m_Ssid;
        private bool m_IsHidden;
        private bool m_IsRepositioningEnabled;
        private Channel m_Channel;
        private PhyType m_PhyTypes;
        private SecurityType m_SecurityTypes;
        private DateTime m_Time;
        /// <summary>
        /// Readonly reference, but the dictionary itself is handed out mutable through MaxValues,
        /// so callers update entries in place rather than replacing the map.
        /// </summary>
        private readonly Dictionary<AccessPointParameterType, double> m_MaxValues;
        private Point m_AutoPosition;
        private Point m_Position;
        private int m_DataPointCount;

        #endregion //Private fields

        #region Properties

        /// <summary>
        /// Gets the BSSID (AP MAC) of the access point.
        /// </summary>
        public Mac Bssid
        {
            get { return m_Bssid; }
        }

        /// <summary>
        /// Gets or sets SSID name of the access point.
        /// </summary>
        public string Ssid
        {
            get { return m_Ssid; }
            set { m_Ssid = value; }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether the SSID is hidden.
        /// </summary>
        public bool IsHidden
        {
            get { return m_IsHidden; }
            set { m_IsHidden = value; }
        }

        /// <summary>
        /// Gets or sets whether repositioning is enabled.
        /// </summary>
        public bool IsRepositioningEnabled
        {
            get { return m_IsRepositioningEnabled; }
            set { m_IsRepositioningEnabled = value; }
        }

        /// <summary>
        /// Gets or sets current channel.
        /// </summary>
        public Channel Channel
        {
            get { return m_Channel; }
            set { m_Channel = value; }
        }

        /// <summary>
        /// Gets or sets the AP PHY types.
        /// </summary>
        public PhyType PhyTypes
        {
            get { return m_PhyTypes; }
            set { m_PhyTypes = value; }
        }

        /// <summary>
        /// Gets or sets the AP security types.
        /// </summary>
        public SecurityType SecurityTypes
        {
            get { return m_SecurityTypes; }
            set { m_SecurityTypes = value; }
        }

        /// <summary>
        /// Gets or sets the time when the access point was added.
        /// </summary>
        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        /// <summary>
        /// Gets max values found in survey during current scan for AP.
        /// </summary>
        public Dictionary<AccessPointParameterType, double> MaxValues
        {
            // Returns the live dictionary, not a copy; changes made by callers are visible to
            // every holder of this description.
            get { return m_MaxValues; }
        }

        /// <summary>
        /// Gets or sets auto position.
        /// </summary>
        public Point AutoPosition
        {
            get { return m_AutoPosition; }
            set { m_AutoPosition = value; }
        }

        /// <summary>
        /// Gets or sets position.
        /// </summary>
        public Point Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Gets or sets the count of data points captured for this AP.
        /// </summary>
        public int DataPointCount
        {
            get { return m_DataPointCount; }
            set { m_DataPointCount = value; }
        }

        #endregion //Properties
        
        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="AccessPointDescription"/>.
        /// </summary>
        /// <param name="bssid">The BSSID (AP MAC) of access point.</param>
        public AccessPointDescription(Mac bssid)
        {

            m_Bssid = bssid;
            // Starts with no SSID (null rather than empty); consumers must handle null until a
            // scan fills it in.
            m_Ssid = null;
            m_IsHidden = false;
            m_IsRepositioningEnabled = false;
            m_Channel = Channel.Default;
            m_PhyTypes = default(PhyType);
            m_SecurityTypes = default(SecurityType);
            // DateTime.MinValue marks "not yet set" until Time is assigned.
            m_Time = DateTime.MinValue;
            m_MaxValues = new Dictionary<AccessPointParameterType, double>();
            // Both positions start at the default Point; AutoPosition and Position are kept
            // separately so a manual Position can differ from the computed one.
            m_AutoPosition = new Point();
            m_Position = new Point();
            // Starts at zero; the count is set from outside and is not derived from MaxValues or
            // any list held here.
            m_DataPointCount = 0;
        }

        #endregion //Constructor
    }
}
