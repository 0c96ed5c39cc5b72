/*
 * Turns one discover Record into fixed display strings for a single access point, all computed in
 * the constructor. The record's runtime class picks a RecordType and an Info line for resume,
 * adapter-change, interval-change and pause events, and any other record counts as a scan. If the
 * record is a ScanResultRecord whose registry holds the given BSSID, that access point's time,
 * RSSI, channel, security and PHY types are formatted, and otherwise every column shows the
 * no-value text.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Discover;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Resources.Strings;
using System;

namespace LorlaTo.ViewModels
{
	public class RecordViewModel : ViewModel
	{
		private readonly LorlaTo.Core.Data.Discover.Record m_Prototype;

		public LorlaTo.Core.Data.Discover.Record Prototype
		{
			get
			{
				return m_Prototype;
			}
		}

		private readonly RecordType m_Type;
		public RecordType Type
		{
			get { return m_Type; }
		}

		public bool IsSpecial
		{
			// True for every event record, so only scan rows are ordinary.
			get { return m_Type != RecordType.Scan; }
		}

		private readonly string m_Info;
		public string Info
		{
			get { return m_Info; }
		}

		private readonly string m_Time;
		public string Time
		{
			get { return m_Time; }
		}

		private readonly string m_Rssi;
		public string Rssi
		{
			get { return m_Rssi; }
		}

		private readonly string m_Channel;
		public string Channel
		{
			get { return m_Channel; }
		}

		private readonly string m_Security;
		public string Security
		{
			get { return m_Security; }
		}

		private readonly string m_PhyTypes;
		public string PhyTypes
		{
			get { return m_PhyTypes; }
		}
 
		
		public RecordViewModel(Record record, Mac bssid)
		{
			if (record == null)
				throw new ParameterException("record", record);


			m_Prototype = record;

			// Formatted once and reused in both the Info text and the Time column.
			var time = record.Time.ToLocalTime().ToLongTimeString();
			if (record is ResumedRecord)
			{
				var resumed = record as ResumedRecord;
				m_Type = RecordType.Resume;
				// The interval is passed as seconds with the short seconds unit, and a default
				// AdapterDescription falls back to the no-value text.
				m_Info = string.Format(Doc.Discover_Text_ResumedFormat,
					time,
					resumed.ScanInterval.TotalSeconds, Doc.App_SecondsTiny,
					(resumed.AdapterDescription != default(AdapterDescription)) ? resumed.AdapterDescription.Description : Doc.App_NoValue);
			}
			else if (record is AdapterChangedRecord)
			{
				var adapter = record as AdapterChangedRecord;
				m_Type = RecordType.AdapterChange;
				m_Info = string.Format(Doc.Discover_Text_AdapterChangedFormat, time,
					(adapter.AdapterDescription != default(AdapterDescription)) ? adapter.AdapterDescription.Description : Doc.App_NoValue);
			}
			else if (record is ScanIntervalChangedRecord)
			{
				var scanInt = record as ScanIntervalChangedRecord;
				m_Type = RecordType.ScanIntervalChange;
				m_Info = string.Format(Doc.Discover_Text_ScanIntervalChangedFormat, time,
					scanInt.ScanInterval.TotalSeconds, Doc.App_SecondsTiny);
			}
			else if (record is PausedRecord)
			{
				m_Type = RecordType.Pause;
				m_Info = string.Format(Doc.Discover_Text_PausedFormat, time);
			}
			else
			{
				// Any record class not matched above is treated as a scan with no Info text.
				m_Type = RecordType.Scan;
				m_Info = Doc.App_NoValue;
			}


			AccessPointScanResult _ap;
			var result = record as ScanResultRecord;
			// A non-scan record, or a scan whose registry lacks this BSSID, leaves every column at
			// the no-value text.
			if (result != null && result.Result.Registry.TryGetValue(bssid, out _ap))
			{
				m_Time = time;
				// The custom format #0 prints a whole number with at least one digit and rounds
				// away any fraction.
				m_Rssi = string.Format("{0:#0}", _ap.Rssi);
				m_Channel = _ap.Channel.GetChannelFormatted();
				m_Security = SecurityTypeHelpers.Format(_ap.SecurityTypes, Doc.App_NoValue);
				m_PhyTypes = PhyTypeHelpers.Format(_ap.PhyTypes, Doc.App_NoValue);
			}
			else
			{
				m_Time = Doc.App_NoValue;
				m_Rssi = Doc.App_NoValue;
				m_Channel = Doc.App_NoValue;
				m_Security = Doc.App_NoValue;
				m_PhyTypes = Doc.App_NoValue;
			}
		}
	}
}
