/*
 * Turns one inspector Record into display strings for the single access point named by bssid. The
 * constructor classifies the record by its runtime type into a RecordType and builds an Info line
 * for the marker records. If the record is a scan result whose registry holds that bssid, it also
 * fills the signal columns; otherwise those columns show Doc.NoValue. All values are computed once
 * and never change.
 */
using System;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Resources.Strings;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Inspector
{
    public class RecordViewModel : ViewModel
    {
        private readonly Record m_Prototype;
        private readonly RecordType m_Type;
        private readonly string m_Info;
        private readonly string m_Time;
        private readonly string m_Rssi;
        private readonly string m_Channel;
        private readonly string m_Security;
        private readonly string m_PhyTypes;

        public Record Prototype
        {
            get { return m_Prototype; }
        }

        public RecordType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Any record that is not a plain scan counts as special: resume, adapter change, interval
        /// change or pause markers.
        /// </summary>
        public bool IsSpecial
        {
            get { return m_Type != RecordType.Scan; }
        }

        public string Info
        {
            get { return m_Info; }
        }

        public string Time
        {
            get { return m_Time; }
        }

        public string Rssi
        {
            get { return m_Rssi; }
        }

        public string Channel
        {
            get { return m_Channel; }
        }

        public string Security
        {
            get { return m_Security; }
        }

        public string PhyTypes
        {
            get { return m_PhyTypes; }
        }

        public RecordViewModel(Record record, Mac bssid)
        {
            if(record == null)
                throw new ParameterException("record", record);

            m_Prototype = record;

            // The record time is converted to local time once and reused for both the Info line
            // and the Time column.
            var formattedTime = record.Time.ToLocalTime().ToLongTimeString();

            if(record is ResumedRecord resumedRecord)
            {
                m_Type = RecordType.Resume;
                // The interval is shown as total seconds, so a 1.5-minute interval gives 90. An
                // adapter description equal to its default value is shown as NoValue.
                m_Info = string.Format(
                    Doc.Text_ResumedFormat, formattedTime, resumedRecord.ScanInterval.TotalSeconds,
                    Doc.SecondsTiny,
                    resumedRecord.AdapterDescription == default(Core.Scan.AdapterDescription)
                        ? Doc.NoValue : resumedRecord.AdapterDescription.Description);
            }
            else if(record is AdapterChangedRecord adapterChangedRecord)
            {
                m_Type = RecordType.AdapterChange;
                m_Info = string.Format(
                    Doc.Text_AdapterChangedFormat, formattedTime,
                    adapterChangedRecord.AdapterDescription == default(Core.Scan.AdapterDescription)
                    ? Doc.NoValue : adapterChangedRecord.AdapterDescription.Description);
            }
            else if(record is ScanIntervalChangedRecord scanIntervalChangedRecord)
            {
                m_Type = RecordType.ScanIntervalChange;
                m_Info = string.Format(
                    Doc.Text_ScanIntervalChangedFormat, formattedTime, 
                    scanIntervalChangedRecord.ScanInterval.TotalSeconds, Doc.SecondsTiny);
            }
            else if(record is PausedRecord)
            {
                m_Type = RecordType.Pause;
                m_Info = string.Format(Doc.Text_PausedFormat, formattedTime);
            }
            else
            {
                // Any record type not matched above ends here with no info text.
                m_Type = RecordType.Scan;
                m_Info = Doc.NoValue;
            }

            // Now process scan result.
            if((record is ScanResultRecord scanResultRecord) &&
                (scanResultRecord.Result.Registry.TryGetValue(bssid, out Core.Scan.AccessPointScanResult result)))
            {
                // A scan whose registry has no entry for this bssid falls through to the blank
                // columns below.
                m_Time = formattedTime;
                // The "#0" format drops any fraction by rounding, so -67.6 shows as -68.
                m_Rssi = string.Format("{0:#0}", result.Rssi);
                m_Channel = result.Channel.GetChannelFormatted(null);
                m_Security = SecurityTypeHelpers.Format(result.SecurityTypes, Doc.NoValue);
                m_PhyTypes = PhyTypeHelpers.Format(result.PhyTypes, Doc.NoValue);
                return;
            }
            m_Time = Doc.NoValue;
            m_Rssi = Doc.NoValue;
            m_Channel = Doc.NoValue;
            m_Security = Doc.NoValue;
            m_PhyTypes = Doc.NoValue;
        }
    }
}
