#region The Code

using System;
using System.Collections;
using System.Collections.Generic;

namespace LorlaTo.Survey.Export.PDF.Advanced.Layout
{
	// Inside the namespace, so 041's Snapshot comes before LorlaTo.Survey's.
	using global::PDF.Advanced;

	/// <summary>
	/// Table of contents data set.
	/// </summary>
	public class TocBook : IEnumerable
	{
		private readonly Dictionary<object, TocRecord> m_Dictionary;
		private readonly List<TocRecord> m_List;

		/// <summary>
		/// Gets the record count.
		/// </summary>
		public int Count => m_List.Count;

		/// <summary>
		/// Gets the record by index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <returns>The <see cref="TocRecord"/>.</returns>
		public TocRecord this[int index]
		{
			get
			{
				if (index < 0 || m_List.Count <= index) throw new Core.Exceptions.ParameterException(nameof(index), index);

				return m_List[index];
			}
		}

		/// <summary>
		/// The TocBook instance constructor.
		/// </summary>
		/// <param name="data">The report holding the zones and snapshots.</param>
		public TocBook(Report data)
		{
			if (data == null) throw new Core.Exceptions.ParameterException(nameof(data), data);

			// The capacity is one general record plus one per zone and one per snapshot. For
			// example, 2 zones and 5 snapshots give 8.
			var capacity = 1 + data.ZoneCount + data.SnapshotCount; // TOC record for common info plus zones plus snapshots
			m_List = new List<TocRecord>(capacity);
			m_Dictionary = new Dictionary<object, TocRecord>(capacity);

			// Records are both listed in report order and keyed: the general one by its caption,
			// the others by their zone or snapshot, as zone and snapshot captions may repeat.
			var key = Properties.Doc.ADR_GEN_HEADER_NORMAL;
			var toc = new TocRecord(key, TocRecord.Indentation.Main);
			m_List.Add(toc);
			m_Dictionary.Add(key, toc);

			foreach (var zone in data.Zones)
			{
				key = string.Format(Properties.Doc.ADR_ZN_HEADER_NORMAL, zone.Mark, zone.Name);
				toc = new TocRecord(key, TocRecord.Indentation.Main);
				m_List.Add(toc);
				m_Dictionary.Add(zone, toc);

				foreach (var snapshot in zone.Snapshots)
				{
					// The snapshot caption is built from its parent zone's mark rather than from
					// the zone being iterated.
					key = string.Format(Properties.Doc.ADR_SN_HEADER_NORMAL, snapshot.ParentZone.Mark, snapshot.Mark, snapshot.Name);
					toc = new TocRecord(key, TocRecord.Indentation.Sub);
					m_List.Add(toc);
					m_Dictionary.Add(snapshot, toc);
				}
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		/// <summary>
		/// Gets the General TocRecord.
		/// </summary>
		/// <returns>The <see cref="TocRecord"/>.</returns>
		public TocRecord GetForGeneral()
		{
			var key = Properties.Doc.ADR_GEN_HEADER_NORMAL;
			// The general record is added in the constructor, so this lookup always succeeds.
			return m_Dictionary[key];
		}

		/// <summary>
		/// Gets the Zone TocRecord.
		/// </summary>
		/// <param name="zone">The Zone.</param>
		/// <returns>The <see cref="TocRecord"/>.</returns>
		public TocRecord GetForZone(Zone zone)
		{
			TocRecord toc;

			if (zone == null || !m_Dictionary.TryGetValue(zone, out toc))
			{
				throw new Core.Exceptions.ParameterException(nameof(zone), zone);
			}

			return toc;
		}

		/// <summary>
		/// Gets the Snapshot TocRecord.
		/// </summary>
		/// <param name="snapshot">The Snapshot.</param>
		/// <returns>The <see cref="TocRecord"/>.</returns>
		public TocRecord GetForSnapshot(Snapshot snapshot)
		{
			TocRecord toc;

			if (snapshot == null || !m_Dictionary.TryGetValue(snapshot, out toc))
			{
				throw new Core.Exceptions.ParameterException(nameof(snapshot), snapshot);
			}

			return toc;
		}
	}
}

#endregion
