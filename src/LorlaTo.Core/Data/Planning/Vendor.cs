/*
 * Holds a vendor's name, a BSSID value and its router models; the setters store values without
 * raising change notifications.
 */
using System;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Data.Planning {
	public class Vendor {
		private String m_Name;
		private Mac m_Bssid;
		private readonly NotifyingList<RouterModel> m_Models;

		public String Name {
			get { return m_Name; }
			set { m_Name = value; }
		}
		public Mac Bssid {
			get { return m_Bssid; }
			set { m_Bssid = value; }
		}
		public NotifyingList<RouterModel> Models { get { return m_Models; } }

		public Vendor() {
			m_Name = string.Empty;
			m_Bssid = LorlaTo.Base.Entities.Mac.Default;
			// The model list is created once and never replaced, so callers can keep a reference
			// to it.
			m_Models = new NotifyingList<RouterModel>();
		}
	}
}
