/*
 * Keeps a small polyline that draws one access point's channel occupancy as up to two trapezoids:
 * one for the primary channel and one for the secondary channel. Each scan result record either
 * captures fresh channel geometry and the subclass's active value for the BSSID, or keeps the last
 * geometry and uses the inactive value when the BSSID is missing from the scan. UpdatePoints then
 * rebuilds the list, with the vertical range taken from GetMinValue and GetMaxValue. The list is
 * cleared, rebuilt and copied under a private lock, so Points always returns one whole rebuild.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Class for calculating an access point frequency diagram.
	/// </summary>
	public abstract class FrequencyDiagram
	{
		private readonly Mac m_Bssid;
		/// <summary>
		/// Private lock that guards only m_List, for writers in UpdatePoints and readers in Points.
		/// </summary>
		private readonly object m_SyncRoot;
		private readonly List<FrequencyPoint> m_List;
		/// <summary>
		/// m_IsActive is written outside the lock, so IsActive may briefly not match the current
		/// Points.
		/// </summary>
		private bool m_IsActive;
		/// <summary>
		/// The channel geometry from the last scan that contained the BSSID. Each value stays 0
		/// until such a scan arrives, and a zero center or width suppresses that trapezoid.
		/// </summary>
		private double m_PrimaryFrequency;
		private double m_PrimaryWidth;
		private double m_SecondaryFrequency;
		private double m_SecondaryWidth;

		/// <summary>
		/// Gets array of points in the diagram.
		/// </summary>
		public FrequencyPoint[] Points {
			// Returns a new array on each call, so callers can keep it while later updates rebuild
			// the list.
			get {
				FrequencyPoint[] points;

				lock (m_SyncRoot) {
					points = new FrequencyPoint[m_List.Count];
					m_List.CopyTo(points, 0);
				}

				return points;
			}
		}

		/// <summary>
		/// Gets value indicating whether access point is active.
		/// </summary>
		public bool IsActive {
			get {
				return m_IsActive;
			}
		}

		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="bssid">Bssid for the access point.</param>
		protected FrequencyDiagram(Mac bssid)
		{
			m_Bssid = bssid;

			m_SyncRoot = new object();
			// Capacity 8 matches the most points one rebuild can produce: four for each of the two
			// channels.
			m_List = new List<FrequencyPoint>(8);
			m_IsActive = false;
			m_PrimaryFrequency = 0;
			m_PrimaryWidth = 0;
			m_SecondaryFrequency = 0;
			m_SecondaryWidth = 0;
		}

		/// <summary>
		/// Handles insertion of a new record item.
		/// </summary>
		/// <param name="record">Record object.</param>
		/// <exception cref="ParameterException"><paramref name="record"/> is <b>null</b>.</exception>
		public void UpdateDiagram(Record record)
		{
			if (record == null) {
				throw new ParameterException(nameof(record), record);
			}

            // Record kinds other than scan results are ignored, so Points and IsActive are left
            // unchanged.
            if (record is ScanResultRecord scanResultRecord) {
				if (scanResultRecord.Result.Registry.TryGetValue(m_Bssid, out AccessPointScanResult apScanResult)) {
					m_IsActive = true;
					m_PrimaryFrequency = apScanResult.Channel.PrimaryFrequency;
					m_PrimaryWidth = apScanResult.Channel.PrimaryWidth;
					m_SecondaryFrequency = apScanResult.Channel.SecondaryFrequency;
					m_SecondaryWidth = apScanResult.Channel.SecondaryWidth;
					UpdatePoints(m_PrimaryFrequency, m_PrimaryWidth, m_SecondaryFrequency, m_SecondaryWidth,
						GetActiveValue(apScanResult), GetMinValue(), GetMaxValue());
				} else {
					m_IsActive = false;
					// Reuses the stored geometry. If the BSSID has never been seen, all four
					// values are 0 and the list ends up empty.
					UpdatePoints(m_PrimaryFrequency, m_PrimaryWidth, m_SecondaryFrequency, m_SecondaryWidth,
						GetInactiveValue(), GetMinValue(), GetMaxValue());
				}
			}
		}

		private void UpdatePoints(double pc, double pw, double sc, double sw, double current, double min, double max)
		{
			// Maps a value linearly from the range low to high onto 8 down to 0: low gives 8 and
			// high gives 0. Example: low -100, high 0 and value -50 give 8 - 8 * 50 / 100 = 4.
			double Adapter(double value, double low, double high)
			{
				return 8 + -8 * (value - low) / (high - low);
			}

			// Clear and rebuild happen inside one lock, so Points never sees a partly built list.
			lock (m_SyncRoot) {
				m_List.Clear();

				if ((pc != 0) && (pw != 0)) {
					// The points run bottom-left, top-left, top-right, bottom-right. The top edge
					// is always pw - 8 wide, because Adapter(min) is 8. The bottom edge widens
					// toward pw as current nears max. Example: pc 2412, pw 20, min -100, max 0 and
					// current -50 give a bottom from 2404 to 2420 at height -100 and a top from
					// 2406 to 2418 at height -50. When current equals min, the shape collapses to
					// a flat line.
					m_List.Add(new FrequencyPoint(pc - 0.5 * (pw - Adapter(current, min, max)), min));
					m_List.Add(new FrequencyPoint(pc - 0.5 * (pw - Adapter(min, min, max)), current));
					m_List.Add(new FrequencyPoint(pc + 0.5 * (pw - Adapter(min, min, max)), current));
					m_List.Add(new FrequencyPoint(pc + 0.5 * (pw - Adapter(current, min, max)), min));
				}

				// The secondary trapezoid has the same shape and is appended after the primary
				// one, so consumers get four or eight points.
				if ((sc != 0) && (sw != 0)) {
					m_List.Add(new FrequencyPoint(sc - 0.5 * (sw - Adapter(current, min, max)), min));
					m_List.Add(new FrequencyPoint(sc - 0.5 * (sw - Adapter(min, min, max)), current));
					m_List.Add(new FrequencyPoint(sc + 0.5 * (sw - Adapter(min, min, max)), current));
					m_List.Add(new FrequencyPoint(sc + 0.5 * (sw - Adapter(current, min, max)), min));
				}
			}
		}

		#region Methods to be overrided.

		#region Abstract methods.

		/// <summary>
		/// Gets a minimal value of the value to be displayed.
		/// </summary>
		/// <returns>Returns a minimal value of the value to be displayed.</returns>
		protected abstract double GetMinValue();

		/// <summary>
		/// Gets a maximal value of the value to be displayed.
		/// </summary>
		/// <returns>Returns a maximal value of the value to be displayed.</returns>
		protected abstract double GetMaxValue();

		/// <summary>
		/// Gets an access point value when it is active.
		/// </summary>
		/// <param name="scanResult">Scan result for the access point.</param>
		/// <returns>Returns a value for an access point at the present moment.</returns>
		protected abstract double GetActiveValue(AccessPointScanResult scanResult);

		/// <summary>
		/// Gets an access point value when it is in-active.
		/// </summary>
		/// <returns>Returns a value for an in-active access point.</returns>
		protected abstract double GetInactiveValue();

		#endregion

		#endregion
	}
}
