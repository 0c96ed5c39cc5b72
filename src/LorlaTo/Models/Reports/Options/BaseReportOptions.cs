/*
 * Holds the settings every report shares: the report type and four visibility flags for the
 * network table, its this-floor and other-floor parts, and the app reference. All four flags start
 * true. The type is checked against the ReportType members both in the constructor and in the
 * setter.
 */
using System;
using BaseFramework.Exceptions;
using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Options
{
    public class BaseReportOptions
    {
        private ReportType m_Type;
        private bool m_IsNetworkTableVisible;
        private bool m_IsNetworkTableThisFloorVisible;
        private bool m_IsNetworkTableNotThisFloorVisible;
        private bool m_IsAppReferenceVisible;



        public ReportType Type
        {
            get => m_Type;
            set
            {
                // Undefined enum values are rejected here with PropertyAssignmentException, while
                // the constructor rejects them with ParameterException.
                if (!Enum.IsDefined(typeof(ReportType), value))
                {
                    throw new PropertyAssignmentException(value, "Type");
                }

                m_Type = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether the AP table should be included into the report. 
        /// </summary>
        public bool IsNetworkTableVisible
        {
            get => m_IsNetworkTableVisible;
            set => m_IsNetworkTableVisible = value;
        }

        public bool IsNetworkTableForThisFloorVisible
        {
            get => m_IsNetworkTableThisFloorVisible;
            set => m_IsNetworkTableThisFloorVisible = value;
        }

        public bool IsNetworkTableForNotThisFloorVisible
        {
            get => m_IsNetworkTableNotThisFloorVisible;
            set => m_IsNetworkTableNotThisFloorVisible = value;
        }

        public bool IsAppReferenceVisible
        {
            get => m_IsAppReferenceVisible;
            set => m_IsAppReferenceVisible = value;
        }



        public BaseReportOptions(ReportType type)
        {
            if (!Enum.IsDefined(typeof(ReportType), type))
            {
                throw new ParameterException("type", type);
            }

            m_Type = type;
            // Every visibility flag defaults to true, so a new options object shows all sections
            // until one is switched off.
            m_IsNetworkTableVisible = true;
            m_IsNetworkTableThisFloorVisible = true;
            m_IsNetworkTableNotThisFloorVisible = true;
            m_IsAppReferenceVisible = true;
        }
    }
}
