/*
 * Turns one Record into display-ready strings for a single access point, identified by the BSSID
 * passed in. The constructor does all the work once. A type switch sets the record kind and its
 * Info line. A separate scan-result lookup then fills the Time, Rssi, Channel, Security and
 * PhyTypes columns, or sets them all to the NoValue text. Every field is readonly, and the
 * properties only return these precomputed values.
 */
using System;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Resources.Strings;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Scan is the fallback kind for any record that none of the special cases match.
    /// </summary>
    public enum RecordType
    {
        Scan,
        Resume,
        AdapterChange,
        ScanIntervalChange,
        Pause
    }

    public class RecordViewModel: ViewModel
    {
        #region Fields

        readonly Record  m_Prototype;
        readonly RecordType  m_Type;
        readonly string  m_Info;
        readonly string  m_Time;
        readonly string  m_Rssi;
        readonly string  m_Channel;
        readonly string  m_Security;
        readonly string  m_PhyTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// A null record throws ParameterException. The bssid only decides which entry of a scan
        /// result feeds the column values.
        /// </summary>
        public RecordViewModel(Record record, 
                               Mac    bssid)
        {
            if(record == null)
                throw new ParameterException("record", record);

            m_Prototype = record;

            // This local long-time string is shared by the Info formats and by the Time column.
            string timeString = record.Time.ToLocalTime().ToLongTimeString();

            // Type patterns are tried in order. A record that matches none of them, such as a
            // plain scan result, falls to default with Info set to NoValue.
            switch(record)
            {
                case ResumedRecord resumedRecord:
                {
                    m_Type = RecordType.Resume;
                    // A 30-second interval is passed as 30 (TotalSeconds), followed by the short
                    // seconds label. An adapter description equal to its default value is shown as
                    // NoValue.
                    m_Info = string.Format(Doc.Inspector_Text_ResumedFormat,
                                           timeString,
                                           resumedRecord.ScanInterval.TotalSeconds,
                                           Doc.App_SecondsTiny,
                                           resumedRecord.AdapterDescription !=
                                           default(AdapterDescription)
                                               ? resumedRecord.AdapterDescription.Description
                                               : Doc.NoValue);
                    break;
                }

                // Same default-description check as the resumed case, but with no interval
                // argument.
                case AdapterChangedRecord adapterChangedRecord:
                {
                    m_Type = RecordType.AdapterChange;
                    m_Info = string.Format(Doc.Inspector_Text_AdapterChangedFormat,
                                           timeString,
                                           adapterChangedRecord.AdapterDescription !=
                                           default(AdapterDescription)
                                               ? adapterChangedRecord.AdapterDescription.Description
                                               : Doc.NoValue);
                    break;
                }

                case ScanIntervalChangedRecord scanIntervalChangedRecord:
                {
                    m_Type = RecordType.ScanIntervalChange;
                    m_Info = string.Format(Doc.Inspector_Text_ScanIntervalChangedFormat,
                                           timeString,
                                           scanIntervalChangedRecord.ScanInterval.TotalSeconds,
                                           Doc.App_SecondsTiny);
                    break;
                }

                case PausedRecord _:
                {
                    m_Type = RecordType.Pause;
                    m_Info = string.Format(Doc.Inspector_Text_PausedFormat,
                                           timeString);
                    break;
                }

                default:
                {
                    m_Type = RecordType.Scan;
                    m_Info = Doc.NoValue;
                    break;
                }
            }

            // This check is independent of the switch. Column values appear only when the record
            // is a ScanResultRecord whose registry holds this bssid, so scans that missed the
            // access point show NoValue in every column.
            if(record is ScanResultRecord scanResultRecord &&
                scanResultRecord.Result.Registry.TryGetValue(bssid, out AccessPointScanResult result))
            {
                m_Time     = timeString;
                // The "#0" format rounds to a whole number with at least one digit, so a value of
                // -67.4 gives "-67".
                m_Rssi     = $"{result.Rssi:#0}";
                m_Channel  = result.Channel.GetChannelFormatted();
                // NoValue is handed to Format, presumably as the text for an empty set of security
                // types.
                m_Security = result.SecurityTypes.Format(Doc.NoValue);
                m_PhyTypes = result.PhyTypes.Format(Doc.NoValue);
            }
            else
            {
                // Time is also blanked here, so special records show their time only through Info.
                m_Time     = Doc.NoValue;
                m_Rssi     = Doc.NoValue;
                m_Channel  = Doc.NoValue;
                m_Security = Doc.NoValue;
                m_PhyTypes = Doc.NoValue;
            }
        }

        #endregion

        #region Properties

        public Record Prototype => 
            m_Prototype;

        public RecordType Type => 
            m_Type;

        /// <summary>
        /// True for every kind except Scan, that is, for resume, adapter change, interval change
        /// and pause records.
        /// </summary>
        public bool IsSpecial => 
            m_Type != RecordType.Scan;

        public string Info => 
            m_Info;

        public string Time => 
            m_Time;

        public string Rssi => 
            m_Rssi;

        public string Channel => 
            m_Channel;

        public string Security => 
            m_Security;

        public string PhyTypes => 
            m_PhyTypes;

        #endregion
    }
}
