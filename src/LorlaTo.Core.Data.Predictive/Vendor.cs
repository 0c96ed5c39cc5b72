/*
 * Holds a vendor's name, BSSID and list of router models; disposing it disposes and removes each
 * model, after which the properties throw ObjectDisposedException.
 */
using System;
using BaseFramework.Core.Modeling;

namespace LorlaTo.Core.Data.Predictive
{
	public class Vendor : IDisposable
	{
		private bool m_IsDisposed;
		private string m_Name;
		private Mac m_BSSID;
		
		private readonly NotifyingList<RouterModel> m_Models;

		public string Name
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_Name;
			}
			set
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				m_Name = value;
			}
		}
		public Mac BSSID
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_BSSID;
			}
			set
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				m_BSSID = value;
			}
		}
		public NotifyingList<RouterModel> Models
		{
			get
			{
				if (m_IsDisposed)
				{
					throw new ObjectDisposedException(@"Object was disposed.");
				}
				return m_Models;
			}
		}
		
		public Vendor()
		{
			m_IsDisposed = false;
			m_Name = "";
			m_BSSID = Mac.Default;
			m_Models = new NotifyingList<RouterModel>();
		}
		
		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				// Walks backward, so RemoveAt never shifts an index the loop still has to visit.
				for (int i = m_Models.Count - 1; 0 <= i; i--)
				{
					m_Models[i].Dispose();
					m_Models.RemoveAt(i);
				}
				
				m_IsDisposed = true;
			}
		}
	}
}
