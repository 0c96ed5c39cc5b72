/*
 * Event data wrapping one read-only item; ToString returns the item's text, or "null" when the
 * item is a null reference.
 */
using System;

namespace LorlaTo.Survey.Specialized
{
	public class ItemEventArgs<T> : EventArgs
	{
		private T m_Item;

		public T Item
		{
			get { return m_Item; }
		}

		public ItemEventArgs(T item)
		{
			m_Item = item;
		}

		public override string ToString()
		{
			string s;

			if ((object)m_Item == (object)default(T))
			{
				s = "null";
			}
			else
			{
				s = m_Item.ToString();
			}

			return s;
		}
	}
}
