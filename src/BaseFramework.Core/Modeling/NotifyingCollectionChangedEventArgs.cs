#region Using Directives

using System;
using System.Diagnostics;

using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

#endregion

namespace BaseFramework.Core.Modeling
{

	/// <summary>
	///  represents a collection change
	///  </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class NotifyingCollectionChangedEventArgs<TIndex, TElement> : EventArgs
	{
		private readonly NotifyingCollectionChangeType				m_Type;
		private readonly NotifyingElementList<TIndex, TElement>		m_OldElements;
		private readonly NotifyingElementList<TIndex, TElement>		m_NewElements;


		/// <summary>
		///  Gets the type of change
		///  </summary>
		public NotifyingCollectionChangeType Type
		{
			get
			{
				return m_Type;
			}
		}


		/// <summary>
		///  Gets the list of items before the collection change
		///  </summary>
		public NotifyingElementList<TIndex, TElement> OldElements
		{
			get
			{
				return m_OldElements;
			}
		}


		/// <summary>
		///  Gets the list of items after the collection change
		///  </summary>
		public NotifyingElementList<TIndex, TElement> NewElements
		{
			get
			{
				return m_NewElements;
			}
		}


		/// <summary>
		///  Initializes a new instance of the NotifyingCollectionChangedEventArgs class that describes
		///  a change to a collection
		///  </summary>
		/// <param name="type">
		///  Type of change
		///  </param>
		/// <param name="element">
		///  The instance that changed.
		///  If the type is <see cref="NotifyingCollectionChangeType.Remove"/> or <see cref="NotifyingCollectionChangeType.Reset"/> this is considered
		///  to be the old element.
		///  If the type is <see cref="NotifyingCollectionChangeType.Add"/> this is considered to be the new element.
		///  </param>
		/// <exception cref="ParameterException">
		///  <paramref name="type"/> is <see cref="NotifyingCollectionChangeType.Replace"/> or <see cref="NotifyingCollectionChangeType.Move"/>.
		///  </exception>
		public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement> element)
		{
			// Only Add, Remove and Reset take a single side; Replace and Move need both an old and
			// a new element, so they are rejected here and must use the two-element constructor.
			if (type != NotifyingCollectionChangeType.Add	&&
				type != NotifyingCollectionChangeType.Remove &&
				type != NotifyingCollectionChangeType.Reset)
			{
				throw new ParameterException(nameof(type), type);
			}

			m_Type			= type;
			// The switch has no default because the guard above leaves only Add, Remove and Reset,
			// so both lists are always assigned.
			switch (type)
			{
				case NotifyingCollectionChangeType.Add:
					{
						// The unused side gets an empty list rather than null, so handlers can
						// read OldElements and NewElements without null checks whatever the change
						// type.
						m_OldElements = new NotifyingElementList<TIndex, TElement>(Array.Empty<NotifyingElement<TIndex, TElement>>());
						// A null element is not rejected here; it is wrapped as a one-item list
						// holding null.
						m_NewElements = new NotifyingElementList<TIndex, TElement>(new[] {element});
					}
					break;


				case NotifyingCollectionChangeType.Remove:
				// Reset is reported like Remove: the given element is treated as the old one and
				// the new side is empty.
				case NotifyingCollectionChangeType.Reset:
					{
						m_OldElements = new NotifyingElementList<TIndex, TElement>(new[] { element });
						m_NewElements = new NotifyingElementList<TIndex, TElement>(Array.Empty<NotifyingElement<TIndex, TElement>>());
					}
					break;
			}
		}


		/// <summary>
		///  Initializes a new instance of the NotifyingCollectionChangedEventArgs class that describes
		///  a change to a collection
		///  </summary>
		/// <param name="type">
		///  Type of change
		///  </param>
		/// <param name="elements">
		///  Array of all instances that changed.
		///  If the type is <see cref="NotifyingCollectionChangeType.Remove"/> or <see cref="NotifyingCollectionChangeType.Reset"/> this is considered
		///  to be the old elements.
		///  If the type is <see cref="NotifyingCollectionChangeType.Add"/> this is considered to be the new elements.
		///  <exception cref="ParameterException">
		///  <paramref name="type"/> is <see cref="NotifyingCollectionChangeType.Replace"/> or <see cref="NotifyingCollectionChangeType.Move"/>.<br/>
		///	 or<br/>
		///  The <paramref name="elements"/> parameter is null
		///  </exception>
		/// </param>
		public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement>[] elements)
		{
			if (type != NotifyingCollectionChangeType.Add	&&
				type != NotifyingCollectionChangeType.Remove &&
				type != NotifyingCollectionChangeType.Reset)
			{
				throw new ParameterException(nameof(type), type);
			}

			// The check runs after the type check, so a wrong type with a null array reports the
			// type, not the array.
			if (elements == null)
			{
				throw new ParameterException(nameof(elements), elements);
			}

			m_Type			= type;
			switch (type)
			{
				case NotifyingCollectionChangeType.Add:
					{
						m_OldElements = new NotifyingElementList<TIndex, TElement>(Array.Empty<NotifyingElement<TIndex, TElement>>());
						// The caller's array is handed to the list as given. An empty array is
						// accepted and yields an empty new side.
						m_NewElements = new NotifyingElementList<TIndex, TElement>(elements);
					}
					break;


				case NotifyingCollectionChangeType.Remove:
				case NotifyingCollectionChangeType.Reset:
					{
						// For Remove and Reset the array becomes the old side; for example,
						// removing three elements gives OldElements with three items and
						// NewElements with none.
						m_OldElements = new NotifyingElementList<TIndex, TElement>(elements);
						m_NewElements = new NotifyingElementList<TIndex, TElement>(Array.Empty<NotifyingElement<TIndex, TElement>>());
					}
					break;
			}
		}


		/// <summary>
		///  Initializes a new instance of the NotifyingCollectionChangedEventArgs class that describes
		///  a move or replace of an element in a collection
		///  </summary>
		/// <param name="type">
		///  Type of change
		///  </param>
		/// <param name="oldElement">
		///  The instance that changed.
		///  </param>
		/// <param name="newElement">
		///  The new instance.
		///  </param>
		/// <exception cref="ParameterException">
		///  <paramref name="type"/> is <see cref="NotifyingCollectionChangeType.Add"/>, <see cref="NotifyingCollectionChangeType.Remove"/> or
		///  <see cref="NotifyingCollectionChangeType.Reset"/>.
		///  </exception>
		public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement> oldElement, NotifyingElement<TIndex, TElement> newElement)
		{
			// Move and Replace always carry exactly one old and one new element here; single-sided
			// kinds must use the other constructors.
			if (type != NotifyingCollectionChangeType.Replace	&&
				type != NotifyingCollectionChangeType.Move)
			{
				throw new ParameterException(nameof(type), type);
			}

			m_Type = type;
			// Neither element is checked for null, so either side may hold a single null entry.
			m_OldElements = new NotifyingElementList<TIndex, TElement>(new [] { oldElement });
			m_NewElements = new NotifyingElementList<TIndex, TElement>(new[] { newElement });
		}


		/// <summary>
		///  Initializes a new instance of the NotifyingCollectionChangedEventArgs class that describes
		///  a move or replace of an element in a collection
		///  </summary>
		/// <param name="type">
		///  Type of change
		///  </param>
		/// <param name="oldElements">
		///  Array of all instances that changed from.
		///  </param>
		/// <param name="newElements">
		///  Array of all new instances.
		///  </param>
		/// <exception cref="ParameterException">
		///  <paramref name="type"/> is <see cref="NotifyingCollectionChangeType.Add"/>, <see cref="NotifyingCollectionChangeType.Remove"/> or
		///  <see cref="NotifyingCollectionChangeType.Reset"/>.<br/>
		///  or<br/>
		///  The <paramref name="oldElements"/> parameter is null<br/>
		///  or<br/>
		///  The <paramref name="newElements"/> parameter is null
		///  </exception>
		public NotifyingCollectionChangedEventArgs(NotifyingCollectionChangeType type, NotifyingElement<TIndex, TElement>[] oldElements, NotifyingElement<TIndex, TElement>[] newElements)
		{
			// Only Replace and Move fit a before-and-after pair; Add, Remove and Reset throw
			// before either array is checked.
			if (type != NotifyingCollectionChangeType.Replace	&&
				type != NotifyingCollectionChangeType.Move)
			{
				throw new ParameterException(nameof(type), type);
			}

			// Both arrays are checked for null, but their lengths are not compared, so the old and
			// new sides may differ in size or be empty.
			if (oldElements == null)
			{
				throw new ParameterException(nameof(oldElements), oldElements);
			}

			if (newElements == null)
			{
				throw new ParameterException(nameof(newElements), newElements);
			}

			m_Type = type;
			m_OldElements = new NotifyingElementList<TIndex, TElement>(oldElements);
			m_NewElements = new NotifyingElementList<TIndex, TElement>(newElements);
		}


		/// <summary>
		/// Shown by the DebuggerDisplay attribute; it gives the class name and change type only,
		/// for example "NotifyingCollectionChangedEventArgs: Type = Add", without walking the
		/// element lists.
		/// </summary>
		private String GetDebuggerDisplay()
		{
			return String.Format("{0}: {1} = {2}", nameof(NotifyingCollectionChangedEventArgs<TIndex, TElement>), nameof(Type), m_Type);
		}
	}
}
