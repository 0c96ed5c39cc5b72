/*
 * Item event data plus a Cancel flag that the constructor presets and handlers may change;
 * ToString adds the flag after the item text.
 */
namespace LorlaTo.Survey.Specialized
{
	public class ItemCancelEventArgs<T> : ItemEventArgs<T>
	{
		public ItemCancelEventArgs(T item, bool cancel)
			: base(item)
		{
			m_Cancel = cancel;
		}

		private bool m_Cancel;

		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}

		public override string ToString()
		{
			string s = base.ToString();
			s = string.Format("{0} :: Cancel: {1}", s, m_Cancel);
			return s;
		}
	}
}
